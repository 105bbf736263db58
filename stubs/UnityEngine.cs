// A plain stand-in for the part of the Unity engine that the scripts call: objects, components, the frame
// loop, coroutines, PlayerPrefs and level loading. No renderer, audio device or input device is behind it:
// sounds and logs are written as lines, and the host sets the input.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    // The frame loop: the host's part, not Unity's API.
    public static class Engine
    {
        public static List<GameObject> objects = new List<GameObject>();
        internal static List<MonoBehaviour> live = new List<MonoBehaviour>();
        internal static List<Coroutine> routines = new List<Coroutine>();
        internal static int frame;

        // One frame; true when a level was loaded at its end.
        public static bool Frame()
        {
            Time.time = ++frame * Time.deltaTime;
            // Awake runs here, on the first frame after a component is made and only once its
            // object is active in the hierarchy. Unity calls Awake as soon as a component on an
            // active object is created.
            foreach (MonoBehaviour m in live.ToArray())
                if (!m.awoken && m.gameObject.activeInHierarchy) { m.awoken = true; call(m, "Awake"); }
            foreach (MonoBehaviour m in live.ToArray())
                if (m.awoken && !m.started && m.isActiveAndEnabled) { m.started = true; call(m, "Start"); }
            foreach (MonoBehaviour m in live.ToArray())
                if (m != null && m.started && m.isActiveAndEnabled) call(m, "Update");
            foreach (Coroutine c in routines.ToArray())
                if (c.owner == null) routines.Remove(c);
                else if (c.frame < frame && Time.time + 1e-4f >= c.until) c.step();
            if (Application.pending == null)
                return false;
            Load(Application.pending);
            return true;
        }

        // Runs the frames of that many seconds, stopping when a level loads; true if one did.
        public static bool Run(float seconds)
        {
            for (int ii = 0; ii < Math.Max(1, Math.Round(seconds / Time.deltaTime)); ii++)
                if (Frame())
                    return true;
            return false;
        }

        // Destroys every object, as a level load does; the host then builds the level's scene.
        public static void Load(string level)
        {
            foreach (GameObject g in objects.ToArray())
                if (g.transform.parent == null)
                    Object.Destroy(g);
            routines.Clear();
            Application.loadedLevelName = level;
            Application.pending = null;
        }

        internal static bool call(Component c, string method, object value = null)
        {
            MethodInfo m = c.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (m == null)
                return false;
            try
            {
                if (m.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { value }) is IEnumerator e)
                    ((MonoBehaviour)c).StartCoroutine(e);
            }
            catch (Exception e) { log(e); }
            return true;
        }

        internal static void log(Exception e)
        {
            e = e.InnerException ?? e;
            Debug.Log(e.GetType().Name + ": " + e.Message);
        }
    }

    public class Object
    {
        internal bool destroyed;
        public virtual string name { get; set; }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            // The original is cast to GameObject, so a component passed in throws here. Unity
            // clones the component's object and returns the copied component.
            GameObject g = ((GameObject)original).clone();
            g.name = original.name + "(Clone)";
            g.transform.position = position;
            g.transform.rotation = rotation;
            return g;
        }

        public static void Destroy(Object o)
        {
            // Destruction is immediate here and no OnDestroy is called. A component passed in is
            // ignored. Unity defers destruction to the end of the frame, calls OnDestroy, and
            // removes a single component when given one.
            if (!(o is GameObject g) || g.destroyed)
                return;
            foreach (Transform c in g.transform.children.ToArray())
                Destroy(c.gameObject);
            g.transform.SetParent(null);
            g.destroyed = true;
            foreach (Component c in g.components)
            {
                c.destroyed = true;
                if (c is MonoBehaviour m)
                    Engine.live.Remove(m);
            }
            Engine.objects.Remove(g);
        }

        // As in Unity, a destroyed object equals null.
        public static bool operator ==(Object a, Object b)
        {
            bool na = a is null || a.destroyed, nb = b is null || b.destroyed;
            return na || nb ? na && nb : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => o is Object b && this == b;
        public override int GetHashCode() => base.GetHashCode();
        public override string ToString() => name;
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public List<Component> components = new List<Component>();
        public bool activeSelf { get; private set; } = true;
        public Transform transform => (Transform)components[0];
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public GameObject(string name, params Type[] types)
        {
            this.name = name;
            Transform t = types.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
            t.gameObject = this;
            components.Add(t);
            Engine.objects.Add(this);
            foreach (Type type in types.Where(x => x != typeof(RectTransform)))
                AddComponent(type);
        }

        internal GameObject clone()
        {
            GameObject g = (GameObject)MemberwiseClone();
            g.components = components.Select(c => c.clone(g)).ToList();
            Engine.objects.Add(g);
            foreach (Transform c in transform.children)
                c.gameObject.clone().transform.SetParent(g.transform);
            return g;
        }

        public Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type);
            c.gameObject = this;
            components.Add(c);
            if (c is MonoBehaviour m)
                Engine.live.Add(m);
            return c;
        }
        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        // Itself and below, skipping inactive objects unless told otherwise.
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => !includeInactive && !activeInHierarchy ? new T[0] :
            components.OfType<T>().Concat(transform.children.SelectMany(c => c.gameObject.GetComponentsInChildren<T>(includeInactive))).ToArray();

        public void SetActive(bool value) => activeSelf = value;

        public void SendMessage(string method, object value = null)
        {
            bool got = false;
            foreach (Component c in components.ToArray())
                got |= Engine.call(c, method, value);
            if (!got)
                Debug.Log("SendMessage " + method + " has no receiver!");
        }

        public static GameObject Find(string name) => Engine.objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
        public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.objects.Where(g => g.tag == tag && g.activeInHierarchy).ToArray();
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => gameObject.GetComponentsInChildren<T>(includeInactive);

        internal virtual Component clone(GameObject g)
        {
            Component c = (Component)MemberwiseClone();
            c.gameObject = g;
            return c;
        }
    }

    public class Transform : Component
    {
        /// <summary>
        /// A plain world position: moving a parent leaves its children where they are. In Unity a
        /// child follows its parent.
        /// </summary>
        public Vector3 position;
        public Vector3 eulerAngles;
        public List<Transform> children = new List<Transform>();
        Transform p;
        public Transform parent => p;
        public Vector3 localEulerAngles => eulerAngles;
        public Quaternion rotation { get => new Quaternion { euler = eulerAngles }; set => eulerAngles = value.euler; }

        public void SetParent(Transform parent)
        {
            p?.children.Remove(this);
            p = parent;
            p?.children.Add(this);
        }

        internal override Component clone(GameObject g)
        {
            Transform t = (Transform)base.clone(g);
            t.p = null;
            t.children = new List<Transform>();
            return t;
        }
    }

    public class RectTransform : Transform
    {
        public Vector3 anchoredPosition3D;
    }

    public class Behaviour : Component
    {
        public bool enabled { get; set; } = true;
        public bool isActiveAndEnabled => enabled && gameObject.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        // Runs at once up to the first yield.
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine c = new Coroutine { owner = this, e = routine };
            Engine.routines.Add(c);
            c.step();
            return c;
        }
        public void StartCoroutine(string methodName, object value = null) => Engine.call(this, methodName, value);
        public void InvokeRepeating(string methodName, float time, float repeatRate) => StartCoroutine(repeat(methodName, time, repeatRate));

        IEnumerator repeat(string methodName, float time, float repeatRate)
        {
            yield return new WaitForSeconds(time);
            while (true)
            {
                Engine.call(this, methodName);
                yield return new WaitForSeconds(repeatRate);
            }
        }

        internal override Component clone(GameObject g)
        {
            MonoBehaviour m = (MonoBehaviour)base.clone(g);
            m.awoken = m.started = false;
            Engine.live.Add(m);
            return m;
        }
    }

    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator e;
        internal float until;
        internal int frame;

        internal void step()
        {
            bool more = false;
            try { more = e.MoveNext(); }
            catch (Exception x) { Engine.log(x); }
            if (!more)
            {
                Engine.routines.Remove(this);
                return;
            }
            until = Time.time + (e.Current is WaitForSeconds w ? w.seconds : 0);
            frame = Engine.frame;
        }
    }

    public class WaitForSeconds
    {
        public float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public static class Time
    {
        public static float time;
        /// <summary>
        /// Fixed at 0.02 seconds, so every frame has the same length. In Unity it varies from frame
        /// to frame.
        /// </summary>
        public static float deltaTime = 0.02f;
    }

    public static class Application
    {
        public static string loadedLevelName = "";
        // The level that loads at the end of this frame.
        public static string pending;
        public static void LoadLevel(string name) => pending = name;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Input
    {
        public static Dictionary<string, float> axes = new Dictionary<string, float>();
        public static Vector3 mousePosition;
        public static bool mouse_down;
        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float v) ? v : 0;
        public static bool GetMouseButton(int button) => button == 0 && mouse_down;
    }

    // Kept in PlayerPrefs.txt in the working folder.
    public static class PlayerPrefs
    {
        const string file = "PlayerPrefs.txt";
        static Dictionary<string, string> prefs = File.Exists(file) ?
            File.ReadAllLines(file).Select(l => l.Split('\t')).ToDictionary(l => l[0], l => l[1]) : new Dictionary<string, string>();

        public static bool HasKey(string key) => prefs.ContainsKey(key);
        public static int GetInt(string key, int defaultValue = 0) => HasKey(key) ? int.Parse(prefs[key]) : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0) => HasKey(key) ? float.Parse(prefs[key], CultureInfo.InvariantCulture) : defaultValue;
        public static string GetString(string key, string defaultValue = "") => HasKey(key) ? prefs[key] : defaultValue;
        public static void SetInt(string key, int value) => prefs[key] = value.ToString();
        public static void SetFloat(string key, float value) => prefs[key] = value.ToString(CultureInfo.InvariantCulture);
        public static void SetString(string key, string value) => prefs[key] = value;
        public static void Save() => File.WriteAllLines(file, prefs.Select(p => p.Key + "\t" + p.Value));
        public static void DeleteAll()
        {
            prefs.Clear();
            Save();
        }
    }

    public static class Random
    {
        static System.Random rng = new System.Random();
        // The max is left out; a max below min does not throw.
        public static int Range(int min, int max) => rng.Next(Math.Min(min, max), Math.Max(min, max));
        public static float Range(float min, float max) => min + (float)rng.NextDouble() * (max - min);
    }

    public static class Mathf
    {
        public static float Clamp(float value, float min, float max) => value < min ? min : value > max ? max : value;
        public static int Clamp(int value, int min, int max) => value < min ? min : value > max ? max : value;
        public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp(t, 0f, 1f);
        public static int Min(int a, int b) => Math.Min(a, b);
        public static int Max(int a, int b) => Math.Max(a, b);
        /// <summary>
        /// Negative t gives other results than Unity, because the C# remainder keeps the sign of t:
        /// PingPong(-1, 2) is -1 here and 1 in Unity.
        /// </summary>
        public static float PingPong(float t, float length) => length - Math.Abs(t % (2 * length) - length);
        public static float MoveTowards(float current, float target, float maxDelta) =>
            Math.Abs(target - current) <= maxDelta ? target : current + Math.Sign(target - current) * maxDelta;
        public static float LinearToGammaSpace(float value) =>
            value <= 0.0031308f ? value * 12.92f : 1.055f * (float)Math.Pow(value, 1 / 2.4) - 0.055f;
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 up => new Vector3(0, 1, 0);
        public float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;
        public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
        {
            float d = Distance(current, target);
            return d <= maxDistanceDelta ? target : current + (target - current) * (maxDistanceDelta / d);
        }
        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1})", x, y, z);
    }

    public struct Vector2
    {
        public float x, y;
        public static Vector2 zero => new Vector2();
        public static implicit operator Vector2(Vector3 v) => new Vector2 { x = v.x, y = v.y };
        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1})", x, y);
    }

    public struct Quaternion
    {
        public Vector3 euler;
        public static Quaternion identity => new Quaternion();
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color yellow => new Color(1, 0.92f, 0.016f, 1);
        public static Color operator *(Color c, float d) => new Color(c.r * d, c.g * d, c.b * d, c.a * d);
        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a);
    }

    public class SerializeField : Attribute { }
    public class Header : Attribute { public Header(string header) { } }

    public class AudioClip : Object { }
    public class Sprite : Object { }

    public class AudioSource : Behaviour
    {
        public void Play() => Debug.Log("play " + name);
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position) => Debug.Log("play " + clip.name + " at " + position);
    }

    public class Canvas : Behaviour
    {
        public static void ForceUpdateCanvases() { }
    }

    public class Material : Object
    {
        Dictionary<string, Color> colors = new Dictionary<string, Color>();
        public void SetColor(string name, Color value) => colors[name] = value;
        public Color GetColor(string name) => colors.TryGetValue(name, out Color c) ? c : new Color();
        public override string ToString() => name + string.Concat(colors.Select(c => " " + c.Key + "=" + c.Value));
    }

    public class Renderer : Component
    {
        public Material[] sharedMaterials = new Material[0];
        // Returns a copy: an edited array must be assigned back.
        public Material[] materials { get => (Material[])sharedMaterials.Clone(); set => sharedMaterials = value; }
        /// <summary>
        /// Returns the first shared material itself, where Unity's material gives a copy owned by
        /// this renderer. The array from materials here likewise holds the same Material objects.
        /// </summary>
        public Material material => sharedMaterials[0];
    }

    public class MeshRenderer : Renderer { }

    public struct AnimatorStateInfo
    {
        public int shortNameHash;
    }

    public class Animator : Behaviour
    {
        public string state = "";
        public void Play(string stateName) => state = stateName;
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo { shortNameHash = StringToHash(state) };
        /// <summary>
        /// string.GetHashCode is not guaranteed stable across runs, while Unity's StringToHash
        /// gives the same value every run.
        /// </summary>
        public static int StringToHash(string name) => name.GetHashCode();
    }

    public class AnimationState
    {
        public float speed = 1;
        public float time;
    }

    public class Animation : Behaviour
    {
        public string playing;
        Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
        /// <summary>
        /// An unknown name creates and keeps a new state here. Unity returns null for a clip the
        /// Animation does not have.
        /// </summary>
        public AnimationState this[string name] => states.TryGetValue(name, out AnimationState s) ? s : states[name] = new AnimationState();
        public void Play(string animation) => playing = animation;
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60;
        public static Camera main => Engine.objects.FirstOrDefault(g => g.tag == "MainCamera" && g.activeInHierarchy)?.GetComponent<Camera>();
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text;
    }
}

namespace UnityEngine.EventSystems
{
    public interface IDropHandler
    {
        void OnDrop(PointerEventData eventData);
    }

    public class PointerEventData
    {
        public GameObject pointerDrag;
    }
}
