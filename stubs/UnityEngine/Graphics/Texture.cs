// Stand-in for UnityEngine's Texture and Texture2D: a size and a real array of pixels (GetPixel/SetPixel/Apply, LoadImage decodes plain PNG). Nothing is drawn.
using System;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
    public enum FilterMode { Point = 0, Bilinear = 1, Trilinear = 2 }

    public enum TextureWrapMode { Repeat = 0, Clamp = 1, Mirror = 2, MirrorOnce = 3 }

    public enum TextureFormat
    {
        Alpha8 = 1,
        ARGB4444 = 2,
        RGB24 = 3,
        RGBA32 = 4,
        ARGB32 = 5,
        RGB565 = 7,
        R16 = 9,
        DXT1 = 10,
        DXT5 = 12,
        RGBA4444 = 13,
        BGRA32 = 14,
        RHalf = 15,
        RGHalf = 16,
        RGBAHalf = 17,
        RFloat = 18,
        RGFloat = 19,
        RGBAFloat = 20,
        ETC_RGB4 = 34,
        ETC2_RGBA8 = 47
    }

    public class Texture : Object
    {
        [SerializeField] internal int m_Width;
        [SerializeField] internal int m_Height;

        public virtual int width
        {
            get { return m_Width; }
            set { m_Width = value; }
        }

        public virtual int height
        {
            get { return m_Height; }
            set { m_Height = value; }
        }

        public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
        public TextureWrapMode wrapMode { get; set; } = TextureWrapMode.Repeat;
        public int anisoLevel { get; set; } = 1;
        public float mipMapBias { get; set; }

        public Vector2 texelSize
        {
            get { return new Vector2(m_Width == 0 ? 0f : 1f / m_Width, m_Height == 0 ? 0f : 1f / m_Height); }
        }
    }

    public class Texture2D : Texture
    {
        [SerializeField] private Color[] m_Pixels;
        [SerializeField] private TextureFormat m_Format;
        [SerializeField] private bool m_MipChain;

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true)
        {
        }

        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            Resize(width, height);
            m_Format = textureFormat;
            m_MipChain = mipChain;
            EngineLoop.RegisterAsset(this);
        }

        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain, bool linear) : this(width, height, textureFormat, mipChain)
        {
        }

        private Texture2D()
        {
        }

        public TextureFormat format
        {
            get { return m_Format; }
        }

        public int mipmapCount
        {
            get { return m_MipChain ? 1 + (int)Math.Floor(Math.Log(Math.Max(1, Math.Max(m_Width, m_Height)), 2)) : 1; }
        }

        public bool isReadable
        {
            get { return true; }
        }

        /// <summary>The blank white 4x4 texture, as Unity's.</summary>
        public static Texture2D whiteTexture
        {
            get { return Filled(Color.white); }
        }

        public static Texture2D blackTexture
        {
            get { return Filled(new Color(0f, 0f, 0f, 0f)); }
        }

        private static Texture2D Filled(Color c)
        {
            Texture2D t = new Texture2D(4, 4);
            for (int i = 0; i < t.m_Pixels.Length; i++) t.m_Pixels[i] = c;
            return t;
        }

        public bool Resize(int width, int height)
        {
            m_Width = Math.Max(0, width);
            m_Height = Math.Max(0, height);
            m_Pixels = new Color[m_Width * m_Height];
            return true;
        }

        public bool Reinitialize(int width, int height)
        {
            return Resize(width, height);
        }

        private int Index(int x, int y)
        {
            // Unity's default wrap for reads is repeat; clamp mode clamps.
            if (m_Width == 0 || m_Height == 0) return -1;
            if (wrapMode == TextureWrapMode.Clamp)
            {
                x = Mathf.Clamp(x, 0, m_Width - 1);
                y = Mathf.Clamp(y, 0, m_Height - 1);
            }
            else
            {
                x = ((x % m_Width) + m_Width) % m_Width;
                y = ((y % m_Height) + m_Height) % m_Height;
            }
            return y * m_Width + x;
        }

        public Color GetPixel(int x, int y)
        {
            int i = Index(x, y);
            return i < 0 ? Color.clear : m_Pixels[i];
        }

        public Color GetPixelBilinear(float u, float v)
        {
            if (m_Width == 0 || m_Height == 0) return Color.clear;
            float fx = u * m_Width - 0.5f;
            float fy = v * m_Height - 0.5f;
            int x0 = Mathf.FloorToInt(fx);
            int y0 = Mathf.FloorToInt(fy);
            float tx = fx - x0;
            float ty = fy - y0;
            Color bottom = Color.Lerp(GetPixel(x0, y0), GetPixel(x0 + 1, y0), tx);
            Color top = Color.Lerp(GetPixel(x0, y0 + 1), GetPixel(x0 + 1, y0 + 1), tx);
            return Color.Lerp(bottom, top, ty);
        }

        public void SetPixel(int x, int y, Color color)
        {
            if (x < 0 || y < 0 || x >= m_Width || y >= m_Height) return;
            m_Pixels[y * m_Width + x] = color;
        }

        public Color[] GetPixels()
        {
            return (Color[])m_Pixels.Clone();
        }

        public Color[] GetPixels(int miplevel)
        {
            return GetPixels();
        }

        public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
        {
            if (x < 0 || y < 0 || blockWidth < 0 || blockHeight < 0 || x + blockWidth > m_Width || y + blockHeight > m_Height)
            {
                throw new ArgumentException("Texture rectangle is out of bounds");
            }
            Color[] result = new Color[blockWidth * blockHeight];
            for (int j = 0; j < blockHeight; j++)
            {
                Array.Copy(m_Pixels, (y + j) * m_Width + x, result, j * blockWidth, blockWidth);
            }
            return result;
        }

        public void SetPixels(Color[] colors)
        {
            SetPixels(0, 0, m_Width, m_Height, colors);
        }

        public void SetPixels(int x, int y, int blockWidth, int blockHeight, Color[] colors)
        {
            if (colors == null || colors.Length < blockWidth * blockHeight)
            {
                throw new ArgumentException("Array size must be at least width*height");
            }
            for (int j = 0; j < blockHeight; j++)
            {
                for (int i = 0; i < blockWidth; i++)
                {
                    SetPixel(x + i, y + j, colors[j * blockWidth + i]);
                }
            }
        }

        public Color32[] GetPixels32()
        {
            Color32[] result = new Color32[m_Pixels.Length];
            for (int i = 0; i < result.Length; i++) result[i] = m_Pixels[i];
            return result;
        }

        public void SetPixels32(Color32[] colors)
        {
            if (colors == null || colors.Length < m_Pixels.Length)
            {
                throw new ArgumentException("Array size must be at least width*height");
            }
            for (int i = 0; i < m_Pixels.Length; i++) m_Pixels[i] = colors[i];
        }

        /// <summary>Uploads to the graphics card in Unity; here the pixels are already where reads find them.</summary>
        public void Apply()
        {
        }

        public void Apply(bool updateMipmaps)
        {
        }

        public void Apply(bool updateMipmaps, bool makeNoLongerReadable)
        {
        }

        /// <summary>Decodes a PNG (8-bit, not interlaced) into the pixels and takes its size; false when the data can't be read.</summary>
        public bool LoadImage(byte[] data)
        {
            return LoadImage(data, false);
        }

        public bool LoadImage(byte[] data, bool markNonReadable)
        {
            Color[] pixels;
            int w, h;
            if (data == null || !Png.TryDecode(data, out w, out h, out pixels))
            {
                // Unity shows a red question mark on failure; the size becomes 8x8.
                Resize(8, 8);
                for (int i = 0; i < m_Pixels.Length; i++) m_Pixels[i] = Color.red;
                return false;
            }
            m_Width = w;
            m_Height = h;
            m_Pixels = pixels;
            return true;
        }

        // A small PNG reader: colour types 0, 2, 3, 4 and 6 at 8 bits, no interlace.
        private static class Png
        {
            public static bool TryDecode(byte[] data, out int width, out int height, out Color[] pixels)
            {
                width = height = 0;
                pixels = null;
                byte[] sig = { 137, 80, 78, 71, 13, 10, 26, 10 };
                if (data.Length < 8) return false;
                for (int i = 0; i < 8; i++)
                {
                    if (data[i] != sig[i]) return false;
                }
                int pos = 8;
                int bitDepth = 0, colorType = 0, interlace = 0;
                byte[] palette = null;
                byte[] alpha = null;
                MemoryStream idat = new MemoryStream();
                while (pos + 8 <= data.Length)
                {
                    int len = (data[pos] << 24) | (data[pos + 1] << 16) | (data[pos + 2] << 8) | data[pos + 3];
                    string type = System.Text.Encoding.ASCII.GetString(data, pos + 4, 4);
                    int start = pos + 8;
                    if (len < 0 || start + len > data.Length) return false;
                    switch (type)
                    {
                        case "IHDR":
                            width = ReadInt(data, start);
                            height = ReadInt(data, start + 4);
                            bitDepth = data[start + 8];
                            colorType = data[start + 9];
                            interlace = data[start + 12];
                            break;
                        case "PLTE":
                            palette = new byte[len];
                            Array.Copy(data, start, palette, 0, len);
                            break;
                        case "tRNS":
                            alpha = new byte[len];
                            Array.Copy(data, start, alpha, 0, len);
                            break;
                        case "IDAT":
                            idat.Write(data, start, len);
                            break;
                    }
                    if (type == "IEND") break;
                    pos = start + len + 4;
                }
                if (width <= 0 || height <= 0 || bitDepth != 8 || interlace != 0) return false;
                int channels;
                switch (colorType)
                {
                    case 0: channels = 1; break;
                    case 2: channels = 3; break;
                    case 3: channels = 1; break;
                    case 4: channels = 2; break;
                    case 6: channels = 4; break;
                    default: return false;
                }
                if (colorType == 3 && palette == null) return false;
                byte[] raw;
                try
                {
                    idat.Position = 0;
                    using (ZLibStream z = new ZLibStream(idat, CompressionMode.Decompress))
                    using (MemoryStream output = new MemoryStream())
                    {
                        z.CopyTo(output);
                        raw = output.ToArray();
                    }
                }
                catch (InvalidDataException)
                {
                    return false;
                }
                int stride = width * channels;
                if (raw.Length < (stride + 1) * height) return false;
                byte[] prev = new byte[stride];
                byte[] line = new byte[stride];
                pixels = new Color[width * height];
                for (int y = 0; y < height; y++)
                {
                    int off = y * (stride + 1);
                    int filter = raw[off];
                    for (int x = 0; x < stride; x++)
                    {
                        int a = x >= channels ? line[x - channels] : 0;
                        int b = prev[x];
                        int c = x >= channels ? prev[x - channels] : 0;
                        int v = raw[off + 1 + x];
                        switch (filter)
                        {
                            case 1: v += a; break;
                            case 2: v += b; break;
                            case 3: v += (a + b) / 2; break;
                            case 4: v += Paeth(a, b, c); break;
                        }
                        line[x] = (byte)v;
                    }
                    // PNG rows run top to bottom; Unity's rows run bottom to top.
                    int row = height - 1 - y;
                    for (int x = 0; x < width; x++)
                    {
                        int p = x * channels;
                        Color32 c32;
                        switch (colorType)
                        {
                            case 0:
                                c32 = new Color32(line[p], line[p], line[p], 255);
                                break;
                            case 2:
                                c32 = new Color32(line[p], line[p + 1], line[p + 2], 255);
                                break;
                            case 3:
                                int idx = line[p];
                                byte al = alpha != null && idx < alpha.Length ? alpha[idx] : (byte)255;
                                c32 = idx * 3 + 2 < palette.Length ? new Color32(palette[idx * 3], palette[idx * 3 + 1], palette[idx * 3 + 2], al) : new Color32(0, 0, 0, 255);
                                break;
                            case 4:
                                c32 = new Color32(line[p], line[p], line[p], line[p + 1]);
                                break;
                            default:
                                c32 = new Color32(line[p], line[p + 1], line[p + 2], line[p + 3]);
                                break;
                        }
                        pixels[row * width + x] = c32;
                    }
                    byte[] t = prev;
                    prev = line;
                    line = t;
                }
                return true;
            }

            private static int ReadInt(byte[] d, int i)
            {
                return (d[i] << 24) | (d[i + 1] << 16) | (d[i + 2] << 8) | d[i + 3];
            }

            private static int Paeth(int a, int b, int c)
            {
                int p = a + b - c;
                int pa = Math.Abs(p - a);
                int pb = Math.Abs(p - b);
                int pc = Math.Abs(p - c);
                if (pa <= pb && pa <= pc) return a;
                return pb <= pc ? b : c;
            }
        }
    }
}
