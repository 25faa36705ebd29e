// Stand-in for the Android host (Mono.Android): an adapter for list views.
namespace Android.Widget
{
    public partial interface IListAdapter : IAdapter
    {
    }
}
