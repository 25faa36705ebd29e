using System;
using System.Data;

using Android.App;
using Android.Content;
using Android.Locations;
using Android.OS;
using Android.Util;
using Newtonsoft.Json;

using Draravo.LiMA_NG.Model;
using System.Collections.Generic;
using System.Text;
using Android.Graphics;
using Android.Media;
using System.Linq;
using System.Net.NetworkInformation;
using System.IO;
using System.Net.Sockets;
using System.Reflection;
using System.Xml;
using System.Xml.Linq;
using Java.Util;


namespace Draravo.LiMA_NG.Common
{
    /// <summary>
    /// Shared constants, app-wide flags and static helpers. Most of the mutable statics are
    /// process-wide and carry no locking.
    /// </summary>
    public class CommonBase
	{ 

		#region File Names and paths

		public const string configFileName = "LiMA-NG-Config.xml";

        public const string applicationPath = "/LiMA-NG";
		/// <summary>
		/// Folder path of configuration files
		/// </summary>
		public const string configFolder = "Configuration";

		/// <summary>
		/// Database folder path
		/// </summary>
		public const string DbFolder = "DB";

		/// <summary>
		/// Setting folder path
		/// </summary>
		public const string SettingFolder = "Settings";

		/// <summary>
		/// setting folder
		/// </summary>
		public const string TranscationFolder = "Transactions";

		/// <summary>
		/// The data folder.
		/// </summary>
		public const string DataFolder = "Data";

		/// <summary>
		/// Log folder 
		/// </summary>
		public const string LOGS_FOLDER = "Logs";

		//To get the barcode data from BarCode scanner
		public const string DataWedgeActionName = "com.limang.datawedge.xamarin.ACTION";

		//Data base names

		/// <summary>
		/// Folder path for transaction.db
		/// </summary>
		public const string transactionDBName = "transaction.db";

		/// <summary>
		/// folder path for ng_global.db
		/// </summary>
		public const string NGDBName = "ng_global.db";
		
		/// <summary>
		/// Folder path for ng_global.db
		/// </summary>
        public const string NGDBPath = "/storage/emulated/0/LiMA-NG/DB/ng_global.db";

		/// <summary>
		/// Folder path for register.db
		/// </summary>
		public const string registerDBName = "register.db";

		/// <summary>
		/// Folder path for register.XX.db
		/// </summary>
		public const string registerXXDBName = "registerXX.db";

		/// <summary>
		/// Format string for language register database
		/// </summary>
		public const string registerLanguageDBName = "register{0}.db";


		//Descriptor file names

		public const string MenuDescFile ="MenuDescriptor.xml";

		/// <summary>
		/// folder path for AuxillaryMenuDescFile which consists of Shipment Control Menu instructions
		/// </summary>
		public const string AuxillaryMenuDescFile ="AuxillaryMenuDescriptor.xml";


		//API path

		public const string materialRegStreamingPath = "MaterialRegisterDownloadStreaming.aspx";

		public const string languagePath = "languages.asmx/GetLanguages";

		public const string languagePathNIPP = "languages.aspx";

		public const string regMediatorPath = "RegisterMediator.aspx";
		public const string regMediatorPathNIPP = "Register.asp";
		public const string productPathNIPP = "Product.asp";
		public const string configGasPathNIPP = "ConfigGas.asp";
		public const string unDescriptionPathNIPP = "UnDescription.asp";
		public const string sysInfoMediatorPath = "SysInfoMediator.aspx";

		public const string sysInfoMediatorPathNIPP = "SysInfo.asp";

		public const string userValidationMediatorPath = "UserAuthenticate.aspx" ;

		public const string sendTransactionPath = "SendTransaction.aspx";

		public const string sendUGCProcessPath = "SendUGC.aspx";

		public const string imageUploadPath = "ImageUpload.aspx";
		public const string imageUploadPathNIPP = "api/ImageUpload/Upload";

		public const string printerLayoutPath = "PrinterLayoutMediator.aspx";

		public const string printerLayoutPathNIPP = "printerlayout.asp";
       
		public const string CylinderBatchPathNIPP ="BatchNoRFC.asp";

        public const string persistDataFileName = "LiMA-NG-PersistData.xml";

		public const string ChangePasswordPath = "ChangePassword.aspx";

        public const string ServerResponsePath = "ServerResponse.aspx";

		public const string ServerResponsePathGetDelivery="api/GetDelivery";

		public const string MaterialMovementTypepath = "GetMaterialMovements.asmx/RequestMaterialMovements";

        public const string ServerResponsePathForLoad = "GetLoad.asmx/RequestLoad";

        public const string OnlineContainerCheckPath = "OnlineContainerCheck.asmx/CheckContainer";
		
		public const string RequestSerialMaterialPath = "GetSerialMaterial.asmx/RequestSerialMaterial";

		#endregion File Names and paths

		#region Response types

		/// <summary>
		/// Response type
		/// </summary>
		public const string responseJSON = "JSON";

		/// <summary>
		/// Response type
		/// </summary>
		public const string responseXML = "XML";

		#endregion Response types

		public static bool isRspTrip;

		//Max length of the main menu, to nest
		public const int MainMenuLength = 6;

		public const string FontforBold = "fonts/ARIALBD.TTF";

