// Stand-in for the Unity engine's drawing parts. Nothing is drawn here: each part is plain data
// that keeps what the scripts set on it; textures hold pixels and a camera renders its background.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public class Shader : Object
    {
        public static Shader Find(string name) => new Shader { name = name };
    }

    public class Material : Object
    {
        public Shader shader;

        public Material(Shader shader)
        {
            this.shader = shader;
            name = shader?.name ?? string.Empty;
        }

        public Material(Material source) : this(source.shader)
        {
        }
    }

    public class MaterialPropertyBlock
    {
        internal readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public void SetFloat(string name, float value) => values[name] = value;
        public void SetColor(string name, Color value) => values[name] = value;
        public float GetFloat(string name) => values.TryGetValue(name, out object v) ? (float)v : 0;
    }

    public class SpriteRenderer : Component
    {
        public Color color = Color.white;
        private readonly MaterialPropertyBlock block = new MaterialPropertyBlock();

        public void GetPropertyBlock(MaterialPropertyBlock properties)
        {
            properties.values.Clear();
            foreach (var pair in block.values)
            {
                properties.values[pair.Key] = pair.Value;
            }
        }

        public void SetPropertyBlock(MaterialPropertyBlock properties)
        {
            foreach (var pair in properties.values)
            {
                block.values[pair.Key] = pair.Value;
            }
        }
    }

    public class TextMesh : Component
    {
        public string text = string.Empty;
        public Color color = Color.white;
    }

    public class Animator : Behaviour
    {
        // The state that the last Play call asked for.
        public string stateName { get; private set; } = string.Empty;

        public void Play(string stateName) => this.stateName = stateName;
    }

    public class ParticleSystem : Component
    {
        public int playCount { get; private set; }

        public void Play() => playCount++;
    }

    public class CanvasGroup : Component
    {
        public float alpha = 1;
        public bool interactable = true;
        public bool blocksRaycasts = true;
    }

    public class Texture : Object
    {
        // RGBA bytes, row by row from the bottom, as Unity counts them.
        internal byte[] pixels;

        public virtual int width { get; protected set; }
        public virtual int height { get; protected set; }

        protected void Allocate(int width, int height)
        {
            this.width = width;
            this.height = height;
            pixels = new byte[width * height * 4];
        }

        internal void Fill(Color color)
        {
            byte[] rgba = { (byte)(Mathf.Clamp01(color.r) * 255), (byte)(Mathf.Clamp01(color.g) * 255), (byte)(Mathf.Clamp01(color.b) * 255), (byte)(Mathf.Clamp01(color.a) * 255) };
            for (int i = 0; i < pixels.Length; i++)
            {
                pixels[i] = rgba[i % 4];
            }
        }
    }

    public enum TextureFormat
    {
        RGBA32 = 4,
        ARGB32 = 5
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height, TextureFormat textureFormat = TextureFormat.RGBA32, bool mipChain = true)
        {
            Allocate(width, height);
        }

        public Color GetPixel(int x, int y)
        {
            int i = (y * width + x) * 4;
            return new Color(pixels[i] / 255f, pixels[i + 1] / 255f, pixels[i + 2] / 255f, pixels[i + 3] / 255f);
        }

        public void ReadPixels(Rect source, int destX, int destY)
        {
            RenderTexture from = RenderTexture.active;
            for (int y = 0; y < (int)source.height && y + destY < height && y + (int)source.y < from.height; y++)
            {
                int count = Math.Min(Math.Min((int)source.width, width - destX), from.width - (int)source.x) * 4;
                Array.Copy(from.pixels, ((y + (int)source.y) * from.width + (int)source.x) * 4, pixels, ((y + destY) * width + destX) * 4, count);
            }
        }

        public void Apply()
        {
        }

        public byte[] EncodeToPNG()
        {
            var stream = new MemoryStream();
            new StbImageWriteSharp.ImageWriter().WritePng(pixels, width, height, StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, stream);
            return stream.ToArray();
        }

        internal static Texture2D Decode(byte[] data)
        {
            try
            {
                var image = StbImageSharp.ImageResult.FromMemory(data, StbImageSharp.ColorComponents.RedGreenBlueAlpha);
                var texture = new Texture2D(image.Width, image.Height);
                texture.pixels = image.Data;
                return texture;
            }
            catch (Exception)
            {
                return new Texture2D(8, 8);
            }
        }
    }

    public class RenderTexture : Texture
    {
        public static RenderTexture active;

        public RenderTexture(int width, int height, int depth)
        {
            Allocate(width, height);
        }
    }

    public class Camera : Behaviour
    {
        public Color backgroundColor = new Color(0.19f, 0.3f, 0.47f);
        public RenderTexture targetTexture;

        public static Camera main => GameObject.FindGameObjectsWithTag("MainCamera").Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);
        public int pixelWidth => Screen.width;
        public int pixelHeight => Screen.height;

        // Sprites are not drawn: the target is filled with the background colour.
        public void Render() => targetTexture?.Fill(backgroundColor);
    }
}

namespace UnityEngine
{
    public abstract class CustomYieldInstruction : System.Collections.IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;

        public void Reset()
        {
        }
    }

    // Fetches an http, https or file URL beside the frame loop.
    public class WWW : CustomYieldInstruction
    {
        private readonly System.Threading.Tasks.Task<byte[]> download;

        public WWW(string url)
        {
            download = System.Threading.Tasks.Task.Run(() => Fetch(new Uri(url)));
        }

        public bool isDone => download.IsCompleted;
        public override bool keepWaiting => !isDone;
        public byte[] bytes => download.IsCompletedSuccessfully ? download.Result : new byte[0];
        public string text => System.Text.Encoding.UTF8.GetString(bytes);
        public Texture2D texture => Texture2D.Decode(bytes);

        private static byte[] Fetch(Uri uri)
        {
            if (uri.IsFile)
            {
                return File.ReadAllBytes(uri.LocalPath);
            }
            using (var client = new System.Net.Http.HttpClient { Timeout = TimeSpan.FromSeconds(20) })
            {
                return client.GetByteArrayAsync(uri).Result;
            }
        }
    }
}
