// The launcher's commands over the Android stand-in's host (Android.App.ActivityThread): it starts
// the app, turns typed touches into what a person's touch does on the device, waits until the app is
// idle and prints the screen on top. Tests drive the app through it as a person at the launcher does.
//
//   tap <id>             taps the view (a button, a check box, a field, a list row's text, a
//                        drawer's menu item...); `tap <id> long` holds it
//   type <id> <text>     types the text into the field (it takes the focus)
//   pick <id> <row>      picks the row of a list or spinner (rows count from 0)
//   press <button>       presses a button of the dialog on top (by its text or id); with no dialog,
//                        `press enter` is the keyboard's action key on the field last typed into
//   scan <barcode>       the device's scanner reads the barcode
//   back                 the back key
//   screen               prints the screen again
//   quit                 ends the app (its activities are finished) and leaves
//
// A view is named by its id (as the layout names it, e.g. buttonLogin) or, failing that, its text.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using Android.App;
using Android.Views;
using Android.Widget;

namespace LiMANG.Launcher
{
    public sealed class Driver
    {
        private TextView typedInto;

        public bool Running { get; private set; }

        /// <summary>Starts the app of the assembly: its [Application] class, then its MainLauncher activity; returns the screen.</summary>
        public string Start(Assembly app)
        {
            var applicationType = app.GetTypes().FirstOrDefault(t => t.GetCustomAttribute<ApplicationAttribute>() != null && typeof(Application).IsAssignableFrom(t));
            var launcherType = app.GetTypes().FirstOrDefault(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true && typeof(Activity).IsAssignableFrom(t));
            if (launcherType == null)
            {
                return "(the app has no MainLauncher activity)\n";
            }

            Running = true;
            ActivityThread.Start(applicationType, launcherType);
            return Settle(null);
        }

        /// <summary>Runs one typed command and returns what the launcher prints.</summary>
        public string Execute(string line)
        {
            var words = (line ?? string.Empty).Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
            {
                return string.Empty;
            }

            string note;
            try
            {
                note = Run(words[0].ToLowerInvariant(), words.Skip(1).ToArray());
            }
            catch (Exception exception)
            {
                note = "! " + exception.GetType().Name + ": " + exception.Message;
            }

            if (!Running)
            {
                return string.Empty;
            }

            return Settle(note);
        }

        private string Run(string command, string[] arguments)
        {
            switch (command)
            {
                case "tap":
                    var tapped = string.Join(" ", arguments);
                    bool hold = tapped.EndsWith(" long");
                    return Tap(hold ? tapped.Substring(0, tapped.Length - 5) : tapped, hold);
                case "type":
                    if (Find(Argument(arguments, 0, "type <id> <text>")) is Android.Webkit.WebView page)
                    {
                        ActivityThread.Post(() => page.FilledIn = arguments.Length > 1 ? arguments[1] : null);
                        return null;
                    }

                    var field = Find(Argument(arguments, 0, "type <id> <text>")) as TextView ?? throw new ArgumentException(arguments[0] + " takes no text");
                    ActivityThread.Post(() =>
                    {
                        field.RequestFocus();
                        field.Text = arguments.Length > 1 ? arguments[1] : string.Empty;
                    });
                    typedInto = field;
                    return null;
                case "pick":
                    return Pick(Argument(arguments, 0, "pick <id> <row>"), int.Parse(Argument(arguments, 1, "pick <id> <row>")));
                case "press":
                    return Press(string.Join(" ", arguments));
                case "scan":
                    var barcode = string.Join(" ", arguments);
                    return Com.Symbol.Datawedge.DataWedgeService.Instance.Scan(barcode) ? null : "(the scanner is off: no scan was sent)";
                case "back":
                    ActivityThread.Back();
                    return null;
                case "screen":
                    return null;
                case "quit":
                    ActivityThread.Stop();
                    Running = false;
                    return null;
                default:
                    return "(commands: tap <id>[#<n>], type <id> <text>, pick <id> <row>, press <button>, scan <barcode>, back, screen, quit)";
            }
        }

