// Stand-in for the Android host (Mono.Android): a key/value store passed between activities.
using System.Collections.Generic;

namespace Android.OS
{
    public sealed partial class Bundle : Java.Lang.Object, IParcelable
    {
        public Bundle() { }
        public Bundle(Bundle b) { if (b != null) foreach (var entry in b.values) values[entry.Key] = entry.Value; }

        private readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public bool ContainsKey(string key) { return values.ContainsKey(key); }
        public void Remove(string key) { values.Remove(key); }

        public void PutString(string key, string value) { values[key] = value; }
        public void PutInt(string key, int value) { values[key] = value; }
        public void PutBoolean(string key, bool value) { values[key] = value; }
        public void PutBundle(string key, Bundle value) { values[key] = value; }
        public void PutStringArray(string key, string[] value) { values[key] = value; }
        public void PutParcelableArray(string key, IParcelable[] value) { values[key] = value; }
        public void PutStringArrayList(string key, IList<string> value) { values[key] = value; }

        public string GetString(string key) { return values.TryGetValue(key, out var value) ? value as string : null; }
        public string GetString(string key, string defaultValue) { return values.TryGetValue(key, out var value) && value is string text ? text : defaultValue; }
        public int GetInt(string key) { return GetInt(key, 0); }
        public int GetInt(string key, int defaultValue) { return values.TryGetValue(key, out var value) && value is int number ? number : defaultValue; }
        public bool GetBoolean(string key) { return GetBoolean(key, false); }
        public bool GetBoolean(string key, bool defaultValue) { return values.TryGetValue(key, out var value) && value is bool flag ? flag : defaultValue; }
        public Bundle GetBundle(string key) { return values.TryGetValue(key, out var value) ? value as Bundle : null; }
        public IList<string> GetStringArrayList(string key) { return values.TryGetValue(key, out var value) ? value as IList<string> : null; }

        public ICollection<string> KeySet { get { return values.Keys; } }
        internal object Get(string key) { return values.TryGetValue(key, out var value) ? value : null; }
        internal void Put(string key, object value) { values[key] = value; }

        /// <summary>A copy, as Android parcels a bundle that goes to another component: later changes of either do not reach the other.</summary>
        internal Bundle Parcel()
        {
            var copy = new Bundle();
            foreach (var entry in values)
            {
                copy.values[entry.Key] = entry.Value is Bundle bundle ? bundle.Parcel() : entry.Value is System.Array array ? array.Clone() : entry.Value;
            }

            return copy;
        }
    }
}
