/*
 * Collects the signer's name and the customer's signature for an unplanned complaint, then
 * finalizes the complaint delivery. OnCreate fills the shared layout from the process info
 * singleton, which also supplies the delivery id. The save handler checks the pad and the name,
 * writes both into slot 0 of signModel, sets the delivery to status New and closes with Success.
 * Back closes without storing anything.
 */
using System;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Widget;
using Draravo.LiMA_NG.Business;
using Draravo.LiMA_NG.Business.Inventory;
using Draravo.LiMA_NG.Common;
using Draravo.LiMA_NG.Model;
using Xamarin.Controls;
using static Draravo.LiMA_NG.Common.ProcessFlowConstants;

namespace Draravo.LiMA_NG.Droid
{
    /// <summary>
    /// The customer signs the unplanned complaint: the signature is kept (signModel) for its
    /// document and the complaint delivery is finalized (New, which the upload picks); then Success. Back returns to
    /// finalizing without a signature.
    /// </summary>
    [Activity(Label = "UnplannedComplaintCustSignatureActivity", ScreenOrientation = ScreenOrientation.Portrait)]
    public class UnplannedComplaintCustSignatureActivity : LNGActivity
    {
        private readonly UnplannedComplaintsController controller = new UnplannedComplaintsController();

        protected override void OnCreate(Bundle savedInstanceState)
        {
            // The try covers setup only; the save handler runs later, outside it.
            try
            {
                base.OnCreate(savedInstanceState);
                SetContentView(Resource.Layout.unplanned_complaint);
                // One layout serves every complaint step; ShowOnly is given the signer field, the
                // signature pad and the save button for this step.
                InitiateUnplannedComplaintActivity.ShowOnly(this, Resource.Id.etComplaintEntry1, Resource.Id.complaintSignaturePad, Resource.Id.btnComplaintNext);
                var info = UnplannedComplaintManager.UnplannedComplaintProcessInfo.Instance;
                FindViewById<TextView>(Resource.Id.tvComplaintTitle).Text = Resources.GetString(Resource.String.ComplaintSignatureTitle);
                FindViewById<TextView>(Resource.Id.tvComplaintCustomer).Text = info.CustomerNumber + " " + info.CustomerName;
                var signer = FindViewById<EditText>(Resource.Id.etComplaintEntry1);
                signer.Hint = Resources.GetString(Resource.String.ComplaintContactName);
                // The signer field starts with the contact name from the process info, so the
                // driver can keep it or overwrite it.
                signer.Text = info.ContactName;
                var pad = FindViewById<SignaturePadView>(Resource.Id.complaintSignaturePad);

                var save = FindViewById<Button>(Resource.Id.btnComplaintNext);
                save.Text = Resources.GetString(Resource.String.ComplaintSave);
                save.Click += (s, e) =>
                {
                    // The pad is checked before the name, so when both are missing only the
                    // missing-signature error appears; each error returns before anything is
                    // stored.
                    if (pad.IsBlank)
                    {
                        InitiateUnplannedComplaintActivity.ShowError(this, Resources.GetString(Resource.String.ComplaintSignatureMissing));
                        return;
                    }
                    if (string.IsNullOrWhiteSpace(signer.Text))
                    {
                        InitiateUnplannedComplaintActivity.ShowError(this, Resources.GetString(Resource.String.ComplaintContactNameMissing));
                        return;
                    }
                    // Both values are stored only after both checks pass, each in slot 0 of its
                    // signModel array, with the name trimmed of surrounding spaces.
                    signModel.ReceiverName[0] = signer.Text.Trim();
                    signModel.Sign[0] = pad.Points;
                    // A missing CustomerInventoryId becomes 0. The status is written before
                    // Finish, so the caller sees Success only after the delivery is marked New.
                    controller.FinalizeUnplannedComplaint(info.CustomerInventoryId ?? 0, CustomerInventoryStatus.New.ToString());
                    Finish(actionResultCode.Success);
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
