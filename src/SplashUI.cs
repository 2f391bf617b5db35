using System.Collections;
using UnityEngine;

namespace BradeVio
{
    public class SplashUI : MonoBehaviour
    {
        // Controls splash screen interactions
        private void Start()
        {
            StartCoroutine(LoadMainMenu());
        }

        // Loads main menu after short delay
        private IEnumerator LoadMainMenu()
        {
            // Realtime wait, so a zero Time.timeScale does not stall the move to the main menu.
            yield return new WaitForSecondsRealtime(12f);
            Loader.Load(Loader.Scene.Menu);
        }
    }
}
