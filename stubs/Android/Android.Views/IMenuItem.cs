// Stand-in for the Android host (Mono.Android): an item of a menu.
namespace Android.Views
{
    public partial interface IMenuItem : Android.Runtime.IJavaObject
    {
    }
}
