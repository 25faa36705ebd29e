// Stand-in for Google Play services tasks (Android-only library): an asynchronous Google Play services operation.
namespace Android.Gms.Tasks
{
    public abstract partial class Task : Java.Lang.Object
    {
    }
}
