// Stand-in for the Android host (Mono.Android): Android.Widget.TextView.
namespace Android.Widget
{
    public partial class TextView : Android.Views.View
    {
    }
}
