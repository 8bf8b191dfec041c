// Stand-in for UnityEngine's AudioSource and UnityEngine.Audio's AudioMixer: they keep the playing
// state and mixer values; no sound. Sources have no sound data, so a non-looping source ends as
// soon as it starts (after its delay); a looping one plays until Stop.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        public bool loop;
        bool playing, paused;
        float startTime;

        public bool isPlaying
        {
            get { return playing && !paused && (loop || Time.realtimeSinceStartup < startTime); }
        }

        public void Play() { PlayDelayed(0f); }
        public void PlayDelayed(float delay) { playing = true; paused = false; startTime = Time.realtimeSinceStartup + delay; }
        public void Stop() { playing = false; paused = false; }
        public void Pause() { paused = true; }
        public void UnPause() { paused = false; }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        readonly Dictionary<string, float> values = new Dictionary<string, float>();

        public bool SetFloat(string name, float value) { values[name] = value; return true; }
        public bool GetFloat(string name, out float value) { return values.TryGetValue(name, out value); }
    }
}
