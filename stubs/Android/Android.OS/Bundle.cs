// Stand-in for the Android host (Mono.Android): a key/value store passed between activities.
using System.Collections.Generic;

namespace Android.OS
{
    public sealed partial class Bundle : Java.Lang.Object
    {
        public Bundle() { }
        public Bundle(Bundle b) { }
        public bool ContainsKey(string key) { return false; }
        public void Remove(string key) { }
        public void PutString(string key, string value) { }
        public void PutInt(string key, int value) { }
        public void PutLong(string key, long value) { }
        public void PutBoolean(string key, bool value) { }
        public void PutBundle(string key, Bundle value) { }
        public void PutStringArray(string key, string[] value) { }
        public void PutStringArrayList(string key, IList<string> value) { }
        public void PutParcelableArray(string key, IParcelable[] value) { }
        public string GetString(string key) { return null; }
        public string GetString(string key, string defaultValue) { return defaultValue; }
        public int GetInt(string key) { return 0; }
        public int GetInt(string key, int defaultValue) { return defaultValue; }
        public long GetLong(string key) { return 0; }
        public bool GetBoolean(string key) { return false; }
        public bool GetBoolean(string key, bool defaultValue) { return defaultValue; }
        public Bundle GetBundle(string key) { return null; }
        public IList<string> GetStringArrayList(string key) { return null; }
    }
}
