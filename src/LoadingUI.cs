/*
 * Animates the loading screen: every frame it eases the bar toward the loader's progress and spins
 * the icon, while a coroutine cycles the background images. When LoadingBar_OnValueChanged
 * receives a value of at least 0.99, it switches on LoadingInputCheck and shows the prompt to
 * continue.
 */
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace BradeVio
{
    public class LoadingUI : MonoBehaviour
    {
        [Header("UI Elements")]
        [SerializeField]
        private Slider _loadingBar;
        [SerializeField]
        private RectTransform _loadingIcon;
        [SerializeField]
        private TMP_Text _loadingText;
        [SerializeField]
        private Transform[] _images;

        [Header("Multipliers")]
        [SerializeField]
        private float _progressMultiplier;
        [SerializeField]
        private float _loadingBarSpeed;
        [SerializeField]
        private float _iconRotateAngle;
        [SerializeField]
        private float _carouselDelay;

        private void Start()
        {
            _ = StartCoroutine(RunImageCarousel());
        }

        private void Update()
        {
            UpdateLoadingBarValue();
            UpdateLoadingIconRotation();
        }

        private void UpdateLoadingBarValue()
        {
            // The target is progress divided by _progressMultiplier, clamped to 0..1; with a
            // multiplier of 0.9, progress 0.45 gives 0.5. Each frame closes _loadingBarSpeed of
            // the remaining gap.
            _loadingBar.value = Mathf.Lerp(
                _loadingBar.value,
                Mathf.Clamp01(Loader.GetLoadingProgress() / _progressMultiplier),
                _loadingBarSpeed
            );
        }

        private void UpdateLoadingIconRotation()
        {
            _loadingIcon.Rotate(_loadingIcon.forward, _iconRotateAngle, Space.World);
        }

        private bool CheckIsLoadingComplete(float value)
        {
            // The threshold is 0.99 rather than 1 because the eased bar closes in on its target
            // gradually and can take many frames to land exactly on 1.
            return value >= 0.99;
        }

        public void LoadingBar_OnValueChanged(float value)
        {
            if (CheckIsLoadingComplete(value))
            {
                LoadingInputCheck.Instance.SetIsListening(true);

                _loadingText.text = "press spacebar to continue";
                _loadingText.color = new Color(_loadingText.color.r, _loadingText.color.g, _loadingText.color.b, 255.0f);
            }
        }

        private IEnumerator RunImageCarousel()
        {
            while (true)
            {
                // Needs at least one image. Each pass hides the last image and shows the first,
                // then steps through the rest every _carouselDelay real seconds; with three images
                // the order is 0, then 1, then 2, then back to 0.
                _images[_images.Length - 1].gameObject.SetActive(false);
                _images[0].gameObject.SetActive(true);

                for (int i = 0; i < _images.Length - 1; i++)
                {
                    yield return new WaitForSecondsRealtime(_carouselDelay);

                    _images[i].gameObject.SetActive(false);

                    if (i < _images.Length - 1)
                    {
                        _images[i + 1].gameObject.SetActive(true);
                    }
                    else
                    {
                        _images[0].gameObject.SetActive(true);
                    }
                }

                yield return new WaitForSecondsRealtime(_carouselDelay);
            }
        }
    }
}
