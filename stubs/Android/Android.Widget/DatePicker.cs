// Stand-in for the Android host (Mono.Android): a date picker. The date it holds is the text of its
// field (id datePicker, yyyy-MM-dd), which the person types into.
using System;
using System.Globalization;
using Android.Content;

namespace Android.Widget
{
    public partial class DatePicker : FrameLayout
    {
        public DatePicker(Context context) : base(context)
        {
            Field = new EditText(context) { Id = Content.Res.ResourceTable.GetOrMakeId("datePicker") };
            AddView(Field);
        }

        /// <summary>Sets the date shown; the month counts from 0, as on Android.</summary>
        public virtual void UpdateDate(int year, int month, int dayOfMonth)
        {
            Field.Text = new DateTime(year, month + 1, dayOfMonth).ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
        }

        internal EditText Field { get; }
    }
}
