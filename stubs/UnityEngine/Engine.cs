// Stand-in for Unity's engine (UnityEngine): logging, screen, input, camera, player prefs, animator and
// the other engine parts the game touches, plain and without a renderer or a device.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
    public class UnityException : Exception
    {
        public UnityException(string message) : base(message)
        {
        }

        public UnityException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public RequireComponent(Type requiredComponent)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute
    {
    }

    /// <summary>
    /// Writes to standard error.
    /// </summary>
    public static class Debug
    {
        public static void Log(object message) { Console.Error.WriteLine(message); }
        public static void LogWarning(object message) { Console.Error.WriteLine("warning: " + message); }
        public static void LogException(Exception exception) { Console.Error.WriteLine("exception: " + exception); }
    }

    public static class Screen
    {
        public static int width { get { return 1920; } }
        public static int height { get { return 1080; } }
    }

    public struct Touch
    {
        public Vector2 position;
    }

    /// <summary>
    /// The mouse state that the host sets; this machine has no touch screen.
    /// </summary>
    public static class Input
    {
        static readonly bool[] buttons = new bool[3];

        public static Vector3 mousePosition { get; set; }
        public static int touchCount { get { return 0; } }

        public static bool GetMouseButton(int button) { return buttons[button]; }
        public static void SetMouseButton(int button, bool held) { buttons[button] = held; }

        public static Touch GetTouch(int index)
        {
            throw new ArgumentOutOfRangeException("index", "no touches");
        }
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;

        /// <summary>
        /// The first active camera.
        /// </summary>
        public static Camera main { get { return FindObjectOfType<Camera>(); } }

        /// <summary>
        /// Orthographic: the screen's height spans twice the size around the camera's position.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float unitsPerPixel = orthographicSize * 2 / Screen.height;
            return new Vector3(transform.position.x + (position.x - Screen.width / 2f) * unitsPerPixel,
                transform.position.y + (position.y - Screen.height / 2f) * unitsPerPixel, position.z);
        }
    }

    public class Canvas : Behaviour
    {
        public Camera worldCamera;
    }

    public class SpriteRenderer : Behaviour
    {
        public Sprite sprite;
    }

    /// <summary>
    /// Masks sprites when rendered; there is no renderer here, so it only keeps its size and what it masks.
    /// </summary>
    public class SpriteMask : Behaviour
    {
        public Vector2 size;
        public Transform masked;

        public void updateSprites(Transform toMask)
        {
            masked = toMask;
        }
    }

    public class ParticleSystem : Component
    {
    }

    /// <summary>
    /// Keeps the current state; a trigger moves it along the table that the scene gives (the stand-in
    /// for the animator controller asset), from "state/trigger" to the next state.
    /// </summary>
    public class Animator : Behaviour
    {
        public string state;
        public Dictionary<string, string> transitions = new Dictionary<string, string>();

        public void SetTrigger(string name)
        {
            string next;
            if (state != null && transitions.TryGetValue(state + "/" + name, out next))
                state = next;
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo(state);
        }
    }

    public struct AnimatorStateInfo
    {
        readonly string stateName;

        public AnimatorStateInfo(string stateName)
        {
            this.stateName = stateName;
        }

        public bool IsName(string name)
        {
            return stateName == name;
        }
    }

    /// <summary>
    /// Floats kept in a file in the user's application-data folder, written on each change.
    /// </summary>
    public static class PlayerPrefs
    {
        static string FilePath
        {
            get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData, Environment.SpecialFolderOption.Create), "SpyTrackdown", "PlayerPrefs.txt"); }
        }

        static Dictionary<string, float> Read()
        {
            Dictionary<string, float> values = new Dictionary<string, float>();
            if (File.Exists(FilePath))
            {
                foreach (string line in File.ReadAllLines(FilePath))
                {
                    string[] parts = line.Split('\t');
                    if (parts.Length == 2)
                        values[parts[0]] = float.Parse(parts[1], CultureInfo.InvariantCulture);
                }
            }
            return values;
        }

        public static float GetFloat(string key, float defaultValue = 0f)
        {
            float value;
            return Read().TryGetValue(key, out value) ? value : defaultValue;
        }

        public static void SetFloat(string key, float value)
        {
            Dictionary<string, float> values = Read();
            values[key] = value;
            List<string> lines = new List<string>();
            foreach (KeyValuePair<string, float> pair in values)
                lines.Add(pair.Key + "\t" + pair.Value.ToString("R", CultureInfo.InvariantCulture));
            Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
            File.WriteAllLines(FilePath, lines);
        }
    }
}
