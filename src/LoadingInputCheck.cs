/*
 * Waits for the space bar on the loading screen and, once listening is switched on, calls the
 * loader callback on each press; LoadingUI turns listening on when the bar is nearly full.
 */
using UnityEngine;

namespace BradeVio
{
    public class LoadingInputCheck : MonoBehaviour
    {
        [SerializeField]
        private LoaderCallback _loaderCallback;

        public static LoadingInputCheck Instance;

        private bool _isListening;

        private void Awake()
        {
            if (Instance == null)
            {
                Instance = this;
            }

            _isListening = false;
        }

        private void Update()
        {
            if (_isListening)
            {
                if (Input.GetKeyDown(KeyCode.Space))
                {
                    _loaderCallback.Callback();
                }
            }
        }

        public void SetIsListening(bool isListening)
        {
            _isListening = isListening;
        }
    }
}
