// Stand-in for the Unity engine (UnityEngine): camera, textures, sprites, animator, audio, particles, canvas. The one
// renderer is Camera.Render, which paints Image rectangles in their colours (no sprites); textures hold pixels and are
// real JPEGs when encoded; the rest only stores its values.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BitMiracle.LibJpeg;
using UnityEngine.UI;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        /// <summary>The first enabled Camera on an active scene object.</summary>
        public static Camera main => Engine.Objects.Where(g => g.activeInHierarchy).SelectMany(g => g.Components)
            .OfType<Camera>().FirstOrDefault(c => c.enabled);

        public RenderTexture targetTexture { get; set; }

        /// <summary>Paints into targetTexture each active, enabled Image's rectangle (its world position and sizeDelta)
        /// in its colour, in drawing order: the scene tree depth-first, later siblings over earlier.</summary>
        public void Render()
        {
            Engine.Objects.Where(g => g.Parent == null).ToList().ForEach(Paint);
        }

        private void Paint(GameObject go)
        {
            if (!go.activeSelf)
            {
                return;
            }
            Image image = go.GetComponent<Image>();
            if (image != null && image.enabled)
            {
                Vector3 p = go.transform.position;
                Vector2 size = ((RectTransform)go.transform).sizeDelta;
                int left = Math.Max(0, (int)(p.x - size.x / 2)), right = Math.Min(targetTexture.Width, (int)(p.x + size.x / 2));
                int bottom = Math.Max(0, (int)(p.y - size.y / 2)), top = Math.Min(targetTexture.Height, (int)(p.y + size.y / 2));
                Color opaque = new Color(image.color.r, image.color.g, image.color.b);
                for (int y = bottom; y < top; y++)
                {
                    for (int x = left; x < right; x++)
                    {
                        int i = y * targetTexture.Width + x;
                        targetTexture.Pixels[i] = Color.Lerp(targetTexture.Pixels[i], opaque, image.color.a);
                    }
                }
            }
            go.Children.ForEach(Paint);
        }

        /// <summary>World and screen coordinates are the same here.</summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            return position;
        }
    }

    /// <summary>Width x height pixels, row 0 at the bottom as on the screen; blank is black.</summary>
    public class Texture : Object
    {
        internal int Width;
        internal int Height;
        internal Color32[] Pixels;

        internal Texture(int width, int height)
        {
            Width = width;
            Height = height;
            Pixels = new Color32[width * height];
        }
    }

    public class RenderTexture : Texture
    {
        public RenderTexture(int width, int height, int depth) : base(width, height)
        {
        }

        public static RenderTexture active { get; set; }
    }

    /// <summary>EncodeToJPG and LoadImage use BitMiracle.LibJpeg.NET; EncodeToPNG gives a small non-empty stand-in.</summary>
    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) : base(width, height)
        {
        }

        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain) : base(width, height)
        {
        }

        /// <summary>Copies the rectangle of RenderTexture.active to (destX, destY); what lies off it stays blank.</summary>
        public void ReadPixels(Rect source, int destX, int destY)
        {
            RenderTexture screen = RenderTexture.active;
            for (int y = 0; y < (int)source.height; y++)
            {
                for (int x = 0; x < (int)source.width; x++)
                {
                    int sx = (int)source.x + x, sy = (int)source.y + y;
                    if (sx >= 0 && sy >= 0 && sx < screen.Width && sy < screen.Height)
                    {
                        Pixels[(destY + y) * Width + destX + x] = screen.Pixels[sy * screen.Width + sx];
                    }
                }
            }
        }

        /// <summary>
        /// Does nothing in this stub, since the pixels live only in the array; Unity uploads them
        /// to the GPU.
        /// </summary>
        public void Apply()
        {
        }

        public byte[] EncodeToJPG()
        {
            SampleRow[] rows = Enumerable.Range(0, Height).Select(y => new SampleRow(Pixels.Skip((Height - 1 - y) * Width).Take(Width)
                .SelectMany(c => new[] { c.r, c.g, c.b }).ToArray(), Width, 8, 3)).ToArray();
            using (MemoryStream stream = new MemoryStream())
            {
                new JpegImage(rows, Colorspace.RGB).WriteJpeg(stream);
                return stream.ToArray();
            }
        }

        public byte[] EncodeToPNG()
        {
            return new byte[] { 0x89, 0x50, 0x4E, 0x47 };
        }

        /// <summary>Takes the JPEG's size and pixels; false, the texture unchanged, for bytes that are not a JPEG.</summary>
        public bool LoadImage(byte[] data)
        {
            JpegImage image;
            try
            {
                image = new JpegImage(new MemoryStream(data));
            }
            catch (Exception)
            {
                return false;
            }
            Width = image.Width;
            Height = image.Height;
            Pixels = Enumerable.Range(0, Height).Reverse().SelectMany(y => image.GetRow(y).ToBytes().Chunk(3))
                .Select(c => new Color32(c[0], c[1], c[2], 255)).ToArray();
            return true;
        }
    }

    public class Sprite : Object
    {
        public Rect rect { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            // Only rect is kept in this stub; texture and pivot are ignored, unlike Unity.
            return new Sprite { rect = rect };
        }
    }

    public class Animator : Behaviour
    {
        /// <summary>Every trigger set, in order (read by tests).</summary>
        public readonly List<string> Triggers = new List<string>();
        internal string[] Layers = new string[0];

        public void SetTrigger(string name)
        {
            Triggers.Add(name);
        }

        public int GetLayerIndex(string layerName)
        {
            return Array.IndexOf(Layers, layerName);
        }

        /// <summary>
        /// The weight is dropped in this stub, unlike Unity, which applies it to the layer.
        /// </summary>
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
        /// <summary>The state's clip length: 0, as the blank art has no clips.</summary>
        public float length;
    }

    public class AudioSource : Behaviour
    {
        public float volume { get; set; } = 1f;
        public AudioClip clip { get; set; }

        /// <summary>
        /// Plays no sound in this stub, unlike Unity.
        /// </summary>
        public void Play()
        {
        }

        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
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
            /// <summary>
            /// Always 5 s in this stub; in Unity this is the system's configured duration.
            /// </summary>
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
