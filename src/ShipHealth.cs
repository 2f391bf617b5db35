/*
 * Tracks a ship's health from zero up to an Inspector-set maximum, starting full. Each hit flashes
 * the ship visual and, for the player, updates the HUD and starts its take-damage coroutine. The
 * hit that reaches zero spawns an explosion, destroys the object and reports a player or enemy
 * defeat to the game manager. RestoreHealth, which health powerups call, tops it up.
 */
using UnityEngine;

namespace BradeVio
{
    public class ShipHealth : MonoBehaviour
    {
        [SerializeField] private Ship _ship;
        [SerializeField] private ShipVisual _shipVisual;
        [SerializeField] private int _maxHealth;

        private int _health;

        private void Awake()
        {
            _health = _maxHealth;
        }

        public int GetMaxHealth() => _maxHealth;
        public int GetHealth() => _health;

        /// <summary>
        /// Flashes the ship; the player's damage also shows on the HUD. At zero the ship explodes
        /// and is destroyed, once.
        /// </summary>
        public void TakeDamage(int damage)
        {
            // Destroy waits until the frame ends, so a second hit in the same frame stops here and
            // the defeat is reported once.
            if (_health == 0) return;

            // Clamped: 3 health taking 5 damage leaves 0, not -2.
            _health = Mathf.Max(_health - damage, 0);
            _ = _shipVisual.StartCoroutine(_shipVisual.UpdateMaterial());

            if (_ship.GetIsPlayer())
            {
                HudUi.Instance.UpdatePlayerHealth(_health);
                _ = HudUi.Instance.StartCoroutine(HudUi.Instance.EnableTakeDamageVolume());
            }

            if (_health > 0) return;

            _shipVisual.InstantiateExplosion();
            Destroy(gameObject);

            if (_ship.GetIsPlayer())
            {
                GameManager.Instance.PlayerDefeated();
            }
            else
            {
                GameManager.Instance.EnemyDefeated();
            }
        }

        public void RestoreHealth(int health)
        {
            // Capped: 8 of 10 plus 5 gives 10.
            _health = Mathf.Min(_health + health, _maxHealth);

            if (_ship.GetIsPlayer())
            {
                HudUi.Instance.UpdatePlayerHealth(_health);
            }
        }
    }
}
