// Stand-in for the Unity engine's object model: Object, GameObject, Component, Behaviour, MonoBehaviour,
// ScriptableObject, Transform, RectTransform, messages (found by name), coroutines, Instantiate and Destroy,
// and Engine, the frame loop the host drives in place of Unity's player.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        [NonSerialized] internal bool destroyed;
        [NonSerialized] string _name;

        public virtual string name { get => _name; set => _name = value; }

        public static implicit operator bool(Object o) => !IsNull(o);
        public static bool operator ==(Object a, Object b) => IsNull(a) ? IsNull(b) : !IsNull(b) && ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => o is Object other ? this == other : o == null && IsNull(this);
        public override int GetHashCode() => base.GetHashCode();
        static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed;

        // Destroyed at the end of the frame.
        public static void Destroy(Object obj)
        {
            if (obj) Engine.destroyQueue.Add(obj);
        }
        public static void DontDestroyOnLoad(Object target)
        {
            if (target is Component c) target = c.gameObject;
            if (!(target is GameObject g)) return;
            while (g.transform.parent != null) g = g.transform.parent.gameObject;
            g.keptOnLoad = true;
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Engine.Clone(original, parent);
    }

    public class GameObject : Object
    {
        [NonSerialized] internal List<Component> components = new List<Component>();
        [NonSerialized] internal bool selfActive = true, keptOnLoad;
        public string tag = "Untagged";

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            var t = components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
            t.go = this;
            this.components.Add(t);
            Engine.all.Add(this);
            foreach (var c in components)
                if (!typeof(Transform).IsAssignableFrom(c)) AddComponent(c);
        }

        public Transform transform => (Transform)components[0];
        public GameObject gameObject => this;
        public bool activeSelf => selfActive;
        public bool activeInHierarchy => !destroyed && selfActive && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (selfActive == value || destroyed) return;
            selfActive = value;
            Engine.Refresh(this);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.go = this;
            components.Add(c);
            Engine.RefreshComponent(c);
            return c;
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public Component GetComponent(Type type) => components.FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c));
        public T GetComponentInChildren<T>(bool includeInactive = false) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) =>
            Engine.Tree(this).Where(g => includeInactive || g.activeInHierarchy).SelectMany(g => g.components.Where(c => !c.destroyed).OfType<T>()).ToArray();
        /// <summary>
        /// Any tag gives the first active object with it, or null; a tag that is not defined also
        /// gives null in this stub, unlike Unity, which throws.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) => Engine.Objects.FirstOrDefault(g => g.activeInHierarchy && g.tag == tag);
    }

    public class Component : Object
    {
        [NonSerialized] internal GameObject go;
        public GameObject gameObject => go;
        public Transform transform => go.transform;
        public override string name { get => go.name; set => go.name = value; }

        public T GetComponent<T>() => go.GetComponent<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => go.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => go.GetComponentsInChildren<T>(includeInactive);
    }

    public class Behaviour : Component
    {
        [SerializeField] bool m_Enabled = true;
        [NonSerialized] internal bool awoken, started, notified;

        public bool enabled
        {
            get => m_Enabled;
            set { if (m_Enabled == value) return; m_Enabled = value; if (go != null) Engine.RefreshComponent(this); }
        }
        public bool isActiveAndEnabled => m_Enabled && go != null && go.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        public static void print(object message) => Debug.Log(message);

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = this };
            c.stack.Push(routine);
            Engine.coroutines.Add(c);
            c.Step();
            return c;
        }
        public void StopAllCoroutines()
        {
            foreach (var c in Engine.coroutines.Where(c => ReferenceEquals(c.owner, this))) c.done = true;
        }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));
        public static ScriptableObject CreateInstance(Type type)
        {
            var so = Create(type);
            Awaken(so);
            return so;
        }
        internal static ScriptableObject Create(Type type)
        {
            var so = (ScriptableObject)Activator.CreateInstance(type, true);
            so.name = "";
            return so;
        }
        internal static void Awaken(ScriptableObject so)
        {
            Engine.Send(so, "Awake");
            Engine.Send(so, "OnEnable");
        }
    }

    public class Transform : Component
    {
        [NonSerialized] internal Transform _parent;
        [NonSerialized] internal List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;

        public Transform parent { get => _parent; set => SetParent(value, true); }
        /// <summary>
        /// The world position here is the parent's position plus localPosition, with the parent's
        /// rotation not applied and no scale at all. In Unity, localPosition is rotated and scaled
        /// by the parent first. The setter subtracts the same way.
        /// </summary>
        public Vector3 position
        {
            get => _parent == null ? localPosition : _parent.position + localPosition;
            set => localPosition = _parent == null ? value : value - _parent.position;
        }
        public Quaternion rotation
        {
            get => _parent == null ? localRotation : _parent.rotation * localRotation;
            set => localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value;
        }
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        public void SetParent(Transform p, bool worldPositionStays)
        {
            var pos = position;
            var rot = rotation;
            bool wasActive = go.activeInHierarchy;
            _parent?.children.Remove(this);
            _parent = p;
            p?.children.Add(this);
            if (worldPositionStays) { position = pos; rotation = rot; }
            if (wasActive != go.activeInHierarchy) Engine.Refresh(go);
        }

        public void SetSiblingIndex(int index)
        {
            // A root object keeps its place in this stub. Unity reorders root objects in the scene
            // as well.
            if (_parent == null) return;
            var list = _parent.children;
            list.Remove(this);
            list.Insert(Math.Max(0, Math.Min(index, list.Count)), this);
        }
        public void SetAsFirstSibling() => SetSiblingIndex(0);
        public void SetAsLastSibling() => SetSiblingIndex(int.MaxValue);
    }

    // A RectTransform keeps its position in localPosition (anchoredPosition is its x, y) and its size in sizeDelta.
    public class RectTransform : Transform
    {
        public Vector2 anchorMin = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMax = new Vector2(0.5f, 0.5f);
        public Vector2 sizeDelta = new Vector2(100, 100);
        public Vector2 pivot = new Vector2(0.5f, 0.5f);

        /// <summary>
        /// The rect is built from pivot and sizeDelta alone, and the anchors are ignored. In Unity,
        /// stretched anchors add part of the parent's size. For example, with anchorMin (0, 0) and
        /// anchorMax (1, 1) under a 300-wide parent, a sizeDelta x of 0 is 300 wide there but 0
        /// wide here.
        /// </summary>
        public Rect rect => new Rect(-pivot.x * sizeDelta.x, -pivot.y * sizeDelta.y, sizeDelta.x, sizeDelta.y);
        public Vector2 anchoredPosition
        {
            get => new Vector2(localPosition.x, localPosition.y);
            set => localPosition = new Vector3(value.x, value.y, localPosition.z);
        }
        public Vector2 offsetMax
        {
            get => anchoredPosition + new Vector2(sizeDelta.x * (1 - pivot.x), sizeDelta.y * (1 - pivot.y));
            set
            {
                var d = value - offsetMax;
                sizeDelta += d;
                anchoredPosition += new Vector2(d.x * pivot.x, d.y * pivot.y);
            }
        }
    }

    public class YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
    public sealed class WaitForEndOfFrame : YieldInstruction { }

    // A running coroutine: a stack of enumerators (nested IEnumerators run on top) and what the top waits for.
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool done, atEndOfFrame;
        internal float resumeAt;
        internal int frame;
        internal Func<bool> waiting;

        internal bool Ready => !done && !atEndOfFrame && Time.time >= resumeAt && (waiting == null || !waiting());

        internal void Step()
        {
            frame = Engine.frame;
            waiting = null;
            atEndOfFrame = false;
            while (!done && stack.Count > 0)
            {
                var top = stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); done = true; break; }
                if (done) break;
                if (!more) { stack.Pop(); continue; }
                switch (top.Current)
                {
                    case null: return;
                    case WaitForSeconds w: resumeAt = Time.time + w.seconds; return;
                    case WaitForEndOfFrame _: atEndOfFrame = true; return;
                    case Coroutine c: waiting = () => !c.done; return;
                    case IEnumerator e: stack.Push(e); continue;
                    default: return;
                }
            }
            done = true;
        }
    }

    public static class Engine
    {
        internal static readonly List<GameObject> all = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        internal static int frame;
        public static bool QuitRequested;
        public static readonly List<string> Errors = new List<string>();

        // Live GameObjects, roots and children.
        public static IEnumerable<GameObject> Objects => all.Where(g => !g.destroyed).ToList();

        public static void Reset(string dataPath)
        {
            foreach (var g in all.ToList()) if (g.transform.parent == null) DestroyNow(g);
            all.Clear();
            coroutines.Clear();
            destroyQueue.Clear();
            Animator.pending.Clear();
            Errors.Clear();
            QuitRequested = false;
            Time.clock = Time.deltaTime = 0;
            Input.Clear();
            Resources.cache.Clear();
            Application.persistentDataPath = dataPath;
            System.IO.Directory.CreateDirectory(dataPath);
            PlayerPrefs.Load();
        }

        public static void Step(float dt)
        {
            Time.deltaTime = dt;
            Time.clock += dt;
            frame++;
            var behaviours = all.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<MonoBehaviour>().ToList();
            foreach (var b in behaviours)
                if (!b.started && b.isActiveAndEnabled && !b.destroyed)
                {
                    b.started = true;
                    if (Send(b, "Start") is IEnumerator e) b.StartCoroutine(e);
                }
            // FixedUpdate runs exactly once per Step, whatever dt is. Unity runs it zero or more
            // times a frame, on its fixed timestep.
            foreach (var b in behaviours) if (b.started && b.isActiveAndEnabled) Send(b, "FixedUpdate");
            foreach (var b in behaviours) if (b.started && b.isActiveAndEnabled) Send(b, "Update");
            RunCoroutines(false);
            foreach (var b in behaviours) if (b.started && b.isActiveAndEnabled) Send(b, "LateUpdate");
            Animator.RunDue();
            RunCoroutines(true);
            var doomed = destroyQueue.ToList();
            destroyQueue.Clear();
            foreach (var o in doomed) DestroyNow(o);
            Input.EndFrame();
        }

        // Each coroutine resumes at most once a frame (a wait on another coroutine ends in the frame it finishes);
        // those waiting for the end of the frame resume once more after it.
        static void RunCoroutines(bool endOfFrame)
        {
            for (bool again = true; again;)
            {
                again = false;
                foreach (var c in coroutines.ToList())
                    if (endOfFrame ? c.atEndOfFrame && !c.done : c.frame != frame && c.Ready) { c.Step(); again = !endOfFrame; }
            }
            coroutines.RemoveAll(c => c.done);
        }

        internal static object Send(object target, string message)
        {
            var key = (target.GetType(), message);
            if (!methods.TryGetValue(key, out var m))
            {
                for (var t = target.GetType(); t != null && m == null; t = t.BaseType)
                    m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(x => x.Name == message && x.GetParameters().Length == 0);
                methods[key] = m;
            }
            if (m == null) return null;
            try { return m.Invoke(target, null); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); return null; }
        }

        internal static IEnumerable<GameObject> Tree(GameObject root)
        {
            yield return root;
            foreach (var c in root.transform.children.ToList())
                foreach (var g in Tree(c.gameObject)) yield return g;
        }

        // Brings every behaviour under root in line with its object's active state: Awake once, OnEnable/OnDisable
        // on each change. The state is recorded before the message, so re-entrant SetActive calls see it.
        internal static void Refresh(GameObject root)
        {
            foreach (var g in Tree(root).ToList())
                foreach (var c in g.components.ToList()) RefreshComponent(c);
        }

        internal static void RefreshComponent(Component c)
        {
            if (!(c is Behaviour b) || b.destroyed) return;
            bool active = b.go.activeInHierarchy;
            if (!active)
                foreach (var co in coroutines) if (ReferenceEquals(co.owner, b)) co.done = true;
            if (active && !b.awoken)
            {
                b.awoken = true;
                Send(b, "Awake");
            }
            bool want = b.isActiveAndEnabled && !b.destroyed;
            if (want == b.notified) return;
            b.notified = want;
            Send(b, want ? "OnEnable" : "OnDisable");
        }

        internal static void DestroyNow(Object obj)
        {
            if (!obj) return;
            if (obj is GameObject g)
            {
                if (g.activeInHierarchy)
                {
                    g.selfActive = false;
                    Refresh(g);
                }
                g.transform._parent?.children.Remove(g.transform);
                foreach (var x in Tree(g).ToList())
                {
                    all.Remove(x);
                    foreach (var c in x.components.ToList()) DestroyComponent(c);
                    x.destroyed = true;
                }
            }
            else if (obj is Transform) DestroyNow(((Component)obj).gameObject);
            else if (obj is Component c)
            {
                c.go.components.Remove(c);
                DestroyComponent(c);
            }
            else
            {
                Send(obj, "OnDisable");
                Send(obj, "OnDestroy");
                obj.destroyed = true;
            }
        }

        static void DestroyComponent(Component c)
        {
            if (c is Behaviour b)
            {
                if (b.notified) { b.notified = false; Send(b, "OnDisable"); }
                foreach (var co in coroutines) if (ReferenceEquals(co.owner, b)) co.done = true;
                if (b.awoken) Send(b, "OnDestroy");
            }
            c.destroyed = true;
        }

        // ---- Instantiate: a deep clone with references into the original's hierarchy remapped into the clone.

        internal static Object Clone(Object original, Transform parent)
        {
            if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
            var srcGo = original is Component comp ? comp.gameObject : (GameObject)original;
            var map = new Dictionary<object, object>();
            var clone = CloneTree(srcGo, map);
            clone.name = srcGo.name + "(Clone)";
            foreach (var pair in map.ToList())
                if (pair.Key is Component c) CopyFields(c, pair.Value, map);
            var t = clone.transform;
            t._parent = parent;
            parent?.children.Add(t);
            Refresh(clone);
            return (Object)map[original];
        }

        static GameObject CloneTree(GameObject src, Dictionary<object, object> map)
        {
            var g = new GameObject(src.name, src.transform is RectTransform ? new[] { typeof(RectTransform) } : new Type[0]);
            g.selfActive = src.selfActive;
            g.tag = src.tag;
            map[src] = g;
            map[src.transform] = g.transform;
            foreach (var c in src.components.Skip(1).Where(c => !c.destroyed))
            {
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.go = g;
                g.components.Add(copy);
                map[c] = copy;
            }
            foreach (var child in src.transform.children)
            {
                var cg = CloneTree(child.gameObject, map);
                cg.transform._parent = g.transform;
                g.transform.children.Add(cg.transform);
            }
            return g;
        }

        static void CopyFields(object from, object to, Dictionary<object, object> map)
        {
            foreach (var f in UnityFields.Fields(from.GetType()))
                f.SetValue(to, Remap(f.GetValue(from), map, 0));
        }

        static object Remap(object v, Dictionary<object, object> map, int depth)
        {
            if (v == null || v is string || v.GetType().IsPrimitive || v.GetType().IsEnum) return v;
            if (v is Object o) return map.TryGetValue(o, out var m) ? m : o;
            if (v is Delegate d) return RemapDelegate(d, map);
            if (depth > 10) return v;
            var type = v.GetType();
            if (v is Array a)
            {
                var na = Array.CreateInstance(type.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) na.SetValue(Remap(a.GetValue(i), map, depth + 1), i);
                return na;
            }
            bool plain = type.GetConstructor(Type.EmptyTypes) != null;
            if (v is IList list && plain)
            {
                var nl = (IList)Activator.CreateInstance(type);
                foreach (var x in list) nl.Add(Remap(x, map, depth + 1));
                return nl;
            }
            if (v is IDictionary dict && plain)
            {
                var nd = (IDictionary)Activator.CreateInstance(type);
                foreach (DictionaryEntry e in dict) nd[e.Key] = Remap(e.Value, map, depth + 1);
                return nd;
            }
            // [Serializable] classes and structs are copied field by field; other objects are shared.
            if (type.IsValueType || type.IsSerializable && type.Assembly != typeof(object).Assembly)
            {
                if (type.IsValueType && UnityFields.Fields(type).All(f => f.FieldType.IsPrimitive || f.FieldType.IsEnum)) return v;
                var copy = type.IsValueType ? Activator.CreateInstance(type) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
                foreach (var f in UnityFields.AllFields(type))
                    f.SetValue(copy, type.IsValueType || UnityFields.IsSerialized(f)
                        ? Remap(f.GetValue(v), map, depth + 1) : f.GetValue(v));
                return copy;
            }
            return v;
        }

        // A listener bound to an object of the original hierarchy is bound to its counterpart in the clone.
        static Delegate RemapDelegate(Delegate d, Dictionary<object, object> map)
        {
            var parts = d.GetInvocationList();
            if (parts.Length > 1) return Delegate.Combine(parts.Select(p => RemapDelegate(p, map)).ToArray());
            return d.Target != null && map.TryGetValue(d.Target, out var t) ? Delegate.CreateDelegate(d.GetType(), t, d.Method) : d;
        }
    }

    // Unity's field rules: public or [SerializeField], not static, const, readonly or [NonSerialized];
    // inside this stand-in every field not marked [NonSerialized] is state.
    static class UnityFields
    {
        static readonly Dictionary<Type, FieldInfo[]> cache = new Dictionary<Type, FieldInfo[]>();

        internal static IEnumerable<FieldInfo> AllFields(Type type)
        {
            for (var t = type; t != null && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    yield return f;
        }

        internal static bool IsSerialized(FieldInfo f) =>
            !f.IsStatic && !f.IsLiteral && !f.IsNotSerialized && (f.DeclaringType.Assembly == typeof(Engine).Assembly ||
            !f.IsInitOnly && !typeof(Delegate).IsAssignableFrom(f.FieldType) && (f.IsPublic || f.IsDefined(typeof(SerializeField), true)));

        internal static FieldInfo[] Fields(Type type)
        {
            lock (cache)
            {
                if (!cache.TryGetValue(type, out var fs))
                    cache[type] = fs = AllFields(type).Where(IsSerialized).ToArray();
                return fs;
            }
        }
    }
}
