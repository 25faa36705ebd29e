using Android.Graphics;
using System;
using System.Collections.Generic;

namespace Draravo.LiMA_NG.HardwareAbstraction.Droid.Printing
{
    /// <summary>
    /// Reads the values of the parsed layout's blocks in the same way for every printer language:
    /// text line endings, barcode parameters, font options and image pixels.
    /// </summary>
    internal static class LayoutBlockReader
    {
        /// <summary>
        /// Barcode block of the layout ("*barcode:type,height,hsize,printchars,{$data}").
        /// </summary>
        internal class BarcodeBlock
        {
            public string Type;
            public int Height;
            public int ModuleWidth;
            public bool PrintText;
            public string Data;
        }

        /// <summary>
        /// Text style set by the layout's font blocks. A font block is a comma separated list of
        /// "normal" (back to plain text), "bold", "underline", "double" (twice as wide and high),
        /// "wide" and "tall"; other words are left to the printer's own language.
        /// </summary>
        internal class FontStyle
        {
            public bool Bold;
            public bool Underline;
            public int WidthFactor = 1;
            public int HeightFactor = 1;
        }

        /// <summary>
        /// "\r\n" and "\n\r" become "\n".
        /// </summary>
        public static string NormalizeLineEnding(string text)
        {
            return (text ?? String.Empty).Replace("\r\n", "\n").Replace("\n\r", "\n");
        }

        public static BarcodeBlock ReadBarcode(Dictionary<string, object> barcode)
        {
            return new BarcodeBlock
            {
                Type = GetString(barcode, "barcodetype", "CODE128").Trim().ToUpperInvariant(),
                Height = GetInt(barcode, "barcodeheight", 80),
                ModuleWidth = GetInt(barcode, "barcodehsize", 2),
                PrintText = IsYes(GetString(barcode, "barcodeprintchars", "0")),
                Data = GetString(barcode, "data", String.Empty)
            };
        }

        /// <summary>
        /// Applies the words of a font block to the current style.
        /// </summary>
        public static void ApplyFont(FontStyle style, Dictionary<string, object> font)
        {
            foreach (var word in GetString(font, "data", String.Empty).Split(new[] { ',', ' ', ';' }, StringSplitOptions.RemoveEmptyEntries))
            {
                switch (word.Trim().ToLowerInvariant())
                {
                    case "normal":
                        style.Bold = false;
                        style.Underline = false;
                        style.WidthFactor = 1;
                        style.HeightFactor = 1;
                        break;
                    case "bold":
                        style.Bold = true;
                        break;
                    case "underline":
                        style.Underline = true;
                        break;
                    case "double":
                        style.WidthFactor = 2;
                        style.HeightFactor = 2;
                        break;
                    case "wide":
                        style.WidthFactor = 2;
                        break;
                    case "tall":
                        style.HeightFactor = 2;
                        break;
                }
            }
        }

        /// <summary>
        /// The bitmap's pixels one bit each, most significant bit first, rows padded to whole
        /// bytes; a bit is set (black) where the pixel is opaque and darker than middle grey.
        /// </summary>
        public static byte[] ToMonochromeRows(Bitmap bitmap, out int bytesPerRow)
        {
            bytesPerRow = (bitmap.Width + 7) / 8;
            var rows = new byte[bytesPerRow * bitmap.Height];

            for (int y = 0; y < bitmap.Height; y++)
            {
                for (int x = 0; x < bitmap.Width; x++)
                {
                    int argb = bitmap.GetPixel(x, y);
                    int luminance = (((argb >> 16) & 0xFF) * 299 + ((argb >> 8) & 0xFF) * 587 + (argb & 0xFF) * 114) / 1000;
                    if (((argb >> 24) & 0xFF) >= 128 && luminance < 128)
                    {
                        rows[y * bytesPerRow + x / 8] |= (byte)(0x80 >> (x % 8));
                    }
                }
            }
            return rows;
        }

        private static string GetString(Dictionary<string, object> block, string key, string defaultValue)
        {
            object value;
            return block.TryGetValue(key, out value) && value != null ? value.ToString() : defaultValue;
        }

        private static int GetInt(Dictionary<string, object> block, string key, int defaultValue)
        {
            int value;
            return Int32.TryParse(GetString(block, key, String.Empty).Trim(), out value) ? value : defaultValue;
        }

        private static bool IsYes(string value)
        {
            switch (value.Trim().ToUpperInvariant())
            {
                case "1":
                case "Y":
                case "YES":
                case "TRUE":
                    return true;
                default:
                    return false;
            }
        }
    }
}
