// Stand-in for the Android host (Mono.Android): a group of radio buttons.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;

namespace Android.Widget
{
    public partial class RadioGroup : LinearLayout
    {
        public RadioGroup(Context context) : base(context) { }
        public virtual int CheckedRadioButtonId => Buttons().FirstOrDefault(b => b.Checked)?.Id ?? -1;
        public event EventHandler<CheckedChangeEventArgs> CheckedChange;

        private IEnumerable<CompoundButton> Buttons()
        {
            // Any CompoundButton child, check boxes too, counts here; Android's RadioGroup tracks
            // only its RadioButton children.
            return Enumerable.Range(0, ChildCount).Select(GetChildAt).OfType<CompoundButton>();
        }

        /// <summary>One button of the group is checked at a time.</summary>
        internal void ChildChecked(CompoundButton button)
        {
            if (!button.Checked)
            {
                return;
            }

            foreach (var other in Buttons().Where(b => b != button))
            {
                other.Checked = false;
            }

            CheckedChange?.Invoke(this, new CheckedChangeEventArgs(button.Id));
        }

        public partial class CheckedChangeEventArgs : EventArgs
        {
            public CheckedChangeEventArgs(int checkedId) { CheckedId = checkedId; }
            public int CheckedId { get; }
        }
    }
}
