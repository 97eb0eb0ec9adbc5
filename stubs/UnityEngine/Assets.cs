// Stand-in for the Unity engine: asset bundles (a bundle is a folder), assets, sound, animation,
// particles, and AndroidJavaClass for the phone's Java side (the ad SDK and UnityTool).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    // Art is not in the repository: a sprite, texture or clip asked for by name is a blank one with that name.
    public class Sprite : Object { }
    public class Texture : Object { }
    public class AudioClip : Object { }
    public class AnimationClip : Object
    {
        public float length = 1f;
    }

    public class AsyncOperation : YieldInstruction
    {
        internal int m_DoneFrame = Time.frameCount + 1;
        /// <summary>
        /// The operation counts as done one frame after it is made, whatever is being loaded. In
        /// Unity, completion follows the real load.
        /// </summary>
        public bool isDone { get { return Time.frameCount >= m_DoneFrame; } }
    }

    public class AssetBundleCreateRequest : AsyncOperation
    {
        internal AssetBundle m_Bundle;
        /// <summary>
        /// This gives null until isDone in this stub. Unity instead finishes the load at once when
        /// this is read early.
        /// </summary>
        public AssetBundle assetBundle { get { return isDone ? m_Bundle : null; } }
    }

    public class AssetBundleRequest : AsyncOperation
    {
        internal Object m_Asset;
        /// <summary>
        /// This gives null until isDone here, where Unity would finish the load on the spot.
        /// </summary>
        public Object asset { get { return isDone ? m_Asset : null; } }
    }

    public class AssetBundle : Object
    {
        string m_Folder;
        readonly Dictionary<(Type, string), Object> m_Assets = new Dictionary<(Type, string), Object>();

        // Loaded on the next frame, as an asynchronous load would be.
        public static AssetBundleCreateRequest LoadFromFileAsync(string path)
        {
            var bundle = new AssetBundle { m_Folder = path, name = Path.GetFileName(path) };
            return new AssetBundleCreateRequest { m_Bundle = bundle };
        }

        public T LoadAsset<T>(string name) where T : Object { return (T)LoadAsset(name, typeof(T)); }

        public Object LoadAsset(string name, Type type)
        {
            if (m_Assets.TryGetValue((type, name), out var asset)) return asset;
            if (type == typeof(TextAsset))
            {
                var file = Directory.Exists(m_Folder)
                    ? Directory.GetFiles(m_Folder).FirstOrDefault(f => Path.GetFileNameWithoutExtension(f) == name || Path.GetFileName(f) == name)
                    : null;
                if (file == null)
                {
                    Debug.LogError("AssetBundle " + this.name + " has no asset " + name);
                    return null;
                }
                asset = new TextAsset { name = name, text = File.ReadAllText(file) };
            }
            else if (type == typeof(GameObject))
                asset = Prefabs.Make(name);
            else
            {
                // Any other type gives a new blank object with the name asked for. Unity gives
                // null for an asset the bundle does not hold.
                asset = (Object)Activator.CreateInstance(type, true);
                asset.name = name;
            }
            m_Assets[(type, name)] = asset;
            return asset;
        }

        public AssetBundleRequest LoadAssetAsync<T>(string name) where T : Object
        {
            return new AssetBundleRequest { m_Asset = LoadAsset(name, typeof(T)) };
        }
    }

    public class AudioListener : Behaviour { }

    // Plays nothing aloud; keeps what it played.
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float volume = 1f;
        public float pitch = 1f;
        public bool playOnAwake = true;
        double m_PlayedAt = -1;

        public readonly List<AudioClip> m_Played = new List<AudioClip>();

        /// <summary>
        /// The source counts as playing for one second after Play unless it loops, whatever the
        /// clip's length. Unity follows the clip itself.
        /// </summary>
        public bool isPlaying { get { return m_PlayedAt >= 0 && clip != null && (loop || Time.s_Real - m_PlayedAt < 1.0); } }

        public void Play()
        {
            m_PlayedAt = Time.s_Real;
            if (clip != null) m_Played.Add(clip);
        }

        public void Stop() { m_PlayedAt = -1; }

        public void PlayOneShot(AudioClip clip, float volumeScale = 1f) { m_Played.Add(clip); }
    }

    public class AnimationState
    {
        internal double m_StartedAt = -1;
        internal float m_StartTime;
        float m_Speed = 1f;
        public AnimationClip clip;
        public string name;

        // Where the clip stands, following the clock while it plays.
        public float normalizedTime
        {
            get
            {
                if (m_StartedAt < 0) return m_StartTime;
                var t = m_StartTime + (float)(Time.s_Time - m_StartedAt) * m_Speed / Math.Max(1e-4f, clip.length);
                return Mathf.Clamp01(t);
            }
            set { m_StartTime = value; if (m_StartedAt >= 0) m_StartedAt = Time.s_Time; }
        }

        public float speed
        {
            get { return m_Speed; }
            set { var now = normalizedTime; m_Speed = value; m_StartTime = now; if (m_StartedAt >= 0) m_StartedAt = Time.s_Time; }
        }

        internal bool isPlaying
        {
            get
            {
                if (m_StartedAt < 0) return false;
                var t = normalizedTime;
                return m_Speed > 0 ? t < 1f : m_Speed < 0 && t > 0f;
            }
        }
    }

    public class Animation : Behaviour
    {
        public AnimationClip clip;
        readonly Dictionary<string, AnimationState> m_States = new Dictionary<string, AnimationState>();

        public AnimationState this[string name]
        {
            get
            {
                if (!m_States.TryGetValue(name, out var state))
                {
                    // Only the Animation's own clip gets a state here. Any other name gives null,
                    // even for clips Unity would hold.
                    var stateClip = clip != null && clip.name == name ? clip : null;
                    if (stateClip == null) return null;
                    m_States[name] = state = new AnimationState { clip = stateClip, name = name };
                }
                return state;
            }
        }

        public bool isPlaying { get { return m_States.Values.Any(s => s.isPlaying); } }

        public bool Play()
        {
            if (clip == null) return false;
            var state = this[clip.name];
            if (!state.isPlaying)
                state.m_StartTime = state.speed < 0 ? (state.m_StartTime > 0 ? state.m_StartTime : 1f) : (state.m_StartTime < 1f ? state.m_StartTime : 0f);
            state.m_StartedAt = Time.s_Time;
            return true;
        }
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; } = true;
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }

    public class Canvas : Behaviour { }

    // The phone's Java side: each call is logged; the ad SDK answers through UnitySendMessage.
    public class AndroidJavaClass : IDisposable
    {
        readonly string m_ClassName;
        bool m_Disposed;

        public AndroidJavaClass(string className) { m_ClassName = className; }

        public void CallStatic(string methodName, params object[] args)
        {
            if (m_Disposed) throw new ObjectDisposedException(m_ClassName);
            // Nothing reaches Java: the call is only logged. showReward and onExit are answered at
            // once through UnitySendMessage.
            Debug.Log("AndroidJavaClass " + m_ClassName + "." + methodName + "(" + string.Join(", ", args ?? new object[0]) + ")");
            switch (methodName)
            {
                case "showReward":
                    UnitySendMessage("GarbeNixManager", "RewardCallBack", "1");
                    break;
                case "onExit":
                    UnitySendMessage("GarbeNixManager", "QuitCallBack", "");
                    break;
            }
        }

        static void UnitySendMessage(string objectName, string methodName, string message)
        {
            var go = GameObject.Find(objectName);
            if (go == null)
                Debug.LogError("UnitySendMessage: no GameObject " + objectName);
            else
                go.SendMessage(methodName, message, SendMessageOptions.DontRequireReceiver);
        }

        // Lets go of the Java class: no call may follow.
        public void Dispose() { m_Disposed = true; }
    }
}
