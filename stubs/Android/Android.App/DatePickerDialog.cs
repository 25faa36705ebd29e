// Stand-in for the Android host (Mono.Android): a dialog for picking a date. It shows a date picker
// (a field holding the date as yyyy-MM-dd, id datePicker, that the person types into) and the buttons
// OK and Cancel; OK hands the date to the listener, months counted from 0 as Android does.
using System;
using System.Globalization;
using Android.Content;
using Android.Widget;

namespace Android.App
{
    public partial class DatePickerDialog : AlertDialog
    {
        public DatePickerDialog(Context context, IOnDateSetListener listener, int year, int month, int dayOfMonth) : this(context, 0, listener, year, month, dayOfMonth) { }

        public partial interface IOnDateSetListener : Android.Runtime.IJavaObject
        {
            void OnDateSet(DatePicker view, int year, int month, int dayOfMonth);
        }

        public DatePickerDialog(Context context, int themeResId, IOnDateSetListener listener, int year, int monthOfYear, int dayOfMonth) : base(context)
        {
            var picker = new DatePicker(context);
            picker.UpdateDate(year, monthOfYear, dayOfMonth);
            ContentView = picker;
            SetButton(-1, "OK", (sender, e) =>
            {
                var date = DateTime.ParseExact(picker.Field.Text.Trim(), "yyyy-MM-dd", CultureInfo.InvariantCulture);
                listener?.OnDateSet(picker, date.Year, date.Month - 1, date.Day);
            });
            SetButton(-2, "Cancel", null);
        }
    }
}