		public const string FontforReg = "fonts/ARIAL.TTF";

		/// <summary>
		/// The empty receptacle text
		/// </summary>
		public const string EmptyReceptacle = "EMPTY_RECEPTACLE";

		/// <summary>
		/// Path of Reg_Xx.db and transaction.db data sending for NIPP INTOUCH
		/// </summary>
		public const string sendTransactionPathNIPP = "transaction.asp";

		public const string StrEmptyReceptacle = "EMPTY RECEPTACLE";

        public const string  UN = "UN";

        public const string NIPPDeliveryDownloadPath="Order.asp";

        public const string CustMat = "CUSTMAT";

		public const string NIPPConfigGasDBName = "ConfigGas.db";

		public const string NIPPProductDBName = "product.db";

        public const string NIPPUnDescriptionDBName = "unDescription.db";

        public const string NIPPCylBatchDBName = "CylBatch.db";

		#region Flow names

		//Context Codes
		public const int ContextID_DirectDelivery_ExpandedGroup=4711;

		public const int ContextID_AddMaterialFromMenu=4712;

		public const string product = "PRODUCT";

		public const string configGas ="CONFIGGAS";

		public const string unDescription = "UNDESCRIPTION";

        public const string DirectDeliveryFlowCtrl = "DirectDeliveryFlowCtrl";

        public const string DeliverCylinderFlowCtrl = "DeliverCylinderFlowCtrl";

        public const string SynchronizeFlowCtrl = "SynchronizeFlowCtrl";

        public const string ExitApplicationFlowCtrl = "ExitApplicationFlowCtrl";

		public const string PasswordChangeFlowCtrl = "PasswordChangeFlowCtrl";

		public const string ManageTripFlowCtrl = "ManageTripFlowCtrl" ;

		/// <summary>
		/// This has the same value as SingleDeliveryFlowCtrl, so a comparison against either name
		/// matches the same flow.
		/// </summary>
		public const string DownloadSingleDeliveryFlowCtrl = "RetailDeliverFlowCtrl";
		
		public const string SingleDeliveryMainFlowCtrl = "SingleDeliveryFlowCtrl";

		public const string InventoryFlowCtrl = "InventoryFlowCtrl";

		public const string PlantInventoryFlowCtrl = "PlantInventoryFlowCtrl";

		public const string MaterialMovementFlowCtrl = "MaterialMovementFlowCtrl";

		public const string CustomerInventoryFlowCtrl = "CustomerInventoryFlowCtrl";

		public const string CrossDockFlowCtrl= "CrossDockFlowCtrl";

        public const string UGCProcessFlowCtrl = "UGCProcessFlowCtrl";

        public const string GoodsReceiptFlowCtrl = "GoodsReceiptFlowCtrl";

        public const string AmendTripLoadFlowCtrl = "AmendTripLoadFlowCtrl";

        public const string MemoCreateReplyFlowCtrl = "MemoCreateReplyFlowCtrl";
        
        public const string TdgPreviewFlowCtrl = "TdgPreviewFlowCtrl"; 

		public const string TripMemoFlowCtrl = "TripMemoFlowCtrl";

		public const string AddNewDeliveryFlowCtrl = "AddNewDeliveryFlowCtrl";

		public const string ConfigFormFlowCtrl="ConfigFormFlowCtrl";

		public const string ViewTransactionFlowCtrl = "ViewTransactionFlowCtrl";

        public const string AdditionalPaymentFlowCtrl = "AdditionalPaymentFlowCtrl";

		public const string ComplaintReturnFlowCtrl = "ComplaintReturnFlowCtrl";

		public const string BarcodeisAlreadyinUse = "Barcode has already been scanned in this trip";

		public const string BarcodeAlreadyExists = "Barcode already exists";

		public const string InvalidTripwithoutxmlData = "Backend is responding but data is not a valid trip";

		public const string TripCompleteFlowCtrl = "TripCompleteFlowCtrl";

        /// <summary>
        /// The paperless flow control.
        /// </summary>
        public const string PaperlessFlowCtrl = "PaperlessFlowCtrl";

        /// <summary>
        /// The about flow control.
        /// </summary>
		public const string AboutFlowCtrl = "AboutFlowCtrl";

        /// <summary>
        /// The configure printer flow control.
        /// </summary>
		public const string ConfigurePrinterFlowCtrl = "ConfigurePrinterFlowCtrl";

        /// <summary>
        /// The signature pad flow control.
        /// </summary>
		public const string SignaturePadFlowCtrl = "SignaturePadFlowCtrl";

        /// <summary>
        /// The street filling flow control.
        /// </summary>
		public const string StreetFillingFlowCtrl = "StreetFillingFlowCtrl";

        /// <summary>
        /// The adr language flow control.
        /// </summary>
		public const string AdrLanguageFlowCtrl = "AdrLanguageFlowCtrl";

        /// <summary>
        /// The download new delivery flow control.
        /// </summary>
        public const string DownloadNewDeliveryFlowCtrl = "DownloadNewDeliveryFlowCtrl";

        /// <summary>
        /// The print ADR flow control.
        /// </summary>
        public const string PrintADRFlowCtrl = "PrintADRFlowCtrl";

