// Stand-in for the Android host (Mono.Android): an object that can be written into a parcel.
namespace Android.OS
{
    public partial interface IParcelable : Android.Runtime.IJavaObject
    {
    }
}
