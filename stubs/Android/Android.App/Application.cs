// Stand-in for the Android host (Mono.Android): Android.App.Application, the app's process-wide context.
using Android.Content;

namespace Android.App
{
    public partial class Application : ContextWrapper
    {
        public static Context Context { get; set; }
    }
}