        /// <summary>
        /// The print trip flow control.
        /// </summary>
        public const string PrintTripADR = "PrintTripADR";

        /// <summary>
        /// The finalize without scan flow control.
        /// </summary>
        public const string FinalizeWithoutScanFlowCtrl = "FinalizeWithoutScanFlowCtrl";

        /// <summary>
        /// The cryo batch flow control.
        /// </summary>
        public const string CryoBatchFlowCtrl = "CryoBatchFlowCtrl";

		//Trip status values
		public const string StatusTripCreated = "TripCreated";

		public const string StatusTripStarted = "TripStarted";

		public const string StatusTripUnloaded = "TripUnloaded";

		public const string StatusTripEnded = "TripEnded";

		public const string StatusTripApproved = "TripApproved";

		public const string StatusTripSent = "TripSent";

		public const string StatusTripInvalid = "TripInvalid";

		/// <summary>
		/// Single-letter trip status codes, unlike the word statuses above. Both sets must match
		/// what the stored data and the server use.
		/// </summary>
		public const string StatusTripUserCanceled = "C";

		public const string StatusTripUserDelivered = "D";

		public const string StatusTripUserUndelivered = "U";

		public const string StatusTripUserStartedOrSync = "S";

		public const string StatusTripInProgress = "P";

		/// <summary>
		/// This has the same value as DownloadSingleDeliveryFlowCtrl.
		/// </summary>
		public const string SingleDeliveryFlowCtrl = "RetailDeliverFlowCtrl";

		//Shipment control flows and transaction ids
		public const string SCLoadCylinderFlowCtrl = "LoadCylinderFlowCtrl";

		public const string SCUnloadFlowCtrl = "UnloadFlowCtrl";

		/// <summary>
		/// These numbers match the TypeId values for loading and unloading (80 to 83). The online
		/// variants only add ";Option=Online" to the same id.
		/// </summary>
		public const string SCLoadAddTransID = "TransId=80";

		public const string SCLoadRemoveTransID = "TransId=82";

		public const string SCUnLoadAddTransID = "TransId=81";

		public const string SCLoadAddOnlineTransID = "TransId=80;Option=Online";

		public const string SCUnLoadAddOnlineTransID = "TransId=81;Option=Online";

		public const string SCUnLoadRemoveTransID = "TransId=83";

		public const string GetDeliveryOrderFlowCtrl = "GetDeliveryOrderFlowCtrl";

		// Time formats
		public const string Time = "HHmmssff";

		/// <summary>
		/// Time adds hundredths of a second to this six-digit form, so 14:05:09.47 gives
		/// "14050947", while this format gives "140509".
		/// </summary>
		public const string TimeSixDigit = "HHmmss";

		#endregion

		#region Version numbers

		/// <summary>
		/// Fixed version strings, one per back-end generation, kept separate from the Version
		/// property read from the assembly.
		/// </summary>
		public const string VersionNumberForGen6 = "6.5.5.0";

		public const string VersionNumberForGen5 = "5.210";

		public const string VersionNumberNIPP = "2.7";

		#endregion

		//This field is used in case of returning back from LoginScreen
		public static bool IsLoginFlowPath=false;

		public static bool isAddMaterialCalled = false;

		public static bool IsReturnFromPrintPreview = false;

		public static bool IsReturnFromLayoutSelection = false;

		public static bool IsManuallyAddedDelivery=false;

		public static bool displaySelectMaterialScreen = false;

		public static bool IsLoadUpdate = false;

		public static bool IsReturnFromMainMenu = false;

		//This field is used in case of returning back from printer configuration screen
		public static bool IsReturnFromPrinterConfiguration=false;

		public static bool IsReturnFromADRLanguage = false;

        /// <summary>
        /// The time.
        /// </summary>
        public static System.DateTime LastUploadedTime { get; set; }
		// Date format
		public static string Date = "yyyyMMdd";

        //Tag used for enabling the return tab functionality
        public static bool enableDDReturnTab = false;

		/// <summary>
		/// The version number used during SCAN4.0 cycle
		/// </summary>
		public static string VersionNumber= string.Empty;

		public const string UNKNOWN = "UNKNOWN";

		public const string internetConnected = "No Internet Connection";

		public const string forbiddenErrorMsg = "forbidden";

		public const string invalidPlant = "invalidplant";

		public const string notConfigured = "_notConfigured";

		public const string responseFalse = "false";

		public const string sync = "sync";

		public const string DefaultExpiryDate = "0001-01-01";

		public const string logFile = "SendFile.asmx/RequestSendFile";

		public const string BarcodeMisMatch = "Barcode Does not Match!";

		/// <summary>
		/// In PoD, For unloading the cylinder(s) to the receiver physically 
		/// need to be confirmed called as "Hand over cylinders" for capturing the Signature
		/// so this confirm screen is displayed in receiver and its called as NoReceipt
		/// </summary>
		public const string ConfirmRequired = "confirm required";

		/// <summary>
		/// Material movement is approved and partially loaded , waiting partially/full load to be recieved from admin server.
		/// MandS/Transactions/<Material movement transaction file> should not be present in this case.
		/// </summary>
		public const string MM_Approved = "Approved";

