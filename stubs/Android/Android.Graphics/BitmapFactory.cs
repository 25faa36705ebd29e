// Stand-in for the Android host (Mono.Android): Android.Graphics.BitmapFactory.
// DecodeByteArray reads back the PNGs that Bitmap.Compress writes.
namespace Android.Graphics
{
    public partial class BitmapFactory : Java.Lang.Object
    {
        /// <summary>
        /// Reads a PNG as Bitmap.Compress writes it (8-bit RGBA, no row filter); anything else
        /// is not decoded and gives null.
        /// </summary>
        public static Bitmap DecodeByteArray(byte[] data, int offset, int length)
        {
            if (data == null || length < 33 || data[offset + 1] != 0x50 || data[offset + 25] != 6)
            {
                return null;
            }
            int width = ReadInt(data, offset + 16), height = ReadInt(data, offset + 20);
            var compressed = new System.IO.MemoryStream();
            for (int position = offset + 8; position + 8 <= offset + length;)
            {
                int size = ReadInt(data, position);
                if (System.Text.Encoding.ASCII.GetString(data, position + 4, 4) == "IDAT")
                {
                    compressed.Write(data, position + 8, size);
                }
                position += 12 + size;
            }
            compressed.Position = 0;
            var raw = new System.IO.MemoryStream();
            using (var zlib = new System.IO.Compression.ZLibStream(compressed, System.IO.Compression.CompressionMode.Decompress))
            {
                zlib.CopyTo(raw);
            }
            byte[] rows = raw.ToArray();
            var bitmap = Bitmap.CreateBitmap(width, height, Bitmap.Config.Argb8888);
            for (int y = 0; y < height; y++)
            {
                int row = y * (1 + 4 * width);
                if (rows[row] != 0)
                {
                    return null;
                }
                for (int x = 0; x < width; x++)
                {
                    int pixel = row + 1 + 4 * x;
                    bitmap.SetPixel(x, y, (rows[pixel + 3] << 24) | (rows[pixel] << 16) | (rows[pixel + 1] << 8) | rows[pixel + 2]);
                }
            }
            return bitmap;
        }

        private static int ReadInt(byte[] data, int position)
        {
            return (data[position] << 24) | (data[position + 1] << 16) | (data[position + 2] << 8) | data[position + 3];
        }

        public static Bitmap DecodeResource(Android.Content.Res.Resources res, int id) { return null; }
    }
}
