// Stand-in for the Unity engine's audio (UnityEngine.AudioSource, UnityEngine.Audio.AudioMixer): a source keeps
// its clip, volume and flags and plays nothing. Its clips are silent, so a source is never playing: isPlaying
// is false at once, and whatever waits for a sound to end goes on.
using System.Collections.Generic;
using UnityEngine.Audio;

namespace UnityEngine
{
    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool loop { get; set; }
        public int priority { get; set; } = 128;
        public AudioMixerGroup outputAudioMixerGroup { get; set; }
        public bool isPlaying { get { return false; } }

        public void Play() { }
        public void Stop() { }
        public void Pause() { }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixerGroup : Object { }

    /// <summary>Keeps its exposed parameters; its groups are the ones asked for by path (made on first asking).</summary>
    public class AudioMixer : Object
    {
        private readonly Dictionary<string, float> parameters = new Dictionary<string, float>();
        private readonly Dictionary<string, AudioMixerGroup> groups = new Dictionary<string, AudioMixerGroup>();

        public AudioMixerGroup[] FindMatchingGroups(string subPath)
        {
            if (!groups.TryGetValue(subPath, out AudioMixerGroup g))
                groups[subPath] = g = new AudioMixerGroup { name = subPath };
            return new[] { g };
        }

        public bool SetFloat(string name, float value) { parameters[name] = value; return true; }
    }
}