		/// <summary>
		/// Material movement is approved and fully loaded , waiting first load to be recieved from admin server.
		/// MandS/Transactions/<Material movement transaction file> should not be present in this case.
		/// </summary>
		public const string MM_Created = "Created";

		/// <summary>
		/// It shows status is Finalize
		/// </summary>
        public const string checkStatus = "true";

		/// <summary>
		/// get the valid serial number value
		/// </summary>
		public const string GetSerialAnswerNo = "GetSerialAnswerNo";

		public const string NumberBarcode = "Barcode Must be a Number";

		public const string ValidTempTag = "Valid Temp Tag";

		public const string BarcodeLength = "Barcode must be of length ";

		public const string InvalidBarcode = "Invalid Barcode!";

		public const string Valid = "Valid";

		public const string TempBarcodeLength = "Temp Barcode must be of length ";

		//Ge4 new features
		/// <summary>
		/// In Ln5,when reading the regMediator response,in the longTextTable
		/// we are getting LongTextId as 28, which is transfer code, and for 
		/// getting the description from the database we need to call it 3 times
		/// for this we create a new constant called TransferNode ,
		/// So,the primary Key column in LongText table of 
		/// a Delivery Note contains two entries: Transfer partner function (TRANF_PARTNER)
		/// and Prescription information. they are distinguished by their keys:
		/// </summary>
		public const string LnREPatnerFunction="00003";

		/// <summary>
		/// In Ln5,for long text table , the prescription information has a 
		/// KeyType field=00010
		/// </summary>
		public const string LnPrescriptionInformation = "00010";

		/// <summary>
		/// In Ln6,for long text table , the prescription information has a 
		/// KeyType field=00004
		/// </summary>
		public const string LnSapPrescriptionInformation = "00004";

		public const string DeliveryCancelled = "DELIVERY CANCELLED";

		// For Batch Management
        public const string CheckIfMaterialIsBatchManaged="CheckIfMaterialIsBatchManaged";

        public const string CheckForBatchEntry = "CheckForBatchEntry";

        public const string ClearBatchInformation = "ClearBatchInformation";

		//For Supply/Return Page colors
		public const string SupplyLayoutColor = "#66c6ed";

		public const string ReturnLayoutColor = "#f16969";

		//For AssociateBarcodeTransaction
        public const string LoadItem = "LoadItem";

        public const string ItemPosition = "ItemPosition";

        public const string FinalizeItem = "Finalize";

		public const string ResetItem="Reset";

        public const string BarcodeDoesNotMatch = "BarcodeDoesNotMatch";

        public const string ValidateItem = "ValidateItem";

        public const string DeleteBarcodes = "DeleteBarcodes";

        public const string ValidateItemForDelete = "ValidateItemForDelete";

        public const string Batch = "Batch";

		public const string BatchRequired="BatchRequired";

		public const string BatchNotRequired="BatchNotRequired";

        public const string AccuracyCheckEnabled = "AccuracyCheckEnabled";
        public const string CheckForBarcodeBatchEntry = "CheckForBarcodeBatchEntry";

        public const string BatchAndVariableNumber = "BatchAndVariableNumber";

        public const string NiccBatchAndVariableNumber = "NiccBatchAndVariableNumber";

        public const string ValidateMaterial = "ValidateMaterial";

        public const string ProcessItem = "ProcessItem";

        public const string GetMaterialId = "GetMaterialId";

        public const string Inventory = "Inventory";

		public const string ValidateItemForReset = "ValidateItemForReset";

		public const string MaterialMovementTable = "MaterialMovement";

		public const string InventoryItemTable = "InventoryItem";

		public const string IsAllBarcodeResolved = "IsAllBarcodeResolved";
		public const string TankId = "TankID";

        public const string Material = "Material";
        public const string Qty = "Qty";
        public const string SFDeliveryNumber = "SFDeliveryNumber";
        public const string UpdateQuantity = "UpdateQuantity";

		/// <summary>
		/// Filled on the first read of Version and reused after that.
		/// </summary>
		private static string cachedVersionNumber = null;

        #region TransactionLog 
        
		//These ids match with Appendix D in the FDD for Logging
        public class TypeId
		{
            public const string ShipReturn = "2122";

			public const string SendDelivery = "2123";

			public const string SendMemo = "2125";

			public const string ConfigForm = "2126";

			public const string MaterialMovement = "100";

            public const string PlantInventory = "50";

            public const string CustomerInventory = "54";

			/// <summary>
			/// The same numbers appear in the SC*TransID strings, so change both together.
			/// </summary>
			public const string LoadCylinderAdd = "80";

            public const string LoadCylinderRemove = "82";

            public const string UnLoadCylinderAdd = "81";

            public const string UnLoadCylinderRemove = "83";

		  public const string CustomerInventoryNipp = "51";

            public const string StartOdomter = "2129";

            public const string EndOdometer = "2130";


            public const string SendGoodsReceipt = "2131";

            public const string StreetFilling = "2132";

            public const string SendDeliveryAudit = "4244";

			//******************************Shift Ended Scenario START*******************//

        	public const string PODDSendDelivery="2124";

        	public const string StartShift="3001";

        	public const string EndShift="3002";
	

		//******************************Shift Ended Scenario END*******************//
        }

