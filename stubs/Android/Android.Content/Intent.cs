// Stand-in for the Android host (Mono.Android): a message that starts an activity or service or is broadcast.
using System;

namespace Android.Content
{
    public partial class Intent : Java.Lang.Object
    {
        public Intent() { }
        public Intent(string action) { }
        public Intent(Context packageContext, Type type) { }
    }
}
