/*
 * Switches the main menu between its title, settings and leaderboard panels so that exactly one is
 * active after each call, and quits the application on request.
 */
using UnityEngine;
using UnityEngine.UI;

namespace BradeVio
{
    public class MainMenuUI : MonoBehaviour
    {
        [SerializeField]
        private Transform _settingsPanel;
        [SerializeField]
        private Transform _titlePanel;
        [SerializeField]
        private Transform _leaderboardPanel;

        private void Awake()
        {
            // Restores the cursor, since HudUi hides it on Awake.
            Cursor.visible = true;
        }

        public void EnableSettingsPanel()
        {
            _titlePanel.gameObject.SetActive(false);
            _settingsPanel.gameObject.SetActive(true);
            _leaderboardPanel.gameObject.SetActive(false);
        }

        public void EnableTitlePanel()
        {
            _settingsPanel.gameObject.SetActive(false);
            _titlePanel.gameObject.SetActive(true);
            _leaderboardPanel.gameObject.SetActive(false);
        }

        public void EnableLeaderboardPanel()
        {
            _settingsPanel.gameObject.SetActive(false);
            _titlePanel.gameObject.SetActive(false);
            _leaderboardPanel.gameObject.SetActive(true);
        }

        public void CloseApplication()
        {
            // Ignored when running inside the Unity editor.
            Application.Quit();
        }
    }
}
