// Stand-in for the Android host (Mono.Android): names an activity or service.
namespace Android.Content
{
    public sealed partial class ComponentName : Java.Lang.Object
    {
        public string ClassName { get; }
        public string PackageName { get; }
    }
}
