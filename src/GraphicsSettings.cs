using System.Linq;
using UnityEngine;

namespace BradeVio
{
    /// <summary>
    /// The ten effect flags kept in PlayerPrefs in GraphicsPanel's order; every effect is on until
    /// saved.
    /// </summary>
    public static class GraphicsSettings
    {
        private static readonly string[] KEYS =
        {
            "AntiAliasing", "Bloom", "ChromaticAberration", "DepthOfField", "FilmGrain",
            "LensDistortion", "MotionBlur", "Shadows", "Tonemapping", "Vignette"
        };

        public static void SaveGraphicsPrefs(bool[] boolValues)
        {
            for (int i = 0; i < KEYS.Length; i++)
            {
                PlayerPrefs.SetInt(KEYS[i], boolValues[i] ? 1 : 0);
            }

            PlayerPrefs.Save();
        }

        public static bool[] GetGraphicsPrefs()
        {
            return KEYS.Select(key => PlayerPrefs.GetInt(key, 1) == 1).ToArray();
        }
    }
}
