/*
 * Lets other code ask whether a ship is the player's and reach its health and physics components,
 * all set in the Inspector.
 */
using UnityEngine;

namespace BradeVio
{
    public class Ship : MonoBehaviour
    {
        [SerializeField] private bool _isPlayer;
        [SerializeField] private ShipHealth _shipHealth;
        [SerializeField] private ShipPhysics _shipPhysics;

        public bool GetIsPlayer() => _isPlayer;
        public ShipHealth GetShipHealth() => _shipHealth;
        public ShipPhysics GetShipPhysics() => _shipPhysics;
    }
}