		/// <summary>
		/// Short delivery-type codes. They are separate from the numeric DeliveryType enum, and
		/// there is no mapping between the two here.
		/// </summary>
		public class DeliveryTypeStr
		{
			public const string InvalidDelivery = "-1";
			public const string StandardDelivery = "s";
			public const string RetailDelivery = "r";
			public const string CustomerDelivery = "c";
			public const string CustomerDeliveryReturn = "cr";
			public const string StockDeliverySupply = "ts";
			public const string StockDeliveryReturn = "tr";
			public const string PlantDelivery = "p";
			public const string UnplannedComplaintDelivery = "ucd";
			public const string DirectDelivery = "dd";
			public const string DirectDeliverySTO = "dds"; 
			public const string TripCustReturnDelivery="LR";
		}

		public class ShipmentStoreType
        {
			public const string LoadCylinderAdd = "LoadCylinderAdd";
			public const string LoadCylinderRemove = "LoadCylinderRemove";
			public const string UnLoadCylinderAdd = "UnLoadCylinderAdd";
			public const string UnLoadCylinderRemove = "UnLoadCylinderRemove";
        }

        public class ServerTemplateType
        {
			public const string LiMA_BOCT = "LiMA-BOCT";
			public const string LiMA_LT = "LiMA-LT";
			public const string NIPP_INTOUCH = "NIPP-INTOUCH";
			public const string NIPP_IMPRESS = "NIPP-IMPRESS";
        }

        public class ResourceType
        {
            public const string Image = "Image";
            public const string ReceiptImage = "ReceiptImage";
            public const string DriverSignImage = "DriverSignImage";
        }

		public class TransactionType
		{
			public const string ShipmentControl = "ShipmentControl";
			public const string PlantInventory = "PlantInventory";
			public const string MaterialMovement = "MaterialMovement";
			public const string CustomerBlindAudit = "CustomerInventory";
			public const string DirectDelivery = "DirectDelivery";
			public const string SingleDelivery = "SingleDelivery";
			public const string StreetFilling = "StreetFilling";
			public const string SignatureDelivery = "SignatureDelivery";
    }

        public class ColorCodes
    {
		  /// <summary>
		  /// These are static fields that are not read-only, so a reassignment anywhere changes the
		  /// colour for every later use.
		  /// </summary>
		  public static Android.Graphics.Color Grey = new Android.Graphics.Color(245, 245, 245);

		  public static Android.Graphics.Color LightGery = new Android.Graphics.Color(228, 236, 238);

		  public static Android.Graphics.Color DarkGrey = new Android.Graphics.Color(167, 180, 183);

		  public static Android.Graphics.Color LighBlue = new Android.Graphics.Color(191, 230, 246);

		  public static Android.Graphics.Color AccordianOpen = new Android.Graphics.Color(150, 165, 180);

		  public static Android.Graphics.Color AccordianClosed = new Android.Graphics.Color(215, 225, 230);

		  public static Android.Graphics.Color HeaderLabelColor = new Android.Graphics.Color(0, 85, 145);

		  public static Android.Graphics.Color BackgroundSelected = Android.Graphics.Color.ParseColor("#BFE4F3");

		  public static Android.Graphics.Color BackgroundUnSelected = Android.Graphics.Color.ParseColor("#FFFFFF");

		  public static Android.Graphics.Color ReasonCodeText = Android.Graphics.Color.ParseColor("#00A6D6");

		  /// <summary>
		  /// Same colour as SupplyLayoutColor, and ReturnTabBackground is the same as
		  /// ReturnLayoutColor. Keep each pair in step.
		  /// </summary>
		  public static Android.Graphics.Color SupplyTabBackground = Android.Graphics.Color.ParseColor("#66c6ed");

		  public static Android.Graphics.Color ReturnTabBackground = Android.Graphics.Color.ParseColor("#f16969");

		  public static Android.Graphics.Color ReceiverTextBackground = Android.Graphics.Color.ParseColor("#CCCCCC");

		  public static Android.Graphics.Color SolidWhiteText = Android.Graphics.Color.ParseColor("#FFFFFF");

		  public static Android.Graphics.Color SolidBlackText = Android.Graphics.Color.ParseColor("#000000");

		  public static Android.Graphics.Color Blue = Android.Graphics.Color.ParseColor("#008ac4");

		  public static Android.Graphics.Color DeliveredDelivery = Android.Graphics.Color.ParseColor("#D3D3D3");

		  public static Android.Graphics.Color FinaliseTabBackGround = Android.Graphics.Color.ParseColor("#BFD1D6");

           public static Android.Graphics.Color ButtonEnabled = Android.Graphics.Color.ParseColor("#008AC4");
    }
        #endregion

        #region Intouch-BOCT & Impress-LT Server Type

        /// <summary>
        /// Numbering starts at 1, so default(ServerType), which is 0, is not a named member.
        /// </summary>
        public enum ServerType
        {
			NIPPIntouch=1,
			NIPPImpress,
			LiMA5,
			LiMA6
		}

		/// <summary>
		/// Material  Type
		/// </summary>
		public enum MaterialType
		{
			ICC = 0,
			NICC = 1,
			HG = 2,
			NonICCSerial = 3,
			// the names the screens use for the members above
			NonICC = NICC
		}

