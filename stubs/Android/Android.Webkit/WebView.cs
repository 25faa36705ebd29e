// Stand-in for the Android host (Mono.Android): a view that shows web pages.
using Android.Content;
using Android.Widget;

namespace Android.Webkit
{
    public partial class WebView : AbsoluteLayout
    {
        public WebView(Context context) : base(context) { }
    }
}
