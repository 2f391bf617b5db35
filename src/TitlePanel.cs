using UnityEngine;

namespace BradeVio
{
    /// <summary>
    /// Holds the two colors shared by every title menu button; buttons read them through the
    /// getters below.
    /// </summary>
    public class TitlePanel : MonoBehaviour
    {
        [SerializeField] private DisplayPanel _displayPanel;
        [SerializeField] private TitleMenuButton[] _titleMenuButtons;

        [SerializeField] private Color _fullOpacity;
        [SerializeField] private Color _halfOpacity;

        public Color GetFullOpacity() => _fullOpacity;
        public Color GetHalfOpacity() => _halfOpacity;

        // Called from start button
        public void LoadGameScene()
        {
            Loader.Load(Loader.Scene.Game);
        }

        // Apply display settings and reset title menu button visuals
        private void Start()
        {
            // Display and framerate preferences
            int[] displayPrefs = DisplaySettings.GetDisplayPrefs();
            // Index 0 of the stored preferences is the display mode.
            _displayPanel.SetDisplayMode(displayPrefs[0]);
            _displayPanel.SetVsync(displayPrefs[1] == 1);
            _displayPanel.SetFramerate(displayPrefs[2]);

            // Reset title menu button visuals
            DisableSelectedVisuals();
        }

        // Resets text color and background position for all title menu buttons
        public void DisableSelectedVisuals()
        {
            // SetOpacity(true) picks the half-opacity color, leaving every button dimmed at its
            // resting x.
            foreach (TitleMenuButton button in _titleMenuButtons)
            {
                button.SetOpacity(true);
                button.SetDefaultPosition();
            }
        }
    }
}
