/*
 * A portrait screen for editing one quantity through the plant inventory controller. On create it
 * wires the submit button, then awaits the controller's stored quantity and puts it in the field.
 * Submit sends the raw text as UISubmit. A failure shows the controller's message and a red
 * border, and a success closes the screen with the result code that the controller returned in
 * Data. The back button closes the screen with the BackButton code.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Draravo.LiMA_NG.Common;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Draravo.LiMA_NG.Droid
{
    [Activity(Label = "PlantInventoryEnterQuantityActivity", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    public class PlantInventoryEnterQuantityActivity : LNGActivity
    {
        private EditText txtQuantity;
        private TextView errMsgEnterQuantity;
        private ILNGController controller;

        /// <summary>
        /// OnCreate is async void: the prefill is awaited after the handlers are wired, and any
        /// exception, including one from the prefill, is logged.
        /// </summary>
        protected override async void OnCreate(Bundle savedInstanceState)
        {
            try
            {
                base.OnCreate(savedInstanceState);
                SetContentView(Resource.Layout.pi_enter_quantity);
                controller = LNGControllerFactory.Instance.GetController(LNGControllerFactory.Controllers.PlantInventory);

                txtQuantity = this.FindViewById<EditText>(Resource.Id.editQuantity);
                errMsgEnterQuantity = this.FindViewById<TextView>(Resource.Id.errMsgEnterQuantity);
                Button submit = this.FindViewById<Button>(Resource.Id.submitqty);

                this.InitializeBurgerMenu(Resource.Id.nextbtn, Resource.Id.backButton, Resource.Id.searchMaterialIcon);

                txtQuantity.TextChanged += TxtQuantity_TextChanged;
                txtQuantity.CustomSelectionActionModeCallback = new TextEditorCallBack();

                submit.Click += async (object sender, EventArgs e) =>
                {
                    // The quantity is sent as the untrimmed string. Any checking is left to the
                    // controller.
                    LNGControllerResult result = await controller.ProcessUserEvent((int)ProcessFlowConstants.InteractionName.EnterQuantity, (int)ProcessFlowConstants.ActionName.UISubmit,
                            txtQuantity.Text);

                    this.ProcessResult(result);
                };

                // GetInteractionData returns a value that is cast to a dictionary task. A missing
                // Quantity key throws and is logged by the catch.
                Dictionary<string, object> data = await (Task<Dictionary<string, object>>)controller.GetInteractionData(null, (int)ProcessFlowConstants.InteractionName.EnterQuantity, (int)ProcessFlowConstants.ActionName.GetQuantity);
                txtQuantity.Text = Convert.ToString(data[DataKeys.Quantity]);
            }
            catch (Exception ex)
            {
                NGLog.Logger("OnCreate").Error(ex, "Exception");
            }
        }

        private void ProcessResult(LNGControllerResult result)
        {
            if (result.Result == LNGControllerResult.ResultCode.Failed)
            {
                errMsgEnterQuantity.Visibility = ViewStates.Visible;
                errMsgEnterQuantity.Text = Convert.ToString(result.Data);
                txtQuantity.SetBackgroundResource(Resource.Drawable.roundTransparentBorderInvalid);
                // On failure the field stays editable, and the error remains until the user enters
                // non-empty text.
                txtQuantity.Focusable = true;
            }
            else if (result.Result == LNGControllerResult.ResultCode.Successful)
            {
                errMsgEnterQuantity.Visibility = ViewStates.Invisible;
                errMsgEnterQuantity.Text = string.Empty;
                txtQuantity.SetBackgroundResource(Resource.Drawable.roundTransparentBorder);

                // A successful result must carry an actionResultCode in Data, because this cast
                // throws for any other type.
                this.Finish((ProcessFlowConstants.actionResultCode)result.Data);
            }
        }

        private void TxtQuantity_TextChanged(object sender, Android.Text.TextChangedEventArgs e)
        {
            // An empty field leaves any shown error in place. Only non-empty text clears it.
            if (!string.IsNullOrEmpty(txtQuantity.Text))
            {
                txtQuantity.SetBackgroundResource(Resource.Drawable.roundTransparentBorder);
                errMsgEnterQuantity.Visibility = ViewStates.Invisible;
                errMsgEnterQuantity.Text = string.Empty;
            }
        }

        /// <summary>
        /// Called when [back pressed].
        /// </summary>
        public override void OnBackPressed()
        {
            try
            {
                this.Finish(ProcessFlowConstants.actionResultCode.BackButton);
            }
            catch (Exception ex)
            {
                NGLog.Logger("OnBackPressed").Error(ex, "Exception");
            }
        }
    }
}
