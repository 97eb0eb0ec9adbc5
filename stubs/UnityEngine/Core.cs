// Stand-in for the Unity engine: time, input, application, logging, screen, camera, JSON and screenshots.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    public enum LogType { Error, Assert, Warning, Log, Exception }
    public enum KeyCode { None = 0, Escape = 27 }
    public enum ThreadPriority { Low = 0, BelowNormal = 1, Normal = 2, High = 4 }
    public enum SystemLanguage
    {
        Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian, Faroese,
        Finnish, French, German, Greek, Hebrew, Hungarian, Icelandic, Indonesian, Italian, Japanese, Korean, Latvian, Lithuanian,
        Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish,
        Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown
    }

    public static class Time
    {
        internal static double s_Time, s_Real;
        static float s_TimeScale = 1f;

        public static float timeScale { get { return s_TimeScale; } set { s_TimeScale = Math.Max(0f, value); } }
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float time { get { return (float)s_Time; } }
        public static float realtimeSinceStartup { get { return (float)s_Real; } }
        public static int frameCount { get; private set; }

        internal static void Advance(float frame)
        {
            frameCount++;
            unscaledDeltaTime = frame;
            deltaTime = frame * s_TimeScale;
            s_Real += frame;
            s_Time += deltaTime;
        }

        internal static void Reset()
        {
            s_Time = s_Real = 0;
            s_TimeScale = 1f;
            deltaTime = unscaledDeltaTime = 0;
            frameCount = 0;
        }
    }

    // Input as the player's device gives it; PressKey, Click and Tilt are the stand-in's own setters.
    public static class Input
    {
        static HashSet<KeyCode> s_PendingKeys = new HashSet<KeyCode>(), s_Keys = new HashSet<KeyCode>();
        static HashSet<int> s_PendingButtons = new HashSet<int>(), s_Buttons = new HashSet<int>();

        public static Vector3 mousePosition { get; private set; }
        public static Vector3 acceleration { get; private set; }

        public static bool GetKeyDown(KeyCode key) { return s_Keys.Contains(key); }
        public static bool GetMouseButtonDown(int button) { return s_Buttons.Contains(button); }

        public static void PressKey(KeyCode key) { s_PendingKeys.Add(key); }
        public static void Click(Vector3 position, int button = 0) { mousePosition = position; s_PendingButtons.Add(button); }
        public static void Tilt(Vector3 value) { acceleration = value; }

        internal static void BeginFrame()
        {
            (s_Keys, s_PendingKeys) = (s_PendingKeys, s_Keys);
            (s_Buttons, s_PendingButtons) = (s_PendingButtons, s_Buttons);
        }

        internal static void EndFrame() { s_Keys.Clear(); s_Buttons.Clear(); }

        internal static void Reset()
        {
            s_PendingKeys.Clear(); s_Keys.Clear(); s_PendingButtons.Clear(); s_Buttons.Clear();
            mousePosition = acceleration = Vector3.zero;
        }
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        static string s_DataPath;
        internal static bool s_Quit;

        // A folder that can be set (the host and tests point it where they like).
        public static string persistentDataPath
        {
            get
            {
                if (s_DataPath == null)
                    s_DataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "PuzzleExam");
                Directory.CreateDirectory(s_DataPath);
                return s_DataPath;
            }
            // Unity's persistentDataPath can only be read. This setter, and the folder being made
            // on each read, belong to the stub alone.
            set { s_DataPath = value; }
        }

        public static string streamingAssetsPath { get { return Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); } }

        /// <summary>
        /// Only eight languages are told apart here. Any other culture gives Unknown, where Unity
        /// would name the language.
        /// </summary>
        public static SystemLanguage systemLanguage
        {
            get
            {
                var culture = CultureInfo.CurrentUICulture;
                switch (culture.TwoLetterISOLanguageName)
                {
                    case "zh": return culture.Name.Contains("Hant") || culture.Name.EndsWith("TW") || culture.Name.EndsWith("HK") ? SystemLanguage.ChineseTraditional : SystemLanguage.ChineseSimplified;
                    case "en": return SystemLanguage.English;
                    case "ja": return SystemLanguage.Japanese;
                    case "ko": return SystemLanguage.Korean;
                    case "fr": return SystemLanguage.French;
                    case "de": return SystemLanguage.German;
                    case "es": return SystemLanguage.Spanish;
                    case "ru": return SystemLanguage.Russian;
                    default: return SystemLanguage.Unknown;
                }
            }
        }

        public static int targetFrameRate { get; set; } = -1;
        public static bool runInBackground { get; set; }
        public static ThreadPriority backgroundLoadingPriority { get; set; } = ThreadPriority.BelowNormal;
        public static bool isQuitting { get { return s_Quit; } }

        public static event LogCallback logMessageReceived;

        /// <summary>
        /// Nothing is opened; the address is only logged.
        /// </summary>
        public static void OpenURL(string url) { Debug.Log("Application.OpenURL: " + url); }

        public static void Quit()
        {
            Debug.Log("Application.Quit");
            // Nothing closes: Quit only sets the flag that Simulation.Run stops on.
            s_Quit = true;
        }

        internal static void RaiseLog(string message, string stackTrace, LogType type) { logMessageReceived?.Invoke(message, stackTrace, type); }

        internal static void Reset()
        {
            s_Quit = false;
            targetFrameRate = -1;
            logMessageReceived = null;
            Screen.width = 1080;
            Screen.height = 1920;
        }
    }

    public static class Debug
    {
        public static void Log(object message) { Write(message, LogType.Log, ""); }
        public static void LogWarning(object message) { Write(message, LogType.Warning, ""); }
        public static void LogError(object message) { Write(message, LogType.Error, ""); }
        public static void LogException(Exception exception) { Write(exception.GetType().Name + ": " + exception.Message, LogType.Exception, exception.StackTrace ?? ""); }

        static void Write(object message, LogType type, string stackTrace)
        {
            string text = message == null ? "Null" : message.ToString();
            Console.WriteLine("[" + type + "] " + text + (stackTrace.Length > 0 ? "\n" + stackTrace : ""));
            Application.RaiseLog(text, stackTrace, type);
        }
    }

    public static class Screen
    {
        public static int width { get; set; } = 1080;
        public static int height { get; set; } = 1920;
    }

    public class Camera : Behaviour
    {
        static Camera s_Main;
        /// <summary>
        /// This always gives a camera, made on first use. Unity gives null when the scene has no
        /// main camera.
        /// </summary>
        public static Camera main { get { return s_Main ?? (s_Main = new Camera()); } }
        // Screen and world points are the same here.
        public Vector3 ScreenToWorldPoint(Vector3 position) { return position; }
    }

    public static class RectTransformUtility
    {
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            // The camera and the rectangle's size, rotation and scale are ignored, and the result
            // is always true. Unity's version takes them into account and can return false.
            localPoint = screenPoint - (Vector2)rect.position;
            return true;
        }
    }

    public static class ScreenCapture
    {
        // Nothing is rendered: the screenshot is a blank file.
        public static void CaptureScreenshot(string filename)
        {
            File.WriteAllBytes(Path.Combine(Application.persistentDataPath, filename), new byte[0]);
        }
    }

    public interface ISerializationCallbackReceiver
    {
        void OnBeforeSerialize();
        void OnAfterDeserialize();
    }

    // JsonUtility: public and [SerializeField] fields only, hands on to Newtonsoft.Json.
    public static class JsonUtility
    {
        class FieldsResolver : DefaultContractResolver
        {
            protected override List<MemberInfo> GetSerializableMembers(Type objectType)
            {
                return Cloner.SerializedFields(objectType).Cast<MemberInfo>().ToList();
            }

            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                var property = base.CreateProperty(member, memberSerialization);
                property.Readable = property.Writable = true;
                return property;
            }

            protected override JsonObjectContract CreateObjectContract(Type objectType)
            {
                var contract = base.CreateObjectContract(objectType);
                if (objectType.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null)
                    contract.DefaultCreator = () => System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(objectType);
                contract.DefaultCreatorNonPublic = true;
                if (typeof(ISerializationCallbackReceiver).IsAssignableFrom(objectType))
                {
                    contract.OnSerializingCallbacks.Add((o, c) => ((ISerializationCallbackReceiver)o).OnBeforeSerialize());
                    contract.OnDeserializedCallbacks.Add((o, c) => ((ISerializationCallbackReceiver)o).OnAfterDeserialize());
                }
                return contract;
            }
        }

        static readonly JsonSerializerSettings s_Settings = new JsonSerializerSettings
        {
            ContractResolver = new FieldsResolver(),
            ObjectCreationHandling = ObjectCreationHandling.Replace,
        };

        public static T FromJson<T>(string json)
        {
            if (string.IsNullOrEmpty(json)) return default(T);
            return JsonConvert.DeserializeObject<T>(json, s_Settings);
        }

        public static string ToJson(object obj) { return JsonConvert.SerializeObject(obj, s_Settings); }
    }
}
