// Stand-in for Unity's audio (AudioSource, AudioMixer, AudioMixerGroup): plain state (the clips played), no sound.
using System.Collections.Generic;
using UnityEngine.Audio;

namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool loop;
        public bool playOnAwake = true;
        public AudioMixerGroup outputAudioMixerGroup;
        public bool isPlaying;
        /// <summary>The clip last played over it, kept for the host to show.</summary>
        public AudioClip lastOneShot;

        public void Play()
        {
            isPlaying = clip != null;
        }

        public void Stop()
        {
            isPlaying = false;
        }

        /// <summary>Plays over whatever plays; only the clip is kept.</summary>
        public void PlayOneShot(AudioClip clip, float volumeScale = 1f)
        {
            lastOneShot = clip;
        }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixerGroup : Object
    {
    }

    /// <summary>Keeps the exposed parameters set on it.</summary>
    public class AudioMixer : Object
    {
        Dictionary<string, float> values;

        public bool SetFloat(string name, float value)
        {
            (values ??= new Dictionary<string, float>())[name] = value;
            return true;
        }

        public bool GetFloat(string name, out float value)
        {
            value = 0f;
            return values != null && values.TryGetValue(name, out value);
        }
    }
}
