/*
 * Drives an asteroid of random size that is pushed in a random direction on every frame while the
 * game runs. It removes itself when its frame budget runs out, or explodes when it touches a ship
 * or is hit by a laser. Awake fixes the direction, speed and scale once. Update then adds force
 * and counts down the budget.
 */
using BradeVio;
using UnityEngine;

namespace BradeVio
{
    public class Asteroid : MonoBehaviour
    {
        [SerializeField] private Transform _smallExplosion;
        [SerializeField] private Rigidbody _rb;
        private const float MIN_SPEED = 1f;
        private const float MAX_SPEED = 6f;
        private const float MIN_SCALE = 1f;
        private const float MAX_SCALE = 6f;
        /// <summary>
        /// Counted in frames, not seconds: only Update calls made while the game runs decrease it.
        /// </summary>
        private int _lifespan = 1000;
        private Vector3 _moveDir;
        private float _moveSpeed;

        private void Awake()
        {
            InitializeMotion();
            InitializeScale();
        }

        private void Update()
        {
            if (!GameManager.Instance.GetIsRunning()) return;

            UpdateMotion();
            UpdateLifespan();
        }

        private void InitializeMotion()
        {
            // Each axis is drawn on its own and the vector is not normalized, so its length runs
            // from 0 to about 1.73 and scales the force just as _moveSpeed does.
            _moveDir = new Vector3(Random.Range(-1f, 1f), Random.Range(-1f, 1f), Random.Range(-1f, 1f));
            _moveSpeed = Random.Range(MIN_SPEED, MAX_SPEED);
        }

        private void InitializeScale()
        {
            float scaleFactor = Random.Range(MIN_SCALE, MAX_SCALE);
            transform.localScale = new Vector3(
                transform.localScale.x * scaleFactor,
                transform.localScale.y * scaleFactor,
                transform.localScale.z * scaleFactor
                );
        }

        private void UpdateMotion()
        {
            float speed = _moveSpeed;
            if (GameManager.Instance.GetIsTurbo())
                speed = _moveSpeed * 10;

            // Force builds up velocity on every running frame rather than setting it. Turbo makes
            // the force ten times larger, so a speed of 3 becomes 30.
            _rb.AddForce(speed * _moveDir);
        }

        private void UpdateLifespan()
        { // Destroy asteroid if its lifespan reaches zero
            _lifespan--;
            if (_lifespan <= 0)
                Destroy(gameObject);
        }

        private void OnTriggerEnter(Collider other)
        {
            if (other.CompareTag("Ship"))
                Explode();
        }

        public void LaserExplode(Laser destroyer)
        {
            // Only lasers whose sender reports a player award the 50 points, but every laser hit
            // still explodes the asteroid.
            if (destroyer._sender.GetIsPlayer())
                GameManager.Instance.IncreaseScore(50);
            Explode();
        }

        private void Explode()
        {
            Instantiate(_smallExplosion, transform.position, Quaternion.identity);
            AudioManager.Instance.PlaySmallExplosion();
            Destroy(gameObject);
        }
    }
}
