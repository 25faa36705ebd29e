// Stand-in for the Android host (Mono.Android): an adapter for expandable list views.
namespace Android.Widget
{
    public partial interface IExpandableListAdapter : Android.Runtime.IJavaObject
    {
    }
}
