// Stand-in for Unity's textures and sprites (Texture, Texture2D, Sprite, Renderer, SpriteRenderer): PNG bytes and sizes, no pixels.
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }

    public class Texture2D : Texture
    {
        byte[] png;

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        // Keeps the PNG bytes and takes the size from the IHDR chunk; false (size kept) for anything else.
        public bool LoadImage(byte[] data)
        {
            // Only PNG data is accepted; Unity's LoadImage also decodes JPG, which gives false
            // here.
            if (data == null || data.Length < 24 || data[0] != 0x89 || data[1] != 'P' || data[2] != 'N' || data[3] != 'G'
                || data[12] != 'I' || data[13] != 'H' || data[14] != 'D' || data[15] != 'R')
                return false;
            png = data;
            width = BigEndian(data, 16);
            height = BigEndian(data, 20);
            return true;
        }

        // The kept PNG bytes, or a blank (transparent) PNG of this size.
        public byte[] EncodeToPNG()
        {
            // The loaded bytes come back unchanged, where Unity encodes the texture's current
            // pixels.
            return png ?? BlankPng(width, height);
        }

        static int BigEndian(byte[] b, int i)
        {
            return (b[i] << 24) | (b[i + 1] << 16) | (b[i + 2] << 8) | b[i + 3];
        }

        static byte[] BlankPng(int w, int h)
        {
            w = Mathf.Max(w, 1);
            h = Mathf.Max(h, 1);
            MemoryStream file = new MemoryStream();
            file.Write(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G', 13, 10, 26, 10 }, 0, 8);
            MemoryStream ihdr = new MemoryStream();
            WriteInt(ihdr, w);
            WriteInt(ihdr, h);
            ihdr.Write(new byte[] { 8, 6, 0, 0, 0 }, 0, 5); // 8-bit RGBA, no interlace
            Chunk(file, "IHDR", ihdr.ToArray());
            // zlib stream: header, deflated rows (filter byte 0 + zero pixels), Adler-32 of the raw data
            int rowLength = w * 4 + 1;
            MemoryStream zlib = new MemoryStream();
            zlib.WriteByte(0x78);
            zlib.WriteByte(0x9C);
            using (DeflateStream deflate = new DeflateStream(zlib, CompressionMode.Compress, true))
            {
                byte[] row = new byte[rowLength];
                for (int y = 0; y < h; y++) deflate.Write(row, 0, rowLength);
            }
            // Adler-32 of all-zero data: a = 1, b = length mod 65521
            long b = (long)rowLength * h % 65521;
            WriteInt(zlib, (int)((b << 16) | 1));
            Chunk(file, "IDAT", zlib.ToArray());
            Chunk(file, "IEND", new byte[0]);
            return file.ToArray();
        }

        static void WriteInt(Stream s, int v)
        {
            s.WriteByte((byte)(v >> 24)); s.WriteByte((byte)(v >> 16)); s.WriteByte((byte)(v >> 8)); s.WriteByte((byte)v);
        }

        static void Chunk(Stream s, string type, byte[] data)
        {
            byte[] typed = new byte[4 + data.Length];
            for (int i = 0; i < 4; i++) typed[i] = (byte)type[i];
            data.CopyTo(typed, 4);
            WriteInt(s, data.Length);
            s.Write(typed, 0, typed.Length);
            uint crc = 0xFFFFFFFF;
            foreach (byte x in typed)
            {
                crc ^= x;
                for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
            }
            WriteInt(s, (int)~crc);
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public Vector2 pivot { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite { texture = texture, rect = rect, pivot = pivot, name = texture != null ? texture.name : "" };
        }
    }

    public class Renderer : Component
    {
        [SerializeField] bool m_Enabled = true;

        public bool enabled
        {
            get { return m_Enabled; }
            set { m_Enabled = value; }
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;

        // Nothing while hidden.
        public override string Describe()
        {
            if (!enabled) return null;
            return "sprite " + (sprite != null ? sprite.name : "none") + UI.Graphic.ColorNote(color);
        }
    }
}
