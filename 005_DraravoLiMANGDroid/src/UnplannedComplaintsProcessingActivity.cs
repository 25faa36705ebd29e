/*
 * Records the items of an unplanned complaint, each typed or scanned and tagged with the complaint
 * code chosen in the spinner. OnCreate loads the complaint codes, binds the spinner to them in the
 * same order and wires the add and finalize buttons. Typed entries and scanner reads both go
 * through AddItem, which decides between a cylinder barcode and a material, writes a
 * DeliveryItemActual to the store and redraws the list from the store. Finalize proceeds only when
 * the store holds at least one item for the delivery.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using Draravo.LiMA_NG.Business;
using Draravo.LiMA_NG.Business.Inventory;
using Draravo.LiMA_NG.Common;
using Draravo.LiMA_NG.HardwareAbstraction;
using Draravo.LiMA_NG.Model;
using static Draravo.LiMA_NG.Common.ProcessFlowConstants;

namespace Draravo.LiMA_NG.Droid
{
    /// <summary>
    /// The items of an unplanned complaint (request code 17200): a cylinder barcode, or a material
    /// with its quantity, scanned or typed, each with the complaint code chosen. They are kept as
    /// actual items of the complaint delivery. Finalize goes on (Finalize); Back returns to the
    /// start of the complaint.
    /// </summary>
    [Activity(Label = "UnplannedComplaintsProcessingActivity", ScreenOrientation = ScreenOrientation.Portrait)]
    public class UnplannedComplaintsProcessingActivity : LNGActivity
    {
        private readonly UnplannedComplaintsController controller = new UnplannedComplaintsController();
        /// <summary>
        /// Starts empty so AddItem's empty-list guard holds before the codes load or if loading
        /// fails. Its order matches the spinner rows.
        /// </summary>
        private List<ReasonCodeModel> complaintCodes = new List<ReasonCodeModel>();
        private EditText entry, quantity;
        private Spinner spCode;
        /// <summary>
        /// Set once in OnCreate from the process info, or 0 when there is no id. Every stored,
        /// listed and counted item uses it.
        /// </summary>
        private int deliveryId;

        protected override bool BarcodeScannerEnabled()
        {
            return true;
        }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            try
            {
                base.OnCreate(savedInstanceState);
                SetContentView(Resource.Layout.unplanned_complaint);
                InitiateUnplannedComplaintActivity.ShowOnly(this, Resource.Id.etComplaintEntry1, Resource.Id.etComplaintEntry2, Resource.Id.spComplaintCode,
                    Resource.Id.lvComplaintItems, Resource.Id.btnComplaintAdd, Resource.Id.btnComplaintNext);
                var info = UnplannedComplaintManager.UnplannedComplaintProcessInfo.Instance;
                deliveryId = info.CustomerInventoryId ?? 0;
                FindViewById<TextView>(Resource.Id.tvComplaintTitle).Text = Resources.GetString(Resource.String.ComplaintItemsTitle);
                FindViewById<TextView>(Resource.Id.tvComplaintCustomer).Text = info.CustomerNumber + " " + info.CustomerName;
                entry = FindViewById<EditText>(Resource.Id.etComplaintEntry1);
                quantity = FindViewById<EditText>(Resource.Id.etComplaintEntry2);
                entry.Hint = Resources.GetString(Resource.String.ComplaintBarcodeOrMaterial);
                quantity.Hint = Resources.GetString(Resource.String.ComplaintQuantity);
                // Number keyboard with a decimal point, so quantities such as 2.5 can be typed.
                quantity.InputType = Android.Text.InputTypes.ClassNumber | Android.Text.InputTypes.NumberFlagDecimal;
                spCode = FindViewById<Spinner>(Resource.Id.spComplaintCode);
                complaintCodes = controller.GetComplntCode();
                // Rows read "code - description" in complaintCodes order, so SelectedItemPosition
                // indexes straight into complaintCodes.
                spCode.Adapter = new ArrayAdapter<string>(this, Resource.Layout.dialog_list_row, complaintCodes.Select(code => code.reasonCode + " - " + code.description).ToList());

                var add = FindViewById<Button>(Resource.Id.btnComplaintAdd);
                add.Text = Resources.GetString(Resource.String.ComplaintAddItem);
                // Typed entries pass 0 for isScanned, so the quantity field is used for materials.
                add.Click += (s, e) => AddItem(entry.Text.Trim(), 0);
                var finalize = FindViewById<Button>(Resource.Id.btnComplaintNext);
                finalize.Text = Resources.GetString(Resource.String.ComplaintFinalizeButton);
                finalize.Click += (s, e) =>
                {
                    // The count comes from the store rather than from the displayed list, so it
                    // reflects every insert that succeeded.
                    if (controller.GetDeliveryItemActualData(deliveryId).Count == 0)
                    {
                        InitiateUnplannedComplaintActivity.ShowError(this, Resources.GetString(Resource.String.ComplaintNoItems));
                        return;
                    }
                    Finish(actionResultCode.Finalize);
                };
                // The list is filled before barcode registration, so items already stored for the
                // delivery show before any scan is handled.
                ShowItems();
                RegisterForBarcodes();
            }
            catch (Exception ex)
            {
                NGLog.Logger().Error(ex, "Exception");
            }
        }

        protected override void ProcessBarcode(LNGBarcode barcode)
        {
            // AddItem updates views, so the read is handled on the UI thread. Scanning continues
            // after AddItem returns, including when it rejected the read.
            RunOnUiThread(() =>
            {
                AddItem(barcode.Content, 1);
                ContinueWithBarcodeScanning();
            });
        }

        /// <summary>
        /// A valid cylinder barcode is one item of its own; anything else is taken as a material
        /// number with the quantity entered (1 when scanned).
        /// </summary>
        private void AddItem(string text, int isScanned)
        {
            // Hiding the error first clears the message left by an earlier attempt.
            FindViewById<TextView>(Resource.Id.tvComplaintError).Visibility = ViewStates.Gone;
            // Empty text or an empty code list ends silently, with no error shown.
            if (string.IsNullOrEmpty(text) || complaintCodes.Count == 0)
            {
                return;
            }
            // SelectedItemPosition is -1 when nothing is selected; Math.Max turns that into the
            // first code.
            var code = complaintCodes[Math.Max(0, spCode.SelectedItemPosition)];
            var item = new DeliveryItemActual
            {
                delivery_id = deliveryId,
                reason_code_id = controller.GetReasonCodeId(code.reasonCode),
                is_return = 1,
                is_scanned = isScanned,
                time_stamp = DateTime.Now.ToString()
            };
            // A non-empty result from ValidateBarcode marks the text as a valid cylinder barcode.
            // A thrown exception is treated like an empty result, so the text falls through to the
            // material path.
            try
            {
                string barcodeCheck = string.Empty;
                try
                {
                    barcodeCheck = new ValidateController().ValidateBarcode(text, true, isScanned == 1, true, false);
                }
                catch (Exception)
                {
                    barcodeCheck = string.Empty;
                }
                if (!string.IsNullOrEmpty(barcodeCheck))
                {
                    // A cylinder counts as one item whatever the quantity field holds, with the
                    // material left as UNKNOWN and type i.
                    item.barcode = text.ToUpper();
                    item.material_number = "UNKNOWN";
                    item.material_type = "i";
                    item.quantity_actual = item.quantity_planned = "1";
                }
                else
                {
                    // Scanned materials always get 1, and so do typed ones with an empty quantity
                    // field; typing 3 for a material gives 3. The string is stored unparsed.
                    string amount = isScanned == 1 || string.IsNullOrEmpty(quantity.Text) ? "1" : quantity.Text.Trim();
                    var description = controller.ValidateNICCMaterial(text.ToUpper(), amount);
                    // A null answer or UNKNOWN in its first element rejects the material. Nothing
                    // is stored, and the fields keep their text for correction.
                    if (description == null || description[0] == "UNKNOWN")
                    {
                        InitiateUnplannedComplaintActivity.ShowError(this, Resources.GetString(Resource.String.invalidMatNo));
                        return;
                    }
                    item.material_number = text.ToUpper();
                    item.material_type = "n";
                    item.quantity_actual = item.quantity_planned = amount;
                }
                // The acknowledge rumble plays and both fields clear only after a successful
                // insert. An insert exception shows its message and leaves the fields as they were
                // typed.
                controller.InsertDeliveryActualItems(item);
                CommonBase.playRumble(CommonBase.Sound.Acknowledge);
                entry.Text = string.Empty;
                quantity.Text = string.Empty;
                ShowItems();
            }
            catch (Exception ex)
            {
                InitiateUnplannedComplaintActivity.ShowError(this, ex.Message);
            }
        }

        private void ShowItems()
        {
            // The list is rebuilt from the store each time, with the material description and the
            // reason code text looked up for each row.
            var items = controller.GetDeliveryItemActualData(deliveryId)
                .Select(item => string.Format("{0}  {1}  {2}  {3}", item.barcode ?? item.material_number, item.quantity_actual,
                    controller.GetMaterialDesc(item.material_id), controller.ReasonCodeById(item.reason_code_id)))
                .ToList();
            FindViewById<ListView>(Resource.Id.lvComplaintItems).Adapter = new ArrayAdapter<string>(this, Resource.Layout.dialog_list_row, items);
        }

        public override void OnBackPressed()
        {
            // Back only closes the screen; items already inserted stay stored for the delivery.
            Finish(actionResultCode.Back);
        }
    }
}