		/// <summary>
		/// Language type
		/// </summary>
		public enum LanguageCode
		{
			EN = 0
		}

		/// <summary>
		/// ValidationCode
		/// </summary>
		public enum MaterialValidationResultCodes
		{
			Valid = 0,
			InValid = 1,
			InValidICC = 2,
			InValidNICC = 3,
			SaveOrApprove,
			// the names other callers use for the members above
			Success = Valid,
			Ok = Valid,
			Failure = InValid
		}

		/// <summary>
		/// IccTextType
		/// </summary>
		public enum IccTextId
		{
			DEHD = 0,
			DEDC,
			Prescription
		}

		/// <summary>
		/// ConfigKeyValidationResultCode
		/// </summary>
		public enum ConfigKeyValidationResultCode
		{
			NotRequired = 0,
			RequiredAndValidate = 1,
			RequiredAndNotValidate = 2
		}

		/// <summary>
		/// ValidationType
		/// </summary>
		public enum ValidationType
		{
			OK = 1,
			Error = 2,
			FinishedWithResult = 3,
			// the names the screens use for the members above
			Successful = OK,
			Failed = Error
		}

		/// <summary>
		/// DeliveryType
		/// </summary>
		public enum DeliveryType
		{
			/// <summary>
			/// Numbering starts at 1, so an unset field of this type (0) matches no delivery type.
			/// </summary>
			CustomerDelivery = 1,
			StandardDelivery,
			UnplannedComplaintDelivery,
			CustomerDeliveryReturn,
			StockDeliverySupply,
			StockDeliveryReturn,
			RetailDelivery,
			PlantDelivery,
			DirectDelivery,
			DirectDeliverySTO,
			MultipleDelivery,
			SignPadDelivery,
			StreetFillingDelivery,
			DeliveryTypeWarehouse,
			// the names other callers use for the members above
			DeliveryTypeCustomer = CustomerDelivery,
			DeliveryTypePlant = PlantDelivery
		}

		/// <summary>
		/// Config form type code
		/// </summary>
		public enum ConfigFormTypeCode
		{
			SafetySheet = 1,
			CellarAudit,
			ClosedAccount, 
			LifelineAudit,
			Plant,
			// the names other callers use for the members above
			LifeLine = LifelineAudit,
			UK_LIFELINE = LifelineAudit
        }


		/// <summary>
		/// Determine the delivery type 
		/// </summary>
		public enum DeliveryName
		{
			TripDelivery=1,
			SingleDelivery,
			DirectDelivery,
			MaterialMovement,
			InboundDelivery,
			OutboundDelivery
        }

        /// <summary>
		/// Request types for Delivery Note List
		/// </summary>
		public enum DeliveryDueListRequestTypes
		{
			DeliveryDownloadRequest,
			MenuRequest,
			ShipmentDownloadRequest,
			CustomerDueList,
			// the names the main menu uses for the members above
			Dod = DeliveryDownloadRequest,
			MultipleDeliveryByOrder = CustomerDueList,
			MultipleDeliveryByShipment = ShipmentDownloadRequest
			}


        #endregion Intouch Server Type
		/// <summary>
		/// Determine weather whether to play the success sound or failure sound
		/// </summary>
		/// <summary>
		/// The answer to a question a screen asked for its controller, sent back as the user event
		/// with the question's owner: the controllers take 3 for yes and 4 for no.
		/// </summary>
		public enum UserEvent
		{
			DialogYesSelected = 3,
			DialogNoSelected = 4
		}

		public enum Sound
		{
			SUCCESS = 0,
			FAILURE,
			SkippingScanToast,
			Sound2,
			// the names other callers use for the members above
			BAD = FAILURE,
			Error = FAILURE,
			Failure = FAILURE,
			Beep = SUCCESS,
			// the names the screens use for the members above
			Bad = FAILURE,
			ERROR = FAILURE,
			error = FAILURE,
			e_Error = FAILURE,
			ERROR_SOUND = FAILURE,
			ErrorBeep = FAILURE,
			FalseBeep = FAILURE,
			NoAccess = FAILURE,
			OddSound = FAILURE,
			PopUpDialog = FAILURE,
			alert = FAILURE,
			negative = FAILURE,
			warning = FAILURE,
			Acknowledge = SUCCESS,
			Beep_0 = SUCCESS,
			Rumble = SUCCESS
		}

		/// <summary>
		/// These stay null until UpdateCypherPragma runs, and after it they are never null.
		/// </summary>
		public static string Cypher_Pragma = null;
		public static string Cypher_DB = null;
		//To Check wether it is First Login or Not
		public static bool PasswordChange_Required = false;
		public static string Template = null;
		public static bool IsNavigatingFromConfirmView = true;
		/// <summary>
		/// Version of the application. Retrieved from the dll version number
		/// </summary>
		public static string Version {
			get
			{
				// Concurrent first reads may each build the string, but they all produce the same
				// value.
				if(String.IsNullOrEmpty(cachedVersionNumber))
				{
					AssemblyName assembly = new AssemblyName(typeof(CommonBase).GetTypeInfo().Assembly.FullName);
					cachedVersionNumber = assembly.Version.Major + "." + assembly.Version.MajorRevision + "." + assembly.Version.Minor + "." + assembly.Version.MinorRevision;
				}
				return cachedVersionNumber;
			}
		}

