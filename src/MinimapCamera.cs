/*
 * Keeps a minimap camera 100 units above the player ship along the ship's up axis and points it at
 * the ship. The ship's forward serves as the view's up, so the map turns with the ship.
 */
using UnityEngine;

namespace BradeVio
{
    public class MinimapCamera : MonoBehaviour
    {
        private Transform _playerShip;

        private void Awake()
        {
            // Player.Instance and its ship must already exist when this Awake runs.
            _playerShip = Player.Instance.GetShip().transform;
        }

        private void Update()
        {
            UpdatePos();
            UpdateRot();
        }

        private void UpdatePos()
        {
            transform.position = _playerShip.position + _playerShip.up * 100;
        }

        private void UpdateRot()
        {
            transform.Rotate(_playerShip.position - transform.position, -_playerShip.rotation.y);
            transform.LookAt(_playerShip, _playerShip.forward);
        }
    }
}
