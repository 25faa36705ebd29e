// Stand-in for the Android host (Mono.Android): Android.Content.Intent.
using System;
using Android.OS;

namespace Android.Content
{
    public partial class Intent : Java.Lang.Object
    {
        public Intent() { }
        public Intent(string action) { Action = action; }
        /// <summary>
        /// The context is ignored here. Android takes the package name from it for the component.
        /// </summary>
        public Intent(Context packageContext, Type type) { ComponentType = type; }

        // The extras are a real key/value store, as the host keeps them.
        private readonly Bundle extras = new Bundle();

        public string Action { get; set; }

        /// <summary>The activity or service class the intent names.</summary>
        internal Type ComponentType { get; set; }

        /// <summary>
        /// This gives the live bundle and never null. Android returns a copy, or null when the
        /// intent has no extras.
        /// </summary>
        public Bundle Extras => extras;

        /// <summary>A copy, as Android parcels an intent that goes to another component.</summary>
        internal Intent Parcel()
        {
            var copy = new Intent { Action = Action, ComponentType = ComponentType, Flags = Flags };
            copy.PutExtras(extras.Parcel());
            return copy;
        }

        public ActivityFlags Flags { get; private set; }

        public Intent SetAction(string action)
        {
            Action = action;
            return this;
        }

        public Intent SetFlags(ActivityFlags flags)
        {
            Flags = flags;
            return this;
        }

        public Intent AddFlags(ActivityFlags flags)
        {
            Flags |= flags;
            return this;
        }

        public Intent PutExtra(string name, string value)
        {
            extras.PutString(name, value);
            return this;
        }

        public Intent PutExtra(string name, int value)
        {
            extras.PutInt(name, value);
            return this;
        }

        public Intent PutExtra(string name, bool value)
        {
            extras.PutBoolean(name, value);
            return this;
        }

        public Intent PutExtra(string name, Bundle value)
        {
            extras.PutBundle(name, value);
            return this;
        }

        public Intent PutExtras(Bundle bundle)
        {
            foreach (var key in bundle.KeySet)
            {
                extras.Put(key, bundle.Get(key));
            }
            return this;
        }

        public bool HasExtra(string name)
        {
            return extras.ContainsKey(name);
        }

        public string GetStringExtra(string name)
        {
            return extras.GetString(name);
        }

        public int GetIntExtra(string name, int defaultValue)
        {
            return extras.GetInt(name, defaultValue);
        }

        public Bundle GetBundleExtra(string name)
        {
            return extras.GetBundle(name);
        }
    }
}
