// Stands in for the Unity engine: sound. A clip that plays is printed, in place of a speaker.
using System;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public AudioClip(string name)
        {
            this.name = name;
        }
    }

    public class AudioSource : Component
    {
        public AudioClip clip;

        public void Play()
        {
            PlayOneShot(clip);
        }

        public void PlayOneShot(AudioClip clip)
        {
            Console.WriteLine("sound " + clip.name);
        }

        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            PlayOneShot(clip);
        }
    }
}
