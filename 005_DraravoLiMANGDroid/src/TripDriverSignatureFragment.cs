/*
 * Captures the driver's signature for a trip delivery and submits it through the
 * TripDeliveryProcessing controller. The name field is filled with the current user's full name
 * and locked. Whenever the fragment is hidden, the signature points, the name and a scaled bitmap
 * are stored in slot 1 of signModel, and they are reloaded when it is shown again. Submitting
 * first stores that state by calling OnHiddenChanged(true), then asks the controller to validate.
 * On success it saves on a background task behind a progress dialog, and the fragment closes only
 * if the save returns OK.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Android;
using Android.OS;
using Android.Text;
using Android.Views;
using Android.Widget;
using Android.App;
using Xamarin.Controls;
using Draravo.LiMA_NG.Common;
using Draravo.LiMA_NG.Business;
using Bitmap = Android.Graphics.Bitmap;
using Color = Android.Graphics.Color;
using Android.Graphics;
using Draravo.LiMA_NG.Model;

namespace Draravo.LiMA_NG.Droid
{
	public class TripDriverSignatureFragment : LNGFragment
	{
		/// <summary>
		/// Static, so every instance shares the last controller passed to NewInstance; the submit
		/// handler prefers the hosting activity and falls back to this reference.
		/// </summary>
		private static TripDeliveryProcessing activity;
		Button btnFinalise;

		private SignaturePadView signLayout;

		private EditText driverName;

		TextView drivernamelabel, shipmentNumber;

		List<TripDeliveryProcessingData> dataModel;

		private ProgressDialog progressDialog;

		public static TripDriverSignatureFragment NewInstance(Bundle bundle, TripDeliveryProcessing tripDeliveryProcessing)
		{
			TripDriverSignatureFragment fragment = null;
			try
			{
				fragment = new TripDriverSignatureFragment();
				fragment.Arguments = bundle;
				activity = tripDeliveryProcessing;
			}
			catch (Exception ex)
			{
				NGLog.Logger(nameof(NewInstance)).Error(ex, "Exception");
			}
			return fragment;
		}

		public override void OnCreate(Bundle savedInstanceState)
		{
			try
			{
				base.OnCreate(savedInstanceState);
			}
			catch (Exception ex)
			{
				NGLog.Logger(nameof(OnCreate)).Error(ex, "Exception");
			}
		}
		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			View view = null;
			try
			{
				// On API 21 and later this lets WebViews draw the whole document rather than only
				// the visible part. It must run before any WebView is created in the process.
				if ((int)Build.VERSION.SdkInt >= 21)
				{
					global::Android.Webkit.WebView.EnableSlowWholeDocumentDraw();
				}
				view = inflater.Inflate(Resource.Layout.tripdriversignature, container, false);

				driverName = view.FindViewById<EditText>(Resource.Id.tripDriver_userName);
				driverName.Text = ConfigurationManager.Instance.CurrentUser.FullUserName;
				driverName.Enabled = false;
				driverName.Visibility = ViewStates.Visible;

				drivernamelabel = view.FindViewById<TextView>(Resource.Id.tv_driverName);
				drivernamelabel.Text = Resources.GetString(Resource.String.strLblName);

				shipmentNumber = view.FindViewById<TextView>(Resource.Id.tv_shipmentNo);
				shipmentNumber.Text = TripDeliveryInfo.Instance.shipmentNumber;

				btnFinalise = view.FindViewById<Button>(Resource.Id.btn_Finalise);
				btnFinalise.Text = Resources.GetString(Resource.String.strBtnFinalise);
				btnFinalise.Click += BtnSubmit;
				btnFinalise.SetTypeface(Typeface.CreateFromAsset(Application.Context.Assets, "fonts/ARIALBD.TTF"), TypefaceStyle.Bold);

				signLayout = view.FindViewById<SignaturePadView>(Resource.Id.tripDriver_signCanvas);
				// Stored points are loaded and then wiped by Clear further down. UpdateControls
				// loads them again after setup, so the pad ends up showing the stored signature.
				signLayout.LoadPoints(signModel.Sign[1]);
				signLayout.StrokeWidth = 3;
				signLayout.CaptionText = string.Empty;
				signLayout.SignatureLine.Visibility = ViewStates.Gone;
				signLayout.SignaturePromptText = string.Empty;
				signLayout.Visibility = ViewStates.Visible;
				signLayout.Clear();

				ImageButton btnCancel = view.FindViewById<ImageButton>(Resource.Id.btnClose);
				btnCancel.Click += (s, e) =>
				{
					Finish();
				};

				UpdateControls();
				ChangeCultureForUser();
			}
			catch (Exception ex)
			{
				NGLog.Logger(nameof(OnCreateView)).Error(ex, "Exception");
			}
			return view;
		}
		private void UpdateControls()
		{
			signLayout.LoadPoints(signModel.Sign[1]);
		}

		public override void OnHiddenChanged(bool hidden)
		{
			try
			{
				base.OnHiddenChanged(hidden);

				// Before OnCreateView has run there is no pad, so hide and show events are ignored
				// and nothing is saved or restored.
				if (signLayout == null)
				{
					return;
				}

				if (hidden)
				{
					signModel.ReceiverName[1] = driverName.Text;
					signModel.Sign[1] = signLayout.Points;
					signModel.Bitmap[1] = signLayout.GetImage(Color.Black, Color.White);

					if (signModel.Bitmap[1] != null)
					{
						// Only a non-null image is replaced, by a filtered copy scaled to 305×246.
						var b = Bitmap.CreateScaledBitmap(signModel.Bitmap[1], 305, 246, true);
						signModel.Bitmap[1] = b;
					}
				}
				else
				{
					driverName.Text = signModel.ReceiverName[1];
					signLayout.LoadPoints(signModel.Sign[1]);
				}
			}
			catch (Exception ex)
			{
				NGLog.Logger(nameof(OnHiddenChanged)).Error(ex, "Exception");
			}
		}

		private async void BtnSubmit(object sender, EventArgs e)
		{
			// Stores the current name, points and bitmap in signModel before validation, exactly
			// as hiding the fragment would.
			OnHiddenChanged(true);
			// Prefers the hosting activity. The static reference is used when the fragment is not
			// attached to a TripDeliveryProcessing activity.
			TripDeliveryProcessing controller = Activity as TripDeliveryProcessing ?? activity;

			// The controller decides from these pad flags whether to return Warning, for example
			// when the pad is blank. Any result code other than Warning or OK does nothing here.
			Dictionary<string, object> data = new Dictionary<string, object> {
						{ "DriverName", driverName.Text },
						{ "signLayoutEnabled", signLayout.Enabled},
						{ "signLayoutIsBlank", signLayout.IsBlank},
						{ "signLayoutVisibility", signLayout.Visibility == ViewStates.Visible }
					};

			LNGControllerResult result = controller.DriverSubmitBtnClickValidation(data);
			if (result.Result == LNGControllerResult.ResultCode.Warning)
			{
				CommonBase.playRumble(CommonBase.Sound.Error);
				ShowPopupOk(result.Data as string, null);
			}
			else
				if (result.Result == LNGControllerResult.ResultCode.OK)
			{
				ShowProgressBar(controller, ref progressDialog, Resources.GetString(Resource.String.strLodingFinalizeTripDelivery));

				// Two images are sent: the default GetImage output under "signModelBitmap", and
				// one with the third argument false under "Bitmap", along with the raw points.
				Dictionary<string, object> Data = new Dictionary<string, object> {
						{ "signLayoutEnabled", signLayout.Enabled},
						{ "signLayoutIsBlank", signLayout.IsBlank},
						{ "rcvrNameText", driverName.Text},
						{ "signModelBitmap", signLayout.GetImage(Color.Black,Color.White)},
						{ "Bitmap", signLayout.GetImage(Color.Black, Color.White, false)},
						{ "Sign", signLayout.Points}
					};

				// The save runs on a thread-pool task so the progress dialog stays responsive. The
				// await returns to the UI thread, where the progress dialog is hidden and Finish
				// is called.
				var task = Task.Factory.StartNew(() =>
				{
					return controller.DriverSignatureSave(Data);
				});

				LNGControllerResult saveResult = await task;

				// The progress dialog is hidden in both branches. A failed save leaves the
				// fragment open without a message from this code.
				if (saveResult.Result == LNGControllerResult.ResultCode.OK)
				{
					HideProgressBar(progressDialog);
					Finish();
				}
				else
				{
					HideProgressBar(progressDialog);
				}
			}
		}
	}
}
