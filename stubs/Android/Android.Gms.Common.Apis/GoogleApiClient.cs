// Stand-in for Google Play services base (Android-only library): a connection to Google Play services.
using Android.Content;
using Android.OS;

namespace Android.Gms.Common.Apis
{
    public abstract partial class GoogleApiClient : Java.Lang.Object
    {
        public virtual bool IsConnected { get; }
        public virtual bool IsConnecting { get; }
        /// <summary>
        /// Nothing connects here and no callback comes.
        /// </summary>
        public virtual void Connect() { }
        public virtual void Disconnect() { }

        public sealed partial class Builder : Java.Lang.Object
        {
            public Builder(Context context) { }
            public Builder AddApi(Api api) { return this; }
            public Builder AddConnectionCallbacks(IConnectionCallbacks listener) { return this; }
            public Builder AddOnConnectionFailedListener(IOnConnectionFailedListener listener) { return this; }
            /// <summary>
            /// This gives null here. Play services returns the built client.
            /// </summary>
            public GoogleApiClient Build() { return null; }
        }

        public partial interface IConnectionCallbacks : Android.Runtime.IJavaObject
        {
            void OnConnected(Bundle connectionHint);
            void OnConnectionSuspended(int cause);
        }

        public partial interface IOnConnectionFailedListener : Android.Runtime.IJavaObject
        {
            void OnConnectionFailed(Android.Gms.Common.ConnectionResult result);
        }
    }
}
