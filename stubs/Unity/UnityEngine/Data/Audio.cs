// Stand-in for the engine: AudioSource and AudioClip as data; nothing is heard. A clip with a length stops playing after that much (scaled) time.
using System;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length { get; set; }
    }

    public class AudioSource : Behaviour
    {
        bool _playing; float _start;
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1;
        public bool mute { get; set; }
        public bool loop { get; set; }
        public bool isPlaying => _playing && (loop || clip == null || clip.length <= 0 || Time.time - _start < clip.length);
        public void Play() { _playing = true; _start = Time.time; }
        public void Stop() => _playing = false;
        public void PlayOneShot(AudioClip clip) { }
    }
}
