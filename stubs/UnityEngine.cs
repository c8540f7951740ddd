// Stand-in for the Unity engine's object model and player loop, so the scripts run headless:
// objects, components, the hierarchy, Instantiate/Destroy, messages found by reflection, coroutines
// and frames of 0.02 s of simulated time. Written from the scripts' calls; not the engine's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq.Expressions;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        string m_Name = "";

        public virtual string name { get { return m_Name; } set { m_Name = value; } }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = (object)a == null || a.destroyed, bNull = (object)b == null || b.destroyed;
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public static implicit operator bool(Object o) { return (object)o != null && !o.destroyed; }

        /// <summary>
        /// Gives the bare name, unlike Unity, whose ToString adds the type in brackets after the
        /// name.
        /// </summary>
        public override string ToString() { return name; }

        public static void Destroy(Object obj) { Engine.MarkDestroy(obj); }

        /// <summary>
        /// Does nothing here, unlike Unity, which marks the object to outlive a scene load.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) { }

        public static T Instantiate<T>(T original) where T : Object
        {
            Transform t = (original as GameObject ?? (original as Component).gameObject).transform;
            return Instantiate(original, t.position, t.rotation);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            GameObject go = original as GameObject ?? (original as Component).gameObject;
            GameObject copy = Engine.Clone(go, position, rotation);
            return original is GameObject ? copy as T : copy.GetComponent(original.GetType()) as T;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool m_ActiveSelf = true;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name) : this(name, true) { }

        internal GameObject(string name, bool root)
        {
            this.name = name;
            Transform t = new Transform();
            t.go = this;
            components.Add(t);
            if (root) Engine.roots.Add(this);
        }

        public Transform transform { get { return (Transform)components[0]; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return m_ActiveSelf; } }

        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = transform; t != null; t = t.m_Parent)
                    if (!t.go.m_ActiveSelf || t.go.destroyed) return false;
                return true;
            }
        }

        public bool active { get { return activeInHierarchy; } set { SetActive(value); } }

        /// <summary>
        /// Going active only sends Awake to behaviours not yet awoken. Unlike Unity, no OnEnable or
        /// OnDisable is sent on either change.
        /// </summary>
        public void SetActive(bool value)
        {
            if (m_ActiveSelf == value) return;
            m_ActiveSelf = value;
            if (value && activeInHierarchy) Engine.Wake(this);
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
                if (!c.destroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (GetComponent(req.m_Type) == null) AddComponent(req.m_Type);
            Component c = (Component)Activator.CreateInstance(type, true);
            c.go = this;
            components.Add(c);
            Engine.Register(c);
            if (activeInHierarchy) Engine.Wake(this);
            return c;
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            List<T> found = new List<T>();
            Collect(transform, found, includeInactive);
            return found.ToArray();
        }

        static void Collect<T>(Transform t, List<T> found, bool includeInactive)
        {
            if (!includeInactive && !t.gameObject.activeInHierarchy) return;
            foreach (Component c in t.go.components)
                if (!c.destroyed && c is T) found.Add((T)(object)c);
            foreach (Transform child in t.m_Children) Collect(child, found, includeInactive);
        }

        /// <summary>Finds the first object of that name that is active in the hierarchy.</summary>
        public static GameObject Find(string name)
        {
            foreach (GameObject root in Engine.roots)
            {
                GameObject found = FindActive(root.transform, name);
                if (found != null) return found;
            }
            return null;
        }

        static GameObject FindActive(Transform t, string name)
        {
            if (!t.go.m_ActiveSelf || t.go.destroyed) return null;
            if (t.go.name == name) return t.go;
            foreach (Transform child in t.m_Children)
            {
                GameObject found = FindActive(child, name);
                if (found != null) return found;
            }
            return null;
        }
    }

    public class Component : Object
    {
        internal GameObject go;

        public GameObject gameObject { get { return go; } }
        public Transform transform { get { return go.transform; } }
        public override string name { get { return go.name; } set { go.name = value; } }
        public T GetComponent<T>() { return go.GetComponent<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return go.GetComponentsInChildren<T>(includeInactive); }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// A plain field, so setting it sends nothing. In Unity, enabled is a property whose change
        /// sends OnEnable or OnDisable.
        /// </summary>
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool m_Awoken, m_Started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine co = new Coroutine { routine = routine, owner = this };
            if (co.Step()) Engine.coroutines.Add(co);
            return co;
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null) routine.done = true;
        }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        internal Type m_Type;
        public RequireComponent(Type type) { m_Type = type; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    public sealed class Coroutine
    {
        internal IEnumerator routine;
        internal MonoBehaviour owner;
        internal bool done;
        int m_Frame;
        double m_Until, m_UntilReal;

        internal bool Ready
        {
            get { return Engine.frameCount > m_Frame && Engine.time >= m_Until && Engine.unscaledTime >= m_UntilReal; }
        }

        /// <summary>Runs the routine to its next yield; false once it has ended.</summary>
        internal bool Step()
        {
            if (done || !routine.MoveNext()) { done = true; return false; }
            m_Frame = Engine.frameCount;
            m_Until = m_UntilReal = 0;
            if (routine.Current is WaitForSeconds ws) m_Until = Engine.time + ws.m_Seconds - 1e-6;
            if (routine.Current is WaitForSecondsRealtime wr) m_UntilReal = Engine.unscaledTime + wr.m_Seconds - 1e-6;
            return true;
        }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }

    public sealed class WaitForSecondsRealtime : YieldInstruction
    {
        internal float m_Seconds;
        public WaitForSecondsRealtime(float time) { m_Seconds = time; }
    }

    /// <summary>
    /// The player's loop. The start and the tests build a scene, then call <see cref="Run"/>; each
    /// frame is 0.02 s of simulated time, so runs repeat.
    /// </summary>
    public static class Engine
    {
        public const float FrameTime = 0.02f;

        /// <summary>Raised by <see cref="Reset"/>, so stand-ins can drop what they keep statically.</summary>
        public static event Action OnReset;

        public static TextWriter Output = Console.Out;
        public static TextWriter Errors = Console.Error;

        internal static List<GameObject> roots = new List<GameObject>();

        /// <summary>The objects at the top of the hierarchy, in the order they were made.</summary>
        public static IReadOnlyList<GameObject> Roots { get { return roots; } }
        internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static List<MonoBehaviour> pendingStart = new List<MonoBehaviour>();
        internal static List<Coroutine> coroutines = new List<Coroutine>();
        internal static List<Object> pendingDestroy = new List<Object>();
        internal static int frameCount;
        internal static double time, unscaledTime, fixedBacklog;
        internal static float timeScale = 1, deltaTime = FrameTime;

        static readonly Dictionary<(Type, string), Delegate> messages = new Dictionary<(Type, string), Delegate>();

        /// <summary>Drops every object and starts time, input and the random generator anew.</summary>
        public static void Reset()
        {
            foreach (GameObject root in roots) DestroyNow(root);
            roots.Clear();
            behaviours.Clear();
            pendingStart.Clear();
            coroutines.Clear();
            pendingDestroy.Clear();
            Physics2D.Clear();
            frameCount = 0;
            time = unscaledTime = fixedBacklog = 0;
            timeScale = 1;
            deltaTime = FrameTime;
            Input.Clear();
            Random.Seed();
            OnReset?.Invoke();
        }

        /// <summary>Runs that many seconds of frames (at least one).</summary>
        public static void Run(float seconds)
        {
            int frames = Math.Max(1, (int)Math.Round(seconds / FrameTime));
            for (int i = 0; i < frames; i++) Frame();
        }

        public static void Frame()
        {
            frameCount++;
            unscaledTime += FrameTime;
            deltaTime = FrameTime * timeScale;
            time += deltaTime;
            RunStarts();
            fixedBacklog += deltaTime;
            while (timeScale > 0 && fixedBacklog >= FrameTime - 1e-6)
            {
                fixedBacklog -= FrameTime;
                Send("FixedUpdate");
                Physics2D.Step(FrameTime);
                RunStarts();
            }
            Send("Update");
            RunStarts();
            int count = coroutines.Count;
            for (int i = 0; i < count; i++)
            {
                Coroutine co = coroutines[i];
                // A coroutine ends only when its owner is destroyed or by StopCoroutine. Unlike
                // Unity, deactivating the owner's object does not stop it, and it keeps resuming.
                if (co.done || !co.owner) co.done = true;
                else if (co.Ready) Guard(() => co.Step());
            }
            coroutines.RemoveAll(c => c.done);
            Send("LateUpdate");
            DestroyPending();
            Input.EndFrame();
        }

        /// <summary>Calls a parameterless message on every live, started, enabled behaviour.</summary>
        static void Send(string message)
        {
            int count = behaviours.Count;
            for (int i = 0; i < count; i++)
            {
                MonoBehaviour mb = behaviours[i];
                if (!mb.m_Started || !Live(mb)) continue;
                if (Message(mb.GetType(), message) is Action<MonoBehaviour> call) Guard(() => call(mb));
            }
        }

        /// <summary>
        /// Only an OnCollisionEnter2D that takes a Collision2D is called. A parameterless one
        /// compiles to the other delegate shape and is skipped, whereas Unity also calls the form
        /// with the argument left out.
        /// </summary>
        internal static void SendCollision(GameObject target, Collision2D collision)
        {
            foreach (Component c in target.components.ToArray())
                if (c is MonoBehaviour mb && mb.m_Started && Live(mb)
                    && Message(mb.GetType(), "OnCollisionEnter2D") is Action<MonoBehaviour, Collision2D> call)
                    Guard(() => call(mb, collision));
        }

        static bool Live(Behaviour b) { return !b.destroyed && b.enabled && b.go.activeInHierarchy; }

        static void Guard(Action action)
        {
            try { action(); }
            catch (Exception e) { Errors.WriteLine(e); }
        }

        static Delegate Message(Type type, string name)
        {
            if (messages.TryGetValue((type, name), out Delegate call)) return call;
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && call == null; t = t.BaseType)
                foreach (MethodInfo mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Only methods returning void count, so an IEnumerator Start that Unity would
                    // run as a coroutine is never called here.
                    if (mi.Name != name || mi.ReturnType != typeof(void)) continue;
                    ParameterInfo[] ps = mi.GetParameters();
                    ParameterExpression self = Expression.Parameter(typeof(MonoBehaviour));
                    if (ps.Length == 0)
                        call = Expression.Lambda<Action<MonoBehaviour>>(Expression.Call(Expression.Convert(self, type), mi), self).Compile();
                    else if (ps.Length == 1 && ps[0].ParameterType == typeof(Collision2D))
                    {
                        ParameterExpression arg = Expression.Parameter(typeof(Collision2D));
                        call = Expression.Lambda<Action<MonoBehaviour, Collision2D>>(Expression.Call(Expression.Convert(self, type), mi, arg), self, arg).Compile();
                    }
                    if (call != null) break;
                }
            messages[(type, name)] = call;
            return call;
        }

        internal static void Register(Component c)
        {
            if (c is MonoBehaviour mb) { behaviours.Add(mb); pendingStart.Add(mb); }
            Physics2D.Register(c);
        }

        /// <summary>Sends Awake to the behaviours under an object that has become active.</summary>
        internal static void Wake(GameObject go)
        {
            if (!go.activeInHierarchy) return;
            foreach (Component c in go.components.ToArray())
                if (c is MonoBehaviour mb && !mb.m_Awoken && !mb.destroyed)
                {
                    mb.m_Awoken = true;
                    if (Message(mb.GetType(), "Awake") is Action<MonoBehaviour> call) Guard(() => call(mb));
                }
            foreach (Transform child in go.transform.m_Children.ToArray()) Wake(child.go);
        }

        static void RunStarts()
        {
            bool again = true;
            while (again)
            {
                again = false;
                foreach (MonoBehaviour mb in pendingStart.ToArray())
                {
                    if (mb.destroyed) { pendingStart.Remove(mb); continue; }
                    if (!mb.m_Awoken || !Live(mb)) continue;
                    pendingStart.Remove(mb);
                    mb.m_Started = true;
                    again = true;
                    if (Message(mb.GetType(), "Start") is Action<MonoBehaviour> call) Guard(() => call(mb));
                }
            }
        }

        internal static void MarkDestroy(Object obj)
        {
            if (obj && !pendingDestroy.Contains(obj)) pendingDestroy.Add(obj);
        }

        static void DestroyPending()
        {
            if (pendingDestroy.Count == 0) return;
            foreach (Object obj in pendingDestroy.ToArray())
            {
                if (obj is GameObject go) { go.transform.Detach(); DestroyNow(go); }
                else if (obj is Component c && !(c is Transform)) { c.destroyed = true; c.go.components.Remove(c); }
            }
            pendingDestroy.Clear();
            behaviours.RemoveAll(b => b.destroyed);
            Physics2D.Prune();
        }

        /// <summary>
        /// Marks the object, its components and its children destroyed without sending OnDestroy.
        /// Unity sends OnDestroy to the behaviours of destroyed objects that had been active.
        /// </summary>
        static void DestroyNow(GameObject go)
        {
            go.destroyed = true;
            foreach (Component c in go.components) c.destroyed = true;
            foreach (Transform child in go.transform.m_Children) DestroyNow(child.go);
        }

        /// <summary>A deep copy of an object, its children and components, named "name(Clone)".</summary>
        internal static GameObject Clone(GameObject original, Vector3 position, Quaternion rotation)
        {
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            List<Component> added = new List<Component>();
            GameObject copy = CopyTree(original, map, added);
            copy.name = original.name + "(Clone)";
            roots.Add(copy);
            copy.transform.localPosition = position;
            copy.transform.rotation = rotation;
            foreach (KeyValuePair<Object, Object> pair in map)
                if (pair.Key is Component from && !(from is Transform)) CopyFields(from, (Component)pair.Value, map);
            foreach (Component c in added) Register(c);
            Wake(copy);
            return copy;
        }

        static GameObject CopyTree(GameObject original, Dictionary<Object, Object> map, List<Component> added)
        {
            GameObject copy = new GameObject(original.name, false);
            copy.m_ActiveSelf = original.m_ActiveSelf;
            map[original] = copy;
            map[original.transform] = copy.transform;
            copy.transform.CopyLocal(original.transform);
            foreach (Component c in original.components)
            {
                if (c is Transform || c.destroyed) continue;
                Component nc = (Component)Activator.CreateInstance(c.GetType(), true);
                nc.go = copy;
                copy.components.Add(nc);
                added.Add(nc);
                map[c] = nc;
            }
            foreach (Transform child in original.transform.m_Children)
            {
                GameObject cc = CopyTree(child.go, map, added);
                cc.transform.m_Parent = copy.transform;
                copy.transform.m_Children.Add(cc.transform);
            }
            return copy;
        }

        static readonly Dictionary<Type, FieldInfo[]> copiedFields = new Dictionary<Type, FieldInfo[]>();

        /// <summary>
        /// Copies what the engine would serialize: every field of an engine component, and the
        /// public or [SerializeField] fields of a script; references into the copied tree are
        /// pointed at the copy.
        /// </summary>
        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            Type type = from.GetType();
            if (!copiedFields.TryGetValue(type, out FieldInfo[] fields))
            {
                bool engine = type.Namespace != null && type.Namespace.StartsWith("UnityEngine");
                List<FieldInfo> list = new List<FieldInfo> { typeof(Behaviour).GetField("enabled") };
                for (Type t = type; t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (engine || ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsDefined(typeof(NonSerializedAttribute)) && Serializable(f.FieldType)))
                            list.Add(f);
                if (!typeof(Behaviour).IsAssignableFrom(type)) list.RemoveAt(0);
                copiedFields[type] = fields = list.ToArray();
            }
            foreach (FieldInfo f in fields) f.SetValue(to, Remap(f.GetValue(from), map));
        }

        static bool Serializable(Type t)
        {
            if (t.IsArray) return Serializable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
            return t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)
                || (t.IsValueType && t.Namespace == "UnityEngine") || t.IsDefined(typeof(SerializableAttribute), false);
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o) return map.TryGetValue(o, out Object mapped) ? mapped : o;
            if (value is Array array && typeof(Object).IsAssignableFrom(array.GetType().GetElementType()))
            {
                Array copy = (Array)array.Clone();
                for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(copy.GetValue(i), map), i);
                return copy;
            }
            if (value is IList list && value.GetType().IsGenericType && typeof(Object).IsAssignableFrom(value.GetType().GetGenericArguments()[0]))
            {
                IList copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list) copy.Add(Remap(item, map));
                return copy;
            }
            return value is Array plain ? plain.Clone() : value;
        }
    }

    public static class Time
    {
        public static float time { get { return (float)Engine.time; } }
        public static float deltaTime { get { return Engine.deltaTime; } }
        public static float timeScale { get { return Engine.timeScale; } set { Engine.timeScale = Math.Max(0, value); } }
    }

    public enum KeyCode { A, D, Z, LeftArrow, RightArrow }

    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), released = new HashSet<KeyCode>();

        public static bool GetKey(KeyCode key) { return held.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return released.Contains(key); }

        /// <summary>Holds a key down from the next frame on, as the player's keyboard would.</summary>
        public static void Press(KeyCode key) { held.Add(key); }

        /// <summary>Lets a key go; GetKeyUp answers true for the next frame.</summary>
        public static void Release(KeyCode key) { if (held.Remove(key)) released.Add(key); }

        internal static void EndFrame() { released.Clear(); }

        internal static void Clear() { held.Clear(); EndFrame(); }
    }

    public static class Debug
    {
        public static void LogError(object message) { Engine.Errors.WriteLine(message); }
    }
}
