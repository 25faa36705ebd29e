// Stand-in for the Android host (Mono.Android): the app's compiled resources, read from its project
// folder as Xamarin keeps it: the ids of Resources/Resource.designer.cs (the app's `Resource` class,
// found by reflection), Resources/values/*.xml (strings, string arrays, colours, integers, booleans),
// Resources/layout/*.xml, Resources/menu/*.xml and Properties/AndroidManifest.xml.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml.Linq;

namespace Android.Content.Res
{
    internal static partial class ResourceTable
    {
        internal static readonly XNamespace AndroidNamespace = "http://schemas.android.com/apk/res/android";

        // The kinds of aapt (as resource references name them) and the nested classes Xamarin generates for them.
        private static readonly Dictionary<string, string> kindOfClass = new Dictionary<string, string>
        {
            ["Animation"] = "anim", ["Animator"] = "animator", ["Array"] = "array", ["Attribute"] = "attr",
            ["Boolean"] = "bool", ["Color"] = "color", ["Dimension"] = "dimen", ["Drawable"] = "drawable",
            ["Id"] = "id", ["Integer"] = "integer", ["Layout"] = "layout", ["Menu"] = "menu", ["Mipmap"] = "mipmap",
            ["Raw"] = "raw", ["String"] = "string", ["Style"] = "style", ["Xml"] = "xml",
        };

        private static readonly Dictionary<string, Dictionary<string, int>> idsByKind = new Dictionary<string, Dictionary<string, int>>();
        private static readonly Dictionary<int, (string Kind, string Name)> names = new Dictionary<int, (string, string)>();
        private static readonly Dictionary<string, XElement> values = new Dictionary<string, XElement>();
        private static readonly Dictionary<string, XDocument> documents = new Dictionary<string, XDocument>();
        private static int nextMadeId = 0x7F7F0000;

        internal static string AppDirectory { get; private set; }

        internal static string PackageName { get; private set; } = "app";

        internal static string VersionName { get; private set; } = "1.0";

        internal static Configuration Configuration { get; } = new Configuration { Locale = new Java.Util.Locale("en") };

        internal static void Load(Assembly app, string appDirectory)
        {
            AppDirectory = appDirectory;
            idsByKind.Clear();
            names.Clear();
            values.Clear();
            documents.Clear();

            var resourceClass = app.GetTypes().FirstOrDefault(t => t.Name == "Resource" && t.DeclaringType == null && t.GetNestedType("Id") != null)
                ?? app.GetTypes().FirstOrDefault(t => t.Name == "Resource" && t.DeclaringType == null);
            foreach (var nested in resourceClass?.GetNestedTypes() ?? Type.EmptyTypes)
            {
                var kind = kindOfClass.TryGetValue(nested.Name, out var known) ? known : nested.Name.ToLowerInvariant();
                var ids = new Dictionary<string, int>();
                idsByKind[kind] = ids;
                foreach (var field in nested.GetFields(BindingFlags.Public | BindingFlags.Static).Where(f => f.FieldType == typeof(int)))
                {
                    var id = (int)field.GetValue(null);
                    ids[field.Name] = id;
                    names[id] = (kind, field.Name);
                }
            }

            // Only this unqualified folder is read, so values-xx folders for other locales or
            // qualifiers never apply, while Android picks the best match for the configuration.
            var valuesFolder = Path.Combine(appDirectory, "Resources", "values");
            if (Directory.Exists(valuesFolder))
            {
                foreach (var file in Directory.GetFiles(valuesFolder, "*.xml").OrderBy(f => f, StringComparer.Ordinal))
                {
                    foreach (var element in XDocument.Load(file).Root.Elements())
                    {
                        var kind = element.Name.LocalName == "string-array" || element.Name.LocalName == "integer-array" ? "array" : element.Name.LocalName;
                        var name = (string)element.Attribute("name");
                        if (name != null)
                        {
                            values[kind + "/" + name] = element;
                        }
                    }
                }
            }

            var manifest = Path.Combine(appDirectory, "Properties", "AndroidManifest.xml");
            if (File.Exists(manifest))
            {
                var root = XDocument.Load(manifest).Root;
                PackageName = (string)root.Attribute("package") ?? PackageName;
                VersionName = (string)root.Attribute(AndroidNamespace + "versionName") ?? VersionName;
            }
        }

