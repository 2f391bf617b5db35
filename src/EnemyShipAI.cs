/*
 * Turns an enemy ship toward the player's ship each frame and calls both of its fire methods on a
 * repeating timer. It does nothing until SetPlayerShip has given it a target, or while the game is
 * stopped.
 */
using UnityEngine;

namespace BradeVio
{
    /// <summary>
    /// Faces the player's ship and fires both lasers every _fireDelay seconds while the game runs.
    /// </summary>
    public class EnemyShipAI : MonoBehaviour
    {
        [SerializeField] private ShipProjectiles _shipProjectiles;
        [SerializeField] private float _fireDelay;

        private Transform _playerShip;
        private float _fireTimer;

        public void SetPlayerShip(Transform playerShip)
        {
            _playerShip = playerShip;
        }

        private void Update()
        {
            if (!GameManager.Instance.GetIsRunning() || _playerShip == null) return;

            transform.LookAt(_playerShip);

            _fireTimer += Time.deltaTime;
            if (_fireTimer < _fireDelay) return;

            // Reset to zero, so any time past the delay is dropped.
            _fireTimer = 0.0f;
            _shipProjectiles.FireLeftProjectile();
            _shipProjectiles.FireRightProjectile();
        }
    }
}
