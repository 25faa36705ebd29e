// Stand-in for Xamarin.Essentials (Android-only library): the device's network state.
using System;

namespace Xamarin.Essentials
{
    public static partial class Connectivity
    {
        public static NetworkAccess NetworkAccess { get; }
        public static event EventHandler<ConnectivityChangedEventArgs> ConnectivityChanged;
    }
}
