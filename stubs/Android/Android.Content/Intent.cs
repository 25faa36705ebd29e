// Stand-in for the Android host (Mono.Android): Android.Content.Intent.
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
