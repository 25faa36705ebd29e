/*
 * Shows a dialog of number pickers for month, day, year, hour and minute, starting from a given
 * date and time, and reports the choice through OnDatePickerFinished when OK is pressed.
 * OnCreateDialog fills a string-keyed dictionary with the starting values and wires every picker
 * to OnValueChange. OnValueChange routes each change by the picker's tag to an Upsert method that
 * rewrites one dictionary entry. Month and year changes also adjust the day picker's maximum, so
 * the day range follows the chosen month and leap year. The same dictionary is what the OK handler
 * passes on.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using Draravo.LiMA_NG.Common;

namespace Draravo.LiMA_NG.Droid.Common
{
    internal class DateTimePickerFragment : DialogFragment, NumberPicker.IOnValueChangeListener
    {
        /// <summary>
        /// Raised only from the OK button, with the dictionary of picked values; nothing is raised
        /// on Cancel.
        /// </summary>
        public EventHandler<LNGExtendedEventArgs> OnDatePickerFinished;
        private readonly Context _context;
        /// <summary>
        /// Holds the current choice under the keys month, day, year, hour and minute; month is kept
        /// as the abbreviated month name, not as a number.
        /// </summary>
        private Dictionary<string, Object> dtPickerDictionary;
        private String month;
        private int day;
        private int year;
        private int hour;
        private int minute;
        private readonly NumberPicker.IOnValueChangeListener _listener;
        private NumberPicker monthPicker ;
        private NumberPicker dayPicker;
        private DateTime _selectedDate;
        /// <summary>
        /// Abbreviated month names of the current culture, January at index 0, so a month picker
        /// value v maps to lstMonth[v - 1].
        /// </summary>
        private string[] lstMonth = Enumerable.Range(1, 12).Select(i => DateTimeFormatInfo.CurrentInfo.GetAbbreviatedMonthName(i)).ToArray();

 

        public DateTimePickerFragment(Context context, DateTime selectedDate)
        {
            _context = context;
            _selectedDate = selectedDate;
            dtPickerDictionary = new Dictionary<string, Object>();
        }

 
        public override Dialog OnCreateDialog(Bundle savedState)
        {
            View view = ((LayoutInflater)_context.GetSystemService(Context.LayoutInflaterService)).Inflate(Resource.Layout.dateSelectionControl, null);

            String monthNm = lstMonth[_selectedDate.Date.Month - 1];
             day = _selectedDate.Day;
             year = _selectedDate.Year;
             hour = _selectedDate.Hour;
             minute = _selectedDate.Minute;

            // The keys exist only from here on; each Upsert method writes a key only if it is
            // present, so values changed before the dialog is created are dropped.
            dtPickerDictionary.Add("month", monthNm);
            dtPickerDictionary.Add("day", day);
            dtPickerDictionary.Add("year", year);
            dtPickerDictionary.Add("hour", hour);
            dtPickerDictionary.Add("minute", minute);

            monthPicker = (NumberPicker)view.FindViewById(Resource.Id.monthPicker);
            monthPicker.MaxValue = 12;
            monthPicker.MinValue = 1;
            // Looks the name back up in lstMonth and adds 1 to get the picker value, for example
            // index 2 gives picker value 3.
            monthPicker.Value = Array.IndexOf(lstMonth, monthNm) + 1;
            monthPicker.Tag = "Month";
            // The pickers keep numeric values 1 to 12 while these names are shown in their place.
            monthPicker.SetDisplayedValues(lstMonth);
            monthPicker.SetOnValueChangedListener(this);

            dayPicker = (NumberPicker)view.FindViewById(Resource.Id.dayPicker);
            // MaxDayInMonth returns 30 for February, so the next check replaces that with 28 or 29
            // for the starting year.
            dayPicker.MaxValue = MaxDayInMonth(_selectedDate.Date.Month);
            if (_selectedDate.Date.Month == 2)
            {
                dayPicker.MaxValue = IsLeapYear(year) ? 29 : 28;
            }
            dayPicker.MinValue = 1;
            dayPicker.Value = day;
            dayPicker.Tag = "Day";
            dayPicker.SetOnValueChangedListener(this);




            var yearPicker = (NumberPicker)view.FindViewById(Resource.Id.yearPicker);
            // Years can only be picked from 2000 through 2050.
            yearPicker.MaxValue = 2050;
            yearPicker.MinValue = 2000;
            yearPicker.Value = year;
            yearPicker.Tag = "Year";
            yearPicker.SetOnValueChangedListener(this);

            var hourPicker = (NumberPicker)view.FindViewById(Resource.Id.hourPicker);
            hourPicker.MaxValue = 23;
            hourPicker.MinValue = 0;
            hourPicker.Value = hour;
            hourPicker.Tag = "Hour";
            hourPicker.SetOnValueChangedListener(this);

            var minutePicker = (NumberPicker)view.FindViewById(Resource.Id.minutePicker);
            minutePicker.MaxValue = 59;
            minutePicker.MinValue = 0;
            minutePicker.Value = minute;
            minutePicker.Tag = "Minute";
            minutePicker.SetOnValueChangedListener(this);

            AlertDialog.Builder builder = new AlertDialog.Builder(_context);
            builder.SetView(view);

            // OK hands on the dictionary as it stands after all picker changes.
            builder.SetPositiveButton(Draravo.LiMA_NG.Droid.Resource.String.OK, (s, a) =>
            {
                ProcessSaveDateTime();
            });
            // Cancel does nothing beyond the dialog's own dismissal, so no event is raised.
            builder.SetNegativeButton(Draravo.LiMA_NG.Droid.Resource.String.Cancel, (s, a) =>
            {
                return;
            });

            return builder.Create();
        }

        private void ProcessSaveDateTime()
        {
            OnDatePickerFinished?.Invoke(this, new LNGExtendedEventArgs(dtPickerDictionary));
        }

        public void OnValueChange(NumberPicker picker, int oldVal, int newVal)
        {
            // Tags are set in OnCreateDialog and compared in lower case; a picker with any other
            // tag changes nothing.
            switch (picker.Tag.ToString().ToLower())
            {
                case "month":
                    UpsertMonth(oldVal, newVal);
                    break;
                case "day":
                    UpsertDay(oldVal, newVal);
                    break;
                case "year":
                    UpsertYear(oldVal, newVal);
                    break;
                case "hour":
                    UpsertHour(oldVal, newVal);
                    break;
                case "minute":
                    UpsertMinute(oldVal, newVal);
                    break;
            }
        }

        private void UpsertMonth(int oldVal, int newVal)
        {
            if (dtPickerDictionary.ContainsKey("month"))
            {
                // Stores the name, not the number: picker value 2 stores lstMonth[1], which
                // OnYearChange compares against to detect February.
                dtPickerDictionary["month"] = lstMonth[newVal - 1];
            }

            OnMonthChange(newVal);
        }

        /// <summary>
        /// Every month change sets the day to 1, whatever day was picked before, and updates the
        /// dictionary to match.
        /// </summary>
        private void OnMonthChange(int newVal)
        {
            
                dayPicker.MaxValue = MaxDayInMonth(newVal);
                dayPicker.Value = 1;

                UpsertDay(-1, 1);

                // Runs the year check with the current year so that February's maximum of 30 from
                // MaxDayInMonth becomes 28 or 29; the day is already 1, so no further reset
                // happens here.
                OnYearChange(Convert.ToInt32(dtPickerDictionary["year"]));
        }

        private void UpsertDay(int oldVal, int newVal)
        {
            if (dtPickerDictionary.ContainsKey("day"))
            {
                dtPickerDictionary["day"] = newVal;
            }
        }


        /// <summary>
        /// Only February's maximum depends on the year. In a non-leap year a February day beyond
        /// the 28th is reset to 1; other days and months keep the chosen day.
        /// </summary>
        private void OnYearChange(int newVal)
        {
            if (IsLeapYear(newVal))
            {
                if (dtPickerDictionary["month"].Equals(lstMonth[1]))
                {
                     dayPicker.MaxValue = 29;
                }
            }
            else
            {
                if (dtPickerDictionary["month"].Equals(lstMonth[1]))
                {
                    dayPicker.MaxValue = 28;

                    if (Convert.ToInt32(dtPickerDictionary["day"]) > 28)
                    {
                        dayPicker.Value = 1;

                        UpsertDay(-1, 1);
                    }
                }
            }
   
        }

        /// <summary>
        /// Gregorian rule: divisible by 4 but not 100, or divisible by 400; 2024 and 2000 are leap
        /// years, 1900 and 2023 are not.
        /// </summary>
        private bool IsLeapYear(int newVal)
        {
            if ((newVal % 4 == 0 && newVal % 100 != 0) || (newVal % 400 == 0))
            {
                return true;
            }
            return false;
        }

        private void UpsertYear(int oldVal, int newVal)
        {
            if (dtPickerDictionary.ContainsKey("year"))
            {
                dtPickerDictionary["year"] = newVal;
            }

            // A year change can shorten February, so the day range is checked again.
            OnYearChange(newVal);
        }

        private void UpsertHour(int oldVal, int newVal)
        {
            if (dtPickerDictionary.ContainsKey("hour"))
            {
                dtPickerDictionary["hour"] = newVal;
            }
        }

        private void UpsertMinute(int oldVal, int newVal)
        {
            if (dtPickerDictionary.ContainsKey("minute"))
            {
                dtPickerDictionary["minute"] = newVal;
            }
        }

        /// <summary>
        /// Returns 31 or 30 by month number; February falls to the default 30, and callers correct
        /// it with the leap-year check.
        /// </summary>
        private int MaxDayInMonth(int month)
        {
            switch (month)
            {
                case 1:
                case 3:
                case 5:
                case 7:
                case 8:
                case 10:
                case 12:
                    return 31;
                default:
                    return 30;
            }
        }


    }
}
