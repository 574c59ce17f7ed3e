// Stand-in for the Unity engine's assets and media components: Resources, Sprite, AudioClip, AudioSource, Animator, Canvas and Camera. Art is blank and nothing sounds.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Load gives a blank placeholder asset named after the last path segment, the same one each
    /// time for a path (no GameObjects or components come from here).
    /// </summary>
    public static class Resources
    {
        private static readonly Dictionary<string, Object> s_Loaded = new Dictionary<string, Object>();

        public static T Load<T>(string path) where T : Object
        {
            if (typeof(Component).IsAssignableFrom(typeof(T)) || typeof(T) == typeof(GameObject))
            {
                return null;
            }
            string key = typeof(T).FullName + ":" + path;
            if (!s_Loaded.TryGetValue(key, out Object asset) || asset == null)
            {
                asset = (Object)Activator.CreateInstance(typeof(T), true);
                asset.name = path.Substring(path.LastIndexOf('/') + 1);
                s_Loaded[key] = asset;
            }
            return (T)asset;
        }

        internal static void Clear() => s_Loaded.Clear();
    }

    /// <summary>
    /// A blank image with a name.
    /// </summary>
    public sealed class Sprite : Object
    {
        private Sprite()
        {
        }

        /// <summary>
        /// Stand-in only: a named blank sprite.
        /// </summary>
        public Sprite(string name)
        {
            this.name = name;
        }
    }

    /// <summary>
    /// A silent clip with a name and a length in seconds (one second when it comes from Resources).
    /// </summary>
    public sealed class AudioClip : Object
    {
        private AudioClip() : this(null, 1f)
        {
        }

        /// <summary>
        /// Stand-in only: a named silent clip of the given length.
        /// </summary>
        public AudioClip(string name, float length)
        {
            this.name = name;
            this.length = length;
        }

        public float length { get; private set; }
    }

    /// <summary>
    /// Plays nothing. isPlaying is true from Play until Stop or until the clip's length has passed
    /// (unscaled time).
    /// </summary>
    public class AudioSource : Behaviour
    {
        [NonSerialized] private bool m_Playing;
        [NonSerialized] private float m_Started;

        public AudioClip clip { get; set; }

        public bool isPlaying => m_Playing && clip != null && Time.realtimeSinceStartup - m_Started < clip.length;

        public void Play()
        {
            m_Playing = true;
            m_Started = Time.realtimeSinceStartup;
        }

        public void Stop() => m_Playing = false;

        public void PlayOneShot(AudioClip clip)
        {
        }

        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
        }
    }

    /// <summary>
    /// Runs no animation; it records the triggers set.
    /// </summary>
    public class Animator : Behaviour
    {
        /// <summary>
        /// Stand-in only: every trigger set, oldest first.
        /// </summary>
        public readonly List<string> Triggers = new List<string>();

        public void SetTrigger(string name) => Triggers.Add(name);
    }

    /// <summary>
    /// A UI root; disabling it hides it (nothing is drawn either way).
    /// </summary>
    public class Canvas : Behaviour
    {
    }

    public class Camera : Behaviour
    {
    }
}
