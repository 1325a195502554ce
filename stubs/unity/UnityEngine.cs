/*
 * Stand-in for the Unity engine (namespaces UnityEngine, UnityEngine.UI and AOT). It is not the engine:
 * it keeps a plain scene of GameObjects, Transforms and components, the plain state of renderers,
 * texts and materials, and the services the player's scripts call (WWW over real HTTP, PlayerPrefs,
 * Resources from a folder, GUI labels, a box-collider raycast). EngineLoop drives the scripts.
 */
using System;
using System.Buffers.Binary;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        public virtual string name { get; set; }

        public static void Destroy(Object obj) { EngineLoop.pendingDestroy.Add(obj); }
        public static void DestroyImmediate(Object obj) { EngineLoop.DestroyNow(obj); }
        public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
        public static Object FindObjectOfType(Type type) { return EngineLoop.ActiveComponents().FirstOrDefault(type.IsInstanceOfType); }
        public static T[] FindObjectsOfType<T>() where T : Object { return EngineLoop.ActiveComponents().OfType<T>().ToArray(); }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return o != null; }
        public override bool Equals(object o) { return o is Object other && this == other; }
        public override int GetHashCode() { return base.GetHashCode(); }
        public override string ToString() { return name; }
    }

    public class Component : Object
    {
        internal GameObject go;
        public GameObject gameObject { get { return go; } }
        public Transform transform { get { return go.transform; } }
        public override string name { get { return go.name; } set { go.name = value; } }
        public string tag { get { return go.tag; } set { go.tag = value; } }
        public T GetComponent<T>() { return go.GetComponent<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return go.GetComponentsInChildren<T>(includeInactive); }
        public void SendMessage(string methodName, object value = null) { go.SendMessage(methodName, value); }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine c = new Coroutine(this, routine);
            EngineLoop.coroutines.Add(c);
            c.Step();
            return c;
        }
        public void StopCoroutine(Coroutine routine) { if (routine != null) routine.done = true; }
        public void Invoke(string methodName, float time) { EngineLoop.invokes.Add(new EngineLoop.Call(this, methodName, Time.time + time)); }
        public void CancelInvoke(string methodName) { EngineLoop.invokes.RemoveAll(c => c.target == this && c.method == methodName); }
    }

    public sealed class Coroutine
    {
        internal readonly MonoBehaviour owner;
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        object waiting;
        internal bool done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine) { this.owner = owner; stack.Push(routine); }

        internal void Step()
        {
            // A yielded Coroutine does not hold this one back here, whereas Unity waits for it to
            // finish; only an unfinished WWW delays the next step.
            if (done || (waiting is WWW w && !w.isDone)) return;
            while (stack.Count > 0)
            {
                IEnumerator top = stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); done = true; return; }
                if (!moved) { stack.Pop(); continue; }
                if (top.Current is IEnumerator nested) { stack.Push(nested); continue; }
                waiting = top.Current;
                return;
            }
            done = true;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true;
        public string tag = "Untagged";
        public int layer;

        public GameObject(string name)
        {
            this.name = name;
            Transform t = new Transform();
            t.go = this;
            components.Add(t);
            EngineLoop.roots.Add(t);
        }

        public Transform transform { get { return (Transform)components[0]; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

        public void SetActive(bool value)
        {
            active = value;
            if (value && activeInHierarchy) EngineLoop.AwakeTree(this);
        }

        public Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            c.go = this;
            components.Add(c);
            EngineLoop.Register(c);
            return c;
        }
        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public T GetComponent<T>() { return components.Where(c => !c.destroyed).OfType<T>().FirstOrDefault(); }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            List<T> found = new List<T>();
            Collect(transform, found, includeInactive);
            return found.ToArray();
        }
        static void Collect<T>(Transform t, List<T> found, bool includeInactive)
        {
            if (!includeInactive && !t.gameObject.activeInHierarchy) return;
            found.AddRange(t.gameObject.components.Where(c => !c.destroyed).OfType<T>());
            foreach (Transform child in t.children.ToArray()) Collect(child, found, includeInactive);
        }

        public void SendMessage(string methodName, object value = null)
        {
            if (!EngineLoop.Deliver(this, methodName, value))
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        public void BroadcastMessage(string methodName, object value = null)
        {
            bool any = false;
            foreach (Transform t in EngineLoop.Subtree(transform)) any |= EngineLoop.Deliver(t.gameObject, methodName, value);
            if (!any) Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
        }

        public static GameObject Find(string name)
        {
            string[] path = name.Trim('/').Split('/');
            foreach (Transform root in EngineLoop.roots.ToArray())
                foreach (Transform t in EngineLoop.Subtree(root, true))
                    if (t.name == path[path.Length - 1] && t.MatchesPath(path)) return t.gameObject;
            return null;
        }
    }

    public class Transform : Component, IEnumerable
    {
        internal Transform parentT;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Quaternion localRotation = Quaternion.identity;

        public Transform parent
        {
            get { return parentT; }
            set
            {
                // Only the link changes and the local values stay, so the world position moves
                // with the new parent; Unity's parent setter instead adjusts the local values to
                // keep the world position.
                if (parentT != null) parentT.children.Remove(this); else EngineLoop.roots.Remove(this);
                parentT = value;
                if (value != null) value.children.Add(this); else EngineLoop.roots.Add(this);
            }
        }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }
        public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }

        public Transform FindChild(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
            {
                t = t.children.FirstOrDefault(c => c.name == part);
                if (t == null) return null;
            }
            return t;
        }
        public Transform Find(string path) { return FindChild(path); }

        // Whether the path of names ends at this object (for GameObject.Find and the host).
        public bool MatchesPath(string[] path)
        {
            Transform t = this;
            for (int i = path.Length - 1; i >= 0; i--, t = t.parentT)
                if (t == null || t.name != path[i]) return false;
            return true;
        }

        public Vector3 lossyScale { get { return parentT == null ? localScale : Vector3.Scale(parentT.lossyScale, localScale); } }
        public Quaternion rotation
        {
            get { return parentT == null ? localRotation : parentT.rotation * localRotation; }
            set { localRotation = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value; }
        }
        public Vector3 position
        {
            get { return parentT == null ? localPosition : parentT.position + parentT.rotation * Vector3.Scale(parentT.lossyScale, localPosition); }
            set
            {
                if (parentT == null) { localPosition = value; return; }
                Vector3 local = Quaternion.Inverse(parentT.rotation) * (value - parentT.position), s = parentT.lossyScale;
                localPosition = new Vector3(s.x == 0 ? 0 : local.x / s.x, s.y == 0 ? 0 : local.y / s.y, s.z == 0 ? 0 : local.z / s.z);
            }
        }
        public Vector3 TransformDirection(Vector3 direction) { return rotation * direction; }
    }

    public class Renderer : Component
    {
        bool instanced;
        Material shared;
        public bool enabled = true;
        public int sortingOrder;
        public Material sharedMaterial { get { return shared; } set { shared = value; instanced = false; } }
        public Material material
        {
            get
            {
                if (!instanced) { shared = shared == null ? new Material() : new Material(shared); instanced = true; }
                return shared;
            }
            set { sharedMaterial = value; }
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class Material : Object
    {
        public Color color = Color.white;
        public Vector2 mainTextureOffset = Vector2.zero;
        public Vector2 mainTextureScale = new Vector2(1, 1);
        public Material() { }
        public Material(Material source) { name = source.name; color = source.color; mainTextureOffset = source.mainTextureOffset; mainTextureScale = source.mainTextureScale; }
    }

    public static class Shader
    {
        public static readonly Dictionary<string, int> globals = new Dictionary<string, int>();
        public static void SetGlobalInt(string name, int value) { globals[name] = value; }
    }

    public class Sprite : Object
    {
        public Texture2D texture;
        /// <summary>
        /// The rect and pivot are ignored and the sprite keeps only the texture, whereas in Unity
        /// they set the sprite's area and pivot point.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return new Sprite { texture = texture }; }
    }

    public class Texture2D : Object
    {
        public int width, height;
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    public class TextAsset : Object
    {
        public string text;
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject, new() { return new T(); }
    }

    public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }

    public struct CharacterInfo
    {
        public int advance;
    }

    public class Font : Object
    {
        // Every glyph is as wide as half the font size (a plain monospaced font).
        public bool GetCharacterInfo(char ch, out CharacterInfo info, int size, FontStyle style)
        {
            // Returns true for every character, whereas Unity returns false for one not yet in the
            // font texture.
            info = new CharacterInfo { advance = Math.Max(size, 20) / 2 };
            return true;
        }
    }

    public class TextMesh : Component
    {
        public string text = "";
        public Color color = Color.white;
        public Font font = new Font();
        public int fontSize;
        public FontStyle fontStyle;
        public float characterSize = 1f;
    }

    public class Collider : Component
    {
        public bool enabled = true;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
    }

    public class AudioSource : Behaviour
    {
        public int playCount;
        /// <summary>
        /// Nothing is played and the call is only counted, where Unity plays the clip.
        /// </summary>
        public void Play() { playCount++; }
    }

    public class Camera : Behaviour
    {
        public bool orthographic;
        public static Camera main { get { return EngineLoop.ActiveComponents().OfType<Camera>().FirstOrDefault(c => c.tag == "MainCamera"); } }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public float distance;
        public Collider collider;
    }

    public static class Physics
    {
        // Ray against the axis-aligned boxes of the active box colliders; a box holding the origin is skipped.
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance)
        {
            hit = new RaycastHit { distance = float.MaxValue };
            Vector3 d = direction.normalized;
            foreach (BoxCollider box in EngineLoop.ActiveComponents().OfType<BoxCollider>().Where(b => b.enabled))
            {
                // Box rotation is ignored, unlike Unity, whose box colliders turn with their
                // transform; a negative scale is folded in by the absolute values below.
                Vector3 s = box.transform.lossyScale, c = box.transform.position + Vector3.Scale(s, box.center);
                Vector3 half = Vector3.Scale(s, box.size) * 0.5f;
                if (half.x == 0 || half.y == 0 || half.z == 0) continue;
                float near = 0, far = maxDistance;
                bool inside = true, miss = false;
                for (int i = 0; i < 3 && !miss; i++)
                {
                    float o = origin[i], dir = d[i], lo = c[i] - Math.Abs(half[i]), hi = c[i] + Math.Abs(half[i]);
                    inside &= o >= lo && o <= hi;
                    if (Math.Abs(dir) < 1e-6f) { miss = o < lo || o > hi; continue; }
                    float t1 = (lo - o) / dir, t2 = (hi - o) / dir;
                    near = Math.Max(near, Math.Min(t1, t2));
                    far = Math.Min(far, Math.Max(t1, t2));
                    miss = near > far;
                }
                if (miss || inside || near >= hit.distance) continue;
                hit = new RaycastHit { point = origin + d * near, distance = near, collider = box };
            }
            return hit.collider != null;
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
    }

    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        public static int targetFrameRate = -1;
        public static string version = "1.0";
        // Set by the host to stand for the phone's connection.
        public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
    }

    public struct Resolution
    {
        public int width, height, refreshRate;
    }

    public enum ScreenOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight }

    public static class Screen
    {
        public static int width = 1920, height = 1080;
        public static ScreenOrientation orientation = ScreenOrientation.LandscapeLeft;
        public static Resolution[] resolutions { get { return new[] { new Resolution { width = width, height = height, refreshRate = 60 } }; } }
    }

    public static class QualitySettings
    {
        public static int antiAliasing;
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Values live only in this dictionary for the life of the process, and Save writes
        /// nothing, whereas Unity keeps them on disk between runs.
        /// </summary>
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        public static int GetInt(string key, int defaultValue = 0) { return values.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
        public static void SetInt(string key, int value) { values[key] = value; }
        public static string GetString(string key, string defaultValue = "") { return values.TryGetValue(key, out object v) && v is string s ? s : defaultValue; }
        public static void SetString(string key, string value) { values[key] = value; }
        public static void Save() { }
    }

    public static class Resources
    {
        // The folder standing for the built player's Resources.
        public static string path = Path.Combine(AppContext.BaseDirectory, "Resources");

        public static Object Load(string name)
        {
            // Any file whose name matches, with any extension, comes back as a TextAsset holding
            // its text, whatever asset type Unity would load from it.
            string file = Directory.Exists(path) ? Directory.GetFiles(path, name + ".*").FirstOrDefault() : null;
            return file == null ? null : new TextAsset { name = name, text = File.ReadAllText(file) };
        }

        public static T[] LoadAll<T>(string folder) where T : Object
        {
            string dir = Path.Combine(path, folder);
            // Only sprites are listed, named after their files and with no texture; any other type
            // gives an empty array, where Unity would load those assets too.
            if (!Directory.Exists(dir) || typeof(T) != typeof(Sprite)) return new T[0];
            return Directory.GetFiles(dir).OrderBy(f => f).Select(f => (T)(Object)new Sprite { name = Path.GetFileNameWithoutExtension(f) }).ToArray();
        }

        public static void UnloadUnusedAssets() { }
    }

    public class WWW : IDisposable
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        public readonly string url;
        public string text = "";
        public byte[] bytes = new byte[0];
        public string error;
        public bool isDone = true;

        // The request (HTTP, or a file:// address read from disk) completes before the constructor returns, so a coroutine resumes on the next frame.
        public WWW(string url)
        {
            this.url = url;
            try
            {
                if (url.StartsWith("file://"))
                    bytes = System.IO.File.ReadAllBytes(url.Substring(7));
                else
                {
                    HttpResponseMessage response = client.GetAsync(url).GetAwaiter().GetResult();
                    bytes = response.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
                    if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
                }
                text = System.Text.Encoding.UTF8.GetString(bytes);
            }
            catch (Exception e)
            {
                error = e.InnerException?.Message ?? e.Message;
            }
        }

        public string data { get { return text; } }
        // The answer's picture, sized from its PNG header (no pixels are decoded); like Unity, 8 x 8 if it is none.
        public Texture2D texture
        {
            get { return bytes.Length >= 24 && System.Text.Encoding.ASCII.GetString(bytes, 1, 3) == "PNG" ? new Texture2D(BinaryPrimitives.ReadInt32BigEndian(bytes.AsSpan(16)), BinaryPrimitives.ReadInt32BigEndian(bytes.AsSpan(20))) : new Texture2D(8, 8); }
        }
        public void Dispose() { }
        public static string EscapeURL(string s) { return System.Net.WebUtility.UrlEncode(s); }
        public static string UnEscapeURL(string s) { return System.Net.WebUtility.UrlDecode(s); }
    }

    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

    public class GUIStyle
    {
        public TextAnchor alignment;
        public int fontSize;
    }

    public class GUISkin
    {
        readonly Dictionary<string, GUIStyle> styles = new Dictionary<string, GUIStyle>();
        public GUIStyle GetStyle(string name) { return styles.TryGetValue(name, out GUIStyle s) ? s : styles[name] = new GUIStyle(); }
    }

    public struct Rect
    {
        public float x, y, width, height;
        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
    }

    public static class GUI
    {
        public static GUISkin skin = new GUISkin();
        // What OnGUI drew in the last frame.
        public static readonly List<string> labels = new List<string>();
        public static void Label(Rect position, string text) { Label(position, text, skin.GetStyle("Label")); }
        /// <summary>
        /// Nothing is drawn and the style is ignored; only a non-empty text is added to labels.
        /// </summary>
        public static void Label(Rect position, string text, GUIStyle style) { if (!string.IsNullOrEmpty(text)) labels.Add(text); }
    }

    public class AndroidJavaClass : IDisposable
    {
        // Every static call made to the Android side, as "class.method(args)".
        public static readonly List<string> calls = new List<string>();
        readonly string className;
        public AndroidJavaClass(string className) { this.className = className; }
        /// <summary>
        /// No Java code runs and the call is only recorded, whereas Unity invokes the static method
        /// on the Android side.
        /// </summary>
        public void CallStatic(string methodName, params object[] args) { calls.Add(className + "." + methodName + "(" + string.Join(",", args) + ")"); }
        public void Dispose() { }
    }

    public static class Debug
    {
        public static readonly List<string> errors = new List<string>();
        public static void Log(object message) { Console.Error.WriteLine(message); }
        public static void LogError(object message) { errors.Add(message.ToString()); Console.Error.WriteLine("Error: " + message); }
        public static void LogException(Exception e) { LogError(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace); }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName) { }
    }
}

namespace UnityEngine.UI
{
    public abstract class Graphic : Behaviour { }
}

namespace AOT
{
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class MonoPInvokeCallbackAttribute : Attribute
    {
        public MonoPInvokeCallbackAttribute(Type type) { }
    }
}
