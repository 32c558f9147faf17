// A plain stand-in for the Unity engine, not a rebuild of it: animation, particles, sound, lights and
// sprites. It is the player's screen and speaker: what plays is printed as one line.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AnimationClip : Object
    {
        public float frameRate = 60;
        public float length;
    }

    public class RuntimeAnimatorController : Object
    {
        public AnimationClip[] animationClips = new AnimationClip[0];
    }

    /// <summary>Keeps its parameters and the state last played, with its normalised time, for the host to show.</summary>
    public class Animator : Behaviour
    {
        public RuntimeAnimatorController runtimeAnimatorController;
        public string playedState { get; private set; }
        public float playedTime { get; private set; }
        private readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        private readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();

        public void SetFloat(string name, float value) => floats[name] = value;
        public float GetFloat(string name) => floats.GetValueOrDefault(name);
        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.GetValueOrDefault(name);

        /// <summary>
        /// The default normalised time is 0 here; in Unity it is negative infinity, which keeps the
        /// state's current time.
        /// </summary>
        public void Play(string stateName, int layer = -1, float normalizedTime = 0)
        {
            playedState = stateName;
            playedTime = normalizedTime;
        }
    }

    public class ParticleSystem : Component
    {
        public void Play()
        {
            Console.WriteLine("[particles] " + name);
        }
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        private float sourceVolume = 1;
        public AudioClip clip;
        public float volume { get => sourceVolume; set => sourceVolume = Mathf.Clamp(value, 0, 1); }
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
            Console.WriteLine("[sound] " + name + " plays " + clip?.name);
        }

        public void PlayOneShot(AudioClip clip)
        {
            Console.WriteLine("[sound] " + name + " plays " + clip?.name + " once");
        }
    }

    public class AudioListener : Behaviour
    {
        public static float volume = 1;
    }

    public enum LightRenderMode
    {
        Auto,
        ForcePixel,
        ForceVertex
    }

    public class Light : Behaviour
    {
        public LightRenderMode renderMode;
    }

    public class Material : Object
    {
        public Color color = new Color(1, 1, 1, 1);
    }

    public class Renderer : Component
    {
        public Material material = new Material();
    }

    public class SpriteRenderer : Renderer
    {
    }
}
