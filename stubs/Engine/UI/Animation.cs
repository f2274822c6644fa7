// Stand-in for Unity's legacy Animation (Animation, AnimationState, AnimationClip) and AnimationCurve/Keyframe.
// No poses are sampled; a playing state's time runs on the frame clock and it stops at its clip's end.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>An animation clip; clips that the stand-in doesn't have are placeholders lasting one second.</summary>
    public class AnimationClip : Object
    {
        public AnimationClip() { }
        internal AnimationClip(string name) { this.name = name; }
        /// <summary>Seconds (a view may give a clip its length).</summary>
        public float length { get; set; } = 1f;
        /// <summary>The clip's curves that turn objects on and off (Unity's m_IsActive curves), as a view gives them.</summary>
        public ActiveCurve[] activeCurves;
    }

    /// <summary>One m_IsActive curve: the object at path below the animated one is active while the curve is above 0.5.</summary>
    public class ActiveCurve
    {
        public string path;
        public AnimationCurve curve;
    }

    public sealed class AnimationState
    {
        internal bool playing;
        internal AnimationState(AnimationClip clip, string name) { this.clip = clip; this.name = name; }

        public AnimationClip clip { get; }
        public string name { get; set; }
        public float time { get; set; }
        public float speed { get; set; } = 1f;
        public float length => clip.length;
        public float normalizedTime { get => length > 0f ? time / length : 0f; set => time = value * length; }
        public bool enabled { get => playing; set => playing = value; }
    }

    public sealed class Animation : Behaviour
    {
        AnimationClip m_Clip;
        readonly Dictionary<string, AnimationState> m_States = new Dictionary<string, AnimationState>();

        /// <summary>The default clip (a placeholder named after the object when the view gives none).</summary>
        public AnimationClip clip
        {
            get { if (m_Clip is null) m_Clip = new AnimationClip(gameObject is object ? gameObject.name : "Animation"); return m_Clip; }
            set => m_Clip = value;
        }

        /// <summary>The state of the named clip (an unknown name gets a one-second placeholder clip).</summary>
        public AnimationState this[string name]
        {
            get
            {
                if (name == null) return null;
                if (!m_States.TryGetValue(name, out AnimationState s))
                    m_States[name] = s = new AnimationState(m_Clip is object && m_Clip.name == name ? m_Clip : new AnimationClip(name), name);
                return s;
            }
        }

        public void AddClip(AnimationClip clip, string newName)
        {
            m_States[newName] = new AnimationState(clip, newName);
        }

        public bool Play() => Play(clip.name);

        /// <summary>Plays the named clip from its state's current time and stops the others.</summary>
        public bool Play(string animation)
        {
            AnimationState s = this[animation];
            if (s is null) return false;
            foreach (AnimationState o in m_States.Values)
                if (!ReferenceEquals(o, s) && o.playing) { o.playing = false; o.time = 0f; }
            s.playing = true;
            return true;
        }

        /// <summary>Stops all clips and rewinds them.</summary>
        public void Stop() { foreach (AnimationState s in m_States.Values) { s.playing = false; s.time = 0f; } }
        public void Stop(string name) { if (m_States.TryGetValue(name ?? "", out AnimationState s)) { s.playing = false; s.time = 0f; } }
        /// <summary>Applies the current pose (nothing to apply here).</summary>
        public void Sample() { }

        public bool isPlaying { get { foreach (AnimationState s in m_States.Values) if (s.playing) return true; return false; } }
        public bool IsPlaying(string name) => m_States.TryGetValue(name ?? "", out AnimationState s) && s.playing;

        void Update()
        {
            float dt = Time.deltaTime;
            foreach (AnimationState s in m_States.Values)
            {
                if (!s.playing) continue;
                s.time += s.speed * dt;
                bool end = (s.speed >= 0f && s.time >= s.length) || (s.speed < 0f && s.time <= 0f);
                if (s.clip.activeCurves != null)
                    foreach (ActiveCurve c in s.clip.activeCurves)
                        transform.Find(c.path).gameObject.SetActive(c.curve.Evaluate(Mathf.Clamp(s.time, 0f, s.length)) > 0.5f);
                if (end)
                {
                    s.playing = false;
                    s.time = 0f;
                }
            }
        }
    }

    public struct Keyframe
    {
        public float time, value, inTangent, outTangent;
        public Keyframe(float time, float value) { this.time = time; this.value = value; inTangent = outTangent = 0f; }
        public Keyframe(float time, float value, float inTangent, float outTangent) { this.time = time; this.value = value; this.inTangent = inTangent; this.outTangent = outTangent; }
    }

    /// <summary>A curve through its keys, evaluated by linear interpolation and held flat outside them.</summary>
    public class AnimationCurve
    {
        Keyframe[] m_Keys;

        public AnimationCurve() { m_Keys = new Keyframe[0]; }
        public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }

        public Keyframe[] keys
        {
            get => (Keyframe[])m_Keys.Clone();
            set { m_Keys = value is null ? new Keyframe[0] : (Keyframe[])value.Clone(); System.Array.Sort(m_Keys, (a, b) => a.time.CompareTo(b.time)); }
        }

        public int length => m_Keys.Length;

        public int AddKey(float time, float value)
        {
            var list = new List<Keyframe>(m_Keys) { new Keyframe(time, value) };
            keys = list.ToArray();
            return System.Array.FindIndex(m_Keys, k => k.time == time);
        }

        public float Evaluate(float time)
        {
            Keyframe[] k = m_Keys;
            if (k.Length == 0) return 0f;
            if (time <= k[0].time) return k[0].value;
            if (time >= k[k.Length - 1].time) return k[k.Length - 1].value;
            int i = 1;
            while (k[i].time < time) i++;
            Keyframe a = k[i - 1], b = k[i];
            float span = b.time - a.time;
            return span <= 0f ? b.value : a.value + (b.value - a.value) * (time - a.time) / span;
        }
    }
}
