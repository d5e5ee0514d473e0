// Stand-in for the Unity engine (UnityEngine): camera, renderers, textures, animator, sound and UI.
// Nothing is drawn and nothing is heard: each keeps its state, and sound prints a line.
using System;
using System.IO;
using System.Linq;
using StbImageWriteSharp;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;
        public RenderTexture targetTexture;

        /// <summary>The enabled camera tagged MainCamera.</summary>
        public static Camera main => allCameras.FirstOrDefault(c => c.gameObject.tag == "MainCamera");

        public static Camera[] allCameras => Engine.Live<Camera>().Where(c => c.enabled).ToArray();

        public static int allCamerasCount => allCameras.Length;

        /// <summary>
        /// Every camera is treated as orthographic and unrotated, with the screen height spanning
        /// twice orthographicSize; Unity also handles perspective and rotated cameras.
        /// </summary>
        float UnitsPerPixel => 2 * orthographicSize / Screen.height;

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector3 c = transform.position;
            return new Vector3(c.x + (position.x - Screen.width / 2f) * UnitsPerPixel, c.y + (position.y - Screen.height / 2f) * UnitsPerPixel, c.z + position.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 c = transform.position;
            return new Vector3((position.x - c.x) / UnitsPerPixel + Screen.width / 2f, (position.y - c.y) / UnitsPerPixel + Screen.height / 2f, position.z - c.z);
        }

        /// <summary>A renderer is not rebuilt: the target comes out blank.</summary>
        public void Render()
        {
            if (targetTexture)
            {
                Array.Clear(targetTexture.pixels);
            }
        }
    }

    public class Sprite : Object
    {
    }

    public class SpriteRenderer : Component
    {
        public bool enabled = true;
        public Sprite sprite;
    }

    public class LineRenderer : Component
    {
        Vector3[] positions = new Vector3[0];
        public int sortingOrder;

        public void SetVertexCount(int count)
        {
            Array.Resize(ref positions, count);
        }

        public void SetPosition(int index, Vector3 position)
        {
            positions[index] = position;
        }

        public Vector3 GetPosition(int index) => positions[index];
    }

    public class ParticleSystem : Component
    {
    }

    public class Animator : Behaviour
    {
        internal string state;

        /// <summary>
        /// Only the state name is recorded; Unity would also start that state's animation, which
        /// never happens here.
        /// </summary>
        public void Play(string stateName)
        {
            state = stateName;
        }
    }

    public enum TextureFormat
    {
        RGB24
    }

    public class RenderTexture : Object
    {
        internal readonly byte[] pixels;
        internal readonly int width;

        /// <summary>
        /// The depth argument is ignored; in Unity it sets the bits of the depth buffer.
        /// </summary>
        public RenderTexture(int width, int height, int depth)
        {
            this.width = width;
            pixels = new byte[width * height * 3];
        }

        public static RenderTexture active { get; set; }
    }

    public class Texture2D : Object
    {
        readonly int width;
        readonly int height;
        readonly byte[] pixels;

        /// <summary>
        /// Format and mipChain are ignored: every texture holds 3 bytes per pixel and has no
        /// mipmaps.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat format, bool mipChain)
        {
            this.width = width;
            this.height = height;
            pixels = new byte[width * height * 3];
        }

        /// <summary>Copies a rectangle of the active render texture (the blank screen where none is) to destX, destY.</summary>
        public void ReadPixels(Rect source, int destX, int destY)
        {
            var from = RenderTexture.active;
            for (int y = 0; y < (int)source.height; y++)
            {
                for (int x = 0; x < (int)source.width; x++)
                {
                    int to = ((destY + y) * width + destX + x) * 3;
                    for (int c = 0; c < 3; c++)
                    {
                        pixels[to + c] = from ? from.pixels[(((int)source.y + y) * from.width + (int)source.x + x) * 3 + c] : (byte)0;
                    }
                }
            }
        }

        public byte[] EncodeToPNG()
        {
            using var stream = new MemoryStream();
            new ImageWriter().WritePng(pixels, width, height, ColorComponents.RedGreenBlue, stream);
            return stream.ToArray();
        }
    }

    public class AudioClip : Object
    {
    }

    /// <summary>Prints "music: NAME" for a looped clip and "sound: NAME" for the others; a muted source prints nothing.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool mute;
        public bool loop;

        public void Play()
        {
            if (!mute && clip)
            {
                Console.WriteLine((loop ? "music: " : "sound: ") + clip.name);
            }
        }

        public void PlayOneShot(AudioClip oneShot)
        {
            if (!mute && oneShot)
            {
                Console.WriteLine("sound: " + oneShot.name);
            }
        }
    }

    /// <summary>
    /// Load never gives null here, unlike Unity's, which returns null when no asset is at the path.
    /// </summary>
    public static class Resources
    {
        /// <summary>A blank placeholder asset of that name: art and sound are not part of the scripts.</summary>
        public static T Load<T>(string path) where T : Object, new() => new T { name = path };
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
    }
}
