/*
 * Shows a customer preview screen for a single delivery. On creation it asks the single-delivery
 * controller for preview data, fills an expandable list with the returned deliveries and opens the
 * first group. The Continue button and the Back key both send the ProcessCustomerPreview
 * interaction to the controller, with arguments 0 and 1 respectively, and pass its result to
 * ProcessControllerResult. The list adapter's info-action event finishes the activity, and
 * GetCustomerInstruction fetches instructions for one delivery by blocking on the controller. Each
 * handler logs its exceptions instead of rethrowing them.
 */
using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using Draravo.LiMA_NG.Business;
using Draravo.LiMA_NG.Common;
using Draravo.LiMA_NG.Model;
using System;
using System.Collections.Generic;

namespace Draravo.LiMA_NG.Droid
{
    [Activity(Label = "DeliveryCustomerPreview", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    public class DeliveryCustomerPreview : LNGActivity
    {
        Button btnContinue;
        ExpandableListView listView;

        /// <summary>
        /// Base OnBackPressed is not called, so the controller's result alone decides where Back
        /// leads. Being async void, this method has no task to carry exceptions, so they are caught
        /// here.
        /// </summary>
        public async override void OnBackPressed()
        {
            try
            {
                ProcessControllerResult(await GetController().ProcessUserEvent((int)SingleDeliveryController.Interaction.ProcessCustomerPreview, 1));
            }
            catch (Exception ex)
            {
                NGLog.Logger().Error(ex, "Exception");
            }

        }

        public override void OnWindowFocusChanged(bool hasFocus)
        {
            try
            {
                base.OnWindowFocusChanged(hasFocus);
                // The list's Right and Width are only measured after layout, so this runs on focus
                // rather than in OnCreate. For example, Right 1080 and Width 1080 place the
                // indicator from 980 to 1080.
                listView.SetIndicatorBoundsRelative(listView.Right - 100, listView.Width);
            }
            catch (Exception ex)
            {
                NGLog.Logger().Error(ex, "Exception");
            }
        }

        protected async override void OnCreate(Bundle savedInstanceState)
        {
            ProgressDialog progress = null;
            try
            {
                base.OnCreate(savedInstanceState);

                // RequestWindowFeature must run before SetContentView, or Android throws when
                // content has already been added.
                this.RequestWindowFeature(WindowFeatures.NoTitle);
                SetContentView(Resource.Layout.SingleDeliveryCustomerPreview);

                InitializeBurgerMenu(Resource.Id.navigationview_top_left, Resource.Id.relativelayout_main_headerbar, Resource.Id.ns_indicator_txtbtnSignOut, null);

                //--Init controls
                listView = FindViewById<ExpandableListView>(Resource.Id.listOperations);
                // Hiding the second-step heading and text makes the step indicator show a single
                // step.
                FindViewById<LinearLayout>(Resource.Id.ns_indicator_2step_heading_linear_layout_step_2).Visibility = ViewStates.Gone;
                FindViewById<TextView>(Resource.Id.stepsIndicator_secondStep_heading_txt).Visibility = ViewStates.Gone;
                FindViewById<TextView>(Resource.Id.stepsIndicator_currentStep_heading_txt).Text = Resources.GetString(Resource.String.EditInfoStepHeader);
                btnContinue = FindViewById<Button>(Resource.Id.btnContinue);
                btnContinue.Typeface = Android.Graphics.Typeface.CreateFromAsset(Application.Context.Assets, "fonts/ARIALBD.TTF");
                btnContinue.Text = Resources.GetString(Resource.String.buttonContinue);

                btnContinue.Click += async (s, e) =>
                    {
                        try
                        {
                            // With an Impress backend and no pallet info, the user must first
                            // acknowledge a popup. The same interaction with argument 0 is then
                            // sent from the popup's OK callback, so Continue still proceeds after
                            // the message.
                            if (ConfigurationManager.Instance.ConfiguredBackendType.IsImpress && !SingleDeliveryInfo.Instance.DeliveryHasPalletInfo)
                            {
                                this.ShowPopupOk(Resource.String.MessageNoPalletsForLoad, async (a, b) =>
                                {
                                    try
                                    {
                                        ProcessControllerResult(await GetController().ProcessUserEvent((int)SingleDeliveryController.Interaction.ProcessCustomerPreview, 0));
                                    }
                                    catch (Exception ex)
                                    {
                                        NGLog.Logger().Error(ex, "Exception");
                                    }
                                });
                            }
                            else
                            {
                                ProcessControllerResult(await GetController().ProcessUserEvent((int)SingleDeliveryController.Interaction.ProcessCustomerPreview, 0));
                            }
                        }
                        catch (Exception ex)
                        {
                            NGLog.Logger().Error(ex, "Exception");
                        }
                    };


                //Get Data
                ShowProgressBar(ref progress, LNGResourceManager.Instance.GetString("TripWaitMessage"));
                // The result must hold the keys "Delivery", "IsProcessing" and "IsSingleDelivery".
                // A missing key throws into the catch, which still hides the progress dialog that
                // was passed by ref.
                Dictionary<string, object> dicGetDeliveriesResult = await GetController().GetInteractionData(null, (int)SingleDeliveryController.ControllerInteraction.LoadCustomerPreview, 0);

                //--Set List adapter
                DeliveryPreviewListAdapter objDeliveryListAdapter = new DeliveryPreviewListAdapter(this, dicGetDeliveriesResult["Delivery"] as List<Delivery>, true);
                listView.SetAdapter(objDeliveryListAdapter);
                // Group 0 is opened on arrival, which assumes the adapter has at least one group;
                // an empty delivery list makes this call throw into the catch, which closes the
                // progress dialog.
                listView.ExpandGroup(0);
                // The handler is attached after the adapter is set. It finishes this activity with
                // result code 8200 and no data.
                objDeliveryListAdapter.infoActionSettings += (s, e) =>
                {
                    this.Finish((ProcessFlowConstants.actionResultCode)8200, null);
                };

                //--In cases, where user clicks back button from delivery or movement screen, if there are multiple checked out deliveries, hide the continue button.
                if (Convert.ToBoolean(dicGetDeliveriesResult["IsProcessing"]) || !Convert.ToBoolean(dicGetDeliveriesResult["IsSingleDelivery"]))
                {
                    // Invisible, unlike Gone, keeps the button's space in the layout.
                    btnContinue.Visibility = ViewStates.Invisible;
                }
                HideProgressBar(progress);
            }
            catch (Exception ex)
            {
                NGLog.Logger().Error(ex, "Exception");
                HideProgressBar(progress);
            }
        }

        public Dictionary<string, string> GetCustomerInstruction(Delivery objDelivery)
        {
            try
            {
                // Result blocks until the controller task completes, which gives callers a plain
                // dictionary. A failed task surfaces as an AggregateException caught below.
                var Data = GetController().ProcessUserEvent((int)SingleDeliveryController.Interaction.ProcessCustomerPreview, 25, objDelivery).Result;
                // Any code other than Ok returns an empty dictionary, as does an exception. On Ok,
                // the as cast yields null if Data is not a string dictionary.
                if (Data.Result == LNGControllerResult.ResultCode.Ok)
                {
                    return Data.Data as Dictionary<string, string>;
                }
                else
                {
                    return new Dictionary<string, string>();
                }
            }
            catch (Exception ex)
            {
                NGLog.Logger().Error(ex, "Exception");
                return new Dictionary<string, string>();
            }
        }
    }
}
