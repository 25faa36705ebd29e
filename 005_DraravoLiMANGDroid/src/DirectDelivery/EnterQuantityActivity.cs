using System;
using System.Threading.Tasks;
using Android.App;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Draravo.LiMA_NG.Common;
using Draravo.LiMA_NG.Controllers.DirectDelivery;

namespace Draravo.LiMA_NG.Droid.DirectDelivery
{
    [Activity(Label = "Quantity", Icon = ("@drawable/icon"),
          ScreenOrientation = ScreenOrientation.Portrait)]
    public class EnterQuantityActivity : LNGActivity
    {
        /// <summary>
        /// This screen as the direct delivery controller's view; it sends all its events from
        /// that view.
        /// </summary>
        private enum EventIdentifier
        {
            SELECT_QUANTITY = (int)Constants.DirectDeliveryViews.EnterQuantityView,
            NEXT = (int)Constants.DirectDeliveryViews.EnterQuantityView,
            BACK = (int)Constants.DirectDeliveryViews.EnterQuantityView
        }

        /// <summary>
        /// The events of this screen, as the controller's direct delivery events.
        /// </summary>
        private enum EventType
        {
            NEXT = (int)Constants.DirectDeliveryEvents.Ok,
            BACK = (int)Constants.DirectDeliveryEvents.BackButtonPressed
        }

        // Data objects.
        EditText etSupplyQuantity;
        EditText etReturnQuantity;

        // Code to trigger process flow step back on Android back key.
        public override async void OnBackPressed()
        {
            NGLog.Logger().Information("NAVIGATION BACK");
            // Back is routed through the controller rather than the default Android handling, so
            // the process flow decides which stage comes next.
            ProcessControllerResult(await GetController().ProcessUserEvent((int)EventIdentifier.BACK, (int)EventType.BACK));
        }

        /// <summary>
        /// Define the user interface identifier for this derived controller type.
        /// Each derived controller must have a unique identifier, and the identifier 
        /// must match the controller assigned to the process stage in the corresponding 
        /// process flow .NET library.
        /// </summary>
        public override int UserEventViewID { get { return (int)EventIdentifier.SELECT_QUANTITY; } }

