/*
 * Handles the visible side of a ship: aiming the model at the mouse, local movement within a box,
 * barrel rolls, damage flashing, turbo trails, explosions and a timed forcefield. Update steers
 * only the player's ship, and only while the game runs. Each step of a barrel roll raises
 * OnBarrelRoll so that listeners such as the crosshair can follow, and _isBarrelRolling tells
 * UpdateRotation to leave the roll angle alone during a roll. UpdateMaterial and
 * ActivateForcefield are coroutines for callers to start.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.InputSystem;

namespace BradeVio
{
    public class ShipVisual : MonoBehaviour
    {
        [SerializeField]
        private Ship _ship;
        [SerializeField]
        private float _moveSpeed;

        [Header("Materials")]
        [SerializeField]
        private Material _baseMaterial;
        [SerializeField]
        private Material _damagedMaterial;

        [Header("Trails")]
        [SerializeField]
        private GameObject _leftTurboTrail;
        [SerializeField]
        private GameObject _rightTurboTrail;
        [SerializeField]
        private GameObject _leftEngineTrail;
        [SerializeField]
        private GameObject _rightEngineTrail;
        [SerializeField]
        private GameObject _middleEngineTrail;

        [Header("Effects")]
        [SerializeField]
        private Transform _explosion;
        [SerializeField]
        private Transform _forcefield;

        /// <summary>
        /// The largest pitch or yaw, in degrees, that UpdateRotation eases toward.
        /// </summary>
        private readonly float _maxRotation = 10.0f;
        private bool _isBarrelRolling;

        public event EventHandler OnBarrelRoll;

        private void Update()
        {
            if (GameManager.Instance.GetIsRunning())
            {
                // Looked up each frame on the parent Ship, so ships that are not the player's are
                // not steered by the mouse.
                if (GetComponentInParent<Ship>().GetIsPlayer())
                {
                    UpdateRotation();
                }
            }
        }

        public void InstantiateExplosion()
        {
            _ = Instantiate(_explosion, transform.position, Quaternion.identity);
        }

        private void SetMaterial(Material material)
        {
            gameObject.GetComponent<Renderer>().material = material;
        }

        public void CollectHealthPowerup()
        {
            AudioManager.Instance.PlayHealthCollect();
        }

        public void StartForcefieldCoroutine()
        {
            _ = StartCoroutine(ActivateForcefield());
        }

        private void UpdateRotation()
        {
            Vector3 mousePosition = InputManager.Instance.GetMouseWorldPosition();

            // LookAt aims straight at the mouse point; the steps below then clamp and smooth that
            // result.
            transform.LookAt(mousePosition, transform.up);

            // localEulerAngles reports 0 to 360, so a tilt of -5 that reads as 355 is taken as -5
            // before it is clamped and eased.
            Vector3 clampedRotation = new(
                Mathf.Clamp(Mathf.DeltaAngle(0f, transform.localEulerAngles.x), -_maxRotation, _maxRotation),
                Mathf.Clamp(Mathf.DeltaAngle(0f, transform.localEulerAngles.y), -_maxRotation, _maxRotation),
                0.0f
            );

            // Outside a roll, the roll angle is zeroed here; during one, it is left for BarrelRoll
            // to drive.
            if (!_isBarrelRolling)
            {
                transform.localEulerAngles = new Vector3(transform.localEulerAngles.x, transform.localEulerAngles.y, 0f);
            }

            float step = 0.01f;

            Vector3 currentRotation = new(
                Mathf.DeltaAngle(0f, transform.localEulerAngles.x),
                Mathf.DeltaAngle(0f, transform.localEulerAngles.y),
                transform.localEulerAngles.z
            );

            // Moves 1% of the way from the current angles to the clamped ones each frame; a
            // current pitch of 20 toward a clamp of 10 becomes 19.9.
            transform.localEulerAngles = Vector3.Lerp(currentRotation, clampedRotation, step);
        }

        public void ActivateTurboVisual(bool active)
        {
            _leftTurboTrail.SetActive(active);
            _rightTurboTrail.SetActive(active);
            _leftEngineTrail.SetActive(active);
            _middleEngineTrail.SetActive(active);
            _rightEngineTrail.SetActive(active);
        }

        public IEnumerator UpdateMaterial()
        {
            // Flashes damaged, base, damaged, base in 0.1 s steps, about 0.3 s in all, ending on
            // the base material.
            float delay = 0.1f;

            SetMaterial(_damagedMaterial);
            yield return new WaitForSeconds(delay);

            SetMaterial(_baseMaterial);
            yield return new WaitForSeconds(delay);

            SetMaterial(_damagedMaterial);
            yield return new WaitForSeconds(delay);

            SetMaterial(_baseMaterial);
        }

        public void Move(Vector2 direction)
        {
            if (GameManager.Instance.GetIsRunning())
            {
                Vector3 directionVector = new(direction.x, direction.y, 0.0f);
                // Moves along local axes, scaled by frame time: speed 5, a 0.02 s frame and
                // direction (1, 0) move 0.1 units right.
                transform.Translate(_moveSpeed * Time.deltaTime * directionVector, Space.Self);

                // Keeps the model inside x -10..10 and y 0..10 of its parent, and pins z to 0.
                transform.localPosition = new Vector3(
                    Mathf.Clamp(transform.localPosition.x, -10.0f, 10.0f),
                    Mathf.Clamp(transform.localPosition.y, 0.0f, 10.0f),
                    0.0f
                );
            }
        }

        private IEnumerator BarrelRoll()
        {
            // A call made while a roll is in progress ends at once, so rolls never overlap.
            if (!_isBarrelRolling)
            {
                _isBarrelRolling = true;

                // 15 steps of 24 degrees make one full 360-degree turn, and each step raises
                // OnBarrelRoll once.
                for (int i = 0; i < 15; i++)
                {
                    transform.Rotate(0.0f, 0.0f, 24.0f, Space.Self);
                    OnBarrelRoll?.Invoke(this, EventArgs.Empty);

                    // The tiny real-time wait gives roughly one step per frame.
                    yield return new WaitForSecondsRealtime(0.0001f);
                }

                _isBarrelRolling = false;
            }
        }

        public void StartBarrelRoll(InputAction.CallbackContext context)
        {
            if (GameManager.Instance.GetIsRunning() && context.performed)
            {
                _ = StartCoroutine(BarrelRoll());
            }
        }

        public IEnumerator ActivateForcefield()
        {
            AudioManager.Instance.PlayPowerup();

            _forcefield.gameObject.SetActive(true);

            // The shield lasts 15 real seconds, unaffected by the time scale.
            yield return new WaitForSecondsRealtime(15.0f);

            _forcefield.gameObject.SetActive(false);

            AudioManager.Instance.PlayPowerdown();
        }
    }
}
