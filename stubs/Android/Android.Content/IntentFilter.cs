// Stand-in for the Android host (Mono.Android): the intents a receiver takes.
namespace Android.Content
{
    public partial class IntentFilter : Java.Lang.Object
    {
        public IntentFilter() { }
        public IntentFilter(string action) { }
        public void AddAction(string action) { }
        public void AddCategory(string category) { }
    }
}
