// Stand-in for the Android host (Mono.Android): an object that can be written into a Parcel.
namespace Android.OS
{
    public partial interface IParcelable
    {
    }
}
