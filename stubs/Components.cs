// Stand-in for Unity: plain physics, cameras, renderers, audio, PlayerPrefs and JsonUtility.
// Nothing is drawn and no sound is played: an audio source writes a line naming the clip and volume.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public enum ForceMode { Force, Impulse }

    /// <summary>No gravity; drag slows the body each frame, torque is divided by the mass.</summary>
    public sealed class Rigidbody : Component
    {
        public float mass = 1f;
        public float drag;
        public float angularDrag = 0.05f;
        public Vector3 velocity;
        public Vector3 angularVelocity;

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force) => velocity += Change(force, mode);

        public void AddRelativeTorque(Vector3 torque, ForceMode mode = ForceMode.Force) => angularVelocity += Change(transform.rotation * torque, mode);

        private Vector3 Change(Vector3 force, ForceMode mode) => mode == ForceMode.Force ? force * (Time.deltaTime / mass) : force / mass;

        internal void Step(float deltaTime)
        {
            velocity /= 1f + drag * deltaTime;
            angularVelocity /= 1f + angularDrag * deltaTime;
            transform.position += velocity * deltaTime;
            transform.rotation = Quaternion.AngleAxis(angularVelocity.magnitude * deltaTime * Mathf.Rad2Deg, angularVelocity) * transform.rotation;
        }
    }

    /// <summary>A sphere whose radius is scaled by the object's largest scale; every collider is a trigger.</summary>
    public sealed class Collider : Component
    {
        public float radius = 0.5f;

        private float WorldRadius => radius * new[] { transform.lossyScale.x, transform.lossyScale.y, transform.lossyScale.z }.Max(Math.Abs);

        internal bool Overlaps(Collider other) => Vector3.Distance(transform.position, other.transform.position) < WorldRadius + other.WorldRadius;
    }

    public sealed class Camera : Component
    {
        public float fieldOfView = 60f;
        public bool allowMSAA = true;

        /// <summary>The active camera tagged MainCamera.</summary>
        public static Camera main => FindObjectsOfType<Camera>().FirstOrDefault(c => c.CompareTag("MainCamera"));

        /// <summary>A perspective view of the whole screen; z is the distance in front of the camera.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float halfHeight = position.z * MathF.Tan(fieldOfView * Mathf.Deg2Rad / 2f);
            float halfWidth = halfHeight * Screen.width / Screen.height;
            Vector3 local = new((position.x / Screen.width * 2f - 1f) * halfWidth, (position.y / Screen.height * 2f - 1f) * halfHeight, position.z);
            return transform.position + transform.rotation * local;
        }
    }

    public sealed class Material : Object { }

    public sealed class Renderer : Component
    {
        public Material material;
    }

    public sealed class AudioClip : Object { }

    public sealed class AudioSource : Component
    {
        public AudioClip clip;
        public float volume = 1f;

        public void Play() => PlayOneShot(clip);

        public void PlayOneShot(AudioClip clip, float volumeScale = 1f)
        {
            Console.WriteLine(string.Create(CultureInfo.InvariantCulture, $"audio: {clip.name} plays at volume {volume * volumeScale:0.###}"));
        }
    }

    /// <summary>Kept in one JSON file beside the program, written by Save.</summary>
    public static class PlayerPrefs
    {
        private static Dictionary<string, string> _prefs;

        private static string FilePath => Application.dataPath + "/prefs.json";
        private static Dictionary<string, string> Prefs => _prefs ??= File.Exists(FilePath)
            ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath))
            : new Dictionary<string, string>();

        public static int GetInt(string key, int defaultValue = 0) => Prefs.TryGetValue(key, out string value) ? int.Parse(value, CultureInfo.InvariantCulture) : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0f) => Prefs.TryGetValue(key, out string value) ? float.Parse(value, CultureInfo.InvariantCulture) : defaultValue;
        public static void SetInt(string key, int value) => Prefs[key] = value.ToString(CultureInfo.InvariantCulture);
        public static void SetFloat(string key, float value) => Prefs[key] = value.ToString(CultureInfo.InvariantCulture);
        public static void Save() => File.WriteAllText(FilePath, JsonSerializer.Serialize(Prefs));

        public static void DeleteAll()
        {
            _prefs = null;
            File.Delete(FilePath);
        }
    }

    /// <summary>Public fields only; empty text reads as null.</summary>
    public static class JsonUtility
    {
        private static readonly JsonSerializerOptions Options = new() { IncludeFields = true };

        public static string ToJson(object obj) => JsonSerializer.Serialize(obj, obj.GetType(), Options);

        public static T FromJson<T>(string json) => string.IsNullOrEmpty(json) ? default : JsonSerializer.Deserialize<T>(json, Options);
    }
}
