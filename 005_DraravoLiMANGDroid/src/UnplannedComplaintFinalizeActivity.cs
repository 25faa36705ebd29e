/*
 * Shows the complaint's contact details and the items recorded so far, then lets the driver either
 * go to the signature step or finalize directly. The delivery id is read once from the process
 * info and used both for the item list and for finalizing. The signature button only returns
 * SuccessWithSignatureOnly, so the signature screen does the finalizing on that path. The done
 * button finalizes with status New and closes with Success once the confirmation popup is
 * acknowledged.
 */
using System;
using System.Linq;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Widget;
using Draravo.LiMA_NG.Business;
using Draravo.LiMA_NG.Business.Inventory;
using Draravo.LiMA_NG.Common;
using static Draravo.LiMA_NG.Common.ProcessFlowConstants;

namespace Draravo.LiMA_NG.Droid
{
    /// <summary>
    /// Finalizing an unplanned complaint: its contact and items for a last look, then the
    /// customer's signature (SuccessWithSignatureOnly) or finishing without one (Success), which
    /// marks the complaint delivery finalized (New, which the upload picks). Back returns to the items.
    /// </summary>
    [Activity(Label = "UnplannedComplaintFinalizeActivity", ScreenOrientation = ScreenOrientation.Portrait)]
    public class UnplannedComplaintFinalizeActivity : LNGActivity
    {
        private readonly UnplannedComplaintsController controller = new UnplannedComplaintsController();

        protected override void OnCreate(Bundle savedInstanceState)
        {
            try
            {
                base.OnCreate(savedInstanceState);
                SetContentView(Resource.Layout.unplanned_complaint);
                InitiateUnplannedComplaintActivity.ShowOnly(this, Resource.Id.lvComplaintItems, Resource.Id.btnComplaintAdd, Resource.Id.btnComplaintNext);
                var info = UnplannedComplaintManager.UnplannedComplaintProcessInfo.Instance;
                // A missing id falls back to 0; the same value serves the list below and the
                // finalize call.
                int deliveryId = info.CustomerInventoryId ?? 0;
                FindViewById<TextView>(Resource.Id.tvComplaintTitle).Text = Resources.GetString(Resource.String.ComplaintFinalizeTitle);
                // Three lines: customer number and name, then contact name and phone, then the
                // contact comment.
                FindViewById<TextView>(Resource.Id.tvComplaintCustomer).Text = string.Format("{0} {1}\n{2} {3}\n{4}",
                    info.CustomerNumber, info.CustomerName, info.ContactName, info.ContactPhone, info.ContactComment);
                // Each row shows the barcode when one is set, otherwise the material number, then
                // the actual quantity and the reason code text. A cylinder row therefore leads
                // with its barcode and a material row with its material number.
                var items = controller.GetDeliveryItemActualData(deliveryId)
                    .Select(item => string.Format("{0}  {1}  {2}", item.barcode ?? item.material_number, item.quantity_actual, controller.ReasonCodeById(item.reason_code_id)))
                    .ToList();
                FindViewById<ListView>(Resource.Id.lvComplaintItems).Adapter = new ArrayAdapter<string>(this, Resource.Layout.dialog_list_row, items);

                var signature = FindViewById<Button>(Resource.Id.btnComplaintAdd);
                signature.Text = Resources.GetString(Resource.String.ComplaintSignatureButton);
                // Nothing is written here; on this path the signature screen finalizes the
                // delivery once it holds a signature.
                signature.Click += (s, e) => Finish(actionResultCode.SuccessWithSignatureOnly);
                var done = FindViewById<Button>(Resource.Id.btnComplaintNext);
                done.Text = Resources.GetString(Resource.String.ComplaintDone);
                done.Click += (s, e) =>
                {
                    // The delivery is finalized before the popup appears, so it stays finalized
                    // even though Finish waits for the popup's OK.
                    controller.FinalizeUnplannedComplaint(deliveryId, Model.CustomerInventoryStatus.New.ToString());
                    ShowPopupOk(Resources.GetString(Resource.String.ComplaintFinalized), (o, a) => Finish(actionResultCode.Success));
                };
            }
            catch (Exception ex)
            {
                NGLog.Logger().Error(ex, "Exception");
            }
        }

        public override void OnBackPressed()
        {
            Finish(actionResultCode.Back);
        }
    }
}
