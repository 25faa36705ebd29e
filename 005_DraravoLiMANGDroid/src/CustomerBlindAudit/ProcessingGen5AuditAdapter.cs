/*
 * Drives a three-group expandable list for a blind audit screen. Group 0 shows ICC items that
 * carry a barcode, group 1 shows ICC items without one (serial-numbered items plus a loose
 * material line), and group 2 shows non-ICC materials; each child row stands for one material id.
 * GetChildrenCount rebuilds the per-group material-id lists from inventoryItems, and GetChild and
 * GetChildView index into those lists, so the count call for a group must come before its child
 * views are built. A long press switches on the shared bEditableMode flag, after which taps toggle
 * entries in five selection lists that the hosting activity reads through GetSelectedItemsInfo.
 * Outside edit mode, tapping a quantity field opens the keyboard, and the editor action checks the
 * typed value before handing it to the activity for storage and display.
 */
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Text;
using Android.Text.Method;
using Android.Text.Style;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using Draravo.LiMA_NG.Common;
using static Draravo.LiMA_NG.Common.CommonBase;
using Draravo.LiMA_NG.Model;
using System;

namespace Draravo.LiMA_NG.Droid.CustomerBlindAudit
{
    /// <summary>
    /// Keeps a reference to the caller's inventoryItems list and never reassigns it after
    /// construction, so changes the caller makes to that same list show up the next time child
    /// counts are rebuilt.
    /// </summary>
    public class ProcessingGen5AuditAdapter : BaseExpandableListAdapter
    {
        /// <summary>
        /// Edit (selection) mode flag. Rows read it when they are built and handlers read it again
        /// when they fire. EnableItemSelection sets it to true and forces a rebuild; nothing in
        /// this class sets it back to false.
        /// </summary>
        public bool bEditableMode;
        /// <summary>
        /// Last committed quantity. The quantity editor handlers write it just before checking the
        /// typed text and use it to restore the field when that text is rejected. Every row shares
        /// it, so it only holds a meaningful value during a single handler run.
        /// </summary>
        private string oldQty = string.Empty;

        /// <summary>
        /// Group header totals supplied by the caller. They are appended to the header titles and
        /// summed in ToggleItemSelection to decide whether Continue is shown. They are only set in
        /// the constructor, so they do not follow later changes to inventoryItems.
        /// </summary>
        private int customerInventoryId, iccBarcodesCount;
        private float iccNonBarcodesCount, niccCount;
        /// <summary>
        /// Holds the material id string of the last child that GetChild resolved, and GetChild
        /// returns it. If a lookup fails, the previous value is handed back instead of null.
        /// </summary>
        private string childPosition;

        /// <summary>
        /// barcodesList, serialsList and materialsList hold material ids as strings for groups 0, 1
        /// and 2, and they are assigned only in GetChildrenCount. The selection lists start empty
        /// and collect the visible text of tapped rows. As plain List&lt;string&gt; instances they
        /// accept duplicates, and Remove drops only the first match.
        /// </summary>
        private List<string> listDataHeader, barcodesList, serialsList, materialsList, selectedICCBarcodesList = new List<string>(), selectedICCSerialsList = new List<string>(),
            selectedICCMaterialsList = new List<string>(), selectionListNICC = new List<string>();
        private List<CustomerInventoryItem> inventoryItems;
        private Activity context;
        private ProcessingGen5Audit activity;
        /// <summary>
        /// Each entry is the serial text, a comma, then the material number shown in that child's
        /// header. For example, serial S1 under material M7 gives "S1,M7". Add and Remove build the
        /// string the same way, which is what lets a removal find its entry.
        /// </summary>
        private List<string> deleteICCSerialsList = new List<string>();
      
        /// <summary>
        /// The cast of context to ProcessingGen5Audit throws InvalidCastException for any other
        /// activity type, so only that screen can host the adapter. The stored activity supplies
        /// the buttons, the popup and the quantity update calls used below.
        /// </summary>
        public ProcessingGen5AuditAdapter(Activity context, List<string> listDataHeader, int iccBarcodesCount, float iccNonBarcodesCount, float niccCount, int customerInventoryId, List<CustomerInventoryItem> inventoryItems)
        {
            this.context = context;
            this.listDataHeader = listDataHeader;
            this.iccBarcodesCount = iccBarcodesCount;
            this.iccNonBarcodesCount = iccNonBarcodesCount;
            this.niccCount = niccCount;
            this.inventoryItems = inventoryItems;
            this.customerInventoryId = customerInventoryId;
            this.activity = (ProcessingGen5Audit)this.context;
        }

        /// <summary>
        /// Reports false because child ids are plain positions (see GetChildId) and the material-id
        /// lists are rebuilt on every count request, so an id is not tied to one material over
        /// time.
        /// </summary>
        public override bool HasStableIds
        {
            get { return false; }
        }

        public override int GroupCount
        {
            get
            {
                // The number of headers decides the group count, but only positions 0, 1 and 2
                // have child handling in GetChildrenCount and GetChildView.
                return listDataHeader.Count;
            }
        }

        /// <summary>
        /// Maps a child position to a material id string from the list for its group, as built by
        /// the last GetChildrenCount call for that group. The string reaches the caller through the
        /// implicit string-to-Java.Lang.Object conversion. If the list is still null or the index
        /// is out of range, the exception is logged and the value from the previous lookup is
        /// returned. Callers then call ToString on the result and convert it with Convert.ToInt32.
        /// </summary>
        public override Java.Lang.Object GetChild(int groupPosition, int childPosition)
        {
            try
            {
                // These are separate ifs rather than else-if. One of them matches for groups 0 to
                // 2; any other group leaves the stored value unchanged.
                if (groupPosition == 0)
                {
                    this.childPosition = barcodesList[childPosition];
                }
                if (groupPosition == 1)
                {
                    this.childPosition = serialsList[childPosition];
                }
                if (groupPosition == 2)
                {
                    this.childPosition = materialsList[childPosition];
                }
            }
            catch (Exception ex)
            {
                NGLog.Logger("GetChild").Error(ex, "Exception");
            }
            return this.childPosition;
        }

        /// <summary>
        /// The id is just the position within the group, so the same id repeats across groups.
        /// </summary>
        public override long GetChildId(int groupPosition, int childPosition)
        {
            return childPosition;
        }

