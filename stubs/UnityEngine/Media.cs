// Stand-in for the Unity engine: there is no animation or sound device, so these only remember what they are told.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        internal Dictionary<string, bool> values = new Dictionary<string, bool>();
        public void SetBool(string name, bool value) { values[name] = value; }
        public void SetTrigger(string name) { values[name] = true; }
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        /// <summary>
        /// Plays nothing; Unity's starts the clip.
        /// </summary>
        public void Play() { }
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { }
    }
}