        private static string Argument(string[] arguments, int index, string usage)
        {
            return index < arguments.Length ? arguments[index] : throw new ArgumentException("usage: " + usage);
        }

        private string Tap(string name, bool hold)
        {
            View view;
            try
            {
                view = Find(name);
            }
            catch (ArgumentException) when (DrawerItem(name) is Action touch)
            {
                ActivityThread.Post(touch);
                return null;
            }

            if (!view.Enabled)
            {
                return "(" + name + " is disabled)";
            }

            ActivityThread.Post(() =>
            {
                if (view is EditText)
                {
                    view.RequestFocus();
                }

                if (hold)
                {
                    if (!view.PerformLongClick())
                    {
                        HoldRowOf(view);
                    }
                }
                else if (!view.PerformClick())
                {
                    ClickRowOf(view);
                }
            });
            return null;
        }

        /// <summary>
        /// A tap on a view that does not take the tap itself goes to the view around it that does
        /// (a list row with its own click handler), else to the list's row.
        /// </summary>
        private static void ClickRowOf(View view)
        {
            for (var child = view; child.Parent is View parent; child = parent)
            {
                if (parent is AbsListView list)
                {
                    int row = list.IndexOfChild(child);
                    list.PerformItemClick(child, row, list.Adapter?.GetItemId(row) ?? row);
                    return;
                }
                if (parent is Android.Support.V7.Widget.RecyclerView)
                {
                    // A recycler view's row takes its own taps.
                    child.PerformClick();
                    return;
                }

                if (parent.PerformClick())
                {
                    return;
                }
            }
        }

        /// <summary>A view held down that does not take it passes it to its list's row, as a tap does.</summary>
        private static void HoldRowOf(View view)
        {
            for (var child = view; child.Parent is View parent; child = parent)
            {
                if (parent is AbsListView list)
                {
                    int row = list.IndexOfChild(child);
                    list.PerformItemLongClick(child, row, list.Adapter?.GetItemId(row) ?? row);
                    return;
                }

                if (parent.PerformLongClick())
                {
                    return;
                }
            }
        }

        private string Pick(string name, int row)
        {
            switch (Find(name))
            {
                case AbsSpinner spinner:
                    if (row < 0 || row >= spinner.Count)
                    {
                        return "(" + name + " has no row " + row + ")";
                    }

                    if (spinner.Adapter is BaseAdapter adapter && !adapter.IsEnabled(row))
                    {
                        return "(row " + row + " of " + name + " cannot be picked)";
                    }

                    ActivityThread.Post(() => spinner.SetSelection(row));
                    return null;
                case NumberPicker picker:
                    if (row < picker.MinValue || row > picker.MaxValue)
                    {
                        return "(" + name + " has no value " + row + ")";
                    }

                    ActivityThread.Post(() => picker.TurnTo(row));
                    return null;
                case AbsListView list:
                    if (row < 0 || row >= list.Count)
                    {
                        return "(" + name + " has no row " + row + ")";
                    }

                    ActivityThread.Post(() => list.PerformItemClick(list.GetChildAt(row) ?? list.Adapter?.GetView(row, null, list), row, list.Adapter?.GetItemId(row) ?? row));
                    return null;
                default:
                    throw new ArgumentException(name + " is not a list");
            }
        }

        private string Press(string button)
        {
            var dialog = ActivityThread.TopDialog;
            if (dialog == null)
            {
                if (button.Equals("enter", StringComparison.OrdinalIgnoreCase) && typedInto != null)
                {
                    var field = typedInto;
                    ActivityThread.Post(() => field.OnEditorAction(field.ImeOptions == 0 ? Android.Views.InputMethods.ImeAction.Done : field.ImeOptions));
                    return null;
                }

                return "(no dialog is showing)";
            }

            var target = Views(dialog.Window.DecorView).OfType<Button>()
                .FirstOrDefault(b => string.Equals(b.Text, button, StringComparison.OrdinalIgnoreCase) || string.Equals(IdName(b), button, StringComparison.OrdinalIgnoreCase));
            if (target == null)
            {
                return "(the dialog has no button " + button + ")";
            }

            ActivityThread.Post(() => target.PerformClick());
            return null;
        }

