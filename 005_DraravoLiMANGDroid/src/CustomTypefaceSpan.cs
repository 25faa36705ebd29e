/*
 * A text span that draws and measures its text with the Arial font bundled in the app assets. It
 * ignores the family name passed to the base span. Each instance loads the font when it is
 * constructed. Both the draw and the measure paths set that font on the paint, and any exception
 * is logged.
 */
using System;

using Android.App;
using Android.Text;
using Android.Text.Style;
using Android.Graphics;
using Draravo.LiMA_NG.Common;


namespace Draravo.LiMA_NG.Droid
{

   public class CustomTypefaceSpan : TypefaceSpan
    {
      Typeface customFontTypeface = Typeface.CreateFromAsset(Application.Context.Assets, "fonts/ARIAL.TTF");
      public CustomTypefaceSpan(string family) : base(family)
        {

        }
      public override void UpdateDrawState(TextPaint ds)
        {
            try
            {
                applyCustomTypeFace(ds, customFontTypeface);
            }
            catch (Exception ex)
            {
                NGLog.Logger().Error(ex, "Exception");
            }

        }
      public override void UpdateMeasureState(TextPaint paint)
        {
            try
            {
                applyCustomTypeFace(paint, customFontTypeface);
            }

            catch (Exception ex)
            {
                NGLog.Logger().Error(ex, "Exception");
            }

        }

      private static void applyCustomTypeFace(Paint paint, Typeface tf)
        {

            paint.SetTypeface(tf);
        }
    }
}
