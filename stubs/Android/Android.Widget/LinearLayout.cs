// Stand-in for the Android host (Mono.Android): a layout of views in a row or column.
using System;
using Android.Content;
using Android.Runtime;
using Android.Views;

namespace Android.Widget
{
    public partial class LinearLayout : ViewGroup
    {
        public LinearLayout(Context context) : base(context) { }
        protected LinearLayout(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
        public LinearLayout(Context context, Android.Util.IAttributeSet attrs) : base(context, attrs) { }

        public virtual Orientation Orientation { get; set; }
        public virtual float WeightSum { get; set; }

        public new partial class LayoutParams : ViewGroup.MarginLayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height) { }
            public LayoutParams(int width, int height, float weight) : base(width, height) { Weight = weight; }
            public LayoutParams(ViewGroup.LayoutParams p) : base(p) { }
            public float Weight { get; set; }
            /// <summary>
            /// Starts at 0 here; Android starts it at -1, so the layout's own gravity applies.
            /// </summary>
            public GravityFlags Gravity { get; set; }
        }
    }
}
