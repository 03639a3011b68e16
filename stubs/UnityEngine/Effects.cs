// Stand-in for the Unity engine (ParticleSystem, Animation, AudioSource, AudioClip): they hold their state; no particles or sound.
using System.Collections;

namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }

        // the module data (Unity keeps it in the system; the modules below write through)
        public float startSpeed = 5f;
        public MinMaxCurve startLifetimeData = new MinMaxCurve(5f);
        public MinMaxGradient startColorData = new MinMaxGradient(Color.white);
        public MinMaxCurve rateOverTimeData = new MinMaxCurve(10f);
        public Burst[] bursts = new Burst[0];

        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
        /// <summary>
        /// There is nothing to remove here, as this stub emits no particles; in Unity, Clear
        /// removes every live particle.
        /// </summary>
        public void Clear() { }
        // Simulate fast-forwards and leaves the system paused.
        public void Simulate(float t, bool withChildren = true, bool restart = true) { isPlaying = false; }

        public MainModule main => new MainModule(this);
        public EmissionModule emission => new EmissionModule(this);

        public struct MainModule
        {
            readonly ParticleSystem ps;
            internal MainModule(ParticleSystem ps) { this.ps = ps; }
            public MinMaxCurve startLifetime { get => ps.startLifetimeData; set => ps.startLifetimeData = value; }
            public MinMaxGradient startColor { get => ps.startColorData; set => ps.startColorData = value; }
        }

        public struct EmissionModule
        {
            readonly ParticleSystem ps;
            internal EmissionModule(ParticleSystem ps) { this.ps = ps; }
            public MinMaxCurve rateOverTime { get => ps.rateOverTimeData; set => ps.rateOverTimeData = value; }
            public void SetBursts(Burst[] bursts) { ps.bursts = (Burst[])bursts.Clone(); }
        }

        /// <summary>
        /// This holds only a constant, unlike Unity's MinMaxCurve, which also has modes, curves and
        /// a two-constant range.
        /// </summary>
        public struct MinMaxCurve
        {
            public float constant;
            public MinMaxCurve(float constant) { this.constant = constant; }
            public static implicit operator MinMaxCurve(float constant) => new MinMaxCurve(constant);
        }

        public struct MinMaxGradient
        {
            public Color color;
            public MinMaxGradient(Color color) { this.color = color; }
            public static implicit operator MinMaxGradient(Color color) => new MinMaxGradient(color);
        }

        public struct Burst
        {
            public float time;
                public short minCount, maxCount;
            public int cycleCount;
            public float repeatInterval;
            public Burst(float time, short minCount, short maxCount, int cycleCount, float repeatInterval)
            {
                this.time = time; this.minCount = minCount; this.maxCount = maxCount;
                this.cycleCount = cycleCount; this.repeatInterval = repeatInterval;
            }
        }
    }

    public class Animation : Behaviour, IEnumerable
    {
        /// <summary>
        /// This enumerates nothing, as this stub keeps no clips, unlike Unity's Animation, which
        /// enumerates an AnimationState for each clip it holds.
        /// </summary>
        public IEnumerator GetEnumerator() { yield break; }
    }

    public class AudioClip : Object
    {
        public float length { get; private set; }
        public int samples { get; private set; }
        public int channels { get; private set; }
        public int frequency { get; private set; }
        AudioClip() { }
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, samples = lengthSamples, channels = channels, frequency = frequency, length = (float)lengthSamples / frequency };
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public float pitch = 1f;
        public bool loop;
        bool playing;
        float startedAt;

        // A clip that doesn't loop ends after its length (real time, as sound ignores timeScale).
        public bool isPlaying =>
            playing && (loop || clip == null || Time.realtimeSinceStartup - startedAt < clip.length / Mathf.Abs(pitch));

        public void Play() { PlayDelayed(0f); }
        // counts as playing from the call on
        public void PlayDelayed(float delay) { playing = true; startedAt = Time.realtimeSinceStartup + delay; }
        public void Stop() { playing = false; }
    }
}
