// Stand-in for the Android host (Mono.Android): a view that shows an image.
using Android.Content;
using Android.Graphics;
using Android.Views;

namespace Android.Widget
{
    public partial class ImageView : View
    {
        public ImageView(Context context) : base(context) { }
        /// <summary>
        /// Shows no image here; Android loads and draws the resource.
        /// </summary>
        public virtual void SetImageResource(int resId) { }
        public virtual void SetScaleType(ScaleType scaleType) { }

        public sealed partial class ScaleType : Java.Lang.Object
        {
            public static ScaleType CenterInside { get; } = new ScaleType();
        }

        public ImageView(Context context, Android.Util.IAttributeSet attrs) : base(context, attrs) { }
        public ImageView(Context context, Android.Util.IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
    }
}
