// Stand-in for the Android host (Mono.Android): a list adapter over a list of objects; each row is
// the item's text in a TextView of the given layout.
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Views;

namespace Android.Widget
{
    public partial class ArrayAdapter : BaseAdapter
    {
        public ArrayAdapter(Context context, int resource) : this(context, resource, 0) { }

        protected ArrayAdapter(Context context, int resource, int textViewResourceId)
        {
            Context = context;
            this.resource = resource;
            dropDownResource = resource;
            fieldId = textViewResourceId;
        }

        private readonly int resource;
        private readonly int fieldId;
        private int dropDownResource;

        public Context Context { get; }

        public virtual void SetDropDownViewResource(int resource) { dropDownResource = resource; }

        /// <summary>
        /// The non-generic adapter holds no items in this stub: Count stays 0 and ItemAt gives
        /// null, while Android's keeps a list.
        /// </summary>
        internal virtual object ItemAt(int position) { return null; }

        /// <summary>The item as Java sees it: a string or number boxed, another object wrapped.</summary>
        public override Java.Lang.Object GetItem(int position)
        {
            switch (ItemAt(position))
            {
                case null: return null;
                case Java.Lang.Object item: return item;
                case string text: return text;
                case int number: return number;
                case object other: return new Android.Runtime.JavaObject(other);
            }
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            return RowView(position, convertView, parent, resource);
        }

        public override View GetDropDownView(int position, View convertView, ViewGroup parent)
        {
            return RowView(position, convertView, parent, dropDownResource);
        }

        private View RowView(int position, View convertView, ViewGroup parent, int layout)
        {
            var view = convertView ?? LayoutInflater.From(Context).Inflate(layout, parent, false);
            var text = fieldId == 0 ? view as TextView : view.FindViewById<TextView>(fieldId);
            if (text == null)
            {
                throw new Java.Lang.IllegalStateException("ArrayAdapter requires the resource ID to be a TextView");
            }

            text.Text = ItemAt(position)?.ToString();
            return view;
        }
    }

    public partial class ArrayAdapter<T> : ArrayAdapter
    {
        private readonly List<T> items;

        public ArrayAdapter(Context context, int resource) : base(context, resource) { items = new List<T>(); }
        public ArrayAdapter(Context context, int textViewResourceId, IList<T> objects) : base(context, textViewResourceId) { items = objects?.ToList() ?? new List<T>(); }
        public ArrayAdapter(Context context, int textViewResourceId, T[] objects) : base(context, textViewResourceId) { items = objects?.ToList() ?? new List<T>(); }

        public override int Count => items.Count;
        public new T GetItem(int position) { return items[position]; }
        public override long GetItemId(int position) { return position; }
        public void Add(T @object) { items.Add(@object); NotifyDataSetChanged(); }
        public void Clear() { items.Clear(); NotifyDataSetChanged(); }

        internal override object ItemAt(int position) { return items[position]; }
    }
}
