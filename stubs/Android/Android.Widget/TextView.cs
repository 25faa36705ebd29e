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

        /// <summary>Setting the text, by the app or by typing, tells the text-changed handlers, as on Android.</summary>
        public virtual string Text
        {
            get { return text ?? string.Empty; }
            set
            {
                var before = Text;
                text = value;
                // Handlers run only when the text differs, unlike Android, whose setText notifies
                // them even for equal text.
                if (before != Text)
                {
                    TextChanged?.Invoke(this, new TextChangedEventArgs(Text, 0, before.Length, Text.Length));
                    // Passes no Editable, unlike Android.
                    AfterTextChanged?.Invoke(this, new AfterTextChangedEventArgs(null));
                }
            }
        }

        private string text;

        public virtual string Hint { get; set; }
        public virtual string Error { get; set; }
        public virtual Typeface Typeface { get; set; }
        public virtual InputTypes InputType { get; set; }
        public virtual ImeAction ImeOptions { get; set; }
        public virtual GravityFlags Gravity { get; set; }
        public new virtual TextAlignment TextAlignment { get; set; }
        public virtual float TextSize { get; set; }
        /// <summary>
        /// Always 0 here; Android counts the laid-out lines.
        /// </summary>
        public virtual int LineCount { get; }
        public virtual TextUtils.TruncateAt Ellipsize { get; set; }
        public virtual IKeyListener KeyListener { get; set; }
        public virtual ITransformationMethod TransformationMethod { get; set; }
        public virtual ActionMode.ICallback CustomSelectionActionModeCallback { get; set; }

        public event EventHandler<TextChangedEventArgs> TextChanged;
        public event EventHandler<AfterTextChangedEventArgs> AfterTextChanged;
        public event EventHandler<EditorActionEventArgs> EditorAction;

        public void SetText(string text, BufferType type) { Text = text; }
        public void SetText(int resid) { Text = Context.Resources.GetString(resid); }
        public void SetText(int resid, BufferType type) { SetText(resid); }
        public void SetText(string text) { Text = text; }
        public void SetText(Java.Lang.ICharSequence text, BufferType type) { Text = text?.ToString(); }
        public void SetHint(int resid) { Hint = Context.Resources.GetString(resid); }
        /// <summary>
        /// This and the setters below do nothing here; Android applies them.
        /// </summary>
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
        /// <summary>
        /// Four nulls whatever was set; Android returns the set drawables.
        /// </summary>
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

        // ---- the host's part: the action key of the soft keyboard ----

        /// <summary>The keyboard's action key (Done, Go, Next...) on this field, as a person presses it.</summary>
        public virtual void OnEditorAction(ImeAction actionCode)
        {
            // Only raises EditorAction; Android also runs a default, such as moving focus on Next,
            // when no handler handles it.
            EditorAction?.Invoke(this, new EditorActionEventArgs(false, actionCode, null));
        }
    }
}
