// Stand-in for the Android host (Mono.Android): an item of a menu.
namespace Android.Views
{
    public partial interface IMenuItem : Android.Runtime.IJavaObject
    {
        int ItemId { get; }
        Java.Lang.ICharSequence TitleFormatted { get; }
        IMenuItem SetTitle(string title);
        IMenuItem SetIcon(int iconRes);
        IMenuItem SetVisible(bool visible);

        IMenuItem SetTitle(Java.Lang.ICharSequence title);
    }
}