        /// <summary>The id of a resource, 0 if the app has none of that kind and name.</summary>
        internal static int GetId(string kind, string name)
        {
            return idsByKind.TryGetValue(kind, out var ids) && ids.TryGetValue(name, out var id) ? id : 0;
        }

        /// <summary>The id a layout gives a view (`@+id/name`), made up when the app's code names none.</summary>
        internal static int GetOrMakeId(string name)
        {
            var id = GetId("id", name);
            if (id == 0)
            {
                if (!idsByKind.TryGetValue("id", out var ids))
                {
                    idsByKind["id"] = ids = new Dictionary<string, int>();
                }

                id = ids[name] = nextMadeId++;
                names[id] = ("id", name);
            }

            return id;
        }

        internal static string NameOf(int id)
        {
            return names.TryGetValue(id, out var entry) ? entry.Name : null;
        }

        private static string Need(int id, string kind)
        {
            if (!names.TryGetValue(id, out var entry) || entry.Kind != kind)
            {
                throw new Resources.NotFoundException("Resource ID #0x" + id.ToString("x"));
            }

            return entry.Name;
        }

        internal static string GetString(int id)
        {
            return Text("string", Need(id, "string"));
        }

        internal static string[] GetStringArray(int id)
        {
            var name = Need(id, "array");
            if (!values.TryGetValue("array/" + name, out var element))
            {
                throw new Resources.NotFoundException("Array resource ID #0x" + id.ToString("x"));
            }

            return element.Elements("item").Select(item => Resolve(Unquote(item.Value))).ToArray();
        }

        internal static int GetColor(int id)
        {
            var name = Need(id, "color");
            if (!values.TryGetValue("color/" + name, out var element))
            {
                throw new Resources.NotFoundException("Color resource ID #0x" + id.ToString("x"));
            }

            return ParseColor(Resolve(element.Value.Trim()));
        }

        internal static int ParseColor(string text)
        {
            var hex = text.TrimStart('#');
            if (hex.Length == 3 || hex.Length == 4)
            {
                hex = string.Concat(hex.Select(c => new string(c, 2)));
            }

            var argb = uint.Parse(hex, NumberStyles.HexNumber);
            if (hex.Length == 6)
            {
                argb |= 0xFF000000;
            }

            return unchecked((int)argb);
        }

        private static string Text(string kind, string name)
        {
            if (!values.TryGetValue(kind + "/" + name, out var element))
            {
                throw new Resources.NotFoundException(kind + " resource " + name);
            }

            return Resolve(Unquote(element.Value));
        }

        /// <summary>A value as a layout or another value writes it: `@string/x` (and other kinds) resolved, else as it stands.</summary>
        internal static string Resolve(string text)
        {
            if (text != null && text.StartsWith("@") && !text.StartsWith("@+") && text.Contains("/"))
            {
                var kind = text.Substring(1, text.IndexOf('/') - 1);
                var name = text.Substring(text.IndexOf('/') + 1);
                if (kind.StartsWith("android:"))
                {
                    // A framework reference such as @android:string/ok comes back as written;
                    // Android gives the framework's value.
                    return text;
                }

                // A reference to a value the app lacks comes back as its own text; aapt rejects it
                // when the app is built.
                return values.ContainsKey(kind + "/" + name) ? Text(kind, name) : text;
            }

            return text;
        }

        /// <summary>Android's quoting in values: quoted runs keep their spaces, other runs of white space
        /// become one space, and backslash escapes (\n, \t, \', \", \\, \@, \?, \uXXXX) stand for their character.</summary>
        internal static string Unquote(string raw)
        {
            var text = new StringBuilder();
            int keptUpTo = 0;
            bool quoted = false;
            bool space = false;
            for (int i = 0; i < raw.Length; i++)
            {
                char c = raw[i];
                if (c == '\\' && i + 1 < raw.Length)
                {
                    char next = raw[++i];
                    if (next == 'u' && i + 4 < raw.Length && int.TryParse(raw.Substring(i + 1, 4), NumberStyles.HexNumber, null, out var code))
                    {
                        text.Append((char)code);
                        i += 4;
                    }
                    else
                    {
                        text.Append(next == 'n' ? '\n' : next == 't' ? '\t' : next);
                    }

                    space = false;
                    keptUpTo = text.Length;
                }
                else if (c == '"')
                {
                    quoted = !quoted;
                }
                else if (!quoted && char.IsWhiteSpace(c))
                {
                    if (!space && text.Length > 0)
                    {
                        text.Append(' ');
                    }

                    space = true;
                }
                else
                {
                    text.Append(c);
                    space = false;
                    keptUpTo = text.Length;
                }
            }

            // White space outside quotes at the end goes.
            return text.ToString(0, keptUpTo);
        }

