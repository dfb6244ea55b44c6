// Stand-in for the Unity engine (UnityEngine): camera, textures, sprites, animator, audio, particles, canvas (values stored, nothing drawn).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        /// <summary>The first enabled Camera on an active scene object.</summary>
        public static Camera main => Engine.Objects.Where(g => g.activeInHierarchy).SelectMany(g => g.Components)
            .OfType<Camera>().FirstOrDefault(c => c.enabled);

        public RenderTexture targetTexture { get; set; }

        public void Render()
        {
        }

        /// <summary>World and screen coordinates are the same here.</summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            return position;
        }
    }

    public class RenderTexture : Object
    {
        public RenderTexture(int width, int height, int depth)
        {
        }

        public static RenderTexture active { get; set; }
    }

    /// <summary>No pixels: the encoders give a small non-empty image that LoadImage accepts.</summary>
    public class Texture2D : Object
    {
        public Texture2D(int width, int height)
        {
        }

        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
        }

        public void ReadPixels(Rect source, int destX, int destY)
        {
        }

        public void Apply()
        {
        }

        public byte[] EncodeToJPG()
        {
            return new byte[] { 0xFF, 0xD8, 0xFF, 0xD9 };
        }

        public byte[] EncodeToPNG()
        {
            return new byte[] { 0x89, 0x50, 0x4E, 0x47 };
        }

        public bool LoadImage(byte[] data)
        {
            return data != null && data.Length > 0;
        }
    }

    public class Sprite : Object
    {
        public Rect rect { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite { rect = rect };
        }
    }

    public class Animator : Behaviour
    {
        /// <summary>Every trigger set, in order (read by tests).</summary>
        public readonly List<string> Triggers = new List<string>();
        internal string[] Layers = new string[0];

        public float playbackTime => 0f;

        public void SetTrigger(string name)
        {
            Triggers.Add(name);
        }

        public int GetLayerIndex(string layerName)
        {
            return Array.IndexOf(Layers, layerName);
        }

        public void SetLayerWeight(int layerIndex, float weight)
        {
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo();
        }
    }

    public struct AnimatorStateInfo
    {
    }

    public class AudioSource : Behaviour
    {
        /// <summary>The clip played last (Play or PlayOneShot; read by tests).</summary>
        public AudioClip LastPlayed { get; private set; }

        public float volume { get; set; } = 1f;
        public AudioClip clip { get; set; }

        public void Play()
        {
            LastPlayed = clip;
        }

        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            LastPlayed = clip;
        }
    }

    public class AudioClip : Object
    {
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name };
        }
    }

    public class ParticleSystem : Component
    {
        public struct MainModule
        {
            public float duration => 5f;
        }

        public MainModule main => new MainModule();

        public void Play()
        {
        }
    }

    public class Canvas : Behaviour
    {
        public bool overrideSorting { get; set; }
    }
}
