/*
 * Runs the last step of a single delivery: it shows the supply and return items as two collapsible
 * sticky-header lists, takes the receiver's name and a signature, and submits them. OnCreateView
 * wires the views, then LoadListItems fetches the lists from the host SingleDeliveryProcessing
 * activity, which also handles every later submit, print and finalise call. The name, signature
 * points, bitmap and HasDriverSigned flag are kept in signModel; OnHiddenChanged writes them when
 * the fragment hides and reads them back when it shows. After submit, ProcessResult turns each
 * controller result into a popup or a further call, and each popup answer feeds its result back
 * into ProcessResult until a finalise call ends the chain.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.App;
using Android.Text;
using Android.Views;
using Android.Widget;
using Java.Lang;
using Draravo.LiMA_NG.Business;
using Draravo.LiMA_NG.Common;
using Draravo.LiMA_NG.Model;
using StickyListHeaders;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Controls;
using Exception = System.Exception;

namespace Draravo.LiMA_NG.Droid
{
    public class DeliveryFinalise : LNGFragment
    {
        int deliveryId;
        /// <summary>
        /// Report kind passed to parent.PrintReport. ProcessResult sets 0 after a PrintDelivery
        /// result and 1 after a ConfirmADRPrint result, and ConfirmPrintADRReport sets 1; any other
        /// owner leaves the last value in place.
        /// </summary>
        int PrintType;
        string isUpsert;
        string deliveryNo;
        EditText txtReceiverName;
        SignaturePadView signLayout;
        ScrollView finalScrlView;
        /// <summary>
        /// Host activity, set at the start of LoadListItems; every controller call in this class
        /// goes through it.
        /// </summary>
        SingleDeliveryProcessing parent;
        FinaliseStickyListAdapter supplyStickyAdapter;
        FinaliseStickyListAdapter returnStickyAdapter;
        ExpandableStickyListHeadersListView spplyListView;
        ExpandableStickyListHeadersListView returnListView;
        List<SingleDeliveryModel> lstDeliveryProcessingData;
        CheckBox cbCustNotAvailable;
        string isCustNotAvailableCheckBoxReq;
        /// <summary>
        /// Delivery number from the previous LoadListItems run. Empty means no load has happened
        /// yet, and a different number makes LoadListItems drop the saved name and signature.
        /// </summary>
        string deliRefPrev = string.Empty;
        /// <summary>
        /// Builds the fragment with the given bundle as its Arguments.
        /// </summary>
        public static DeliveryFinalise NewInstance(Bundle bundle)
        {
            var fragment = new DeliveryFinalise { Arguments = bundle };
            return fragment;
        }
        /// <summary>
        /// Inflates the layout and wires every view. An exception anywhere is logged, and the view
        /// is still returned, possibly null or only partly wired.
        /// </summary>
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = null;
            try
            {
                view = inflater.Inflate(Resource.Layout.DeliveryFinalise, container, false);

                spplyListView = view.FindViewById<ExpandableStickyListHeadersListView>(Resource.Id.finalise_spply_list_main);
                spplyListView.NestedScrollingEnabled = true;
                spplyListView.HeaderClick += OnSupplyStickyListClick;

                returnListView = view.FindViewById<ExpandableStickyListHeadersListView>(Resource.Id.finalise_return_list_main);
                returnListView.NestedScrollingEnabled = true;
                returnListView.HeaderClick += OnReturnStickyListClick;

                txtReceiverName = view.FindViewById<EditText>(Resource.Id.finalise_tvReceiverName);
                // The name and signature start from signModel, so a recreated view shows what was
                // saved before.
                txtReceiverName.Text = signModel.ReceiverName[0];
                txtReceiverName.InputType = InputTypes.TextFlagNoSuggestions;
                txtReceiverName.Visibility = ViewStates.Visible;


                cbCustNotAvailable = view.FindViewById<CheckBox>(Resource.Id.finalise_customer_noAvail_cb);
                cbCustNotAvailable.CheckedChange += CbCustNotAvailable_CheckedChange;

                signLayout = view.FindViewById<SignaturePadView>(Resource.Id.finalise_signature);
                signLayout.StrokeWidth = 3;
                signLayout.LoadPoints(signModel.Sign[0]);
                signLayout.CaptionText = string.Empty;
                signLayout.SignatureLine.Visibility = ViewStates.Gone;
                signLayout.SignaturePromptText = string.Empty;
                signLayout.Visibility = ViewStates.Visible;


                Button btnSubmit = view.FindViewById<Button>(Resource.Id.finalise_btnSubmit);
                btnSubmit.SetTypeface(Typeface.CreateFromAsset(Android.App.Application.Context.Assets, "fonts/ARIALBD.TTF"), TypefaceStyle.Bold);
                btnSubmit.Click += (s, ev) => SafeOnClick(OnSubmitClick, s, ev, Resources.GetString(Resource.String.FinalSubmission));
                finalScrlView = view.FindViewById<ScrollView>(Resource.Id.finalise_Scroll);
                // LoadListItems runs synchronously up to its first await, so parent is set before
                // the next two calls, while the lists and the saved-state restore finish later.
                LoadListItems();
                // EnableSignaturePad must run before UpdateControls, because UpdateControls reads
                // signLayout.Enabled to decide whether the checkbox shows.
                EnableSignaturePad();
                UpdateControls();
            }
            catch (Exception ex)
            {
                NGLog.Logger("OnCreateView").Error(ex);
            }
            return view;
        }
        /// <summary>
        /// Shows the customer-not-available checkbox only when the CustomerSig setting allows it
        /// and the signature pad is enabled, then restores its checked state.
        /// </summary>
        private void UpdateControls()
        {
            // Joins to the key "LiMATrip\CustomerSig". A missing setting reads as "No", which
            // hides the checkbox.
            isCustNotAvailableCheckBoxReq = ConfigurationManager.Instance.GetKeyAsStringOrDefault(string.Join("\\", new string[] { "LiMATrip", "CustomerSig" }), "No");
            switch (isCustNotAvailableCheckBoxReq){
                case "Yes":
                case "Yes w name":
                    if (signLayout.Enabled)
                    {
                        cbCustNotAvailable.Visibility = ViewStates.Visible;
                    } else
                    {
                        cbCustNotAvailable.Visibility = ViewStates.Gone;
                    }
                    break;

                default:
                    cbCustNotAvailable.Visibility = ViewStates.Gone;
                    break;
                
            }
            // Changing Checked here raises CheckedChange, so the handler may rewrite or clear the
            // receiver name; if the value does not change, no event fires.
            cbCustNotAvailable.Checked = signModel.HasDriverSigned;
        }
        /// <summary>
        /// Checking the box marks the driver as having signed. In the "Yes w name" mode it also
        /// fills the name with the current user's full name; in "Yes" mode the typed name is kept.
        /// </summary>
        private void CbCustNotAvailable_CheckedChange(object sender, CompoundButton.CheckedChangeEventArgs e)
        {
            if (e.IsChecked)
            {
                if(isCustNotAvailableCheckBoxReq.Equals("Yes w name"))
                {
                    txtReceiverName.Text = ConfigurationManager.Instance.CurrentUser.FullUserName;
                }
                signModel.HasDriverSigned = true;
            } else
            {
                // Unchecking always clears the name, even one the user typed before checking the
                // box.
                txtReceiverName.Text = string.Empty;
                signModel.HasDriverSigned = false;
            }
        }
        /// <summary>
        /// Saves the form into signModel when the fragment is hidden and reloads it when shown, so
        /// switching between the activity's fragments keeps the entered data.
        /// </summary>
        public override void OnHiddenChanged(bool hidden)
        {
            try
            {
                base.OnHiddenChanged(hidden);
                // signLayout is null until OnCreateView has wired it, so a visibility change
                // before that does nothing.
                if (signLayout != null)
                {
                    if (hidden)
                    {
                        signModel.ReceiverName[0] = txtReceiverName.Text;
                        signModel.Sign[0] = signLayout.Points;
                        signModel.Bitmap[0] = signLayout.GetImage(Android.Graphics.Color.Black, Android.Graphics.Color.White, true);
                        // A hidden checkbox counts as unchecked, whether the setting or a disabled
                        // pad hid it.
                        signModel.HasDriverSigned = ((cbCustNotAvailable.Visibility == ViewStates.Visible) ? cbCustNotAvailable.Checked : false);
                        if (signModel.Bitmap[0] != null)
                        {
                            // Replaces the full-size capture with a 305 by 246 copy; a null
                            // capture stays null.
                            var scaled = Bitmap.CreateScaledBitmap(signModel.Bitmap[0], 305, 246, true);
                            signModel.Bitmap[0] = scaled;
                        }
                        
                    }
                    else {
                        txtReceiverName.Text = signModel.ReceiverName[0];
                        signLayout.LoadPoints(signModel.Sign[0]);
                        // Runs after the name is restored, so a change in Checked can overwrite
                        // that name through CbCustNotAvailable_CheckedChange.
                        cbCustNotAvailable.Checked = signModel.HasDriverSigned;
                    }
                }
            }
            catch (Exception ex)
            {
                NGLog.Logger("OnHiddenChanged").Error(ex);
            }
		}
		/// <summary>
		/// Asks whether to print the ADR report. Yes prints with PrintType 1 and sends the result
		/// back through ProcessResult; no finalises the submit straight away.
		/// </summary>
		private void ConfirmPrintADRReport(string message)
		{
			AlertDialog dialog = null;
			dialog = ShowPopupYesNo(message, async (s, e) =>
            {
					DismissDialog(dialog);
		  			PrintType = 1;
		  			LNGControllerResult result = await parent.PrintReport(deliveryId, PrintType);
		  			await ProcessResult(result);

			    }, async (s, e) =>
				{
					await parent.OnFinalizeSubmit(deliveryId);
				});
		}
		/// <summary>
		/// Posted through the view rather than called directly, so the scroll to the bottom runs
		/// later on the UI thread, after the expanded list is laid out.
		/// </summary>
		void SetFullScroll()
		{
			finalScrlView.FullScroll(FocusSearchDirection.Down);
		}
		/// <summary>
		/// When the SingleDeliveryDownloads CaptureSignature setting is not "Yes", locks both the
		/// pad and the name box and shows a finished-signature image inside the pad.
		/// </summary>
		void EnableSignaturePad()
		{
			if (!ConfigurationManager.Instance.checkByKeyInSection("SingleDeliveryDownloads", "CaptureSignature", "Yes"))
			{
				if (signLayout == null)
					return;

				// A disabled pad also makes UpdateControls hide the customer-not-available
				// checkbox.
				signLayout.Enabled = txtReceiverName.Enabled = false;
				signLayout.BackgroundImageView.SetPadding(9, 9, 9, 9);
				signLayout.BackgroundImageView.SetScaleType(ImageView.ScaleType.CenterInside);
				signLayout.BackgroundImageView.SetImageResource(Resource.Drawable.signatureFinish);
                txtReceiverName.SetBackgroundColor(CommonBase.ColorCodes.ReceiverTextBackground);
            }
		}
    /// <summary>
    /// The two lists act as an accordion on their header 0 section: expanding supply first
    /// collapses return if it is open, and tapping an open supply header collapses it.
    /// </summary>
    void OnSupplyStickyListClick(object sender, StickyListHeaders.StickyListHeadersListView.HeaderClickEventArgs evArgs)
		{
			returnStickyAdapter.UpdateToggleForExpandableListView(false);
			if (spplyListView.IsHeaderCollapsed(0))
			{
                if (!returnListView.IsHeaderCollapsed(0))
                {
                    returnListView.Collapse(0);
                }
				spplyListView.Expand(0);
				// With transcript mode disabled, the list does not jump to its own bottom, and the
				// outer scroll view sets the position instead.
				spplyListView.SetTranscriptMode((int)TranscriptMode.Disabled);
				finalScrlView.Post(new Java.Lang.Runnable(SetFullScroll));
				supplyStickyAdapter.UpdateToggleForExpandableListView(true);
			}
			else
			{
				spplyListView.Collapse(0);
				supplyStickyAdapter.UpdateToggleForExpandableListView(false);
			}
		}
		/// <summary>
		/// Same as OnSupplyStickyListClick with the two lists swapped.
		/// </summary>
		void OnReturnStickyListClick(object sender, StickyListHeaders.StickyListHeadersListView.HeaderClickEventArgs evArgs)
		{
			supplyStickyAdapter.UpdateToggleForExpandableListView(false);
			if (returnListView.IsHeaderCollapsed(0))
			{
                if (!spplyListView.IsHeaderCollapsed(0))
                {
                    spplyListView.Collapse(0);
                }
                returnListView.Expand(0);
				returnListView.SetTranscriptMode((int)TranscriptMode.Disabled);
				finalScrlView.Post(new Java.Lang.Runnable(SetFullScroll));
				returnStickyAdapter.UpdateToggleForExpandableListView(true);
			}
			else
			{
				returnListView.Collapse(0);
				returnStickyAdapter.UpdateToggleForExpandableListView(false);
			}
		}
		/// <summary>
		/// Calls OnHiddenChanged(true) first to copy the form into signModel, so
		/// signModel.Bitmap[0] holds the scaled image, then sends everything to the host in one
		/// keyed dictionary.
		/// </summary>
		async System.Threading.Tasks.Task OnSubmitClick(object sender, System.EventArgs e)
		{

            OnHiddenChanged(true);
			// HasDriverSigned is sent as 1 or 0, read from the checkbox even when it is hidden,
			// and Bitmap is a fresh unscaled capture sent next to the scaled signModelBitmap.
			Dictionary<string, object> sParams = new Dictionary<string, object>
			{
				{ "signLayoutEnabled", signLayout.Enabled },
				{ "signLayoutIsBlank", signLayout.IsBlank },
				{ "IsUpsert", isUpsert },
                { "ReceiverName", txtReceiverName.Text },
				{"signModelBitmap", signModel.Bitmap[0] },
				{"Bitmap", signLayout.GetImage(Android.Graphics.Color.Black, Android.Graphics.Color.White, false)},
				{"logoBitmap", BitmapFactory.DecodeResource(Resources, Resource.Drawable.Lima_logo_437x259) },
				{ "Delivery", SingleDeliveryProcessing.deliveryModel },
				{"DeliveryId", deliveryId },
                {"Sign", signLayout.Points },
                { "HasDriverSigned", cbCustNotAvailable.Checked ? 1 : 0},
			};
			LNGControllerResult result = await parent.OnSubmitDeliveryProcessing(sParams);
			await ProcessResult(result);
		}
		/// <summary>
		/// Chooses the next step from a controller result. Confirm and ShowMessage become popups;
		/// Success asks about printing on an Impress backend and otherwise finalises;
		/// OperationInterruptionRequests and FinishWithResult finalise at once; any other code ends
		/// the chain with nothing shown.
		/// </summary>
		async Task ProcessResult(LNGControllerResult response)
		{

			// The controller asks its confirmations and reports its messages as ShowMessage.
			if (response.Result == LNGControllerResult.ResultCode.Confirm || response.Result == LNGControllerResult.ResultCode.ShowMessage)
			{

				// For ConfirmADRDelete, Data is a dictionary holding DeleteMessage and
				// PrintMessage. Either answer to the delete question leads to the ADR print
				// question, and only yes deletes the ADR items first.
				if (response.Owner != null && response.Owner.Equals("ConfirmADRDelete"))
				{
					Dictionary<string, string> message = response.Data as Dictionary<string, string>;
					ShowPopupYesNo(message["DeleteMessage"], (s, e) =>
					{
						parent.DeleteADRItems(deliveryId);
						ConfirmPrintADRReport(message["PrintMessage"]);
					}, (s,e) =>
					{
						ConfirmPrintADRReport(message["PrintMessage"]);
					});
        		}
        		else if (response.Owner != null && response.Owner.Equals("ConfirmADRPrint"))
        		{
        			ConfirmPrintADRReport(response.Data as string);
        		}
        		else
        		{
					// Any other owner is shown as plain text with only an OK button, so the chain
					// stops there.
					ShowPopupOk(response.Data as string);
				}
            }
            else if (response.Result == LNGControllerResult.ResultCode.Success)
			{

                // Example: a Success result owned by PrintDelivery sets PrintType 0 and asks yes
                // or no. Yes prints the delivery report and loops back here; no finalises the
                // delivery and then handles the ADR items.
                if (ConfigurationController.ConfiguredBackendType.IsImpress)
                {
                    if (response.Owner != null)
                    {
                        if (response.Owner.Equals("PrintDelivery"))
                        {
                            PrintType = 0;
                        }
                        else if (response.Owner.Equals("ConfirmADRPrint"))
                        {
                            PrintType = 1;
                        }
                    }
					ShowPopupYesNo(response.Data as string, OnYesClick(), OnNoclick(response));
			    }
			    else
			    {
					    // Other backends skip the print question and finalise the submit directly.
					    await parent.OnFinalizeSubmit(deliveryId);
                    }
			}
            // The ADR step finishes with FinishWithResult when the delivery has no ADR items to print.
            else if (response.Result == LNGControllerResult.ResultCode.OperationInterruptionRequests || response.Result == LNGControllerResult.ResultCode.FinishWithResult)
            {
				await parent.OnFinalizeSubmit(deliveryId);
			}
		}
		/// <summary>
		/// Builds the "no" handler for the print question, capturing the result so its Owner picks
		/// the path. Declining the ADR print finalises the submit; declining the delivery print, or
		/// a result with any other owner, finalises the delivery and then moves on to the ADR
		/// items.
		/// </summary>
		EventHandler OnNoclick(LNGControllerResult response)
		{
			return async (s, ev) =>
			{
				if (response.Owner != null && response.Owner.Equals("PrintDelivery"))
				{
					await parent.FinalizeDelivery(deliveryId);
					await ProcessADRItems();
				}
				else if (response.Owner != null && response.Owner.Equals("ConfirmADRPrint"))
				{
					await parent.OnFinalizeSubmit(deliveryId);
				}
				else
				{
					await parent.FinalizeDelivery(deliveryId);
					await ProcessADRItems();
				}
			};

		}
		/// <summary>
		/// Builds the "yes" handler, which prints with whatever PrintType holds when it is tapped
		/// and feeds the outcome back into ProcessResult.
		/// </summary>
		EventHandler OnYesClick()
		{
			return async (s, ev) =>
			{
				LNGControllerResult result = await parent.PrintReport(deliveryId, PrintType);
				await ProcessResult(result);
			};

		}
		/// <summary>
		/// Asks the host to handle the delivery's ADR items and passes the outcome to
		/// ProcessResult, which may ask to delete or print them.
		/// </summary>
		async Task ProcessADRItems()
		{
			LNGControllerResult result = await parent.ProcessADRItems(deliveryId);
			await ProcessResult(result);
		}
		/// <summary>
		/// Declared async void, so OnCreateView cannot await it, and exceptions thrown here do not
		/// reach OnCreateView's catch block.
		/// </summary>
		async void LoadListItems()
		{
			// Set before the first await, so parent is available to the calls that follow in
			// OnCreateView.
			parent = (SingleDeliveryProcessing)Activity;
			parent.HideControls(true);
			List<string> supplyItems = new List<string>();
			List<string> returnItems = new List<string>();
			// A null result skips the list set-up, but the delivery id and the signature handling
			// below still run.
			Dictionary<string, object> finaliseData = await parent.OnFinalizeLoad();
			if (finaliseData != null)
			{
				supplyItems = finaliseData["SupplyItems"] as List<string>;
				returnItems = finaliseData["ReturnItems"] as List<string>;
				lstDeliveryProcessingData = finaliseData["Items"] as List<SingleDeliveryModel>;
				// The totals arrive as boxed objects, so Convert.ToSingle accepts whatever numeric
				// type the host stored.
				float actualSupplyICC = Convert.ToSingle(finaliseData["ActualSupplyICC"]);
				float actualSupplyNICC = Convert.ToSingle(finaliseData["ActualSupplyNICC"]);
				float actualReturnICC = Convert.ToSingle(finaliseData["ActualReturnICC"]);
				float actualReturnNICC = Convert.ToSingle(finaliseData["ActualReturnNICC"]);
				float plannedSupplyICC = Convert.ToSingle(finaliseData["PlannedSupplyICC"]);
				float plannedSupplyNICC = Convert.ToSingle(finaliseData["PlannedSupplyNICC"]);
				float plannedReturnICC = Convert.ToSingle(finaliseData["PlannedReturnICC"]);
				float plannedReturnNICC = Convert.ToSingle(finaliseData["PlannedReturnNICC"]);

				// Adapters are built once and updated in place on later loads; the last argument
				// is 0 for supply and 1 for return.
				if (supplyStickyAdapter == null)
				{
					supplyStickyAdapter = new FinaliseStickyListAdapter(Activity, lstDeliveryProcessingData, supplyItems, actualSupplyICC, plannedSupplyICC, actualSupplyNICC, plannedSupplyNICC, 0);
				}
				else
				{
					supplyStickyAdapter.UpdateFinaliseStickyListAdapter(Activity, lstDeliveryProcessingData, supplyItems, actualSupplyICC, plannedSupplyICC, actualSupplyNICC, plannedSupplyNICC, 0);
				}
				if (returnStickyAdapter == null)
				{
					returnStickyAdapter = new FinaliseStickyListAdapter(Activity, lstDeliveryProcessingData, returnItems, actualReturnICC, plannedReturnICC, actualReturnNICC, plannedReturnNICC, 1);
				}
				else
				{
					returnStickyAdapter.UpdateFinaliseStickyListAdapter(Activity, lstDeliveryProcessingData, returnItems, actualReturnICC, plannedReturnICC, actualReturnNICC, plannedReturnNICC, 1);
				}
				// Both lists start collapsed, the state the header handlers expect on the first
				// tap.
				spplyListView.Adapter = supplyStickyAdapter;
				spplyListView.Collapse(0);
				returnListView.Adapter = returnStickyAdapter;
				returnListView.Collapse(0);
			}
			// deliveryId and deliveryNo come from shared delivery state, not from the load result,
			// and are set only after the await returns.
			deliveryId = SingleDeliveryProcessing.deliveryModel.id;
			deliveryNo = SingleDeliveryInfo.Instance.DeliveryNumber;
			string currentDeliveryNo = deliveryNo;
			parent.btnPrintPreview.Visibility = ViewStates.Visible;
			// Example: on the first load, with deliRefPrev empty, or when delivery D1 reloads
			// after D1, the saved name and signature are restored; when D2 loads after D1, both
			// are cleared.
			if (string.IsNullOrEmpty(deliRefPrev))
			{
				txtReceiverName.Text = signModel.ReceiverName[0];
				signLayout.LoadPoints(signModel.Sign[0]);
			}
			else if (currentDeliveryNo == deliRefPrev)
			{
				txtReceiverName.Text = signModel.ReceiverName[0];
				signLayout.LoadPoints(signModel.Sign[0]);
			}
			else
			{
				if (signLayout != null)
				{
					signLayout.Clear();
				}
				if (txtReceiverName != null)
				{
					txtReceiverName.Text = string.Empty;
				}
			}
			// Stored so the next load can tell whether the delivery changed.
			deliRefPrev = currentDeliveryNo;
			// Coming back from the main menu clears the form even for the same delivery, and
			// resetting the flag means only one load reacts to it.
			if (CommonBase.IsReturnFromMainMenu)
			{
				if (signLayout != null)
				{
					signLayout.Clear();
				}
				if (txtReceiverName != null)
				{
					txtReceiverName.Text = string.Empty;
				}
				CommonBase.IsReturnFromMainMenu = false;
			}
		}
	}

}
