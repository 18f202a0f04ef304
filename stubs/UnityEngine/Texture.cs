// Stand-in for Unity's textures: pixels kept in memory; JPEG encoding and decoding hand on to
// StbImageWriteSharp and StbImageSharp.
using System.IO;
using StbImageSharp;
using StbImageWriteSharp;

namespace UnityEngine
{
    public enum TextureFormat { RGB24 }

    public class Texture : Object
    {
        internal Color32[] _pixels;

        public int width { get; protected set; }
        public int height { get; protected set; }

        protected void Allocate(int w, int h)
        {
            width = w;
            height = h;
            _pixels = new Color32[w * h];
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

    public class Texture2D : Texture
    {
        /// <summary>
        /// Format and mipChain are ignored here, unlike Unity.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat format, bool mipChain)
        {
            Allocate(width, height);
        }

        public void SetPixels32(Color32[] colors)
        {
            colors.CopyTo(_pixels, 0);
        }

        public Color32[] GetPixels32()
        {
            return (Color32[])_pixels.Clone();
        }

        // Copies a block of RenderTexture.active into this texture, both with y up from the bottom row.
        public void ReadPixels(Rect source, int destX, int destY)
        {
            Texture src = RenderTexture.active;
            for (int y = 0; y < (int)source.height; y++)
            {
                for (int x = 0; x < (int)source.width; x++)
                {
                    _pixels[(destY + y) * width + destX + x] = src._pixels[((int)source.y + y) * src.width + (int)source.x + x];
                }
            }
        }

        /// <summary>
        /// Empty in this stub, unlike Unity, where Apply uploads changed pixels to the GPU; here
        /// pixels stay in memory, so reads see writes at once.
        /// </summary>
        public void Apply()
        {
        }

        public byte[] EncodeToJPG()
        {
            byte[] rgba = new byte[_pixels.Length * 4];
            for (int i = 0; i < _pixels.Length; i++)
            {
                Color32 c = _pixels[FileRow(i)];
                rgba[i * 4] = c.r;
                rgba[i * 4 + 1] = c.g;
                rgba[i * 4 + 2] = c.b;
                rgba[i * 4 + 3] = c.a;
            }
            MemoryStream stream = new MemoryStream();
            new ImageWriter().WriteJpg(rgba, width, height, StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, stream, 75);
            return stream.ToArray();
        }

        public bool LoadImage(byte[] data)
        {
            ImageResult image = ImageResult.FromMemory(data, StbImageSharp.ColorComponents.RedGreenBlueAlpha);
            Allocate(image.Width, image.Height);
            for (int i = 0; i < _pixels.Length; i++)
            {
                _pixels[FileRow(i)] = new Color32(image.Data[i * 4], image.Data[i * 4 + 1], image.Data[i * 4 + 2], image.Data[i * 4 + 3]);
            }
            // Always true in this stub, whereas Unity's LoadImage returns false for data it cannot
            // load.
            return true;
        }

        // An image file holds the top row first; a texture's row 0 is the bottom one.
        private int FileRow(int i)
        {
            return (height - 1 - i / width) * width + i % width;
        }
    }
}
