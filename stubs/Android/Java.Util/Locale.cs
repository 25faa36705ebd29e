// Stand-in for the Android host (Mono.Android): Java.Util.Locale, a language (and country); its
// display name comes from .NET's culture data.
using System.Globalization;

namespace Java.Util
{
    public partial class Locale : Java.Lang.Object
    {
        public static Locale Default { get; set; }

        public Locale(string language) { Language = (language ?? string.Empty).ToLowerInvariant(); }
        public Locale(string language, string country) : this(language) { }

        /// <summary>The language's name: in its own language when asked in it, else in English.</summary>
        public string GetDisplayLanguage(Locale locale)
        {
            try
            {
                var culture = CultureInfo.GetCultureInfo(Language);
                return locale?.Language == Language ? culture.NativeName : culture.EnglishName;
            }
            catch (CultureNotFoundException)
            {
                return Language;
            }
        }

        public string Language { get; }
    }
}
