// Stand-in for the engine: Animator (keeps its parameters), legacy Animation and ParticleSystem (keeps play state and time); nothing is animated or drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> _bools = new Dictionary<string, bool>();
        public float speed { get; set; } = 1;
        public string state { get; private set; }
        public void Play(string stateName) => state = stateName;
        public void CrossFade(string stateName, float transitionDuration) => state = stateName;
        public void SetBool(string name, bool value) => _bools[name] = value;
        public bool GetBool(string name) => _bools.TryGetValue(name, out var b) && b;
        public void ResetTrigger(string name) => _bools[name] = false;
    }

    public class Animation : Behaviour
    {
        public string state { get; private set; }
        public bool Play(string animation) { state = animation; return true; }
    }

    public class ParticleSystem : Component
    {
        float _t, _start;
        bool _paused;
        public bool isPlaying { get; private set; }
        public float startLifetime { get; set; } = 5;
        // playing time in (scaled) seconds since Play, as the save of the game reads it
        public float time
        {
            get => isPlaying ? _t + Time.time - _start : _t;
            set { _t = value; _start = Time.time; }
        }
        public void Play()
        {
            if (isPlaying) return;
            if (!_paused) _t = 0;
            _start = Time.time; isPlaying = true; _paused = false;
        }
        public void Stop() { _t = time; isPlaying = false; _paused = false; }
        public void Clear() { }
        public void Simulate(float t) { _t = t; isPlaying = false; _paused = true; }
    }
}
