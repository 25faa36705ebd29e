/*
 * Binds a list of DifotItem rows to list cells that show the material number, the actual and
 * planned quantity, and a reason code that opens a selection dialog when tapped. The constructor
 * builds one SelectDifotLayout dialog up front and gives it the reason codes of type "002", the
 * most-used list, this adapter and the activity. Tapping a reason-code cell reads that row's
 * position from the view holder stored in the cell's tag and saves it in lastSelectedRow, then
 * shows the shared dialog. While isFragmentOpen is set, no second dialog can open.
 * UpdateReasonCodeForAllItems sends the chosen code, the apply-to-all flag, the item list and the
 * saved row to the activity, then replaces the list with the result and redraws.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Android.App;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using Draravo.LiMA_NG.Common;
using Draravo.LiMA_NG.Model;
using Color = Android.Graphics.Color;
using Android.Text;

namespace Draravo.LiMA_NG.Droid
{
    /// <summary>
    /// Difot item adapter class with all the function to handle difot items.
    /// </summary>
    public class DifotItemAdapter : BaseAdapter<DifotItem>
    {
        /// <summary>
        /// Public field. This class only ever sets it to true, in TxtReasonCode_Click. While it is
        /// true, further taps on reason codes do nothing.
        /// </summary>
        public bool isFragmentOpen;
        /// <summary>
        /// Position of the row whose reason code was last tapped. It stays -1 until the first tap
        /// and is passed to the activity when a code is applied.
        /// </summary>
        int lastSelectedRow;
        DifotSummeryActivity activity;
        /// <summary>
        /// One dialog instance, created in the constructor and reused for every row.
        /// </summary>
        SelectDifotLayout dialogFragment;
        List<DifotItem> difotItemsList;
        List<ReasonCodeModel> dataModel;
        List<ReasonCodeModel> mostUsed;

        /// <summary>
        /// Difot item adapter class with all the function to handle difot items.
        /// </summary>
        /// <param name="difotReasonCode">Difot summary activity.</param>
        /// <param name="listDifotItems">List difot items.</param>
        /// <param name="dataModel">Reason codes.</param>
        /// <param name="mostUsed">Most used reason codes.</param>
        public DifotItemAdapter(DifotSummeryActivity difotReasonCode, List<DifotItem> listDifotItems, List<ReasonCodeModel> dataModel, List<ReasonCodeModel> mostUsed)
        {
            activity = difotReasonCode;
            difotItemsList = listDifotItems;
            this.dataModel = dataModel;
            this.lastSelectedRow = -1;
            this.mostUsed = mostUsed;
            dialogFragment = new SelectDifotLayout();
            // The dialog only offers codes whose reasonCodetype is "002". The full dataModel is
            // kept for the id lookup in GetView.
            dialogFragment.NewInstance(null, dataModel.Where(x => x.reasonCodetype == "002").ToList(), this, mostUsed, difotReasonCode);
        }

        /// <summary>
        /// Gets the count..
        /// </summary>
        /// <value>The count.</value>
        public override int Count
        {
            // Follows the current list, which UpdateReasonCodeForAllItems may replace.
            get { return difotItemsList.Count; }
        }

        /// <summary>
        /// Gets the <see cref="T:Draravo.LiMA_NG.Droid.DifotItemAdapter"/> at the specified position.
        /// </summary>
        /// <param name="position">Position.</param>
        public override DifotItem this[int position]
        {
            get { return difotItemsList[position]; }
        }

        /// <summary>
        /// Gets the item identifier.
        /// </summary>
        /// <returns>The item identifier.</returns>
        /// <param name="position">Position.</param>
        public override long GetItemId(int position)
        {
            return position;
        }

        /// <summary>
        /// Gets the view.
        /// </summary>
        /// <returns>The view.</returns>
        /// <param name="position">Position.</param>
        /// <param name="convertView">Convert view.</param>
        /// <param name="parent">Parent.</param>
        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            View view = null;
            try
            {
                var item = difotItemsList[position];
                var FontTypeBold = Typeface.CreateFromAsset(Application.Context.Assets, "fonts/ARIALBD.TTF");

                // A fresh cell is inflated on every call and convertView is never reused. So the
                // click handler below is attached once to each new cell. If any step throws, the
                // error is logged and the view built so far is returned, or null if inflation had
                // not happened yet.
                view = activity.LayoutInflater.Inflate(Resource.Layout.cellDifotSummery, parent, false);

                TextView masterCode = view.FindViewById(Resource.Id.masterCode) as TextView;
                masterCode.Typeface = FontTypeBold;
                masterCode.SetText(item.MaterialNumber, TextView.BufferType.Editable);
                TextView Plannedqty = view.FindViewById(Resource.Id.Plannedqty) as TextView;
                Plannedqty.Typeface = FontTypeBold;
                // Shows actual / planned quantity. A value that is not numeric is shown as it is.
                Plannedqty.SetText(string.Format("{0} / {1}", FormatQuantity(item.ActualQuantity), FormatQuantity(item.PlannedQuantity)), TextView.BufferType.Editable);
                TextView txtReasonCode = view.FindViewById(Resource.Id.txtReasonCode) as TextView;
                txtReasonCode.Typeface = FontTypeBold;
                txtReasonCode.Click += TxtReasonCode_Click;

                // The id lookup runs only when ReasonCodeId is neither -1 nor 0 and ReasonCode is
                // null or empty. For example, ReasonCodeId 7 with an empty ReasonCode shows the
                // reasonCode of the dataModel entry whose ID is 7, and leaves the text unset if no
                // entry matches. In every other case the item's own ReasonCode text is shown as it
                // is.
                if (item.ReasonCodeId != -1 && (item.ReasonCodeId != 0) && (string.IsNullOrEmpty(item.ReasonCode)))
                {

                    foreach (var se in dataModel)
                    {
                        if (se.ID == item.ReasonCodeId)
                        {
                            txtReasonCode.SetText(se.reasonCode, TextView.BufferType.Editable);
                            break;
                        }

                    }


                }
                else
                {
                    txtReasonCode.SetText(item.ReasonCode, TextView.BufferType.Editable);
                }

                // The holder puts the row position on the tag, so TxtReasonCode_Click can tell
                // which row was tapped.
                DifotitemViewHolder holder = new DifotitemViewHolder();
                holder.DifotPosition = position;
                txtReasonCode.Tag = holder;
            }
            catch (Exception Ex)
            {
                NGLog.Logger().Error(Ex, "Exception");
            }
            return view;
        }

        /// <summary>
        /// async void, so callers cannot await it, and failures are only logged here. The
        /// dictionary keys are what the activity's UpdateReasonCodeForAllItems reads.
        /// </summary>
        internal async void UpdateReasonCodeForAllItems(string selctdCode, bool applyForAll) 
        {
            try
            {
                var activityData = new System.Collections.Generic.Dictionary<string, object>
                {
                    { "selctdCode", selctdCode },
                    { "applyForAll", applyForAll },
                    { "difotItemsList", difotItemsList },
                    { "lastSelectedRow", lastSelectedRow },
                    { "dataModel", this.dataModel }
                };

                var controllerResult = await activity.UpdateReasonCodeForAllItems(activityData);

                // Because of the "as" cast, difotItemsList becomes null if Data is not a
                // List<DifotItem>.
                difotItemsList = controllerResult.Data as List<DifotItem>;
                this.NotifyDataSetChanged();
            }
            catch (Exception Ex)
            {
                NGLog.Logger().Error(Ex, "Exception");
            }
        }

        /// <summary>
        /// Converts the value to float and back to text, so "5.0" shows as "5" and a null value
        /// shows as "0". Anything Convert.ToSingle rejects, such as "abc", falls back to
        /// Convert.ToString and is shown unchanged.
        /// </summary>
        private static string FormatQuantity(object value)
        {
            try
            {
                return Convert.ToSingle(value).ToString();
            }
            catch (Exception)
            {
                return Convert.ToString(value);
            }
        }

        private void TxtReasonCode_Click(object sender, EventArgs e)
        {
            if (!isFragmentOpen)
            {
                isFragmentOpen = true;
                var tag = sender as View;

                // The sender is the reason-code TextView, and its Tag holds the
                // DifotitemViewHolder that GetView set.
                lastSelectedRow = ((DifotitemViewHolder)tag.Tag).DifotPosition;
                FragmentTransaction ft = activity.getFragmentTransaction();
                dialogFragment.Show(ft, "ReasonCodeDialog");

                // Set after Show. Once set, the dialog cannot be dismissed with the back button or
                // an outside tap.
                dialogFragment.Cancelable = false;
            }
        }
    }

    /// <summary>
    /// Derives from Java.Lang.Object so that it can be stored in View.Tag.
    /// </summary>
    public class DifotitemViewHolder : Java.Lang.Object
    {
        public int DifotPosition;
        public View convertView;
    }


}
