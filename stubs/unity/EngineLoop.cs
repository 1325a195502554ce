/*
 * Stand-in for the Unity player loop: Awake when an object first becomes active, Start before a
 * component's first frame, then each frame FixedUpdate (Time.deltaTime = the fixed step), Update,
 * coroutines, Invoke and OnGUI, and destruction at the end of the frame. SendMessage and the other
 * messages reach private methods by reflection; an exception in a script is logged, as Unity does.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineLoop
    {
        public const float FixedStep = 0.02f;
        internal static readonly List<Transform> roots = new List<Transform>();
        internal static readonly List<Component> components = new List<Component>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Call> invokes = new List<Call>();
        internal static readonly List<Object> pendingDestroy = new List<Object>();
        static readonly HashSet<Component> awakened = new HashSet<Component>(), started = new HashSet<Component>();
        static readonly Dictionary<(Type, string), MethodInfo[]> methods = new Dictionary<(Type, string), MethodInfo[]>();
        static bool loading;

        // The engine's runtime brings the Korean and Japanese code pages (949, 932) along.
        static EngineLoop() { System.Text.Encoding.RegisterProvider(System.Text.CodePagesEncodingProvider.Instance); }

        public static IReadOnlyList<Transform> Roots { get { return roots; } }

        internal sealed class Call
        {
            public readonly MonoBehaviour target;
            public readonly string method;
            public readonly float due;
            public Call(MonoBehaviour target, string method, float due) { this.target = target; this.method = method; this.due = due; }
        }

        // Objects made between BeginLoad and EndLoad are awakened together, as a scene load does.
        public static void BeginLoad() { loading = true; }
        public static void EndLoad()
        {
            loading = false;
            foreach (Transform root in roots.ToArray()) if (root.gameObject.activeInHierarchy) AwakeTree(root.gameObject);
        }

        internal static void Register(Component c)
        {
            components.Add(c);
            if (!loading && c.gameObject.activeInHierarchy) Awake(c);
        }

        internal static void AwakeTree(GameObject go)
        {
            if (loading) return;
            foreach (Transform t in Subtree(go.transform, true))
                foreach (Component c in t.gameObject.components.ToArray()) Awake(c);
        }

        /// <summary>
        /// Only Awake is sent here. Unity follows Awake with OnEnable for an enabled script, and
        /// this loop never calls OnEnable.
        /// </summary>
        static void Awake(Component c)
        {
            if (c is MonoBehaviour && awakened.Add(c)) Send(c, "Awake");
        }

        // An object and everything under it, depth first (for the host too).
        public static IEnumerable<Transform> Subtree(Transform t, bool activeOnly = false)
        {
            if (activeOnly && !t.gameObject.activeSelf) yield break;
            yield return t;
            foreach (Transform child in t.children.ToArray())
                foreach (Transform d in Subtree(child, activeOnly)) yield return d;
        }

        internal static IEnumerable<Component> ActiveComponents()
        {
            return components.Where(c => !c.destroyed && c.gameObject.activeInHierarchy);
        }

        static IEnumerable<MonoBehaviour> Running()
        {
            return ActiveComponents().OfType<MonoBehaviour>().Where(b => b.enabled).ToList();
        }

        // One frame of the player loop.
        public static void Frame()
        {
            Time.deltaTime = FixedStep;
            Time.time += FixedStep;
            foreach (MonoBehaviour b in Running().Where(b => awakened.Contains(b) && !started.Contains(b)))
            {
                started.Add(b);
                Send(b, "Start");
            }
            foreach (MonoBehaviour b in Running().Where(started.Contains)) Send(b, "FixedUpdate");
            // No LateUpdate pass follows the Update pass. Unity calls LateUpdate on every enabled
            // script after the frame's Update calls.
            foreach (MonoBehaviour b in Running().Where(started.Contains)) Send(b, "Update");
            foreach (Coroutine c in coroutines.ToArray())
                if (!c.owner.destroyed && c.owner.gameObject.activeInHierarchy) c.Step(); else c.done = true;
            coroutines.RemoveAll(c => c.done);
            foreach (Call call in invokes.Where(i => i.due <= Time.time + 1e-4f).ToArray())
            {
                invokes.Remove(call);
                if (!call.target.destroyed) Send(call.target, call.method);
            }
            GUI.labels.Clear();
            foreach (MonoBehaviour b in Running().Where(started.Contains)) Send(b, "OnGUI");
            foreach (Object o in pendingDestroy.ToArray()) DestroyNow(o);
            pendingDestroy.Clear();
        }

        public static void Run(float seconds)
        {
            for (int i = 0; i < Math.Round(seconds / FixedStep); i++) Frame();
        }

        /// <summary>
        /// Destruction sends no OnDestroy message, unlike Unity, which calls OnDestroy on the
        /// scripts being destroyed.
        /// </summary>
        internal static void DestroyNow(Object o)
        {
            if (o is GameObject go)
            {
                foreach (Transform t in Subtree(go.transform).ToList())
                    foreach (Component c in t.gameObject.components) { c.destroyed = true; components.Remove(c); }
                go.transform.parent = null;
                roots.Remove(go.transform);
                go.destroyed = true;
            }
            else if (o is Component c)
            {
                c.destroyed = true;
                components.Remove(c);
                c.gameObject.components.Remove(c);
            }
        }

        // The collider tagged as given enters or leaves the trigger of this object.
        public static void Trigger(GameObject go, bool enter, Collider other)
        {
            // Only this object's scripts get the message. Unity sends OnTriggerEnter and
            // OnTriggerExit to the other collider's object as well.
            foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToArray())
                Send(b, enter ? "OnTriggerEnter" : "OnTriggerExit", other);
        }

        static MethodInfo[] Methods(Type type, string name)
        {
            if (!methods.TryGetValue((type, name), out MethodInfo[] found))
            {
                List<MethodInfo> list = new List<MethodInfo>();
                for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                    list.AddRange(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).Where(m => m.Name == name));
                methods[(type, name)] = found = list.ToArray();
            }
            return found;
        }

        // Calls the method on the component, choosing the overload by the argument; false if it has none.
        static bool Send(Component target, string name, object value = null)
        {
            MethodInfo[] candidates = Methods(target.GetType(), name);
            MethodInfo m = candidates.FirstOrDefault(c => c.GetParameters().Length == 1 && (value == null ? !c.GetParameters()[0].ParameterType.IsValueType : c.GetParameters()[0].ParameterType.IsInstanceOfType(value)))
                ?? candidates.FirstOrDefault(c => c.GetParameters().Length == 0);
            if (m == null) return false;
            object[] args = m.GetParameters().Length == 0 ? null : new[] { value };
            try
            {
                object result = m.Invoke(target, args);
                if (result is IEnumerator routine) ((MonoBehaviour)target).StartCoroutine(routine);
            }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
            return true;
        }

        internal static bool Deliver(GameObject go, string name, object value)
        {
            bool any = false;
            foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().Where(c => !c.destroyed).ToArray()) any |= Send(b, name, value);
            return any;
        }
    }
}
