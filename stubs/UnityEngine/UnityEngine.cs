// Stand-in for the Unity engine's API: only the members that the game's scripts and the example
// call, doing plainly what their names say. It is no engine: the example in example/ plays its part.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 zero => new Vector2(0, 0);
        public float sqrMagnitude => x * x + y * y;
        public float magnitude => (float)Math.Sqrt(sqrMagnitude);
        public static Vector2 operator -(Vector2 a) => new Vector2(-a.x, -a.y);
        public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y);
        public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
        public static Vector2 operator *(Vector2 a, float f) => new Vector2(a.x * f, a.y * f);
        public static Vector2 operator /(Vector2 a, float f) => new Vector2(a.x / f, a.y / f);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 forward => new Vector3(0, 0, 1);
        public float this[int i] => i == 0 ? x : i == 1 ? y : z;
        public static Vector3 operator -(Vector3 a) => new Vector3(-a.x, -a.y, -a.z);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float f) => new Vector3(a.x * f, a.y * f, a.z * f);
        public static Vector3 operator /(Vector3 a, float f) => new Vector3(a.x / f, a.y / f, a.z / f);
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
    }

    public struct Bounds
    {
        public Vector3 size;
    }

    public struct ContactPoint2D
    {
        public Vector2 normal;
    }

    public enum KeyCode { N, Escape, F }

    public enum ForceMode2D { Force, Impulse }

