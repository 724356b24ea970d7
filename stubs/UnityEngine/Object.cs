// Stand-in for Unity's engine (UnityEngine): objects, the GameObject tree, components and their
// lifecycle messages, found by name as Unity finds them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
    public class Object
    {
        string m_Name;
        internal bool m_Destroyed;
        static readonly List<Object> s_DestroyQueue = new List<Object>();

        public virtual string name { get => m_Name; set => m_Name = value; }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.m_Destroyed, bNull = b is null || b.m_Destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !(o is null) && !o.m_Destroyed;
        /// <summary>
        /// Unity's Equals compares the way == does, so a destroyed object equals null there; in
        /// this stub only the same reference is equal.
        /// </summary>
        public override bool Equals(object o) => ReferenceEquals(this, o);
        public override int GetHashCode() => base.GetHashCode();

        public static void Destroy(Object o)
        {
            if (o) s_DestroyQueue.Add(o);
        }

        /// <summary>Queued destroys, at the end of the frame: OnDisable, then OnDestroy.</summary>
        internal static void destroyQueued()
        {
            var queue = s_DestroyQueue.ToArray();
            s_DestroyQueue.Clear();
            foreach (var o in queue) destroyNow(o);
        }

        internal static void destroyNow(Object o)
        {
            if (!o) return;
            if (o is GameObject go)
            {
                if (go.activeInHierarchy) GameObject.sleep(go);
                foreach (var child in go.transform.m_Children.ToArray()) destroyNow(child.gameObject);
                foreach (var c in go.m_Components.ToArray()) destroyNow(c);
                go.transform.m_Parent?.m_Children.Remove(go.transform);
                GameObject.s_All.Remove(go);
                go.m_Destroyed = true;
                return;
            }
            var comp = (Component)o;
            if (comp is Behaviour b)
            {
                b.sleep();
                if (b.m_Awoken) b.send("OnDestroy");
                Behaviour.s_Live.Remove(b);
            }
            // Unity refuses to destroy a Transform and logs an error; this stub removes it like
            // any other component.
            comp.gameObject.m_Components.Remove(comp);
            comp.m_Destroyed = true;
        }

        public static void DontDestroyOnLoad(Object o)
        {
            var t = (o as GameObject)?.transform ?? ((Component)o).transform;
            while (t.parent) t = t.parent;
            t.gameObject.m_DontDestroy = true;
        }

        public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();

        /// <summary>Every T on an active object, in the order the objects were made.</summary>
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            // Only components are gathered, so FindObjectsOfType<GameObject>() is empty here,
            // while Unity returns the active GameObjects; Unity also promises no order.
            return GameObject.s_All.Where(go => go.activeInHierarchy).SelectMany(go => go.m_Components.OfType<T>()).ToArray();
        }

        /// <summary>
        /// Copies the whole tree, re-pointing references inside it at their copies; the copy wakes
        /// at once if it ends up active.
        /// </summary>
        public static T Instantiate<T>(T original, Transform parent = null) where T : Object
        {
            // Unity can copy other objects too, such as a ScriptableObject; in this stub such an
            // original fails this cast with InvalidCastException.
            var source = original as GameObject ?? ((Component)(Object)original).gameObject;
            var map = new Dictionary<Object, Object>();
            GameObject copy;
            GameObject.s_Holding++;
            try
            {
                copy = copyTree(source, map);
                copy.name = source.name + "(Clone)";
                foreach (var pair in map)
                {
                    if (pair.Key is Component) copyFields(pair.Key, pair.Value, map);
                }
                if (parent) copy.transform.SetParent(parent);
            }
            finally
            {
                GameObject.s_Holding--;
            }
            if (copy.activeInHierarchy) GameObject.wake(copy);
            return (T)map[original];
        }

        static GameObject copyTree(GameObject source, Dictionary<Object, Object> map)
        {
            var go = new GameObject(source.name, source.transform.GetType());
            go.m_ActiveSelf = source.m_ActiveSelf;
            map[source] = go;
            map[source.transform] = go.transform;
            foreach (var c in source.m_Components.Skip(1))
            {
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                go.attach(copy);
                map[c] = copy;
            }
            foreach (var child in source.transform.m_Children)
            {
                copyTree(child.gameObject, map).transform.SetParent(go.transform);
            }
            return go;
        }

        /// <summary>Serialized fields: public or [SerializeField], not static, readonly or [NonSerialized].</summary>
        static void copyFields(object from, object to, Dictionary<Object, Object> map)
        {
            for (var t = from.GetType(); t != typeof(Object); t = t.BaseType)
            {
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && (f.Attributes & FieldAttributes.NotSerialized) == 0 && !f.IsInitOnly
                        && !typeof(Delegate).IsAssignableFrom(f.FieldType))
                    {
                        f.SetValue(to, copyValue(f.GetValue(from), map));
                    }
                }
            }
        }

        static object copyValue(object value, Dictionary<Object, Object> map)
        {
            switch (value)
            {
                case Object o:
                    return map.TryGetValue(o, out var copy) ? copy : o;
                case UnityEvent e:
                    return e.copy(map);
                case Array a:
                    var array = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) array.SetValue(copyValue(a.GetValue(i), map), i);
                    return array;
                case IList l when l.GetType().IsGenericType:
                    var list = (IList)Activator.CreateInstance(l.GetType());
                    foreach (var item in l) list.Add(copyValue(item, map));
                    return list;
                // Any other reference is shared. A [Serializable] class instance, which Unity
                // copies by value, is shared here, and so is a public Dictionary, which Unity
                // leaves at the copy's own initial value.
                default:
                    return value;
            }
        }
    }

    public class Component : Object
    {
        internal GameObject m_GameObject;

        public GameObject gameObject => m_GameObject;
        public Transform transform => m_GameObject.transform;
        public override string name { get => m_GameObject.name; set => m_GameObject.name = value; }

        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
        public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();
    }

    public class Behaviour : Component
    {
        [SerializeField] bool m_Enabled = true;
        internal bool m_Awoken, m_EnableSent, m_Started;
        internal static readonly List<Behaviour> s_Live = new List<Behaviour>();
        static readonly Dictionary<(Type, string, int), MethodInfo> s_Messages = new Dictionary<(Type, string, int), MethodInfo>();

        public bool enabled
        {
            get => m_Enabled;
            set
            {
                if (m_Enabled == value) return;
                m_Enabled = value;
                if (value && m_Awoken) wake();
                else if (!value) sleep();
            }
        }

        internal bool isActiveAndEnabled => m_Enabled && !m_Destroyed && gameObject.activeInHierarchy;

        /// <summary>Awake once, then OnEnable while enabled and active.</summary>
        internal void wake()
        {
            if (!m_Awoken)
            {
                m_Awoken = true;
                s_Live.Add(this);
                send("Awake");
            }
            if (!m_EnableSent && isActiveAndEnabled)
            {
                m_EnableSent = true;
                send("OnEnable");
            }
        }

        internal void sleep()
        {
            if (!m_EnableSent) return;
            m_EnableSent = false;
            StandInPlayer.stopAll(this);
            send("OnDisable");
        }

        /// <summary>A message by name, on the class or any base, whatever its access; an exception is logged.</summary>
        internal bool send(string message, params object[] args)
        {
            var key = (GetType(), message, args.Length);
            if (!s_Messages.TryGetValue(key, out var method))
            {
                for (var t = GetType(); method == null && t != null; t = t.BaseType)
                {
                    method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == message && m.GetParameters().Length == args.Length);
                }
                s_Messages[key] = method;
            }
            if (method == null) return false;
            try
            {
                method.Invoke(this, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
            return true;
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public void Invoke(string methodName, float time) => StandInPlayer.addInvoke(this, methodName, time);

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            StandInPlayer.startRoutine(this, routine);
            return new Coroutine();
        }
    }

    public sealed class Coroutine { }

    public sealed class WaitForSeconds
    {
        internal readonly float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }

    public class ScriptableObject : Object
    {
        /// <summary>
        /// Unity calls Awake and OnEnable on a ScriptableObject made this way; this stub only runs
        /// the constructor.
        /// </summary>
        public static T CreateInstance<T>() where T : ScriptableObject => Activator.CreateInstance<T>();
    }

    public sealed class GameObject : Object
    {
        internal static readonly List<GameObject> s_All = new List<GameObject>();
        /// <summary>While above 0, nothing wakes: a scene or a copy is still being built.</summary>
        internal static int s_Holding;
        internal readonly List<Component> m_Components = new List<Component>();
        internal bool m_ActiveSelf = true, m_DontDestroy;

        public Transform transform { get; }

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            transform = components.Any(typeof(RectTransform).IsAssignableFrom) ? new RectTransform() : new Transform();
            attach(transform);
            s_All.Add(this);
            foreach (var t in components.Where(t => !typeof(Transform).IsAssignableFrom(t))) AddComponent(t);
        }

        public bool activeSelf => m_ActiveSelf;
        public bool activeInHierarchy => m_ActiveSelf && !m_Destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (m_ActiveSelf == value) return;
            bool was = activeInHierarchy;
            m_ActiveSelf = value;
            changed(this, was);
        }

        internal static void changed(GameObject go, bool wasActive)
        {
            if (!wasActive && go.activeInHierarchy) wake(go);
            else if (wasActive && !go.activeInHierarchy) sleep(go);
        }

        internal void attach(Component c)
        {
            c.m_GameObject = this;
            m_Components.Add(c);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            attach(c);
            if (c is Behaviour b && s_Holding == 0 && activeInHierarchy) b.wake();
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (var c in m_Components)
            {
                if (c is T t) return t;
            }
            return default;
        }

        public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();

        /// <summary>Self first, depth-first, active objects only.</summary>
        public T[] GetComponentsInChildren<T>()
        {
            var found = new List<T>();
            collect(this, found);
            return found.ToArray();
        }

        static void collect<T>(GameObject go, List<T> found)
        {
            if (!go.activeInHierarchy) return;
            found.AddRange(go.m_Components.OfType<T>());
            foreach (var child in go.transform.m_Children) collect(child.gameObject, found);
        }

        /// <summary>Sends a message to every behaviour on this object.</summary>
        public void SendMessage(string methodName, object value = null)
        {
            var args = value == null ? new object[0] : new[] { value };
            // With Unity's default options, a message that no behaviour handles logs an error;
            // here it passes silently.
            foreach (var b in m_Components.OfType<Behaviour>().ToArray()) b.send(methodName, args);
        }

        /// <summary>
        /// Awake and OnEnable for each behaviour, then the children; one that an earlier Awake
        /// deactivated is not woken.
        /// </summary>
        internal static void wake(GameObject go)
        {
            if (s_Holding > 0) return;
            for (int i = 0; i < go.m_Components.Count; i++)
            {
                if (!go.activeInHierarchy) return;
                if (go.m_Components[i] is Behaviour b) b.wake();
            }
            foreach (var child in go.transform.m_Children.ToArray())
            {
                if (go.activeInHierarchy && child.gameObject.m_ActiveSelf) wake(child.gameObject);
            }
        }

        internal static void sleep(GameObject go)
        {
            foreach (var b in go.m_Components.OfType<Behaviour>().ToArray()) b.sleep();
            foreach (var child in go.transform.m_Children.ToArray()) sleep(child.gameObject);
        }
    }

    public class Transform : Component
    {
        [SerializeField] Vector3 m_LocalPosition;
        [SerializeField] Vector3 m_LocalScale = Vector3.one;
        [SerializeField] Vector3 m_LocalEulerAngles;
        internal Transform m_Parent;
        internal readonly List<Transform> m_Children = new List<Transform>();

        public Vector3 localPosition { get => m_LocalPosition; set => m_LocalPosition = value; }
        public Vector3 localScale { get => m_LocalScale; set => m_LocalScale = value; }
        public Vector3 localEulerAngles { get => m_LocalEulerAngles; set => m_LocalEulerAngles = value; }
        public Transform parent { get => m_Parent; set => SetParent(value); }
        public int childCount => m_Children.Count;

        public Transform GetChild(int index) => m_Children[index];

        /// <summary>
        /// Unity composes the turn about the object's own axes and keeps localEulerAngles within 0
        /// to 360. Adding the angles gives the same turn only for a turn about a single axis, and
        /// this sum is never wrapped.
        /// </summary>
        public void Rotate(Vector3 eulers) => m_LocalEulerAngles += eulers;

        /// <summary>Local values are kept; the object wakes or sleeps if its activity changes.</summary>
        public void SetParent(Transform p)
        {
            // Unity's one-argument SetParent keeps the world position and recomputes the local
            // values; this stub acts like SetParent(p, false).
            bool was = gameObject.activeInHierarchy;
            m_Parent?.m_Children.Remove(this);
            m_Parent = p;
            p?.m_Children.Add(this);
            GameObject.changed(gameObject, was);
        }

        public void SetAsLastSibling() => SetSiblingIndex(int.MaxValue);

        public void SetSiblingIndex(int index)
        {
            if (m_Parent == null) return;
            m_Parent.m_Children.Remove(this);
            m_Parent.m_Children.Insert(Math.Min(index, m_Parent.m_Children.Count), this);
        }
    }

    public sealed class RectTransform : Transform
    {
        [SerializeField] Vector2 m_SizeDelta;

        public Vector2 anchoredPosition
        {
            get => localPosition;
            set => localPosition = new Vector3(value.x, value.y, localPosition.z);
        }
        public Vector2 sizeDelta { get => m_SizeDelta; set => m_SizeDelta = value; }
        /// <summary>
        /// This is Unity's result only for a centred pivot with both anchors at one point.
        /// </summary>
        public Rect rect => new Rect(-m_SizeDelta.x / 2, -m_SizeDelta.y / 2, m_SizeDelta.x, m_SizeDelta.y);
    }
}
