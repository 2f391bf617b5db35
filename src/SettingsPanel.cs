/*
 * Switches a settings screen between five tab panels that are shown one at a time. Each Enable
 * method activates exactly one panel, deactivates the other four and selects the matching button
 * so its highlight marks the open tab. Awake opens the display tab, so the screen starts there
 * each time the component wakes. The class keeps no state of its own: the panels' active flags are
 * the only record of which tab is open.
 */
using UnityEngine;
using UnityEngine.UI;

namespace BradeVio
{
    public class SettingsPanel : MonoBehaviour
    {
        /// <summary>
        /// Every panel and button reference here is used without a null check, and Awake reaches
        /// all of them at once, so each must be assigned before the object wakes.
        /// </summary>
        [Header("Panels")]
        [SerializeField] private Transform _displayPanel;
        [SerializeField] private Transform _graphicsPanel;
        [SerializeField] private Transform _audioPanel;
        [SerializeField] private Transform _inputPanel;
        [SerializeField] private Transform _creditsPanel;

        [Header("Buttons")]
        [SerializeField] private Button _displayButton;
        [SerializeField] private Button _graphicsButton;
        [SerializeField] private Button _audioButton;
        [SerializeField] private Button _inputButton;
        [SerializeField] private Button _creditsButton;

        // Initialize display panel as the default panel
        private void Awake()
        {
            // Calling this before any button press makes a fresh screen show a single panel,
            // whatever active flags the scene was saved with.
            EnableDisplayPanel();
        }

        /// <summary>
        /// A new tab needs its own line in this method and in every other Enable method; leaving
        /// one out lets two panels show together.
        /// </summary>
        public void EnableDisplayPanel()
        {
            _displayPanel.gameObject.SetActive(true);
            _graphicsPanel.gameObject.SetActive(false);
            _audioPanel.gameObject.SetActive(false);
            _inputPanel.gameObject.SetActive(false);
            _creditsPanel.gameObject.SetActive(false);

            // Set display button as active highlight
            _displayButton.Select();
        }

        public void EnableGraphicsPanel()
        {
            _displayPanel.gameObject.SetActive(false);
            _graphicsPanel.gameObject.SetActive(true);
            _audioPanel.gameObject.SetActive(false);
            _inputPanel.gameObject.SetActive(false);
            _creditsPanel.gameObject.SetActive(false);

            // Set graphics button as active highlight
            _graphicsButton.Select();
        }

        public void EnableAudioPanel()
        {
            _displayPanel.gameObject.SetActive(false);
            _graphicsPanel.gameObject.SetActive(false);
            _audioPanel.gameObject.SetActive(true);
            _inputPanel.gameObject.SetActive(false);
            _creditsPanel.gameObject.SetActive(false);

            // Set audio button as active highlight
            _audioButton.Select();
        }

        public void EnableInputPanel()
        {
            _displayPanel.gameObject.SetActive(false);
            _graphicsPanel.gameObject.SetActive(false);
            _audioPanel.gameObject.SetActive(false);
            _inputPanel.gameObject.SetActive(true);
            _creditsPanel.gameObject.SetActive(false);

            // Set input button as active highlight
            _inputButton.Select();
        }

        public void EnableCreditsPanel()
        {
            _displayPanel.gameObject.SetActive(false);
            _graphicsPanel.gameObject.SetActive(false);
            _audioPanel.gameObject.SetActive(false);
            _inputPanel.gameObject.SetActive(false);
            _creditsPanel.gameObject.SetActive(true);

            // Set credits button as active highlight
            _creditsButton.Select();
        }
    }
}
