// Stand-in for the Android host (Mono.Android): a button with a checked state.
using System;
using Android.Content;

namespace Android.Widget
{
    public partial class CompoundButton : Button
    {
        public CompoundButton(Context context) : base(context) { }
        public virtual bool Checked { get; set; }
        public event EventHandler<CheckedChangeEventArgs> CheckedChange;
        public virtual void SetButtonDrawable(int resId) { }

        public partial class CheckedChangeEventArgs : EventArgs
        {
            public CheckedChangeEventArgs(bool isChecked) { IsChecked = isChecked; }
            public bool IsChecked { get; }
        }
    }
}
