// Stand-in for the Android host (Mono.Android): a window on top of a screen. A shown dialog is what
// the launcher shows on top of the activity; its views take the touches.
using System;
using Android.Content;
using Android.Views;
using Android.Widget;

namespace Android.App
{
    public partial class Dialog : Java.Lang.Object
    {
        public Dialog(Context context) { Context = context; }
        public Dialog(Context context, int themeResId) { Context = context; }
        public Context Context { get; }
        public virtual Window Window => window ?? (window = new Window(() => DecorView));
        public virtual void SetContentView(int layoutResID) { SetContentView(LayoutInflater.From(Context).Inflate(layoutResID, null)); }
        public virtual void SetContentView(View view) { ContentView = view; }
        public T FindViewById<T>(int id) where T : View { return (T)DecorView.FindViewById(id); }
        public virtual void SetTitle(string title) { Title = title; }
        public virtual void SetCancelable(bool flag) { Cancelable = flag; }
        public virtual void SetCanceledOnTouchOutside(bool cancel) { }

        public virtual void Show()
        {
            ActivityThread.ShowDialog(this);
        }

        public virtual void Dismiss()
        {
            if (ActivityThread.RemoveDialog(this))
            {
                DismissedBy?.Invoke();
            }
        }

        public virtual void Cancel() { Dismiss(); }

        public virtual void Hide()
        {
            ActivityThread.RemoveDialog(this);
        }

        // ---- the host's part: what the dialog shows ----

        private Window window;

        internal string Title { get; set; }
        internal View ContentView { get; set; }
        internal bool Cancelable { get; set; } = true;

        /// <summary>The dialog fragment that goes when the dialog goes.</summary>
        internal Action DismissedBy { get; set; }

        /// <summary>The back key: a cancelable dialog is cancelled.</summary>
        internal void PerformBack()
        {
            if (Cancelable)
            {
                Cancel();
            }
        }

        /// <summary>The views of the dialog: its title, then what it shows.</summary>
        internal virtual View DecorView
        {
            get
            {
                var decor = new LinearLayout(Context);
                if (!string.IsNullOrEmpty(Title))
                {
                    decor.AddView(new TextView(Context) { Id = Content.Res.ResourceTable.GetOrMakeId("alertTitle"), Text = Title });
                }

                if (ContentView != null)
                {
                    if (ContentView.Parent is ViewGroup parent)
                    {
                        parent.RemoveView(ContentView);
                    }

                    decor.AddView(ContentView);
                }

                return decor;
            }
        }
    }
}
