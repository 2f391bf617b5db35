// Stand-in for Unity's UI, TextMeshPro, event system, Input System and URP volumes: plain values
// and events, nothing drawn. A value that changes invokes onValueChanged, as in Unity.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
    public class UnityEvent
    {
        private Action _calls;

        public void AddListener(Action call) => _calls += call;
        public void Invoke() => _calls?.Invoke();
    }

    public class UnityEvent<T>
    {
        private Action<T> _calls;

        public void AddListener(Action<T> call) => _calls += call;
        public void Invoke(T value) => _calls?.Invoke(value);

        internal void Change(ref T field, T value)
        {
            if (EqualityComparer<T>.Default.Equals(field, value)) return;
            field = value;
            Invoke(value);
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem
    {
        public static readonly EventSystem current = new();

        public GameObject currentSelectedGameObject { get; private set; }

        public void SetSelectedGameObject(GameObject selected) => currentSelectedGameObject = selected;
    }

    public class PointerEventData
    {
        public PointerEventData(EventSystem eventSystem) { }
    }

    public interface IPointerEnterHandler
    {
        void OnPointerEnter(PointerEventData eventData);
    }

    public interface IPointerExitHandler
    {
        void OnPointerExit(PointerEventData eventData);
    }
}

namespace UnityEngine.UI
{
    public class Selectable : Component
    {
        public bool interactable = true;

        public void Select() => EventSystem.current.SetSelectedGameObject(gameObject);
    }

    public sealed class Button : Selectable
    {
        public readonly UnityEvent onClick = new();
    }

    public sealed class Slider : Selectable
    {
        public readonly UnityEvent<float> onValueChanged = new();
        public float minValue;
        public float maxValue = 1f;
        private float _value;

        public float value
        {
            get => _value;
            set => onValueChanged.Change(ref _value, Mathf.Clamp(value, minValue, maxValue));
        }
    }

    public sealed class Toggle : Selectable
    {
        public readonly UnityEvent<bool> onValueChanged = new();
        private bool _isOn;

        public bool isOn
        {
            get => _isOn;
            set => onValueChanged.Change(ref _isOn, value);
        }
    }

    public sealed class Image : Component
    {
        public Color color = Color.white;
    }
}

namespace TMPro
{
    using UnityEngine;
    using UnityEngine.UI;

    public class TMP_Text : Component
    {
        public string text = "";
        public Color color = Color.white;
    }

    public sealed class TextMeshProUGUI : TMP_Text { }

    public sealed class TMP_Dropdown : Selectable
    {
        public readonly UnityEvent<int> onValueChanged = new();
        private int _value;

        public int value
        {
            get => _value;
            // No options list bounds the index here, whereas TMP_Dropdown clamps its value to the
            // range of its options.
            set => onValueChanged.Change(ref _value, value);
        }
    }
}

namespace UnityEngine.InputSystem
{
    public class InputAction
    {
        /// <summary>The host makes one per press (performed) or release (canceled, value zero).</summary>
        public readonly struct CallbackContext
        {
            private readonly object _value;

            public CallbackContext(bool performed, object value)
            {
                this.performed = performed;
                _value = value;
            }

            public bool performed { get; }
            public bool canceled => !performed;

            /// <summary>
            /// A value of another type reads as default here, where Unity's ReadValue throws.
            /// </summary>
            public T ReadValue<T>() where T : struct => _value is T value ? value : default;
        }
    }
}

namespace UnityEngine.Rendering
{
    public class VolumeComponent
    {
        public bool active = true;
    }

    public sealed class ClampedFloatParameter
    {
        public float value;
    }

    public sealed class VolumeProfile
    {
        public readonly List<VolumeComponent> components = new();

        /// <summary>
        /// A second component of the same type is added here, whereas Unity's VolumeProfile.Add
        /// throws when that type is already present.
        /// </summary>
        public T Add<T>() where T : VolumeComponent, new()
        {
            T component = new();
            components.Add(component);
            return component;
        }

        public bool TryGet<T>(out T component) where T : VolumeComponent
        {
            component = components.OfType<T>().FirstOrDefault();
            return component != null;
        }
    }

    public sealed class Volume : Component
    {
        public VolumeProfile profile = new();
    }
}

namespace UnityEngine.Rendering.Universal
{
    public sealed class Bloom : VolumeComponent { }
    public sealed class ChromaticAberration : VolumeComponent { }
    public sealed class DepthOfField : VolumeComponent { }
    public sealed class FilmGrain : VolumeComponent { }
    public sealed class LensDistortion : VolumeComponent { }
    public sealed class MotionBlur : VolumeComponent { }
    public sealed class ShadowsMidtonesHighlights : VolumeComponent { }
    public sealed class Tonemapping : VolumeComponent { }

    public sealed class Vignette : VolumeComponent
    {
        public readonly ClampedFloatParameter intensity = new();
    }
}
