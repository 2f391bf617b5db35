/*
 * Fires lasers for a ship from Input System callbacks: each Try method fires only in the performed
 * phase while GameManager reports the game running, and each Fire method spawns the laser prefab
 * at its side's spawn point and records this ship as its sender.
 */
using UnityEngine;
using UnityEngine.InputSystem;

namespace BradeVio
{
    public class ShipProjectiles : MonoBehaviour
    {
        [SerializeField]
        private Ship _ship;
        [SerializeField]
        private Transform _laserPrefab;
        [SerializeField]
        private Transform _leftProjectileSpawnPoint;
        [SerializeField]
        private Transform _rightProjectileSpawnPoint;

        public void TryFireLeftProjectile(InputAction.CallbackContext context)
        {
            if (GameManager.Instance.GetIsRunning() && context.performed)
            {
                FireLeftProjectile();
            }
        }

        public void TryFireRightProjectile(InputAction.CallbackContext context)
        {
            if (GameManager.Instance.GetIsRunning() && context.performed)
            {
                FireRightProjectile();
            }
        }

        public void FireLeftProjectile()
        {
            // Spawned with identity rotation in world space, not aligned with the spawn point, and
            // tagged with the ship that fired it.
            Transform laser = Instantiate(_laserPrefab, _leftProjectileSpawnPoint.position, Quaternion.identity);
            laser.GetComponent<Laser>()._sender = _ship;
        }

        public void FireRightProjectile()
        {
            Transform laser = Instantiate(_laserPrefab, _rightProjectileSpawnPoint.position, Quaternion.identity);
            laser.GetComponent<Laser>()._sender = _ship;
        }
    }
}
