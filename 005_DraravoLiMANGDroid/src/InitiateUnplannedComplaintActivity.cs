/*
 * Collects the contact and complaint text for an unplanned complaint against the trip's current
 * customer and stores them before the complaint items are entered. OnCreate shows only the three
 * entry fields and the next button of the shared complaint layout. It prefills the fields from
 * UnplannedComplaintProcessInfo, so values entered earlier reappear. On next, a complaint delivery
 * is inserted and the trimmed contact details are written both to it and back to the shared info.
 * ShowOnly, ShowError and ComplaintDeliveryId are internal static so other screens of the shared
 * layout can call them.
 */
using System;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using Draravo.LiMA_NG.Business;
using Draravo.LiMA_NG.Business.Inventory;
using Draravo.LiMA_NG.Common;
using Draravo.LiMA_NG.DataAccess;
using Draravo.LiMA_NG.Model;
using static Draravo.LiMA_NG.Common.ProcessFlowConstants;

namespace Draravo.LiMA_NG.Droid
{
    /// <summary>
    /// Starts an unplanned complaint of the trip's current customer (request code 17100): the
    /// customer, and the contact who complains with the complaint text. The complaint is kept as
    /// the customer's complaint delivery (type "UCD"), created here when the customer has none;
    /// its items are entered on the complaint processing screen (ComplaintStart). Back leaves with
    /// Back.
    /// </summary>
    [Activity(Label = "InitiateUnplannedComplaintActivity", ScreenOrientation = ScreenOrientation.Portrait)]
    public class InitiateUnplannedComplaintActivity : LNGActivity
    {
        /// <summary>
        /// This screen creates and owns its controller instance; it is not the one GetController
        /// returns.
        /// </summary>
        private readonly UnplannedComplaintsController controller = new UnplannedComplaintsController();

        protected override void OnCreate(Bundle savedInstanceState)
        {
            try
            {
                base.OnCreate(savedInstanceState);
                SetContentView(Resource.Layout.unplanned_complaint);
                // Spinner, item list, signature pad and add button are hidden because they belong
                // to later complaint steps in the same layout.
                ShowOnly(this, Resource.Id.etComplaintEntry1, Resource.Id.etComplaintEntry2, Resource.Id.etComplaintEntry3, Resource.Id.btnComplaintNext);
                FindViewById<TextView>(Resource.Id.tvComplaintTitle).Text = Resources.GetString(Resource.String.ComplaintInitiateTitle);
                var customer = controller.GetCustomerById(TripDeliveryInfo.Instance.CustomerId);
                // The null-conditional calls let a missing customer show blanks instead of
                // failing.
                FindViewById<TextView>(Resource.Id.tvComplaintCustomer).Text = string.Format("{0} {1}\n{2} {3}", customer?.number, customer?.name1, customer?.street1, customer?.postal_code);

                var contactName = FindViewById<EditText>(Resource.Id.etComplaintEntry1);
                var contactPhone = FindViewById<EditText>(Resource.Id.etComplaintEntry2);
                var complaintText = FindViewById<EditText>(Resource.Id.etComplaintEntry3);
                contactName.Hint = Resources.GetString(Resource.String.ComplaintContactName);
                contactPhone.Hint = Resources.GetString(Resource.String.ComplaintContactPhone);
                complaintText.Hint = Resources.GetString(Resource.String.ComplaintContactComment);
                // The shared info holds what was entered last time, so coming back to this screen
                // restores the three fields.
                var info = UnplannedComplaintManager.UnplannedComplaintProcessInfo.Instance;
                contactName.Text = info.ContactName;
                contactPhone.Text = info.ContactPhone;
                complaintText.Text = info.ContactComment;

                var start = FindViewById<Button>(Resource.Id.btnComplaintNext);
                start.Text = Resources.GetString(Resource.String.ComplaintStart);
                start.Click += (s, e) =>
                {
                    // Only the contact name is required; the phone and the complaint text may stay
                    // empty.
                    if (string.IsNullOrWhiteSpace(contactName.Text))
                    {
                        ShowError(this, Resources.GetString(Resource.String.ComplaintContactNameMissing));
                        return;
                    }
                    // The new delivery's id is used for both the customer information and the
                    // contact details that follow.
                    int deliveryId = ComplaintDeliveryId(controller, customer);
                    controller.SetInitialCustomerInformation(customer, deliveryId);
                    controller.UpdateCustomerContactDetails(deliveryId, contactName.Text.Trim(), contactPhone.Text.Trim(), complaintText.Text.Trim());
                    // The same trimmed values are kept in the shared info for the next time the
                    // screen opens.
                    info.ContactName = contactName.Text.Trim();
                    info.ContactPhone = contactPhone.Text.Trim();
                    info.ContactComment = complaintText.Text.Trim();
                    Finish(actionResultCode.ComplaintStart);
                };
            }
            catch (Exception ex)
            {
                NGLog.Logger().Error(ex, "Exception");
            }
        }

        public override void OnBackPressed()
        {
            // Back neither writes anything nor saves the current entries into the shared info.
            Finish(actionResultCode.Back);
        }

        /// <summary>
        /// The customer's complaint delivery (type "UCD"), created for the trip when there is none.
        /// </summary>
        internal static int ComplaintDeliveryId(UnplannedComplaintsController controller, Customer customer)
        {
            // The id is one more than what GetPrimaryKeyValue returns for "Delivery". The number
            // is "UCD" plus the customer number, so customer 10045 gives "UCD10045". The date is
            // the device's local date written as year-month-day with dashes.
            return controller.InsertCustomerDeliveryDetails(new Delivery
            {
                id = new DataAccessManager().GetPrimaryKeyValue("Delivery") + 1,
                customer_id = customer.id,
                trip_id = TripDeliveryInfo.Instance.TripId,
                delivery_type = "UCD",
                delivery_number = "UCD" + customer.number,
                delivery_status = "U",
                is_complaint = 1,
                delivery_date = DateTime.Now.ToString("yyyy-MM-dd")
            });
        }

        /// <summary>Shows the given parts of the complaint layout and hides the others.</summary>
        internal static void ShowOnly(Activity screen, params int[] shown)
        {
            // This fixed list holds eight views. Each one whose id is passed is shown and the
            // others are set to Gone; for example, ShowOnly(screen, btnComplaintNext) leaves only
            // that button. Views outside the list are never changed.
            foreach (int id in new[] { Resource.Id.etComplaintEntry1, Resource.Id.etComplaintEntry2, Resource.Id.etComplaintEntry3, Resource.Id.spComplaintCode,
                Resource.Id.lvComplaintItems, Resource.Id.complaintSignaturePad, Resource.Id.btnComplaintAdd, Resource.Id.btnComplaintNext })
            {
                screen.FindViewById<View>(id).Visibility = Array.IndexOf(shown, id) >= 0 ? ViewStates.Visible : ViewStates.Gone;
            }
        }

        /// <summary>
        /// The error stays visible until another part of the screen hides it; nothing here clears
        /// it.
        /// </summary>
        internal static void ShowError(Activity screen, string message)
        {
            CommonBase.playRumble(CommonBase.Sound.Error);
            var error = screen.FindViewById<TextView>(Resource.Id.tvComplaintError);
            error.Text = message;
            error.Visibility = ViewStates.Visible;
        }
    }
}