        /// <summary>The view of the window on top (the dialog if one shows) with that id (<id>#<n>: the n-th), else with that text.</summary>
        private static View Find(string name)
        {
            var root = TopWindow() ?? throw new ArgumentException("nothing shows");
            var shown = Views(root).ToList();
            int mark = name.LastIndexOf('#');
            if (mark > 0 && int.TryParse(name.Substring(mark + 1), out int nth))
            {
                // <id>#<n>: the n-th shown view with that id, as in a list's repeated rows.
                return shown.Where(v => IdName(v) == name.Substring(0, mark)).Skip(nth - 1).FirstOrDefault()
                    ?? throw new ArgumentException("no view " + name + " shows");
            }

            return shown.FirstOrDefault(v => IdName(v) == name)
                ?? shown.FirstOrDefault(v => string.Equals(IdName(v), name, StringComparison.OrdinalIgnoreCase))
                ?? shown.OfType<TextView>().FirstOrDefault(v => string.Equals(v.Text, name, StringComparison.OrdinalIgnoreCase))
                ?? throw new ArgumentException("no view " + name + " shows");
        }

        private static View TopWindow()
        {
            return ActivityThread.TopDialog?.Window.DecorView ?? ActivityThread.TopActivity?.Window.DecorView;
        }

        /// <summary>The views shown (not gone or invisible) under the root, in tree order.</summary>
        private static IEnumerable<View> Views(View root)
        {
            if (root == null || root.Visibility != ViewStates.Visible)
            {
                yield break;
            }

            yield return root;
            if (root is ViewGroup group)
            {
                for (int index = 0; index < group.ChildCount; index++)
                {
                    foreach (var view in Views(group.GetChildAt(index)))
                    {
                        yield return view;
                    }
                }
            }
        }

        /// <summary>A touch on the item of a shown drawer's menu with that id (or title), or null.</summary>
        private static Action DrawerItem(string name)
        {
            foreach (var drawer in Views(TopWindow()).OfType<Android.Support.Design.Widget.NavigationView>())
            {
                var item = Items(drawer).FirstOrDefault(i => IdName(drawer, i.ItemId) == name || string.Equals(i.TitleFormatted?.ToString(), name, StringComparison.OrdinalIgnoreCase));
                if (item != null)
                {
                    // By its place: the items a screen adds at run time may share one id.
                    int index = Items(drawer).ToList().IndexOf(item);
                    return () => drawer.PerformItemSelected(index);
                }
            }

            return null;
        }

        private static IEnumerable<IMenuItem> Items(Android.Support.Design.Widget.NavigationView drawer)
        {
            return Enumerable.Range(0, drawer.Menu.Size()).Select(drawer.Menu.GetItem);
        }

        private static string IdName(View view)
        {
            return IdName(view, view.Id);
        }

        private static string IdName(View view, int id)
        {
            if (id == 0 || id == -1)
            {
                return null;
            }

            try
            {
                return view.Context.Resources.GetResourceEntryName(id);
            }
            catch (Android.Content.Res.Resources.NotFoundException)
            {
                return null;
            }
        }

        // ---- the screen ----

        /// <summary>Waits until the app is idle, then prints the screen on top.</summary>
        private string Settle(string note)
        {
            bool idle = ActivityThread.RunUntilIdle();
            var screen = new StringBuilder();
            if (note != null)
            {
                screen.AppendLine(note);
            }

            foreach (var crash in ActivityThread.TakeCrashes())
            {
                screen.AppendLine("! the app threw " + crash.GetType().Name + ": " + crash.Message);
                Console.Error.WriteLine(crash);
            }

            var activity = ActivityThread.TopActivity;
            if (activity == null)
            {
                Running = false;
                screen.AppendLine("(the app has ended)");
                return screen.ToString();
            }

            screen.AppendLine("== " + activity.GetType().Name + " ==");
            Print(activity.Window.DecorView, 1, screen);
            foreach (var dialog in ActivityThread.Dialogs)
            {
                screen.AppendLine("-- dialog --");
                Print(dialog.Window.DecorView, 1, screen);
            }

            foreach (var toast in ActivityThread.TakeToasts())
            {
                screen.AppendLine("toast: " + toast);
            }

            if (!idle)
            {
                screen.AppendLine("(the app is still busy)");
            }

            return screen.ToString();
        }

