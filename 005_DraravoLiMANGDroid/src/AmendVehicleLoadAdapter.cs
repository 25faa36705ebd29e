/*
 * Shows a vehicle's load as an expandable list with two material groups, and lets the user edit
 * each material's quantity and select materials for deletion. GetChildrenCount builds the
 * per-group lists of distinct material numbers, which GetChild and GetChildView then read. A long
 * press on a row turns on edit mode, which shows checkboxes and the activity's delete button.
 * Finishing a quantity edit writes the value into every matching load entry and adjusts the group
 * totals through setData. It then hands the list back to the activity and calls SetupAdaptor to
 * rebuild the view.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Android.App;
using Android.Graphics;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using Draravo.LiMA_NG.Common;
using static Draravo.LiMA_NG.Droid.AmendVehicleLoadAdapter;

namespace Draravo.LiMA_NG.Droid
{
    /// <summary>
    /// Serves two groups of rows; a group with no materials still reports one child, so it can show
    /// a placeholder message.
    /// </summary>
    public class AmendVehicleLoadAdapter : BaseExpandableListAdapter
    {
        /// <summary>
        /// Running totals shown in the group headers; ICC is kept as an int and NICC as a float,
        /// and setData adjusts both after each quantity edit.
        /// </summary>
        private  int iccTotalCount;
        private  float niccTotalCount;
        private  List<string> listDataHeader;
        /// <summary>
        /// The same list object the activity passed in, not a copy, so quantity edits made here
        /// change the caller's entries directly.
        /// </summary>
        private  List<AmendLoadData> lstAmendVehicleLoad;
        /// <summary>
        /// Distinct material numbers for each group, filled only by GetChildrenCount; until it has
        /// run for a group, that group's list is null.
        /// </summary>
        private  List<string> lstICC;
        private  List<string> lstNICC;
        private  AmendVehicleLoadActivity activity;
        /// <summary>
        /// The quantity read from the load entry just before an edit is applied; setData subtracts
        /// it from the group total.
        /// </summary>
        private string oldQty = string.Empty;
        /// <summary>
        /// Set to true by a long press on any row. While true, checkboxes and the delete button are
        /// shown and tapping a quantity does not open the keyboard.
        /// </summary>
        public bool bEditMode = false;
        /// <summary>
        /// Material numbers ticked in edit mode; the click handler checks Contains first, so a
        /// number is never added twice.
        /// </summary>
        public List<string> selectLoadItems = new List<string>();
        public AmendVehicleLoadAdapter(AmendVehicleLoadActivity context, List<string> listHeaderData, List<AmendLoadData> lstVehicleLoad,int iccTotalCnt, float niccTotalCnt)
        {
            this.activity = context;
            this.listDataHeader = listHeaderData;
            this.lstAmendVehicleLoad = lstVehicleLoad;
            this.iccTotalCount = iccTotalCnt;
            this.niccTotalCount = niccTotalCnt;
        }

        /// <summary>
        /// Group positions: ICC is group 0 and NICC is group 1. No branch here handles HG, so a
        /// third group would get empty children.
        /// </summary>
        public enum MaterialType
        {
            ICC = 0,
            NICC,
            HG
        }

        public override int GroupCount
        {
            get { return listDataHeader.Count; }
        }

        public override bool HasStableIds
        {
            // Ids come from positions and change when the lists are rebuilt, so they are reported
            // as not stable.
            get { return false; }
        }

        /// <summary>
        /// Returns the material number at a row, or an empty string for any other group or an
        /// out-of-range index; the exception for a bad index is caught and logged.
        /// </summary>
        public override Java.Lang.Object GetChild(int groupPosition, int childPosition)
        {
            string material_number = string.Empty;
            try
            {
                if (groupPosition == (int)MaterialType.ICC)
                {
                    material_number = lstICC[childPosition];
                }
                if (groupPosition == (int)MaterialType.NICC)
                {
                    material_number = lstNICC[childPosition];
                }
            }
            catch (Exception ex)
            {
                NGLog.Logger("GetChild").Error(ex, "Exception");
            }
            return material_number;
        }

        public override long GetChildId(int groupPosition, int childPosition)
        {
            // The position is the id, so ids are unique only within a group.
            return childPosition;
        }

        public override int GetChildrenCount(int groupPosition)
        {
            int iCount = 0;
            try
            {
                if (groupPosition == (int)MaterialType.ICC)
                {
                    // Groups entries of type "i" or "l" by material number, so one material with
                    // several entries gives one row. For example, A/"i", A/"l" and B/"n" give
                    // ["A"] here and ["B"] for NICC.
                    lstICC = lstAmendVehicleLoad.Where(x => x.MaterialType == "i" || x.MaterialType == "l").GroupBy(g => g.MaterialNumber).Select(s => s.Key).ToList();
                    iCount = lstAmendVehicleLoad.Where(x => x.MaterialType == "i" || x.MaterialType == "l").GroupBy(g => g.MaterialNumber).Count();
                }
                if (groupPosition == (int)MaterialType.NICC)
                {
                    lstNICC = lstAmendVehicleLoad.Where(x => x.MaterialType == "n" || x.MaterialType == "h").GroupBy(g => g.MaterialNumber).Select(s => s.Key).ToList();
                    iCount = lstAmendVehicleLoad.Where(x => x.MaterialType == "n" || x.MaterialType == "h").GroupBy(g => g.MaterialNumber).Count();
                }
             }
            catch (Exception ex)
            {
                NGLog.Logger("GetChildrenCount").Error(ex, "Exception");
            }
            // Zero becomes one, and so does a failed query, so the list always draws a row in
            // which GetChildView can show the no-material message.
            return iCount == 0 ? 1: iCount;

        }

        public override Android.Views.View GetChildView(int groupPosition, int childPosition, bool isLastChild, Android.Views.View convertView, ViewGroup parent)
        {
            try
            {
                string material_number = string.Empty;
            
                // A new view is inflated on every call and convertView is ignored, so the handlers
                // attached below never pile up on a recycled view.
                Android.Graphics.Typeface font = Android.Graphics.Typeface.CreateFromAsset(Application.Context.Assets, "fonts/ARIALBD.TTF");
                convertView = View.Inflate(activity, Resource.Layout.adapterAmendVehicleLoad, null);
                TextView tvMaterialNum = convertView.FindViewById<TextView>(Resource.Id.tvMaterial);
                tvMaterialNum.Typeface = font;
                EditText tvMaterialQty = convertView.FindViewById<EditText>(Resource.Id.tvAmendQuantityValue);
                tvMaterialQty.Typeface = font;
                TextView tvMaterialDesc = convertView.FindViewById<TextView>(Resource.Id.tvDescription);
                TextView tvMaterialUnits = convertView.FindViewById<TextView>(Resource.Id.tvUnit);
                CheckBox cbSelection1 = convertView.FindViewById<CheckBox>(Resource.Id.chkSelection);
                // The delete button on the activity is shown or hidden each time any row is drawn,
                // keeping it in step with edit mode.
                if (bEditMode)
                {
                    activity.btnDelete.Visibility = ViewStates.Visible;
                }
                else
                {
                    activity.btnDelete.Visibility = ViewStates.Invisible;
                }
                if (groupPosition == (int)MaterialType.ICC)
                {

                    // This is the placeholder row reported by GetChildrenCount when the group is
                    // empty; GetChild is skipped here because index 0 would be out of range.
                    if (lstICC.Count == 0)
                    {
                        tvMaterialNum.Text = activity.GetString(Resource.String.msg_no_material_available);
                        tvMaterialDesc.Text = string.Empty;
                        tvMaterialQty.Text = string.Empty;
                        tvMaterialUnits.Text = string.Empty;
                    }
                    else
                    {
                        if (bEditMode)
                        {
                            cbSelection1.Visibility = ViewStates.Visible;
                        }
                        else
                        {
                            cbSelection1.Visibility = ViewStates.Invisible;
                        }
                        material_number = (string)GetChild(groupPosition, childPosition);
                        // A material can have several entries of the group's types; the row shows
                        // the first entry's number, description, quantity and unit.
                        var result = lstAmendVehicleLoad.Where(s => s.MaterialNumber == material_number
                            && (s.MaterialType == "i" || s.MaterialType == "l"));

                        tvMaterialNum.Text = result.Select(s => s.MaterialNumber).FirstOrDefault();
                        tvMaterialDesc.Text = result.Select(s => s.MaterialDescription).FirstOrDefault();
                        tvMaterialQty.Text = result.Select(s => Convert.ToString(s.LoadQuantity)).FirstOrDefault();
                        tvMaterialUnits.Text = result.Select(s => Convert.ToString(s.Uom)).FirstOrDefault();
                    }
                }
                if (groupPosition == (int)MaterialType.NICC)
                {
                    if (lstNICC.Count == 0)
                    {
                        tvMaterialNum.Text = activity.GetString(Resource.String.msg_no_material_available);
                        tvMaterialDesc.Text = string.Empty;
                        tvMaterialQty.Text = string.Empty;
                        tvMaterialUnits.Text = string.Empty;
                    }
                    else
                    {
                        if (bEditMode)
                        {
                            cbSelection1.Visibility = ViewStates.Visible;
                        }
                        else
                        {
                            cbSelection1.Visibility = ViewStates.Invisible;
                        }
                        material_number = (string)GetChild(groupPosition, childPosition);
                        var result = lstAmendVehicleLoad.Where(s => s.MaterialNumber == material_number
                             && (s.MaterialType == "n" || s.MaterialType == "h"));


                        tvMaterialNum.Text = result.Select(s => s.MaterialNumber).FirstOrDefault();
                        tvMaterialDesc.Text = result.Select(s => s.MaterialDescription).FirstOrDefault();
                        tvMaterialQty.Text = result.Select(s => Convert.ToString(s.LoadQuantity)).FirstOrDefault();
                        tvMaterialUnits.Text = result.Select(s => Convert.ToString(s.Uom)).FirstOrDefault();
                    }
                }
                // Long pressing any part of the row, except the checkbox, switches the whole
                // adapter into edit mode.
                tvMaterialNum.LongClick += TvMaterialNum_LongClick;
                tvMaterialDesc.LongClick += TvMaterialNum_LongClick;
                tvMaterialQty.LongClick += TvMaterialNum_LongClick;
                tvMaterialUnits.LongClick += TvMaterialNum_LongClick;

                // Restores the tick from selectLoadItems, because the row is rebuilt from scratch
                // after every refresh.
                cbSelection1.Checked = selectLoadItems.Contains(tvMaterialNum.Text);
                cbSelection1.Click += (object sender, EventArgs e) =>
                {
                    if (bEditMode)
                    {
                        // Toggles the material in or out of the selection. Clicks outside edit
                        // mode do nothing, even though the box stays visible.
                        if (selectLoadItems.Count > 0 && selectLoadItems.Contains(tvMaterialNum.Text))
                        {
                            cbSelection1.Visibility = ViewStates.Visible;
                            cbSelection1.Checked = false;
                            selectLoadItems.Remove(tvMaterialNum.Text);
                        }
                        else
                        {
                            cbSelection1.Visibility = ViewStates.Visible;
                            cbSelection1.Checked = true;
                            selectLoadItems.Add(tvMaterialNum.Text);
                        }
                    }
                };

                tvMaterialDesc.Click += (object sender, EventArgs e) =>
                {
                    var count = tvMaterialDesc.LineCount;
                    // A nonzero ellipsis count on the last line means the description was cut
                    // short, so only then is the full text shown in a dialog.
                    int end = tvMaterialDesc.Layout.GetEllipsisCount(count - 1);

                    if (end > 0)
                    {
                        StringBuilder sb = new StringBuilder();
                        sb.Append(tvMaterialDesc.Text);
                        string vKey = Convert.ToString(sb);

                        AlertDialog.Builder builder = new AlertDialog.Builder(convertView.Context);
                        builder.SetTitle(Android.Text.Html.FromHtml("<b>" + "Description" + "</b>"));
                        builder.SetMessage(vKey);
                        builder.Create();
                        builder.Show();
                    }
                };
                tvMaterialQty.Click += async (object sender, EventArgs e) =>
                {
                    if(!bEditMode)
                    {
                        //need to enable focusable true again here otherwise keypad pops up and closes after scanning VHU
                        tvMaterialQty.FocusableInTouchMode = true;
                        tvMaterialQty.RequestFocusFromTouch();

                        // The activity's lookup result is converted to an int; a null string gives
                        // 0. The third keyboard argument is false only when the result is 1.
                        var vMaterialInfoResult = await activity.GetMaterialType(tvMaterialNum.Text);
                        int iMaterialInfo = Convert.ToInt32(vMaterialInfoResult.Data as string);
                        LNGUIManager.Instance.ShowSoftKeyboard(tvMaterialQty,true, iMaterialInfo==1 ? false: true, false);
                        tvMaterialQty.SetSelection(tvMaterialQty.Text.Length);
                    }
                };

                tvMaterialQty.EditorAction += (sender, e) =>
                {
                    // Takes the first entry with this number, of any type; if none exists, the
                    // edit is ignored and nothing is saved.
                    var data = lstAmendVehicleLoad.Where(s => s.MaterialNumber == tvMaterialNum.Text).FirstOrDefault();
                    if (data == null)
                    {
                        return;
                    }
                    this.oldQty = Convert.ToString(data.LoadQuantity);

                    string newQty = tvMaterialQty.Text;
                    // Leading zeros are stripped only when the value changed numerically. For
                    // example, "007" against an old 5 becomes "7" and the entry is marked edited.
                    // Input "000" against an old 5 trims to "" and is reset to "0" below.
                    if (newQty.Length > 0
                        && Convert.ToSingle(newQty) != Convert.ToSingle(oldQty))
                    {
                        tvMaterialQty.Text = newQty.TrimStart(new char[] { '0' });
                        data.LoadQuantityEdited = true;
                     }
                    if(string.IsNullOrEmpty(tvMaterialQty.Text))
                    {
                        tvMaterialQty.Text = "0";
                    }
                    tvMaterialQty.SetSelection(tvMaterialQty.Text.Length);

                    // The new quantity goes to every entry with this material number, compared
                    // without case, so all entries of one material stay equal.
                    lstAmendVehicleLoad.Where(x => x.MaterialNumber.ToUpper().Equals(tvMaterialNum.Text.ToUpper())).ToList().ForEach(s => s.LoadQuantity = Convert.ToSingle(tvMaterialQty.Text));
                    activity.amendLoadDataLst = lstAmendVehicleLoad;
                    // Must run after the entries are updated but before SetupAdaptor, because it
                    // reads oldQty and the material type to adjust the totals.
                    setData(tvMaterialQty.Text, tvMaterialNum.Text);

                    InputMethodManager imm = (InputMethodManager)activity.GetSystemService(Android.Content.Context.InputMethodService);
                    imm.HideSoftInputFromWindow(tvMaterialQty.WindowToken, 0);
                    // The adapter is rebuilt so that the headers show the new totals.
                    activity.SetupAdaptor();
                };
                convertView.Invalidate();
            }
            catch(Exception ex)
            {
                NGLog.Logger("GetChildView").Error(ex, "Exception");
            }
            return convertView;
        }

        /// <summary>
        /// Sets the data.
        /// </summary>
        /// <param name="newQuantity">NewQuantity.</param>
        /// <param name="materialNumber">MaterialNumber.</param>
        private void setData(string newQuantity, string materialNumber)
        {
            activity.isDataChanged = true;
            //To get MaterialType, check from AmendLoadData object and update the value in total ICC and NICC quantity. 
            var materialType = lstAmendVehicleLoad.Where(x => x.MaterialNumber.ToUpper().Equals(materialNumber.ToUpper()))
                .FirstOrDefault().MaterialType;
            
            if (!string.IsNullOrEmpty(oldQty) && !string.IsNullOrEmpty(newQuantity))
            {
                //ICC or ICCL
                if (materialType.Equals("i") || materialType.Equals("l"))
                {
                    iccTotalCount = iccTotalCount - Convert.ToInt32(oldQty);
                    iccTotalCount = iccTotalCount + Convert.ToInt32(newQuantity);
                    activity.iccLoadItemTotalCount = this.iccTotalCount;
                }
                else
                {
                    niccTotalCount = niccTotalCount - Convert.ToSingle(oldQty);
                    niccTotalCount = niccTotalCount + Convert.ToSingle(newQuantity);
                    activity.niccLoadItemTotalCount = this.niccTotalCount;
                }
                // The combined total passed on is the sum of the ICC and NICC totals.
                activity.UpdateTotalWeight(Convert.ToInt32(Convert.ToSingle(newQuantity)), materialNumber, iccTotalCount + niccTotalCount, Convert.ToInt32(Convert.ToSingle(oldQty)));
            }
        }

        private void TvMaterialNum_LongClick(object sender, View.LongClickEventArgs e)
        {
            bEditMode = true;
            // Redraws every row so the checkboxes and the delete button appear.
            NotifyDataSetChanged();
        }

        public override Java.Lang.Object GetGroup(int groupPosition)
        {
            return listDataHeader[groupPosition];
        }

        public override long GetGroupId(int groupPosition)
        {
            return groupPosition;
        }

        public override Android.Views.View GetGroupView(int groupPosition, bool isExpanded, Android.Views.View convertView, ViewGroup parent)
        {
            try
            {
                string headerTitle = (string)GetGroup(groupPosition);
                // Unlike child rows, header views are reused when Android supplies one.
                convertView = convertView ?? activity.LayoutInflater.Inflate(Resource.Layout.adapterAmendVehicleLoadHead, null);
                TextView lblStatusHead = (TextView)convertView.FindViewById(Resource.Id.lblMaterialtypehead);

                Android.Graphics.Typeface font = Android.Graphics.Typeface.CreateFromAsset(Application.Context.Assets, "fonts/ARIALBD.TTF");
                lblStatusHead.Typeface = font;
                LinearLayout linHeadback = (LinearLayout)convertView.FindViewById(Resource.Id.linHeadback);
                LinearLayout headerlayout = (LinearLayout)convertView.FindViewById(Resource.Id.tableheaderLayout);

                TextView txtViewHead = convertView.FindViewById<TextView>(Resource.Id.txtviewHeadMaterial);
                TextView txtViewDesc = convertView.FindViewById<TextView>(Resource.Id.txtViewHeadDesc);
                TextView txtViewHeadQty = convertView.FindViewById<TextView>(Resource.Id.txtViewHeadQty);

                txtViewHead.Typeface = font;
                txtViewDesc.Typeface = font;
                txtViewHeadQty.Typeface = font;

                // The column header row starts hidden and is shown only for an expanded group; it
                // must be reset here because the view may be reused.
                headerlayout.Visibility = ViewStates.Gone;
                Android.Graphics.Color greenColor = new Color(167, 180, 183);
                Android.Graphics.Color lightgreenColor = new Color(228, 236, 238);
                if (groupPosition == (int)MaterialType.ICC)
                {
                    // The header reads as the group title followed by the running total kept by
                    // setData.
                    lblStatusHead.Text = headerTitle + Convert.ToString(iccTotalCount);
                }
                if (groupPosition == (int)MaterialType.NICC)
                {
                    lblStatusHead.Text = headerTitle + Convert.ToString(niccTotalCount);
                }
                // Drawing a header clears focus and hides the keyboard, so expanding or collapsing
                // a group ends any quantity edit in progress.
                var view = activity.CurrentFocus;
                if(view != null)
                {
                    view.ClearFocus();
                    InputMethodManager imm = (InputMethodManager)activity.GetSystemService(Android.Content.Context.InputMethodService);
                    imm.HideSoftInputFromWindow(view.WindowToken, 0);
                }
                if (isExpanded)
                {
                    // An expanded group gets the darker background, RGB 167, 180, 183; a collapsed
                    // group gets the lighter one, RGB 228, 236, 238.
                    linHeadback.SetBackgroundColor(greenColor);
                    headerlayout.Visibility = ViewStates.Visible;
                }
                else
                {
                    linHeadback.SetBackgroundColor(lightgreenColor);
                }
            }
            catch(Exception ex)
            {
                NGLog.Logger("GetGroupView").Error(ex, "Exception");
            }
            return convertView;
        }

        public override bool IsChildSelectable(int groupPosition, int childPosition)
        {
            // Rows are selectable so that clicks and long presses reach the handlers attached in
            // GetChildView.
            return true;
        }
    }
}
