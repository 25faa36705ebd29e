// Stand-in for the Android host (Mono.Android): a ContextWrapper with a theme, base of activities.
using Android.Content;

namespace Android.Views
{
    public partial class ContextThemeWrapper : ContextWrapper
    {
    }
}
