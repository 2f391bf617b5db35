using UnityEngine;

namespace BradeVio
{
    public class LoaderCallback : MonoBehaviour
    {
        private AsyncOperation _loadingOperation;

        // The target starts loading on the loading scene's first frame, once it is shown.
        private void Update()
        {
            if (_loadingOperation == null)
            {
                _loadingOperation = Loader.LoadTargetScene();
            }
        }

        public void Callback()
        {
            _loadingOperation.allowSceneActivation = true;
        }
    }
}
