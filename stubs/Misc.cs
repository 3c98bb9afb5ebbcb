// Stand-in for the engine's PlayerPrefs (kept in a file in the working folder), Animator,
// NavMeshAgent (straight-line moves) and audio (no sound device: sources keep what plays).
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        const string File = "PlayerPrefs.json";
        static Dictionary<string, string> prefs;

        static Dictionary<string, string> Prefs
        {
            get
            {
                return prefs ??= System.IO.File.Exists(File)
                    ? JsonSerializer.Deserialize<Dictionary<string, string>>(System.IO.File.ReadAllText(File))
                    : new Dictionary<string, string>();
            }
        }

        public static bool HasKey(string key) { return Prefs.ContainsKey(key); }
        public static void SetInt(string key, int value) { Prefs[key] = value.ToString(CultureInfo.InvariantCulture); }
        public static void SetFloat(string key, float value) { Prefs[key] = value.ToString(CultureInfo.InvariantCulture); }
        public static void SetString(string key, string value) { Prefs[key] = value; }
        public static int GetInt(string key, int defaultValue = 0) { return HasKey(key) && int.TryParse(Prefs[key], NumberStyles.Integer, CultureInfo.InvariantCulture, out var v) ? v : defaultValue; }
        public static float GetFloat(string key, float defaultValue = 0) { return HasKey(key) && float.TryParse(Prefs[key], NumberStyles.Float, CultureInfo.InvariantCulture, out var v) ? v : defaultValue; }
        public static string GetString(string key, string defaultValue = "") { return HasKey(key) ? Prefs[key] : defaultValue; }
        public static void DeleteAll() { Prefs.Clear(); Save(); }
        public static void Save() { System.IO.File.WriteAllText(File, JsonSerializer.Serialize(Prefs)); }
    }

    /// <summary>
    /// Keeps bools and triggers. A trigger is taken at the next update, and the event that the scene
    /// registered for it (a clip event) is then sent to the object by name.
    /// </summary>
    public class Animator : Behaviour
    {
        public Dictionary<string, string> Events = new Dictionary<string, string>();
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        readonly List<string> triggers = new List<string>();

        public void SetBool(string name, bool value) { bools[name] = value; }
        public bool GetBool(string name) { return bools.TryGetValue(name, out var v) && v; }
        public void SetTrigger(string name) { if (!triggers.Contains(name)) triggers.Add(name); }
        public void ResetTrigger(string name) { triggers.Remove(name); }

        internal void Step()
        {
            foreach (var t in triggers.ToList())
            {
                triggers.Remove(t);
                if (Events.TryGetValue(t, out var message))
                    gameObject.Send(message);
            }
        }
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool isPlaying { get; private set; }

        public void Play() { isPlaying = clip != null; }
        public void Stop() { isPlaying = false; }
        public void PlayOneShot(AudioClip clip) { }
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { }
    }
}

namespace UnityEngine.AI
{
    /// <summary>Moves straight to its destination at speed while not stopped.</summary>
    public class NavMeshAgent : Behaviour
    {
        public float speed;
        public bool isStopped;
        Vector3? destination;

        public bool SetDestination(Vector3 target)
        {
            destination = target;
            return true;
        }

        public void ResetPath() { destination = null; }

        internal void Step()
        {
            if (!enabled || isStopped || destination == null)
                return;
            var d = destination.Value - transform.position;
            float step = speed * Time.deltaTime;
            transform.position = d.magnitude <= step ? destination.Value : transform.position + d.normalized * step;
        }
    }
}
