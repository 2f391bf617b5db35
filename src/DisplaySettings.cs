using System.Linq;
using UnityEngine;

namespace BradeVio
{
    /// <summary>
    /// Display preferences kept in PlayerPrefs in the order display mode, vsync as 1 or 0,
    /// framerate index; until saved a borderless window with vsync on at 60 fps.
    /// </summary>
    public static class DisplaySettings
    {
        private static readonly string[] KEYS = { "DisplayMode", "Vsync", "Framerate" };
        private static readonly int[] DEFAULTS = { 1, 1, 1 };

        public static void SaveDisplayPrefs(int[] displayValues)
        {
            for (int i = 0; i < KEYS.Length; i++)
            {
                PlayerPrefs.SetInt(KEYS[i], displayValues[i]);
            }

            PlayerPrefs.Save();
        }

        public static int[] GetDisplayPrefs()
        {
            return KEYS.Select((key, i) => PlayerPrefs.GetInt(key, DEFAULTS[i])).ToArray();
        }
    }
}
