using UnityEngine;
using UnityEngine.SceneManagement;

namespace BradeVio
{
    /// <summary>
    /// Every scene change goes through the loading scene, which loads the target in the background.
    /// </summary>
    public static class Loader
    {
        public enum Scene
        {
            Menu,
            Loading,
            Game
        }

        private static Scene _targetScene;
        private static AsyncOperation _loadingOperation;

        public static void Load(Scene targetScene)
        {
            _targetScene = targetScene;
            _loadingOperation = null;

            SceneManager.LoadScene(Scene.Loading.ToString());
        }

        /// <summary>
        /// Starts loading the target; it waits at 0.9 progress until activation is allowed.
        /// </summary>
        public static AsyncOperation LoadTargetScene()
        {
            _loadingOperation = SceneManager.LoadSceneAsync(_targetScene.ToString());
            _loadingOperation.allowSceneActivation = false;

            return _loadingOperation;
        }

        public static float GetLoadingProgress()
        {
            return _loadingOperation == null ? 0.0f : _loadingOperation.progress;
        }
    }
}
