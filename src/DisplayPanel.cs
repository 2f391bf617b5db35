/*
 * Binds the display mode dropdown, vsync toggle and frame-rate dropdown to DisplaySettings storage
 * and applies the choices to the engine. Awake copies stored values into the controls, and
 * SaveDisplayPrefs packs them back as integers. SetVsync re-applies the frame rate after changing
 * the vsync count, because SetFramerate branches on that count.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace BradeVio
{
    public class DisplayPanel : MonoBehaviour
    {
        [SerializeField]
        private TMP_Dropdown _displayModeDropdown;
        [SerializeField]
        private Toggle _vSyncToggle;
        [SerializeField]
        private TMP_Dropdown _framerateDropdown;

        private void Awake()
        {
            LoadDisplaySettings();
        }

        public void SaveDisplayPrefs()
        {
            // Index order is mode, vsync as 1 or 0, frame-rate index; LoadDisplaySettings reads
            // the same positions.
            int[] displayValues = new int[]
            {
                _displayModeDropdown.value,
                _vSyncToggle.isOn ? 1 : 0,
                _framerateDropdown.value,
            };

            DisplaySettings.SaveDisplayPrefs(displayValues);
        }

        public void LoadDisplaySettings()
        {
            int[] displayValues = DisplaySettings.GetDisplayPrefs();

            _displayModeDropdown.value = displayValues[0];
            // Any stored value other than 1 leaves vsync off.
            _vSyncToggle.isOn = displayValues[1] == 1;
            _framerateDropdown.value = displayValues[2];
        }

        public void SetDisplayMode(int displayMode)
        {
            // Index 0 is exclusive full screen, 1 is a borderless full-screen window, and any
            // other index falls back to windowed.
            switch (displayMode)
            {
                case 0:
                    Screen.fullScreenMode = FullScreenMode.ExclusiveFullScreen;
                    break;
                case 1:
                    Screen.fullScreenMode = FullScreenMode.FullScreenWindow;
                    break;
                default:
                    Screen.fullScreenMode = FullScreenMode.Windowed;
                    break;
            }
        }

        public void SetVsync(bool vSync)
        {
            if (vSync)
            {
                QualitySettings.vSyncCount = 1;
                _framerateDropdown.interactable = false;
            }
            else
            {
                QualitySettings.vSyncCount = 0;
                _framerateDropdown.interactable = true;
            }

            // Runs after vSyncCount is set, so the frame-rate choice is judged under the new vsync
            // state.
            SetFramerate(_framerateDropdown.value);
        }

        public void SetFramerate(int framerate)
        {
            if (QualitySettings.vSyncCount == 0)
            {
                // Indices 0, 1 and 2 map to 120, 60 and 30 fps; any other index leaves the current
                // target unchanged.
                switch (framerate)
                {
                    case 0:
                        Application.targetFrameRate = 120;
                        break;
                    case 1:
                        Application.targetFrameRate = 60;
                        break;
                    case 2:
                        Application.targetFrameRate = 30;
                        break;
                    default:
                        break;
                }
            }
            else
            {
                // With vsync on, the target is reset to -1, Unity's default.
                Application.targetFrameRate = -1;
            }
        }
    }
}
