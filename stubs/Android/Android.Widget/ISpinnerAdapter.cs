// Stand-in for the Android host (Mono.Android): an adapter for spinners.
namespace Android.Widget
{
    public partial interface ISpinnerAdapter : IAdapter
    {
    }
}
