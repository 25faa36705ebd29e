// Stand-in for the Android host (Mono.Android): the attributes of a view in a layout.
namespace Android.Util
{
    public partial interface IAttributeSet : Android.Runtime.IJavaObject
    {
    }
}
