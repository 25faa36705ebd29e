// Stand-in for the Android host (Mono.Android): the source of an adapter view's items.
using Android.Views;

namespace Android.Widget
{
    public partial interface IAdapter : Android.Runtime.IJavaObject
    {
    }
}
