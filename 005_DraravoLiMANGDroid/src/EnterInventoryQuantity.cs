/*
 * Screen for entering an inventory quantity. It prefills the field from controller data, validates
 * on submit and sends the text to the controller; back sends Cancel without asking. Validation
 * messages come from the controller, and the next edit that leaves text in the field clears them.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Text;
using Android.Views;
using Android.Widget;
using Draravo.LiMA_NG.Common;
using Serilog;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Draravo.LiMA_NG.Droid
{
    [Activity(Label = "EnterInventoryQuantity", ScreenOrientation = ScreenOrientation.Portrait)]
    public class EnterInventoryQuantity : LNGActivity
    {
        private EditText txtQuantity;
        private TextView errMsgEnterQuantity;

        public override async void OnBackPressed()
        {
            try
            {
                // Back cancels with no confirmation, and the result goes to the inherited
                // ProcessControllerResult.
                LNGControllerResult result = await GetController().ProcessUserEvent((int)EventGroup.EnterInventoryQuantity, (int)EventGroup.EnterInventoryQuantityEvents.Cancel, null);
                ProcessControllerResult(result);
            }
            catch (Exception ex)
            {
                NGLog.Logger().Error(ex, "Exception");
            }
        }

        protected override async void OnCreate(Bundle savedInstanceState)
        {
            try
            {
                base.OnCreate(savedInstanceState);
                SetContentView(Resource.Layout.EnterInventoryQuantity);

                InitializeBurgerMenu(Resource.Id.SideMenu, Resource.Id.DrawerLayout, Resource.Id.toolbar, null);

                Button btnSubmit = FindViewById<Button>(Resource.Id.btnSubmit);
                btnSubmit.Click += OnSubmitClick;

                FindViewById<TextView>(Resource.Id.txtPleaseEnterQuantity).SetText(Resource.String.LABEL_ENTER_QUANTITY);

                errMsgEnterQuantity = FindViewById<TextView>(Resource.Id.errMsgEnterQuantity);
                txtQuantity = FindViewById<EditText>(Resource.Id.txtStackQuantity);

                // The callback returns false from OnCreateActionMode, so no text-selection action
                // mode (cut, copy, paste) opens on this field.
                txtQuantity.CustomSelectionActionModeCallback = new TextEditorCallBack();
                txtQuantity.TextChanged += OnQuantityTextChanged;

                var data = await (Task<Dictionary<string, object>>)GetController().GetInteractionData(null, (int)EventGroup.EnterInventoryQuantity, 0);

                // A value that is not a string becomes null through the as cast; a missing key
                // throws and is logged below.
                txtQuantity.Text = data["Quantity"] as String;
            }
            catch (Exception ex)
            {
                NGLog.Logger().Error(ex, "Exception");
            }
        }

        async void OnSubmitClick(object sender, EventArgs e)
        {
            var val = GetController().ValidateUserInput((int)EventGroup.EnterInventoryQuantity, txtQuantity.Text);
            if (val.Result == LNGControllerResult.ResultCode.Failed)
            {
                errMsgEnterQuantity.Visibility = ViewStates.Visible;
                // The error text comes from the validation result's Data, so the controller
                // decides the wording.
                errMsgEnterQuantity.Text = val.Data as string;
                txtQuantity.SetBackgroundResource(Resource.Drawable.LightPinkBackgroundWithBorder);
                txtQuantity.Focusable = true;
            }
            else if (val.Result == LNGControllerResult.ResultCode.Success)
            {
                var result = await GetController().ProcessUserEvent((int)EventGroup.EnterInventoryQuantity, (int)EventGroup.EnterInventoryQuantityEvents.Submit, new Dictionary<string, string>() { { "Quantity", txtQuantity.Text } });
                ProcessControllerResult(result);
            }
        }

        void OnQuantityTextChanged(object sender, TextChangedEventArgs e)
        {
            // Emptying the field leaves the error shown; only non-empty text resets it.
            if (!string.IsNullOrEmpty(txtQuantity.Text))
            {
                txtQuantity.SetBackgroundResource(Resource.Drawable.EditText);
                errMsgEnterQuantity.Visibility = ViewStates.Invisible;
                errMsgEnterQuantity.Text = string.Empty;
            }
        }
    }
}
