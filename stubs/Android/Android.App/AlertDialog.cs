// Stand-in for the Android host (Mono.Android): a dialog with a title, a message and buttons.
using System;
using Android.Content;
using Android.Views;

namespace Android.App
{
    public partial class AlertDialog : Dialog
    {
        protected AlertDialog(Context context) : base(context) { }

        public virtual void SetMessage(string message) { }

        public partial class Builder : Java.Lang.Object
        {
            public Builder(Context context) { }
            public Builder(Context context, int themeResId) { }
            public virtual Builder SetTitle(string title) { return this; }
            public virtual Builder SetTitle(int titleId) { return this; }
            public virtual Builder SetTitle(Java.Lang.ICharSequence title) { return this; }
            public virtual Builder SetMessage(string message) { return this; }
            public virtual Builder SetMessage(int messageId) { return this; }
            public virtual Builder SetView(View view) { return this; }
            public virtual Builder SetView(int layoutResId) { return this; }
            public virtual Builder SetCancelable(bool cancelable) { return this; }
            public Builder SetPositiveButton(string text, EventHandler<DialogClickEventArgs> handler) { return this; }
            public Builder SetPositiveButton(int textId, EventHandler<DialogClickEventArgs> handler) { return this; }
            public Builder SetNegativeButton(string text, EventHandler<DialogClickEventArgs> handler) { return this; }
            public Builder SetNegativeButton(int textId, EventHandler<DialogClickEventArgs> handler) { return this; }
            public virtual AlertDialog Create() { return new AlertDialog(null); }
            public virtual AlertDialog Show() { return Create(); }
        }
    }
}
