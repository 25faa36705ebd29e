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

        public string Action { get; set; }

        public Bundle Extras => extras;

        public Intent SetAction(string action)
        {
            Action = action;
            return this;
        }

        public Intent PutExtra(string name, string value)
        {
            extras.PutString(name, value);
            return this;
        }

        public Intent PutExtra(string name, Bundle value)
        {
            extras.PutBundle(name, value);
            return this;
        }

        public string GetStringExtra(string name)
        {
            return extras.GetString(name);
        }
    }
}
