// Stand-in for Unity's UI (UnityEngine.UI), events (UnityEngine.Events), event system (UnityEngine.EventSystems)
// and immediate-mode GUI: nothing is drawn, but the labels of the last OnGUI pass are kept.
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> m_Listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) { m_Listeners.Add(call); }
        public void Invoke() { foreach (var call in m_Listeners.ToArray()) call(); }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
        public bool raycastTarget = true;
        public RectTransform rectTransform { get { return (RectTransform)transform; } }
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1f;
        public int fillOrigin;

        // Blank art has no size of its own: the native size is a sprite's placeholder size.
        public void SetNativeSize()
        {
            if (sprite != null) rectTransform.sizeDelta = new Vector2(100f, 100f);
        }
    }

    public class Text : Graphic
    {
        public string text = "";
        public int fontSize = 14;

        // A plain estimate: the widest line's characters, and a line's height per line.
        public float preferredWidth
        {
            get
            {
                float widest = 0;
                foreach (var line in (text ?? "").Split('\n'))
                    widest = Math.Max(widest, line.Length * fontSize * 0.6f);
                return widest;
            }
        }

        public float preferredHeight { get { return (text ?? "").Split('\n').Length * fontSize * 1.2f; } }
    }

    public class Button : Behaviour
    {
        public class ButtonClickedEvent : Events.UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class CanvasScaler : Behaviour
    {
        public Vector2 referenceResolution = new Vector2(800, 600);
        public float matchWidthOrHeight;
    }

    public class GraphicRaycaster : Behaviour
    {
        // Nothing is drawn, so no graphic is ever under the point: the list gets no results.
        public void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList)
        {
        }
    }
}

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }

    public class EventSystem : Behaviour
    {
        static EventSystem s_Current;
        /// <summary>
        /// Unlike Unity, where current is null until an EventSystem is enabled in the scene, this
        /// stub makes one on the first read and hands back that same instance afterwards, so it is
        /// never null.
        /// </summary>
        public static EventSystem current { get { return s_Current ?? (s_Current = new EventSystem()); } }
    }

    public class PointerEventData
    {
        public readonly EventSystem eventSystem;
        public Vector2 position;
        public PointerEventData(EventSystem eventSystem) { this.eventSystem = eventSystem; }
    }

    public struct RaycastResult
    {
        public GameObject gameObject;
    }
}

namespace UnityEngine
{
    public class GUIStyleState
    {
        public Color textColor;
    }

    public class GUIStyle
    {
        public int fontSize;
        public float fixedWidth, fixedHeight;
        public GUIStyleState normal = new GUIStyleState();
    }

    public class GUIContent
    {
        public string text, tooltip;
        public GUIContent(string text, string tooltip) { this.text = text; this.tooltip = tooltip; }
    }

    public class GUISkin
    {
        public GUIStyle label = new GUIStyle(), button = new GUIStyle(), toggle = new GUIStyle();
        public GUIStyle verticalScrollbar = new GUIStyle(), horizontalScrollbar = new GUIStyle();
        public GUIStyle verticalScrollbarThumb = new GUIStyle(), horizontalScrollbarThumb = new GUIStyle();
    }

    public class GUILayoutOption { }

    public static class GUI
    {
        public delegate void WindowFunction(int id);
        public static GUISkin skin { get; } = new GUISkin();
    }

    // Nothing is drawn and nothing is tapped; labels are kept for the host to show, and groups are
    // checked for their pairs as Unity checks them.
    public static class GUILayout
    {
        internal static readonly List<string> s_Labels = new List<string>();
        internal static readonly Stack<string> s_Groups = new Stack<string>();

        static void Begin(string group) { s_Groups.Push(group); }

        static void End(string group)
        {
            if (s_Groups.Count == 0 || s_Groups.Pop() != group)
                Debug.LogError("GUILayout: Mismatched LayoutGroup." + group);
        }

        /// <summary>
        /// The window function runs at once inside this call, after the title is kept in brackets
        /// among the labels, and the rect comes back exactly as passed; Unity's GUILayout.Window
        /// returns the window's rect after layout and dragging, so its size and place can change.
        /// </summary>
        public static Rect Window(int id, Rect screenRect, GUI.WindowFunction func, string text, params GUILayoutOption[] options)
        {
            s_Labels.Add("[" + text + "]");
            func(id);
            return screenRect;
        }

        public static void Label(string text, params GUILayoutOption[] options) { s_Labels.Add(text); }
        public static void Label(string text, GUIStyle style, params GUILayoutOption[] options) { s_Labels.Add(text); }
        public static bool Button(GUIContent content, params GUILayoutOption[] options) { return false; }
        public static bool Toggle(bool value, GUIContent content, params GUILayoutOption[] options) { return value; }
        public static Vector2 BeginScrollView(Vector2 scrollPosition, params GUILayoutOption[] options) { Begin("ScrollView"); return scrollPosition; }
        public static void EndScrollView() { End("ScrollView"); }
        public static void BeginVertical(params GUILayoutOption[] options) { Begin("Vertical"); }
        public static void EndVertical() { End("Vertical"); }
        public static void BeginHorizontal(params GUILayoutOption[] options) { Begin("Horizontal"); }
        public static void EndHorizontal() { End("Horizontal"); }
    }
}
