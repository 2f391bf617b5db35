/*
 * Applies saved graphics preferences to the post-processing Volume on this object and to the main
 * camera. It also offers one toggle per effect for changes at runtime. Awake makes the first
 * instance the shared static one, caches the Volume and loads the preferences at once. Each effect
 * toggle looks up its override in the volume profile and sets that override's active flag.
 */
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.Rendering.Universal;

namespace BradeVio
{
    public class GlobalVolume : MonoBehaviour
    {
        public static GlobalVolume Instance;
        private Volume _volume;

        private void Awake()
        {
            if (Instance == null)
                Instance = this;
            else
            {
                Destroy(gameObject);
            }

            // GetComponent must find a Volume on this same object, because every effect setter
            // reads the profile through it.
            _volume = GetComponent<Volume>();
            LoadGraphics();
        }

        public void SetAntiAliasing(bool enabled)
        {
            // Anti-aliasing is the only setting not stored in the volume. It switches MSAA on
            // whichever camera is tagged main at the time of the call.
            Camera.main.allowMSAA = enabled;
        }

        public void SetBloom(bool enabled)
        {
            _volume.profile.TryGet<Bloom>(out Bloom bloom);
            bloom.active = enabled;
        }

        public void SetTonemapping(bool enabled)
        {
            _volume.profile.TryGet<Tonemapping>(out Tonemapping tonemapping);
            tonemapping.active = enabled;
        }

        public void SetVignette(bool enabled)
        {
            _volume.profile.TryGet<Vignette>(out Vignette vignette);
            vignette.active = enabled;
        }

        public void SetChromaticAberration(bool enabled)
        {
            _volume.profile.TryGet<ChromaticAberration>(out ChromaticAberration chromaticAberration);
            chromaticAberration.active = enabled;
        }

        public void SetFilmGrain(bool enabled)
        {
            _volume.profile.TryGet<FilmGrain>(out FilmGrain filmGrain);
            filmGrain.active = enabled;
        }

        public void SetLensDistortion(bool enabled)
        {
            _volume.profile.TryGet<LensDistortion>(out LensDistortion lensDistortion);
            lensDistortion.active = enabled;
        }

        public void SetMotionBlur(bool enabled)
        {
            _volume.profile.TryGet<MotionBlur>(out MotionBlur motionBlur);
            motionBlur.active = enabled;
        }

        public void SetShadows(bool enabled)
        {
            // This preference toggles the Shadows Midtones Highlights colour override, not shadow
            // rendering.
            _volume.profile.TryGet<ShadowsMidtonesHighlights>(out ShadowsMidtonesHighlights shadowsMidtonesHighlights);
            shadowsMidtonesHighlights.active = enabled;
        }

        public void SetDepthOfField(bool enabled)
        {
            _volume.profile.TryGet<DepthOfField>(out DepthOfField depthOfField);
            depthOfField.active = enabled;
        }

        public void LoadGraphics()
        {
            // Indexes are positional: 0 is anti-aliasing and 1 to 9 follow the effects in the
            // order called below. The array therefore needs at least ten entries, and any change
            // in order must match how GraphicsSettings builds it.
            bool[] graphicsPrefs = GraphicsSettings.GetGraphicsPrefs();
            SetAntiAliasing(graphicsPrefs[0]);
            SetBloom(graphicsPrefs[1]);
            SetChromaticAberration(graphicsPrefs[2]);
            SetDepthOfField(graphicsPrefs[3]);
            SetFilmGrain(graphicsPrefs[4]);
            SetLensDistortion(graphicsPrefs[5]);
            SetMotionBlur(graphicsPrefs[6]);
            SetShadows(graphicsPrefs[7]);
            SetTonemapping(graphicsPrefs[8]);
            SetVignette(graphicsPrefs[9]);
        }
    }
}
