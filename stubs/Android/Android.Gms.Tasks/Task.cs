// Stand-in for Google Play services tasks (Android-only library): an asynchronous Google Play services operation.
namespace Android.Gms.Tasks
{
    public abstract partial class Task : Java.Lang.Object
    {
        public virtual Task AddOnCompleteListener(IOnCompleteListener listener) { return this; }
        public virtual bool IsSuccessful { get; }
        public virtual Java.Lang.Object Result { get; }
    }
}
