/*
 * Shows a date-picker dialog opened on today's date and passes the picked date to a callback
 * supplied through NewInstance; the dialog's date-set event returns to this fragment, which
 * rebuilds a DateTime and invokes that callback.
 */
using System;
using Android.App;
using Android.OS;
using Android.Runtime;
using Draravo.LiMA_NG.Common;

namespace Draravo.LiMA_NG.Droid
{
    public class DatePickerFragment : DialogFragment, DatePickerDialog.IOnDateSetListener
    {
        public static readonly string TAG = "X:" + typeof(DatePickerFragment).Name.ToUpper();

        /// <summary>
        /// Starts as an empty delegate so OnDateSet can invoke it even when no callback was
        /// assigned.
        /// </summary>
        System.Action<DateTime> _dateSelectedHandler = delegate { };

        /// <summary>
        /// News the instance.
        /// </summary>
        /// <returns>The instance.</returns>
        /// <param name="onDateSelected">On date selected.</param>
        public static DatePickerFragment NewInstance(Action<DateTime> onDateSelected)
        {
            DatePickerFragment frag = new DatePickerFragment();
            try
            {
                frag._dateSelectedHandler = onDateSelected;
            }
            catch (Exception e)
            {
                NGLog.Logger(nameof(NewInstance)).Error(e, "Exception");
            }
            return frag;
        }

        /// <summary>
        /// Ons the create dialog.
        /// </summary>
        /// <returns>The create dialog.</returns>
        /// <param name="savedInstanceState">Saved instance state.</param>
		public override Dialog OnCreateDialog(Bundle savedInstanceState)
		{
			DatePickerDialog dialog = null;
			try
			{
				DateTime currently = DateTime.Now;
                // The Android dialog counts months from zero, so one is subtracted here; the
                // fragment itself is registered as the date-set listener.
                dialog = new DatePickerDialog(Activity, Resource.Style.DatePickerDialogTheme, this, currently.Year, currently.Month - 1, currently.Day);
			}
			catch (Exception e)
			{
				NGLog.Logger(nameof(OnCreateDialog)).Error(e, "Exception");
			}
			return dialog;
		}

		public void OnDateSet(Android.Widget.DatePicker view, int year, int monthOfYear, int dayOfMonth)
        {
            try
			{
				// Adds one to turn the picker's zero-based month into DateTime's one-based month,
				// e.g. monthOfYear 0 becomes month 1.
				DateTime selectedDate = new DateTime(year, monthOfYear + 1, dayOfMonth);
				NGLog.Logger(nameof(OnDateSet)).Information(TAG, selectedDate.ToLongDateString());
				_dateSelectedHandler(selectedDate);
			}
			catch (Exception e)
			{
				NGLog.Logger(nameof(OnDateSet)).Error(e, "Exception");
			}
        }
    }
}
