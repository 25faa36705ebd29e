// Stand-in for Google Play services location (Android-only library): the fused location provider.
// The device's position is the line "location=<latitude>,<longitude>" of device/device.properties;
// without it the device has no fix: the last location task fails and no updates come.
using System.Globalization;
using System.IO;
using System.Linq;
using Android.OS;
using Android.Gms.Tasks;

namespace Android.Gms.Location
{
    public partial class FusedLocationProviderClient : Java.Lang.Object
    {
        public virtual Task LastLocation { get { return new LocationTask(DevicePosition()); } }

        /// <summary>The device's position, as a fix, is delivered once to the callback (on the UI thread).</summary>
        public virtual Task RequestLocationUpdates(LocationRequest request, LocationCallback callback, Looper looper)
        {
            var position = DevicePosition();
            if (position != null)
            {
                Android.App.ActivityThread.Post(() => callback.OnLocationResult(new LocationResult(position)));
            }

            return new LocationTask(position);
        }

        public virtual Task RemoveLocationUpdates(LocationCallback callback) { return null; }

        /// <summary>The position kept in the device's properties, or null when it has none.</summary>
        internal static Android.Locations.Location DevicePosition()
        {
            var file = Path.Combine(Android.App.ActivityThread.DeviceDirectory ?? "device", "device.properties");
            var line = File.Exists(file) ? File.ReadAllLines(file).FirstOrDefault(l => l.StartsWith("location=")) : null;
            if (line == null)
            {
                return null;
            }

            var parts = line.Substring("location=".Length).Split(',');
            return new Android.Locations.Location
            {
                Latitude = double.Parse(parts[0], CultureInfo.InvariantCulture),
                Longitude = double.Parse(parts[1], CultureInfo.InvariantCulture)
            };
        }

        /// <summary>A finished task: successful with the fix, or failed without one; listeners are told on the UI thread.</summary>
        private sealed partial class LocationTask : Task
        {
            private readonly Android.Locations.Location location;

            public LocationTask(Android.Locations.Location location) { this.location = location; }

            public override bool IsSuccessful { get { return location != null; } }

            public override Java.Lang.Object Result { get { return location; } }

            public override Task AddOnCompleteListener(IOnCompleteListener listener)
            {
                Android.App.ActivityThread.Post(() => listener.OnComplete(this));
                return this;
            }
        }
    }
}
