using UnityEngine;

namespace BradeVio
{
    public class Laser : MonoBehaviour
    {
        // Set by ShipProjectiles when it fires, so a laser never hurts the ship that fired it.
        public Ship _sender;

        [SerializeField] private float _speed;
        [SerializeField] private float _lifetime;
        [SerializeField] private int _damage;

        private void Update()
        {
            if (!GameManager.Instance.GetIsRunning()) return;

            transform.Translate(_speed * Time.deltaTime * Vector3.forward, Space.Self);

            _lifetime -= Time.deltaTime;
            if (_lifetime <= 0)
                Destroy(gameObject);
        }

        /// <summary>
        /// Asteroids explode and other ships take damage; either way the laser is gone. Anything
        /// else, the sender included, is passed through.
        /// </summary>
        private void OnTriggerEnter(Collider other)
        {
            if (other.TryGetComponent(out Asteroid asteroid))
            {
                asteroid.LaserExplode(this);
            }
            else
            {
                Ship ship = other.GetComponentInParent<Ship>();
                if (ship == null || ship == _sender) return;

                ship.GetShipHealth().TakeDamage(_damage);
            }

            Destroy(gameObject);
        }
    }
}
