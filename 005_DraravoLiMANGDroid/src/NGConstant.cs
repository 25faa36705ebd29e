using Draravo.LiMA_NG.Common;

namespace Draravo.LiMA_NG.Droid
{
    /// <summary>
    /// Keys and formats the trip screens share with their flow, their controller and the date and
    /// time picker.
    /// </summary>
    public static class NGConstant
    {
        /// <summary>
        /// The extra under which DisplayScreen hands a screen its bundle.
        /// </summary>
        public const string PARAMETER_KEY_DATA = "data";

        public const string PARAMETER_CAPTURE_SHIFT_DATE_TIME = Constants.INTENT_CAPTURE_SHIFT_DATETIME;

        public const string MESSAGE = "message";

        /// <summary>
        /// How the shift screen writes a date and time, in the order the picker's fields are put
        /// together: day/month/year hour:minute, the month by its abbreviated name (as the picker
        /// and the screen's current time give it), so the text reads back as the same date.
        /// </summary>
        public const string TRIP_DATETIME_FORMAT = "d/MMM/yyyy HH:mm";

        public const string DIALOG_KEY = "dialog";

        public const string DAILOG_KEY = DIALOG_KEY;

        public const string DAY_KEY = "day";

        public const string MONTH_KEY = "month";

        public const string YEAR_KEY = "year";

        public const string HOUR_KEY = "hour";

        public const string MINUTE_KEY = "minute";

        public const string KEY_CUSTOMER_NAME = "CustomerName";

        public const string KEY_CUSTOMER_NUMBER = "CustomerNumber";

        public const string KEY_HOLDING_ITEMS = "HoldingItems";
    }
}
