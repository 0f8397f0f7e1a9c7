// Stand-in for the game engine's render and sound side: nothing is drawn or heard. Cameras, renderers,
// materials, textures (blank, but EncodeToPNG gives a valid PNG of the texture's size), effects,
// audio sources and the audio mixer keep their values.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
    public class Camera : Behaviour
    {

        /// <summary>The enabled camera tagged MainCamera.</summary>
        public static Camera main
        {
            get
            {
                foreach (Component c in Engine.live)
                {
                    Camera camera = c as Camera;
                    if (camera != null && !camera.destroyed && camera.isActiveAndEnabled && camera.go.tag == "MainCamera")
                    {
                        return camera;
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// Does nothing here, while Unity's Camera.Render draws the camera's view into its target
        /// at once.
        /// </summary>
        public void Render()
        {
        }
    }

    public class Canvas : Behaviour
    {
    }

    public class Renderer : Behaviour
    {
    }

    public class MeshRenderer : Renderer
    {
        public Material[] sharedMaterials = new Material[0];
        private bool ownMaterials;

        /// <summary>On first use the renderer gets its own copies, so painting one car leaves the others.</summary>
        public Material[] materials
        {
            get
            {
                if (!ownMaterials)
                {
                    sharedMaterials = Array.ConvertAll(sharedMaterials, m => m == null ? null : m.Copy());
                    ownMaterials = true;
                }
                return sharedMaterials;
            }
        }
    }

    public class SkinnedMeshRenderer : Renderer
    {
    }

    public class Mesh : Object
    {
    }

    public class MeshFilter : Component
    {
    }

    public class TrailRenderer : Renderer
    {
        /// <summary>
        /// Clears nothing here, whereas Unity's TrailRenderer.Clear removes every point of the
        /// trail.
        /// </summary>
        public void Clear()
        {
        }
    }

    public class ParticleSystem : Component
    {
    }

    public class Animation : Behaviour
    {
        /// <summary>
        /// Always returns true here, unlike Unity, which returns false when the named animation
        /// cannot be played.
        /// </summary>
        public bool Play(string animation)
        {
            return true;
        }
    }

    public class Material : Object
    {
        public Color color = Color.white;
        private Dictionary<string, Color> colors = new Dictionary<string, Color>();
        private Dictionary<string, Texture> textures = new Dictionary<string, Texture>();

        public void SetColor(string propertyName, Color value)
        {
            colors[propertyName] = value;
        }

        public void SetTexture(string propertyName, Texture value)
        {
            textures[propertyName] = value;
        }

        internal Material Copy()
        {
            Material copy = (Material)MemberwiseClone();
            copy.colors = new Dictionary<string, Color>(colors);
            copy.textures = new Dictionary<string, Texture>(textures);
            return copy;
        }
    }

    public class Texture : Object
    {
        public int width = 16;
        public int height = 16;
    }

    public enum TextureFormat
    {
        RGB24 = 3
    }

    public class Texture2D : Texture
    {
        internal Texture2D()
        {
        }

        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            this.width = width;
            this.height = height;
        }

        /// <summary>Copies from RenderTexture.active, which is blank.</summary>
        public void ReadPixels(Rect source, int destX, int destY)
        {
        }

        public void Apply()
        {
        }

        public byte[] EncodeToPNG()
        {
            return Png.Blank(width, height);
        }
    }

    public class RenderTexture : Texture
    {
        public static RenderTexture active;
    }

    public class Sprite : Object
    {
    }

    public class TextAsset : Object
    {
        public string text = string.Empty;
    }

    public static class ScreenCapture
    {
        /// <summary>Writes a blank PNG of the screen's size at the end of the frame.</summary>
        public static void CaptureScreenshot(string filename, int superSize)
        {
            // superSize is ignored, so the file is always Screen.width by Screen.height, while
            // Unity multiplies the capture's resolution by superSize.
            Engine.coroutines.Add(new Coroutine(null, WriteAtEndOfFrame(filename)) { waitFor = new WaitForEndOfFrame() });
        }

        private static System.Collections.IEnumerator WriteAtEndOfFrame(string filename)
        {
            File.WriteAllBytes(filename, Png.Blank(Screen.width, Screen.height));
            yield break;
        }
    }

    /// <summary>Encodes a black image of a given size as a PNG file.</summary>
    internal static class Png
    {
        internal static byte[] Blank(int width, int height)
        {
            MemoryStream file = new MemoryStream();
            file.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
            byte[] header = new byte[13];
            WriteBigEndian(header, 0, (uint)width);
            WriteBigEndian(header, 4, (uint)height);
            header[8] = 8;
            header[9] = 2;
            WriteChunk(file, "IHDR", header);
            MemoryStream pixels = new MemoryStream();
            using (ZLibStream zlib = new ZLibStream(pixels, CompressionLevel.Fastest, true))
            {
                byte[] row = new byte[1 + width * 3];
                for (int y = 0; y < height; y++)
                {
                    zlib.Write(row, 0, row.Length);
                }
            }
            WriteChunk(file, "IDAT", pixels.ToArray());
            WriteChunk(file, "IEND", new byte[0]);
            return file.ToArray();
        }

        private static void WriteChunk(Stream file, string type, byte[] data)
        {
            byte[] length = new byte[4];
            WriteBigEndian(length, 0, (uint)data.Length);
            file.Write(length, 0, 4);
            byte[] typeAndData = new byte[4 + data.Length];
            for (int i = 0; i < 4; i++)
            {
                typeAndData[i] = (byte)type[i];
            }
            Buffer.BlockCopy(data, 0, typeAndData, 4, data.Length);
            file.Write(typeAndData, 0, typeAndData.Length);
            byte[] crc = new byte[4];
            WriteBigEndian(crc, 0, Crc32(typeAndData));
            file.Write(crc, 0, 4);
        }

        private static void WriteBigEndian(byte[] buffer, int offset, uint value)
        {
            buffer[offset] = (byte)(value >> 24);
            buffer[offset + 1] = (byte)(value >> 16);
            buffer[offset + 2] = (byte)(value >> 8);
            buffer[offset + 3] = (byte)value;
        }

        private static uint Crc32(byte[] data)
        {
            uint crc = 0xFFFFFFFF;
            foreach (byte b in data)
            {
                crc ^= b;
                for (int k = 0; k < 8; k++)
                {
                    crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
                }
            }
            return ~crc;
        }
    }

    public class AudioClip : Object
    {
        /// <summary>
        /// A settable default of ten seconds here; Unity's AudioClip.length is read-only and gives
        /// the clip's real duration.
        /// </summary>
        public float length = 10f;
    }

    /// <summary>Plays nothing; it counts as playing for its clip's length of game time.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        /// <summary>
        /// pitch is stored but isPlaying ignores it, whereas in Unity a higher pitch makes a clip
        /// finish sooner.
        /// </summary>
        public float pitch = 1f;
        private float startedAt = float.NegativeInfinity;

        public bool isPlaying
        {
            get { return clip != null && Time.time - startedAt < clip.length; }
        }

        public void Play()
        {
            startedAt = Time.time;
        }
    }
}

namespace UnityEngine.Audio
{
    /// <summary>Only its exposed parameters can be read or set.</summary>
    public class AudioMixer : Object
    {
        public string[] exposedParameters = new string[0];
        private Dictionary<string, float> values = new Dictionary<string, float>();

        public bool SetFloat(string name, float value)
        {
            if (Array.IndexOf(exposedParameters, name) < 0)
            {
                return false;
            }
            values[name] = value;
            return true;
        }

        public bool GetFloat(string name, out float value)
        {
            value = 0f;
            if (Array.IndexOf(exposedParameters, name) < 0)
            {
                return false;
            }
            values.TryGetValue(name, out value);
            return true;
        }
    }
}
