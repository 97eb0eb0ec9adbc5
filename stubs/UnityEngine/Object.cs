// Stand-in for the Unity engine: objects, game objects, components, transforms and behaviours,
// with Unity's message order (Awake, OnEnable, Start, Update, OnGUI, OnDisable, OnDestroy) run by Simulation.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        public Type m_Type0;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class RangeAttribute : Attribute
    {
        /// <summary>
        /// Both bounds are dropped here. Unity's RangeAttribute keeps them in its min and max
        /// fields.
        /// </summary>
        public RangeAttribute(float min, float max) { }
    }

    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public class Object
    {
        [NonSerialized] private string m_Name = "";
        [NonSerialized] internal bool m_Destroyed;

        public string name { get { return m_Name; } set { m_Name = value; } }

        internal static bool IsAlive(Object o) { return !ReferenceEquals(o, null) && !o.m_Destroyed; }

        public static bool operator ==(Object a, Object b)
        {
            bool aliveA = IsAlive(a), aliveB = IsAlive(b);
            if (!aliveA || !aliveB) return aliveA == aliveB;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return IsAlive(o); }
        public override bool Equals(object other) { return other is Object o ? this == o : other == null && !IsAlive(this); }
        public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }
        public override string ToString() { return name + " (" + GetType().Name + ")"; }

        public static T Instantiate<T>(T original) where T : Object
        {
            if (original is GameObject go)
                return (T)(Object)Cloner.Clone(go);
            if (original is Component c)
            {
                var copy = Cloner.Clone(c.gameObject);
                return (T)(Object)copy.m_Components[c.gameObject.m_Components.IndexOf(c)];
            }
            throw new ArgumentException("Instantiate: " + original);
        }

        /// <summary>
        /// Destruction happens at once in this stub. Unity delays the actual destruction until
        /// after the current frame's update loop.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (!IsAlive(obj)) return;
            if (obj is GameObject go) go.DestroyTree();
            else if (obj is Component c) c.gameObject.RemoveComponent(c);
            else obj.m_Destroyed = true;
        }
    }

    public class GameObject : Object
    {
        [NonSerialized] internal List<Component> m_Components = new List<Component>();
        /// <summary>
        /// Every game object gets a RectTransform in this stub, while Unity gives plain game
        /// objects a Transform.
        /// </summary>
        [NonSerialized] internal RectTransform m_Transform;
        [NonSerialized] internal bool m_ActiveSelf = true;
        // An asset (a stand-in prefab or what it holds): never woken, never updated.
        [NonSerialized] internal bool m_IsAsset;
        // A stand-in prefab or its copy: GetComponent and Find make what is missing, as the prefab held it.
        [NonSerialized] internal bool m_MakesMissing;

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            m_Transform = new RectTransform();
            m_Transform.Attach(this);
            m_Components.Add(m_Transform);
            Simulation.Register(this);
            foreach (var t in components)
                AddComponent(t);
        }

        internal GameObject(string name, bool isAsset) : this(name) { if (isAsset) MarkAsset(); }

        internal void MarkAsset()
        {
            m_IsAsset = true;
            Simulation.Unregister(this);
        }

        public Transform transform { get { return m_Transform; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return m_ActiveSelf; } }
        public bool activeInHierarchy
        {
            get
            {
                if (m_Destroyed || m_IsAsset || !m_ActiveSelf) return false;
                var parent = m_Transform.m_Parent;
                return parent == null || parent.gameObject.activeInHierarchy;
            }
        }

        public void SetActive(bool value)
        {
            if (m_Destroyed || m_ActiveSelf == value) return;
            m_ActiveSelf = value;
            RefreshTree();
        }

        // Delivers Awake, OnEnable and OnDisable to the whole tree after its active state may have changed.
        internal void RefreshTree()
        {
            foreach (var c in m_Components.ToArray())
                if (c is Behaviour b) b.RefreshState();
            foreach (var child in m_Transform.m_Children.ToArray())
                child.gameObject.RefreshTree();
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (GetComponentInternal(req.m_Type0) == null)
                    AddComponent(req.m_Type0);
            if (typeof(Transform).IsAssignableFrom(type))
                return m_Transform;
            var c = (Component)Activator.CreateInstance(type, true);
            // The name is copied once. In Unity a component's name reads and writes its game
            // object's name, so later renames carry over.
            c.name = name;
            c.Attach(this);
            m_Components.Add(c);
            if (m_MakesMissing)
                Prefabs.Fill(c);
            if (c is Behaviour b) b.RefreshState();
            return c;
        }

        internal void RemoveComponent(Component c)
        {
            if (c is Behaviour b) b.Shutdown();
            m_Components.Remove(c);
            c.m_Destroyed = true;
        }

        internal Component GetComponentInternal(Type type)
        {
            foreach (var c in m_Components)
                if (type.IsInstanceOfType(c)) return c;
            return null;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

        public Component GetComponent(Type type)
        {
            if (m_Destroyed) return null;
            var found = GetComponentInternal(type);
            if (found == null && m_MakesMissing && typeof(Component).IsAssignableFrom(type) && !type.IsAbstract)
                found = AddComponent(type);
            return found;
        }

        public T[] GetComponents<T>() { return m_Components.OfType<T>().ToArray(); }

        public static GameObject Find(string name)
        {
            return Simulation.s_Objects.FirstOrDefault(go => go.name == name && go.activeInHierarchy);
        }

        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            bool received = false;
            foreach (var c in m_Components.ToArray())
            {
                if (!(c is MonoBehaviour)) continue;
                var method = Messages.Find(c.GetType(), methodName);
                if (method == null) continue;
                received = true;
                var parameters = method.GetParameters();
                method.Invoke(c, parameters.Length == 0 ? null : new[] { value ?? (parameters[0].ParameterType.IsValueType ? Activator.CreateInstance(parameters[0].ParameterType) : null) });
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }

        internal void DestroyTree()
        {
            if (m_Destroyed) return;
            foreach (var child in m_Transform.m_Children.ToArray())
                child.gameObject.DestroyTree();
            foreach (var c in m_Components.ToArray())
            {
                if (c is Behaviour b) b.Shutdown();
                c.m_Destroyed = true;
            }
            m_Transform.SetParent(null);
            m_Destroyed = true;
            Simulation.Unregister(this);
        }
    }

    public class Component : Object
    {
        [NonSerialized] private GameObject m_GameObject;

        internal void Attach(GameObject go) { m_GameObject = go; }

        public GameObject gameObject { get { return m_GameObject; } }
        public Transform transform { get { return m_GameObject.m_Transform; } }

        public T GetComponent<T>() { return m_GameObject.GetComponent<T>(); }
        public Component GetComponent(Type type) { return m_GameObject.GetComponent(type); }
        public void SendMessage(string methodName, object value, SendMessageOptions options) { m_GameObject.SendMessage(methodName, value, options); }
        public void SendMessage(string methodName, SendMessageOptions options) { m_GameObject.SendMessage(methodName, null, options); }
    }

    public class Behaviour : Component
    {
        [SerializeField] internal bool m_Enabled = true;
        [NonSerialized] internal bool m_Awoken;
        [NonSerialized] internal bool m_Started;
        [NonSerialized] internal bool m_IsOn;

        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled == value) return;
                m_Enabled = value;
                if (gameObject != null) RefreshState();
            }
        }

        internal void RefreshState()
        {
            if (m_Destroyed || gameObject == null) return;
            bool active = gameObject.activeInHierarchy;
            if (active && !m_Awoken)
            {
                m_Awoken = true;
                Messages.Call(this, "Awake");
            }
            bool want = active && m_Enabled && !m_Destroyed;
            if (want && !m_IsOn)
            {
                m_IsOn = true;
                Messages.Call(this, "OnEnable");
            }
            else if (!want && m_IsOn)
            {
                m_IsOn = false;
                Messages.Call(this, "OnDisable");
            }
            if (!gameObject.activeInHierarchy && this is MonoBehaviour mb)
                mb.StopAllCoroutines();
        }

        internal void Shutdown()
        {
            if (m_IsOn)
            {
                m_IsOn = false;
                Messages.Call(this, "OnDisable");
            }
            if (this is MonoBehaviour mb) mb.StopAllCoroutines();
            if (m_Awoken) Messages.Call(this, "OnDestroy");
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(System.Collections.IEnumerator routine)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            var co = new Coroutine(this, routine);
            Simulation.s_Coroutines.Add(co);
            co.Step();
            return co;
        }

        public Coroutine StartCoroutine(string methodName, object value = null)
        {
            var method = Messages.Find(GetType(), methodName);
            var parameters = method.GetParameters();
            var routine = (System.Collections.IEnumerator)method.Invoke(this, parameters.Length == 0 ? null : new[] { value });
            var co = StartCoroutine(routine);
            if (co != null) co.m_MethodName = methodName;
            return co;
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null) routine.m_Stopped = true;
        }

        public void StopCoroutine(string methodName)
        {
            foreach (var co in Simulation.s_Coroutines)
                if (co.m_Owner == this && co.m_MethodName == methodName) co.m_Stopped = true;
        }

        public void StopAllCoroutines()
        {
            foreach (var co in Simulation.s_Coroutines)
                if (co.m_Owner == this) co.m_Stopped = true;
        }
    }

    // Finds and calls the messages Unity sends by name (any visibility, inherited too).
    internal static class Messages
    {
        static readonly Dictionary<(Type, string), MethodInfo> s_Cache = new Dictionary<(Type, string), MethodInfo>();

        internal static MethodInfo Find(Type type, string name)
        {
            lock (s_Cache)
            {
                if (s_Cache.TryGetValue((type, name), out var found)) return found;
                MethodInfo method = null;
                for (var t = type; t != null && method == null; t = t.BaseType)
                    method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                              .Where(m => m.Name == name && m.GetParameters().Length <= 1)
                              .OrderBy(m => m.GetParameters().Length).FirstOrDefault();
                s_Cache[(type, name)] = method;
                return method;
            }
        }

        internal static void Call(Component c, string name)
        {
            var method = Find(c.GetType(), name);
            if (method == null || method.GetParameters().Length != 0) return;
            try { method.Invoke(c, null); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
        }
    }

    public class Transform : Component
    {
        [NonSerialized] internal Transform m_Parent;
        [NonSerialized] internal List<Transform> m_Children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Quaternion localRotation = Quaternion.identity;

        public Transform parent { get { return m_Parent; } set { SetParent(value); } }

        public Vector3 position
        {
            // Only parent positions are added. Unlike Unity, parent rotation and scale do not
            // affect the world position.
            get { return m_Parent == null ? localPosition : m_Parent.position + localPosition; }
            set { localPosition = m_Parent == null ? value : value - m_Parent.position; }
        }

        public Quaternion rotation
        {
            // World rotation is the sum of Euler angles along the parent chain, not a quaternion
            // product as in Unity.
            get { return m_Parent == null ? localRotation : Quaternion.Euler(m_Parent.rotation.m_Euler + localRotation.m_Euler); }
            set { localRotation = m_Parent == null ? value : Quaternion.Euler(value.m_Euler - m_Parent.rotation.m_Euler); }
        }

        public void SetParent(Transform parent) { SetParent(parent, true); }

        public void SetParent(Transform parent, bool worldPositionStays)
        {
            if (m_Parent == parent) return;
            var world = position;
            if (m_Parent != null) m_Parent.m_Children.Remove(this);
            m_Parent = parent;
            if (parent != null) parent.m_Children.Add(this);
            if (worldPositionStays) position = world;
            if (parent != null && parent.gameObject.m_IsAsset && !gameObject.m_IsAsset) gameObject.MarkAsset();
            gameObject.RefreshTree();
        }

        public void SetAsFirstSibling() { MoveSibling(0); }
        public void SetAsLastSibling() { MoveSibling(int.MaxValue); }
        public int GetSiblingIndex() { return m_Parent == null ? 0 : m_Parent.m_Children.IndexOf(this); }

        void MoveSibling(int index)
        {
            if (m_Parent == null) return;
            m_Parent.m_Children.Remove(this);
            m_Parent.m_Children.Insert(Math.Min(index, m_Parent.m_Children.Count), this);
        }

        public Transform Find(string name)
        {
            var parts = name.Split('/');
            Transform t = this;
            foreach (var part in parts)
            {
                var next = t.m_Children.FirstOrDefault(c => c.name == part);
                if (next == null && t.gameObject.m_MakesMissing)
                {
                    var go = new GameObject(part);
                    if (t.gameObject.m_IsAsset) go.MarkAsset();
                    go.m_MakesMissing = true;
                    go.m_Transform.SetParent(t, false);
                    next = go.m_Transform;
                }
                if (next == null) return null;
                t = next;
            }
            return t;
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;

        public Vector2 anchoredPosition
        {
            get { return localPosition; }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }
    }
}
