/*
 * Plays the game's music and one-shot sound effects at volumes taken from the saved audio levels
 * when it wakes; other scripts reach it through the static Instance.
 */
using UnityEngine;

namespace BradeVio
{
    /// <summary>
    /// Plays sound effects at master × SFX and the music at master × music, as saved in the audio
    /// settings when the scene loads.
    /// </summary>
    public class AudioManager : MonoBehaviour
    {
        public static AudioManager Instance;

        [SerializeField] private AudioSource _sfxSource;
        [SerializeField] private AudioSource _musicSource;

        [Header("Clips")]
        [SerializeField] private AudioClip _smallExplosionClip;
        [SerializeField] private AudioClip _healthCollectClip;
        [SerializeField] private AudioClip _powerupClip;
        [SerializeField] private AudioClip _powerdownClip;

        private float _sfxVolume;

        private void Awake()
        {
            // Only the first AudioManager claims Instance; a later one still sets its own volumes
            // and starts its music.
            if (Instance == null)
            {
                Instance = this;
            }

            float[] audioLevels = AudioSettings.GetAudioPrefs();
            // Levels come as master, SFX, music: master 0.5 and SFX 0.8 give effects at 0.4.
            _sfxVolume = audioLevels[0] * audioLevels[1];
            _musicSource.volume = audioLevels[0] * audioLevels[2];
            _musicSource.Play();
        }

        public void PlaySmallExplosion() => PlaySfx(_smallExplosionClip);
        public void PlayHealthCollect() => PlaySfx(_healthCollectClip);
        public void PlayPowerup() => PlaySfx(_powerupClip);
        public void PlayPowerdown() => PlaySfx(_powerdownClip);

        private void PlaySfx(AudioClip clip)
        {
            // The volume is fixed in Awake, so levels saved later apply only after the next Awake.
            _sfxSource.PlayOneShot(clip, _sfxVolume);
        }
    }
}
