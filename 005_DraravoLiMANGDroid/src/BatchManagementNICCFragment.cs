/*
 * Collects several batch and quantity pairs for one material, lists them with a running total, and
 * saves them all through the host activity. NewInstance stores bundle values and the calling
 * activity in static fields, and OnAttach casts the host to IBatchManagementService. OnCreateView
 * wires the editor actions, scan, save and close handlers, then fills the header labels. Each
 * entry, typed or scanned, is checked by ValidateBatchInputData; a valid one is appended to the
 * static batchItemsList and the list view is rebuilt. Save sends the list and material details to
 * SaveNICCBatchData and, on success, closes through CloseNICCBatchFragment with true.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Text;
using Android.Util;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using Draravo.LiMA_NG.Common;
using Draravo.LiMA_NG.HardwareAbstraction;
using Draravo.LiMA_NG.Model;
using static Draravo.LiMA_NG.Common.CommonBase;

namespace Draravo.LiMA_NG.Droid
{
    public class BatchManagementNICCFragment : LNGFragment
    {
        private Context contx;
        /// <summary>
        /// These static fields are filled by NewInstance and shared by every instance, so the
        /// latest call decides what any open dialog shows and saves.
        /// </summary>
        private static String materialNumber = string.Empty;
        private static String barcodeEntry;
        private static string materialDescription;
        private static string parentDeliveryName;
        private static string materialQuantity;
        private static string deliveryNo;
        private static string UOM;
        private static int isBarcodeScaned = 0;
        /// <summary>
        /// Read from the bundle only for outbound and inbound deliveries; for other deliveries it
        /// keeps whatever value a previous NewInstance call left.
        /// </summary>
        private static int isReturnTabClicked = 0;
        /// <summary>
        /// Used as the context for the list adapter and to look up the input method service.
        /// </summary>
        private static Activity parentActivity;
        TextView tvmaterialNumber, tvMaterialdesc, tvQuantityAmount, tvBatchNumberLabel, tvQuantityLabl, tvQuantityUOM;
        private EditText etBatchNumberEnter, etBatchQtyEnter;
        private View view;
        private BatchManagementAdapter batchAdapter;
        private int totalQuantity;
        /// <summary>
        /// Public and static so that UpdateBatchQuantity and other code can reach it. OnCreateView
        /// replaces it with an empty list, so entries from an earlier dialog do not carry over.
        /// </summary>
        public static List<BatchManagementNICCItems> batchItemsList;
        private bool isVendorBatch;
        private static List<String> batchNumberDDList=new List<string>();
        /// <summary>
        /// Static because the static UpdateBatchQuantity writes the running total into it.
        /// </summary>
        private static TextView tvPlannedQuantity;
        private IBatchManagementService callingActivity;

        /// <summary>
        /// On a bad bundle the exception is logged, an error beep plays, and null is returned.
        /// </summary>
        public static BatchManagementNICCFragment NewInstance(Bundle bundle, bool returItem, Activity context)
        {
            BatchManagementNICCFragment batchFragment = null;
            try
            {
                materialNumber = bundle.GetString("MaterialNumber");
                barcodeEntry = bundle.GetString("barcodeEntry");
                materialDescription = bundle.GetString("MaterialDescription");
                parentDeliveryName = bundle.GetString("parentDelivery");
                materialQuantity = bundle.GetString("materialQuantity");
                deliveryNo = bundle.GetString("DeliveryNumber");
                UOM = bundle.GetString("UOM");
                isBarcodeScaned = bundle.GetInt("isBarcodeScaned");
                if (parentDeliveryName == DeliveryName.OutboundDelivery.ToString() || parentDeliveryName == DeliveryName.InboundDelivery.ToString())
                {
                    isReturnTabClicked = bundle.GetInt("isReturnTabClicked");
                }
                batchFragment = new BatchManagementNICCFragment();
                batchFragment.Arguments = bundle;
                parentActivity = context;
            }
            catch (Exception ex)
            {
                NGLog.Logger().Error(ex, "Exception");
                playRumble(Sound.ErrorBeep);
            }
            return batchFragment;
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            try
            {
                base.OnCreate(savedInstanceState);
                this.SetStyle(DialogFragmentStyle.NoFrame, Resource.Style.AppTheme);
                var dialog = this.Dialog;
            }
            catch (Exception ex)
            {
                NGLog.Logger().Error(ex, "Exception");
            }
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            try
            {
                view = inflater.Inflate(Resource.Layout.BatchManagementNICCLayout, container, false);
                var btnBatchClose = view.FindViewById<ImageButton>(Resource.Id.btnCloseBatchView);
                // Closing without saving tells the host false for the saved argument, after
                // scanning has been stopped.
                btnBatchClose.Click += delegate
                {
                    DeregisterForBarcodes();
                    this.callingActivity.CloseNICCBatchFragment(materialNumber, isReturnTabClicked, false);
                    Dismiss();
                };
                batchItemsList = new List<BatchManagementNICCItems>();
                etBatchQtyEnter = view.FindViewById<EditText>(Resource.Id.etBatchQtyEnter);
                // An editor action such as Done on the quantity field validates the current batch
                // and quantity pair.
                etBatchQtyEnter.EditorAction += delegate (object sender, TextView.EditorActionEventArgs e)
                {
                    ValidateBatchEntryData();
                };
                etBatchNumberEnter = view.FindViewById<EditText>(Resource.Id.etBatchNumberEnter);
                etBatchNumberEnter.ClearFocus();
                etBatchNumberEnter.InputType = InputTypes.ClassText | InputTypes.TextFlagNoSuggestions;
                // The batch field validates only when a quantity is already present, so moving on
                // from the batch field with an empty quantity does nothing.
                etBatchNumberEnter.EditorAction += delegate (Object sender, TextView.EditorActionEventArgs e)
                {
                    if (!string.IsNullOrWhiteSpace(etBatchQtyEnter.Text.Trim()))
                    {
                            ValidateBatchEntryData();
                    }
                };
                var btnScanBatch = view.FindViewById<ImageButton>(Resource.Id.btnBatchScan);
                btnScanBatch.Click += delegate {
                    Scan();
                };

                var btnSave = view.FindViewById<Button>(Resource.Id.batchManagementSubmit);
                btnSave.Click += BtnSave_Click;
                // Must run before SetDataToControls, because it assigns the text views that
                // SetDataToControls fills.
                CreateDefaultLayoutForControls();
                SetDataToControls(); // Showing Material Name, Material Description, Material Quantity, Material UOM
                RegisterForBarcodes();
                if (contx != null)
                {
                    Dialog dialog = new Dialog(contx);
                }

            }
            catch (Exception ex)
            {
                playRumble(Sound.ErrorBeep);
                NGLog.Logger().Error(ex, "Exception");
            }
            return view;
        }

      
        /// <summary>
        /// The host checks the trimmed batch and quantity. On Success, Data is taken as the new
        /// item, but only when the quantity is non-empty and not the exact text "0"; other forms
        /// such as "00" pass this check.
        /// </summary>
        private void ValidateBatchEntryData()
        {
            var batchResult = callingActivity.ValidateBatchInputData(etBatchNumberEnter.Text.Trim(), etBatchQtyEnter.Text.Trim());
            if(batchResult.Result == LNGControllerResult.ResultCode.Success)
            {
                if (etBatchQtyEnter.Text.Trim().Length > 0 && !string.Equals(etBatchQtyEnter.Text.Trim(), "0"))
                {
                    LoadAdapter(batchResult.Data as BatchManagementNICCItems);
                }
                else
                {
                    playRumble(Sound.ErrorBeep);
                    // The popup text distinguishes a zero quantity from an empty one.
                    ShowPopupOk(string.Equals(etBatchQtyEnter.Text.Trim(), "0") ? LNGResourceManager.Instance.GetString("BatchQtyCanNotZeroMessage") : LNGResourceManager.Instance.GetString("BatchQtyCanNotEmptyMessage"), null);
                    return;
                }
            }
            else if(batchResult.Result == LNGControllerResult.ResultCode.NotValid)
            {
                // For NotValid, Data holds the message to show.
                ShowPopupOk(batchResult.Data as string, null);
            }
        }

        /// <summary>
        /// BatchManagement Layout added in BatchManagementNICCLayout.xml
        /// </summary>
        private void LoadAdapter(BatchManagementNICCItems batchItem)
        {
            // The adapter is rebuilt on each addition with the full list and its count. The total
            // is the sum of Qty converted to Int32; for example, items of 2 and 3 give 5.
            batchItemsList.Add(batchItem);
            batchAdapter = new BatchManagementAdapter(parentActivity, batchItemsList, batchItemsList.Count);
            var detailsListView = view.FindViewById<ListView>(Resource.Id.BatchListViewNICC);
            detailsListView.Adapter = batchAdapter;
            totalQuantity = Convert.ToInt32(batchItemsList.Sum(item => item.Qty));
            tvPlannedQuantity.SetText((totalQuantity).ToString(), TextView.BufferType.Normal);
            // Clears both fields and restores their hints so the next pair can be entered. It then
            // hides the keyboard and drops focus from the quantity field.
            etBatchNumberEnter.SetText(string.Empty, TextView.BufferType.Normal);
            etBatchQtyEnter.SetText(string.Empty, TextView.BufferType.Normal);
            etBatchNumberEnter.Hint = "Enter";
            etBatchQtyEnter.Hint = "000";
            InputMethodManager imm = (InputMethodManager)parentActivity.GetSystemService(Context.InputMethodService);
            imm.HideSoftInputFromWindow(etBatchQtyEnter.WindowToken, 0);
            etBatchQtyEnter.ClearFocus();
        }

        /// <summary>
        /// Save the batchmanagement object
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private async void BtnSave_Click(object sender, EventArgs e)
        {
                if (batchItemsList.Count > 0)
                {
                    Dictionary<string, object> keyValues = new Dictionary<string, object>()
                                                            {
                                                                    {"Items", batchItemsList},
                                                                    {"Quantity", tvQuantityAmount.Text.Trim() },
                                                                    {"MaterialNumber", materialNumber },
                                                                    {"DeliveryNumber", deliveryNo },
                                                                    {"barcodeEntry", barcodeEntry },
                                                                    {"IsScanned", isBarcodeScaned }
                                                            };
                // Success stops scanning, reports saved as true and dismisses. ShowMessage
                // displays Data as a popup and leaves the dialog open.
                var batchSaveResult = await callingActivity.SaveNICCBatchData(keyValues);
                if(batchSaveResult.Result == LNGControllerResult.ResultCode.Success)
                {
                    DeregisterForBarcodes();
                    this.callingActivity.CloseNICCBatchFragment(materialNumber, isReturnTabClicked, true);
                    Dismiss();
                }
                else if(batchSaveResult.Result == LNGControllerResult.ResultCode.ShowMessage)
                {
                    ShowPopupOk(batchSaveResult.Data as  string, null);
                }
            }
            // Reached on every path, including an empty list and a successful save.
            ContinueWithBarcodeScanning();
        }

    /// <summary>
    /// Looks up the header views, assigning several of them to fields, gives them the bold font,
    /// and sets the header and entry rows to grey.
    /// </summary>
    private void CreateDefaultLayoutForControls()
    {
        var titilliumRegular = Typeface.CreateFromAsset(Application.Context.Assets, "fonts/ARIALBD.TTF");
        var materialNumberLabel = view.FindViewById<TextView>(Resource.Id.tvmaterialNoLabel);
        materialNumberLabel.Typeface = titilliumRegular;
        var materialDesLabel = view.FindViewById<TextView>(Resource.Id.tvMaterialdescLabel);
        materialDesLabel.Typeface = titilliumRegular;
        var materialQuantityLabel = view.FindViewById<TextView>(Resource.Id.tvQuantityLabel);
        materialQuantityLabel.Typeface = titilliumRegular;
        tvmaterialNumber = view.FindViewById<TextView>(Resource.Id.tvmaterialNumber);
        tvmaterialNumber.Typeface = titilliumRegular;
        tvMaterialdesc = view.FindViewById<TextView>(Resource.Id.tvMaterialdesc);
        tvMaterialdesc.Typeface = titilliumRegular;
        tvQuantityAmount = view.FindViewById<TextView>(Resource.Id.tvQuantityAmount);
        tvQuantityAmount.Typeface = titilliumRegular;
        tvBatchNumberLabel = view.FindViewById<TextView>(Resource.Id.tvBatchNumberLabel);
        tvBatchNumberLabel.Typeface = titilliumRegular;
        tvQuantityLabl = view.FindViewById<TextView>(Resource.Id.tvQunatityLabl);
        tvQuantityLabl.Typeface = titilliumRegular;
        tvPlannedQuantity = view.FindViewById<TextView>(Resource.Id.tvPlannedQuantity);
        tvPlannedQuantity.Typeface = titilliumRegular;
        tvQuantityUOM = view.FindViewById<TextView>(Resource.Id.tvQuantityUOM);
        tvQuantityUOM.Typeface = titilliumRegular;
        var llheader = view.FindViewById<LinearLayout>(Resource.Id.llLastMovementHeader);
        llheader.SetBackgroundColor(ColorCodes.Grey);
        var llEntry = view.FindViewById<LinearLayout>(Resource.Id.llButtonsBatchManagementNICC);
        llEntry.SetBackgroundColor(ColorCodes.Grey);
    }

    /// <summary>
    /// Picks the vendor-batch or plain batch label from the host's answer, then shows the material
    /// number, description, quantity and unit of measure from the static fields.
    /// </summary>
    private void SetDataToControls()
    {
            isVendorBatch = this.callingActivity.ValidateVendorBatchManagement(materialNumber);
            if (isVendorBatch)
                tvBatchNumberLabel.SetText(Resource.String.VendorBatchNumber, TextView.BufferType.Normal);
            else
                tvBatchNumberLabel.SetText(Resource.String.BatchNumber, TextView.BufferType.Normal);

            tvmaterialNumber.SetText(materialNumber, TextView.BufferType.Normal);
            tvMaterialdesc.SetText(materialDescription, TextView.BufferType.Normal);
            tvQuantityAmount.SetText(materialQuantity, TextView.BufferType.Normal);
            tvQuantityUOM.SetText(UOM, TextView.BufferType.Normal);
        }

        /// <summary>
        /// Shows the sum of Qty, or the number of items when that sum is 0; for example, three
        /// items whose Qty are all 0 show "3". OnCreateView must have set both the list and
        /// tvPlannedQuantity beforehand.
        /// </summary>
        internal static void UpdateBatchQuantity()
        {
            if (batchItemsList.Sum(item => item.Qty) != 0)
                tvPlannedQuantity.Text = Convert.ToString(batchItemsList.Sum(item => item.Qty));
            else
                tvPlannedQuantity.Text = Convert.ToString(batchItemsList.Count);
        }

        public override void OnStart()
        {
            try
            {
                base.OnStart();
                if (this.Dialog != null)
                {
                    // Sizes the dialog 10 px wider than the screen and 20 px shorter.
                    Dialog.Window.SetLayout(Resources.DisplayMetrics.WidthPixels + 10, Resources.DisplayMetrics.HeightPixels - 20);
                }
            }
            catch (Exception ex)
            {
                NGLog.Logger().Error(ex, "Exception");
            }
        }

        public override void OnAttach(Context context)
        {
            try
            {
                base.OnAttach(context);
                contx = context;
                this.callingActivity = (IBatchManagementService)Activity;
            }
            catch (Exception ex)
            {
                NGLog.Logger().Error(ex, "Exception");
            }
        }

        protected override bool BarcodeScannerEnabled()
        {
            return true;
        }

        protected override void ProcessBarcode(LNGBarcode barcode)
        {
            try
            {
                Activity.RunOnUiThread(() =>
                {
                    // A non-empty scan fills the batch field, sets quantity "1" and validates
                    // straight away, so each valid scan adds one entry of quantity 1.
                    if (!string.IsNullOrEmpty(barcode.Content))
                    {
                        etBatchNumberEnter.SetText(barcode.Content, TextView.BufferType.Normal);
                        if (etBatchNumberEnter.HasFocus)
                        {
                            etBatchNumberEnter.ClearFocus();
                        }
                        etBatchQtyEnter.Text = "1";
                        if (!string.IsNullOrWhiteSpace(etBatchQtyEnter.Text))
                        {
                            ValidateBatchEntryData();
                        }
                    }
                    // Scanning resumes whether or not the scan had content.
                    ContinueWithBarcodeScanning();
                });
            }
            catch (Exception ex)
            {
                NGLog.Logger().Error(ex, "Exception");
            }
        }
    }

}
