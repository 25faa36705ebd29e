// Stand-in for the Android host (Mono.Android): Android.Content.Intent.
using System;
using System.Collections.Generic;
using Android.OS;

namespace Android.Content
{
    public partial class Intent : Java.Lang.Object
    {
        public Intent() { }
        public Intent(string action) { }
        public Intent(Context packageContext, Type type) { }
        public virtual Bundle Extras { get; }
        public virtual string Action { get; set; }
        public virtual Intent PutExtra(string name, string value) { return this; }
        public virtual Intent PutExtra(string name, int value) { return this; }
        public virtual Intent PutExtra(string name, long value) { return this; }
        public virtual Intent PutExtra(string name, bool value) { return this; }
        public virtual Intent PutExtra(string name, Bundle value) { return this; }
        public virtual Intent PutExtras(Bundle extras) { return this; }
        public virtual Intent SetFlags(ActivityFlags flags) { return this; }
        public virtual Intent AddFlags(ActivityFlags flags) { return this; }
        public virtual Intent SetAction(string action) { return this; }
        public virtual string GetStringExtra(string name) { return null; }
        public virtual int GetIntExtra(string name, int defaultValue) { return defaultValue; }
        public virtual bool GetBooleanExtra(string name, bool defaultValue) { return defaultValue; }
        public virtual Bundle GetBundleExtra(string name) { return null; }
        public virtual bool HasExtra(string name) { return false; }
    }
}
