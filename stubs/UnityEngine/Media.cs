// Stands in for the Unity engine's sound, particles, animation and camera: they keep what is set and render nothing.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        internal AudioClip playing;
        public void Play() => playing = clip;
    }

    public class ParticleSystem : Component
    {
        internal bool emitting, playing;
        internal Color startColor;

        public EmissionModule emission => new EmissionModule { system = this };
        public MainModule main => new MainModule { system = this };
        public void Play() => playing = true;

        // The modules write through to their system.
        public struct EmissionModule
        {
            internal ParticleSystem system;
            public bool enabled { get => system.emitting; set => system.emitting = value; }
        }

        public struct MainModule
        {
            internal ParticleSystem system;
            public Color startColor { get => system.startColor; set => system.startColor = value; }
        }
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, object> values = new Dictionary<string, object>();
        public void SetInteger(string name, int value) => values[name] = value;
        public int GetInteger(string name) => values.TryGetValue(name, out var v) ? (int)v : 0;
        public void SetBool(string name, bool value) => values[name] = value;
        /// <summary>
        /// A trigger stays true here until it is overwritten, unlike Unity, which resets a trigger
        /// once a transition uses it.
        /// </summary>
        public void SetTrigger(string name) => values[name] = true;
    }

    public class Camera : Behaviour
    {
    }
}
