// Stand-in for the Android host (Mono.Android): the base of spinners.
using Android.Content;

namespace Android.Widget
{
    public partial class AbsSpinner : AdapterView<ISpinnerAdapter>
    {
        public AbsSpinner(Context context) : base(context) { }
        /// <summary>Selects the row; a position that names no row leaves the selection as it is.</summary>
        public virtual void SetSelection(int position)
        {
            if (position >= 0 && position < Count)
            {
                Select(position);
            }
        }

        internal override bool SelectsItems => true;

        /// <summary>A spinner shows its selected item only.</summary>
        internal override void LayoutRows()
        {
            RemoveAllViews();
            if (RawAdapter != null && SelectedItemPosition >= 0 && SelectedItemPosition < RawAdapter.Count)
            {
                AddView(RawAdapter.GetView(SelectedItemPosition, null, this));
            }
        }
    }
}