        /// <summary>
        /// Builds each child from scratch: a fresh layout is inflated for its group every time, and
        /// the convertView passed in is replaced, so the event handlers below are attached to new
        /// views. For an empty group, GetChildrenCount reports one child, and the Count == 0
        /// branches turn that child into a prompt. Any exception is logged, and whatever
        /// convertView holds at that point is returned.
        /// </summary>
        public override View GetChildView(int groupPosition, int childPosition, bool isLastChild, View convertView, ViewGroup parent)
        {
            try
            {
                // ICC Barcodes
                if (groupPosition == 0)
                {
                    convertView = View.Inflate(this.context, Resource.Layout.ICCBarcodesChild, null);

                    var tvMaterialNumber = convertView.FindViewById<TextView>(Resource.Id.tvICCBarcodesMaterialNumber);
                    var tvMaterialDesc = convertView.FindViewById<TextView>(Resource.Id.tvICCBarcodesMaterialDesc);
                    var tvMaterialQty = convertView.FindViewById<EditText>(Resource.Id.tvICCBarcodesMaterialQty);
                    var tvMaterialUOM = convertView.FindViewById<TextView>(Resource.Id.tvICCBarcodesMaterialUOM);
                    var childLayoutList = convertView.FindViewById<LinearLayout>(Resource.Id.linearLayoutICCBarcodesList);
                    var headerLayout = convertView.FindViewById<LinearLayout>(Resource.Id.llICCBarcodesMaterial);
                    var materialNumberLayout = convertView.FindViewById<LinearLayout>(Resource.Id.llICCBarcodesMaterialNumber);
                    var materialID = "";
                    // Runs on every child build, so the Delete and Continue buttons and the action
                    // bar icon follow bEditableMode, including after EnableItemSelection triggers
                    // a rebuild.
                    ToggleItemSelection(context);

                    // Empty group: the single placeholder child shows a prompt string, hides the
                    // description and widens the number column to weight 15.5. It also sets the
                    // quantity's key listener to null so nothing can be typed there.
                    if (barcodesList.Count == 0)
                    {
                        headerLayout.SetBackgroundColor(Color.White);
                        tvMaterialDesc.Text = string.Empty;
                        tvMaterialDesc.Visibility = ViewStates.Gone;
                        LinearLayout.LayoutParams param = new LinearLayout.LayoutParams(0, LinearLayout.LayoutParams.MatchParent, 15.5f);
                        param.SetMargins(5, 0, 0, 0);
                        materialNumberLayout.LayoutParameters = param;
                        tvMaterialNumber.SetText(Resource.String.select_device, TextView.BufferType.Normal);
                        tvMaterialNumber.SetTextColor(CommonBase.ColorCodes.AccordianOpen);
                        tvMaterialQty.Text = string.Empty;
                        tvMaterialQty.KeyListener = null;
                        tvMaterialUOM.Text = string.Empty;
                    }
                    else
                    {
                        // Reads the material id for this row from barcodesList. Convert.ToInt32
                        // below turns it back into a number to match material_id.
                        materialID = GetChild(groupPosition, childPosition)?.ToString();
                        // Collects every barcoded ICC item of this material, so one child row
                        // lists all of its barcodes. For example, three items with material_id 42
                        // and a barcode each give a header with quantity "3" and three barcode
                        // rows under it.
                        List<CustomerInventoryItem> itemList = inventoryItems.Where(x => x.is_icc == 1 && x.barcode != null && x.material_id == Convert.ToInt32(materialID)).ToList();
                        if (itemList != null && itemList.Count > 0)
                        {
                            // The first matching item supplies the header texts; a missing
                            // material number is displayed as UNKNOWN.
                            tvMaterialNumber.Text = itemList[0].material_number == null ? "UNKNOWN" : itemList[0].material_number;
                            tvMaterialDesc.Text = itemList[0].material_text;
                            tvMaterialUOM.Text = itemList[0].uom;
                            // For barcoded items the quantity is the number of items, not a sum of
                            // their quantity fields, and the field is disabled so it cannot be
                            // edited.
                            tvMaterialQty.Text = itemList.Count().ToString();
                            tvMaterialQty.Enabled = false;
                            // The description is hidden when it is empty or when the material
                            // number fell back to UNKNOWN.
                            tvMaterialDesc.Visibility = string.IsNullOrEmpty(itemList[0].material_text) || tvMaterialNumber.Text == "UNKNOWN" ? ViewStates.Gone : ViewStates.Visible;
                            tvMaterialUOM.SetTextColor(CommonBase.ColorCodes.AccordianOpen);
                            // Each barcode row is a horizontal LinearLayout with a weight sum of
                            // 10: the checkbox takes 1, the barcode text 8 and the scan icon 1.
                            foreach (var item in itemList)
                            {
                                var cbID = 0;
                                var cbListID = 1000;
                                var txtID = 2000;
                                var imgVwID = 3000;

                                var childlayout = new LinearLayout(context);
                                LinearLayout.LayoutParams linearLayoutParams = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent,
                                        LinearLayout.LayoutParams.MatchParent);
                                linearLayoutParams.SetMargins(0, 0, 0, 0);
                                childlayout.LayoutParameters = linearLayoutParams;
                                childlayout.Orientation = Orientation.Horizontal;
                                childlayout.WeightSum = 10;
                                childlayout.SetPadding(10, 15, 0, 15);
                                childlayout.Id = cbID;

                                LinearLayout.LayoutParams cbParams = new LinearLayout.LayoutParams(0, LinearLayout.LayoutParams.MatchParent, 1f);
                                LinearLayout.LayoutParams txtParams = new LinearLayout.LayoutParams(0, LinearLayout.LayoutParams.MatchParent, 8f);
                                LinearLayout.LayoutParams imgBtnParams = new LinearLayout.LayoutParams(0, LinearLayout.LayoutParams.MatchParent, 1f);

                                var txtLabel = new TextView(context);
                                txtLabel.TextSize = 15f;
                                txtLabel.TextAlignment = TextAlignment.ViewStart;
                                txtLabel.SetTextColor(Color.Black);
                                txtLabel.Gravity = GravityFlags.CenterVertical;
                                txtLabel.Text = item.barcode;
                                txtLabel.SetPadding(0, 0, 0, 10);
                                txtLabel.LayoutParameters = txtParams;
                                txtLabel.Id = txtID;

                                var cbSelection = new CheckBox(context);
                                cbSelection.SetButtonDrawable(Resource.Drawable.checkbox);
                                cbSelection.LayoutParameters = cbParams;
                                cbSelection.SetPadding(10, 0, 0, 10);
                                cbSelection.Id = cbListID;
                                // Invisible rather than Gone keeps the weight-1 checkbox column,
                                // so the barcode text stays aligned whether or not edit mode is
                                // on.
                                cbSelection.Visibility = bEditableMode ? ViewStates.Visible : ViewStates.Invisible;

                                var imageButton = new ImageButton(context);
                                imageButton.Background = null;
                                imageButton.SetImageResource(Resource.Drawable.scan);
                                imageButton.LayoutParameters = imgBtnParams;
                                imageButton.SetPadding(10, 0, 0, 10);
                                imageButton.Id = imgVwID;

                                txtLabel.Gravity = GravityFlags.Left;
                                // The scan icon appears only for items whose is_scanned is 0. When
                                // hidden it is Invisible, so its column still takes space.
                                imageButton.Visibility = item.is_scanned == 0 ? ViewStates.Visible : ViewStates.Invisible;

                                childlayout.AddView(cbSelection);
                                childlayout.AddView(txtLabel);
                                childlayout.AddView(imageButton);
                                childLayoutList.AddView(childlayout);

                                cbID++;
                                cbListID++;
                                txtID++;

                                // A long press on a barcode enters edit mode. EnableItemSelection
                                // calls NotifyDataSetChanged, which rebuilds the rows so their
                                // checkboxes become visible.
                                txtLabel.LongClick += (s, longClickEventArgs) =>
                                {
                                    EnableItemSelection();
                                };

                                // In edit mode, a tap on the text toggles selection by barcode
                                // text. If the barcode is already in selectedICCBarcodesList it is
                                // removed and the row turns unselected; otherwise it is added and
                                // the row is highlighted. The checkbox is set to match, and
                                // Continue is hidden. Outside edit mode the tap does nothing.
                                txtLabel.Click += (s, clickEventArgs) =>
                                {
                                    if (bEditableMode)
                                    {
                                        activity.btnContinue.Visibility = ViewStates.Gone;
                                        cbSelection.Visibility = ViewStates.Visible;
                                        if (selectedICCBarcodesList.Count != 0 && selectedICCBarcodesList.Contains(txtLabel.Text))
                                        {
                                            childlayout.SetBackgroundColor(CommonBase.ColorCodes.BackgroundUnSelected);
                                            cbSelection.Checked = false;
                                            selectedICCBarcodesList.Remove(txtLabel.Text);
                                        }
                                        else
                                        {
                                            childlayout.SetBackgroundColor(CommonBase.ColorCodes.BackgroundSelected);
                                            cbSelection.Checked = true;
                                            selectedICCBarcodesList.Add(txtLabel.Text);
                                        }
                                    }
                                };
                                // Performs the same toggle as a tap on the text. It decides by
                                // list membership rather than by the checkbox, so the checked
                                // state Android has just flipped is overwritten with the state the
                                // list implies.
                                cbSelection.Click += (s, eventArgs) =>
                                {
                                    if (bEditableMode)
                                    {
                                        cbSelection.Visibility = ViewStates.Visible;
                                        if (selectedICCBarcodesList.Count != 0 && selectedICCBarcodesList.Contains(txtLabel.Text))
                                        {
                                            childlayout.SetBackgroundColor(CommonBase.ColorCodes.BackgroundUnSelected);
                                            cbSelection.Checked = false;
                                            selectedICCBarcodesList.Remove(txtLabel.Text);
                                        }
                                        else
                                        {
                                            childlayout.SetBackgroundColor(CommonBase.ColorCodes.BackgroundSelected);
                                            cbSelection.Checked = true;
                                            selectedICCBarcodesList.Add(txtLabel.Text);
                                        }
                                    }
                                };
                            }
                        }
                        // This handler is attached to the description even when no items matched.
                        // Nothing is shown unless the last visible line is ellipsized, meaning the
                        // text was cut off. The message is the description, two line breaks, then
                        // the UOM.
                        tvMaterialDesc.Click += (s, eventArgs) =>
                        {
                            var lineCount = tvMaterialDesc.LineCount;

                            if (tvMaterialDesc.Layout.GetEllipsisCount(lineCount - 1) > 0)
                            {
                                var tvDescString = new System.Text.StringBuilder();
                                tvDescString.Append(tvMaterialDesc.Text);
                                tvDescString.AppendLine();
                                tvDescString.AppendLine();
                                tvDescString.AppendLine($"{"UOM"} : {tvMaterialUOM.Text}");
                                string stringMaterialDesc = tvDescString.ToString();
                                var alertDialog = new AlertDialog.Builder(convertView.Context);
                                alertDialog.SetTitle(Html.FromHtml("<b>Description</b>"));
                                alertDialog.SetMessage(stringMaterialDesc);
                                alertDialog.Create();
                                alertDialog.Show();

                                ShowAlertMessageDialog(stringMaterialDesc);
                            }
                        };
                    }
                }
                // ICC Serials
                if (groupPosition == 1)
                {
                    var cbID = 0;
                    convertView = View.Inflate(this.context, Resource.Layout.ICCSerialsChild, null);

                    var materialNumberLayout = convertView.FindViewById<LinearLayout>(Resource.Id.llICCSerialsMaterialNumber);
                    // The serials child looks up its header and list containers with the same ids
                    // used by the barcode layout.
                    var headerLayout = convertView.FindViewById<LinearLayout>(Resource.Id.llICCBarcodesMaterial);
                    var serialListLayout = convertView.FindViewById<LinearLayout>(Resource.Id.linearLayoutICCBarcodesList);
                    var cbAllCheckBox = convertView.FindViewById<CheckBox>(Resource.Id.cbAllCheckBox);

                    var serialMaterialNumber = convertView.FindViewById<TextView>(Resource.Id.tvICCSerialsMaterialNumber);
                    var serialMaterialDesc = convertView.FindViewById<TextView>(Resource.Id.tvICCSerialsMaterialDesc);
                    var serialMaterialQty = convertView.FindViewById<EditText>(Resource.Id.tvICCSerialsMaterialQty);
                    var serialMaterialUOM = convertView.FindViewById<TextView>(Resource.Id.tvICCSerialsMaterialUOM);

                    // These views form a second block inside the same child: a single line for an
                    // ICC item of this material that has neither a barcode nor a vendor serial. It
                    // is filled further down.
                    var materialLayout = convertView.FindViewById<LinearLayout>(Resource.Id.llICCSerialsNICCMaterial);
                    var cbMaterial = convertView.FindViewById<CheckBox>(Resource.Id.cbICCSerialsNICCMaterial);
                    var materialNumber = convertView.FindViewById<TextView>(Resource.Id.tvICCBarcodesMaterialNumber);
                    var materialDesc = convertView.FindViewById<TextView>(Resource.Id.tvICCBarcodesMaterialDesc);
                    var materialQty = convertView.FindViewById<EditText>(Resource.Id.tvICCBarcodesMaterialQty);
                    var materialUOM = convertView.FindViewById<TextView>(Resource.Id.tvICCBarcodesMaterialUOM);

                    ToggleItemSelection(context);

                    // Empty group: besides showing the prompt, this branch hides the
                    // loose-material block and the all-items checkbox and disables the quantity
                    // field.
                    if (serialsList.Count == 0)
                    {
                        headerLayout.SetBackgroundColor(Color.White);
                        serialMaterialDesc.Text = string.Empty;
                        serialMaterialDesc.Visibility = ViewStates.Gone;
                        LinearLayout.LayoutParams param = new LinearLayout.LayoutParams(0, LinearLayout.LayoutParams.MatchParent, 15.5f);
                        param.SetMargins(5, 0, 0, 0);
                        materialNumberLayout.LayoutParameters = param;
                        serialMaterialNumber.SetText(Resource.String.select_aserial, TextView.BufferType.Normal);
                        serialMaterialNumber.SetTextColor(CommonBase.ColorCodes.AccordianOpen);
                        serialMaterialQty.Text = string.Empty;
                        serialMaterialQty.Enabled = false;
                        serialMaterialUOM.Text = string.Empty;
                        materialLayout.Visibility = ViewStates.Gone;
                        cbAllCheckBox.Visibility = ViewStates.Gone;
                    }
                    else
                    {
                        // Only rows with a vendor serial are listed here. GetChildrenCount groups
                        // every barcode-less ICC item, so a material can appear as a child that
                        // has only a loose item. In that case itemList is empty, the header is
                        // hidden and only the material block below remains.
                        var materialID = GetChild(groupPosition, childPosition)?.ToString();
                        List<CustomerInventoryItem> itemList = inventoryItems.Where(x => x.is_icc == 1 && x.barcode == null && x.vendor_serial != null
                        && x.material_id == Convert.ToInt32(materialID))
                            .ToList();
                        if (itemList != null && itemList.Count > 0)
                        {
                            // As for barcodes, the first serial item supplies the header texts,
                            // with UNKNOWN standing in for a missing material number.
                            serialMaterialNumber.Text = itemList[0].material_number == null ? "UNKNOWN" : itemList[0].material_number;
                            serialMaterialDesc.Text = itemList[0].material_text;
                            serialMaterialUOM.Text = itemList[0].uom;
                            // The header quantity is the sum of the items' quantity values taken
                            // as floats. For example, quantities 1, 1 and 0.5 display as "2.5".
                            serialMaterialQty.Text = itemList.Sum(x => Convert.ToSingle(x.quantity)).ToString();
                            serialMaterialQty.Enabled = false;
                            serialMaterialUOM.SetTextColor(CommonBase.ColorCodes.AccordianOpen);
                        }
                        else
                        {
                            headerLayout.Visibility = ViewStates.Gone;
                        }

                        // Each serial row holds a weight-1 checkbox and weight-8 serial text
                        // within a weight sum of 10, leaving one unit free where barcode rows have
                        // their scan icon.
                        foreach (var item in itemList)
                        {
                            cbID++;
                            var cbChildID = 0;
                            var cbListID = 1000;
                            var txtID = 2000;

                            var childlayout = new LinearLayout(context);
                            LinearLayout.LayoutParams linearLayoutParams = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent,
                                    LinearLayout.LayoutParams.MatchParent);
                            linearLayoutParams.SetMargins(0, 0, 0, 0);
                            childlayout.LayoutParameters = linearLayoutParams;
                            childlayout.Orientation = Orientation.Horizontal;
                            childlayout.WeightSum = 10;
                            childlayout.SetPadding(10, 15, 0, 15);
                            childlayout.Id = cbChildID;

                            LinearLayout.LayoutParams cbParams = new LinearLayout.LayoutParams(0, LinearLayout.LayoutParams.MatchParent, 1f);
                            LinearLayout.LayoutParams txtParams = new LinearLayout.LayoutParams(0, LinearLayout.LayoutParams.MatchParent, 8f);

                            var txtSerialNumber = new TextView(context);
                            txtSerialNumber.TextSize = 15f;
                            txtSerialNumber.TextAlignment = TextAlignment.ViewStart;
                            txtSerialNumber.SetTextColor(Color.Black);
                            txtSerialNumber.Gravity = GravityFlags.CenterVertical;
                            txtSerialNumber.Text = item.vendor_serial;
                            txtSerialNumber.SetPadding(10, 0, 0, 10);
                            txtSerialNumber.LayoutParameters = txtParams;
                            txtSerialNumber.Id = txtID;

                            var cbSerialNumber = new CheckBox(context);
                            cbSerialNumber.SetButtonDrawable(Resource.Drawable.checkbox);
                            cbSerialNumber.LayoutParameters = cbParams;
                            cbSerialNumber.SetPadding(10, 0, 0, 10);
                            cbSerialNumber.Id = cbListID;
                            // As with barcodes, the checkbox is Invisible outside edit mode so the
                            // serial text keeps its position.
                            cbSerialNumber.Visibility = bEditableMode ? ViewStates.Visible : ViewStates.Invisible;
                            childlayout.AddView(cbSerialNumber);
                            childlayout.AddView(txtSerialNumber);
                            serialListLayout.AddView(childlayout);

                            cbChildID++;
                            cbListID++;
                            txtID++;

                            // A long press on a serial enters edit mode and rebuilds the list.
                            txtSerialNumber.LongClick += (s, longClickEventArgs) =>
                            {
                                EnableItemSelection();
                            };

                            // In edit mode, a tap toggles the serial text in
                            // selectedICCSerialsList and keeps deleteICCSerialsList in step
                            // through the serial,material-number key. Both lists gain or lose an
                            // entry together.
                            txtSerialNumber.Click += (s, clickEventArgs) =>
                            {
                                if (bEditableMode)
                                {
                                    cbSerialNumber.Visibility = ViewStates.Visible;
                                    if (selectedICCSerialsList.Count != 0 && selectedICCSerialsList.Contains(txtSerialNumber.Text))
                                    {
                                        childlayout.SetBackgroundColor(CommonBase.ColorCodes.BackgroundUnSelected);
                                        cbSerialNumber.Checked = false;
                                        selectedICCSerialsList.Remove(txtSerialNumber.Text);
                                        deleteICCSerialsList.Remove(txtSerialNumber.Text + "," + serialMaterialNumber.Text);
                                    }
                                    else
                                    {
                                        childlayout.SetBackgroundColor(CommonBase.ColorCodes.BackgroundSelected);
                                        cbSerialNumber.Checked = true;
                                        selectedICCSerialsList.Add(txtSerialNumber.Text);
                                        deleteICCSerialsList.Add(txtSerialNumber.Text + "," + serialMaterialNumber.Text);
                                    }
                                }
                            };
                            // Performs the same toggle as a tap on the serial text, again decided
                            // by list membership rather than by the checkbox Android has just
                            // flipped.
                            cbSerialNumber.Click += (s, eventArgs) =>
                            {
                                if (bEditableMode)
                                {
                                    cbSerialNumber.Visibility = ViewStates.Visible;
                                    if (selectedICCSerialsList.Count != 0 && selectedICCSerialsList.Contains(txtSerialNumber.Text))
                                    {
                                        childlayout.SetBackgroundColor(CommonBase.ColorCodes.BackgroundUnSelected);
                                        cbSerialNumber.Checked = false;
                                        selectedICCSerialsList.Remove(txtSerialNumber.Text);
                                        deleteICCSerialsList.Remove(txtSerialNumber.Text + "," + serialMaterialNumber.Text);
                                    }
                                    else
                                    {
                                        childlayout.SetBackgroundColor(CommonBase.ColorCodes.BackgroundSelected);
                                        cbSerialNumber.Checked = true;
                                        selectedICCSerialsList.Add(txtSerialNumber.Text);
                                        deleteICCSerialsList.Add(txtSerialNumber.Text + "," + serialMaterialNumber.Text);
                                    }
                                }
                            };
                        }

                        // A long press on any header field also enters edit mode, so a child
                        // without serial rows still offers a way in.
                        serialMaterialDesc.LongClick += (s, longClickEventArgs) => { EnableItemSelection(); };
                        serialMaterialNumber.LongClick += (s, longClickEventArgs) => { EnableItemSelection(); };
                        serialMaterialQty.LongClick += (s, longClickEventArgs) => { EnableItemSelection(); };
                        serialMaterialUOM.LongClick += (s, longClickEventArgs) => { EnableItemSelection(); };

                        // Only outside edit mode: shows the full description in a popup when the
                        // text is cut off on its last line.
                        serialMaterialDesc.Click += (s, clickEventArgs) =>
                        {
                            if (!bEditableMode)
                            {
                                var lineCount = serialMaterialDesc.LineCount;

                                if (serialMaterialDesc.Layout.GetEllipsisCount(lineCount - 1) > 0)
                                {
                                    var tvDescString = new System.Text.StringBuilder();
                                    tvDescString.Append(serialMaterialDesc.Text);
                                    tvDescString.AppendLine();
                                    tvDescString.AppendLine();
                                    tvDescString.AppendLine($"{"UOM"} : {serialMaterialUOM.Text}");
                                    string stringMaterialDesc = tvDescString.ToString();
                                    ShowAlertMessageDialog(stringMaterialDesc);
                                }
                            }
                        };


                        // To fetch item in box directly to NICC - Material Layout
                        materialLayout.Visibility = ViewStates.Gone;

                        // Takes the first ICC item of this material with neither a barcode nor a
                        // vendor serial. If several exist, only the first is shown and edited
                        // here.
                        var materialItem = inventoryItems.FirstOrDefault(x => x.is_icc == 1 && x.barcode == null && x.vendor_serial == null
                        && x.material_id == Convert.ToInt32(materialID));
                        if (materialItem != null)
                        {
                            materialLayout.Visibility = ViewStates.Visible;
                            // The block's checkbox shows only in edit mode. Invisible keeps its
                            // space so the block's columns line up either way.
                            cbMaterial.Visibility = bEditableMode ? ViewStates.Visible : ViewStates.Invisible;
                            materialLayout.Visibility = ViewStates.Visible;
                            materialNumber.Text = materialItem.material_number == null ? "UNKNOWN" : materialItem.material_number;
                            materialDesc.Text = materialItem.material_text;
                            materialUOM.Text = materialItem.uom;
                            // Unlike the serial header, this quantity comes straight from the
                            // single item and is not disabled, so the editor action below can
                            // change it.
                            materialQty.Text = materialItem.quantity.ToString();
                            materialUOM.SetTextColor(CommonBase.ColorCodes.AccordianOpen);

                            // A long press on any field of the loose-material line enters edit
                            // mode as well.
                            materialNumber.LongClick += (s, longClickEventArgs) => { EnableItemSelection(); };
                            materialDesc.LongClick += (s, longClickEventArgs) => { EnableItemSelection(); };
                            materialQty.LongClick += (s, longClickEventArgs) => { EnableItemSelection(); };
                            materialUOM.LongClick += (s, longClickEventArgs) => { EnableItemSelection(); };

                            // Android flips a checkbox before raising Click, so Checked already
                            // holds the new state: unchecked means deselect and checked means
                            // select. The handlers on the other fields test Checked the other way
                            // round, because their taps do not touch the checkbox.
                            cbMaterial.Click += (s, clickEventArgs) =>
                            {
                                if (bEditableMode)
                                {
                                    cbMaterial.Visibility = ViewStates.Visible;
                                    if (!cbMaterial.Checked)
                                    {
                                        materialLayout.SetBackgroundColor(CommonBase.ColorCodes.BackgroundUnSelected);
                                        cbMaterial.Checked = false;
                                        selectedICCMaterialsList.Remove(materialNumber.Text);
                                    }
                                    else
                                    {
                                        materialLayout.SetBackgroundColor(CommonBase.ColorCodes.BackgroundSelected);
                                        cbMaterial.Checked = true;
                                        selectedICCMaterialsList.Add(materialNumber.Text);
                                    }

                                }
                            };

                            // In edit mode, toggles the material's selection from the current
                            // checkbox state. Outside edit mode, shows the cut-off description in
                            // a popup, following the same ellipsis test as the other descriptions.
                            materialDesc.Click += (s, clickEventArgs) =>
                            {
                                if (bEditableMode)
                                {
                                    cbMaterial.Visibility = ViewStates.Visible;
                                    if (cbMaterial.Checked)
                                    {
                                        materialLayout.SetBackgroundColor(CommonBase.ColorCodes.BackgroundUnSelected);
                                        cbMaterial.Checked = false;
                                        selectedICCMaterialsList.Remove(materialNumber.Text);
                                    }
                                    else
                                    {
                                        materialLayout.SetBackgroundColor(CommonBase.ColorCodes.BackgroundSelected);
                                        cbMaterial.Checked = true;
                                        selectedICCMaterialsList.Add(materialNumber.Text);
                                    }
                                }
                                else
                                {
                                    var lineCount = materialDesc.LineCount;

                                    if (materialDesc.Layout.GetEllipsisCount(lineCount - 1) > 0)
                                    {
                                        var tvDescString = new System.Text.StringBuilder();
                                        tvDescString.Append(materialDesc.Text);
                                        tvDescString.AppendLine();
                                        tvDescString.AppendLine();
                                        tvDescString.AppendLine($"{"UOM"} : {materialDesc.Text}");
                                        string stringMaterialDesc = tvDescString.ToString();
                                        ShowAlertMessageDialog(stringMaterialDesc);
                                    }
                                }
                            };

                            // In edit mode, number, UOM and quantity taps apply the same toggle as
                            // the description: highlight or unhighlight the block and add or
                            // remove the material number in selectedICCMaterialsList.
                            materialNumber.Click += (s, clickEventArgs) =>
                            {
                                if (bEditableMode)
                                {
                                    cbMaterial.Visibility = ViewStates.Visible;
                                    if (cbMaterial.Checked)
                                    {
                                        materialLayout.SetBackgroundColor(CommonBase.ColorCodes.BackgroundUnSelected);
                                        cbMaterial.Checked = false;
                                        selectedICCMaterialsList.Remove(materialNumber.Text);
                                    }
                                    else
                                    {
                                        materialLayout.SetBackgroundColor(CommonBase.ColorCodes.BackgroundSelected);
                                        cbMaterial.Checked = true;
                                        selectedICCMaterialsList.Add(materialNumber.Text);
                                    }
                                }
                            };

                            materialUOM.Click += (s, clickEventArgs) =>
                            {
                                if (bEditableMode)
                                {
                                    cbMaterial.Visibility = ViewStates.Visible;
                                    if (cbMaterial.Checked)
                                    {
                                        materialLayout.SetBackgroundColor(CommonBase.ColorCodes.BackgroundUnSelected);
                                        cbMaterial.Checked = false;
                                        selectedICCMaterialsList.Remove(materialNumber.Text);
                                    }
                                    else
                                    {
                                        materialLayout.SetBackgroundColor(CommonBase.ColorCodes.BackgroundSelected);
                                        cbMaterial.Checked = true;
                                        selectedICCMaterialsList.Add(materialNumber.Text);
                                    }
                                }
                            };

                            // Outside edit mode, a tap prepares the field for typing. It awaits
                            // the material type for the shown number, makes the field focusable
                            // and focuses it, and opens the soft keyboard, passing false as the
                            // third argument only when the type is 1. It then places the cursor
                            // after the existing text.
                            materialQty.Click += async (s, clickEventArgs) =>
                            {
                                if (bEditableMode)
                                {
                                    cbMaterial.Visibility = ViewStates.Visible;
                                    if (cbMaterial.Checked)
                                    {
                                        materialLayout.SetBackgroundColor(CommonBase.ColorCodes.BackgroundUnSelected);
                                        cbMaterial.Checked = false;
                                        selectedICCMaterialsList.Remove(materialNumber.Text);
                                    }
                                    else
                                    {
                                        materialLayout.SetBackgroundColor(CommonBase.ColorCodes.BackgroundSelected);
                                        cbMaterial.Checked = true;
                                        selectedICCMaterialsList.Add(materialNumber.Text);
                                    }

                                }
                                else
                                {
                                    var selectedMaterialType = await activity.GetMaterialTypeByNumber(materialNumber.Text);
                                    materialQty.FocusableInTouchMode = true;
                                    materialQty.RequestFocusFromTouch();
                                    LNGUIManager.Instance.ShowSoftKeyboard(materialQty, true, (selectedMaterialType == 1 ? false : true), false);
                                    materialQty.SetSelection(materialQty.Text.Length);
                                }
                            };

                            // Fires when the keyboard action key is pressed. In edit mode it only
                            // toggles the selection and then returns, which skips the keyboard
                            // hiding at the end. Otherwise it checks the typed quantity and stores
                            // it.
                            materialQty.EditorAction += (s, editorActionEventArgs) =>
                            {
                                if (bEditableMode)
                                {
                                    cbMaterial.Visibility = ViewStates.Visible;
                                    if (cbMaterial.Checked)
                                    {
                                        materialLayout.SetBackgroundColor(CommonBase.ColorCodes.BackgroundUnSelected);
                                        cbMaterial.Checked = false;
                                        selectedICCMaterialsList.Remove(materialNumber.Text);
                                    }
                                    else
                                    {
                                        materialLayout.SetBackgroundColor(CommonBase.ColorCodes.BackgroundSelected);
                                        cbMaterial.Checked = true;
                                        selectedICCMaterialsList.Add(materialNumber.Text);
                                    }
                                    return;
                                }
                                else
                                {
                                    // The restore value is read from materialItem, the item found
                                    // when this row was built, before the typed text is examined.
                                    oldQty = materialItem.quantity.ToString();
                                    string quantity = materialQty.Text.ToString();
                                    // Three inputs restore oldQty: an empty field, a whole number
                                    // above 99999, or the single character 0. For example,
                                    // "120000" is restored, while "250" goes on to the parse
                                    // below.
                                    if ((quantity.Length == 0) || (Convert.ToInt32(quantity) > 99999)
                                        || ((quantity.Length == 1) && (quantity.Equals("0"))))
                                    {
                                        materialQty.Text = oldQty;
                                    }
                                    else
                                    {
                                        float parsedQty;
                                        // The float parse applies the 99999 bound again. On
                                        // success, the keyboard is hidden, focus is cleared and
                                        // the value is sent to UpdateInventoryItemQuantity for the
                                        // item id. When both the old and the new text are
                                        // non-empty, UpdateQuantityInView is also called with the
                                        // SAP owner, the new text and the row's texts. For
                                        // example, "250" stores 250 for materialItem.id.
                                        if (Single.TryParse(quantity, out parsedQty) && parsedQty <= 99999)
                                        {
                                            InputMethodManager imm = (InputMethodManager)context.GetSystemService(Context.InputMethodService);
                                            imm.HideSoftInputFromWindow(materialQty.WindowToken, 0);
                                            materialQty.ClearFocus();
                                            activity.UpdateInventoryItemQuantity(materialItem.id, Convert.ToSingle(parsedQty.ToString()));
                                            if (!string.IsNullOrEmpty(oldQty) && !string.IsNullOrEmpty(materialQty.Text))
                                            {
                                                activity.UpdateQuantityInView(CustomerBlindAuditController.Owner.SAP.ToString(),
                                                materialQty.Text, materialNumber.Text, materialDesc.Text, materialItem.id);
                                            }
                                        }
                                        else
                                        {
                                            materialQty.Text = oldQty;
                                        }
                                    }
                                }
                                // Reached after both accepted and rejected input outside edit
                                // mode, so the keyboard closes and focus leaves the field once the
                                // action key has been handled.
                                InputMethodManager imm1 = (InputMethodManager)context.GetSystemService(Context.InputMethodService);
                                imm1.HideSoftInputFromWindow(materialQty.WindowToken, 0);
                                materialQty.ClearFocus();
                            };
                        }
                    }
                }
                if (groupPosition == 2)
                {
                    // Stays 0 for the placeholder child and is otherwise set from the row's item.
                    // The quantity editor below sends it to UpdateInventoryItemQuantity.
                    var inventoryItemId = 0;
                    convertView = View.Inflate(this.context, Resource.Layout.ICCMaterialsChild, null);

                    var tvMaterialNumber = convertView.FindViewById<TextView>(Resource.Id.tvICCBarcodesMaterialNumber);
                    var tvMaterialDesc = convertView.FindViewById<TextView>(Resource.Id.tvICCBarcodesMaterialDesc);
                    var tvMaterialQty = convertView.FindViewById<EditText>(Resource.Id.tvICCBarcodesMaterialQty);
                    var tvMaterialUOM = convertView.FindViewById<TextView>(Resource.Id.tvICCBarcodesMaterialUOM);
                    var cbSelection = convertView.FindViewById<CheckBox>(Resource.Id.cbNICCMaterial);
                    var materialNumberLayout = convertView.FindViewById<LinearLayout>(Resource.Id.llNICCMaterialNumber);

                    ToggleItemSelection(context);

                    // Outside edit mode the checkbox is Invisible so the columns keep their width;
                    // the empty-group branch then overrides this to Gone.
                    cbSelection.Visibility = bEditableMode ? ViewStates.Visible : ViewStates.Invisible;

                    // Empty group: the checkbox is removed, the number column widens to weight 15
                    // and the select_material prompt appears with a disabled quantity field.
                    if (materialsList.Count == 0)
                    {
                        cbSelection.Visibility = ViewStates.Gone;
                        tvMaterialDesc.Text = string.Empty;
                        tvMaterialDesc.Visibility = ViewStates.Gone;
                        LinearLayout.LayoutParams param1 = new LinearLayout.LayoutParams(0, LinearLayout.LayoutParams.MatchParent, 15);
                        param1.SetMargins(5, 0, 0, 0);
                        materialNumberLayout.LayoutParameters = param1;
                        tvMaterialNumber.SetText(Resource.String.select_material, TextView.BufferType.Normal);
                        tvMaterialNumber.SetTextColor(CommonBase.ColorCodes.AccordianOpen);
                        tvMaterialQty.Text = string.Empty;
                        tvMaterialUOM.Text = string.Empty;
                        tvMaterialQty.Enabled = false;
                    }
                    else
                    {
                        var materialID = GetChild(groupPosition, childPosition)?.ToString();
                        // Finds the first non-ICC item with this material id. GetChildrenCount
                        // built materialsList from these same items grouped by material_id, so
                        // each listed id has at least one match when the list is current.
                        CustomerInventoryItem materialItem = inventoryItems.FirstOrDefault(x => x.is_icc == 0 && x.material_id == Convert.ToInt32(materialID));
                        tvMaterialNumber.Text = materialItem.material_number;
                        tvMaterialDesc.Text = materialItem.material_text;
                        tvMaterialQty.Text = materialItem.quantity.ToString();
                        tvMaterialUOM.Text = materialItem.uom;
                        inventoryItemId = materialItem.id;
                        tvMaterialUOM.SetTextColor(CommonBase.ColorCodes.AccordianOpen);
                        tvMaterialDesc.Visibility = string.IsNullOrEmpty(materialItem.material_text) ? ViewStates.Gone : ViewStates.Visible;
                    }

                    // A long press on the number, description or UOM enters edit mode and ticks
                    // the row's checkbox, which is looked up again inside convertView by its id.
                    tvMaterialNumber.LongClick += (s, longClickEventArgs) =>
                    {
                        EnableItemSelection();
                        var checkbox = convertView.FindViewById<CheckBox>(cbSelection.Id);
                        checkbox.Checked = true;
                    };
                    tvMaterialDesc.LongClick += (s, longClickEventArgs) =>
                    {
                        EnableItemSelection();
                        var checkbox = convertView.FindViewById<CheckBox>(cbSelection.Id);
                        checkbox.Checked = true;
                    };
                    tvMaterialUOM.LongClick += (s, longClickEventArgs) =>
                    {
                        EnableItemSelection();
                        var checkbox = convertView.FindViewById<CheckBox>(cbSelection.Id);
                        checkbox.Checked = true;
                    };

                    // In edit mode, taps on the number, description, UOM and quantity toggle
                    // selection based on the checkbox's current state. The whole inflated row is
                    // coloured, and the material number is added to or removed from
                    // selectionListNICC.
                    tvMaterialNumber.Click += (s, clickEventArgs) =>
                    {
                        if (bEditableMode)
                        {
                            cbSelection.Visibility = ViewStates.Visible;
                            if (cbSelection.Checked)
                            {
                                convertView.SetBackgroundColor(CommonBase.ColorCodes.BackgroundUnSelected);
                                cbSelection.Checked = false;
                                selectionListNICC.Remove(tvMaterialNumber.Text);
                            }
                            else
                            {
                                convertView.SetBackgroundColor(CommonBase.ColorCodes.BackgroundSelected);
                                cbSelection.Checked = true;
                                selectionListNICC.Add(tvMaterialNumber.Text);
                            }
                        }
                    };
                    tvMaterialDesc.Click += (s, clickEventArgs) =>
                    {
                        if (bEditableMode)
                        {
                            cbSelection.Visibility = ViewStates.Visible;
                            if (cbSelection.Checked)
                            {
                                convertView.SetBackgroundColor(CommonBase.ColorCodes.BackgroundUnSelected);
                                cbSelection.Checked = false;
                                selectionListNICC.Remove(tvMaterialNumber.Text);
                            }
                            else
                            {
                                convertView.SetBackgroundColor(CommonBase.ColorCodes.BackgroundSelected);
                                cbSelection.Checked = true;
                                selectionListNICC.Add(tvMaterialNumber.Text);
                            }
                        }
                        else
                        {
                            // Outside edit mode, a tap on the description opens the popup only
                            // when its last line is ellipsized.
                            var lineCount = tvMaterialDesc.LineCount;

                            if (tvMaterialDesc.Layout.GetEllipsisCount(lineCount - 1) > 0)
                            {
                                var tvDescString = new System.Text.StringBuilder();
                                tvDescString.Append(tvMaterialDesc.Text);
                                tvDescString.AppendLine();
                                tvDescString.AppendLine();
                                tvDescString.AppendLine($"{"UOM"} : {tvMaterialUOM.Text}");
                                string stringMaterialDesc = tvDescString.ToString();
                                ShowAlertMessageDialog(stringMaterialDesc);
                            }
                        }
                    };
                    tvMaterialUOM.Click += (s, clickEventArgs) =>
                    {
                        if (bEditableMode)
                        {
                            cbSelection.Visibility = ViewStates.Visible;
                            if (cbSelection.Checked)
                            {
                                convertView.SetBackgroundColor(CommonBase.ColorCodes.BackgroundUnSelected);
                                cbSelection.Checked = false;
                                selectionListNICC.Remove(tvMaterialNumber.Text);
                            }
                            else
                            {
                                convertView.SetBackgroundColor(CommonBase.ColorCodes.BackgroundSelected);
                                cbSelection.Checked = true;
                                selectionListNICC.Add(tvMaterialNumber.Text);
                            }
                        }
                    };
                    // The checkbox itself has already been flipped by Android when Click fires, so
                    // the test is inverted compared with the text handlers above.
                    cbSelection.Click += (s, clickEventArgs) =>
                    {
                        if (bEditableMode)
                        {
                            cbSelection.Visibility = ViewStates.Visible;
                            if (!cbSelection.Checked)
                            {
                                convertView.SetBackgroundColor(CommonBase.ColorCodes.BackgroundUnSelected);
                                cbSelection.Checked = false;
                                selectionListNICC.Remove(tvMaterialNumber.Text);
                            }
                            else
                            {
                                convertView.SetBackgroundColor(CommonBase.ColorCodes.BackgroundSelected);
                                cbSelection.Checked = true;
                                selectionListNICC.Add(tvMaterialNumber.Text);
                            }
                        }
                    };
                    // Outside edit mode, opens the keyboard for the quantity in the same way as
                    // the ICC material line: the keyboard's third argument is false only for
                    // material type 1, and the cursor goes to the end of the text.
                    tvMaterialQty.Click += async (s, clickEventArgs) =>
                    {
                        if (bEditableMode)
                        {
                            cbSelection.Visibility = ViewStates.Visible;
                            if (cbSelection.Checked)
                            {
                                convertView.SetBackgroundColor(CommonBase.ColorCodes.BackgroundUnSelected);
                                cbSelection.Checked = false;
                                selectionListNICC.Remove(tvMaterialNumber.Text);
                            }
                            else
                            {
                                convertView.SetBackgroundColor(CommonBase.ColorCodes.BackgroundSelected);
                                cbSelection.Checked = true;
                                selectionListNICC.Add(tvMaterialNumber.Text);
                            }
                        }
                        else
                        {
                            var selectedMaterialType = await activity.GetMaterialTypeByNumber(tvMaterialNumber.Text);
                            tvMaterialQty.FocusableInTouchMode = true;
                            tvMaterialQty.RequestFocusFromTouch();
                            LNGUIManager.Instance.ShowSoftKeyboard(tvMaterialQty, true, (selectedMaterialType == 1 ? false : true), false);
                            tvMaterialQty.SetSelection(tvMaterialQty.Text.Length);
                        }
                    };
                    // Runs in either mode. It awaits the material id for the shown number, takes
                    // the first non-ICC item with that id and uses its quantity as oldQty before
                    // checking the typed text.
                    tvMaterialQty.EditorAction += async (s, editorActionEventArgs) =>
                    {
                        var selectedmaterialID = await activity.GetMaterialIDByNumber(tvMaterialNumber.Text);
                        CustomerInventoryItem materialItem = inventoryItems.FirstOrDefault(x => x.is_icc == 0 && x.material_id == Convert.ToInt32(selectedmaterialID));
                        oldQty = materialItem.quantity.ToString();
                        string quantity = tvMaterialQty.Text;
                        // Applies the same limits as the ICC quantity: an empty field, a value
                        // above 99999, or "0" restores oldQty.
                        if ((quantity.Length == 0) || (Convert.ToInt32(quantity) > 99999)
                            || ((quantity.Length == 1) && (quantity.Equals("0"))))
                        {
                            tvMaterialQty.Text = oldQty;
                        }
                        else
                        {
                            float parsedQty;
                            // A valid value is stored against the inventoryItemId captured when
                            // the row was built. It is then reported to UpdateQuantityInView with
                            // the AutoPack owner and the id of the looked-up item. When the float
                            // parse fails, no branch runs and the field keeps the typed text.
                            if (Single.TryParse(quantity, out parsedQty) && parsedQty <= 99999)
                            {
                                InputMethodManager imm1 = (InputMethodManager)context.GetSystemService(Context.InputMethodService);
                                imm1.HideSoftInputFromWindow(tvMaterialQty.WindowToken, 0);
                                activity.UpdateInventoryItemQuantity(inventoryItemId, Convert.ToSingle(tvMaterialQty.Text.ToString()));
                                if (!string.IsNullOrEmpty(oldQty) && !string.IsNullOrEmpty(tvMaterialQty.Text))
                                {
                                    activity.UpdateQuantityInView(CustomerBlindAuditController.Owner.AutoPack.ToString(),
                                    tvMaterialQty.Text, tvMaterialNumber.Text, tvMaterialDesc.Text, materialItem.id);
                                }
                            }
                        }
                        // Hides the keyboard and clears focus on every path through this handler.
                        InputMethodManager imm2 = (InputMethodManager)context.GetSystemService(Context.InputMethodService);
                        imm2.HideSoftInputFromWindow(tvMaterialQty.WindowToken, 0);
                        tvMaterialQty.ClearFocus();
                    };
                }
                // Requests a redraw of the freshly built child before it is returned to the list.
                convertView.Invalidate();
            }
            catch (Exception ex)
            {
                // If anything above throws, for example a lookup or conversion, the error is
                // logged and the partly built view is still returned.
                NGLog.Logger("GetChildView").Error(ex, "Exception");
            }
            return convertView;
        }

        /// <summary>
        /// Rebuilds the group's material-id list from inventoryItems on every call, grouping by
        /// material_id so that one child stands for one material. Group 0 takes ICC items with a
        /// barcode, group 1 takes ICC items without one (with or without a vendor serial), and
        /// group 2 takes non-ICC items. For example, barcoded ICC items under materials 7, 7 and 9
        /// give barcodesList ["7","9"] and a count of 2.
        /// </summary>
        public override int GetChildrenCount(int groupPosition)
        {
            int count = 0;
            try
            {
                if (groupPosition == 0)
                {
                    barcodesList = inventoryItems.Where(x => x.is_icc == 1 && x.barcode != null).GroupBy(g => g.material_id).Select(s => s.Key.ToString()).ToList();
                    count = barcodesList.Count();
                }
                if (groupPosition == 1)
                {
                    serialsList = inventoryItems.Where(x => x.is_icc == 1 && x.barcode == null).GroupBy(g => g.material_id).Select(s => s.Key.ToString()).ToList();
                    count = serialsList.Count();
                }
                if (groupPosition == 2)
                {
                    materialsList = inventoryItems.Where(x => x.is_icc == 0).GroupBy(g => g.material_id).Select(s => s.Key.ToString()).ToList();
                    count = materialsList.Count();
                }
            }
            catch (Exception ex)
            {
                NGLog.Logger("GetChildrenCount").Error(ex, "Exception");
            }
            // An empty group still reports one child so that GetChildView can draw its prompt. The
            // same happens when building the list throws, and the previous list stays in place.
            return count != 0 ? count : 1;
        }

        public override Java.Lang.Object GetGroup(int groupPosition)
        {
            // Header titles come straight from listDataHeader. Positions outside its range throw
            // ArgumentOutOfRangeException, which the caller in GetGroupView logs.
            return listDataHeader[groupPosition];
        }

        public override long GetGroupId(int groupPosition)
        {
            return groupPosition;
        }

        /// <summary>
        /// Reuses convertView when one is given and otherwise inflates the header layout. The title
        /// from listDataHeader gets its group's count appended. Because the group 1 count is a
        /// float, a value such as 2.5 appears as written.
        /// </summary>
        public override View GetGroupView(int groupPosition, bool isExpanded, View convertView, ViewGroup parent)
        {
            try
            {
                convertView = convertView ?? context.LayoutInflater.Inflate(Resource.Layout.GroupHeaderLayout, null);
                var layoutNoData = convertView.FindViewById<LinearLayout>(Resource.Id.llGroupHeaderNoData);
                // The bold font is loaded from the app assets each time a header is bound.
                var Specialfont = Typeface.CreateFromAsset(Application.Context.Assets, "fonts/ARIALBD.TTF");
                var tvTootalItems = convertView.FindViewById<TextView>(Resource.Id.tvGroupHeader);
                tvTootalItems.Typeface = Specialfont;
                var groupHeaderLayout = convertView.FindViewById<LinearLayout>(Resource.Id.llBackGroup);
                layoutNoData.Visibility = ViewStates.Gone;
                TextView tvPartiallyScannedBox = convertView.FindViewById<TextView>(Resource.Id.tvHeadColorPartiallyScannedBox);
                TextView tvScannedBox = convertView.FindViewById<TextView>(Resource.Id.tvHeadColorScannedBox);
                tvPartiallyScannedBox.Typeface = Specialfont;
                tvScannedBox.Typeface = Specialfont;
                tvTootalItems.Text = (string)GetGroup(groupPosition);
                if (groupPosition == 0)
                {
                    tvTootalItems.Text += iccBarcodesCount.ToString();
                }
                if (groupPosition == 1)
                {
                    tvTootalItems.Text += iccNonBarcodesCount.ToString();
                }
                if (groupPosition == 2)
                {
                    tvTootalItems.Text += niccCount.ToString();
                }

                // Expanded headers use white text on the open colour. The no-data strip is shown
                // only for group 2 and is hidden for the others.
                if (isExpanded)
                {
                    tvTootalItems.SetTextColor(Color.White);
                    groupHeaderLayout.SetBackgroundColor(CommonBase.ColorCodes.AccordianOpen);
                    layoutNoData.Visibility = groupPosition == 2 ? ViewStates.Visible : ViewStates.Gone;
                }
                else
                {
                    // Collapsed headers use an RGB text colour with the closed background.
                    // Collapsing also clears the selection list for that group: barcodes for 0,
                    // serials for 1, and the non-ICC list for any other position.
                    // selectedICCMaterialsList and deleteICCSerialsList are not cleared here.
                    tvTootalItems.SetTextColor(new Color(0, 85, 145));
                    if (groupPosition == 0)
                    {
                        selectedICCBarcodesList.Clear();
                    }
                    else if (groupPosition == 1)
                    {
                        selectedICCSerialsList.Clear();
                    }
                    else
                    {
                        selectionListNICC.Clear();
                    }
                    groupHeaderLayout.SetBackgroundColor(CommonBase.ColorCodes.AccordianClosed);
                }

            }
            catch (Exception ex)
            {
                NGLog.Logger("GetGroupView").Error(ex, "Exception");
            }
            return convertView;
        }

        public override bool IsChildSelectable(int groupPosition, int childPosition)
        {
            // Every child reports itself as selectable; selection is tracked by the click handlers
            // and lists above rather than by the list's own selection.
            return true;
        }

        /// <summary>
        /// Brings the activity controls in line with bEditableMode. Delete shows only in edit mode.
        /// Continue shows only outside edit mode and only when the three header counts sum to a
        /// non-zero value: counts 3, 0 and 0 show it, while 0, 0 and 0 hide it. The home icon
        /// becomes the check icon in edit mode and the edit icon otherwise.
        /// </summary>
        private void ToggleItemSelection(Activity context)
        {
            activity.btnDelete.Visibility = bEditableMode ? ViewStates.Visible : ViewStates.Gone;
            activity.btnContinue.Visibility = bEditableMode ? ViewStates.Gone : (((iccBarcodesCount + iccNonBarcodesCount) + niccCount) == 0 ? ViewStates.Gone : ViewStates.Visible);
            context.ActionBar.SetHomeAsUpIndicator(bEditableMode ? Resource.Drawable.icon_check : Resource.Drawable.icon_edit);
        }

        /// <summary>
        /// Enters edit mode, hides Continue and switches the home icon to the check icon. It then
        /// calls NotifyDataSetChanged so every visible child is rebuilt with its checkboxes shown.
        /// Calling it again while already in edit mode repeats the same steps.
        /// </summary>
        private void EnableItemSelection()
        {
            bEditableMode = true;
            activity.btnContinue.Visibility = ViewStates.Gone;
            context.ActionBar.SetHomeAsUpIndicator(Resource.Drawable.icon_check);
            NotifyDataSetChanged();
        }

        /// <summary>
        /// Shows the text in the activity's OK popup, passing null as the second argument.
        /// </summary>
        private void ShowAlertMessageDialog(string strDesc)
        {
            activity.ShowPopupOk(strDesc, null);
        }

        /// <summary>
        /// Returns the selection lists under fixed keys: Barcodes, Serials, Materials, ICCSerials
        /// (serial,material-number pairs) and NICCMaterials. The values are the lists themselves,
        /// not copies, so later taps, header collapses and ClearSelection change what the caller
        /// holds.
        /// </summary>
        public Dictionary<string, List<string>> GetSelectedItemsInfo()
        {
            Dictionary<string, List<string>> list = new Dictionary<string, List<string>>();
            list.Add("Barcodes",selectedICCBarcodesList);
            list.Add("Serials", selectedICCSerialsList);
            list.Add("Materials", selectedICCMaterialsList);
            list.Add("ICCSerials", deleteICCSerialsList);
            list.Add("NICCMaterials", selectionListNICC);
            return list;
        }

        /// <summary>
        /// Empties the barcode, serial, ICC material and non-ICC selection lists.
        /// deleteICCSerialsList keeps its entries.
        /// </summary>
        public void ClearSelection()
        {
            selectedICCBarcodesList.Clear();
            selectedICCSerialsList.Clear();
            selectedICCMaterialsList.Clear();
            selectionListNICC.Clear();
        }

    }
}
