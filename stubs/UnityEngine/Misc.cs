// Stand-in for Unity's terrain, animator, particles, audio, sprites and PlayerPrefs: state only, no output.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>
    /// Always 0 in this stub, unlike Unity, which returns the terrain's height at that point.
    /// </summary>
    public class Terrain : Component { public float SampleHeight(Vector3 position) => 0; }

    public struct AnimatorStateInfo { public float length, normalizedTime; }

    public class Animator : Behaviour
    {
        List<string> trueBools = new List<string>();
        float stateStart = Time.time;

        public bool GetBool(string name) => trueBools.Contains(name);

        // Not Unity's: the host's view of the bools that are true, as a player sees them play.
        public IEnumerable<string> trueBoolNames => trueBools;

        // A changed value starts a new state.
        public void SetBool(string name, bool value)
        {
            if (GetBool(name) == value) return;
            stateStart = Time.time;
            if (value) trueBools.Add(name); else trueBools.Remove(name);
        }

        // Every state lasts 1 s of game time.
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer) =>
            new AnimatorStateInfo { length = 1, normalizedTime = Time.time - stateStart };
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public class AudioClip : Object { public AudioClip(string name) { this.name = name; } }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
    }

    public class Sprite : Object { public Sprite(string name) { this.name = name; } }

    public class SpriteRenderer : Component { public Sprite sprite; }

    // Kept in one JSON file, so a later run sees what an earlier one saved.
    public static class PlayerPrefs
    {
        static string path = Path.Combine(Environment.CurrentDirectory, "PlayerPrefs.json");
        static Dictionary<string, string> data;

        public static string FilePath { set { path = value; data = null; } }

        static Dictionary<string, string> Data => data ??= File.Exists(path)
            ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(path))
            : new Dictionary<string, string>();

        /// <summary>
        /// Every Set writes the whole file at once, unlike Unity, which writes to disk on Save or
        /// at quit.
        /// </summary>
        static void Set(string key, string value) { Data[key] = value; Save(); }

        public static void Save() => File.WriteAllText(path, JsonSerializer.Serialize(Data));
        public static bool HasKey(string key) => Data.ContainsKey(key);
        public static void DeleteAll() { Data.Clear(); Save(); }

        public static void SetString(string key, string value) => Set(key, value);
        public static void SetInt(string key, int value) => Set(key, value.ToString(CultureInfo.InvariantCulture));

        public static string GetString(string key, string defaultValue = "") =>
            Data.TryGetValue(key, out string v) ? v : defaultValue;
        public static int GetInt(string key, int defaultValue) =>
            int.TryParse(GetString(key, null), NumberStyles.Integer, CultureInfo.InvariantCulture, out int v) ? v : defaultValue;
    }
}
