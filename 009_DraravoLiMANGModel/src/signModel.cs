/*
 * Holds process-wide signature state in static fields: a signed flag plus two-slot arrays of
 * bitmaps, receiver names and stroke points.
 */
using Android.Graphics;
using System.Drawing;

namespace Draravo.LiMA_NG.Model
{
    public static class signModel
    {
        public static bool HasDriverSigned;
        public static Android.Graphics.Bitmap[] Bitmap = new Android.Graphics.Bitmap[2];
        public static string[] ReceiverName = new string[2];
        public static System.Drawing.PointF[][] Sign = new System.Drawing.PointF[2][];
    }
}
