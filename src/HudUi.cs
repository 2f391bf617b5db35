/*
 * Runs the in-game HUD. Awake registers it as the shared instance, hides the cursor and subscribes
 * to GameManager's run, stop and turbo events, which show or hide the HUD elements, resize the
 * crosshair and nudge the main camera's field of view. Other code pushes score and health through
 * the public update methods and starts EnableTakeDamageVolume as a coroutine to fade the vignette
 * taken from the damage volume's profile.
 */
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.Rendering.Universal;
using UnityEngine.UI;

namespace BradeVio
{
    public class HudUi : MonoBehaviour
    {
        public static HudUi Instance;

        [SerializeField]
        private TextMeshProUGUI _scoreText;
        [SerializeField]
        private RectTransform _minimap;
        [SerializeField]
        private RectTransform _crosshair;
        [SerializeField]
        private Slider _healthSlider;
        [SerializeField]
        private Volume _takeDamageVolume;

        private Vignette _vignette;

        private void Awake()
        {
            // Only the first instance registers; a later one still subscribes to the events but is
            // not reachable through Instance.
            if (Instance == null)
            {
                Instance = this;
            }

            Cursor.visible = false;

            // GameManager.Instance must already exist when this Awake runs.
            GameManager.Instance.OnTurboEnabled += GameManager_OnTurboEnabled;
            GameManager.Instance.OnTurboDisabled += GameManager_OnTurboDisabled;
            GameManager.Instance.OnGameRun += GameManager_OnGameRun;
            GameManager.Instance.OnGameStop += GameManager_OnGameStop;

            // If the profile has no Vignette override, _vignette is left null and the damage fade
            // cannot run.
            _ = _takeDamageVolume.profile.TryGet(out _vignette);
        }

        private void Start()
        {
            _healthSlider.minValue = 0;
            // Read in Start rather than Awake, so the player's ship and its health are expected to
            // be set up by then.
            _healthSlider.maxValue = Player.Instance.GetShip().GetShipHealth().GetMaxHealth();
            _healthSlider.value = Player.Instance.GetShip().GetShipHealth().GetHealth();
        }

        private void GameManager_OnGameStop(object sender, System.EventArgs e)
        {
            _scoreText.gameObject.SetActive(false);
            _crosshair.gameObject.SetActive(false);
            _healthSlider.gameObject.SetActive(false);
            _minimap.gameObject.SetActive(false);
        }

        private void GameManager_OnGameRun(object sender, System.EventArgs e)
        {
            _scoreText.gameObject.SetActive(true);
            _crosshair.gameObject.SetActive(true);
            _healthSlider.gameObject.SetActive(true);
            _minimap.gameObject.SetActive(true);
        }

        private void GameManager_OnTurboDisabled(object sender, System.EventArgs e)
        {
            DecreaseFov();

            EnlargeCrosshair();
        }

        private void GameManager_OnTurboEnabled(object sender, System.EventArgs e)
        {
            IncreaseFov();

            ShrinkCrosshair();
        }

        private void EnlargeCrosshair()
        {
            _crosshair.localScale = new Vector3(0.5f, 0.5f, 0.0f);
            _crosshair.SetLocalPositionAndRotation(new Vector3(0, -30, 0), _crosshair.localRotation);
        }

        private void ShrinkCrosshair()
        {
            _crosshair.localScale = new Vector3(0.3f, 0.3f, 0.0f);
            _crosshair.SetLocalPositionAndRotation(new Vector3(0, -20, 0), _crosshair.localRotation);
        }

        private void DecreaseFov()
        {
            // Each turbo event moves the FOV by one degree only, kept within 60 to 80; from 70,
            // enabling turbo gives 71.
            if (Camera.main.fieldOfView > 60)
            {
                Camera.main.fieldOfView -= 1;
            }
        }

        private void IncreaseFov()
        {
            if (Camera.main.fieldOfView < 80)
            {
                Camera.main.fieldOfView += 1;
            }
        }

        public void UpdateScoreText(float score)
        {
            string scoreString = Mathf.RoundToInt(score).ToString();
            int digitCount = scoreString.Length;

            // Left-pads to eight digits: 1234.6 rounds to 1235 and shows as 00001235; a value with
            // eight or more digits is shown as it is.
            for (int i = 0; i < 8 - digitCount; i++)
            {
                scoreString = "0" + scoreString;
            }

            _scoreText.text = scoreString;
        }

        public void UpdatePlayerHealth(int health)
        {
            _healthSlider.value = health;
        }

        public IEnumerator EnableTakeDamageVolume()
        {
            // Jumps to 0.5, then drops by 0.005 at the end of each frame, so the flash fades out
            // over about 100 frames.
            _vignette.intensity.value = 0.5f;

            while (_vignette.intensity.value > 0.0f)
            {
                _vignette.intensity.value -= 0.005f;

                yield return new WaitForEndOfFrame();
            }
        }
    }
}
