// Stand-in for the Android host (Mono.Android): a number spinner.
using Android.Content;

namespace Android.Widget
{
    public partial class NumberPicker : LinearLayout
    {
        public NumberPicker(Context context) : base(context) { }
        public virtual int MinValue { get; set; }
        public virtual int MaxValue { get; set; }
        public virtual int Value { get; set; }
        public virtual void SetDisplayedValues(string[] displayedValues) { }
        public virtual void SetOnValueChangedListener(IOnValueChangeListener onValueChangedListener) { valueChangedListener = onValueChangedListener; }

        private IOnValueChangeListener valueChangedListener;

        /// <summary>The user turns the picker to a value: the listener hears the change.</summary>
        public void TurnTo(int value)
        {
            var old = Value;
            Value = value;
            valueChangedListener?.OnValueChange(this, old, value);
        }

        public partial interface IOnValueChangeListener : Android.Runtime.IJavaObject
        {
            void OnValueChange(NumberPicker picker, int oldVal, int newVal);
        }
    }
}