        // This code initializes the user interface and event management interface.
        protected override void OnCreate(Bundle bundle)
        {
            // Any failure while building the screen is caught so the user gets a popup and the
            // activity finishes with a FAIL result instead of leaving a half-built screen.
            try
            {
                base.OnCreate(bundle);
                // Set our content layout.
                SetContentView(Resource.Layout.EnterQuantity);

                // Cast the controller generics to our derived controller.
                var controller = GetController().GetContext(UserEventViewID)
                                    as EnterQuantityContext;

                // Setup the function buttons.
                Button btnNext = FindViewById<Button>(Resource.Id.btn_next);
                // The font is loaded from the app assets; the file name must match an asset
                // bundled with the app.
                btnNext.Typeface = Typeface.CreateFromAsset(Application.Context.Assets, "fonts/ARIALBD.TTF");
                btnNext.Click += async (object s, EventArgs e) =>
                {
                    // Both raw field texts are logged before parsing, so the log shows exactly
                    // what was typed even when parsing turns it into 0.
                    NGLog.Logger().Information("NAVIGATION FORWARD -> User input Supply=[" + etSupplyQuantity.Text + "] Return=[" + etReturnQuantity.Text + "]");
                    object data = PackUserInput();
                    // Validation runs on the same packed data that is then passed to the NEXT
                    // event, so what gets checked and what gets processed cannot differ.
                    LNGControllerResult result = GetController().ValidateUserInput((int)EventIdentifier.SELECT_QUANTITY, data);

                    // Continue if valid.
                    if (result.Result == LNGControllerResult.ResultCode.OK)
                    {
                        // Only a result of OK moves the flow forward; any other result is handed
                        // to ProcessControllerResult so the user stays on this screen.
                        ProcessControllerResult(await GetController().ProcessUserEvent((int)EventIdentifier.NEXT, (int)EventType.NEXT, data));
                    }
                    else
                    {
                        // Return to try again.
                        ProcessControllerResult(result);
                    }
                };
                // This is called after the button wiring and before the field lookups, using the
                // drawer, list and content frame ids from the EnterQuantity layout.
                InitializeBurgerMenu(Resource.Id.drawerLayout, Resource.Id.listView, Resource.Id.content_frame);

                // Initialize things used in multiple paths of program
                TextView tvSupplyQuantity = FindViewById<TextView>(Resource.Id.tv_quanSupply);
                // The EditTexts are kept in fields because the Next handler and PackUserInput read
                // them after OnCreate has returned.
                etSupplyQuantity = FindViewById<EditText>(Resource.Id.et_quanSupply);
                TextView tvReturnQuantity = FindViewById<TextView>(Resource.Id.tv_quanReturn);
                etReturnQuantity = FindViewById<EditText>(Resource.Id.et_quanReturn);

                // Ask user for supply quantity?
                if (!controller.AskSupplyQuantity)
                {
                    tvSupplyQuantity.Visibility = ViewStates.Gone;
                    etSupplyQuantity.Visibility = ViewStates.Gone;
                    // With supply hidden, focus moves to return. If both are hidden, the later
                    // block moves focus back to the hidden supply field.
                    etReturnQuantity.RequestFocus();
                }

                // Ask user for return quantity?
                if (!controller.AskReturnQuantity)
                {
                    tvReturnQuantity.Visibility = ViewStates.Gone;
                    etReturnQuantity.Visibility = ViewStates.Gone;
                    // This runs after the supply check, so when both fields are shown, supply
                    // keeps focus from the layout.
                    etSupplyQuantity.RequestFocus();
                }

                // Set default quantities from data model.
                if (controller.SupplyQuantity > 0.0)
                {
                    // A quantity of 0 or less leaves the field empty rather than prefilling "0".
                    // When the field is read back, an empty field also parses to 0.
                    etSupplyQuantity.Text = controller.SupplyQuantity.ToString();
                }
                if (controller.ReturnQuantity > 0.0)
                {
                    etReturnQuantity.Text = controller.ReturnQuantity.ToString();
                }

            }
            catch (Exception exception)
            {
                // Inform user the hard way.
                ShowPopupOk("Exception '" + exception.GetType().ToString() + "' while initializing EnterQuantity activity - " +
                    exception.Message,
                    (object s, EventArgs e) =>
                    {
                        // Finish is called only when the user dismisses the popup, so the error
                        // stays on screen until it has been acknowledged.
                        Finish(ProcessFlowConstants.actionResultCode.FAIL, null);
                    });

                // Log exception.
                NGLog.Logger().Error(exception, "Exception while initializing EnterQuantity activity");
            }
        }

        #region Burger Menu

        /// <summary>
        /// Only the About item is handled here; returning false lets the caller deal with every
        /// other burger menu item.
        /// </summary>
        protected async override Task<bool> HandleBurgerMenuItemSelection(int itemID)
        {
            // Burger - information.
            if (itemID == Resource.Id.burger_about)
            {
                ShowAboutBox();
                return await Task.Run(() => true);
            }

            // Not handled.
            return await Task.Run(() => false);
        }

        #endregion

        /// <summary>
        /// This method creates the object to contain the data to pass to the view controller as
        /// user input. 
        /// </summary>
        object PackUserInput()
        {
            // Data objects.
            int supplyQuantity;
            // Whole numbers only: text such as "2.5", an empty field, or a value beyond the int
            // range all become 0, and validation sees only that 0.
            int returnQuantity;

            // Evaluating if value is not null string, evaluating the values is integer
            if (!int.TryParse(etSupplyQuantity.Text, out supplyQuantity))
            {
                // Rough validation not integer value or NaN
                supplyQuantity = 0;
            }
            //Evaluating if value is not integer
            if (!int.TryParse(etReturnQuantity.Text, out returnQuantity))
            {
                // Rough validation when value is not integer or NaN
                returnQuantity = 0;
            }

            // Return a data container.
            return new EnterQuantityResultContainer { SupplyQuantity = supplyQuantity, ReturnQuantity = returnQuantity };
        }
    }
}
