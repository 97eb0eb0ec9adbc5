/*
 * Collects every message from Unity's log callback into a list and draws the list in an IMGUI
 * console window across the top quarter of the screen, colored by log type, with Clear, Close and
 * Collapse controls. Closing only hides the window: messages keep being stored while it is hidden,
 * and an incoming error or exception opens it again.
 */
using System.Collections.Generic;
using UnityEngine;

public class LogToScreen : MonoBehaviour
{
    private static Rect windowRect = new Rect(0, 0, Screen.width, Screen.height / 4);
    private static readonly GUIContent clearLabel = new GUIContent("Clear", "Clear the contents of the console.");
    private static readonly GUIContent collapseLabel = new GUIContent("Collapse", "Hide repeated messages.");
    private static readonly GUIContent closeLabel = new GUIContent("Close", "Hide Consolo.");
    private Dictionary<LogType, Color> logTypeColors = new Dictionary<LogType, Color>
    {
        { LogType.Assert, Color.white },
        { LogType.Error, Color.red },
        { LogType.Exception, Color.red },
        { LogType.Log, Color.white },
        { LogType.Warning, Color.yellow },
    };
    private List<Log> logs = new List<Log>();
    private Vector2 scrollPosition;
    private bool collapse;

    public bool m_DrawWindow = true;

    private struct Log
    {
        public string message;
        public string stackTrace;
        public LogType type;
    }

    private void Awake()
    {
        // Paired with the removal in OnDestroy so the static log event does not keep calling a
        // destroyed component.
        Application.logMessageReceived += HandleLog;
        // Resizes the window to full screen width and a quarter of the height, using the screen
        // size at wake time.
        windowRect = new Rect(0, 0, Screen.width, Screen.height / 4);
    }

    private void OnDestroy()
    {
        Application.logMessageReceived -= HandleLog;
    }

    private void OnGUI()
    {
        // Skin sizes are enlarged on every OnGUI pass before the window is drawn.
        GUI.skin.label.fontSize = 30;

        GUI.skin.verticalScrollbar.fixedWidth = GUI.skin.horizontalScrollbar.fixedHeight = 50f;
        GUI.skin.verticalScrollbarThumb.fixedWidth = GUI.skin.horizontalScrollbarThumb.fixedHeight = 50f;

        GUI.skin.toggle.fixedWidth = 200;

        GUI.skin.toggle.fontSize = GUI.skin.button.fontSize = 40;

        if (m_DrawWindow)
        {
            windowRect = GUILayout.Window(1, windowRect, DrawConsoleWindow, "Console");
        }
    }

    private void DrawConsoleWindow(int windowID)
    {
        DrawLogsList();
        DrawToolbar();
    }

    private void DrawLogsList()
    {
        scrollPosition = GUILayout.BeginScrollView(scrollPosition);
        for (int i = 0; i < logs.Count; ++i)
        {
            var log = logs[i];

            // Collapse compares each entry only with the one directly before it, so A, A, B, A
            // shows as A, B, A.
            if (collapse && i > 0)
            {
                string lastMessage = logs[i - 1].message;
                if (log.message == lastMessage)
                {
                    continue;
                }
            }
            // The label style is shared, so its color is reset for each entry; the dictionary
            // covers all five LogType values.
            GUI.skin.label.normal.textColor = logTypeColors[log.type];

            if (log.type == LogType.Exception)
            {
                GUILayout.Label(log.message + "\n" + log.stackTrace);
            }
            else
            {
                GUILayout.Label(log.message);
            }
        }
        GUILayout.EndScrollView();
    }

    private void DrawToolbar()
    {
        GUILayout.BeginHorizontal();
        if (GUILayout.Button(clearLabel))
        {
            logs.Clear();
        }
        if (GUILayout.Button(closeLabel))
        {
            m_DrawWindow = false;
        }
        collapse = GUILayout.Toggle(collapse, collapseLabel);
        GUILayout.EndHorizontal();
    }

    private void HandleLog(string message, string stackTrace, LogType type)
    {
        // Only reopens a closed window: a warning leaves it closed, an error or exception sets it
        // to true, and an open window stays open.
        if (!m_DrawWindow)
            m_DrawWindow = type == LogType.Exception || type == LogType.Error;
        logs.Add(new Log()
        {
            message = message,
            stackTrace = stackTrace,
            type = type,
        });
    }
}
