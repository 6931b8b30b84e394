// Stands in for the Unity engine, which is not rebuilt: sprites, animation parameters and sound.
// Nothing is drawn; the audio device's stand-in prints one line per sound played.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
    // A blank placeholder with a name and a size in units.
    public class Sprite : Object
    {
        internal readonly Vector2 size;

        public Sprite(string name, Vector2 size)
        {
            this.name = name;
            this.size = size;
        }
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public bool flipX;

        public Bounds bounds => new Bounds { size = sprite == null ? Vector2.zero : sprite.size };
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();

        public void SetFloat(string name, float value)
        {
            parameters[name] = value;
        }

        public void SetBool(string name, bool value)
        {
            parameters[name] = value;
        }
    }

    // A blank placeholder with a name.
    public class AudioClip : Object
    {
        public AudioClip(string name)
        {
            this.name = name;
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        public bool loop;

        public void Play()
        {
            Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "sound: {0} (volume {1}{2})", clip.name, volume, loop ? ", looping" : ""));
        }

        // The volume scale applies on top of the source's volume.
        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "sound: {0} (volume {1})", clip.name, volume * volumeScale));
        }
    }
}

namespace UnityEngine.Audio
{
    // Only here so that the namespace exists for the scripts' using directive.
    internal class AudioMixer
    {
    }
}
