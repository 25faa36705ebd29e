// Stand-in for the Android host (Mono.Android): builds views from layout resources.
namespace Android.Views
{
    public partial class LayoutInflater : Java.Lang.Object
    {
    }
}