		/// <summary>
		/// Get the local device UTC offset 
		/// </summary>
		public static string LocalUTCOffset{
			get{
				// The calendar's zone only fixes the instant. The offset printed comes from the
				// formatter's default zone, which is the device's zone.
				Java.Util.Date date = Android.Icu.Util.Calendar.GetInstance(Android.Icu.Util.TimeZone.GetTimeZone("GMT"), Java.Util.Locale.Default).Time;
				Android.Icu.Text.DateFormat dateFormat = new Android.Icu.Text.SimpleDateFormat ("Z");
				var timezoneOffset = dateFormat.Format (date);

				// The "Z" pattern gives a form like "+0100" or "-0500". This step guarantees the
				// leading sign.
				if (!timezoneOffset.StartsWith ("-") && !timezoneOffset.StartsWith ("+")) {
					timezoneOffset = timezoneOffset.Insert (0, "+");
				}
				return timezoneOffset;
			}
		}					

		///Remove all the escape charachters present in the raw data
		public static IQueryable<string> RemoveEscapeCharachters(string jsonData){
			// Replacements run in order. The row joiner must become a comma before the bare
			// separator is stripped, or the row boundaries are lost. Quotes are removed first, so
			// the later patterns carry none. A null argument throws.
			return (jsonData.Replace("\"",string.Empty).Replace("]Â§[" , ",").
				Replace("[[", string.Empty).Replace("]]Â§", string.Empty).
				Replace("]]§",string.Empty).Replace("Â§",string.Empty).Replace("[",string.Empty)).Split(new string[]{"],"},StringSplitOptions.None).AsQueryable<string>(); 
		}

    //Converting the raw data just for display purpose
		public static IQueryable<string> ConvertRawData(string jsonData)
		{
       // This keeps quotes inside the values, so it strips and splits on the quoted forms of the
       // bracket patterns.
       return jsonData.Replace("]Â§[",",").Replace("[[\"", string.Empty).Replace("\"]]Â§", string.Empty).Replace("Â§",string.Empty).Replace("[\"",string.Empty).Split(new string[]{"\"],"},StringSplitOptions.None).AsQueryable<string>(); 
		}

		/// <summary>
		/// Plays the rumble.
		/// </summary>
		/// <param name='type'>
		/// SUCCESS if sound should indicate success, FAILURE for the failure tone.
		/// </param>
		public static void playRumble (Sound type){
			// Any failure in vibration or audio is logged and swallowed, so feedback never breaks
			// the calling flow.
			try
			{
				/* using the vibrator*/
				Vibrator vib = (Vibrator)Application.Context.GetSystemService(Context.VibratorService);
				vib.Vibrate(1000);  //When you give short pulses it won't work, and it doesn't work on all devices

				 double duration = 1; // seconds  
				 // This value is used as the sample rate in Hz. Failure uses 8000 and success uses
				 // 4000.
				 int NumberOfSeconds = 8000;  
				 int sampleRate;  
				if (type == Sound.FAILURE)  
				{
					sampleRate = 1900;  
					NumberOfSeconds = 8000;
				}
				else
				{
					sampleRate = 1300;
					NumberOfSeconds = 4000;
				}

				 // With one second, count is 8000 or 4000 samples. NumberOfSeconds/sampleRate is
				 // integer division: 8000/1900 = 4 and 4000/1300 = 3. That gives tones of 2000 Hz
				 // and about 1333 Hz.
				 int count = (int) (duration * NumberOfSeconds);  
				 double[] samples = new double[count];  
				 byte[] generatedSound = new byte[2 * count];  

				 //Sampling the sound here   
				 for (int i = 0; i < count; ++i)  
					samples[i] = Math.Sin(2 * Math.PI * i / (NumberOfSeconds/sampleRate));  

				 int idx = 0;  
				 foreach (double dVal in samples)  
				{  
					// This scales the range -1..1 to the full signed 16-bit range.
					short val = (short)(dVal * 32767);  
					// PCM 16-bit is little-endian, so the low byte is written first.
					generatedSound[idx++] = (byte)(val & 0x00ff);  
					generatedSound[idx++] = (byte)((val & 0xff00) >> 8);  
				}  


         	  // The audio format must match the samples generated: 16-bit PCM at the same rate.
         	  AudioTrack audioTrack = new AudioTrack(Android.Media.Stream.Music, NumberOfSeconds,ChannelOut.Stereo, Android.Media.Encoding.Pcm16bit, count, AudioTrackMode.Static);  
			  audioTrack.Write(generatedSound, 0, count);  

			  audioTrack.MarkerReached += (s, e) => audioTrack.Release();
			  audioTrack.SetNotificationMarkerPosition(count / 4);
			  audioTrack.Play();  	

			}
			catch(Exception ex) {
				NGLog.Logger().Error(ex, "Exception");
					}  
		}

		/// <summary>
		/// Converts string to single value in invariant culture
		/// </summary>
		/// <param name="value"></param>
		/// <returns></returns>
		public static float ToSingleInvariantCulture(string value)
		{
			// A null value gives 0, while bad format or overflow is logged and rethrown to the
			// caller. Parsing ignores the device locale, so "1.5" is always 1.5.
			float floatValue = 0.0f;
			try
			{
				floatValue = Convert.ToSingle(value, System.Globalization.CultureInfo.InvariantCulture);
			}
			catch(Exception ex)
			{
				NGLog.Logger().Error(ex.Message);
				throw ex;
			}
			return floatValue;
		}

