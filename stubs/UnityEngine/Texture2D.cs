// Stand-in for UnityEngine.Texture / Texture2D (Unity engine): RGBA pixels, PNG decode and encode.
using System.IO;
using StbImageSharp;
using StbImageWriteSharp;

namespace UnityEngine
{
    public class Texture : Object
    {
        public virtual int width { get; protected set; }
        public virtual int height { get; protected set; }
    }

    public class Texture2D : Texture
    {
        // RGBA bytes, rows bottom-up as in Unity (row 0 is the bottom of the picture).
        private byte[] _data;

        public Texture2D(int width, int height)
        {
            Init(width, height);
        }

        private void Init(int w, int h)
        {
            width = w;
            height = h;
            _data = new byte[w * h * 4];
        }

        public static Texture2D FromPng(byte[] png)
        {
            Texture2D tex = new Texture2D(2, 2);
            return tex.LoadImage(png) ? tex : null;
        }

        public bool LoadImage(byte[] data)
        {
            ImageResult img;
            try
            {
                img = ImageResult.FromMemory(data, StbImageSharp.ColorComponents.RedGreenBlueAlpha);
            }
            catch (System.Exception)
            {
                return false;
            }
            Init(img.Width, img.Height);
            FlipRows(img.Data, _data, width, height);
            return true;
        }

        public byte[] EncodeToPNG()
        {
            byte[] topDown = new byte[_data.Length];
            FlipRows(_data, topDown, width, height);
            using (MemoryStream ms = new MemoryStream())
            {
                new ImageWriter().WritePng(topDown, width, height, StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, ms);
                return ms.ToArray();
            }
        }

        private static void FlipRows(byte[] src, byte[] dst, int w, int h)
        {
            int row = w * 4;
            for (int y = 0; y < h; y++)
            {
                System.Buffer.BlockCopy(src, y * row, dst, (h - 1 - y) * row, row);
            }
        }

        /// <summary>
        /// Coordinates out of range are clamped to the edge here, while Unity clamps or repeats
        /// them by the texture's wrap mode.
        /// </summary>
        public Color GetPixel(int x, int y)
        {
            x = System.Math.Clamp(x, 0, width - 1);
            y = System.Math.Clamp(y, 0, height - 1);
            int i = (y * width + x) * 4;
            return new Color(_data[i] / 255f, _data[i + 1] / 255f, _data[i + 2] / 255f, _data[i + 3] / 255f);
        }

        public void SetPixel(int x, int y, Color c)
        {
            if (x < 0 || y < 0 || x >= width || y >= height)
            {
                return;
            }
            int i = (y * width + x) * 4;
            _data[i] = ToByte(c.r);
            _data[i + 1] = ToByte(c.g);
            _data[i + 2] = ToByte(c.b);
            _data[i + 3] = ToByte(c.a);
        }

        private static byte ToByte(float v)
        {
            return (byte)System.Math.Round(System.Math.Clamp(v, 0f, 1f) * 255f);
        }

        public Color[] GetPixels()
        {
            return GetPixels(0, 0, width, height);
        }

        public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
        {
            Color[] colors = new Color[blockWidth * blockHeight];
            for (int j = 0; j < blockHeight; j++)
            {
                for (int i = 0; i < blockWidth; i++)
                {
                    colors[j * blockWidth + i] = GetPixel(x + i, y + j);
                }
            }
            return colors;
        }

        public void SetPixels(Color[] colors)
        {
            SetPixels(0, 0, width, height, colors);
        }

        public void SetPixels(int x, int y, int blockWidth, int blockHeight, Color[] colors)
        {
            for (int j = 0; j < blockHeight; j++)
            {
                for (int i = 0; i < blockWidth; i++)
                {
                    SetPixel(x + i, y + j, colors[j * blockWidth + i]);
                }
            }
        }

        // Uploads to the GPU in Unity; the pixels here are already the texture.
        public void Apply()
        {
        }

        // Reads the rendered screen in Unity; nothing is rendered here, so the block reads as blank.
        public void ReadPixels(Rect source, int destX, int destY)
        {
            SetPixels(destX, destY, (int)source.width, (int)source.height, new Color[(int)source.width * (int)source.height]);
        }
    }
}
