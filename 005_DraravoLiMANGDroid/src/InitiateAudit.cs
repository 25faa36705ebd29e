/*
 * Starts a customer blind audit, either from a customer picked in a trip's spinner or from
 * customer details typed in by hand. OnCreate asks CustomerBlindAuditController for the Initiate
 * view's data and chooses the mode from its IsFromTrip flag. The mode and the chosen customer id
 * are kept in fields that OnContinueClick later sends back. Spinner picks go through
 * GetSelectedCustomerInfo, which fetches the full customer record and refills the fields.
 * Controller replies go to ProcessControllerResult, which shows business errors under the number
 * field, closes the screen on MOVE_FORWARD, and passes any other code to the base class.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Widget;
using Android.Views;
using Android.Graphics;
using Android.Text;
using Android.Text.Method;
using Android.Content;
using Android.Support.V4.View;
using Android.Views.InputMethods;

using Serilog;
using Draravo.LiMA_NG.Model;
using Draravo.LiMA_NG.Business;
using Draravo.LiMA_NG.Common;
using static Draravo.LiMA_NG.Common.CommonBase;
using Draravo.LiMA_NG.Droid;
using Draravo.LiMA_NG.HardwareAbstraction;

namespace Draravo.LiMA_NG.Droid
{
    [Activity(Label = "InitiateAudit", Icon = "@drawable/icon", MainLauncher = false, ScreenOrientation = ScreenOrientation.Portrait)]
    public class InitiateAudit : LNGActivity
    {
        /// <summary>
        /// Customers offered in trip mode. OnCreate replaces this list with the controller's list,
        /// and GetSelectedCustomerInfo indexes it by spinner row.
        /// </summary>
        private List<Customer> customers = new List<Customer>();
        /// <summary>
        /// Id of the current customer, sent as CustomerId on Continue. It is set from the
        /// controller reply, from a restored instance, or from each successful spinner pick.
        /// </summary>
        private int selectedCustomerId;
        /// <summary>
        /// True only when the controller reports that the audit comes from a trip. It decides
        /// between spinner and free-text entry, and which fields Continue sends.
        /// </summary>
        private bool isFromTrip = false;
        EditText txtCustomerNumber = null;
        EditText txtCustomerName = null;
        EditText txtCustomerAddress = null;
        EditText txtPostalCode = null;
        TextView errMsgCustomerNumber = null;
        /// <summary>
        /// Values the controller saved for this view, used to refill the fields when the screen is
        /// built again; may be null.
        /// </summary>
        private Dictionary<string, Object> customerInfo;
        public override void OnBackPressed()
        {
            
            // The Cancel event is sent only after Yes in the confirmation popup, and its reply is
            // handled like any other controller reply.
            ShowPopupYesNo(Resource.String.msg_process_cancel,
                async delegate (Object s, EventArgs ev)
                {
                     ProcessControllerResult(await GetController().ProcessUserEvent((int)CustomerBlindAuditController.CustomerBlindAuditViews.Initiate,
                                                                                     (int)CustomerBlindAuditController.CustomerBlindAuditUserEvents.Cancel,
                                                                                     null));
                });
        }
        protected override async void OnCreate(Bundle savedInstanceState)
        {
            try
            {

                base.OnCreate(savedInstanceState);
                // Create your application here
                SetContentView(Resource.Layout.InitiateAudit);
                txtPostalCode = FindViewById<EditText>(Resource.Id.txtPostalCode);
                txtCustomerName = FindViewById<EditText>(Resource.Id.txtCustomerName);
                txtCustomerNumber = FindViewById<EditText>(Resource.Id.txtCustomerNumber);
                txtCustomerAddress = FindViewById<EditText>(Resource.Id.txtCustomerAddress);
                errMsgCustomerNumber = FindViewById<TextView>(Resource.Id.errMsgCustomerNumber);
                Spinner ddlCustomerNumber = FindViewById<Spinner>(Resource.Id.ddlCustomerNumber);

                InitializeBurgerMenu(Resource.Id.DrawerLayout, Resource.Id.NavigationView, Resource.Id.ToolBar, null);

                FindViewById<Button>(Resource.Id.btnContinue).Click += OnContinueClick;

                FindViewById<TextView>(Resource.Id.lblCustomerListHeaderMsg).SetText(isFromTrip ? Resource.String.txt_done_trip_list : Resource.String.txt_customer_list);
                FindViewById<TextView>(Resource.Id.lblCustomerAuditHeaderMsg).SetText(isFromTrip ? Resource.String.txt_customer_list : Resource.String.txt_done_trip_list);

                // The reply is keyed by name: Instance holds saved values and IsFromTrip picks the
                // mode. In trip mode, Customers and CustomerId give the list and the preselected
                // customer.
                var response = await ((CustomerBlindAuditController)GetController()).GetInteractionData(null, (int)CustomerBlindAuditController.CustomerBlindAuditViews.Initiate);
                this.customerInfo = response["Instance"] as Dictionary<string, Object>;

                if (Convert.ToBoolean(response["IsFromTrip"]))
                {
                    isFromTrip = true;
                    this.customers = (List<Customer>)response["Customers"];
                    selectedCustomerId = Convert.ToInt32(response["CustomerId"]);
                }

                // In trip mode the spinner takes the place of the number box, and name, address
                // and postal code become read-only grey fields filled from the chosen customer.
                if (isFromTrip)
                {
                    ddlCustomerNumber.Visibility = ViewStates.Visible;
                    txtCustomerNumber.Visibility = ViewStates.Invisible;
                    if (customers != null && customers.Count > 0)
                    {
                        // Each row shows a customer's name1 in list order, so a spinner position
                        // is also an index into customers.
                        var adapter = new SpinAdapter(this, Resource.Layout.NoTextIndent, customers.Select(c => c.name1).ToList());


                        adapter.SetDropDownViewResource(Resource.Layout.NoTextIndent);
                        ddlCustomerNumber.Adapter = adapter;
                        ddlCustomerNumber.SetSelection(customers.FindIndex(i => i.id == selectedCustomerId));
                        ddlCustomerNumber.ItemSelected += GetSelectedCustomerInfo;
                        // The hidden number box holds the customer's name1, which OnContinueClick
                        // sends as CustomerNumber. If selectedCustomerId is not in the list,
                        // FindIndex returns -1 and this indexer throws, so the rest of setup is
                        // skipped and the error is only logged.
                        txtCustomerNumber.Text = customers[customers.FindIndex(i => i.id == selectedCustomerId)].name1;
                        txtCustomerName.Enabled = false;
                        txtCustomerAddress.Enabled = false;
                        txtPostalCode.Enabled = false;
                        txtCustomerName.SetBackgroundColor(Color.LightGray);
                        txtCustomerAddress.SetBackgroundColor(Color.LightGray);
                        txtPostalCode.SetBackgroundColor(Color.LightGray);
                    }
                    // A saved instance is restored with the number box set to CustomerName and the
                    // name box set to CustomerNumber, the same pairing GetSelectedCustomerInfo
                    // uses. The spinner then moves to the saved customer id.
                    if (customerInfo != null && customerInfo["CustomerId"] != null)
                    {
                        this.txtCustomerNumber.Text = customerInfo["CustomerName"] as string;
                        this.txtCustomerName.Text = customerInfo["CustomerNumber"] as string;
                        this.txtCustomerAddress.Text = customerInfo["CustomerAddress"] as string;
                        this.txtPostalCode.Text = customerInfo["PostalCode"] as string;
                        ddlCustomerNumber.SetSelection(customers.FindIndex(i => i.id == Convert.ToInt32(customerInfo["CustomerId"])));
                    }
                }
                else
                {
                    ddlCustomerNumber.Visibility = ViewStates.Invisible;
                    txtCustomerNumber.Visibility = ViewStates.Visible;
                    // Typing clears the error look that ProcessControllerResult puts on the number
                    // field after a business error.
                    txtCustomerNumber.TextChanged += delegate (object sender, Android.Text.TextChangedEventArgs eventArgs)
                    {
                        txtCustomerNumber.SetBackgroundResource(Resource.Drawable.EditText);
                        errMsgCustomerNumber.Visibility = ViewStates.Invisible;
                    };
                    // Refills the typed fields from a saved instance and takes its customer id, so
                    // Continue sends the same customer again.
                    if (customerInfo != null && customerInfo["CustomerNumber"] != null)
                    {
                        this.selectedCustomerId= Convert.ToInt32(customerInfo["CustomerId"]); ;
                        this.txtCustomerName.Text = customerInfo["CustomerName"] as string;
                        this.txtCustomerNumber.Text = customerInfo["CustomerNumber"] as string;
                        this.txtCustomerAddress.Text = customerInfo["CustomerAddress"] as string;
                        this.txtPostalCode.Text = customerInfo["PostalCode"] as string;
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure during setup, such as a missing key in the reply or a failed cast,
                // is only logged, and the screen stays as far as setup got.
                NGLog.Logger().Error(ex, "Exception");
            }
        }

        private async void OnContinueClick(object sender, EventArgs e)
        {

            // Always sent: the number box text, which is a typed number or name1 in trip mode, the
            // mode as "True" or "False", and the current customer id.
            Dictionary<string, string> dataDict = new Dictionary<string, string>()
            {
                {"CustomerNumber", txtCustomerNumber.Text},
                {"IsFromTrip", isFromTrip.ToString()},
                {"CustomerId", selectedCustomerId.ToString()},
            };
            // Only manual entry sends name, address and postal code; in trip mode those come from
            // the controller's customer record.
            if (!isFromTrip)
            {
                dataDict.Add("CustomerName", txtCustomerName.Text);
                dataDict.Add("CustomerAddress", txtCustomerAddress.Text);
                dataDict.Add("PostalCode", txtPostalCode.Text);
            }

            // Validation runs first and without awaiting. Any code other than NO_ERROR is shown
            // without submitting, and only input that passes is sent as the Submit event.
            var result = ((CustomerBlindAuditController)GetController()).ValidateUserInput((int)CustomerBlindAuditController.CustomerBlindAuditViews.Initiate, dataDict);

            if (result.Result != LNGControllerResult.ResultCode.NO_ERROR)
            {
                ProcessControllerResult(result);
                
            }
            else
            {
                ProcessControllerResult(await GetController().ProcessUserEvent((int)CustomerBlindAuditController.CustomerBlindAuditViews.Initiate,
                                                                                (int)CustomerBlindAuditController.CustomerBlindAuditUserEvents.Submit,
                                                                                dataDict));

            }
        }

        /// <summary>
        /// Handles a spinner pick: the row id serves as the index into customers, and that
        /// customer's name1 goes to the controller as SelectCustomer. A NO_ERROR reply carries the
        /// full Customer, which refills the fields and becomes the selected id; other replies leave
        /// everything unchanged.
        /// </summary>
        private async void GetSelectedCustomerInfo(object sender, Android.Widget.AdapterView.ItemSelectedEventArgs e)
        {
            if (customers != null && customers.Count > 0)
            {
                Dictionary<string, string> dataDict = new Dictionary<string, string>
                {
                    {"CustomerName", this.customers[Convert.ToInt32(e.Id)].name1 }
                };
                var result = await ((CustomerBlindAuditController)GetController()).ProcessUserEvent((int)CustomerBlindAuditController.CustomerBlindAuditViews.Initiate,
                                                                                (int)CustomerBlindAuditController.CustomerBlindAuditUserEvents.SelectCustomer, dataDict);
                if (result.Result == LNGControllerResult.ResultCode.NO_ERROR)
                {
                    Customer cust = (Customer)result.Data;
                    txtCustomerNumber.Text = cust.name1;
                    txtCustomerName.Text = cust.number;

                    // Joins five parts with two spaces between each. Trim only drops outer spaces,
                    // so an empty middle part leaves a wider gap: 12, Main St, Town, an empty
                    // district and Land give "12  Main St  Town    Land".
                    txtCustomerAddress.Text = string.Format("{0}  {1}  {2}  {3}  {4}", cust.house_number, cust.street1, cust.city, cust.district, cust.country).Trim();

                    txtPostalCode.Text = cust.postal_code;
                    selectedCustomerId = cust.id;
                }
            }
        }
       

        /// <summary>
        /// Replaces the base handling for this screen. BIZ_ERROR shows the message from Data under
        /// the number field, MOVE_FORWARD closes the screen, and every other code goes to the base
        /// handler.
        /// </summary>
        private void ProcessControllerResult(LNGControllerResult result)
        {
            if (result.Result == LNGControllerResult.ResultCode.BIZ_ERROR)
            {
                errMsgCustomerNumber.Text = result.Data as String;
                errMsgCustomerNumber.Visibility = ViewStates.Visible;
                txtCustomerNumber.SetBackgroundResource(Resource.Drawable.ErrorEditText);
            }
            else if(result.Result == LNGControllerResult.ResultCode.MOVE_FORWARD)
            {
                // On MOVE_FORWARD, Data must be a dictionary holding IsFromTrip and a
                // ProcessFlowConstants.actionResultCode under Data. The flag is passed on as a
                // string in the result bundle.
                var data = result.Data as Dictionary<string, Object>;
                LNGActivityResultBundle resultBundle = LNGActivityResultBundle.Create();
                resultBundle["IsFromTrip"] = Convert.ToBoolean(data["IsFromTrip"]).ToString();
                Finish((ProcessFlowConstants.actionResultCode)data["Data"], resultBundle);
            }
            else
            {
                base.ProcessControllerResult(result);
            }
        }
    }
}
