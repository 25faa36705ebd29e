// Stand-in for the Android host (Mono.Android): a key/value store passed between activities.
using System.Collections.Generic;

namespace Android.OS
{
    public sealed partial class Bundle : Java.Lang.Object, IParcelable
    {
        public Bundle() { }
        public Bundle(Bundle b) { if (b != null) foreach (var entry in b.values) values[entry.Key] = entry.Value; }

        private readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public void PutString(string key, string value) { values[key] = value; }
        public string GetString(string key) { return values.TryGetValue(key, out var value) ? value as string : null; }
        public void PutBundle(string key, Bundle value) { values[key] = value; }
        public Bundle GetBundle(string key) { return values.TryGetValue(key, out var value) ? value as Bundle : null; }
        public void PutStringArray(string key, string[] value) { values[key] = value; }
        public void PutParcelableArray(string key, IParcelable[] value) { values[key] = value; }
        public void PutStringArrayList(string key, IList<string> value) { values[key] = value; }
        public IList<string> GetStringArrayList(string key) { return values.TryGetValue(key, out var value) ? value as IList<string> : null; }
        public void Remove(string key) { values.Remove(key); }
    }
}
