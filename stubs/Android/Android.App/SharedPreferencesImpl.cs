// Stand-in for the Android host (Mono.Android): the shared preferences of one name, kept as Android
// keeps them, in an XML file per name (shared_prefs/<name>.xml in the app's data folder on the device).
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Android.Content;

namespace Android.App
{
    internal sealed partial class SharedPreferencesImpl : Java.Lang.Object, ISharedPreferences
    {
        private static readonly Dictionary<string, SharedPreferencesImpl> opened = new Dictionary<string, SharedPreferencesImpl>();

        private readonly string file;
        private readonly Dictionary<string, string> values;

        private SharedPreferencesImpl(string file)
        {
            this.file = file;
            // Only <string> entries are read; Android's file also keeps int, long, float, boolean
            // and set entries.
            values = File.Exists(file)
                ? XDocument.Load(file).Root.Elements("string").ToDictionary(e => (string)e.Attribute("name"), e => e.Value)
                : new Dictionary<string, string>();
        }

        public static SharedPreferencesImpl Get(string name)
        {
            var file = Path.Combine(ActivityThread.DevicePath("data", "data", Android.Content.Res.ResourceTable.PackageName, "shared_prefs"), name + ".xml");
            lock (opened)
            {
                if (!opened.TryGetValue(file, out var preferences))
                {
                    opened[file] = preferences = new SharedPreferencesImpl(file);
                }

                return preferences;
            }
        }

        public string GetString(string key, string defValue)
        {
            lock (values) return values.TryGetValue(key, out var value) ? value : defValue;
        }

        public ISharedPreferencesEditor Edit() { return new Editor(this); }

        private void Write(Dictionary<string, string> changes)
        {
            lock (values)
            {
                foreach (var change in changes)
                {
                    values[change.Key] = change.Value;
                }

                new XDocument(new XElement("map", values.Select(v => new XElement("string", new XAttribute("name", v.Key), v.Value)))).Save(file);
            }
        }

        private sealed partial class Editor : Java.Lang.Object, ISharedPreferencesEditor
        {
            private readonly SharedPreferencesImpl preferences;
            private readonly Dictionary<string, string> changes = new Dictionary<string, string>();

            public Editor(SharedPreferencesImpl preferences) { this.preferences = preferences; }

            public ISharedPreferencesEditor PutString(string key, string value) { changes[key] = value; return this; }
            /// <summary>
            /// Writes the file before returning, where Android's apply updates memory at once and
            /// writes to disk in the background.
            /// </summary>
            public void Apply() { preferences.Write(changes); }
            public bool Commit() { preferences.Write(changes); return true; }
        }
    }
}
