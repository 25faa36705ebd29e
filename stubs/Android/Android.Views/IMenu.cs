// Stand-in for the Android host (Mono.Android): an options menu.
namespace Android.Views
{
    public partial interface IMenu : Android.Runtime.IJavaObject
    {
        int Size();
        IMenuItem GetItem(int index);
        IMenuItem FindItem(int id);
        IMenuItem Add(int groupId, int itemId, int order, string title);
        IMenuItem Add(int groupId, int itemId, int order, int titleRes);

        void Clear();
        void RemoveItem(int id);

        IMenuItem Add(Java.Lang.ICharSequence title);
        IMenuItem Add(int groupId, int itemId, int order, Java.Lang.ICharSequence title);
    }
}
