/*
 * Turns a distortion visual to face the camera on every frame, and disrupts objects whose collider
 * has a parent. That parent's rigidbody is pushed backward and spun. A parent that is a ship is
 * also rotated around the hole and damaged.
 */
using BradeVio;
using UnityEngine;

namespace Solvitro
{
    public class BlackHole : MonoBehaviour
    {
        [SerializeField] private Transform _distortion;
        private const int ROT_ANGLE = 5;
        private const int ROT_ITERATIONS = 50;

        private bool ParentIsNull(Collider collider)
        {
            return collider.transform.parent == null;
        }

        private void Update()
        {
            UpdateDistortionRotation();
        }

        private void UpdateDistortionRotation()
        {
            _distortion.LookAt(Camera.main.transform);
            // After LookAt, a quarter turn about local x makes an axis other than forward face the
            // camera.
            _distortion.Rotate(new Vector3(90f, 0, 0), Space.Self);
        }

        private void OnTriggerEnter(Collider other)
        {
            // Rigidbody and Ship are read from the collider's parent, so a collider with no parent
            // is ignored.
            if (ParentIsNull(other)) return;

            if (other.transform.parent.TryGetComponent(out Rigidbody rb))
            {
                ApplyImpulse(rb);
                ApplyTorque(rb);
            }

            if (other.transform.parent.TryGetComponent(out Ship ship))
            {
                ApplyRotation(ship);
            }
        }

        private void ApplyImpulse(Rigidbody rb)
        {
            Vector3 direction = rb.transform.forward.normalized;
            // Pushes 1000 units along the object's own backward axis, whichever side it entered
            // from.
            Vector3 impulse = 1000f * -direction;
            rb.AddForce(impulse, ForceMode.Impulse);
        }

        private void ApplyTorque(Rigidbody rb)
        {
            // Random.value components are all between 0 and 1, so the spin is never toward a
            // negative local axis.
            Vector3 randomDir = new Vector3(Random.value, Random.value, Random.value);
            Vector3 torque = 10f * randomDir;
            rb.AddRelativeTorque(torque, ForceMode.Impulse);
        }

        private void ApplyRotation(Ship ship)
        {
            // The turn pivots on this hole's centre about its up axis, then 10 damage is applied.
            ship.GetShipPhysics().StartRotateAround(transform.up, ROT_ANGLE, ROT_ITERATIONS, transform.position);
            ship.GetShipHealth().TakeDamage(10);
        }
    }
}
