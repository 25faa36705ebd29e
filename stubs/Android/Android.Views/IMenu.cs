// Stand-in for the Android host (Mono.Android): an options menu.
namespace Android.Views
{
    public partial interface IMenu : Android.Runtime.IJavaObject
    {
    }
}
