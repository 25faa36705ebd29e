// Stand-in for the Android host (Mono.Android): a callback that takes a value.
namespace Android.Webkit
{
    public partial interface IValueCallback : Android.Runtime.IJavaObject
    {
        void OnReceiveValue(Java.Lang.Object value);
    }
}
