/*
 * Lists material movement types from the MaterialMovement controller, records which row the user
 * picked and reports the outcome through Finish. OnCreate loads the list with the Load event and
 * binds it to a MaterialMovemntTypeAdapter, which calls UpdateSelectedItemPosition when a row is
 * tapped. Submit sends the list and the position to the controller, and the back button sends
 * Cancel. Both responses go to ProcessResult, which finishes with a result code, shows a message,
 * or asks a yes/no question whose callback finishes with GoBack.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Android.Support.Design.Widget;
using Android.Widget;
using Android.OS;
using Draravo.LiMA_NG.Common;
using Draravo.LiMA_NG.Model;
using Android.Graphics;
using Android.Views;

namespace Draravo.LiMA_NG.Droid
{
	[Android.App.ActivityAttribute(Label = "MaterialMovementTypeActivity", MainLauncher = false, Icon = "@drawable/icon", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
	public class MaterialMovementTypeActivity : LNGActivity
    {
		private NavigationView navigationView;
		private Toolbar toolBar;
		private MaterialMovemntTypeAdapter mmTypeData;
		private List<MaterialMovementType> mmTypes;
		private ListView listMMtype;
		/// <summary>
		/// A value of -1 means no row has been picked. It is sent as-is on Submit, and the
		/// controller decides what that means.
		/// </summary>
		private int SelectedItemPos = -1;

		private ILNGController controller;

		protected override async void OnCreate(Bundle savedInstanceState)
		{
			try
			{
				// A window feature must be requested before any content is set, which is why this
				// comes before SetContentView.
				this.RequestWindowFeature(Android.Views.WindowFeatures.NoTitle);
				base.OnCreate(savedInstanceState);

				SetContentView(Resource.Layout.movement_type_list);
				SelectedItemPos = -1;
				InitializeBurgerMenu(Resource.Id.toolbar, Resource.Id.drawer_layout, Resource.Id.nav_view, null);
				controller = LNGControllerFactory.Instance.GetController(LNGControllerFactory.Controllers.MaterialMovement);
				var ltMMType = FindViewById<LinearLayout>(Resource.Id.ltMMType);
				ltMMType.SetBackgroundColor(CommonBase.ColorCodes.DarkGrey);
				FindViewById<TextView>(Resource.Id.heading).Typeface = Typeface.CreateFromAsset(Android.App.Application.Context.Assets, "fonts/LINDEDAXOMED.TTF");
				// The Submit handler is attached only after this await. Taps during loading
				// therefore do nothing, and if loading throws, the handler is never attached.
				await PopulateMaterialMovementTypeList();
				FindViewById<TextView>(Resource.Id.mmerrormsg).Visibility = ViewStates.Gone;

				var btnSubmit = FindViewById<Button>(Resource.Id.submitbutton);
				btnSubmit.Click += BtnSubmit_Click;
			}
			catch (Exception ex)
			{
				NGLog.Logger().Error(ex, "Exception");
			}
		}

		/// <summary>
		/// Sends the full type list together with the picked position, so the controller can
		/// resolve the position to a type itself.
		/// </summary>
		private async void BtnSubmit_Click(object sender, EventArgs e)
		{
			Dictionary<string, object> data = new Dictionary<string, object>()
				{
					{ "MaterialMovementTypeObject", mmTypes},
					{ "SelectedItemPos", SelectedItemPos }
				};
			this.ProcessResult(await this.controller.ProcessUserEvent((int)MaterialMovementController.Views.MaterialMovementType, (int)MaterialMovementController.UserEvents.Submit, data));
		}
		/// <summary>
		/// EntryCompleted finishes with the result code carried in Data. A SoftError with Owner
		/// "ItemPosition" shows an OK popup; any other SoftError asks yes/no. All other result
		/// codes leave the screen as it is.
		/// </summary>
		private void ProcessResult(LNGControllerResult response)
		{
			try
			{
				if (response.Result == LNGControllerResult.ResultCode.EntryCompleted)
				{
					// Data must be a boxed actionResultCode, or the cast throws and the exception
					// is logged below.
					Finish((ProcessFlowConstants.actionResultCode)response.Data, null);
				}
				else if (response.Result == LNGControllerResult.ResultCode.SoftError)
				{
					if (response.Owner == "ItemPosition")
					{
						ShowPopupOk(response.Data as string);
					}
					else
					{
						ShowPopupYesNo(response.Data as string,
							(s, e) => { PrcoessGoBack(s, e); });
					}
				}
			}
			catch (Exception ex)
			{
				NGLog.Logger().Error(ex, "Exception");
			}
		}

		/// <summary>
		/// Expects GetInteractionData to return a Task of a dictionary with a "MMTypeList" entry.
		/// If the list is null or empty, no adapter is set and the list view stays blank.
		/// </summary>
		private async Task PopulateMaterialMovementTypeList()
		{
			var cmd = await (Task<Dictionary<string, object>>)controller.GetInteractionData(null, (int)MaterialMovementController.Views.MaterialMovementType, (int)MaterialMovementController.UserEvents.Load);
			mmTypes = (List<MaterialMovementType>)cmd["MMTypeList"];
			if (mmTypes != null && mmTypes.Count > 0)
			{
				mmTypeData = new MaterialMovemntTypeAdapter(this, mmTypes);
				listMMtype = FindViewById<ListView>(Resource.Id.movementtypelstview);
				listMMtype.Adapter = mmTypeData;
			}
		}
		private void PrcoessGoBack(object sender, EventArgs e)
		{
			this.Finish(ProcessFlowConstants.actionResultCode.GoBack, null);
		}
		internal void UpdateSelectedItemPosition(int position)
		{
			SelectedItemPos = position;
		}
		/// <summary>
		/// Does not call base.OnBackPressed; the activity closes only if the controller's Cancel
		/// response leads ProcessResult to Finish.
		/// </summary>
		public override async void OnBackPressed()
		{
			this.ProcessResult(await this.controller.ProcessUserEvent((int)MaterialMovementController.Views.MaterialMovementType, (int)MaterialMovementController.UserEvents.Cancel, null));
		}
	}
}
