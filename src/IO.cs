using System.IO;
using UnityEngine;

namespace BradeVio
{
    public static class IO
    {
        /// <summary>
        /// One fixed file beside the game data; every save overwrites it whole.
        /// </summary>
        private static readonly string SAVE_PATH = Application.dataPath + "/leaderboard.txt";

        // Writes a string to the file system
        public static void Save(string json)
        {
            WriteStringToFile(SAVE_PATH, json);
        }

        // Reads a string from the file system
        public static string Load()
        {
            return ReadStringFromFile(SAVE_PATH);
        }

        // Handles writing a string to the file system
        private static void WriteStringToFile(string path, string json)
        {
            File.WriteAllText(path, json);
        }

        // Handles reading a string from the file system, returns empty string if a file is not found
        private static string ReadStringFromFile(string path)
        {
            if (!File.Exists(path))
            {
                // A missing file reads as empty text rather than throwing, so a first run with no
                // saved table reaches callers as an empty string.
                return string.Empty;
            }

            return File.ReadAllText(path);
        }
    }
}
