// Stand-in for the Android host (Mono.Android): Android.Content.Intent.
using System;
using Android.OS;

namespace Android.Content
{
    public partial class Intent : Java.Lang.Object
    {
        public Intent() { }
        public Intent(string action) { Action = action; }
        public Intent(Context packageContext, Type type) { }

        // The extras are a real key/value store, as the host keeps them.
        private readonly Bundle extras = new Bundle();

        public virtual Bundle Extras { get { return extras; } }
        public virtual string Action { get; set; }
        public virtual Intent PutExtra(string name, string value) { extras.PutString(name, value); return this; }
        public virtual Intent PutExtra(string name, Bundle value) { extras.PutBundle(name, value); return this; }
        public virtual Intent AddFlags(ActivityFlags flags) { return this; }
        public virtual Intent SetAction(string action) { Action = action; return this; }
        public virtual string GetStringExtra(string name) { return extras.GetString(name); }
    }
}
