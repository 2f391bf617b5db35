using System.Collections;
using UnityEngine;

namespace BradeVio
{
    public class ShipPhysics : MonoBehaviour
    {
        /// <summary>
        /// Turns the ship angle degrees about axis through point once a frame, iterations times.
        /// </summary>
        public void StartRotateAround(Vector3 axis, float angle, int iterations, Vector3 point)
        {
            _ = StartCoroutine(RotateAround(axis, angle, iterations, point));
        }

        private IEnumerator RotateAround(Vector3 axis, float angle, int iterations, Vector3 point)
        {
            for (int i = 0; i < iterations; i++)
            {
                transform.RotateAround(point, axis, angle);

                yield return null;
            }
        }
    }
}
