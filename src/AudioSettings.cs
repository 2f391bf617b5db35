using System.Linq;
using UnityEngine;

namespace BradeVio
{
    /// <summary>
    /// Volume levels kept in PlayerPrefs in the order master, SFX, music, UI sounds; every level is
    /// full until saved.
    /// </summary>
    public static class AudioSettings
    {
        private static readonly string[] KEYS = { "MasterVolume", "SfxVolume", "MusicVolume", "UiSoundsVolume" };

        public static void SaveAudioPrefs(float[] audioLevels)
        {
            for (int i = 0; i < KEYS.Length; i++)
            {
                PlayerPrefs.SetFloat(KEYS[i], audioLevels[i]);
            }

            PlayerPrefs.Save();
        }

        public static float[] GetAudioPrefs()
        {
            return KEYS.Select(key => PlayerPrefs.GetFloat(key, 1.0f)).ToArray();
        }
    }
}
