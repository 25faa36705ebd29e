using Android.Widget;
namespace Draravo.LiMA_NG.Common
{
	/// <summary>
	/// Abstract screen and keyboard service. The platform layer supplies the concrete subclass
	/// through Instance.
	/// </summary>
	public abstract class LNGUIManager
	{
		/// <summary>
		/// Screens shown through DisplayScreen, by request code: each is the code of its screen in
		/// ProcessFlowConstants, so that a result comes back under the code its flow waits for.
		/// </summary>
		public enum Screens
		{
			Home = ProcessFlowConstants.activityRequestCode.mainMenuActivity,
			// MainFlow takes the sub-menu's results under kSubMenuShipmentProcess (subMenu).
			Submenu = (int)ProcessFlowConstants.actionResultCode.kSubMenuShipmentProcess,
			Enter_Ref_Num = ProcessFlowConstants.screenCodeDirectDelivery.enterRefDeliNumber,
			Enter_Quantity = ProcessFlowConstants.screenCodeDirectDelivery.enterQuantity,
			Paperless_Delivery_Main_Screen = ProcessFlowConstants.screenCodeDirectDelivery.mainScreen,
			PreviewDocument = ProcessFlowConstants.screenCodeDirectDelivery.printPreview,
			Printer_Config = ProcessFlowConstants.screenCodeDirectDelivery.printerConfiguration,
			EnterShipmentNumberScreen = ProcessFlowConstants.screenCodeShipmentControl.enterShipmentNumber,
			ShipmentControlProcessingScreen = ProcessFlowConstants.screenCodeShipmentControl.shipmentDetails,
			DeliveryDownloadScreen = ProcessFlowConstants.ScreenCodeMultipleDeliveries.Download,
			MaterialMovementTypeScreen = ProcessFlowConstants.screenCodeMaterialMovement.selectMaterialMovementType,
			MaterialMovementDtlsScreen = ProcessFlowConstants.screenCodeMaterialMovement.materialMovementDetails
		}

		/// <summary>
		/// Controller ids passed to DisplayScreen for the screens of a process: the number of the
		/// LNGControllerFactory.Controllers member whose controller they drive (StreetFilling 18).
		/// </summary>
		public enum Tags
		{
			LoadingStreetFilling = 18
		}

		public abstract void DisplayScreen (string screenID ,int requestCode, int controllerID=0, object data=null);
		public abstract void ShowSoftKeyboard (EditText sender,bool isNUmberKeypad = false,bool isDecimalKeypad = false, bool isMultiLineRequired = false);

		/// <summary>
		/// Stays null until a subclass assigns it, so screens cannot be shown before that subclass
		/// exists.
		/// </summary>
		public static LNGUIManager Instance { get; protected set;}

		protected LNGUIManager ()
		{
		}
	}
}
