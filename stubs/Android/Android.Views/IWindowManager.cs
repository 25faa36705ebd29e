// Stand-in for the Android host (Mono.Android): manages the windows of the screen.
namespace Android.Views
{
    public partial interface IWindowManager : Android.Runtime.IJavaObject
    {
    }
}
