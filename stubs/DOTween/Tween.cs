// Stand-in for DOTween: tweens, tweeners and sequences, driven on the engine stand-in's frames
// by a hidden behaviour, as DOTween drives itself.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    /// <summary>
    /// These enums hold only some of DOTween's values: Ease has seven members, LoopType lacks
    /// Incremental, RotateMode lacks WorldAxisAdd, and ScrambleMode has only None and All.
    /// </summary>
    public enum Ease { Unset, Linear, OutQuad, InCubic, OutCubic, OutBack, OutBounce }
    public enum LoopType { Restart, Yoyo }
    public enum RotateMode { Fast, FastBeyond360, LocalAxisAdd }
    public enum ScrambleMode { None, All }

    public abstract class Tween
    {
        internal object m_Target;
        internal float m_Duration, m_Delay, m_DelayElapsed, m_Position;
        internal int m_Loops = 1;
        internal LoopType m_LoopType;
        internal Ease m_Ease = Ease.OutQuad;
        internal bool m_AutoKill = true, m_Unscaled, m_Killed, m_Playing = true, m_Backwards;
        internal bool m_StartedUp, m_StartNotified, m_PlayNotified;
        internal Sequence m_Parent;
        /// <summary>
        /// This stub has no OnKill or OnUpdate callback, unlike DOTween's tweens.
        /// </summary>
        internal TweenCallback m_OnStart, m_OnPlay, m_OnPause, m_OnStepComplete, m_OnComplete, m_OnRewind;

        static int s_Silent;

        internal float FullDuration { get { return m_Loops < 0 ? float.PositiveInfinity : m_Duration * m_Loops; } }

        internal static void Fire(TweenCallback callback)
        {
            if (callback != null && s_Silent == 0) callback();
        }

        internal abstract void Startup();
        internal abstract void Render(int loop, float local, bool forward);

        // Moves to a position (0 to the full duration), firing step and completion callbacks on the way.
        internal void Goto(float to)
        {
            bool first = !m_StartedUp;
            if (first) { m_StartedUp = true; Startup(); }
            float full = FullDuration;
            to = Math.Max(0f, Math.Min(to, full));
            float from = m_Position;
            m_Position = to;
            int loop = LoopOf(to);
            float local = m_Duration <= 0 ? m_Duration : to - loop * m_Duration;
            if (m_LoopType == LoopType.Yoyo && loop % 2 == 1) local = m_Duration - local;
            Render(loop, local, to >= from);
            if (to > from || first && full <= 0)
            {
                int steps = LoopsDone(to) - (first && full <= 0 ? 0 : LoopsDone(from));
                for (int i = 0; i < steps && !m_Killed; i++) Fire(m_OnStepComplete);
                if (to >= full && (from < full || first)) Fire(m_OnComplete);
            }
        }

        int LoopsDone(float position)
        {
            if (m_Duration <= 0) return position >= FullDuration ? Math.Max(1, m_Loops) : 0;
            int done = (int)Math.Floor(position / m_Duration + 1e-6);
            return m_Loops < 0 ? done : Math.Min(done, m_Loops);
        }

        int LoopOf(float position)
        {
            if (m_Duration <= 0) return Math.Max(0, m_Loops - 1);
            if (position >= FullDuration) return m_Loops - 1;
            return (int)Math.Floor(position / m_Duration);
        }

        internal void Update(float deltaTime)
        {
            if (m_Killed || !m_Playing) return;
            if (m_Target is UnityEngine.Object o && !o) { Kill(); return; }
            if (!m_Backwards && m_DelayElapsed < m_Delay)
            {
                m_DelayElapsed += deltaTime;
                if (m_DelayElapsed < m_Delay) return;
                deltaTime = m_DelayElapsed - m_Delay;
                m_DelayElapsed = m_Delay;
            }
            if (!m_StartNotified)
            {
                m_StartNotified = true;
                if (!m_StartedUp) { m_StartedUp = true; Startup(); }
                Fire(m_OnStart);
            }
            if (!m_PlayNotified) { m_PlayNotified = true; Fire(m_OnPlay); }
            Goto(m_Position + (m_Backwards ? -deltaTime : deltaTime));
            Settle();
        }

        // After a move: completion kills or pauses, reaching the start backwards rewinds.
        internal void Settle()
        {
            if (m_Killed) return;
            if (!m_Backwards && m_Position >= FullDuration)
            {
                if (m_AutoKill) Kill();
                else if (m_Playing) { m_Playing = false; Fire(m_OnPause); }
            }
            else if (m_Backwards && m_Position <= 0 && m_Playing)
            {
                m_Playing = false;
                Fire(m_OnRewind);
            }
        }

        internal virtual void RewindTo0()
        {
            if (m_StartedUp) Goto(0);
            m_Position = 0;
        }

        internal void DoPlay()
        {
            if (m_Killed || m_Playing) return;
            m_Playing = true;
            m_PlayNotified = false;
        }

        internal void DoPause()
        {
            if (m_Killed || !m_Playing) return;
            m_Playing = false;
            Fire(m_OnPause);
        }

        internal void DoRestart(bool includeDelay, float changeDelayTo)
        {
            if (m_Killed) return;
            if (changeDelayTo >= 0) m_Delay = changeDelayTo;
            m_DelayElapsed = includeDelay ? 0 : m_Delay;
            m_Backwards = false;
            RewindTo0();
            m_Playing = true;
            m_PlayNotified = false;
        }

        internal void DoRewind(bool includeDelay)
        {
            if (m_Killed) return;
            bool moved = m_Position > 0;
            RewindTo0();
            if (includeDelay) m_DelayElapsed = 0;
            m_Playing = false;
            if (moved) Fire(m_OnRewind);
        }

        internal void DoComplete(bool withCallbacks)
        {
            if (m_Killed || m_Loops < 0) return;
            if (!withCallbacks) s_Silent++;
            try
            {
                m_Backwards = false;
                m_DelayElapsed = m_Delay;
                Goto(FullDuration);
                if (m_AutoKill) Kill();
                else m_Playing = false;
            }
            finally { if (!withCallbacks) s_Silent--; }
        }

        internal void Kill()
        {
            m_Killed = true;
            m_Playing = false;
        }

        internal static float Evaluate(Ease ease, float t)
        {
            switch (ease)
            {
                case Ease.Linear: return t;
                case Ease.InCubic: return t * t * t;
                case Ease.OutCubic: { float u = t - 1; return u * u * u + 1; }
                case Ease.OutBack: { const float s = 1.70158f; float u = t - 1; return u * u * ((s + 1) * u + s) + 1; }
                case Ease.OutBounce:
                    if (t < 1 / 2.75f) return 7.5625f * t * t;
                    if (t < 2 / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
                    if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
                    t -= 2.625f / 2.75f; return 7.5625f * t * t + 0.984375f;
                default: return 1 - (1 - t) * (1 - t);
            }
        }
    }

    public class Tweener : Tween
    {
        internal Func<Action<float>> m_Setup;
        Action<float> m_Apply;

        internal override void Startup() { m_Apply = m_Setup(); }

        internal override void Render(int loop, float local, bool forward)
        {
            float t = m_Duration <= 0 ? 1f : Math.Max(0f, Math.Min(1f, local / m_Duration));
            m_Apply(Evaluate(m_Ease, t));
        }
    }

    public sealed class Sequence : Tween
    {
        class Entry
        {
            public float m_Time;
            public Tween m_Tween;
            public TweenCallback m_Callback;
            public float End { get { return m_Tween == null ? m_Time : m_Time + m_Tween.FullDuration; } }
        }

        readonly List<Entry> m_Entries = new List<Entry>();
        int m_RenderLoop = -1;
        float m_Local = -1;

        internal Sequence() { m_Ease = Ease.Linear; }

        internal override void Startup() { }

        internal void Add(float time, Tween tween, TweenCallback callback)
        {
            if (tween != null)
            {
                TweenManager.s_Tweens.Remove(tween);
                tween.m_Parent = this;
                if (tween.m_Loops < 0) tween.m_Loops = 1;
                time += tween.m_Delay;
            }
            var entry = new Entry { m_Time = time, m_Tween = tween, m_Callback = callback };
            m_Entries.Add(entry);
            m_Duration = Math.Max(m_Duration, entry.End);
        }

        internal override void Render(int loop, float local, bool forward)
        {
            if (loop != m_RenderLoop)
            {
                bool yoyoOdd = m_LoopType == LoopType.Yoyo && m_RenderLoop % 2 == 1;
                if (m_RenderLoop >= 0 && forward)
                {
                    Move(m_Local, yoyoOdd ? 0 : m_Duration);
                    m_Local = yoyoOdd ? 0 : m_Duration;
                }
                if (m_RenderLoop < 0 || forward && m_LoopType == LoopType.Restart)
                {
                    RewindChildren();
                    m_Local = -1;
                }
                m_RenderLoop = loop;
            }
            Move(m_Local, local);
            m_Local = local;
        }

        // Brings each child to where the sequence's time puts it, firing callbacks passed going forward.
        void Move(float from, float to)
        {
            if (to >= from)
            {
                foreach (var e in m_Entries.ToArray())
                {
                    if (m_Killed) return;
                    if (e.m_Tween == null) { if (from < e.m_Time && e.m_Time <= to) Fire(e.m_Callback); }
                    else if (to >= e.m_Time && (from < e.End || !e.m_Tween.m_StartedUp))
                        e.m_Tween.Goto(to - e.m_Time);
                }
            }
            else
            {
                for (int i = m_Entries.Count - 1; i >= 0; i--)
                {
                    var e = m_Entries[i];
                    if (e.m_Tween != null && e.m_Tween.m_StartedUp && from > e.m_Time && to < e.End)
                        e.m_Tween.Goto(to - e.m_Time);
                }
            }
        }

        void RewindChildren()
        {
            for (int i = m_Entries.Count - 1; i >= 0; i--)
                if (m_Entries[i].m_Tween != null && m_Entries[i].m_Tween.m_StartedUp) m_Entries[i].m_Tween.Goto(0);
        }

        internal override void RewindTo0()
        {
            if (m_StartedUp) RewindChildren();
            m_RenderLoop = -1;
            m_Local = -1;
            m_Position = 0;
        }

        public Sequence Append(Tween t) { Add(m_Duration, t, null); return this; }
        public Sequence Insert(float atPosition, Tween t) { Add(atPosition, t, null); return this; }
        public Sequence AppendCallback(TweenCallback callback) { Add(m_Duration, null, callback); return this; }
        public Sequence AppendInterval(float interval) { m_Duration += interval; return this; }
    }

    // The hidden behaviour that moves every tween each frame.
    internal class DOTweenComponent : MonoBehaviour
    {
        void Update()
        {
            foreach (var t in TweenManager.s_Tweens.ToArray())
                t.Update(t.m_Unscaled ? Time.unscaledDeltaTime : Time.deltaTime);
            TweenManager.s_Tweens.RemoveAll(t => t.m_Killed);
        }
    }

    internal static class TweenManager
    {
        internal static readonly List<Tween> s_Tweens = new List<Tween>();
        static DOTweenComponent s_Driver;

        internal static T Add<T>(T tween) where T : Tween
        {
            if (s_Driver == null)
            {
                s_Tweens.Clear();
                s_Driver = new GameObject("[DOTween]").AddComponent<DOTweenComponent>();
            }
            s_Tweens.Add(tween);
            return tween;
        }

        internal static int ForTarget(object target, Action<Tween> action)
        {
            int count = 0;
            foreach (var t in s_Tweens.ToArray())
            {
                if (t.m_Killed || !ReferenceEquals(t.m_Target, target)) continue;
                action(t);
                count++;
            }
            s_Tweens.RemoveAll(t => t.m_Killed);
            return count;
        }
    }

    public static class DOTween
    {
        public static Sequence Sequence() { return TweenManager.Add(new Sequence()); }
    }
}
