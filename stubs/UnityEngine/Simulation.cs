// Stand-in for the Unity player's loop: Simulation (the stand-in's own class, not a Unity name) runs
// frames on a simulated clock; coroutines and their waits; Instantiate's copying; stand-in prefabs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Simulation
    {
        internal static List<GameObject> s_Objects = new List<GameObject>();
        internal static List<Coroutine> s_Coroutines = new List<Coroutine>();

        // Raised when a stand-in prefab is made, so that whoever builds a level can give it its data.
        public static event Action<GameObject> PrefabMade;

        internal static void Register(GameObject go) { s_Objects.Add(go); }
        internal static void Unregister(GameObject go) { s_Objects.Remove(go); }
        internal static void RaisePrefabMade(GameObject go) { PrefabMade?.Invoke(go); }

        public static IEnumerable<GameObject> Objects { get { return s_Objects.Where(go => go.activeInHierarchy); } }

        // One frame: Start and Update, coroutines, then OnGUI.
        public static void Frame()
        {
            Input.BeginFrame();
            // Each frame is exactly one over targetFrameRate seconds (60 when unset), rather than
            // the real time that passed.
            Time.Advance(1f / (Application.targetFrameRate > 0 ? Application.targetFrameRate : 60));
            var behaviours = s_Objects.ToArray().SelectMany(go => go.m_Components.OfType<MonoBehaviour>().ToArray()).ToArray();
            foreach (var b in behaviours)
            {
                if (!b.m_IsOn || b.m_Started) continue;
                b.m_Started = true;
                Messages.Call(b, "Start");
            }
            foreach (var b in behaviours)
                if (b.m_IsOn && b.m_Started) Messages.Call(b, "Update");
            foreach (var co in s_Coroutines.ToArray())
                co.Tick();
            s_Coroutines.RemoveAll(co => co.m_Done);
            GUILayout.s_Labels.Clear();
            GUILayout.s_Groups.Clear();
            foreach (var b in behaviours)
                if (b.m_IsOn) Messages.Call(b, "OnGUI");
            Input.EndFrame();
        }

        // Runs frames for a span of (unscaled) game time.
        public static void Run(float seconds)
        {
            int frames = Math.Max(1, (int)Math.Round(seconds * (Application.targetFrameRate > 0 ? Application.targetFrameRate : 60)));
            for (int i = 0; i < frames && !Application.s_Quit; i++)
                Frame();
        }

        // A fresh player: every object destroyed, clock, input and settings as at start.
        public static void Reset()
        {
            foreach (var go in s_Objects.ToArray())
                if (go.transform.parent == null) go.DestroyTree();
            s_Objects.Clear();
            s_Coroutines.Clear();
            PrefabMade = null;
            Time.Reset();
            Input.Reset();
            Application.Reset();
            GUILayout.s_Labels.Clear();
        }

        public static IReadOnlyList<string> GuiLabels { get { return GUILayout.s_Labels; } }
    }

    public class YieldInstruction { }

    public class WaitForSeconds : YieldInstruction
    {
        internal float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }

    public class WaitForSecondsRealtime : YieldInstruction
    {
        internal float m_Seconds;
        public WaitForSecondsRealtime(float time) { m_Seconds = time; }
    }

    public class Coroutine : YieldInstruction
    {
        internal MonoBehaviour m_Owner;
        internal string m_MethodName;
        internal bool m_Stopped, m_Done;
        readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
        Func<bool> m_Ready;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            m_Owner = owner;
            m_Stack.Push(routine);
        }

        internal void Tick()
        {
            if (m_Done) return;
            if (m_Stopped || !Object.IsAlive(m_Owner)) { m_Done = true; return; }
            if (m_Ready == null || m_Ready()) Step();
        }

        // Runs the routine to its next wait.
        internal void Step()
        {
            while (true)
            {
                if (m_Stopped || !Object.IsAlive(m_Owner)) { m_Done = true; return; }
                var top = m_Stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); m_Done = true; return; }
                if (m_Stopped) { m_Done = true; return; }
                if (!moved)
                {
                    m_Stack.Pop();
                    if (m_Stack.Count == 0) { m_Done = true; return; }
                    continue;
                }
                var wait = top.Current;
                if (wait is IEnumerator nested) { m_Stack.Push(nested); continue; }
                int frame = Time.frameCount;
                switch (wait)
                {
                    case WaitForSeconds w:
                        double until = Time.s_Time + w.m_Seconds - 1e-5;
                        m_Ready = () => Time.frameCount > frame && Time.s_Time >= until;
                        break;
                    case WaitForSecondsRealtime r:
                        double real = Time.s_Real + r.m_Seconds - 1e-5;
                        m_Ready = () => Time.frameCount > frame && Time.s_Real >= real;
                        break;
                    case AsyncOperation op:
                        m_Ready = () => Time.frameCount > frame && op.isDone;
                        break;
                    case Coroutine other:
                        m_Ready = () => other.m_Done;
                        break;
                    default:
                        m_Ready = () => Time.frameCount > frame;
                        break;
                }
                return;
            }
        }
    }

    // Instantiate: copies the tree with each component's serialized fields, pointing references inside the tree at the copies.
    internal static class Cloner
    {
        internal static GameObject Clone(GameObject original)
        {
            var map = new Dictionary<Object, Object>();
            var copy = CloneStructure(original, null, map);
            foreach (var pair in map.ToArray())
                if (pair.Key is Component c) CopyFields(c, (Component)pair.Value, map);
            copy.RefreshTree();
            return copy;
        }

        static GameObject CloneStructure(GameObject original, Transform parent, Dictionary<Object, Object> map)
        {
            var go = new GameObject(original.name);
            go.m_ActiveSelf = original.m_ActiveSelf;
            go.m_MakesMissing = original.m_MakesMissing;
            map[original] = go;
            map[original.m_Transform] = go.m_Transform;
            if (parent != null)
            {
                go.m_Transform.m_Parent = parent;
                parent.m_Children.Add(go.m_Transform);
            }
            foreach (var c in original.m_Components)
            {
                if (c is Transform) continue;
                var cc = (Component)Activator.CreateInstance(c.GetType(), true);
                cc.name = c.name;
                cc.Attach(go);
                go.m_Components.Add(cc);
                map[c] = cc;
            }
            foreach (var child in original.m_Transform.m_Children)
                CloneStructure(child.gameObject, go.m_Transform, map);
            return go;
        }

        internal static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (var t = type; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsDefined(typeof(NonSerializedAttribute)) && !f.IsInitOnly && Serializable(f.FieldType))
                        yield return f;
        }

        // What Unity serializes: primitives, enums, strings, objects, the engine's structs, [Serializable] classes of the game,
        // and arrays and lists of these; any other field (a Stack, a Dictionary, a delegate) keeps what the new object gives it.
        static bool Serializable(Type type)
        {
            if (type.IsArray) return Serializable(type.GetElementType());
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(type.GetGenericArguments()[0]);
            return type.IsPrimitive || type.IsEnum || type == typeof(string) || typeof(Object).IsAssignableFrom(type)
                || type.IsValueType && type.Assembly == typeof(Object).Assembly
                || type.IsDefined(typeof(SerializableAttribute), false) && !(type.Namespace ?? "").StartsWith("System");
        }

        static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            foreach (var f in SerializedFields(from.GetType()))
                f.SetValue(to, CopyValue(f.GetValue(from), map));
        }

        static object CopyValue(object value, Dictionary<Object, Object> map)
        {
            switch (value)
            {
                case null: return null;
                case Object o: return map.TryGetValue(o, out var mapped) ? mapped : o;
                case string _: return value;
                case Array array:
                    var copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                    for (int i = 0; i < array.Length; i++) copy.SetValue(CopyValue(array.GetValue(i), map), i);
                    return copy;
                case IList list when value.GetType().IsGenericType:
                    var newList = (IList)Activator.CreateInstance(value.GetType());
                    foreach (var item in list) newList.Add(CopyValue(item, map));
                    return newList;
            }
            var type = value.GetType();
            if (type.IsValueType || !type.IsDefined(typeof(SerializableAttribute))) return value;
            var instance = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
            CopyFields(value, instance, map);
            return instance;
        }
    }

    // Stand-in prefabs: an asset holding the game's component of that name, its empty reference fields given children.
    internal static class Prefabs
    {
        [ThreadStatic] static int s_Depth;

        internal static Type FindType(string name)
        {
            foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
            {
                if (asm.IsDynamic) continue;
                Type[] types;
                try { types = asm.GetTypes(); } catch (ReflectionTypeLoadException e) { types = e.Types.Where(t => t != null).ToArray(); }
                var t = types.FirstOrDefault(x => x.Name == name && typeof(Component).IsAssignableFrom(x) && !x.IsAbstract);
                if (t != null) return t;
            }
            return null;
        }

        internal static GameObject Make(string name)
        {
            var go = new GameObject(name, true);
            go.m_MakesMissing = true;
            var type = FindType(name);
            // Any name gives a prefab, even when no component type has that name. Unity's
            // LoadAsset gives null for an asset that is not there.
            if (type != null) go.AddComponent(type);
            Simulation.RaisePrefabMade(go);
            return go;
        }

        static bool IsSlot(Type t)
        {
            if (t != typeof(GameObject) && (!typeof(Component).IsAssignableFrom(t) || t.IsAbstract && !typeof(Transform).IsAssignableFrom(t)))
                return false;
            for (var b = t; b != null; b = b.BaseType)
                if (b.Name == "LevelBase") return false;
            return true;
        }

        internal static void Fill(Component c)
        {
            if (s_Depth > 4) return;
            s_Depth++;
            try
            {
                foreach (var f in Cloner.SerializedFields(c.GetType()))
                {
                    var ft = f.FieldType;
                    if (IsSlot(ft) && !Object.IsAlive(f.GetValue(c) as Object))
                        f.SetValue(c, MakeChild(c, f.Name, ft));
                    else if (ft.IsArray && f.GetValue(c) == null && !IsSlot(ft.GetElementType()))
                        f.SetValue(c, Array.CreateInstance(ft.GetElementType(), 0));
                    else if (ft.IsArray && IsSlot(ft.GetElementType()) && ((f.GetValue(c) as Array)?.Length ?? 0) == 0)
                    {
                        // An empty array of references gets eight new children, and an empty
                        // reference field gets one new child. As a result the made prefab has none
                        // of the missing references a Unity prefab could have.
                        var array = Array.CreateInstance(ft.GetElementType(), 8);
                        for (int i = 0; i < array.Length; i++)
                            array.SetValue(MakeChild(c, f.Name + i, ft.GetElementType()), i);
                        f.SetValue(c, array);
                    }
                }
            }
            finally { s_Depth--; }
        }

        static Object MakeChild(Component owner, string name, Type type)
        {
            var go = new GameObject(name);
            go.m_MakesMissing = true;
            go.m_Transform.SetParent(owner.transform, false);
            if (type == typeof(GameObject)) return go;
            return typeof(Transform).IsAssignableFrom(type) ? go.m_Transform : go.AddComponent(type);
        }
    }
}
