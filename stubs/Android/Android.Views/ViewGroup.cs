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
        private readonly System.Collections.Generic.List<View> children = new System.Collections.Generic.List<View>();

        public virtual int ChildCount => children.Count;
        public virtual View GetChildAt(int index) { return index >= 0 && index < children.Count ? children[index] : null; }
        public virtual int IndexOfChild(View child) { return children.IndexOf(child); }
        public virtual void AddView(View child) { AddView(child, -1); }
        public virtual void AddView(View child, int index)
        {
            if (child.Parent != null)
            {
                throw new Java.Lang.IllegalStateException("The specified child already has a parent. You must call removeView() on the child's parent first.");
            }

            child.Parent = this;
            children.Insert(index < 0 || index > children.Count ? children.Count : index, child);
        }
        public virtual void AddView(View child, LayoutParams @params) { child.LayoutParameters = @params; AddView(child); }
        public virtual void RemoveView(View view) { if (children.Remove(view)) view.Parent = null; }
        public virtual void RemoveViewAt(int index) { RemoveView(GetChildAt(index)); }
        internal void RemoveAllViews() { foreach (var child in children) child.Parent = null; children.Clear(); }
        public virtual void RemoveAllViewsInLayout() { RemoveAllViews(); }

        internal override View FindViewTraversal(int id)
        {
            if (Id == id)
            {
                return this;
            }

            foreach (var child in children.ToArray())
            {
                var found = child.FindViewTraversal(id);
                if (found != null)
                {
                    return found;
                }
            }

            return null;
        }

        public partial class LayoutParams : Java.Lang.Object
        {
            public const int MatchParent = -1;
            public const int FillParent = -1;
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
            public int TopMargin { get; set; }
            public int RightMargin { get; set; }
            public int BottomMargin { get; set; }
            public virtual void SetMargins(int left, int top, int right, int bottom) { }
        }
    }
}
