using Android.Text;
using Java.Lang;

namespace Draravo.LiMA_NG.Droid
{
    /// <summary>
    /// Lets a quantity field take at most the given number of places after its decimal point
    /// (a "." or ","): DecimalFilter(3) accepts "12.345" and refuses the typing that would make
    /// it "12.3456".
    /// </summary>
    public class DecimalFilter : Object, IInputFilter
    {
        private readonly int decimalPlaces;

        public DecimalFilter(int decimalPlaces)
        {
            this.decimalPlaces = decimalPlaces;
        }

        /// <summary>
        /// Returns null to accept the typed text as it is, or an empty text to refuse it.
        /// </summary>
        public ICharSequence FilterFormatted(ICharSequence source, int start, int end, ISpanned dest, int dstart, int dend)
        {
            string before = dest?.ToString() ?? string.Empty;
            string typed = (source?.ToString() ?? string.Empty).Substring(start, end - start);
            string result = before.Substring(0, dstart) + typed + before.Substring(dend);

            int point = result.IndexOfAny(new[] { '.', ',' });
            bool accepted = point < 0
                || (result.IndexOfAny(new[] { '.', ',' }, point + 1) < 0 && result.Length - point - 1 <= decimalPlaces);
            return accepted ? null : new SpannableString(string.Empty);
        }
    }
}
