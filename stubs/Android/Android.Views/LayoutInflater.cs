// Stand-in for the Android host (Mono.Android): builds views from the app's layout resources
// (Resources/layout/*.xml). A tag names the view class: a short Android widget name (TextView,
// LinearLayout, View...) or a full class name (Draravo.LiMA_NG.Droid.X, Android.Support.V4.Widget.X,
// also as Java writes it in lower case); a tag that names no class here becomes a FrameLayout.
// `@+id/name` is the app's Resource.Id.name; android:text, hint, checked, enabled, visibility,
// inputType and tag are set; `@string/x` and the like are resolved; <include> and <merge> are followed.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Android.Content;
using Android.Content.Res;
using Android.Util;
using Android.Widget;

namespace Android.Views
{
    public partial class LayoutInflater : Java.Lang.Object
    {
        private static readonly Dictionary<string, Type> viewTypes = new Dictionary<string, Type>();

        protected LayoutInflater(Context context) { Context = context; }

        public virtual Context Context { get; }

        public static LayoutInflater From(Context context) { return new LayoutInflater(context); }
        public virtual View Inflate(int resource, ViewGroup root) { return Inflate(resource, root, root != null); }

        public virtual View Inflate(int resource, ViewGroup root, bool attachToRoot)
        {
            var element = ResourceTable.Document("layout", resource);
            if (element.Name.LocalName == "merge")
            {
                if (root == null || !attachToRoot)
                {
                    throw new InflateException("<merge /> can be used only with a valid ViewGroup root and attachToRoot=true");
                }

                AddChildren(element, root);
                return root;
            }

            var view = CreateView(element);
            if (root != null && attachToRoot)
            {
                root.AddView(view);
                return root;
            }

            return view;
        }

        private void AddChildren(XElement element, ViewGroup group)
        {
            foreach (var child in element.Elements())
            {
                if (child.Name.LocalName == "include")
                {
                    var layout = ResourceTable.GetId("layout", ((string)child.Attribute("layout")).Split('/').Last());
                    var included = ResourceTable.Document("layout", layout);
                    if (included.Name.LocalName == "merge")
                    {
                        AddChildren(included, group);
                        continue;
                    }

                    var includedView = CreateView(included);
                    var id = (string)child.Attribute(ResourceTable.AndroidNamespace + "id");
                    if (id != null)
                    {
                        includedView.Id = ResourceTable.GetOrMakeId(id.Split('/').Last());
                    }

                    group.AddView(includedView);
                    continue;
                }

                group.AddView(CreateView(child));
            }
        }

        private View CreateView(XElement element)
        {
            var tag = element.Name.LocalName == "view" ? (string)element.Attribute("class") : element.Name.LocalName;
            var type = ViewType(tag) ?? (element.HasElements ? typeof(FrameLayout) : typeof(View));
            var attributes = new AttributeSet(element);
            var constructor = type.GetConstructor(new[] { typeof(Context), typeof(IAttributeSet) });
            var view = constructor != null
                ? (View)constructor.Invoke(new object[] { Context, attributes })
                : (View)Activator.CreateInstance(type, Context);
            Apply(element, view);
            if (view is ViewGroup group)
            {
                AddChildren(element, group);
            }

            return view;
        }

        private static Type ViewType(string tag)
        {
            lock (viewTypes)
            {
                if (!viewTypes.TryGetValue(tag, out var type))
                {
                    if (tag.Contains("."))
                    {
                        var types = AppDomain.CurrentDomain.GetAssemblies().SelectMany(TypesOf).Where(t => typeof(View).IsAssignableFrom(t)).ToList();
                        type = types.FirstOrDefault(t => t.FullName == tag)
                            ?? types.FirstOrDefault(t => string.Equals(t.FullName, tag, StringComparison.OrdinalIgnoreCase));
                    }
                    else
                    {
                        type = new[] { "Android.Widget.", "Android.Views.", "Android.Webkit." }
                            .Select(prefix => typeof(View).Assembly.GetType(prefix + tag))
                            .FirstOrDefault(t => t != null && typeof(View).IsAssignableFrom(t));
                    }

                    viewTypes[tag] = type;
                }

                return type;
            }
        }

        private static IEnumerable<Type> TypesOf(Assembly assembly)
        {
            try
            {
                return assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException exception)
            {
                return exception.Types.Where(t => t != null);
            }
        }

        private static void Apply(XElement element, View view)
        {
            string Value(string name) => ResourceTable.Resolve((string)element.Attribute(ResourceTable.AndroidNamespace + name));

            var id = (string)element.Attribute(ResourceTable.AndroidNamespace + "id");
            if (id != null)
            {
                view.Id = ResourceTable.GetOrMakeId(id.Split('/').Last());
            }

            view.LayoutParameters = new ViewGroup.MarginLayoutParams(Size(Value("layout_width")), Size(Value("layout_height")));

            switch (Value("visibility"))
            {
                case "gone": view.Visibility = ViewStates.Gone; break;
                case "invisible": view.Visibility = ViewStates.Invisible; break;
            }

            if (Value("enabled") == "false")
            {
                view.Enabled = false;
            }

            if (Value("tag") != null)
            {
                view.Tag = Value("tag");
            }

            if (view is TextView text)
            {
                var inputType = Value("inputType") ?? string.Empty;
                if (inputType.Contains("numberPassword"))
                {
                    text.InputType = Android.Text.InputTypes.ClassNumber | Android.Text.InputTypes.NumberVariationPassword;
                }
                else if (inputType.Contains("Password"))
                {
                    text.InputType = Android.Text.InputTypes.ClassText | Android.Text.InputTypes.TextVariationPassword;
                }
                else if (inputType.Contains("number"))
                {
                    text.InputType = Android.Text.InputTypes.ClassNumber;
                }

                if (Value("text") != null)
                {
                    text.Text = Value("text");
                }

                if (Value("hint") != null)
                {
                    text.Hint = Value("hint");
                }
            }

            // A navigation view fills its drawer from its app:menu resource.
            if (view is Android.Support.Design.Widget.NavigationView navigation && (string)element.Attribute(XNamespace.Get("http://schemas.android.com/apk/res-auto") + "menu") is string menu)
            {
                navigation.InflateMenu(ResourceTable.GetId("menu", menu.Split('/').Last()));
            }

            if (view is CompoundButton button && Value("checked") == "true")
            {
                button.Checked = true;
            }
        }

        private static int Size(string value)
        {
            switch (value)
            {
                case "match_parent":
                case "fill_parent":
                    return ViewGroup.LayoutParams.MatchParent;
                case "wrap_content":
                    return ViewGroup.LayoutParams.WrapContent;
                default:
                    return int.TryParse(new string((value ?? string.Empty).TakeWhile(char.IsDigit).ToArray()), out var size) ? size : ViewGroup.LayoutParams.WrapContent;
            }
        }

        /// <summary>The attributes of a view's element, handed to the view's constructor.</summary>
        private sealed partial class AttributeSet : Java.Lang.Object, IAttributeSet
        {
            public AttributeSet(XElement element)
            {
                Element = element;
            }

            public XElement Element { get; }
        }
    }
}
