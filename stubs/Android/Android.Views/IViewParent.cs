// Stand-in for the Android host (Mono.Android): the parent of a view.
namespace Android.Views
{
    public partial interface IViewParent : Android.Runtime.IJavaObject
    {
    }
}
