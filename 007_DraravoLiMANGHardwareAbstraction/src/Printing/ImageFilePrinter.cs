using Android.Graphics;
using Android.Text;
using Draravo.LiMA_NG.HardwareAbstraction.Printing;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Draravo.LiMA_NG.HardwareAbstraction.Droid.Printing
{
    /// <summary>
    /// Printer to be used for image capturing instead of 
    /// actual printer e.g. printing label.
    /// </summary>
    public class ImageFilePrinter : Printer
    {
        #region Class constructor(s).

        public ImageFilePrinter(ITransport transport, Dictionary<string, object> parameters)
            : base(transport, parameters)
        { }

        #endregion

        #region Class public properties.

        /// <summary>
        /// Description of the printer instance.
        /// </summary>
        public override string Descriptor
        {
            get { return "ImageFilePrinter"; }
        }

        #endregion

        #region Class protected properties.

        /// <summary>
        /// Holds printer status if any.
        /// </summary>
        protected override string LastPrinterStatusAsString
        {
            get { return String.Empty; }
        }

        #endregion

        #region Class methods.

        /// <summary>
        /// Gets the bytes of the printed image.
        /// </summary>
        /// <returns>Printed image as PNG bytes.</returns>
        public override Byte[] GetPrintedImageStream()
        {
            // This stays null until a job has been ended. After that it keeps the last rendered
            // image until the next EndPrintJob replaces it.
            return imageBytes;
        }

        /// <summary>
        /// Called by protected Print() method to begin printing.
        /// </summary>
        /// <param name="pl">ParsedLayout instance as printing data.</param>
        protected override Task BeginPrintJob(Common.ParsedLayout pl)
        {
            return Task.Run(() =>
            {
                // Content is reset at the start of every job, so elements from an earlier job
                // never reach the next image.
                content = new List<Tuple<int, object>>();
            });
        }

        /// <summary>
        /// Called by protected Print() method to end printing.
        /// </summary>
        protected override Task EndPrintJob()
        {
            return Task.Run(() =>
            {
                try 
                {
                    int maxLineWidthInPixels = 0, totalHeight = 0;
                    var textbounds = new Android.Graphics.Rect();
                    Bitmap bitmap;
                    // if the last content is text, trim its trailing blank lines
                    if (content.Last().Item1 == 0) 
                    {
                        var lines = new List<String>();
                        // Line endings are normalized before splitting, so a text ending in "\n"
                        // yields an empty last entry, which the loop below removes.
                        lines.AddRange(NormalizeLineEnding(content.Last().Item2 as String).Split('\n'));

                        // remove blank lines at the end of the label
                        do
                        {
                            // Trimming stops at the first line from the end that has visible
                            // characters. Blank lines inside the text are kept.
                            if (!String.IsNullOrWhiteSpace(lines.Last()))
                            {
                                break;
                            }
                            lines.RemoveAt(lines.Count - 1);
                        }
                        while (lines.Count > 0);

                        // remove the untrimmed text element
                        content.RemoveAt(content.Count - 1);

                        // add the trimmed text as new label element
                        if (lines.Count > 0)
                        {
                            // When every line was blank, the text element is dropped entirely
                            // instead of being re-added as an empty string.
                            content.Add(new Tuple<int, object>(CMD_TEXT, string.Join("\n", lines)));
                        }
                    }

                    // simulate printing for text
                    // to decide about width of final image
                    using (var p = new TextPaint(PaintFlags.AntiAlias | PaintFlags.LinearText))
                    {
                        // These paint settings are for measuring only. The drawing paint below
                        // must use the same size and typeface, or widths and heights will not
                        // match the drawn text.
                        p.TextSize = 30;
                        p.Color = Color.Black;
                        p.SetTypeface(Typeface.Monospace);

                        foreach (var c in content)
                        {
                            if (c.Item1 == CMD_TEXT)
                            {
                                foreach (var line in NormalizeLineEnding(c.Item2 as String).Split('\n'))
                                {
                                    p.GetTextBounds(line, 0, line.Length, textbounds);
                                    // Line height comes from the font's ascent and descent, not
                                    // from the text bounds. Blank lines therefore still take a
                                    // full line of height.
                                    totalHeight += (int)(p.Descent() - p.Ascent());

                                    var lineWidth = (int)Math.Ceiling(p.MeasureText(line));
                                    if (maxLineWidthInPixels < lineWidth)
                                    {
                                        maxLineWidthInPixels = lineWidth;
                                    }
                                }
                            }
                        }

                        // Images are measured in a second pass because their scaled height depends
                        // on the widest text line. All text must be measured before any image.
                        foreach (var c in content)
                        {
                            if (c.Item1 == CMD_IMAGE)
                            {
                                var bmp = c.Item2 as Bitmap;
                                // Each image is scaled to the widest text line and keeps its
                                // aspect ratio, plus a 10 px gap. For example, a 200x100 bitmap
                                // with a 400 px text width takes 100*400/200 = 200 px, plus 10 =
                                // 210 px.
                                totalHeight += 10 + ((bmp.Height * maxLineWidthInPixels) / bmp.Width);
                            }
                        }

                        // now print actual text
                        bitmap = Bitmap.CreateBitmap(maxLineWidthInPixels + 12, totalHeight, Bitmap.Config.Argb8888);
                        // The bitmap is 12 px wider than the widest line to leave a 6 px margin on
                        // each side. Text and images are drawn at x = 6.
                        var canvas = new Canvas(bitmap);

                        // The canvas is filled white first so areas without content are white in
                        // the PNG rather than transparent.
                        canvas.DrawColor(Color.White);

                        // starting position for drawing
                        var y = 0;

                        // define paint pen for drawing
                        var paint = new Paint();

                        paint.Color = Color.Black;
                        paint.SetTypeface(Typeface.Monospace);
                        paint.TextSize = 30;

                        // convert to grayscale
                        var cm = new ColorMatrix();
                        // A saturation of 0 turns colour images into grayscale when drawn. Black
                        // text is unaffected.
                        cm.SetSaturation(0);
                        paint.SetColorFilter(new ColorMatrixColorFilter(cm));

                        foreach (var c in content)
                        {
                            if (c.Item1 == CMD_TEXT)
                            {
                                foreach (var line in NormalizeLineEnding(c.Item2 as String).Split('\n'))
                                {
                                    canvas.DrawText(line, 6, y - p.Ascent(), paint);
                                    // The advance uses the metrics of the measuring paint, so the
                                    // drawn height matches the totalHeight computed above.
                                    y += (int)(p.Descent() - p.Ascent());
                                }
                            }
                            else if (c.Item1 == CMD_IMAGE)
                            {
                                var bmp   = c.Item2 as Bitmap; // source
                                var src   = new Rect(0, 0, bmp.Width, bmp.Height);
                                // The destination starts 5 px below y, which splits the 10 px gap
                                // into 5 px above and 5 px below the image. The destination width
                                // equals the text width, so images line up with the text column.
                                var part  = new Rect(6, y+5, maxLineWidthInPixels + 6, y+5 + ((bmp.Height * maxLineWidthInPixels) / bmp.Width));
                                
                                canvas.DrawBitmap(bmp, src, part, paint);
                                // This advance must match the height added in the measuring pass,
                                // or the bitmap height and the drawn content will disagree.
                                y += 10 + ((bmp.Height * maxLineWidthInPixels) / bmp.Width);
                            }
                        }
                    }

                    using (var ms = new System.IO.MemoryStream())
                    {
                        // PNG is lossless, so the quality value has no effect on the output.
                        bitmap.Compress(Bitmap.CompressFormat.Png, 0, ms);
                        imageBytes = ms.ToArray();
                    }
                }
                catch (Exception ex)
                {
                    // Any rendering failure reaches callers as a PrinterException, with the
                    // original exception kept as the inner exception.
                    throw new PrinterException("Image rendering failed with exception", ex);
                }
            });
        }

        /// <summary>
        /// Barcodes are not rendered.
        /// </summary>
        /// <param name="barcode">Barcode parameters.</param>
        protected override Task PrintBarcode(Dictionary<string, object> barcode)
        {
            return Task.Run(() =>
            {

            });
        }

        /// <summary>
        /// Binary data is not rendered.
        /// </summary>
        /// <param name="binary">Binary to print.</param>
        protected override Task PrintBinary(Dictionary<string, object> binary)
        {
            return Task.Run(() =>
            {

            });
        }

        /// <summary>
        /// Adds image object to the printer content.
        /// </summary>
        /// <param name="image">Image to print.</param>
        protected override Task PrintImage(Dictionary<string,object> image)
        {
            return Task.Run(() =>
            {
                // The "data" entry is stored unchanged. The rendering step reads it as a Bitmap.
                content.Add(
                    new Tuple<int,object>(CMD_IMAGE, image["data"])
                );
            });
        }

        /// <summary>
        /// Adds text string to the printer content.
        /// </summary>
        /// <param name="text">Text to print.</param>
        protected override Task PrintText(String text)
        {
            return Task.Run(() =>
            {
                content.Add(
                    new Tuple<int,object>(CMD_TEXT, text)
                );
            });
        }

        /// <summary>
        /// Font settings are ignored.
        /// </summary>
        /// <param name="font">Dictionary containing properties and values for font.</param>
        protected override Task SetFont(Dictionary<string, object> font)
        {
            return Task.Run(() =>
            {

            });
        }

        /// <summary>
        /// Page settings are ignored.
        /// </summary>
        /// <param name="page">Dictionary containing properties and values for page.</param>
        protected override Task SetPage(Dictionary<string, object> page)
        {
            return Task.Run(() =>
            {

            });
        }

        /// <summary>
        /// The image printer is always ready.
        /// </summary>
        protected override Task WaitUntilPrinterIsReady(int timeout)
        {
            return Task.Run(() =>
            {

            });
        }

        #endregion

        #region Class private fields.

        /// <summary>
        /// Content type of a text element.
        /// </summary>
        private const int CMD_TEXT = 0;

        /// <summary>
        /// Content type of an image element.
        /// </summary>
        private const int CMD_IMAGE = 1;

        /// <summary>
        /// Printer content to for final production.
        /// </summary>
        private List<Tuple<Int32, Object>> content;

        /// <summary>
        /// Byte stream of printed image.
        /// </summary>
        private Byte[] imageBytes;

        #endregion

        #region Class private methods.

        /// <summary>
        /// replaces the combinations \r\n and \n\r by \n
        /// </summary>
        /// <param name="s"></param>
        /// <returns></returns>
        private String NormalizeLineEnding(Object s)
        {
            if (s is String)
            {
                // "\r\n" is replaced before "\n\r", so "a\r\nb" becomes "a\nb". A lone "\r" is
                // left unchanged.
                return (s as String).Replace("\r\n", "\n")
                                    .Replace("\n\r", "\n");
            }
            // Anything that is not a string becomes an empty string, which later splits into a
            // single empty line.
            return String.Empty;
        }

        #endregion
    }
}
