// Stand-in for the Android host (Mono.Android): a view that holds other views.
using System;
using Android.Content;
using Android.Runtime;

namespace Android.Views
{
    public partial class ViewGroup : View, IViewParent
    {
        public ViewGroup(Context context) : base(context) { }
        protected ViewGroup(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
        public ViewGroup(Context context, Android.Util.IAttributeSet attrs) : base(context, attrs) { }

        public virtual DescendantFocusability DescendantFocusability { get; set; }
        public virtual int ChildCount { get; }
        public virtual View GetChildAt(int index) { return null; }
        public virtual int IndexOfChild(View child) { return -1; }
        public virtual void AddView(View child) { }
        public virtual void AddView(View child, int index) { }
        public virtual void AddView(View child, LayoutParams @params) { }
        public virtual void RemoveViewAt(int index) { }
        public virtual void RemoveAllViewsInLayout() { }

        public partial class LayoutParams : Java.Lang.Object
        {
            public const int MatchParent = -1;
            public const int WrapContent = -2;
            public LayoutParams(int width, int height) { Width = width; Height = height; }
            public LayoutParams(LayoutParams source) { }
            public int Width { get; set; }
            public int Height { get; set; }
        }

        public partial class MarginLayoutParams : LayoutParams
        {
            public MarginLayoutParams(int width, int height) : base(width, height) { }
            public MarginLayoutParams(LayoutParams source) : base(source) { }
            public int LeftMargin { get; set; }
            public virtual void SetMargins(int left, int top, int right, int bottom) { }
        }
    }
}
