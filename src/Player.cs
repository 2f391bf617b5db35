/*
 * Ties the player's ship to input and game events: each frame the input manager's move vector goes
 * to the ship visual, and GameManager's turbo events switch the turbo visual on and off. The first
 * instance becomes Instance.
 */
using UnityEngine;

namespace BradeVio
{
    public class Player : MonoBehaviour
    {
        public static Player Instance;

        [SerializeField] private Ship _ship;
        [SerializeField] private ShipVisual _shipVisual;

        private void Awake()
        {
            if (Instance == null)
            {
                Instance = this;
            }

            // GameManager.Instance must already be set when this runs, so GameManager has to wake
            // first.
            GameManager.Instance.OnTurboEnabled += GameManager_OnTurboEnabled;
            GameManager.Instance.OnTurboDisabled += GameManager_OnTurboDisabled;
        }

        private void Update()
        {
            _shipVisual.Move(InputManager.Instance.GetMoveVector());
        }

        private void GameManager_OnTurboEnabled(object sender, System.EventArgs e)
        {
            _shipVisual.ActivateTurboVisual(true);
        }

        private void GameManager_OnTurboDisabled(object sender, System.EventArgs e)
        {
            _shipVisual.ActivateTurboVisual(false);
        }

        public Ship GetShip() => _ship;
    }
}
