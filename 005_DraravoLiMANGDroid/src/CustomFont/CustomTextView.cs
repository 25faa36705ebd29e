/*
 * TextView that applies a font file from the app assets the moment it is built; all three
 * constructors route through init, so XML-inflated and code-created views look the same.
 */
using Android.Content;
using Android.Graphics;
using Android.Util;
using Android.Widget;

namespace Draravo.LiMA_NG.Droid.CustomFont
{
    public class CustomTextView : TextView
    {
        public CustomTextView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
            init();
        }

        public CustomTextView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            init();
        }

        public CustomTextView(Context context) : base(context)
        {
            init();
        }

        public void init()
        {
            // Reads the asset anew for every instance, using the application's assets rather than
            // the view's own context.
            var tf = Typeface.CreateFromAsset(Android.App.Application.Context.Assets, "fonts/ARIALBD.TTF");
            // Normal style, since the weight comes from the font file itself.
            SetTypeface(tf, Android.Graphics.TypefaceStyle.Normal);
        }
    }
}
