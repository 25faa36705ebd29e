// Stand-in for the Android host (Mono.Android): the XML attributes a view is inflated with.
using Android.Runtime;

namespace Android.Util
{
    public partial interface IAttributeSet : IJavaObject
    {
    }
}
