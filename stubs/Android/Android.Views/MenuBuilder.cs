// Stand-in for the Android host (Mono.Android): a menu's items, as a menu resource
// (Resources/menu/*.xml: items with android:id and android:title) or the code adds them.
using System.Collections.Generic;
using System.Linq;
using Android.Content.Res;

namespace Android.Views
{
    public sealed partial class MenuBuilder : Java.Lang.Object, IMenu
    {
        private readonly List<MenuItemImpl> items = new List<MenuItemImpl>();

        public int Size() { return items.Count; }
        public IMenuItem GetItem(int index) { return items[index]; }
        public IMenuItem FindItem(int id) { return items.FirstOrDefault(i => i.ItemId == id); }
        public IMenuItem Add(int groupId, int itemId, int order, string title) { var item = new MenuItemImpl(itemId, title); items.Add(item); return item; }
        public IMenuItem Add(int groupId, int itemId, int order, int titleRes) { return Add(groupId, itemId, order, ResourceTable.GetString(titleRes)); }
        public void Clear() { items.Clear(); }
        public void RemoveItem(int id) { items.RemoveAll(i => i.ItemId == id); }
        public IMenuItem Add(Java.Lang.ICharSequence title) { return Add(0, 0, 0, title?.ToString()); }
        public IMenuItem Add(int groupId, int itemId, int order, Java.Lang.ICharSequence title) { return Add(groupId, itemId, order, title?.ToString()); }

        /// <summary>Adds the items of a menu resource.</summary>
        internal void Inflate(int menuRes)
        {
            foreach (var element in ResourceTable.Document("menu", menuRes).Descendants("item"))
            {
                var id = (string)element.Attribute(ResourceTable.AndroidNamespace + "id");
                var title = ResourceTable.Resolve((string)element.Attribute(ResourceTable.AndroidNamespace + "title"));
                Add(0, id == null ? 0 : ResourceTable.GetOrMakeId(id.Split('/').Last()), 0, title);
            }
        }

        private sealed partial class MenuItemImpl : Java.Lang.Object, IMenuItem
        {
            public MenuItemImpl(int itemId, string title)
            {
                ItemId = itemId;
                Title = title;
            }

            public int ItemId { get; }
            public string Title { get; private set; }
            public Java.Lang.ICharSequence TitleFormatted => new Android.Text.SpannableString(Title);
            public IMenuItem SetTitle(string title) { Title = title; return this; }
            public IMenuItem SetIcon(int iconRes) { return this; }
            public IMenuItem SetVisible(bool visible) { return this; }
            public IMenuItem SetTitle(Java.Lang.ICharSequence title) { Title = title?.ToString(); return this; }
        }
    }
}
