// Stand-in for Unity's ImageConversion (UnityEngine.ImageConversionModule): part of the UnityEngine
// stand-in assembly, written for this project; not Unity's code. Nothing is drawn, so a texture's
// pixels are blank (all zero); EncodeToPNG writes them as a valid PNG file of the texture's size.
using System.IO;
using System.IO.Compression;
using System.Text;

namespace UnityEngine
{
    public static class ImageConversion
    {
        // 8-bit RGB or RGBA by the texture's format, as Unity encodes it.
        public static byte[] EncodeToPNG(this Texture2D tex)
        {
            int channels = tex.format == TextureFormat.RGB24 ? 3 : 4;
            byte colorType = (byte)(channels == 3 ? 2 : 6);
            var png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);

            var header = new MemoryStream();
            WriteInt(header, tex.width);
            WriteInt(header, tex.height);
            header.Write(new byte[] { 8, colorType, 0, 0, 0 }, 0, 5);
            Chunk(png, "IHDR", header.ToArray());

            // Each row is a filter byte (0, none) followed by the row's samples.
            var pixels = new MemoryStream();
            using (var z = new ZLibStream(pixels, CompressionLevel.Optimal, true))
            {
                var row = new byte[1 + tex.width * channels];
                for (int y = 0; y < tex.height; y++) z.Write(row, 0, row.Length);
            }
            Chunk(png, "IDAT", pixels.ToArray());
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        static void Chunk(Stream s, string type, byte[] data)
        {
            byte[] name = Encoding.ASCII.GetBytes(type);
            WriteInt(s, data.Length);
            s.Write(name, 0, 4);
            s.Write(data, 0, data.Length);
            uint crc = Crc(0xFFFFFFFFu, name);
            WriteInt(s, (int)(Crc(crc, data) ^ 0xFFFFFFFFu));
        }

        static void WriteInt(Stream s, int v)
        {
            s.WriteByte((byte)(v >> 24)); s.WriteByte((byte)(v >> 16)); s.WriteByte((byte)(v >> 8)); s.WriteByte((byte)v);
        }

        // CRC-32 of the PNG specification (polynomial 0xEDB88320), carried over the chunk type and data.
        static uint Crc(uint crc, byte[] data)
        {
            foreach (byte b in data)
            {
                crc ^= b;
                for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320u ^ (crc >> 1) : crc >> 1;
            }
            return crc;
        }
    }
}
