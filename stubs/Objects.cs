// Stand-in for Unity: objects, game objects, components, transforms and behaviours. Only what the
// game's scripts and the host call; a destroyed object compares equal to null, as in Unity.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        public virtual string name { get; set; }

        public static bool operator ==(Object a, Object b) => IsNull(a) ? IsNull(b) : !IsNull(b) && ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => ReferenceEquals(this, other);
        public override int GetHashCode() => base.GetHashCode();
        private static bool IsNull(Object obj) => obj is null || obj.destroyed;

        /// <summary>Only game objects are destroyed here, at the end of the frame.</summary>
        public static void Destroy(Object obj) => Engine.Destroy((GameObject)obj);

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Component
        {
            return Engine.Instantiate(original, null, clone => clone.SetPositionAndRotation(position, rotation));
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Component
        {
            return Engine.Instantiate(original, parent, clone => { });
        }

        public static T[] FindObjectsOfType<T>(bool includeInactive = false) where T : Component
        {
            return Engine.Live.OfType<T>().Where(c => includeInactive || c.gameObject.activeInHierarchy).ToArray();
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new();

        public string tag = "Untagged";
        public bool activeSelf { get; internal set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        public Transform transform => (Transform)components[0];

        /// <summary>Only RectTransform is read from the component types: it replaces the Transform.</summary>
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            Engine.Attach(this, components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform());
        }

        /// <summary>
        /// Matches the exact name over active transforms, so a path with slashes finds nothing
        /// here, whereas Unity's GameObject.Find also accepts a hierarchy path.
        /// </summary>
        public static GameObject Find(string name) => FindObjectsOfType<Transform>().FirstOrDefault(t => t.name == name)?.gameObject;

        public void SetActive(bool value)
        {
            activeSelf = value;
            Engine.StopInactiveCoroutines();
            Engine.Wake();
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = Engine.Attach(this, new T());
            Engine.Wake();
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        public bool TryGetComponent<T>(out T component)
        {
            component = GetComponent<T>();
            return component != null;
        }

        /// <summary>
        /// Inactive children are searched here too, whereas Unity's GetComponentInChildren skips
        /// inactive game objects by default.
        /// </summary>
        public T GetComponentInChildren<T>()
        {
            return transform.children.Select(child => child.gameObject.GetComponentInChildren<T>())
                .Prepend(GetComponent<T>()).FirstOrDefault(c => c != null);
        }

        public bool CompareTag(string tag) => this.tag == tag;
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public bool TryGetComponent<T>(out T component) => gameObject.TryGetComponent(out component);
        public bool CompareTag(string tag) => gameObject.CompareTag(tag);

        /// <summary>
        /// Components on inactive parents are returned here too, whereas Unity's
        /// GetComponentInParent skips inactive game objects by default.
        /// </summary>
        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                if (t.TryGetComponent(out T component)) return component;
            }
            return default;
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool awoken;
        internal bool started;

        /// <summary>Runs the routine to its first yield at once.</summary>
        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal Func<bool> ready;
    }

    public sealed class WaitForEndOfFrame { }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public sealed class WaitForSecondsRealtime
    {
        internal readonly float seconds;
        public WaitForSecondsRealtime(float seconds) => this.seconds = seconds;
    }

    public enum Space { World, Self }

    public class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> children = new();
        private Transform _parent;

        public Vector3 localPosition { get; set; }
        public Quaternion localRotation { get; set; } = Quaternion.identity;
        public Vector3 localScale { get; set; } = Vector3.one;

        /// <summary>Setting the parent keeps the local values.</summary>
        public Transform parent
        {
            get => _parent;
            // Unity's parent setter keeps the world position instead, so here the world pose moves
            // with the new parent.
            set
            {
                _parent?.children.Remove(this);
                _parent = value;
                _parent?.children.Add(this);
            }
        }

        public Vector3 lossyScale => parent == null ? localScale : Vector3.Scale(parent.lossyScale, localScale);

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + parent.rotation * Vector3.Scale(parent.lossyScale, localPosition);
            set => localPosition = parent == null ? value : Vector3.Scale(Quaternion.Inverse(parent.rotation) * (value - parent.position), Vector3.Inverse(parent.lossyScale));
        }

        public Quaternion rotation
        {
            get => parent == null ? localRotation : parent.rotation * localRotation;
            set => localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
        }

        public Vector3 localEulerAngles
        {
            get => localRotation.eulerAngles;
            set => localRotation = Quaternion.Euler(value.x, value.y, value.z);
        }

        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();

        public Vector3 up => rotation * Vector3.up;
        public Vector3 forward => rotation * Vector3.forward;

        public void SetPositionAndRotation(Vector3 position, Quaternion rotation)
        {
            this.position = position;
            this.rotation = rotation;
        }

        public void SetLocalPositionAndRotation(Vector3 localPosition, Quaternion localRotation)
        {
            this.localPosition = localPosition;
            this.localRotation = localRotation;
        }

        public void LookAt(Transform target, Vector3? worldUp = null) => LookAt(target.position, worldUp);

        /// <summary>Turns the forward axis toward the point, keeping up as close to worldUp as it can.</summary>
        public void LookAt(Vector3 worldPosition, Vector3? worldUp = null)
        {
            rotation = Quaternion.LookRotation(worldPosition - position, worldUp ?? Vector3.up);
        }

        public void Rotate(float xAngle, float yAngle, float zAngle, Space relativeTo = Space.Self) => Rotate(Quaternion.Euler(xAngle, yAngle, zAngle), relativeTo);
        public void Rotate(Vector3 eulers, Space relativeTo = Space.Self) => Rotate(Quaternion.Euler(eulers.x, eulers.y, eulers.z), relativeTo);
        public void Rotate(Vector3 axis, float angle, Space relativeTo = Space.Self) => Rotate(Quaternion.AngleAxis(angle, axis), relativeTo);

        private void Rotate(Quaternion turn, Space relativeTo)
        {
            if (relativeTo == Space.Self) localRotation *= turn;
            else rotation = turn * rotation;
        }

        public void Translate(Vector3 translation, Space relativeTo = Space.Self)
        {
            position += relativeTo == Space.Self ? rotation * translation : translation;
        }

        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            Quaternion turn = Quaternion.AngleAxis(angle, axis);
            position = point + turn * (position - point);
            rotation = turn * rotation;
        }
    }

    /// <summary>The anchored position is the local x and y.</summary>
    public sealed class RectTransform : Transform
    {
        public Vector2 anchoredPosition
        {
            get => localPosition;
            set => localPosition = new Vector3(value.x, value.y, localPosition.z);
        }
    }

    public sealed class SerializeField : Attribute { }

    public sealed class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }
}
