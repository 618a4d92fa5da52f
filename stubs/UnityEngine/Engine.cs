// Stand-in for the Unity engine (UnityEngine): time, input, screen, log, resources, textures and what is seen or heard.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using StbImageSharp;

namespace UnityEngine
{
    public static class Time
    {
        /// <summary>
        /// Time.deltaTime is fixed at 0.02 seconds here, unlike Unity, where it is the measured
        /// length of the last frame and changes from frame to frame.
        /// </summary>
        public static float deltaTime => 0.02f;
        public static float time => Driver.s_frame * deltaTime;
    }

    public enum KeyCode
    {
        UpArrow,
        DownArrow,
        RightArrow,
        LeftArrow
    }

    /// <summary>The host sets what the player presses and tilts; the mouse edges last one frame.</summary>
    public static class Input
    {
        static readonly HashSet<KeyCode> s_keys = new HashSet<KeyCode>();
        static bool s_held, s_down, s_up;

        public static Vector3 mousePosition { get; set; }
        public static Vector3 acceleration { get; set; }

        public static bool GetKey(KeyCode key) => s_keys.Contains(key);
        /// <summary>
        /// Only button 0 ever reports a press in this stub, unlike Unity, which reports presses for
        /// every mouse button.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => button == 0 && s_down;
        public static bool GetMouseButtonUp(int button) => button == 0 && s_up;

        /// <summary>Not Unity's: holds or releases a key.</summary>
        public static void SetKey(KeyCode key, bool held)
        {
            if (held)
            {
                s_keys.Add(key);
            }
            else
            {
                s_keys.Remove(key);
            }
        }

        /// <summary>Not Unity's: presses or releases mouse button 0.</summary>
        public static void SetMouseButton(bool held)
        {
            s_down = held && !s_held;
            s_up = !held && s_held;
            s_held = held;
        }

        internal static void EndFrame()
        {
            s_down = s_up = false;
        }

        internal static void Reset()
        {
            s_keys.Clear();
            s_held = s_down = s_up = false;
            mousePosition = acceleration = Vector3.zero;
        }
    }

    public enum ScreenOrientation
    {
        LandscapeLeft
    }

    public static class Screen
    {
        public static int width { get; set; }
        public static int height { get; set; }
        public static ScreenOrientation orientation { get; set; }
        public static bool autorotateToLandscapeLeft { get; set; } = true;
        public static bool autorotateToLandscapeRight { get; set; } = true;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public class Camera : Behaviour
    {
        public static Camera[] allCameras => Driver.All<Camera>().Where(c => c.enabled).ToArray();

        /// <summary>Orthographic, one world unit a screen pixel, the screen's centre on the camera.</summary>
        public Ray ScreenPointToRay(Vector3 position) =>
            new Ray(transform.position + new Vector3(position.x - Screen.width / 2f, position.y - Screen.height / 2f), new Vector3(0f, 0f, 1f));
    }

    public struct Ray
    {
        public Vector3 origin, direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction;
        }
    }

    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    public enum TextureFormat
    {
        ARGB4444,
        RGBA32
    }

    /// <summary>Pixels bottom row first; a new texture is transparent.</summary>
    public class Texture2D : Texture
    {
        Color[] m_pixels;

        public Texture2D(int width, int height, TextureFormat format, bool mipmap)
        {
            this.width = width;
            this.height = height;
            m_pixels = new Color[width * height];
        }

        public Color GetPixel(int x, int y) => m_pixels[Math.Clamp(y, 0, height - 1) * width + Math.Clamp(x, 0, width - 1)];
        public Color[] GetPixels() => (Color[])m_pixels.Clone();
        public void SetPixels(Color[] colors) => m_pixels = (Color[])colors.Clone();

        /// <summary>
        /// Apply does nothing in this stub, unlike Unity, which uploads the changed pixels to the
        /// GPU.
        /// </summary>
        public void Apply()
        {
        }
    }

    public class Material : Object
    {
        public Texture mainTexture;
    }

    public class Renderer : Behaviour
    {
        public Material[] materials = { new Material() };
        public Material material => materials[0];
    }

    public static class Resources
    {
        /// <summary>Reads Resources/PATH.png beside the program; null when absent.</summary>
        public static Object Load(string path)
        {
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".png");
            if (!File.Exists(file))
            {
                return null;
            }
            ImageResult image = ImageResult.FromMemory(File.ReadAllBytes(file), ColorComponents.RedGreenBlueAlpha);
            var texture = new Texture2D(image.Width, image.Height, TextureFormat.RGBA32, false) { name = Path.GetFileNameWithoutExtension(file) };
            Color[] pixels = new Color[image.Width * image.Height];
            for (int i = 0; i < pixels.Length; i++)
            {
                byte[] d = image.Data;
                int row = image.Height - 1 - i / image.Width;
                int at = 4 * (row * image.Width + i % image.Width);
                pixels[i] = new Color(d[at] / 255f, d[at + 1] / 255f, d[at + 2] / 255f, d[at + 3] / 255f);
            }
            texture.SetPixels(pixels);
            return texture;
        }

        /// <summary>
        /// This does nothing in this stub, unlike Unity, which frees assets that nothing
        /// references.
        /// </summary>
        public static void UnloadUnusedAssets()
        {
        }
    }

    public class AudioClip : Object
    {
    }

    public class Animator : Behaviour
    {
        /// <summary>
        /// SetTrigger only prints a line in this stub, unlike Unity, which sets a trigger parameter
        /// that can drive the animator's state machine.
        /// </summary>
        public void SetTrigger(string name) => Console.WriteLine("animator " + gameObject.name + ": " + name);

        public void ResetTrigger(string name)
        {
        }
    }

    public class ParticleSystem : Component
    {
        public bool enableEmission = true;
        public bool isPlaying;

        /// <summary>
        /// Play and Stop only flip the flag in this stub, unlike Unity, where they start and stop
        /// emitting particles.
        /// </summary>
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }
}
