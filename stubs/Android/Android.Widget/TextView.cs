// Stand-in for the Android host (Mono.Android): Android.Widget.TextView.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Text;
using Android.Text.Method;
using Android.Views;
using Android.Views.InputMethods;

namespace Android.Widget
{
    public partial class TextView : Android.Views.View
    {
        public TextView(Context context) : base(context) { }
        protected TextView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
        public TextView(Context context, Android.Util.IAttributeSet attrs) : base(context, attrs) { }

        public virtual string Text { get; set; }
        public virtual string Hint { get; set; }
        public virtual string Error { get; set; }
        public virtual Typeface Typeface { get; set; }
        public virtual InputTypes InputType { get; set; }
        public virtual ImeAction ImeOptions { get; set; }
        public virtual GravityFlags Gravity { get; set; }
        public new virtual TextAlignment TextAlignment { get; set; }
        public virtual float TextSize { get; set; }
        public virtual int LineCount { get; }
        public virtual TextUtils.TruncateAt Ellipsize { get; set; }
        public virtual IKeyListener KeyListener { get; set; }
        public virtual ITransformationMethod TransformationMethod { get; set; }
        public virtual ActionMode.ICallback CustomSelectionActionModeCallback { get; set; }

        public event EventHandler<TextChangedEventArgs> TextChanged;
        public event EventHandler<AfterTextChangedEventArgs> AfterTextChanged;
        public event EventHandler<EditorActionEventArgs> EditorAction;

        public void SetText(string text, BufferType type) { }
        public void SetText(int resid) { }
        public void SetText(Java.Lang.ICharSequence text, BufferType type) { }
        public void SetHint(int resid) { }
        public virtual void SetTextColor(Color color) { }
        public virtual void SetTextSize(Android.Util.ComplexUnitType unit, float size) { }
        public virtual void SetTypeface(Typeface tf, TypefaceStyle style) { }
        public virtual void SetSingleLine(bool singleLine) { }
        public virtual void SetAllCaps(bool allCaps) { }
        public virtual void SetMinWidth(int minPixels) { }
        public virtual void SetHorizontallyScrolling(bool whether) { }
        public virtual void SetTextIsSelectable(bool selectable) { }
        public virtual void SetFilters(IInputFilter[] filters) { }
        public virtual void SetCompoundDrawablesRelativeWithIntrinsicBounds(int start, int top, int end, int bottom) { }
        public virtual Drawable[] GetCompoundDrawables() { return new Drawable[4]; }

        public sealed partial class BufferType : Java.Lang.Object
        {
            public static BufferType Normal { get; } = new BufferType();
            public static BufferType Editable { get; } = new BufferType();
        }

        public partial class EditorActionEventArgs : EventArgs
        {
            public EditorActionEventArgs(bool handled, ImeAction actionId, KeyEvent e) { Handled = handled; ActionId = actionId; Event = e; }
            public bool Handled { get; set; }
            public ImeAction ActionId { get; }
            public KeyEvent Event { get; }
        }

        public Android.Text.Layout Layout { get; }

        public TextView(Context context, Android.Util.IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
        public virtual void SetSingleLine() { }
    }
}
