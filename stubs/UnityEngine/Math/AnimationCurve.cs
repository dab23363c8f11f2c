// Stand-in for Unity's maths types (AnimationCurve, Keyframe, WrapMode).
// Part of the UnityEngine stand-in assembly written for this project; not Unity's code.
// Segments are cubic Hermite between keys (outTangent of the left key, inTangent of the right key);
// an infinite tangent makes the segment stepped. Weighted tangents are not modelled.
using System;

namespace UnityEngine
{
    public enum WrapMode
    {
        Once = 1,
        Loop = 2,
        PingPong = 4,
        Default = 0,
        ClampForever = 8,
        Clamp = 1,
    }

    [Serializable]
    public struct Keyframe
    {
        public float time;
        public float value;
        public float inTangent;
        public float outTangent;

        public Keyframe(float time, float value) { this.time = time; this.value = value; inTangent = 0f; outTangent = 0f; }

        public Keyframe(float time, float value, float inTangent, float outTangent)
        {
            this.time = time; this.value = value; this.inTangent = inTangent; this.outTangent = outTangent;
        }
    }

    [Serializable]
    public class AnimationCurve
    {
        private Keyframe[] m_Keys;

        public AnimationCurve() { m_Keys = new Keyframe[0]; }
        public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }

        public WrapMode preWrapMode { get; set; } = WrapMode.ClampForever;
        public WrapMode postWrapMode { get; set; } = WrapMode.ClampForever;

        public Keyframe[] keys
        {
            get { return (Keyframe[])m_Keys.Clone(); }
            set
            {
                m_Keys = value == null ? new Keyframe[0] : (Keyframe[])value.Clone();
                Array.Sort(m_Keys, (p, q) => p.time.CompareTo(q.time));
            }
        }

        public int length { get { return m_Keys.Length; } }
        public Keyframe this[int index] { get { return m_Keys[index]; } }

        public float Evaluate(float time)
        {
            int n = m_Keys.Length;
            if (n == 0) return 0f;
            if (n == 1) return m_Keys[0].value;

            float begin = m_Keys[0].time, end = m_Keys[n - 1].time, span = end - begin;
            if (time < begin) time = Wrap(preWrapMode, time, begin, span);
            else if (time > end) time = Wrap(postWrapMode, time, begin, span);
            if (time <= begin) return m_Keys[0].value;
            if (time >= end) return m_Keys[n - 1].value;

            int i = 0;
            while (i < n - 2 && time >= m_Keys[i + 1].time) i++;
            Keyframe lhs = m_Keys[i], rhs = m_Keys[i + 1];
            float dt = rhs.time - lhs.time;
            if (dt <= 0f) return rhs.value;
            if (float.IsInfinity(lhs.outTangent) || float.IsInfinity(rhs.inTangent)) return lhs.value;

            float t = (time - lhs.time) / dt;
            float m0 = lhs.outTangent * dt, m1 = rhs.inTangent * dt;
            float t2 = t * t, t3 = t2 * t;
            float a = 2f * t3 - 3f * t2 + 1f;
            float b = t3 - 2f * t2 + t;
            float c = t3 - t2;
            float d = -2f * t3 + 3f * t2;
            return a * lhs.value + b * m0 + c * m1 + d * rhs.value;
        }

        private static float Wrap(WrapMode mode, float time, float begin, float span)
        {
            if (span <= 0f) return begin;
            if (mode == WrapMode.Loop) return begin + Mathf.Repeat(time - begin, span);
            if (mode == WrapMode.PingPong) return begin + Mathf.PingPong(time - begin, span);
            return time; // Clamp / ClampForever / Once / Default: clamped by the caller.
        }
    }
}
