// Stand-in for the Android host (Mono.Android): Android.Locations.Location.
namespace Android.Locations
{
    public partial class Location : Java.Lang.Object
    {
        public virtual double Latitude { get; set; }
        public virtual double Longitude { get; set; }
    }
}
