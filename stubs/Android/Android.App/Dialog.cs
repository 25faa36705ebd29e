// Stand-in for the Android host (Mono.Android): a window on top of a screen.
using System;
using Android.Content;
using Android.Views;

namespace Android.App
{
    public partial class Dialog : Java.Lang.Object
    {
        public Dialog(Context context) { Context = context; }
        public Dialog(Context context, int themeResId) { Context = context; }
        public Context Context { get; }
        public virtual Window Window { get; }
        public virtual void SetContentView(int layoutResID) { }
        public virtual void SetContentView(View view) { }
        public T FindViewById<T>(int id) where T : View { return null; }
        public virtual void SetTitle(string title) { }
        public virtual void SetCancelable(bool flag) { }
        public virtual void SetCanceledOnTouchOutside(bool cancel) { }
        public virtual void Show() { }
        public virtual void Dismiss() { }
        public virtual void Cancel() { }
        public virtual void Hide() { }
    }
}
