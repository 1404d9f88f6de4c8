// Stand-in for the Unity engine's value types, components and services that the game's scripts call
// (vectors, Debug, Application, Screen, Animator, 2D physics components): only their called members.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static Vector2 zero => new Vector2();
        public float sqrMagnitude => x * x + y * y;
        public Vector2 normalized
        {
            get
            {
                float length = (float)Math.Sqrt(sqrMagnitude);
                return length > 1e-5f ? new Vector2(x / length, y / length) : new Vector2();
            }
        }

        public static Vector2 operator *(Vector2 v, float f) => new Vector2(v.x * f, v.y * f);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
        public override string ToString() => $"({x:0.##}, {y:0.##})";
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 zero => new Vector3();
        public static Vector3 one => new Vector3(1, 1, 1);
        public override string ToString() => $"({x:0.##}, {y:0.##})";
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a = 1)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public override string ToString() => $"RGBA({r:0.##}, {g:0.##}, {b:0.##}, {a:0.##})";
    }

    public static class Mathf
    {
        public static float Clamp01(float value) => Math.Max(0f, Math.Min(1f, value));
    }

    public static class LayerMask
    {
        /// <summary>The project defines no layers.</summary>
        public static int NameToLayer(string layerName) => -1;
    }

    public class TextAsset : Object
    {
        public TextAsset(string text) => this.text = text;

        public string text { get; }
    }

    /// <summary>Prints to the console; a line repeated frame after frame comes out once, with its count.</summary>
    public static class Debug
    {
        static string last;
        static int count;

        public static void Log(object message) => Write(message?.ToString());
        public static void LogWarning(object message) => Write("Warning: " + message);
        public static void LogError(object message) => Write("Error: " + message);

        internal static void Write(string line)
        {
            if (line == last)
            {
                count++;
                return;
            }
            Flush();
            last = line;
            count = 1;
        }

        public static void Flush()
        {
            if (last != null) Console.WriteLine(count > 1 ? $"{last} (x{count})" : last);
            last = null;
        }
    }

    public static class Application
    {
        public static string persistentDataPath { get; set; } =
            Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Game");

        /// <summary>At the end of the frame every behaviour gets OnApplicationQuit and the player stops.</summary>
        public static void Quit() => Engine.quitRequested = true;
    }

    public static class Screen
    {
        public static int width { get; private set; } = 1366;
        public static int height { get; private set; } = 768;
        public static bool fullScreen { get; private set; } = true;

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
            fullScreen = fullscreen;
        }
    }

    public static class QualitySettings
    {
        public static int vSyncCount { get; set; } = 1;
    }

    /// <summary>
    /// The art is missing: every clip is a blank placeholder 1 s long. A state played starts at the
    /// animator's update, after the frame's coroutines, as in Unity; before its first state an
    /// animator has no clip (0 s).
    /// </summary>
    public class Animator : Component
    {
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        string state = "", current = "";

        public void Play(string stateName) => state = stateName;
        public void SetFloat(string name, float value) => parameters[name] = value;
        public void SetBool(string name, bool value) => parameters[name] = value;

        /// <summary>A trigger fires the transition into the state of that name.</summary>
        public void SetTrigger(string name) => state = name;

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo(current == "" ? 0 : 1);

        internal void Update() => current = state;

        public override string State() => $"Animator {state}".TrimEnd() + string.Concat(parameters.Select(p => $" {p.Key}={p.Value}"));
    }

    public struct AnimatorStateInfo
    {
        internal AnimatorStateInfo(float length) => this.length = length;

        public float length { get; }
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;

        public override string State() => $"velocity {velocity}";
    }

    /// <summary>A box of the given size around its transform.</summary>
    public class Collider2D : Component
    {
        public Vector2 size = new Vector2(100, 100);
        public bool isTrigger;

        internal bool Overlaps(Collider2D other)
        {
            Vector3 a = transform.position, b = other.transform.position;
            return Math.Abs(a.x - b.x) < (size.x + other.size.x) / 2 && Math.Abs(a.y - b.y) < (size.y + other.size.y) / 2;
        }
    }

    public class CanvasGroup : Component
    {
        public float alpha = 1;

        public override string State() => $"alpha {alpha}";
    }

    public class AsyncOperation
    {
        internal int buildIndex, frames;

        public float progress { get; internal set; }
        public bool isDone { get; internal set; }
    }
}

namespace UnityEngine.Serialization
{
    /// <summary>FixButton imports this namespace and uses nothing from it; Unity's attribute stands here.</summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class FormerlySerializedAsAttribute : Attribute
    {
        public FormerlySerializedAsAttribute(string oldName)
        {
        }
    }
}
