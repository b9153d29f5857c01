// Stand-in for Unity's API (not Unity): the engine loop that the console host drives (Engine), with Time, Input,
// SceneManager and 2D trigger contacts (Physics2D, colliders, LayerMask).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    /// <summary>
    /// What Unity's player does, for the host: scenes, frames, life-cycle messages, Invoke, coroutines, destroys.
    /// </summary>
    public static class Engine
    {
        internal sealed class Call
        {
            public readonly MonoBehaviour target;
            public readonly string method;
            public readonly float time;
            public Call(MonoBehaviour target, string method, float time) { this.target = target; this.method = method; this.time = time; }
        }

        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<Call> invokes = new List<Call>();
        internal static readonly List<KeyValuePair<MonoBehaviour, IEnumerator>> coroutines = new List<KeyValuePair<MonoBehaviour, IEnumerator>>();
        static readonly List<KeyValuePair<Object, float>> delayed = new List<KeyValuePair<Object, float>>();
        static readonly List<Object> doomed = new List<Object>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        static int building;
        internal static string pendingScene;

        public static string SceneName { get; private set; }

        /// <summary>How many scene loads have run, a reload of the same scene included.</summary>
        public static int SceneLoads { get; private set; }

        public static void RegisterScene(string name, Action build) { scenes[name] = build; }

        /// <summary>
        /// A prefab root outside the scene: no callbacks, not found; Instantiate puts a clone into the scene.
        /// </summary>
        public static GameObject Template(string name, bool rect = false)
        {
            GameObject go = new GameObject(name, rect);
            go.isTemplate = true;
            return go;
        }

        public static void PressKey(KeyCode key) { Input.Press(key); }
        public static void ReleaseKey(KeyCode key) { Input.Release(key); }

        /// <summary>
        /// Every object of the scene, depth first, inactive ones included.
        /// </summary>
        public static IEnumerable<GameObject> SceneObjects()
        {
            return roots.ToList().SelectMany(Tree).Where(g => !g.destroyed);
        }

        static IEnumerable<GameObject> Tree(GameObject go)
        {
            yield return go;
            foreach (Transform child in go.transform.children.ToList())
            {
                foreach (GameObject g in Tree(child.gameObject)) yield return g;
            }
        }

        internal static IEnumerable<Component> Components()
        {
            return SceneObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.components.ToList()).Where(c => !c.destroyed);
        }

        /// <summary>
        /// Clears the whole world, persistent objects too (registered scenes stay).
        /// </summary>
        public static void Reset()
        {
            foreach (GameObject go in roots.ToList()) MarkDestroyed(go);
            roots.Clear();
            invokes.Clear();
            coroutines.Clear();
            delayed.Clear();
            doomed.Clear();
            pendingScene = null;
            SceneName = null;
            Time.time = 0f;
            Time.deltaTime = 0f;
            Time.timeScale = 1f;
            Input.Clear();
            Physics2D.Clear();
        }

        /// <summary>
        /// One frame: physics contacts, Start, Update, invokes, coroutines, animators, destroys, then a pending scene load.
        /// </summary>
        public static void Frame(float seconds)
        {
            Time.deltaTime = seconds * Time.timeScale;
            Time.time += Time.deltaTime;

            Physics2D.Step();
            RunStarts();
            foreach (MonoBehaviour b in Components().OfType<MonoBehaviour>().ToList())
            {
                if (b.started && b.enabled && Live(b)) Send(b, "Update");
            }

            Call due;
            while ((due = invokes.Where(c => c.time <= Time.time).OrderBy(c => c.time).FirstOrDefault()) != null)
            {
                invokes.Remove(due);
                if (due.target) Send(due.target, due.method);
            }

            foreach (KeyValuePair<MonoBehaviour, IEnumerator> c in coroutines.ToList())
            {
                // A coroutine is stepped once a frame whatever it yields, so a yielded
                // WaitForSeconds waits one frame here, unlike Unity, which waits the given
                // seconds.
                if (!c.Key || !c.Key.gameObject.activeInHierarchy || !c.Value.MoveNext()) coroutines.Remove(c);
            }

            foreach (Animator a in SceneObjects().SelectMany(g => g.GetComponents<Animator>()).ToList())
            {
                a.Step(Time.deltaTime);
            }

            foreach (KeyValuePair<Object, float> d in delayed.ToList())
            {
                if (d.Value <= Time.time)
                {
                    delayed.Remove(d);
                    Destroy(d.Key, 0f);
                }
            }
            Purge();

            if (pendingScene != null) LoadNow();
            Input.EndFrame();
        }

        static void RunStarts()
        {
            while (true)
            {
                List<MonoBehaviour> pending = Components().OfType<MonoBehaviour>().Where(b => b.awoken && !b.started && b.enabled).ToList();
                if (pending.Count == 0) return;
                foreach (MonoBehaviour b in pending)
                {
                    if (b.started || !b.enabled || !Live(b)) continue;
                    b.started = true;
                    Send(b, "Start");
                }
            }
        }

        static bool Live(Component c) { return c && c.gameObject && c.gameObject.activeInHierarchy && c.gameObject.InScene; }

        static void LoadNow()
        {
            string name = pendingScene;
            pendingScene = null;
            foreach (GameObject go in roots.ToList())
            {
                if (!go.persistent)
                {
                    MarkDestroyed(go);
                    roots.Remove(go);
                }
            }
            SceneName = name;
            SceneLoads++;
            building++;
            try
            {
                scenes[name]();
            }
            finally
            {
                building--;
            }
            foreach (GameObject go in roots.ToList()) AwakeTree(go);
        }

        internal static void Awake(MonoBehaviour b)
        {
            if (building > 0 || b.awoken || !Live(b)) return;
            b.awoken = true;
            Send(b, "Awake");
        }

        internal static void AwakeTree(GameObject go)
        {
            if (building > 0 || go.destroyed || !go.activeInHierarchy || !go.InScene) return;
            foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToList()) Awake(b);
            foreach (Transform child in go.transform.children.ToList()) AwakeTree(child.gameObject);
        }

        /// <summary>
        /// A message method is looked up by name on the most derived class that declares it, private ones in base classes included.
        /// </summary>
        static MethodInfo Find(Type type, string name, int argc)
        {
            string key = type.FullName + "." + name + "/" + argc;
            MethodInfo found;
            if (methods.TryGetValue(key, out found)) return found;
            for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                found = t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == argc);
            }
            methods[key] = found;
            return found;
        }

        internal static void Send(MonoBehaviour target, string method, params object[] args)
        {
            MethodInfo m = Find(target.GetType(), method, args.Length);
            if (m == null) return;
            try
            {
                m.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
        }

        /// <summary>
        /// Like SendMessage: every live behaviour of the object that has the method gets it.
        /// </summary>
        internal static void SendMessage(GameObject go, string method, params object[] args)
        {
            foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToList())
            {
                if (b && go.activeInHierarchy) Send(b, method, args);
            }
        }

        internal static void Destroy(Object obj, float t)
        {
            if (!obj) return;
            if (t > 0f)
            {
                delayed.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
                return;
            }
            if (obj is GameObject go) MarkDestroyed(go);
            else obj.destroyed = true;
            doomed.Add(obj);
        }

        static void MarkDestroyed(GameObject go)
        {
            foreach (GameObject g in Tree(go).ToList())
            {
                g.destroyed = true;
                foreach (Component c in g.components) c.destroyed = true;
            }
        }

        static void Purge()
        {
            foreach (Object obj in doomed)
            {
                if (obj is GameObject go)
                {
                    if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
                    else roots.Remove(go);
                }
                else if (obj is Component c)
                {
                    c.gameObject.components.Remove(c);
                }
            }
            doomed.Clear();
        }

        /// <summary>
        /// Clones a hierarchy with what Unity serializes: public and [SerializeField] fields, arrays and lists of them.
        /// References into the cloned hierarchy point at the clone's parts.
        /// </summary>
        internal static T Clone<T>(T original, Transform parent, Vector3? position) where T : Object
        {
            GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject copy = CloneTree(source, map);
            foreach (KeyValuePair<Object, Object> pair in map.ToList())
            {
                if (pair.Key is Component c) CopyFields(c, pair.Value, c.GetType(), map);
            }
            copy.transform.Link(parent);
            if (position.HasValue) copy.transform.position = position.Value;
            AwakeTree(copy);
            return (T)map[original];
        }

        static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(source.name, source.transform is RectTransform);
            copy.layer = source.layer;
            copy.active = source.active;
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (Component c in source.components)
            {
                if (c.destroyed || c is Transform) continue;
                Component n = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.Attach(n);
                map[c] = n;
            }
            foreach (Transform child in source.transform.children)
            {
                if (!child.destroyed) CloneTree(child.gameObject, map).transform.Link(copy.transform);
            }
            return copy;
        }

        static void CopyFields(object from, object to, Type type, Dictionary<Object, Object> map)
        {
            for (Type t = type; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false) || !(f.IsPublic || f.IsDefined(typeof(SerializeField), false))) continue;
                    object value;
                    if (CopyValue(f.GetValue(from), f.FieldType, map, out value)) f.SetValue(to, value);
                }
            }
        }

        static bool CopyValue(object value, Type type, Dictionary<Object, Object> map, out object copy)
        {
            copy = value;
            if (value == null || type.IsValueType || type == typeof(string)) return true;
            if (value is Object o)
            {
                Object mapped;
                if (map.TryGetValue(o, out mapped)) copy = mapped;
                return true;
            }
            if (type.IsArray)
            {
                Array source = (Array)value;
                Array array = Array.CreateInstance(type.GetElementType(), source.Length);
                for (int i = 0; i < source.Length; i++)
                {
                    object item;
                    if (CopyValue(source.GetValue(i), type.GetElementType(), map, out item)) array.SetValue(item, i);
                }
                copy = array;
                return true;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList list = (IList)Activator.CreateInstance(type);
                foreach (object element in (IList)value)
                {
                    object item;
                    if (CopyValue(element, type.GetGenericArguments()[0], map, out item)) list.Add(item);
                }
                copy = list;
                return true;
            }
            if (type.IsDefined(typeof(SerializableAttribute), false))
            {
                copy = Activator.CreateInstance(type, true);
                CopyFields(value, copy, type, map);
                return true;
            }
            return false;
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static float timeScale { get; set; } = 1f;
    }

    /// <summary>
    /// Keys that the host presses and releases; Down and Up hold for one frame.
    /// </summary>
    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();

        /// <summary>
        /// There is no GetKey here, so only the press frame and the release frame can be read,
        /// unlike Unity, which also reports a held key.
        /// </summary>
        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }

        internal static void Press(KeyCode key) { if (held.Add(key)) down.Add(key); }
        internal static void Release(KeyCode key) { if (held.Remove(key)) up.Add(key); }
        internal static void EndFrame() { down.Clear(); up.Clear(); }
        internal static void Clear() { held.Clear(); EndFrame(); }
    }

    public enum KeyCode
    {
        None, Space, Return, Escape,
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        UpArrow, DownArrow, RightArrow, LeftArrow,
    }

    public static class LayerMask
    {
        /// <summary>
        /// Only these three names are known here, with fixed numbers, while Unity reads the layers
        /// set up in the project; any other name gives -1.
        /// </summary>
        public static int NameToLayer(string layerName)
        {
            switch (layerName)
            {
                case "Default": return 0;
                case "Player": return 8;
                case "Enemy": return 9;
            }
            return -1;
        }
    }

    public abstract class Collider2D : Behaviour
    {
        [SerializeField] Vector2 m_Offset;
        public Vector2 offset { get { return m_Offset; } set { m_Offset = value; } }

        internal abstract Vector2 Extent { get; }

        /// <summary>
        /// World bounds: position plus offset, size times |lossyScale|.
        /// </summary>
        internal Rect Bounds()
        {
            Vector3 s = transform.lossyScale;
            Vector3 p = transform.position;
            float w = Extent.x * Mathf.Abs(s.x), h = Extent.y * Mathf.Abs(s.y);
            return new Rect(p.x + offset.x * s.x - w / 2f, p.y + offset.y * s.y - h / 2f, w, h);
        }
    }

    public class BoxCollider2D : Collider2D
    {
        [SerializeField] Vector2 m_Size = Vector2.one;
        public Vector2 size { get { return m_Size; } set { m_Size = value; } }
        internal override Vector2 Extent { get { return m_Size; } }
    }

    public class CircleCollider2D : Collider2D
    {
        [SerializeField] float m_Radius = 0.5f;
        public float radius { get { return m_Radius; } set { m_Radius = value; } }
        internal override Vector2 Extent { get { return new Vector2(2f * m_Radius, 2f * m_Radius); } }
    }

    /// <summary>
    /// Trigger contacts only: two enabled colliders of different objects, on layers not ignored, whose bounds begin to
    /// overlap send OnTriggerEnter2D(other) to the enabled behaviours on each side.
    /// </summary>
    public static class Physics2D
    {
        static readonly HashSet<long> ignored = new HashSet<long>();
        static HashSet<long> contacts = new HashSet<long>();

        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
        {
            if (ignore) ignored.Add(Pair(layer1, layer2));
            else ignored.Remove(Pair(layer1, layer2));
        }

        static long Pair(int layer1, int layer2) { return Math.Min(layer1, layer2) * 64L + Math.Max(layer1, layer2); }

        internal static void Clear() { contacts.Clear(); }

        /// <summary>
        /// Bounds are only tested for overlap, and there is no check for isTrigger or a
        /// Rigidbody2D, unlike Unity, where a trigger message needs a trigger collider and a
        /// Rigidbody2D on one side. No OnTriggerStay2D or OnTriggerExit2D is sent, and no collision
        /// is resolved.
        /// </summary>
        internal static void Step()
        {
            List<Collider2D> colliders = Engine.Components().OfType<Collider2D>().Where(c => c.enabled).OrderBy(c => c.id).ToList();
            HashSet<long> now = new HashSet<long>();
            List<KeyValuePair<Collider2D, Collider2D>> begun = new List<KeyValuePair<Collider2D, Collider2D>>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    if (a.gameObject == b.gameObject || ignored.Contains(Pair(a.gameObject.layer, b.gameObject.layer))) continue;
                    if (!a.Bounds().Overlaps(b.Bounds())) continue;
                    long key = a.id * 1000000000L + b.id;
                    now.Add(key);
                    if (!contacts.Contains(key)) begun.Add(new KeyValuePair<Collider2D, Collider2D>(a, b));
                }
            }
            contacts = now;
            foreach (KeyValuePair<Collider2D, Collider2D> pair in begun)
            {
                Enter(pair.Key, pair.Value);
                Enter(pair.Value, pair.Key);
            }
        }

        static void Enter(Collider2D self, Collider2D other)
        {
            foreach (MonoBehaviour b in self.gameObject.GetComponents<MonoBehaviour>())
            {
                if (b.enabled && self.gameObject.activeInHierarchy) Engine.Send(b, "OnTriggerEnter2D", other);
            }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>
        /// The load happens at the end of the frame.
        /// </summary>
        public static void LoadScene(string sceneName) { Engine.pendingScene = sceneName; }
    }
}
