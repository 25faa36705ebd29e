/*
 * Feeds an Android ExpandableListView with delivery items split into two groups. Group 0 holds ICC
 * materials, one row per material with its scanned barcodes in an expandable sub-list. Group 1
 * holds the other materials, one row each with an editable quantity. LoadItems or AddItem fill the
 * two lists and refresh the view, and the list view then calls the Get* overrides, which rebuild
 * rows and wire click handlers to them. A long press switches the shared EditMode on; after that,
 * taps toggle selection flags that SelectedItems collects and OnBackPressed clears. User actions
 * go to the owner as EventOperation codes through ProcessUserEvent, or through ProcessUserAction
 * for quantity checks.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Text;
using Android.Text.Method;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using Draravo.LiMA_NG.Common;
using Draravo.LiMA_NG.Droid.Common;
using Draravo.LiMA_NG.Model;

namespace Draravo.LiMA_NG.Droid
{
    public class DeliveryExpandableListAdapterGenFive : BaseExpandableListAdapter
    {
        /// <summary>
        /// The events this list sends its owner, as the direct delivery events the owner hands on
        /// to its controller or handles itself.
        /// </summary>
        private enum EventOperation
        {
            TOGGLE_EDIT_DELIVERY = (int)Constants.DirectDeliveryEvents.EditMode,
            CHANGE_REASON_CODE = (int)Constants.DirectDeliveryEvents.UpdateSelectedItems,
            QUANTITY_CHANGED = (int)Constants.DirectDeliveryEvents.ListAdapterUpdateMaterialQuantity,
            QUANTITY_CHANGED_QUICK_FIX = (int)Constants.DirectDeliveryEvents.OnSupplyReturnQuantityChange,
            SHOW_BATCH_INFO = (int)Constants.DirectDeliveryEvents.ListAdapterBatchClick,
            SHOW_MATERIAL_DESCRIPTION = (int)Constants.DirectDeliveryEvents.ListAdapterMaterialDescriptionClick
        }

        

        public bool IsFragmentShown;
        Context context;
        IExpandableListAdapterOwner owner;
        List<string> _listDataHeader;
        public static string reasonCodetxt;
        public static int reasonCodeId;
        private TripDeliveryController cntrl;
        private List<DeliveryListItem> ICCItems;
        private List<DeliveryListItem> NonICCItems;
        private List<ReasonCodeModel> reasonCodes;
        private bool isReturnMode;
        private bool bSet;

        private int PrevNICCChildPos = -1;
        private int PrevICCChildPos = -1;
        private int PrevBarcodeLayoutPos = -1;
        private int PrevBarcodeViewPos = -1;
        private int PrevBarcodeCheckboxPos = -1;
        private string PrevICCItem = string.Empty;
        private string oldQty = string.Empty;

        /// <summary>
        /// Header totals. ICC quantities are cast to int before summing, while non-ICC quantities
        /// are summed as doubles. For example, 1.5 and 2 give 3 for ICC and 3.5 otherwise; a null
        /// list gives 0.
        /// </summary>
        private int TotalICCCount => ICCItems?.Sum(x => (int)x.Quantity) ?? 0;
        private double TotalNICCCount => NonICCItems?.Sum(x => Convert.ToDouble(x.Quantity)) ?? 0;
        /// <summary>
        /// All ICC rows are counted. Items with material_id &lt;= 0 count as unresolved.
        /// </summary>
        private int UnresolvedICCCount => ICCItems?.Where(g => g != null).Sum(g => g.DeliveryItems.Count(x => x.material_id <= 0)) ?? 0;

        /// <summary>
        /// clrGery fills the ICC material number strip; clrDarkGery and clrLightGery mark a group
        /// header as expanded or collapsed.
        /// </summary>
        private Color clrGery = Color.Rgb(245, 245, 245);
        private Color clrLightGery = Color.Rgb(228, 236, 238);
        private Color clrDarkGery = Color.Rgb(167, 180, 183);

        private Color bkGroundSelected = Color.ParseColor("#BFE4F3");
        private Color bkGroundUnselected = Color.ParseColor("#FFFFFF");
        /// <summary>
        /// Reason code text color used in both non-ICC rows and barcode rows.
        /// </summary>
        private Color reasonCodeTextColor = Color.ParseColor("#00A6D6");
        /// <summary>
        /// Bold font for the ICC row state label, loaded from the app assets once per adapter.
        /// </summary>
        private Typeface customFontTypeMed = Typeface.CreateFromAsset(Android.App.Application.Context.Assets, "fonts/ARIALBD.TTF");

        /// <summary>
        /// Set from outside through IsAllBarcodeResolved. When true, unknown ICC materials and
        /// their barcodes turn red, and on LiMA5 backends the ICC header shows the unresolved
        /// count.
        /// </summary>
        private bool isAnyUnresolvedMaterial;
	    /// <summary>
	    /// Starts with empty item lists so GetChildrenCount and the row builders work before
	    /// LoadItems is called; the header list alone decides the group count.
	    /// </summary>
	    public DeliveryExpandableListAdapterGenFive(Context c, IExpandableListAdapterOwner o, List<string> listDataHeader, List<ReasonCodeModel> rc)
		{
			this.context = c;
			this.owner = o;
			_listDataHeader = listDataHeader;
		    this.reasonCodes = rc;
		    this.ICCItems = new List<DeliveryListItem>();
            this.NonICCItems = new List<DeliveryListItem>();
		}

        

        /// <summary>
        /// Gets and sets isAnyUnresolvedMaterial unchanged; callers set it true to switch on the
        /// unresolved highlighting.
        /// </summary>
        public bool IsAllBarcodeResolved
        {
            get { return isAnyUnresolvedMaterial; }
            set { isAnyUnresolvedMaterial = value; }
        }

        /// <summary>
        /// True while the user is selecting rows. It changes through SwitchEditableMode, which
        /// notifies the owner, and LoadItems also clears it without an event.
        /// </summary>
        public bool EditMode { get; private set; }

        /// <summary>
        /// Builds a new list on each read. ICC selection is per barcode, so only selected
        /// DeliveryItems are taken. Non-ICC selection is per row, so a selected row contributes all
        /// its DeliveryItems. Outside edit mode the list is empty even if flags are still set.
        /// </summary>
        public List<DeliveryItemActual> SelectedItems
        {
            get
            {
                var items = new List<DeliveryItemActual>();

	            if (this.EditMode)
	            {
		            foreach (var item in this.ICCItems)
		            {
			            items.AddRange(item.DeliveryItems.Where(x => x.Selected));
		            }

		            foreach (var item in this.NonICCItems)
		            {
			            if (item.Selected)
				            items.AddRange(item.DeliveryItems);
		            }
	            }

                return items;
            }
        }

        /// <summary>
        /// Replaces both lists rather than appending, then adds items one at a time in order. Each
        /// AddItem awaits material data and refreshes the view, so the list fills progressively.
        /// </summary>
        public async Task LoadItems(IEnumerable<DeliveryItemActual> items, bool isReturn)
        {
            this.isReturnMode = isReturn;
            this.EditMode = false;

            this.ICCItems = new List<DeliveryListItem>();
            this.NonICCItems = new List<DeliveryListItem>();

            foreach (var item in items)
            {
                await AddItem(item);
            }

        }
        public async Task AddItem(DeliveryItemActual item)
        {
            
            // Builds a row object from the material number and puts this delivery item into it;
            // its Product decides the group below.
            var material = await DeliveryListItem.Create(item.material_number, 1);

            material.AddItem(item);

	        // An item counts as ICC when its product says so or its own material_type is "i".
	        if (material.Product.IsICC || item.material_type == "i")
	        {
		        // ICC rows are merged by product code. A further barcode of the same product joins
		        // the existing row and the new row object is dropped, so one row shows all
		        // barcodes of a material. New products go to the top.
		        var existing = this.ICCItems.Find(a => a.Product.Code == material.Product.Code);

		        if (existing != null)
		        {
			        existing.AddItem(item);
		        }
		        else
		        {
			        this.ICCItems.Insert(0, material);
		        }
	        }
	        else
	        {
		        // Non-ICC rows are not merged: an equal row already present is removed, and the
		        // new one, holding only this item, is put at the top.
		        var existing = this.NonICCItems.Find(a => a.Equals(material));
		        if (existing != null)
			        this.NonICCItems.Remove(existing);

		        this.NonICCItems.Insert(0, material);
	        }

	        // Each call refreshes the list, so LoadItems causes one refresh per item.
	        NotifyDataSetChanged();
        }

        /// <summary>
        /// Leaves edit mode, clears every selection flag, and redraws so the checkboxes disappear;
        /// the owner hears of the mode change only if edit mode was on.
        /// </summary>
        public void OnBackPressed()
        {
            this.SwitchEditableMode(false);
            this.DeselectAllItems();
            this.NotifyDataSetChanged();
        }

        /// <summary>
        /// ICC selection lives on each barcode and non-ICC selection on the row, matching how
        /// SelectedItems reads them.
        /// </summary>
        private void DeselectAllItems()
        {
            foreach (var item in this.ICCItems)
            {
                foreach(var child in item.DeliveryItems)
                    child.Selected = false;
            }

            foreach (var item in this.NonICCItems)
            {
                item.Selected = false;
            }
        }

        /// <summary>
        /// Group positions map to MaterialType values. GetChildrenCount reports one child for an
        /// empty group, so asking for that child indexes an empty list; the exception is logged and
        /// DataError is returned. Any other group position gets NoData.
        /// </summary>
        public override Java.Lang.Object GetChild(int groupPosition, int childPosition)
        {
            try
            {
                if (groupPosition == (int)MaterialType.ICC)
                    return this.ICCItems[childPosition];
                if (groupPosition == (int)MaterialType.NICC)
                    return this.NonICCItems[childPosition];
            }
            catch (Exception ex)
            {
                NGLog.Logger().Error(ex, string.Format("Exception while trying to get Child from ExpandableListAdapter group position[{0}] child position [{1}]", groupPosition, childPosition));
                return DeliveryListItem.DataError;
            }

            return DeliveryListItem.NoData;
        }

        /// <summary>
        /// Ids are plain positions, which shift whenever AddItem inserts at the top; HasStableIds
        /// returns false to match.
        /// </summary>
        public override long GetChildId(int groupPosition, int childPosition)
        {
            return childPosition;
        }

        /// <summary>
        /// First clears any existing focus, so a field being edited, such as a quantity, loses it
        /// and the soft keyboard closes before rows are rebuilt. Build errors are logged and the
        /// passed-in view is returned instead.
        /// </summary>
        public override View GetChildView(int groupPosition, int childPosition, bool isLastChild, View convertView, ViewGroup parent)
        {
            try
            {
                this.ClearViewFocus(convertView);

                if (groupPosition == (int)MaterialType.ICC)
                {
                    return this.BuildICCItem(childPosition, convertView);
                }
                if (groupPosition == (int)MaterialType.NICC)
                {
                    return this.BuildNonICCItem(childPosition, convertView);
                }

                
                // Groups other than ICC and non-ICC fall through and keep the passed-in view.
                convertView.Invalidate();
            }
            catch (Exception ex)
            {
                NGLog.Logger().Error(ex, "Exception");
            }

            return convertView;
        }

        private View BuildNonICCItem(int childPosition, View convertView)
        {
            // Inflates a fresh row on every call and ignores convertView. All handlers below are
            // attached with +=, so reusing a recycled view would add them again on each redraw.
            convertView = View.Inflate(this.context, Resource.Layout.ExpandableListItemLayout, null);

            var tvMaterialNum = (TextView)convertView.FindViewById(Resource.Id.txtDialogMaterialNumber);
            var tvMaterialDesc = (TextView)convertView.FindViewById(Resource.Id.tvMaterialDescription);
            var tvMaterialQty = (EditText)convertView.FindViewById(Resource.Id.tvMaterialQuantity);
            var tvMaterialUOM = (TextView)convertView.FindViewById(Resource.Id.tvMaterialUOM);
            var cbSelection = (CheckBox)convertView.FindViewById(Resource.Id.cbMaterialDiscrepancySelected);
            var tvReasonCode = (TextView)convertView.FindViewById(Resource.Id.txtReasonCode);

            var layoutMaterialNum = (LinearLayout)convertView.FindViewById(Resource.Id.layoutMaterialNumberSelected);
            var layoutExpandNM = (LinearLayout)convertView.FindViewById(Resource.Id.layoutExpandNM);

            var layoutDescQtyUOM = (LinearLayout)convertView.FindViewById(Resource.Id.layoutDescQtyUOM);
            var btnShowBarcodes = (ImageButton)convertView.FindViewById(Resource.Id.btnShowBarcodes);
            var lblMaterialSate = (TextView)convertView.FindViewById(Resource.Id.lblMaterialSate);

            // By default the reason code label shows only in return mode; a set reason code below
            // makes it visible in any mode.
            tvReasonCode.Visibility = isReturnMode ? ViewStates.Visible : ViewStates.Invisible;

            tvMaterialQty.SetFilters(new IInputFilter[] { new DecimalFilter(3) });

            // Empty group: the single placeholder row from GetChildrenCount shows the empty-list
            // text and hides the checkbox. The text block is stretched to weight 15 so it fills
            // the row, and no handlers are attached.
            if (this.NonICCItems.Count == 0)
            {
                cbSelection.Visibility = ViewStates.Gone;

                tvMaterialDesc.Text = string.Empty;

                var param = new LinearLayout.LayoutParams(0, ViewGroup.LayoutParams.MatchParent, 15f)
                {
                   LeftMargin = 5
                };
                layoutDescQtyUOM.LayoutParameters = param;

                tvMaterialNum.SetText(Resource.String.LNG_NON_ICC_ITEMS_LIST_EMPTY, TextView.BufferType.Normal);
                tvMaterialQty.Text = string.Empty;
                tvMaterialUOM.Text = string.Empty;
                tvMaterialQty.Enabled = false;
                lblMaterialSate.Text = string.Empty;
                return convertView;
            }

            var item = this.NonICCItems[childPosition];

            // Invisible rather than Gone keeps the row layout the same whether or not edit mode is
            // on.
            cbSelection.Visibility = this.EditMode ? ViewStates.Visible : ViewStates.Invisible;
            cbSelection.Checked = item.Selected;
	        // The barcode info button shows only outside return mode and when the row has batch or
	        // variable-volume data.
	        btnShowBarcodes.Visibility = !this.isReturnMode && item.HasBatchOrVarVol ? ViewStates.Visible : ViewStates.Invisible;
	        // Placeholder rows returned by GetChild get the empty text and no handlers.
	        if (item.IsNoData)
            {
                tvMaterialNum.SetText(Resource.String.LNG_NON_ICC_ITEMS_LIST_EMPTY);
                return convertView;
            }
            if (item.IsDataError)
            {
                tvMaterialNum.SetText(Resource.String.LNG_NON_ICC_ITEMS_LIST_EMPTY);
                return convertView;
            }

            if (item.MaterialNumber != null)
            {
                tvMaterialNum.Text = item.MaterialNumber.ToUpper();
            }

            tvMaterialDesc.Text = string.IsNullOrEmpty(item.MaterialDescription) ? context.Resources.GetString(Resource.String.LNG_UI_NO_MATERIAL_DESCRIPTION) : item.MaterialDescription;
            tvMaterialQty.Text = item.Quantity.ToString();
            tvMaterialUOM.Text = item.IsUnknownMaterial ? string.Empty : item.UOM;
            lblMaterialSate.Text = !item.IsEmpty ? context.Resources.GetString(Resource.String.LNG_BARCODES_FULL) : context.Resources.GetString(Resource.String.LNG_UI_EMPTY);

            // -1 means no reason code. The code is looked up by ID in the list passed to the
            // constructor; an unknown ID leaves the label text null.
            if (item.ReasonCode != -1)
            {
                var reasoncode = this.reasonCodes.Find(r => r.ID == item.ReasonCode)?.reasonCode;
                tvReasonCode.Text = reasoncode;
                tvReasonCode.Visibility = ViewStates.Visible;
                tvReasonCode.SetTextSize(Android.Util.ComplexUnitType.Sp, 15);
                tvReasonCode.SetTextColor(this.reasonCodeTextColor);
            }
            
            // Builds one line per barcode: the batch number if present, else the vendor batch,
            // with batchQty as the quantity or "1" when it is empty. The BatchNo or VendorBatchNo
            // resource text starts the format string, followed by the Qty label and quantity. A
            // second pass adds a line for each barcode whose variable volume is above 0. The text,
            // possibly empty, goes to the owner.
            btnShowBarcodes.Click += (s, e) =>
            {
                var strBuilder = new StringBuilder();
                foreach (var barcode in item.DeliveryItems)
                {
                    if (!string.IsNullOrEmpty(barcode.batch_number))
                    {
                        strBuilder.AppendLine(string.Format(LNGResourceManager.Instance.GetString(@"BatchNo") + @", {1}:{2}", barcode.batch_number, LNGResourceManager.Instance.GetString(@"Qty"),string.IsNullOrEmpty(barcode.batchQty)? "1" : barcode.batchQty));
                    }
                    else if (!string.IsNullOrEmpty(barcode.vendor_batch))
                    {
                        strBuilder.AppendLine(string.Format(LNGResourceManager.Instance.GetString(@"VendorBatchNo") + @", {1}:{2}", barcode.vendor_batch, LNGResourceManager.Instance.GetString(@"Qty"), string.IsNullOrEmpty(barcode.batchQty) ? "1" : barcode.batchQty));
                    }
                }

                foreach (var barcode in item.DeliveryItems)
                {
                    if (barcode.variable_volume.HasValue )
                    {
                        if(barcode.variable_volume.Value > 0.0f)
                            strBuilder.AppendLine(string.Format("{0}: {1}, {2}:{3}", this.context.Resources.GetString(Resource.String.LNG_UI_VARIABLE_VOLUME), barcode.variable_volume.Value, this.context.Resources.GetString(Resource.String.LNG_UI_QUANTITY), barcode.quantity_actual));
                    }
                }
                this.owner.ProcessUserEvent((int)EventOperation.SHOW_BATCH_INFO, strBuilder.ToString());
             
            };

            // A long press on any text of the row starts edit mode and selects this row in one
            // gesture; once in edit mode, a long press does nothing more.
            tvMaterialNum.LongClick += (s, e) =>
            {
                if (!this.EditMode)
                {
                    this.SwitchEditableMode(true);
                    this.ToggleItemSelection(convertView.FindViewById<CheckBox>(cbSelection.Id), item);
                }
            };

            // Plain taps toggle selection only in edit mode; otherwise the material number ignores
            // taps.
            tvMaterialNum.Click += (s, e) =>
            {
                if (this.EditMode)
                {
                    this.ToggleItemSelection(cbSelection, item);
                }
            };

            tvMaterialDesc.LongClick += (s, e) =>
            {
                if (!this.EditMode)
                {
                    this.SwitchEditableMode(true);
                    this.ToggleItemSelection(convertView.FindViewById<CheckBox>(cbSelection.Id), item);
                }
            };


            // Outside edit mode, a tap shows the full description only if it is cut off;
            // GetEllipsisCount on the last line is above 0 when that line was ellipsized. The
            // owner receives the description, a blank line and the UOM.
            tvMaterialDesc.Click += (s, e) =>
            {
                if (this.EditMode)
                {
                    this.ToggleItemSelection(cbSelection, item);
                    return;
                }

                var lines = tvMaterialDesc.LineCount;
                if (tvMaterialDesc.Layout.GetEllipsisCount(lines - 1) > 0)
                {
                    var sb = new StringBuilder();
                    sb.AppendLine(item.MaterialDescription);
                    sb.AppendLine();
                    sb.AppendLine("UOM : " + item.UOM);

                    this.owner.ProcessUserEvent((int)EventOperation.SHOW_MATERIAL_DESCRIPTION, sb.ToString());
                }
                
            };

            tvMaterialUOM.LongClick += (s, e) =>
            {
                if (!this.EditMode)
                {
                    this.SwitchEditableMode(true);
                    this.ToggleItemSelection(convertView.FindViewById<CheckBox>(cbSelection.Id), item);
                }
            };

            tvMaterialUOM.Click += (s, e) =>
            {
                if (this.EditMode)
                {
                    this.ToggleItemSelection(cbSelection, item);
                }
            };

                // Android has already flipped the checkbox when Click fires, so the new state is
                // copied into the row. ToggleItemSelection differs: it flips the checkbox itself.
                cbSelection.Click += (s, e) =>
            {
                item.Selected = cbSelection.Checked;
                return;
            };

            // Outside edit mode, a tap makes the quantity editable: focus is allowed and taken,
            // the keyboard opens, and the cursor moves to the end of the text.
            tvMaterialQty.Click += (a, b) => {
                 if (EditMode)
                {
                    this.ToggleItemSelection(cbSelection, item);
                    return;
                }
                tvMaterialQty.FocusableInTouchMode = true;
                tvMaterialQty.RequestFocusFromTouch();
                LNGUIManager.Instance.ShowSoftKeyboard(tvMaterialQty, true, true, false);
                tvMaterialQty.SetSelection(tvMaterialQty.Text.Length);

            };

            // Runs when the keyboard action key is pressed. Text is parsed with the current
            // culture, and an unparsable or unchanged value just restores the shown quantity.
            // Example: with quantity 2, typing "abc" or "2" restores "2", while "2.5" asks the
            // owner through QUANTITY_CHANGED_QUICK_FIX. In every case the keyboard is hidden and
            // focus disabled.
            tvMaterialQty.EditorAction += (s, e) =>
            {
                double result;
                var isQuantityChanged = double.TryParse(tvMaterialQty.Text, out result);
                if (isQuantityChanged && result != item.Quantity)
                {
                    // task.Result blocks the UI thread until the owner's check finishes.
                    var task = this.owner.ProcessUserAction((int)EventOperation.QUANTITY_CHANGED_QUICK_FIX, result);

                    // The owner refused the change, so its message is shown and the old quantity
                    // put back. This cast requires the adapter's context to be a
                    // DirectDeliveryMainActivity.
                    if (task.Result != null && task.Result.Result == LNGControllerResult.ResultCode.DELIVERY_QUANTITY_CANNOT_BE_CHANGED)
                    {
                        ((DirectDelivery.DirectDeliveryMainActivity)this.context).ShowPopupOk(Convert.ToString(task.Result.Data), null);
                        tvMaterialQty.Text = item.Quantity.ToString();
                    }
                    else if (task.Result != null && task.Result.Result == LNGControllerResult.ResultCode.DELIVERY_QUANTITY_CHANGE_PRECONDITION_FAILED)
                    {
                        ((DirectDelivery.DirectDeliveryMainActivity)this.context).ShowPopupYesNo(Convert.ToString(task.Result.Data), (s1, e1) =>
                        {
                            // The confirmed change gets the same update and event as the
                            // unconditional branch below; choosing no in the second callback
                            // restores the displayed quantity.
                            item.Quantity = Convert.ToDouble(result);
                            // The event carries the new quantity and the first delivery item whose
                            // material number matches the row, or null if none does.
                            var selectedItem = item.DeliveryItems.FirstOrDefault(x => x.material_number == item.MaterialNumber);
                            Dictionary<string, object> QuantitySelectedItems = new Dictionary<string, object>
                            {
                                { "Quantity", result },
                                { "SelectedItems", selectedItem }
                            };
                            this.owner.ProcessUserEvent((int)EventOperation.QUANTITY_CHANGED, QuantitySelectedItems);
                        }, (s2, e2) =>
                        {
                            tvMaterialQty.Text = item.Quantity.ToString();
                        });
                    }
                    else
                    {
                        // Any other outcome, including a null result, applies the quantity at
                        // once.
                        item.Quantity = Convert.ToDouble(result);
                        var selectedItem = item.DeliveryItems.FirstOrDefault(x => x.material_number == item.MaterialNumber);
                        Dictionary<string, object> QuantitySelectedItems = new Dictionary<string, object>
                        {
                            { "Quantity", result },
                            { "SelectedItems", selectedItem }
                        };
                        this.owner.ProcessUserEvent((int)EventOperation.QUANTITY_CHANGED, QuantitySelectedItems);
                    }
                }
                else
                {
                    tvMaterialQty.Text = item.Quantity.ToString();
                }
                // Runs right after the owner call returns, so the keyboard closes even while a
                // popup is still open.
                var inputManager = (InputMethodManager)context.GetSystemService(Context.InputMethodService);
                inputManager.HideSoftInputFromWindow(tvMaterialQty.WindowToken, 0);
                tvMaterialQty.Focusable = false;
            };

            // Outside edit mode, a tap on a shown reason code asks the owner to change the reason
            // code of every delivery item in this row.
            tvReasonCode.Click += (a, b) => {
                if (EditMode)
                {
                    this.ToggleItemSelection(cbSelection, item);
                    return;
                }
                if (!string.IsNullOrEmpty(tvReasonCode.Text))
                {
                    this.owner.ProcessUserEvent((int)EventOperation.CHANGE_REASON_CODE, item.DeliveryItems);
                }

            };

            // The state label behaves like the other text views: a long press starts edit mode
            // with this row selected, and taps toggle selection in edit mode.
            lblMaterialSate.LongClick += (a, b) => {
                if (!this.EditMode)
                {
                    this.SwitchEditableMode(true);
                    this.ToggleItemSelection(convertView.FindViewById<CheckBox>(cbSelection.Id), item);
                }
            };

            lblMaterialSate.Click += (a, b) =>
            {
                if (this.EditMode)
                {
                    this.ToggleItemSelection(cbSelection, item);
                }
            };


            return convertView;
        }

        /// <summary>
        /// Flips the checkbox and mirrors the new state into the row; does nothing if either is
        /// null.
        /// </summary>
        private void ToggleItemSelection(CheckBox cbSelection, DeliveryListItem item)
        {
            if (cbSelection != null && item != null)
            {
                cbSelection.Checked = !cbSelection.Checked;
                item.Selected = cbSelection.Checked;
            }
        }

        /// <summary>
        /// Same as above, for a single barcode of an ICC row.
        /// </summary>
        private void ToggleItemSelection(CheckBox cbSelection, DeliveryItemActual item)
        {
            if (cbSelection != null && item != null)
            {
                cbSelection.Checked = !cbSelection.Checked;
                item.Selected = cbSelection.Checked;
            }
        }

        /// <summary>
        /// Returns early when the mode is unchanged, so the owner gets TOGGLE_EDIT_DELIVERY with
        /// the new value only on a real switch.
        /// </summary>
        private void SwitchEditableMode(bool on)
        {
            if (this.EditMode == on)
                return;

            this.EditMode = on;
            this.owner.ProcessUserEvent((int)EventOperation.TOGGLE_EDIT_DELIVERY, on);
        }
        
        private View BuildICCItem(int childPosition, View convertView)
        {
            
            // Like the non-ICC builder, this inflates a fresh view each time so the += handlers
            // are not stacked.
            convertView = View.Inflate(this.context, Resource.Layout.ExpandableListIccItemLayout, null);

            var tvMaterialNum = (TextView)convertView.FindViewById(Resource.Id.txtDialogMaterialNumber);
            var tvMaterialDesc = (TextView)convertView.FindViewById(Resource.Id.tvMaterialDescription);
            var tvMaterialQty = (EditText)convertView.FindViewById(Resource.Id.tvMaterialQuantity);
            var tvMaterialUOM = (TextView)convertView.FindViewById(Resource.Id.tvMaterialUOM);
            var tvReasonCode = (TextView)convertView.FindViewById(Resource.Id.txtReasonCode);
            var btnShowBarcodes = (ImageButton)convertView.FindViewById(Resource.Id.btnShowScannedBarcodes);
            var layoutMaterialNum = (LinearLayout)convertView.FindViewById(Resource.Id.layoutMaterialNumberSelected);
            var layoutExpandNM = (LinearLayout)convertView.FindViewById(Resource.Id.layoutExpandNM);
            var lblMaterialSate = (TextView)convertView.FindViewById(Resource.Id.lblMaterialState);
            lblMaterialSate.Typeface = customFontTypeMed;

            // The reason code label is made visible but is not filled here; per-barcode reason
            // codes appear in the barcode list.
            tvReasonCode.Visibility = ViewStates.Visible;
            // Empty placeholder: a null KeyListener makes the quantity field read-only, and the
            // material block is widened to weight 15.5.
            if (this.ICCItems.Count == 0)
            {
                tvMaterialDesc.Text = string.Empty;

                var param = new LinearLayout.LayoutParams(0, ViewGroup.LayoutParams.MatchParent, 15.5f)
                {
                    LeftMargin = 5
                };
                layoutExpandNM.LayoutParameters = param;

                tvMaterialNum.SetText(Resource.String.LNG_ICC_ITEMS_LIST_EMPTY, TextView.BufferType.Normal);
                tvMaterialQty.Text = string.Empty;
                tvMaterialQty.KeyListener = null;
                tvMaterialUOM.Text = string.Empty;
                lblMaterialSate.Text = string.Empty;

                return convertView;
            }

            layoutMaterialNum.SetBackgroundColor(this.clrGery);

            var item = this.ICCItems[childPosition];
            if (item == null)
            {
                tvMaterialNum.Text = "null reference exception";
            }
            // Blank material numbers and the literal "UNKNOWN" show the localized unknown text.
            if (item.MaterialNumber == "UNKNOWN" || string.IsNullOrWhiteSpace(item.MaterialNumber))
            {
                tvMaterialNum.SetText(Resource.String.LNG_DELIVERY_UNKNOWN);
            }
            else
            {
                tvMaterialNum.Text =
                item.MaterialNumber.ToUpper();
            }

            // Only the literal "UNKNOWN" turns red, and only while unresolved highlighting is on.
            if (item.MaterialNumber == "UNKNOWN" && IsAllBarcodeResolved)
            {
                tvMaterialNum.SetTextColor(Color.Red);
            }

            tvMaterialDesc.Text = string.IsNullOrEmpty(item.MaterialDescription) ? context.Resources.GetString(Resource.String.LNG_UI_NO_MATERIAL_DESCRIPTION) : item.MaterialDescription;
            // The ICC quantity is the number of barcodes in the row, not the Quantity property,
            // and it cannot be edited.
            tvMaterialQty.Text = item.DeliveryItems.Count.ToString();
            tvMaterialUOM.Text = item.IsUnknownMaterial ? string.Empty : item.UOM;
            tvMaterialQty.Enabled = false;
            lblMaterialSate.Text = !item.IsEmpty ? context.Resources.GetString(Resource.String.LNG_BARCODES_FULL) : context.Resources.GetString(Resource.String.LNG_UI_EMPTY);

            // Same ellipsis check as non-ICC rows, but the text sent is what the row shows, so a
            // missing description sends the no-description text.
            tvMaterialDesc.Click += (sender, eventArgs) =>
            {
                var lines = tvMaterialDesc.LineCount;
                if (tvMaterialDesc.Layout.GetEllipsisCount(lines - 1) > 0)
                {

                    var sb = new StringBuilder();
                    sb.Append(tvMaterialDesc.Text);
                    sb.AppendLine();
                    sb.AppendLine();
                    sb.Append("UOM : ");
                    sb.AppendLine(tvMaterialUOM.Text);
                    this.owner.ProcessUserEvent((int)EventOperation.SHOW_MATERIAL_DESCRIPTION, sb.ToString());
                }
            };

            // Container for the barcode rows of this material, filled by LoadMaterialBarcodes.
            var layout = (LinearLayout)convertView.FindViewById(Resource.Id.barcodeScannedList);
          

            // In edit mode the barcode list opens at once so barcodes can be selected. Barcodes
            // are red when highlighting is on and the material is unknown.
            if (this.EditMode)
            {
                btnShowBarcodes.SetImageResource(Resource.Drawable.arrow_up);
                LoadMaterialBarcodes(item.DeliveryItems, layout, isAnyUnresolvedMaterial && item.IsUnknownMaterial, tvMaterialNum.Text);
            }

            // Toggles the list. A hidden list is rebuilt from scratch and shown with an up arrow;
            // a shown list is hidden and the arrow points down.
            btnShowBarcodes.Click += (sender, eventArgs) =>
            {
                if (layout.Visibility == ViewStates.Gone)
                {
                    btnShowBarcodes.SetImageResource(Resource.Drawable.arrow_up);
                    LoadMaterialBarcodes(item.DeliveryItems, layout, isAnyUnresolvedMaterial && item.IsUnknownMaterial, tvMaterialNum.Text);
                }
                else
                {
                    btnShowBarcodes.SetImageResource(Resource.Drawable.arrow_down);
                    layout.Visibility = ViewStates.Gone;
                }
            };
            
            return convertView;
        }

        /// <summary>
        /// An empty group still reports one child so the list can show its placeholder row; any
        /// other group position also gets one.
        /// </summary>
        public override int GetChildrenCount(int groupPosition)
        {
	        if (groupPosition == (int)MaterialType.ICC && this.ICCItems.Count > 0)
		        return this.ICCItems.Count;
	        if (groupPosition == (int)MaterialType.NICC && this.NonICCItems.Count > 0)
		        return this.NonICCItems.Count;

	        return 1;
        }

        public override Java.Lang.Object GetGroup(int groupPosition)
        {
            // Header strings are taken by position, so their order must match the MaterialType
            // values.
            return _listDataHeader[groupPosition];
        }

        public override int GroupCount
        {
            get
            {
                return _listDataHeader.Count;
            }
        }

        public override long GetGroupId(int groupPosition)
        {
            return groupPosition;
        }

        /// <summary>
        /// Unlike child rows, headers reuse convertView, since no handlers are attached to them.
        /// </summary>
        public override View GetGroupView(int groupPosition, bool isExpanded, View convertView, ViewGroup parent)
        {
            try
            {
                this.ClearViewFocus(convertView);

                var headerTitle = (string)GetGroup(groupPosition);

                if (convertView == null)
                    convertView = Android.Views.View.Inflate(this.context, Resource.Layout.ExpandableListHeader, null);

                var layoutBottom = (LinearLayout)convertView.FindViewById(Resource.Id.layoutBottomSeparator);
                // The bold font is loaded from the assets on every header draw.
                var customFontTypeBold = Typeface.CreateFromAsset(Android.App.Application.Context.Assets, "fonts/ARIALBD.TTF");
                var tvDescription = (TextView)convertView.FindViewById(Resource.Id.tvDescription);
                tvDescription.Typeface = customFontTypeBold;
                var tvAccountName = (TextView)convertView.FindViewById(Resource.Id.tvAcctName);
                tvAccountName.Typeface = customFontTypeBold;
                var group_minus_image = (LinearLayout)convertView.FindViewById(Resource.Id.group_minus_image);

                // The bottom separator starts hidden and is shown only for the expanded non-ICC
                // header.
                layoutBottom.Visibility = ViewStates.Gone;

                var lblMaterialsRemaining = convertView.FindViewById<TextView>(Resource.Id.lblMaterialsRemaining);
                var lblMaterialStatProgressText = convertView.FindViewById<TextView>(Resource.Id.lblMaterialStatProgressText);
                var lblMaterialStatCount = convertView.FindViewById<TextView>(Resource.Id.lblMaterialStatCount);
                lblMaterialsRemaining.Typeface = customFontTypeBold;
                lblMaterialStatProgressText.Typeface = customFontTypeBold;
                lblMaterialStatCount.Typeface = customFontTypeBold;
                switch ((MaterialType)groupPosition)
                {
                    case MaterialType.ICC:
                        {
                            // The ICC title gets a space and the integer total; the non-ICC title
                            // gets the double total appended directly, for example 3.5.
                            tvDescription.Text = headerTitle + " " + this.TotalICCCount.ToString();
                            break;
                        }
                    case MaterialType.NICC:
                        {
                            tvDescription.Text = headerTitle + this.TotalNICCCount.ToString();
                            break;
                        }
                        
                    default:
                        break;
                }

                // Only LiMA5 backends touch the error label; on other backends tvAccountName keeps
                // whatever state the view already has.
                if(ConfigurationController.ConfiguredBackendType.IsLiMA5)
                {
                    
                    if ((MaterialType)groupPosition == MaterialType.ICC)
                    {
                        // Example: with highlighting on and two barcodes at material_id 0, the
                        // label reads "ERROR - 2". With none left, or highlighting off, the label
                        // is hidden.
                        if (isAnyUnresolvedMaterial)
                        {
                            var remaining = this.UnresolvedICCCount;
                            if (remaining > 0)
                            {
                                tvAccountName.Text = $"ERROR - {remaining}";
                                tvAccountName.Visibility = ViewStates.Visible;
                               
                            }
                            else
                            {
                              
                                tvAccountName.Visibility = ViewStates.Gone;
                            }
                            
                        }
                        else
                        {
                          
                            tvAccountName.Visibility = ViewStates.Gone;
                        }
                        

                    }
                    else
                    {
                      
                        tvAccountName.Visibility = ViewStates.Gone;
                    }
                }
                

                // Expanded headers get the dark shade and collapsed ones the light shade.
                if (isExpanded)
                {
                    group_minus_image.SetBackgroundColor(this.clrDarkGery);
                    if ((MaterialType)groupPosition == MaterialType.NICC)
                    {
                        layoutBottom.Visibility = ViewStates.Visible;
                    }
                    else
                    {
                        layoutBottom.Visibility = ViewStates.Gone;
                    }
                }
                else
                {
                    group_minus_image.SetBackgroundColor(this.clrLightGery);
                }
            }
            catch(Exception ex)
            {
                NGLog.Logger().Error(ex, "Exception");
            }
            

            return convertView;
        }

        public override bool HasStableIds
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Every row reports itself as selectable; the selection flags themselves are kept by the
        /// click handlers.
        /// </summary>
        public override bool IsChildSelectable(int groupPosition, int childPosition)
        {
            return true;
        }

	    /// <summary>
	    /// Values match group positions: 0 is the ICC group and 1 the non-ICC group, while HG has
	    /// no rows built in this adapter.
	    /// </summary>
	    public enum MaterialType
	    {
		    [SuppressMessage("ReSharper", "InconsistentNaming")]
			ICC = 0,
		    NICC = 1,
			HG = 2
			
	    }

	    /// <summary>
	    /// Shows the checkbox of every barcode row already in the layout. This is needed when edit
	    /// mode starts from a barcode, since those rows were built while checkboxes were hidden.
	    /// Each child must contain cbBarcodeInList.
	    /// </summary>
	    private void EnableBarcodeSelection(LinearLayout layout)
        {
            for (int i = 0; i < layout.ChildCount; i++)
            {
                layout.GetChildAt(i).FindViewById<CheckBox>(Resource.Id.cbBarcodeInList).Visibility = ViewStates.Visible;
            }
        }

        /// <summary>
        /// Rebuilds the barcode rows from scratch; removing the old views first stops repeated
        /// opening from duplicating rows and handlers. When shouldbesynchronized is true, every
        /// barcode is painted red.
        /// </summary>
        private void LoadMaterialBarcodes(List<DeliveryItemActual> barcodes, LinearLayout layout, bool shouldbesynchronized, string materialNumber)
        {
            layout.RemoveAllViewsInLayout();
            layout.Visibility = ViewStates.Visible;
            // BeforeDescendants lets the container take focus before its barcode rows.
            layout.DescendantFocusability = DescendantFocusability.BeforeDescendants;
            foreach (var item in barcodes)
            {

                var newView = View.Inflate(context, Resource.Layout.BarcodeItemLayout, null);
                var materialContent = newView.FindViewById<LinearLayout>(Resource.Id.barcodeDetail);
                var cbBarcodeSelected = newView.FindViewById<CheckBox>(Resource.Id.cbBarcodeInList);
                var tvBarcode = newView.FindViewById<TextView>(Resource.Id.tvBarcode);
                var lblDeliveryEmptyFullState = newView.FindViewById<TextView>(Resource.Id.lblDeliveryEmptyFullState);
                var lblReasonCode = newView.FindViewById<TextView>(Resource.Id.lblReasonCode);
                var btnShowBatchDetail = newView.FindViewById<ImageButton>(Resource.Id.btnShowBatchDetail);
                var imgBarcode = newView.FindViewById<ImageButton>(Resource.Id.img_barcode);

                tvBarcode.Text = item.barcode;
                lblReasonCode.Visibility = ViewStates.Invisible;
                // Checkbox visibility follows edit mode at build time; EnableBarcodeSelection
                // updates it later.
                cbBarcodeSelected.Visibility = this.EditMode ? ViewStates.Visible : ViewStates.Invisible;
                cbBarcodeSelected.Checked = item.Selected;
                imgBarcode.Visibility = item.is_scanned == 0 ? ViewStates.Visible : ViewStates.Invisible;

                lblDeliveryEmptyFullState.Text = item.is_empty == 1 ? context.Resources.GetString(Resource.String.LNG_UI_EMPTY) : context.Resources.GetString(Resource.String.LNG_BARCODES_FULL);
                // The batch button needs a non-null batch_number outside return mode, while its
                // click handler also falls back to vendor_batch.
                btnShowBatchDetail.Visibility = !this.isReturnMode && item.batch_number != null ? ViewStates.Visible : ViewStates.Invisible;
                
                if(shouldbesynchronized)
                {
                    tvBarcode.SetTextColor(Color.Red);
                }
                else
                {
                    tvBarcode.SetTextColor(Color.Black);
                }

                // Unlike non-ICC rows, a reason code shows here only for IDs above 0.
                if (item.reason_code_id > 0)
                {
                    var reasoncode = this.reasonCodes.Find(r => r.ID == item.reason_code_id)?.reasonCode;
                    lblReasonCode.Text = reasoncode;
                    lblReasonCode.Visibility = ViewStates.Visible;
                    lblReasonCode.SetTextSize(Android.Util.ComplexUnitType.Sp, 15);
                    lblReasonCode.SetTextColor(this.reasonCodeTextColor);
                }

                // A long press on a barcode reveals every checkbox in this list, enters edit mode,
                // then selects this barcode.
                tvBarcode.LongClick += (sender, longClickEventArgs) =>
                {
                    if (!this.EditMode)
                    {
                        this.EnableBarcodeSelection(layout);
                        this.SwitchEditableMode(true);
                        this.ToggleItemSelection(newView.FindViewById<CheckBox>(cbBarcodeSelected.Id), item);
                    }
                };

                // Android flips the checkbox before Click fires, so its state is copied into the
                // barcode.
                cbBarcodeSelected.Click += (sender, eventArgs) =>
                {
                    item.Selected = cbBarcodeSelected.Checked;
                };

                tvBarcode.Click += (sender, eventArgs) =>
                {
                    if (this.EditMode)
                    {
                        this.ToggleItemSelection(cbBarcodeSelected, item);
                    }
                };

                // Same text as the non-ICC batch dialog, but for this barcode only: the batch or
                // vendor batch with its quantity, then the variable volume when it is above 0.
                btnShowBatchDetail.Click += (sender, eventArgs) =>
                {
                    var strBuilder = new StringBuilder();
                    if (!string.IsNullOrEmpty(item.batch_number))
                    {
                        strBuilder.AppendLine(string.Format(LNGResourceManager.Instance.GetString(@"BatchNo") + @", {1}:{2}", item.batch_number, LNGResourceManager.Instance.GetString(@"Qty"), string.IsNullOrEmpty(item.batchQty) ? "1" : item.batchQty));
                    }
                    else if (!string.IsNullOrEmpty(item.vendor_batch))
                    {
                        strBuilder.AppendLine(string.Format(LNGResourceManager.Instance.GetString(@"VendorBatchNo") + @", {1}:{2}", item.vendor_batch, LNGResourceManager.Instance.GetString(@"Qty"), string.IsNullOrEmpty(item.batchQty) ? "1" : item.batchQty));
                    }

                    if (item.variable_volume.HasValue)
                    {
                        if (item.variable_volume.Value > 0.0f)
                            strBuilder.AppendLine(string.Format("{0}: {1}, {2}:{3}", this.context.Resources.GetString(Resource.String.LNG_UI_VARIABLE_VOLUME), item.variable_volume.Value, this.context.Resources.GetString(Resource.String.LNG_UI_QUANTITY), item.quantity_actual));
                    }

                    this.owner.ProcessUserEvent((int)EventOperation.SHOW_BATCH_INFO, strBuilder.ToString());
                };

                lblReasonCode.LongClick += (s, e) =>
                {
                    if (!this.EditMode)
                    {
                        this.EnableBarcodeSelection(layout);
                        this.SwitchEditableMode(true);
                        this.ToggleItemSelection(newView.FindViewById<CheckBox>(cbBarcodeSelected.Id), item);
                    }
                };

                // Outside edit mode, a tap on a shown reason code asks the owner to change it for
                // this one barcode.
                lblReasonCode.Click += (s, e) => {
                    if (this.EditMode)
                    {
                        this.ToggleItemSelection(cbBarcodeSelected, item);
                        return;
                    }

                    if (!string.IsNullOrEmpty(lblReasonCode.Text))
                    {
                        this.owner.ProcessUserEvent((int)EventOperation.CHANGE_REASON_CODE, new List<DeliveryItemActual> { item });

                    }
                    
                };

                layout.AddView(newView);
            }
        }

        /// <summary>
        /// Casts the context to an Activity. Returns when nothing has focus; otherwise clears that
        /// focus and hides the keyboard using the window of convertView, a step skipped when no
        /// view is passed.
        /// </summary>
        private void ClearViewFocus(View convertView)
        {
	        if (context == null)
		        return;

	        var currentFocus = ((Activity)context).CurrentFocus;
	        if (currentFocus == null)
		        return;

	        currentFocus.ClearFocus();

	        var inputManager = (InputMethodManager)context.GetSystemService(Context.InputMethodService);
	        if (convertView != null)
		        inputManager.HideSoftInputFromWindow(convertView.WindowToken, HideSoftInputFlags.None);
        }
    }
}
