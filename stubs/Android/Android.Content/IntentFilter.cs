// Stand-in for the Android host (Mono.Android): the intents a receiver registers for.
namespace Android.Content
{
    public partial class IntentFilter : Java.Lang.Object
    {
        public IntentFilter(string action) { Action = action; }

        public string Action { get; private set; }

        internal bool MatchesAction(string action) { return action != null && action == Action; }
    }
}
