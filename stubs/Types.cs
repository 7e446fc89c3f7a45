// Stand-in for the Unity engine: values, rendering, audio, time, input, application, log and JSON.
// Only what the scripts in src/ call, plus what the engine does around them. Not the engine's code.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Newtonsoft.Json;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:0.0}, {1:0.0}, {2:0.0})", x, y, z);
    }

    public static class Mathf
    {
        public const float PI = (float)Math.PI;
        public static float Sin(float f) => (float)Math.Sin(f);
    }

    public struct Rect
    {
        public float x, y, width, height;
        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
    }

    public struct Color32
    {
        public byte r, g, b, a;
        public Color32(byte r, byte g, byte b, byte a) { this.r = r; this.g = g; this.b = b; this.a = a; }
    }

    public enum TextAnchor { MiddleCenter }

    public class Material : Object { }

    public class Font : Object
    {
        public Material material;
    }

    public class Renderer : Component
    {
        public Material material { get; set; }
        public Material sharedMaterial { get => material; set => material = value; }
    }

    public class Camera : Component
    {
        public float depth;
        public Rect rect = new Rect(0, 0, 1, 1);
    }

    [RequireComponent(typeof(Renderer))]
    public class TextMesh : Component
    {
        public string text;
        public Font font;
        public TextAnchor anchor;
        public int fontSize;
        public Color32 color;
    }

    public class AudioSource : Component
    {
        public bool playOnAwake = true;
        public float spatialBlend;
        public float volume = 1;
        public float pitch = 1;
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }

        /// <summary>
        /// What the audio thread does while the source plays: a silent buffer of the given sample
        /// frames goes through OnAudioFilterRead of each script on this object.
        /// </summary>
        public float[] ReadAudio(int samples, int channels)
        {
            float[] data = new float[samples * channels];
            if (isPlaying)
                foreach (MonoBehaviour script in gameObject.components.OfType<MonoBehaviour>().ToList())
                    Engine.Send(script, "OnAudioFilterRead", data, channels);
            return data;
        }
    }

    public static class Time
    {
        public static float timeScale = 1;
        public static float deltaTime { get; internal set; }
    }

    /// <summary>Device stand-in: no joystick and no button held until the example or a test adds one.</summary>
    public static class Input
    {
        public static readonly List<string> joysticks = new List<string>();
        public static readonly HashSet<string> heldButtons = new HashSet<string>();
        public static string[] GetJoystickNames() => joysticks.ToArray();
        public static bool GetButton(string buttonName) => heldButtons.Contains(buttonName);
    }

    public static class Application
    {
        static string dataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "ThermikTrainer");

        /// <summary>A folder on this machine, made when missing.</summary>
        public static string persistentDataPath
        {
            get { Directory.CreateDirectory(dataPath); return dataPath; }
            set { dataPath = value; }
        }

        /// <summary>Set by Quit; the example stops on it.</summary>
        public static bool isQuitting { get; internal set; }

        /// <summary>There is no browser here: the address is printed.</summary>
        public static void OpenURL(string url) { Console.WriteLine("Open URL: " + url); }

        public static void Quit() { isQuitting = true; }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
    }

    /// <summary>Public fields to and from JSON, handed on to Newtonsoft.Json.</summary>
    public static class JsonUtility
    {
        public static string ToJson(object obj) => JsonConvert.SerializeObject(obj);

        /// <summary>Overwrites what the JSON holds and keeps what it lacks.</summary>
        public static void FromJsonOverwrite(string json, object objectToOverwrite) => JsonConvert.PopulateObject(json, objectToOverwrite);
    }
}
