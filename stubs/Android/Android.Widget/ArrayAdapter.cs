// Stand-in for the Android host (Mono.Android): a list adapter over an array.
using Android.Content;

namespace Android.Widget
{
    public partial class ArrayAdapter : BaseAdapter
    {
    }

    public partial class ArrayAdapter<T> : ArrayAdapter
    {
    }
}
