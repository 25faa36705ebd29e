// Stand-in for the Android host (Mono.Android): a button with a checked state.
using System;
using Android.Content;

namespace Android.Widget
{
    public partial class CompoundButton : Button
    {
        public CompoundButton(Context context) : base(context) { }
        /// <summary>A change of the checked state, by the app or by a tap, tells the checked-change handlers.</summary>
        public virtual bool Checked
        {
            get { return isChecked; }
            set
            {
                if (isChecked == value)
                {
                    return;
                }

                isChecked = value;
                CheckedChange?.Invoke(this, new CheckedChangeEventArgs(value));
                (Parent as RadioGroup)?.ChildChecked(this);
            }
        }

        private bool isChecked;

        public virtual void Toggle() { Checked = !Checked; }

        /// <summary>A tap toggles the state, then the click handlers run.</summary>
        public override bool PerformClick()
        {
            Toggle();
            return base.PerformClick();
        }
        public event EventHandler<CheckedChangeEventArgs> CheckedChange;
        public virtual void SetButtonDrawable(int resId) { }

        public partial class CheckedChangeEventArgs : EventArgs
        {
            public CheckedChangeEventArgs(bool isChecked) { IsChecked = isChecked; }
            public bool IsChecked { get; }
        }
    }
}