        /// <summary>Java's String.format for the patterns strings use: %s, %d, %f (with widths and precision), %1$s, %%, %n.</summary>
        internal static string Format(string format, object[] args)
        {
            int next = 0;
            return Regex.Replace(format, @"%(?:(\d+)\$)?([-#+ 0,(]*)(\d+)?(?:\.(\d+))?([sSdfxXc%n])", match =>
            {
                var conversion = match.Groups[5].Value;
                if (conversion == "%")
                {
                    return "%";
                }

                if (conversion == "n")
                {
                    return "\n";
                }

                int index = match.Groups[1].Success ? int.Parse(match.Groups[1].Value) - 1 : next++;
                // A missing argument gives null here, printed as "null" by %s and as 0 by %d and
                // %f; Java throws MissingFormatArgumentException.
                var argument = index < args.Length ? args[index] : null;
                string text;
                switch (conversion)
                {
                    case "d":
                        text = Convert.ToInt64(argument?.ToString(), CultureInfo.InvariantCulture).ToString(match.Groups[2].Value.Contains(",") ? "N0" : "D", CultureInfo.InvariantCulture);
                        break;
                    case "f":
                        var digits = match.Groups[4].Success ? int.Parse(match.Groups[4].Value) : 6;
                        text = Convert.ToDouble(argument?.ToString(), CultureInfo.InvariantCulture).ToString("F" + digits, CultureInfo.InvariantCulture);
                        break;
                    case "x":
                    case "X":
                        text = Convert.ToInt64(argument?.ToString(), CultureInfo.InvariantCulture).ToString(conversion);
                        break;
                    default:
                        // %c lands here and prints its argument's text, so an int prints as
                        // digits, where Java prints the character with that code.
                        text = argument?.ToString() ?? "null";
                        break;
                }

                if (conversion == "S")
                {
                    text = text.ToUpperInvariant();
                }

                // Of the flags only '-', '0' and, for %d, ',' take effect here; Java also honours
                // '+', ' ', '(' and '#'.
                if (match.Groups[3].Success)
                {
                    int width = int.Parse(match.Groups[3].Value);
                    // Zeros go before a minus sign here (-5 at width 4 gives 00-5), where Java
                    // puts them after it (-005).
                    text = match.Groups[2].Value.Contains("-") ? text.PadRight(width) : text.PadLeft(width, match.Groups[2].Value.Contains("0") ? '0' : ' ');
                }

                return text;
            });
        }

        /// <summary>A layout or menu resource file as XML.</summary>
        internal static XElement Document(string folder, int id)
        {
            var kind = folder;
            var name = Need(id, kind);
            var key = folder + "/" + name;
            if (!documents.TryGetValue(key, out var document))
            {
                var path = Path.Combine(AppDirectory, "Resources", folder, name + ".xml");
                if (!File.Exists(path))
                {
                    // aapt takes layout file names in lower case; the designer keeps the file's own case.
                    path = Directory.Exists(Path.GetDirectoryName(path))
                        ? Directory.GetFiles(Path.GetDirectoryName(path), "*.xml").FirstOrDefault(f => string.Equals(Path.GetFileNameWithoutExtension(f), name, StringComparison.OrdinalIgnoreCase))
                        : null;
                }

                if (path == null)
                {
                    throw new Resources.NotFoundException(kind + " resource " + name);
                }

                documents[key] = document = XDocument.Load(path);
            }

            return document.Root;
        }

        internal static string AssetPath(string fileName)
        {
            return Path.Combine(AppDirectory, "Assets", fileName.TrimStart('/'));
        }
    }
}
