// Stand-in for the Unity engine's objects, components, messages, time and scenes (not the real engine).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        public virtual string name { get; set; }

        static bool IsNull(Object o) { return (object)o == null || o.destroyed; }
        public static implicit operator bool(Object o) { return !IsNull(o); }
        public static bool operator ==(Object a, Object b)
        {
            if (IsNull(a) || IsNull(b)) return IsNull(a) && IsNull(b);
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object o) { return o is Object ob ? this == ob : base.Equals(o); }
        public override int GetHashCode() { return base.GetHashCode(); }
        /// <summary>
        /// Gives the bare name, while Unity's Object.ToString adds the type in parentheses after
        /// the name.
        /// </summary>
        public override string ToString() { return name; }

        public static void Destroy(Object obj, float t = 0f) { Engine.Destroy(obj, t); }
        public static void DontDestroyOnLoad(Object obj)
        {
            GameObject go = obj is Component c ? c.gameObject : obj as GameObject;
            // Marks the root of the hierarchy to be kept, even when called on a child. Unity
            // applies DontDestroyOnLoad only to root objects and warns for any other.
            go.transform.root.gameObject.keep = true;
        }

        public static T Instantiate<T>(T original) where T : Object { return (T)Engine.Clone(original, null, false, null, null); }
        public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Engine.Clone(original, parent, false, null, null); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Engine.Clone(original, null, true, position, rotation); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object { return (T)Engine.Clone(original, parent, true, position, rotation); }
        public static T FindObjectOfType<T>() where T : Object { return Engine.Live().SelectMany(g => g.components).OfType<T>().FirstOrDefault(); }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool inScene = true, keep, awoken;
        public string tag = "Untagged";
        public bool activeSelf { get; internal set; } = true;
        public Transform transform { get; internal set; }

        public GameObject(string name, params Type[] types)
        {
            this.name = name;
            transform = types.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
            transform.gameObject = this;
            components.Add(transform);
            Engine.objects.Add(this);
            foreach (Type t in types) if (t != typeof(RectTransform) && t != typeof(Transform)) AddComponent(t);
        }

        public GameObject gameObject { get { return this; } }
        public bool activeInHierarchy { get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

        public void SetActive(bool value)
        {
            // Deactivating only ends the coroutines of inactive objects and sends no OnDisable.
            // Unity calls OnDisable on the enabled behaviours of the object and its children.
            if (activeSelf == value) return;
            activeSelf = value;
            if (value) Engine.Activate(this);
            else Engine.StopCoroutines();
        }

        public Component AddComponent(Type t)
        {
            Component c = (Component)Activator.CreateInstance(t, true);
            c.gameObject = this;
            components.Add(c);
            if (awoken && activeInHierarchy) Engine.Wake(c);
            return c;
        }
        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public T GetComponent<T>() { foreach (Component c in components) if (c is T t && !c.destroyed) return t; return default(T); }
        public T[] GetComponents<T>() { return components.Where(c => !c.destroyed).OfType<T>().ToArray(); }
        public T GetComponentInChildren<T>()
        {
            // Returns a match on this object even when the object is inactive. Without
            // includeInactive, Unity's GetComponentInChildren returns only components on active
            // objects.
            T t = GetComponent<T>();
            if (t != null) return t;
            foreach (Transform child in transform.children)
                if (child.gameObject.activeSelf && (t = child.gameObject.GetComponentInChildren<T>()) != null) return t;
            return default(T);
        }
        public T GetComponentInParent<T>()
        {
            for (Transform tr = transform; tr != null; tr = tr.parent) { T t = tr.gameObject.GetComponent<T>(); if (t != null) return t; }
            return default(T);
        }

        /// <summary>
        /// Compares the whole name, so a string with slashes never matches a hierarchy path the way
        /// Unity's GameObject.Find does.
        /// </summary>
        public static GameObject Find(string name) { return Engine.Live().FirstOrDefault(g => g.name == name); }
        /// <summary>
        /// A tag that is not defined gives null in this stub, and an empty array in the next
        /// method, unlike Unity, which throws for an undefined tag.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) { return Engine.Live().FirstOrDefault(g => g.tag == tag); }
        public static GameObject[] FindGameObjectsWithTag(string tag) { return Engine.Live().Where(g => g.tag == tag).ToArray(); }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        internal bool started;
        public Transform transform { get { return gameObject.transform; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
        public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }
        public T GetComponentInParent<T>() { return gameObject.GetComponentInParent<T>(); }
    }

    public class Behaviour : Component
    {
        bool on = true;
        public bool enabled
        {
            get { return on; }
            set
            {
                if (on == value) return;
                on = value;
                // Only enabling sends a message. Setting enabled to false sends no OnDisable,
                // while Unity calls it.
                if (value && gameObject.awoken && gameObject.activeInHierarchy) Engine.Send(this, "OnEnable");
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine co = new Coroutine { routine = routine, owner = this };
            if (co.Step()) Engine.coroutines.Add(co);
            return co;
        }
        public void Invoke(string method, float time) { InvokeRepeating(method, time, -1f); }
        public void InvokeRepeating(string method, float time, float rate)
        {
            Engine.invokes.Add(new Engine.Call { owner = this, method = method, at = Time.time + time, rate = rate });
        }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal IEnumerator routine;
        internal MonoBehaviour owner;
        internal double until;
        internal bool realtime;

        // Runs to the next yield; false when the routine has ended.
        internal bool Step()
        {
            if (!routine.MoveNext()) return false;
            object y = routine.Current;
            // Any yield other than the two wait types, including a nested Coroutine or an
            // AsyncOperation, resumes on the next frame. Unity waits for the nested coroutine to
            // finish or the load to complete.
            until = 0;
            realtime = y is WaitForSecondsRealtime;
            if (y is WaitForSeconds w) until = Time.timeAsDouble + w.seconds;
            if (y is WaitForSecondsRealtime r) until = Time.unscaledTimeAsDouble + r.seconds;
            return true;
        }
        internal bool Due() { return (realtime ? Time.unscaledTimeAsDouble : Time.timeAsDouble) >= until - 1e-6; }
    }

    public class YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction { internal float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }
    public sealed class WaitForSecondsRealtime : YieldInstruction { internal float seconds; public WaitForSecondsRealtime(float time) { seconds = time; } }

    public static class Time
    {
        public const float frame = 1f / 60f;
        public static float timeScale = 1f;
        internal static double timeAsDouble, unscaledTimeAsDouble;
        public static float deltaTime { get { return frame * timeScale; } }
        /// <summary>
        /// Tied to the 1/60 s frame, scaled by timeScale and read-only. Unity's fixedDeltaTime is a
        /// settable interval, 0.02 s by default, that timeScale does not change.
        /// </summary>
        public static float fixedDeltaTime { get { return frame * timeScale; } }
        public static float unscaledDeltaTime { get { return frame; } }
        public static float time { get { return (float)timeAsDouble; } }
    }

    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }

    /// <summary>The host's side of the stand-in: scenes, frames and the object registry.</summary>
    public static class Engine
    {
        internal class Call { public MonoBehaviour owner; public string method; public double at; public float rate; }
        internal class Pending { public Object target; public double at; }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Call> invokes = new List<Call>();
        static readonly List<Pending> destroys = new List<Pending>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>Scenes in build order; the example registers them.</summary>
        public static readonly List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>>();
        public static int activeScene = -1;
        internal static int sceneToLoad = -1;
        internal static AsyncOperation asyncLoad;
        /// <summary>Runs inside each frame after physics contacts; the networking stand-in polls here.</summary>
        public static event Action frameHooks;

        /// <summary>The active scene objects, in the order they were made.</summary>
        public static List<GameObject> Objects() { return Live().ToList(); }
        internal static IEnumerable<GameObject> Live() { return objects.Where(g => g.transform.root.gameObject.inScene && !g.destroyed && g.activeInHierarchy).ToList(); }

        public static void Reset()
        {
            foreach (GameObject g in objects) Gone(g);
            objects.Clear(); coroutines.Clear(); invokes.Clear(); destroys.Clear();
            activeScene = sceneToLoad = -1; asyncLoad = null;
            PlayerPrefs.Reload(); Physics.Clear();
            Time.timeScale = 1f; Time.timeAsDouble = Time.unscaledTimeAsDouble = 0;
        }

        /// <summary>Marks an object and its children as a prefab: out of the scene, no messages, kept across loads.</summary>
        public static GameObject Prefab(GameObject go)
        {
            go.inScene = false;
            return go;
        }

        public static void LoadNow(int index)
        {
            foreach (GameObject g in objects.ToList())
                if (g.transform.root.gameObject.inScene && !g.transform.root.gameObject.keep) { Gone(g); objects.Remove(g); }
            coroutines.RemoveAll(c => c.owner.destroyed || c.owner.gameObject.destroyed);
            invokes.RemoveAll(c => c.owner.gameObject.destroyed);
            activeScene = index;
            int first = objects.Count;
            scenes[index].Value();
            foreach (GameObject g in objects.Skip(first).ToList())
                if (g.inScene && g.transform.parent == null) Activate(g);
        }

        // Awake and OnEnable for every component of an object that has just become active, children included.
        internal static void Activate(GameObject go)
        {
            if (!go.transform.root.gameObject.inScene || !go.activeInHierarchy) return;
            bool first = !go.awoken;
            go.awoken = true;
            foreach (Component c in go.components.ToList()) Wake(c, first);
            foreach (Transform child in go.transform.children.ToList()) Activate(child.gameObject);
        }

        internal static void Wake(Component c, bool awake = true)
        {
            if (awake) Send(c, "Awake");
            if (!(c is Behaviour b) || b.enabled) Send(c, "OnEnable");
        }

        // Coroutines end with their object's deactivation.
        internal static void StopCoroutines()
        {
            coroutines.RemoveAll(c => !c.owner.gameObject.activeInHierarchy);
        }

        internal static MethodInfo Method(Type t, string name)
        {
            if (methods.TryGetValue((t, name), out MethodInfo m)) return m;
            for (Type k = t; k != null && m == null; k = k.BaseType)
                m = k.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).FirstOrDefault(x => x.Name == name);
            return methods[(t, name)] = m;
        }

        /// <summary>Calls a message on a component if its type has it.</summary>
        public static object Send(Component c, string message, params object[] args)
        {
            MethodInfo m = Method(c.GetType(), message);
            if (m == null) return null;
            object r;
            try { r = m.Invoke(c, m.GetParameters().Length == 0 ? null : args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); return null; }
            if (r is IEnumerator e2 && c is MonoBehaviour mb) mb.StartCoroutine(e2);
            return r;
        }

        /// <summary>Sends a message to every enabled component of an object.</summary>
        public static void SendToObject(GameObject go, string message, params object[] args)
        {
            foreach (Component c in go.components.ToList())
                if (!c.destroyed && (!(c is Behaviour b) || b.enabled)) Send(c, message, args);
        }

        static List<Component> Running()
        {
            return Live().SelectMany(g => g.components).Where(c => !c.destroyed && (!(c is Behaviour b) || b.enabled)).ToList();
        }

        static void Each(string message)
        {
            foreach (Component c in Running())
                if (c.started && !c.destroyed && c.gameObject.activeInHierarchy && (!(c is Behaviour b) || b.enabled)) Send(c, message);
        }

        /// <summary>One frame of 1/60 s, in the engine's order.</summary>
        public static void Frame()
        {
            Time.timeAsDouble += Time.deltaTime;
            Time.unscaledTimeAsDouble += Time.unscaledDeltaTime;
            foreach (Component c in Running())
                if (!c.started && c.gameObject.activeInHierarchy) { c.started = true; Send(c, "Start"); }
            if (Time.timeScale > 0)
            {
                // FixedUpdate runs exactly once in each frame whose timeScale is above zero. Unity
                // may run it zero or several times in a frame, depending on the fixed interval.
                Each("FixedUpdate");
                Physics.Simulate(Time.fixedDeltaTime);
            }
            frameHooks?.Invoke();
            Each("Update");
            foreach (Coroutine co in coroutines.ToList())
            {
                if (!coroutines.Contains(co)) continue;
                if (co.owner.destroyed || co.owner.gameObject.destroyed || !co.owner.gameObject.activeInHierarchy) { coroutines.Remove(co); continue; }
                if (co.Due())
                {
                    bool more;
                    try { more = co.Step(); } catch (Exception e) { Debug.LogException(e); more = false; }
                    if (!more) coroutines.Remove(co);
                }
            }
            foreach (Call call in invokes.ToList())
            {
                if (call.owner.destroyed || call.owner.gameObject.destroyed) { invokes.Remove(call); continue; }
                if (Time.timeAsDouble < call.at - 1e-6) continue;
                if (call.rate < 0) invokes.Remove(call); else call.at += Math.Max(call.rate, Time.frame / 2);
                Send(call.owner, call.method);
            }
            Each("LateUpdate");
            foreach (Pending p in destroys.ToList())
                if (Time.timeAsDouble >= p.at - 1e-6) { destroys.Remove(p); DestroyNow(p.target); }
            if (asyncLoad != null && asyncLoad.allowSceneActivation) { sceneToLoad = asyncLoad.index; asyncLoad = null; }
            if (sceneToLoad >= 0) { int i = sceneToLoad; sceneToLoad = -1; LoadNow(i); }
        }

        internal static void Destroy(Object obj, float t)
        {
            if ((object)obj == null) return;
            destroys.Add(new Pending { target = obj, at = Time.timeAsDouble + t });
        }

        static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is Component c) { obj.destroyed = true; c.gameObject.components.Remove(c); return; }
            GameObject go = (GameObject)obj;
            foreach (Transform child in go.transform.children.ToList()) DestroyNow(child.gameObject);
            if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
            Gone(go);
            objects.Remove(go);
            coroutines.RemoveAll(co => co.owner.gameObject == go);
        }

        // An object and its components count as destroyed (== null) from now on.
        static void Gone(GameObject go)
        {
            go.destroyed = true;
            foreach (Component k in go.components) k.destroyed = true;
        }

        internal static Object Clone(Object original, Transform parent, bool placed, Vector3? position, Quaternion? rotation)
        {
            GameObject src = original is Component oc ? oc.gameObject : (GameObject)original;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject copy = CloneTree(src, map);
            copy.name = src.name + "(Clone)";
            foreach (KeyValuePair<Object, Object> pair in map.ToList())
                if (pair.Key is Component from && !(from is Transform)) CopyFields(from, (Component)pair.Value, map);
            if (parent != null) copy.transform.SetParent(parent, placed);
            if (placed) { copy.transform.position = position.Value; copy.transform.rotation = rotation.Value; }
            Activate(copy);
            return original is Component ? map[original] : copy;
        }

        static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
        {
            GameObject go = new GameObject(src.name, src.transform is RectTransform ? new[] { typeof(RectTransform) } : new Type[0]);
            go.tag = src.tag;
            if (!src.activeSelf) go.activeSelf = false;
            go.transform.localPosition = src.transform.localPosition;
            go.transform.localRotation = src.transform.localRotation;
            if (src.transform is RectTransform rs) { RectTransform rt = (RectTransform)go.transform; rt.anchoredPosition = rs.anchoredPosition; rt.sizeDelta = rs.sizeDelta; }
            map[src] = go; map[src.transform] = go.transform;
            foreach (Component c in src.components)
            {
                if (c is Transform || c.destroyed) continue;
                Component k = (Component)Activator.CreateInstance(c.GetType(), true);
                k.gameObject = go; go.components.Add(k); map[c] = k;
            }
            foreach (Transform child in src.transform.children)
            {
                GameObject cc = CloneTree(child.gameObject, map);
                cc.transform.parent_ = go.transform; go.transform.children.Add(cc.transform);
            }
            return go;
        }

        static readonly Assembly own = typeof(Engine).Assembly;
        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (t.Assembly == own || f.IsPublic || f.IsDefined(typeof(SerializeField)))
                        f.SetValue(to, Map(f.GetValue(from), map));
            if (from is Behaviour b) ((Behaviour)to).enabled = b.enabled;
        }

        internal static object Map(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o) return map.TryGetValue(o, out Object m) ? m : o;
            if (value is Array a)
            {
                Array n = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) n.SetValue(Map(a.GetValue(i), map), i);
                return n;
            }
            if (value is IList l && value.GetType().IsGenericType)
            {
                IList n = (IList)Activator.CreateInstance(value.GetType());
                foreach (object x in l) n.Add(Map(x, map));
                return n;
            }
            if (value is Events.UnityEvent ev) return ev.CloneFor(map);
            // Plain serializable class instances and other non-Object values come back as the same
            // reference, so a clone shares them with its original. Unity's Instantiate gives the
            // clone its own copies of serialized class fields.
            return value;
        }
    }

    public class AsyncOperation : YieldInstruction
    {
        internal int index;
        public bool allowSceneActivation = true;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
        public int buildIndex { get; internal set; }
    }

    public static class SceneManager
    {
        static int Index(string name)
        {
            int i = Engine.scenes.FindIndex(s => s.Key == name);
            // Throws for a scene that is not in the build list, while Unity logs an error and
            // loads nothing.
            if (i < 0) throw new ArgumentException("Scene '" + name + "' is not in the build");
            return i;
        }
        public static void LoadScene(string sceneName) { Engine.sceneToLoad = Index(sceneName); }
        public static void LoadScene(int sceneBuildIndex) { Engine.sceneToLoad = sceneBuildIndex; }
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            return Engine.asyncLoad = new AsyncOperation { index = Index(sceneName) };
        }
        public static Scene GetActiveScene()
        {
            return new Scene { buildIndex = Engine.activeScene, name = Engine.activeScene < 0 ? "" : Engine.scenes[Engine.activeScene].Key };
        }
    }
}
