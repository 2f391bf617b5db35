/*
 * Base class for engine tests. The constructor sets up the scenes, wipes saved prefs and the
 * leaderboard file, fixes the random seed and captures console output into Output. Dispose
 * restores the console and wipes again. Helpers load a scene, feed lines to the host program, find
 * objects or text by name, and clone a named template.
 */
using System;
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// The engine's state is global: each test starts from the scenes as the host builds them,
    /// with no saved prefs or leaderboard, and leaves none behind.
    /// </summary>
    public abstract class SceneTest : IDisposable
    {
        /// <summary>
        /// Kept so that Dispose can put back the writer that was current before the test.
        /// </summary>
        private readonly TextWriter _console = Console.Out;
        private readonly StringWriter _output = new();

        protected SceneTest()
        {
            Host.Scenes.Add();
            Clean();
            // A fixed seed makes random draws repeat from run to run.
            UnityEngine.Random.InitState(7);
            Console.SetOut(_output);
        }

        public void Dispose()
        {
            Console.SetOut(_console);
            Clean();
        }

        private static void Clean()
        {
            PlayerPrefs.DeleteAll();
            File.Delete(Application.dataPath + "/leaderboard.txt");
        }

        protected string Output => _output.ToString();

        protected static void Load(string scene)
        {
            Engine.LoadScene(scene);
            Engine.Step();
        }

        protected static void Run(params string[] lines)
        {
            foreach (string line in lines) Host.Program.Run(line);
        }

        protected static GameObject Find(string name) => GameObject.Find(name);
        protected static T Get<T>(string name) => Find(name).GetComponent<T>();
        protected static string Text(string name) => Get<TMP_Text>(name).text;

        protected static T[] All<T>() where T : Component => UnityEngine.Object.FindObjectsOfType<T>();

        protected static T Spawn<T>(string prefab, Vector3 position) where T : Component
        {
            // Inactive objects are included, so a hidden template can still be found; First throws
            // if no component has that name.
            T original = UnityEngine.Object.FindObjectsOfType<T>(true).First(c => c.name == prefab);
            return UnityEngine.Object.Instantiate(original, position, Quaternion.identity);
        }
    }
}