        /// <summary>A line for each view with an id or a text, in tree order, indented under its parents.</summary>
        private static void Print(View view, int depth, StringBuilder screen, string prefix = "")
        {
            if (view == null || view.Visibility != ViewStates.Visible)
            {
                return;
            }

            var line = Describe(view);
            if (line != null || prefix != "")
            {
                screen.Append(' ', depth * 2).Append(prefix).AppendLine(line ?? view.GetType().Name);
                depth++;
            }

            if (view is AbsSpinner)
            {
                return;
            }

            if (view is Android.Support.Design.Widget.NavigationView drawer)
            {
                foreach (var item in Items(drawer))
                {
                    screen.Append(' ', depth * 2).AppendLine("item " + (IdName(drawer, item.ItemId) ?? "-") + ": " + Quote(item.TitleFormatted?.ToString()));
                }
            }

            if (view is ViewGroup group)
            {
                for (int index = 0; index < group.ChildCount; index++)
                {
                    Print(group.GetChildAt(index), depth, screen, view is AdapterView ? "row " + index + ": " : "");
                }
            }
        }

        private static string Describe(View view)
        {
            var id = IdName(view);
            var parts = new List<string>();
            switch (view)
            {
                case AbsSpinner spinner:
                    var options = Enumerable.Range(0, Math.Min(spinner.Count, 50)).Select(i => i + " " + Text(spinner.Adapter.GetView(i, null, spinner)));
                    parts.Add(Quote(spinner.SelectedItemPosition >= 0 ? Text(spinner.GetChildAt(0)) : ""));
                    parts.Add("(rows: " + string.Join(" | ", options) + ")");
                    break;
                case Android.Webkit.WebView page:
                    parts.Add(Quote(page.LoadedData));
                    break;
                case CompoundButton check:
                    parts.Add((check.Checked ? "[x] " : "[ ] ") + Quote(check.Text));
                    break;
                case EditText field:
                    bool secret = (field.InputType & (Android.Text.InputTypes.TextVariationPassword | Android.Text.InputTypes.NumberVariationPassword)) != 0;
                    parts.Add(Quote(secret ? new string('*', field.Text.Length) : field.Text));
                    if (field.Text.Length == 0 && !string.IsNullOrEmpty(field.Hint))
                    {
                        parts.Add("(hint: " + field.Hint + ")");
                    }

                    break;
                case TextView text:
                    if (id == null && string.IsNullOrEmpty(text.Text))
                    {
                        return null;
                    }

                    parts.Add(Quote(text.Text));
                    break;
                default:
                    if (id == null)
                    {
                        return null;
                    }

                    break;
            }

            if (view is TextView withError && !string.IsNullOrEmpty(withError.Error))
            {
                parts.Add("(error: " + withError.Error + ")");
            }

            if (!view.Enabled)
            {
                parts.Add("(disabled)");
            }

            return (id ?? "-") + ": " + view.GetType().Name + (parts.Count > 0 ? " " + string.Join(" ", parts) : "");
        }

        /// <summary>The texts shown in a row, joined.</summary>
        private static string Text(View view)
        {
            return string.Join(" / ", Views(view).OfType<TextView>().Select(t => t.Text).Where(t => !string.IsNullOrEmpty(t)));
        }

        private static string Quote(string text)
        {
            return "\"" + (text ?? string.Empty).Replace("\n", "\\n") + "\"";
        }
    }
}
