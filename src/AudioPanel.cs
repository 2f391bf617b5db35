/*
 * Mirrors four volume sliders to and from the values kept by AudioSettings: Awake loads the stored
 * levels into the sliders, and SaveAudioPrefs packs the current slider values into an array in the
 * same order.
 */
using UnityEngine;
using UnityEngine.UI;

namespace BradeVio
{
    public class AudioPanel : MonoBehaviour
    {
        [SerializeField]
        private Slider _masterVolumeSlider;
        [SerializeField]
        private Slider _sfxSlider;
        [SerializeField]
        private Slider _musicSlider;
        [SerializeField]
        private Slider _uiSoundsSlider;

        private void Awake()
        {
            LoadAudioSettings();
        }

        public void SaveAudioPrefs()
        {
            // Order is master, sound effects, music, UI sounds; LoadAudioSettings reads the same
            // indices back, so both must change together.
            float[] audioLevels = new float[]
            {
                _masterVolumeSlider.value,
                _sfxSlider.value,
                _musicSlider.value,
                _uiSoundsSlider.value
            };

            AudioSettings.SaveAudioPrefs(audioLevels);
        }

        public void LoadAudioSettings()
        {
            float[] audioLevels = AudioSettings.GetAudioPrefs();

            _masterVolumeSlider.value = audioLevels[0];
            _sfxSlider.value = audioLevels[1];
            _musicSlider.value = audioLevels[2];
            _uiSoundsSlider.value = audioLevels[3];
        }
    }
}
