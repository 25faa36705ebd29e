// Stand-in for the Android host (Mono.Android): Android.Graphics.
// A bitmap keeps its pixels (ARGB) and compresses them to a real PNG; nothing draws glyphs into it.
using System.IO;
using System.IO.Compression;

namespace Android.Graphics
{
    public partial class Bitmap : Java.Lang.Object
    {
        public enum Config
        {
            Alpha8,
            Rgb565,
            Argb8888
        }

        public enum CompressFormat
        {
            Jpeg,
            Png,
            Webp
        }

        private int[] pixels;

        public int Width { get; private set; }

        public int Height { get; private set; }

        public static Bitmap CreateBitmap(int width, int height, Config config)
        {
            if (width <= 0 || height <= 0)
            {
                throw new Java.Lang.IllegalArgumentException();
            }
            // The config is ignored: every bitmap keeps one ARGB int per pixel, while Android
            // stores Alpha8 and Rgb565 in fewer bytes per pixel.
            return new Bitmap { Width = width, Height = height, pixels = new int[width * height] };
        }

        public int GetPixel(int x, int y)
        {
            // Nothing checks the bounds here. An x past the width reads from the next row, and an
            // index outside the array throws IndexOutOfRangeException; Android throws
            // IllegalArgumentException for any pixel outside the bitmap.
            return pixels[y * Width + x];
        }

        public void SetPixel(int x, int y, int color)
        {
            pixels[y * Width + x] = color;
        }

        public void EraseColor(int color)
        {
            for (int i = 0; i < pixels.Length; i++)
            {
                pixels[i] = color;
            }
        }

        /// <summary>
        /// Writes the pixels as PNG (8-bit RGBA); other formats are not written and give false.
        /// </summary>
        public bool Compress(CompressFormat format, int quality, Stream stream)
        {
            if (format != CompressFormat.Png)
            {
                return false;
            }
            var header = new MemoryStream();
            WriteInt(header, Width);
            WriteInt(header, Height);
            header.Write(new byte[] { 8, 6, 0, 0, 0 }, 0, 5);
            var data = new MemoryStream();
            using (var zlib = new ZLibStream(data, CompressionLevel.Optimal, true))
            {
                for (int y = 0; y < Height; y++)
                {
                    zlib.WriteByte(0);
                    for (int x = 0; x < Width; x++)
                    {
                        int argb = pixels[y * Width + x];
                        zlib.Write(new byte[] { (byte)(argb >> 16), (byte)(argb >> 8), (byte)argb, (byte)(argb >> 24) }, 0, 4);
                    }
                }
            }
            stream.Write(new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A }, 0, 8);
            WriteChunk(stream, "IHDR", header.ToArray());
            WriteChunk(stream, "IDAT", data.ToArray());
            WriteChunk(stream, "IEND", new byte[0]);
            return true;
        }

        private static void WriteChunk(Stream stream, string type, byte[] content)
        {
            var typeAndContent = new byte[4 + content.Length];
            System.Text.Encoding.ASCII.GetBytes(type, 0, 4, typeAndContent, 0);
            content.CopyTo(typeAndContent, 4);
            WriteInt(stream, content.Length);
            stream.Write(typeAndContent, 0, typeAndContent.Length);
            uint crc = 0xFFFFFFFF;
            foreach (byte b in typeAndContent)
            {
                crc ^= b;
                for (int k = 0; k < 8; k++)
                {
                    crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
                }
            }
            WriteInt(stream, (int)~crc);
        }

        private static void WriteInt(Stream stream, int value)
        {
            stream.Write(new byte[] { (byte)(value >> 24), (byte)(value >> 16), (byte)(value >> 8), (byte)value }, 0, 4);
        }

        /// <summary>
        /// Copies the region of the source; the matrix is not applied (no transformed drawing here).
        /// </summary>
        public static Bitmap CreateBitmap(Bitmap source, int x, int y, int width, int height, Matrix m, bool filter)
        {
            var bitmap = CreateBitmap(width, height, Config.Argb8888);
            for (int row = 0; row < height; row++)
            {
                for (int column = 0; column < width; column++)
                {
                    bitmap.pixels[row * width + column] = source.GetPixel(x + column, y + row);
                }
            }
            return bitmap;
        }

        /// <summary>
        /// Scales by taking the nearest source pixel.
        /// </summary>
        public static Bitmap CreateScaledBitmap(Bitmap src, int dstWidth, int dstHeight, bool filter)
        {
            var bitmap = CreateBitmap(dstWidth, dstHeight, Config.Argb8888);
            for (int row = 0; row < dstHeight; row++)
            {
                for (int column = 0; column < dstWidth; column++)
                {
                    // The filter flag is ignored. Android blends neighbouring pixels when it is
                    // true.
                    bitmap.pixels[row * dstWidth + column] = src.GetPixel(column * src.Width / dstWidth, row * src.Height / dstHeight);
                }
            }
            return bitmap;
        }
    }
}
