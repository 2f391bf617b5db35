using System;
using UnityEngine;

namespace BradeVio
{
    /// <summary>
    /// Runs the game from the scene's first frame until the player's ship is destroyed, keeps the
    /// score and counts the enemy ships in play.
    /// </summary>
    public class GameManager : MonoBehaviour
    {
        public static GameManager Instance;

        public event EventHandler OnGameRun;
        public event EventHandler OnGameStop;
        public event EventHandler OnTurboEnabled;
        public event EventHandler OnTurboDisabled;
        public event EventHandler OnEnemyDefeated;

        private bool _isRunning;
        private int _score;
        private int _activeEnemies;

        private void Awake()
        {
            if (Instance == null)
            {
                Instance = this;
            }
        }

        private void Start()
        {
            _isRunning = true;
            OnGameRun?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// One turbo event every frame, enabled while turbo is held and disabled otherwise.
        /// </summary>
        private void Update()
        {
            if (!_isRunning) return;

            if (GetIsTurbo())
            {
                OnTurboEnabled?.Invoke(this, EventArgs.Empty);
            }
            else
            {
                OnTurboDisabled?.Invoke(this, EventArgs.Empty);
            }
        }

        public bool GetIsRunning() => _isRunning;
        public bool GetIsTurbo() => InputManager.Instance.GetIsTurbo();
        public int GetActiveEnemies() => _activeEnemies;

        public void IncreaseActiveEnemies()
        {
            _activeEnemies++;
        }

        public void IncreaseScore(int points)
        {
            _score += points;
            HudUi.Instance.UpdateScoreText(_score);
        }

        public void EnemyDefeated()
        {
            _activeEnemies--;
            OnEnemyDefeated?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Stops the game, saves the run under the system user name and goes back to the menu.
        /// </summary>
        public void PlayerDefeated()
        {
            _isRunning = false;
            OnGameStop?.Invoke(this, EventArgs.Empty);

            LeaderboardManager.SaveRun(new Run { Name = Environment.UserName, Score = _score });
            Loader.Load(Loader.Scene.Menu);
        }
    }
}
