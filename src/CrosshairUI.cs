/*
 * Spins the crosshair with the player ship: each barrel-roll event from the ship's visual turns it
 * 24 degrees about its own z axis, the same step the ship takes, so 15 events make a full turn.
 */
using UnityEngine;

namespace BradeVio
{
    public class CrosshairUI : MonoBehaviour
    {
        private ShipVisual _playerShipVisual;

        private void Start()
        {
            Ship ship = Player.Instance.GetShip();
            _playerShipVisual = ship.gameObject.GetComponentInChildren<ShipVisual>();
            _playerShipVisual.OnBarrelRoll += PlayerShipVisual_OnBarrelRoll;
        }

        private void PlayerShipVisual_OnBarrelRoll(object sender, System.EventArgs e)
        {
            transform.Rotate(0.0f, 0.0f, 24.0f, Space.Self);
        }
    }
}
