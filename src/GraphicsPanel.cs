/*
 * Keeps ten post-processing and quality toggles in step with GraphicsSettings storage: Awake loads
 * the stored flags into the toggles, and SaveGraphicsPrefs collects the toggle states into a bool
 * array for GraphicsSettings to persist.
 */
using UnityEngine;
using UnityEngine.UI;

namespace BradeVio
{
    public class GraphicsPanel : MonoBehaviour
    {
        [SerializeField]
        private Toggle _antiAliasingToggle;
        [SerializeField]
        private Toggle _bloomToggle;
        [SerializeField]
        private Toggle _chromaticAberrationToggle;
        [SerializeField]
        private Toggle _depthOfFieldToggle;
        [SerializeField]
        private Toggle _filmGrainToggle;
        [SerializeField]
        private Toggle _lensDistortionToggle;
        [SerializeField]
        private Toggle _motionBlurToggle;
        [SerializeField]
        private Toggle _shadowsToggle;
        [SerializeField]
        private Toggle _tonemappingToggle;
        [SerializeField]
        private Toggle _vignetteToggle;

        private void Awake()
        {
            LoadGraphicsSettings();
        }

        public void SaveGraphicsPrefs()
        {
            // Positions 0 to 9 are anti-aliasing, bloom, chromatic aberration, depth of field,
            // film grain, lens distortion, motion blur, shadows, tonemapping and vignette; the
            // load method indexes the same order, so an added toggle must go in both places.
            bool[] boolValues = new bool[]
            {
                _antiAliasingToggle.isOn,
                _bloomToggle.isOn,
                _chromaticAberrationToggle.isOn,
                _depthOfFieldToggle.isOn,
                _filmGrainToggle.isOn,
                _lensDistortionToggle.isOn,
                _motionBlurToggle.isOn,
                _shadowsToggle.isOn,
                _tonemappingToggle.isOn,
                _vignetteToggle.isOn,
            };

            GraphicsSettings.SaveGraphicsPrefs(boolValues);
        }

        public void LoadGraphicsSettings()
        {
            // Expects at least ten entries; a shorter array makes the indexing below throw.
            bool[] boolValues = GraphicsSettings.GetGraphicsPrefs();

            _antiAliasingToggle.isOn = boolValues[0];
            _bloomToggle.isOn = boolValues[1];
            _chromaticAberrationToggle.isOn = boolValues[2];
            _depthOfFieldToggle.isOn = boolValues[3];
            _filmGrainToggle.isOn = boolValues[4];
            _lensDistortionToggle.isOn = boolValues[5];
            _motionBlurToggle.isOn = boolValues[6];
            _shadowsToggle.isOn = boolValues[7];
            _tonemappingToggle.isOn = boolValues[8];
            _vignetteToggle.isOn = boolValues[9];
        }
    }
}
