// Stand-in for the Android host (Mono.Android): java.lang.Runnable.
using Android.Runtime;

namespace Java.Lang
{
    public partial interface IRunnable : IJavaObject
    {
    }
}
