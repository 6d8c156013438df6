// Stands in for Unity's assets and their components: Resources, textures, materials, renderers, sound, WWW.
using System;
using System.Collections.Generic;
using System.IO;
using StbImageSharp;

namespace UnityEngine
{
    public enum TextureFormat
    {
        RGB24,
        ARGB32
    }

    public class Texture : Object
    {
        public int width;
        public int height;
    }

    public class Texture2D : Texture
    {
        Color[] pixels;

        public Texture2D(int width, int height, TextureFormat format, bool mipChain)
        {
            this.width = width;
            this.height = height;
            pixels = new Color[width * height];
        }

        public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
        {
            Color[] block = new Color[blockWidth * blockHeight];
            for (int row = 0; row < blockHeight; row++)
            {
                Array.Copy(pixels, (y + row) * width + x, block, row * blockWidth, blockWidth);
            }
            return block;
        }

        public void SetPixels(int x, int y, int blockWidth, int blockHeight, Color[] colors)
        {
            for (int row = 0; row < blockHeight; row++)
            {
                Array.Copy(colors, row * blockWidth, pixels, (y + row) * width + x, blockWidth);
            }
        }

        /// <summary>
        /// Apply does nothing here, because SetPixels already writes the only copy of the pixels,
        /// while Unity's Apply uploads changes to the GPU.
        /// </summary>
        public void Apply()
        {
        }

        internal static Texture2D Decode(string file)
        {
            ImageResult image = ImageResult.FromMemory(File.ReadAllBytes(file), ColorComponents.RedGreenBlueAlpha);
            Texture2D texture = new Texture2D(image.Width, image.Height, TextureFormat.ARGB32, false);
            for (int i = 0; i < texture.pixels.Length; i++)
            {
                int source = 4 * ((image.Height - 1 - i / image.Width) * image.Width + i % image.Width);
                byte[] d = image.Data;
                texture.pixels[i] = new Color(d[source] / 255f, d[source + 1] / 255f, d[source + 2] / 255f, d[source + 3] / 255f);
            }
            return texture;
        }
    }

    public class WWW
    {
        public Texture2D texture;
        public bool isDone = true;

        public WWW(string url)
        {
            texture = Texture2D.Decode(url.Substring("file://".Length));
        }
    }

    public class Material : Object
    {
        public Texture mainTexture;
        public Vector2 mainTextureScale = Vector2.one;
        public Vector2 mainTextureOffset;
        public Color color = Color.white;

        internal Material Clone()
        {
            return (Material)MemberwiseClone();
        }
    }

    public class Renderer : Component
    {
        public Material material = new Material();

        internal override Component Copy()
        {
            Renderer copy = (Renderer)base.Copy();
            copy.material = material.Clone();
            return copy;
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SpriteRenderer : Renderer
    {
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying;

        public void Play()
        {
            isPlaying = true;
        }

        public void Stop()
        {
            isPlaying = false;
        }
    }

    public class AudioClip : Object
    {
        public float length;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float volume = 1f;
        public float pitch = 1f;
        public bool isPlaying;

        public void Play()
        {
            isPlaying = clip != null;
            if (isPlaying)
            {
                Console.WriteLine("sound: " + clip.name);
            }
        }
    }

    public static class Resources
    {
        static Dictionary<string, Object> assets = new Dictionary<string, Object>();

        public static T Load<T>(string path) where T : Object
        {
            if (Engine.prefabs.TryGetValue(path, out GameObject prefab))
            {
                return prefab as T;
            }
            if (!assets.TryGetValue(path, out Object asset))
            {
                string file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
                if (File.Exists(file + ".wav"))
                {
                    byte[] wave = File.ReadAllBytes(file + ".wav");
                    // The clip holds no samples, and its length comes from the file size, taking a
                    // 44-byte header and the byte rate at offset 28; for example, 88244 bytes at
                    // 88200 bytes a second gives 1 second.
                    asset = new AudioClip { length = (wave.Length - 44f) / BitConverter.ToInt32(wave, 28) };
                }
                else if (File.Exists(file + ".png") || File.Exists(file + ".jpg"))
                {
                    asset = Texture2D.Decode(File.Exists(file + ".png") ? file + ".png" : file + ".jpg");
                }
                if (asset != null)
                {
                    asset.name = Path.GetFileName(path);
                }
                assets[path] = asset;
            }
            return asset as T;
        }

        /// <summary>
        /// Nothing is freed here, while Unity's call unloads unreferenced assets.
        /// </summary>
        public static void UnloadUnusedAssets()
        {
        }
    }
}
