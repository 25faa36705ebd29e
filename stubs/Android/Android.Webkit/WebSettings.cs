// Stand-in for the Android host (Mono.Android): the settings of a web view.
namespace Android.Webkit
{
    public partial class WebSettings : Java.Lang.Object
    {
        public virtual bool BuiltInZoomControls { get; set; }
        public virtual bool LoadWithOverviewMode { get; set; }
        public virtual bool UseWideViewPort { get; set; }
        public virtual bool JavaScriptEnabled { get; set; }
        public virtual bool DomStorageEnabled { get; set; }
        /// <summary>
        /// Ignored in this stub; Android applies the text size.
        /// </summary>
        public virtual void SetTextSize(TextSize t) { }
        public virtual void SetLayoutAlgorithm(LayoutAlgorithm l) { }

        public sealed partial class TextSize : Java.Lang.Object
        {
            public static TextSize Larger { get; } = new TextSize();
        }

        public sealed partial class LayoutAlgorithm : Java.Lang.Object
        {
            public static LayoutAlgorithm SingleColumn { get; } = new LayoutAlgorithm();
        }
    }
}
