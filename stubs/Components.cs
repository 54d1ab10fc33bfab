// Stand-in for the Unity engine's sound, animation, physics and UI components and its scene
// loading. Nothing is played, animated, simulated or drawn: they hold the state the scripts set.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioClip : Object
    {
    }

    public class AudioSource : Component
    {
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
        public void Pause() => isPlaying = false;
        public void PlayOneShot(AudioClip clip) { }
    }

    /// <summary>Holds the parameters; a trigger reads as a bool that stays set.</summary>
    public class Animator : Component
    {
        readonly Dictionary<string, bool> parameters = new Dictionary<string, bool>();
        public void SetBool(string name, bool value) => parameters[name] = value;
        public bool GetBool(string name) => parameters.TryGetValue(name, out bool v) && v;
        public void SetTrigger(string name) => parameters[name] = true;
    }

    public enum ForceMode
    {
        Impulse
    }

    /// <summary>A body of mass 1: an impulse changes its velocity, and nothing moves it.</summary>
    public class Rigidbody : Component
    {
        public Vector3 velocity;

        public void AddForce(Vector3 force, ForceMode mode)
        {
            velocity = velocity + force;
        }
    }

    public class Collider : Component
    {
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text;
    }

    public class Image : Component
    {
        public float fillAmount;
    }

    public class Button : Component
    {
        public bool interactable = true;
        public Action onClick;
    }
}

namespace UnityEngine.SceneManagement
{
    /// <summary>The load happens at the end of the frame; the host builds the scene.</summary>
    public static class SceneManager
    {
        public static void LoadScene(int buildIndex) => Engine.pending = Engine.buildList[buildIndex];
        public static void LoadScene(string name) => Engine.pending = name;
    }
}
