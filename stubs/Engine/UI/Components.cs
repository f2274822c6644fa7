// Stand-in for Unity's AudioSource, ParticleSystem, Renderer and LineRenderer: they keep their state; nothing is heard or drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class AudioSource : Behaviour
    {
        float m_Volume = 1f;
        bool m_Playing;

        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public bool mute { get; set; }
        public float volume { get => m_Volume; set => m_Volume = Mathf.Clamp01(value); }
        /// <summary>True from Play until Stop (no audio runs here, so a clip never ends by itself).</summary>
        public bool isPlaying => m_Playing && clip is object;

        public void Play() => m_Playing = true;
        public void Stop() => m_Playing = false;

        /// <summary>Clips played with PlayClipAtPoint, counted, and the last one (stand-in record).</summary>
        public static int clipsPlayedAtPoint { get; private set; }
        public static AudioClip lastClipPlayedAtPoint { get; private set; }

        public static void PlayClipAtPoint(AudioClip clip, Vector3 position) => PlayClipAtPoint(clip, position, 1f);
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume)
        {
            if (clip is null) return;
            clipsPlayedAtPoint++;
            lastClipPlayedAtPoint = clip;
        }
    }

    public sealed class ParticleSystem : Component
    {
        bool m_Playing;
        public bool isPlaying => m_Playing;
        public void Play() => Play(true);
        public void Play(bool withChildren) { m_Playing = true; if (withChildren) foreach (ParticleSystem p in Children()) p.m_Playing = true; }
        public void Stop() => Stop(true);
        public void Stop(bool withChildren) { m_Playing = false; if (withChildren) foreach (ParticleSystem p in Children()) p.m_Playing = false; }
        ParticleSystem[] Children() => gameObject.GetComponentsInChildren<ParticleSystem>(true);
    }

    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
        public int sortingOrder { get; set; }
    }

    /// <summary>Keeps its points: positionCount of them, set one by one or all at once.</summary>
    public sealed class LineRenderer : Renderer
    {
        List<Vector3> m_Positions = new List<Vector3>();

        public int positionCount
        {
            get => m_Positions.Count;
            set
            {
                int n = Mathf.Max(0, value);
                if (n < m_Positions.Count) m_Positions.RemoveRange(n, m_Positions.Count - n);
                while (m_Positions.Count < n) m_Positions.Add(Vector3.zero);
            }
        }

        /// <summary>Old name of positionCount.</summary>
        public void SetVertexCount(int count) => positionCount = count;

        public void SetPosition(int index, Vector3 position)
        {
            if (index < 0 || index >= m_Positions.Count) throw new UnityException("LineRenderer.SetPosition index out of bounds!");
            m_Positions[index] = position;
        }

        public Vector3 GetPosition(int index)
        {
            if (index < 0 || index >= m_Positions.Count) throw new UnityException("LineRenderer.GetPosition index out of bounds!");
            return m_Positions[index];
        }

        /// <summary>Sets the first positionCount points from the array (fewer if it is shorter).</summary>
        public void SetPositions(Vector3[] positions)
        {
            if (positions is null) return;
            int n = Mathf.Min(positions.Length, m_Positions.Count);
            for (int i = 0; i < n; i++) m_Positions[i] = positions[i];
        }
    }
}
