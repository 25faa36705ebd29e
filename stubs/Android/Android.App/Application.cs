// Stand-in for the Android host (Mono.Android): Android.App.Application, the app's process-wide context.
using System;
using Android.Content;
using Android.Runtime;

namespace Android.App
{
    public partial class Application : ContextWrapper
    {
        public Application() { }
        protected Application(IntPtr javaReference, JniHandleOwnership transfer) { }
        public static Context Context { get; set; }
        public virtual void OnCreate() { }
    }
}
