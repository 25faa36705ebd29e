// Stand-in for the Android host (Mono.Android): a dialog with a title, a message and buttons. Its
// buttons are buttons of its view tree (ids button1, button2, button3 for the positive, negative and
// neutral one); pressing one runs its handler and closes the dialog.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Views;
using Android.Widget;

namespace Android.App
{
    public partial class AlertDialog : Dialog
    {
        protected AlertDialog(Context context) : base(context) { }

        public virtual void SetMessage(string message) { Message = message; }
        public virtual void SetButton(int whichButton, string text, EventHandler<DialogClickEventArgs> handler) { buttons[whichButton] = (text, handler); }

        // ---- the host's part ----

        private readonly SortedDictionary<int, (string Text, EventHandler<DialogClickEventArgs> Handler)> buttons =
            new SortedDictionary<int, (string, EventHandler<DialogClickEventArgs>)>(Comparer<int>.Create((a, b) => b.CompareTo(a)));

        internal string Message { get; set; }

        internal override View DecorView
        {
            get
            {
                var root = (ViewGroup)base.DecorView;
                if (!string.IsNullOrEmpty(Message))
                {
                    root.AddView(new TextView(Context) { Id = Content.Res.ResourceTable.GetOrMakeId("message"), Text = Message }, string.IsNullOrEmpty(Title) ? 0 : 1);
                }

                foreach (var entry in buttons)
                {
                    int which = entry.Key;
                    var handler = entry.Value.Handler;
                    var button = new Button(Context) { Id = Content.Res.ResourceTable.GetOrMakeId("button" + (-which)), Text = entry.Value.Text };
                    button.Click += (sender, e) =>
                    {
                        handler?.Invoke(this, new DialogClickEventArgs(which));
                        Dismiss();
                    };
                    root.AddView(button);
                }

                return root;
            }
        }

        public partial class Builder : Java.Lang.Object
        {
            private readonly Context context;
            private string title;
            private string message;
            private View view;
            private int viewLayout;
            private bool cancelable = true;
            private readonly Dictionary<int, (string, EventHandler<DialogClickEventArgs>)> buttons = new Dictionary<int, (string, EventHandler<DialogClickEventArgs>)>();

            public Builder(Context context) { this.context = context; }
            /// <summary>
            /// The theme is ignored here, whereas Android's builder wraps the context in the given
            /// theme.
            /// </summary>
            public Builder(Context context, int themeResId) { this.context = context; }
            public virtual Builder SetTitle(string title) { this.title = title; return this; }
            public virtual Builder SetTitle(int titleId) { return SetTitle(context.Resources.GetString(titleId)); }
            public virtual Builder SetTitle(Java.Lang.ICharSequence title) { return SetTitle(title?.ToString()); }
            public virtual Builder SetMessage(string message) { this.message = message; return this; }
            public virtual Builder SetMessage(int messageId) { return SetMessage(context.Resources.GetString(messageId)); }
            public virtual Builder SetView(View view) { this.view = view; return this; }
            public virtual Builder SetView(int layoutResId) { viewLayout = layoutResId; return this; }
            public virtual Builder SetCancelable(bool cancelable) { this.cancelable = cancelable; return this; }
            public Builder SetPositiveButton(string text, EventHandler<DialogClickEventArgs> handler) { buttons[-1] = (text, handler); return this; }
            public Builder SetPositiveButton(int textId, EventHandler<DialogClickEventArgs> handler) { return SetPositiveButton(context.Resources.GetString(textId), handler); }
            public Builder SetNegativeButton(string text, EventHandler<DialogClickEventArgs> handler) { buttons[-2] = (text, handler); return this; }
            public Builder SetNegativeButton(int textId, EventHandler<DialogClickEventArgs> handler) { return SetNegativeButton(context.Resources.GetString(textId), handler); }

            public virtual AlertDialog Create()
            {
                var dialog = new AlertDialog(context) { Title = title, Message = message, Cancelable = cancelable };
                dialog.ContentView = view ?? (viewLayout != 0 ? LayoutInflater.From(context).Inflate(viewLayout, null) : null);
                foreach (var button in buttons)
                {
                    dialog.buttons[button.Key] = button.Value;
                }

                return dialog;
            }

            public virtual AlertDialog Show()
            {
                var dialog = Create();
                dialog.Show();
                return dialog;
            }
        }
    }
}