		public static string GetTrimmedNumericString(string value)
		{
			string trimmedNumber = string.Empty;

			// Only all-digit strings lose their leading zeros: "00120" becomes "120" and "000"
			// becomes "". "A001" is returned unchanged. An empty string matches and stays empty,
			// while null throws.
			if (new System.Text.RegularExpressions.Regex("^[0-9]*$").IsMatch(value))
				trimmedNumber = value.TrimStart(new char[] { '0' });
			else
				trimmedNumber = value;

			return trimmedNumber;
		}

		/// <summary>
		/// Normalizes the date time stamp.
		/// </summary>
		/// <returns>The date time stamp.</returns>
		/// <param name="timestamp">Timestamp.</param>
		public static string NormalizeDateTimeStamp(string timestamp)
		{
			// Null, empty, the 20000101 prefix and unparseable input all produce an empty string
			// rather than an exception.
			if (string.IsNullOrEmpty(timestamp))
				return string.Empty;
			if (timestamp.StartsWith("20000101"))
				return string.Empty;
			DateTime dt;
			try
			{
				// The input must match "yyyyMMdd HH:mm:ss" exactly. The output is "yyyy-MM-dd
				// HH:mm:ss". A null provider means the current culture is used.
				dt = DateTime.ParseExact(timestamp, "yyyyMMdd HH:mm:ss", null);
				return dt.ToString("yyyy-MM-dd HH:mm:ss");
			}
			catch
			{
				return string.Empty;
			}
		}

		/// <summary>
		/// Clears the sign model. 
		/// </summary>
		public static void ClearSignModel()
		{
			// Only the first entry of each array is cleared, along with the driver-signed flag.
			signModel.Sign[0] = null;
			signModel.ReceiverName[0] = null;
			signModel.HasDriverSigned = false;
			signModel.Bitmap[0] = null;
		}

		/// <summary>
		/// Determine if the upload to the server is required or not
		/// </summary>
		public static bool IsUploadRequired(string timeIntervalToUpload)
		{
			var lastUploadedTime =  CommonBase.LastUploadedTime;
			// This returns false until LastUploadedTime has been set at least once.
			if (lastUploadedTime.Equals(DateTime.MinValue))
			{
				return false;
			}
			// The interval is in seconds and is compared with UtcNow, so LastUploadedTime must be
			// UTC. For example, with "300": an upload 200 s ago gives +100, so no upload; 400 s
			// ago gives -100, so an upload is required. Non-numeric text throws.
			var interval = (lastUploadedTime.AddSeconds(Convert.ToDouble(timeIntervalToUpload)) - DateTime.UtcNow).TotalSeconds;
			if (interval > 0)
			{
				return false;
			}
			return true;
		}

		public static void UpdateCypherPragma() {
			// Missing keys give an empty string, so the three fields are never null after this
			// call.
			ISharedPreferences prefs = Application.Context.GetSharedPreferences ("Cypher_PRAGMA", FileCreationMode.Private);
			Cypher_Pragma = prefs.GetString ("Cypher_PRAGMA_Code", string.Empty);
			Cypher_DB = prefs.GetString ("Cypher_PRAGMADB_Code", string.Empty);
			Template = prefs.GetString ("Server_Template_Type", string.Empty);
		}
		/// <summary>
		/// Gets the default language code.
		/// </summary>
		public static string DefaultLanguageCode = "EN";

		public static string GetCypherDBValue(string data) {
				// The input must be valid Base64. Invalid input throws FormatException and null
				// throws ArgumentNullException.
				byte[] bytes = Convert.FromBase64String (data);
				return System.Text.Encoding.UTF8.GetString (bytes, 0, bytes.Length);
		}
		public static string GetFormatedQuantity(string quantity)
		{
			// Only '.' is treated as the decimal separator. "5,000" is returned unchanged.
			if (quantity.IndexOf('.') >= 0) {
				// "5.000" gives "5", and "5.50" is kept as it is. "5." throws, as does a fraction
				// part too long for Int32.
				var quantityFloatingValue = Convert.ToInt32 (quantity.Split ('.') [1]);
				if (0 >= quantityFloatingValue) {
					return quantity.Split ('.') [0];
				}
				return quantity;
			}
			return quantity;
		}
		
		/// <summary>
		/// Added for nipp xml file beautify
		/// </summary>
		/// <param name="xml"></param>
		/// <returns></returns>
		public static string Beautify(string xml)
		{
			var sb = new StringBuilder();
			// Invalid XML throws here, and nothing is written.
			var element = XElement.Parse(xml);

			XmlWriterSettings settings = new XmlWriterSettings();
			settings.OmitXmlDeclaration = true;
			settings.Indent = true;
			// The output has no XML declaration, and each attribute goes on its own indented line.
			settings.NewLineOnAttributes = true;
			using (XmlWriter xmlWriter = XmlWriter.Create(sb, settings))
			{
				element.Save(xmlWriter);
			}
			return sb.ToString();
		}

    }
}
