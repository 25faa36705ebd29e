// Stand-in for the Android host (Mono.Android): a push button.
using Android.Content;

namespace Android.Widget
{
    public partial class Button : TextView
    {
        public Button(Context context) : base(context) { }
    }
}
