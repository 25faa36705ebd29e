// Stand-in for the Android host (Mono.Android): a list adapter over an array.
using System.Collections.Generic;
using Android.Content;

namespace Android.Widget
{
    public partial class ArrayAdapter : BaseAdapter
    {
        public ArrayAdapter(Context context, int resource) { }
        public virtual void SetDropDownViewResource(int resource) { }
    }

    public partial class ArrayAdapter<T> : ArrayAdapter
    {
        public ArrayAdapter(Context context, int resource) : base(context, resource) { }
        public ArrayAdapter(Context context, int textViewResourceId, IList<T> objects) : base(context, textViewResourceId) { }
        public ArrayAdapter(Context context, int textViewResourceId, T[] objects) : base(context, textViewResourceId) { }
        public new T GetItem(int position) { return default(T); }
        public void Add(T @object) { }
        public void Clear() { }
    }
}
