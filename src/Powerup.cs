using UnityEngine;

namespace BradeVio
{
    /// <summary>
    /// Collected by the player's ship: a health powerup restores health, a forcefield powerup
    /// shows the forcefield.
    /// </summary>
    public class Powerup : MonoBehaviour
    {
        [SerializeField] private bool _isForcefield;
        [SerializeField] private int _health;

        private void OnTriggerEnter(Collider other)
        {
            Ship ship = other.GetComponentInParent<Ship>();
            if (ship == null || !ship.GetIsPlayer()) return;

            ShipVisual shipVisual = ship.gameObject.GetComponentInChildren<ShipVisual>();
            if (_isForcefield)
            {
                shipVisual.StartForcefieldCoroutine();
            }
            else
            {
                ship.GetShipHealth().RestoreHealth(_health);
                shipVisual.CollectHealthPowerup();
            }

            Destroy(gameObject);
        }
    }
}
