// Stands in for part of the Unity engine: assets (Resources, TextAsset, Texture2D, Sprite, Font,
// Material). Images keep only their encoded bytes and size; no pixels are drawn.
using System;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace UnityEngine
{
    // Files under the resources folder. A text file loads as a TextAsset, an image as a blank
    // Texture2D or Sprite named after the file.
    public static class Resources
    {
        // Set by the host.
        public static string root = Path.Combine(AppContext.BaseDirectory, "Resources");

        static readonly string[] textExtensions = { ".txt", ".html", ".htm", ".xml", ".bytes", ".json", ".csv", ".yaml", ".fnt" };
        static readonly string[] imageExtensions = { ".png", ".jpg", ".jpeg" };

        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }

        public static T Load<T>(string path) where T : Object
        {
            return (T)Load(path, typeof(T));
        }

        public static Object Load(string path, Type systemTypeInstance)
        {
            string file = Path.Combine(root, path);
            string dir = Path.GetDirectoryName(file);
            if (!Directory.Exists(dir))
            {
                return null;
            }
            string name = Path.GetFileName(file);
            foreach (string candidate in Directory.GetFiles(dir))
            {
                if (Path.GetFileNameWithoutExtension(candidate) != name)
                {
                    continue;
                }
                string extension = Path.GetExtension(candidate).ToLowerInvariant();
                Object asset = null;
                if (Array.IndexOf(textExtensions, extension) >= 0)
                {
                    asset = new TextAsset(File.ReadAllBytes(candidate));
                }
                else if (Array.IndexOf(imageExtensions, extension) >= 0)
                {
                    Texture2D texture = new Texture2D(1, 1);
                    texture.LoadImage(File.ReadAllBytes(candidate));
                    texture.name = name;
                    if (systemTypeInstance == typeof(Sprite))
                    {
                        asset = Sprite.Create(texture, new Rect(0f, 0f, texture.width, texture.height), new Vector2(0.5f, 0.5f));
                    }
                    else
                    {
                        asset = texture;
                    }
                }
                if (asset != null && systemTypeInstance.IsInstanceOfType(asset))
                {
                    asset.name = name;
                    return asset;
                }
            }
            return null;
        }
    }

    public class TextAsset : Object
    {
        readonly byte[] data;

        internal TextAsset(byte[] data)
        {
            this.data = data;
        }

        public string text
        {
            get { return Encoding.UTF8.GetString(data).TrimStart('\uFEFF'); }
        }
    }

    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    public class Texture2D : Texture
    {
        byte[] encoded;

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        // Takes PNG or JPG bytes: the size is read from them and the bytes kept.
        public bool LoadImage(byte[] data)
        {
            int w, h;
            if (!ReadSize(data, out w, out h))
            {
                return false;
            }
            width = w;
            height = h;
            encoded = data;
            return true;
        }

        public byte[] EncodeToPNG()
        {
            // Unity's EncodeToPNG encodes the texture's current pixels, whereas this stub returns
            // the PNG bytes it was loaded with, unchanged, or a blank transparent PNG of the
            // current size for a texture loaded from JPG bytes or never loaded.
            return encoded != null && encoded[0] == 0x89 ? encoded : BlankPng(width, height);
        }

        static bool ReadSize(byte[] data, out int w, out int h)
        {
            w = h = 0;
            if (data == null || data.Length < 24)
            {
                return false;
            }
            if (data[0] == 0x89 && data[1] == 'P' && data[2] == 'N' && data[3] == 'G')
            {
                w = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
                h = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
                return true;
            }
            if (data[0] == 0xFF && data[1] == 0xD8)
            {
                // Walks the JPEG segments to the frame header (SOF0..SOF15 but DHT, JPG, DAC).
                int i = 2;
                while (i + 9 < data.Length && data[i] == 0xFF)
                {
                    int marker = data[i + 1];
                    if (marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC)
                    {
                        h = (data[i + 5] << 8) | data[i + 6];
                        w = (data[i + 7] << 8) | data[i + 8];
                        return true;
                    }
                    i += 2 + ((data[i + 2] << 8) | data[i + 3]);
                }
            }
            return false;
        }

        // A transparent image of the given size.
        static byte[] BlankPng(int w, int h)
        {
            MemoryStream raw = new MemoryStream();
            using (ZLibStream z = new ZLibStream(raw, CompressionLevel.Optimal, true))
            {
                byte[] row = new byte[1 + w * 4];
                for (int y = 0; y < h; y++)
                {
                    z.Write(row, 0, row.Length);
                }
            }
            MemoryStream png = new MemoryStream();
            png.Write(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G', 13, 10, 26, 10 }, 0, 8);
            byte[] header = new byte[13];
            WriteInt(header, 0, w);
            WriteInt(header, 4, h);
            header[8] = 8; // bit depth
            header[9] = 6; // RGBA
            WriteChunk(png, "IHDR", header);
            WriteChunk(png, "IDAT", raw.ToArray());
            WriteChunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        static void WriteInt(byte[] buffer, int offset, int value)
        {
            buffer[offset] = (byte)(value >> 24);
            buffer[offset + 1] = (byte)(value >> 16);
            buffer[offset + 2] = (byte)(value >> 8);
            buffer[offset + 3] = (byte)value;
        }

        static void WriteChunk(Stream stream, string type, byte[] data)
        {
            byte[] chunk = new byte[12 + data.Length];
            WriteInt(chunk, 0, data.Length);
            Encoding.ASCII.GetBytes(type, 0, 4, chunk, 4);
            Array.Copy(data, 0, chunk, 8, data.Length);
            uint crc = 0xFFFFFFFF;
            for (int i = 4; i < 8 + data.Length; i++)
            {
                crc ^= chunk[i];
                for (int k = 0; k < 8; k++)
                {
                    crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
                }
            }
            WriteInt(chunk, 8 + data.Length, (int)~crc);
            stream.Write(chunk, 0, chunk.Length);
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }

        Sprite()
        {
        }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            // The rect and pivot arguments are ignored and the sprite keeps only its texture,
            // whereas Unity's Sprite.Create keeps them as the sprite's rect and pivot.
            Sprite sprite = new Sprite();
            sprite.texture = texture;
            return sprite;
        }
    }

    public class Font : Object
    {
    }

    public class Material : Object
    {
        public Texture mainTexture;

        internal Material()
        {
        }

        /// <summary>
        /// Copies only the name and mainTexture, whereas Unity's copy constructor also copies the
        /// shader and the source material's other properties.
        /// </summary>
        public Material(Material source)
        {
            name = source.name;
            mainTexture = source.mainTexture;
        }
    }
}
