// Stand-in for the Android host (Mono.Android): a view that shows web pages.
using Android.Content;
using Android.Widget;

namespace Android.Webkit
{
    public partial class WebView : AbsoluteLayout
    {
        public WebView(Context context) : base(context) { }
        public virtual WebSettings Settings { get; } = new WebSettings();
        public virtual bool ScrollbarFadingEnabled { get; set; }
        public static void EnableSlowWholeDocumentDraw() { }
        /// <summary>The text the page was loaded with; no page is rendered, the launcher prints it as it is.</summary>
        public virtual string LoadedData { get; set; }
        public virtual void LoadDataWithBaseURL(string baseUrl, string data, string mimeType, string encoding, string historyUrl) { LoadedData = data; }
        /// <summary>
        /// No page runs here: what the user filled in on the shown page (typed at the launcher) is
        /// the value its script hands back, as a page script's JSON result; nothing filled in is "null".
        /// </summary>
        public virtual string FilledIn { get; set; }
        public virtual void EvaluateJavascript(string script, IValueCallback resultCallback) { resultCallback?.OnReceiveValue(FilledIn ?? "null"); }
    }
}
