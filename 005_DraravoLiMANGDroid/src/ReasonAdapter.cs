using System;
using System.Collections.Generic;
using Android.App;
using Android.Database;
using Android.Views;
using Android.Widget;
using Draravo.LiMA_NG.Common;
using Draravo.LiMA_NG.Model;
using static Android.Widget.AbsListView;

namespace Draravo.LiMA_NG.Droid
{
    /// <summary>
    /// List adapter for a reason-code list; each entry pairs the displayed code and description
    /// with the source ReasonCodeModel, so a click can return the original model.
    /// </summary>
    public class ReasonAdapter : Java.Lang.Object, IListAdapter
    {
        private Activity activity;
        private List<ReasonCodeModel> dataModel;
        private List<ReasonModel> adapterModel;
        public ReasonAdapter(Activity activity, List<ReasonCodeModel> dataModel)
        {
            this.activity = activity;
            this.dataModel = dataModel;            
            // The wrapper list is built once in the constructor in the same order as dataModel, so
            // a position indexes both lists alike; items added to dataModel later are never
            // wrapped.
            adapterModel = new List<ReasonModel>();
            foreach (ReasonCodeModel item in dataModel)
            {
                ReasonModel data = new ReasonModel { Code = item.reasonCode, Description = item.description,RawData = item };
                adapterModel.Add(data);
            }
        }

        /// <summary>
        /// Count comes from dataModel, while GetItem and GetView index adapterModel, so the two
        /// lists must keep the same length.
        /// </summary>
        public int Count => dataModel.Count;

        /// <summary>
        /// true if all items in the list are selectable; false otherwise.
        /// </summary>
        /// <returns></returns>
        public bool AreAllItemsEnabled()
        {
            return true;
        }

        /// <summary>
        /// Gets the reason at the specified position.
        /// </summary>
        /// <returns>The reason model at the specified location.</returns>
        /// <param name="position">Position.</param>
        public Java.Lang.Object GetItem(int position)
        {
            // Each entry is a Java.Lang.Object subclass, which lets it pass through the Java list
            // API and be cast back to ReasonModel by the click listeners.
            return (Java.Lang.Object)adapterModel[position];
        }

        /// <summary>
        /// Gets the item identifier, which is its position.
        /// </summary>
        /// <returns>The item identifier.</returns>
        /// <param name="position">Position.</param>
        public long GetItemId(int position)
        {
            // Ids are positions, which is why HasStableIds reports false.
            return position;
        }

        /// <summary>
        /// Used to indicate whether the adapter has stable ids.
        /// </summary>
        /// <value><c>true</c> if has stable identifiers; otherwise, <c>false</c>.</value>
        public bool HasStableIds
        {
            get { return false; }
        }

        /// <summary>
        /// Creates or reuses the view displayed as one of the list items.
        /// </summary>
        /// <returns>The view.</returns>
        /// <param name="position">Position.</param>
        /// <param name="convertView">Convert view.</param>
        /// <param name="parent">Parent.</param>
        public View GetView(int position, View convertView, ViewGroup parent)
        {
            try
            {
                if (convertView == null)
                {
                    // Only the two text views are stored in the holder, so rows reused later never
                    // need to look them up again.
                    convertView = activity.LayoutInflater.Inflate(Resource.Layout.reasoncode_custom_delete, null);
                    var code = convertView.FindViewById<LinearLayout>(Resource.Id.swipelay);
                    var code1 = convertView.FindViewById<TextView>(Resource.Id.lyt_delete_hmburgrref);
                    var code2 = convertView.FindViewById<TextView>(Resource.Id.lyt_delete_hamburgref);                   
                    convertView.Tag = new ReasonHolder() { ReasonCode = code1 ,Description = code2};
                }

                // Re-use the ViewHolder pattern we have been using, to fill in the text elements of the View.
                var holder = (ReasonHolder)convertView.Tag;
                // Both the reused and the new row get their text set here, so a recycled row never
                // keeps the previous reason.
                holder.ReasonCode.Text = adapterModel[position].Code;
                holder.Description.Text = adapterModel[position].Description;
                
            }
            catch (Exception ex)
            {
                // A failure is logged and the row is still returned, possibly without its text.
                ex.Logger().Error(ex, "Exception");
            }
         
            return convertView;
        }

        /// <summary>
        /// Gets the number of different view types that may be created by the method GetView(Int32, View, ViewGroup).
        /// </summary>
        /// <value>The view type count.</value>
        public int ViewTypeCount
        {
            get { return 1; }
        }

        /// <summary>
        /// Gets an integer representing the type of View currently being displayed
        /// </summary>
        /// <returns>The item view type.</returns>
        /// <param name="position">Position.</param>
        public int GetItemViewType(int position)
        {
            // The value is the same for every row, so rows of any position can be recycled into
            // each other.
            return 1;
        }

        /// <summary>
        /// The list is never reported as empty.
        /// </summary>
        /// <value>Always <c>false</c>.</value>
        public bool IsEmpty
        {
            // Because IsEmpty is always false, the list never shows an empty view, even with no
            // reasons.
            get { return false; }
        }

        public bool IsEnabled(int position)
        {
            return true;
        }

        /// <summary>
        /// No observers are kept, so the list is not told about data changes; a new adapter is
        /// needed to show other reasons.
        /// </summary>
        public void RegisterDataSetObserver(DataSetObserver observer)
        {            
        }

        public void UnregisterDataSetObserver(DataSetObserver observer)
        {            
        }              
    }
    internal class ReasonHolder : Java.Lang.Object
    {
        internal TextView Description { get; set; }

        internal TextView ReasonCode { get; set; }
    }

    internal class ReasonModel : Java.Lang.Object
    {
        internal string Code { get; set; }

        internal string Description { get; set; }

        internal ReasonCodeModel RawData { get; set; }
    }
}