#pragma warning disable CS0660, CS0661
    public class Object
    {
        // The live objects, in the order they were made.
        internal static readonly List<GameObject> lebende = new List<GameObject>();

        public string name;

        bool lebt => lebende.Contains(this as GameObject ?? (this as Component).gameObject);

        // As in Unity, a destroyed object or its part equals null.
        public static bool operator ==(Object a, Object b) => b is null ? a is null || !a.lebt : a is null ? !b.lebt : ReferenceEquals(a, b);

        public static bool operator !=(Object a, Object b) => !(a == b);

        /// <summary>
        /// Removes only a whole GameObject, and does so at once. Unity can also destroy a single
        /// component, and it delays destruction until after the current Update loop.
        /// </summary>
        public static void Destroy(Object obj) => lebende.Remove(obj as GameObject);

        public static T Instantiate<T>(T original) where T : Object
        {
            GameObject orig = original as GameObject;
            GameObject kopie = new GameObject(orig.name + "(Clone)");
            kopie.tag = orig.tag;
            kopie.komponenten.Clear();
            foreach (Component c in orig.komponenten)
            {
                Component neu = (Component)c.MemberwiseClone();
                neu.gameObject = kopie;
                kopie.komponenten.Add(neu);
            }
            return kopie as T;
        }

        /// <summary>
        /// Returns matches in creation order and includes inactive objects. Unity promises no order
        /// and skips inactive objects, but the example's body and pocket numbers rely on this
        /// order.
        /// </summary>
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return lebende.SelectMany(go => go.komponenten.OfType<T>()).ToArray();
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> komponenten = new List<Component>();
        public string tag = "Untagged";
        public bool activeSelf = true;

        public GameObject(string name)
        {
            this.name = name;
            AddComponent<Transform>();
            lebende.Add(this);
        }

        public Transform transform => GetComponent<Transform>();

        public T GetComponent<T>() where T : Component => komponenten.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T();
            c.gameObject = this;
            komponenten.Add(c);
            return c;
        }

        public void SetActive(bool value) => activeSelf = value;

        // Calls the method of that name, private ones included, on each script of the object.
        public void SendMessage(string methodName, object value = null)
        {
            // A script without the method is skipped silently. Unity's default RequireReceiver
            // option logs an error when no script has the method.
            foreach (MonoBehaviour mb in komponenten.OfType<MonoBehaviour>().ToList())
            {
                MethodInfo m = mb.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                m?.Invoke(mb, m.GetParameters().Length == 0 ? null : new[] { value });
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
    }

    public class MonoBehaviour : Component
    {
    }

    public class Transform : Component
    {
        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1, 1, 1);
        // Rotation about z, in degrees.
        public float winkel;
        public Transform parent;

        float welt_winkel => winkel + (parent == null ? 0 : parent.welt_winkel);

        static Vector3 Drehe(Vector3 v, float grad)
        {
            double rad = grad * Math.PI / 180;
            float c = (float)Math.Cos(rad), s = (float)Math.Sin(rad);
            return new Vector3(v.x * c - v.y * s, v.x * s + v.y * c, v.z);
        }

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + Drehe(localPosition, parent.welt_winkel);
            set => localPosition = parent == null ? value : Drehe(value - parent.position, -parent.welt_winkel);
        }

        public Vector3 right => Drehe(new Vector3(1, 0, 0), welt_winkel);

        public void Rotate(Vector3 axis, float angle) => winkel += axis.z * angle;
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;

        // Mass 1: an impulse adds to the velocity at once; the game pushes with impulses only.
        public void AddForce(Vector2 force, ForceMode2D mode) => velocity = velocity + force;
    }

    public class Collider2D : Component
    {
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        public Bounds bounds => new Bounds { size = transform.localScale * (2 * radius) };
    }

    public class Collision2D
    {
        public Collider2D collider;
        public ContactPoint2D[] contacts;
        public Vector2 relativeVelocity;
    }

    public class AudioSource : Component
    {
        public bool isPlaying;

        /// <summary>
        /// Prints the object's name instead of playing a clip. The tests look for these lines.
        /// </summary>
        public void Play()
        {
            Console.WriteLine("sound: " + gameObject.name);
            isPlaying = true;
        }

        public void Stop() => isPlaying = false;
    }

    public class SpriteRenderer : Component
    {
        public Color color = new Color(1, 1, 1, 1);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    // Keeps its values in one small text file in the working folder, one "key=value" a line.
    public static class PlayerPrefs
    {
        const string datei = "PlayerPrefs.txt";

        static Dictionary<string, string> Lies() => (File.Exists(datei) ? File.ReadAllLines(datei) : new string[0])
            .Select(z => z.Split('=', 2)).ToDictionary(t => t[0], t => t[1]);

        public static int GetInt(string key, int defaultValue) => Lies().TryGetValue(key, out string wert) ? int.Parse(wert) : defaultValue;

        public static void SetInt(string key, int value)
        {
            Dictionary<string, string> werte = Lies();
            werte[key] = value.ToString();
            File.WriteAllLines(datei, werte.Select(w => w.Key + "=" + w.Value));
        }
    }

    // Reads the current frame's input line: words such as "Fire1", "N" or "Horizontal=1".
    public static class Input
    {
        public static string zeile = "";

        static string[] wörter => zeile.Split(' ', StringSplitOptions.RemoveEmptyEntries);

        public static bool GetKeyDown(KeyCode key) => wörter.Contains(key.ToString());

        public static bool GetButtonDown(string buttonName) => wörter.Contains(buttonName);

        /// <summary>
        /// Returns the number from the line as it is. Unity smooths keyboard axes and keeps them
        /// between -1 and 1.
        /// </summary>
        public static float GetAxis(string axisName)
        {
            string wort = wörter.FirstOrDefault(w => w.StartsWith(axisName + "="));
            return wort == null ? 0 : float.Parse(wort.Substring(axisName.Length + 1), CultureInfo.InvariantCulture);
        }
    }

    public static class Application
    {
        public static int loadedLevel;
        public static bool isPlaying = true;

        /// <summary>
        /// Only records the index and drops all live objects. No scene content is loaded; the
        /// example builds it.
        /// </summary>
        public static void LoadLevel(int index)
        {
            loadedLevel = index;
            Object.lebende.Clear();
        }

        public static void Quit() => isPlaying = false;
    }

    public static class Screen
    {
        public static bool fullScreen;
    }

    public static class Cursor
    {
        public static bool visible = true;
    }

    public static class Time
    {
        public static float deltaTime;
    }

    public static class Mathf
    {
        public static float Clamp01(float value) => value < 0 ? 0 : value > 1 ? 1 : value;
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text;
    }
}
