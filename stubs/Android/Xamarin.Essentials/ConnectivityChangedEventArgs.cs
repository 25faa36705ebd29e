// Stand-in for Xamarin.Essentials (Android-only library): the arguments of a connectivity change.
using System;

namespace Xamarin.Essentials
{
    public partial class ConnectivityChangedEventArgs : EventArgs
    {
        public ConnectivityChangedEventArgs(NetworkAccess access) { NetworkAccess = access; }
        public NetworkAccess NetworkAccess { get; }
    }
}
