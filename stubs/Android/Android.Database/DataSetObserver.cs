// Stand-in for the Android host (Mono.Android): watches an adapter's data.
namespace Android.Database
{
    public abstract partial class DataSetObserver : Java.Lang.Object
    {
    }
}
