// Stand-in for the Unity engine: renderers, materials, shaders, sprites, animation, sound, particles and UI, with no output but lines of text.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Renderer : Component
    {
        Material own;

        // Each renderer's own copy, made on first use.
        public Material material
        {
            get
            {
                if (own == null || own.owner != this)
                    own = new Material(own) { owner = this };
                return own;
            }
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Color color = Color.white;
    }

    public class Material : Object
    {
        internal Renderer owner;
        public Shader shader;
        public Color color = Color.white;

        public Material(Shader shader) { this.shader = shader; }

        public Material(Material source)
        {
            shader = source?.shader;
            color = source?.color ?? Color.white;
        }

        // material.color is the shader property _Color, as in the standard shaders.
        public bool HasProperty(string propertyName) => propertyName == "_Color";
    }

    // A shader exists once the host makes it.
    public class Shader : Object
    {
        internal static readonly List<Shader> made = new List<Shader>();

        public Shader(string name)
        {
            this.name = name;
            made.Add(this);
        }

        public static Shader Find(string name) => made.FirstOrDefault(shader => shader && shader.name == name);
    }

    public class Sprite : Object { }

    public class AudioClip : Object { }

    public class AudioSource : Component
    {
        public void PlayOneShot(AudioClip clip) => Console.WriteLine("sound: " + clip.name);
    }

    public class Animator : Component
    {
        public string LastTrigger { get; private set; }

        public void SetTrigger(string name) => LastTrigger = name;
    }

    // Stops by itself once duration has passed in scaled time.
    public class ParticleSystem : Component
    {
        public float duration = 5;
        bool playing;
        float startTime;

        public bool isPlaying => playing && Time.time - startTime < duration;

        public void Play()
        {
            playing = true;
            startTime = Time.time;
        }

        public void Stop() => playing = false;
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
        public Sprite sprite;
        public Color color = Color.white;
    }
}
