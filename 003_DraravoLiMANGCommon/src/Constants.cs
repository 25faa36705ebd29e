/*
 * Provides the fixed strings, numbers and enums that other parts of the program compare against,
 * grouped by kind into nested types. ConfigValue holds setting values, KeyCode holds key names in
 * three regions, GroupCode holds section names, and the small classes and enums cover dialog
 * types, response letters, views, events and result codes. The lower block re-exports many
 * ConfigValue and KeyCode entries as top-level aliases through constant expressions, so editing a
 * source value also changes its alias, while members written as their own literals keep their
 * value. Every field is a const and nothing holds state, so no call order applies. Several enums
 * set explicit bases (300, 400, 10000, 10100) and the context slots start at 9101, which keeps
 * those number ranges apart.
 */
using Draravo.LiMA_NG.Model;
using System;

namespace Draravo.LiMA_NG.Common
{
    /// <summary>
    /// Every field here is a const, so its value is compiled into each caller at build time; after
    /// changing a string or number, each project that reads it must be rebuilt before it sees the
    /// new value.
    /// </summary>
    public static class Constants
    {
        /// <summary>
        /// Kept as a string so the leading zeros survive: "005" is not equal to "5", and a type id
        /// held as a number would not match it without formatting first.
        /// </summary>
        public const string RecallReasonCodeTypeId = "005";

        /// <summary>
        /// Not declared static like its siblings, so it can be instantiated, though an instance
        /// carries no members beyond these two constants.
        /// </summary>
        public class MessageDialogType
        {
            public const string MessageTypeOk = "OK";
            /// <summary>
            /// The value is the single word "Cancel", so a string test for this dialog type must
            /// compare against "Cancel" and not against the member name.
            /// </summary>
            public const string MessageTypeOKAndCancel = "Cancel";
        }

        /// <summary>
        /// Plain string values; C# string equality is ordinal and case-sensitive, so a value read
        /// as "YES" or "yes" is not equal to Yes here unless the comparison is made
        /// case-insensitive.
        /// </summary>
        public static class ConfigValue
        {
            /// <summary>
            /// Yes, No, Never and Question are four separate strings, so a value of "Never" does
            /// not compare equal to No; a check that treats Never like No has to test both.
            /// </summary>
            public const string Yes = "Yes";
            public const string No = "No";
            public const string Never = "Never";
            public const string Question = "Question";
            public const string GasCode = "ByGasCode";
            /// <summary>
            /// The three check-digit values share the prefix "Modulo10", so a prefix test matches
            /// all of them, while an equality test picks exactly one.
            /// </summary>
            public const string CtrlDigitAlpha = "Modulo10Alpha";
            public const string CtrlDigitNum = "Modulo10Num";
            public const string CtrlDigitBaltic = "Modulo10Baltic";
            public const string Ships = "Ships";
            public const string Returns = "Returns";
            public const string Auto = "Auto";
            /// <summary>
            /// The value is "Num", shorter than the member name; a setting holding "Numeric" would
            /// not match it.
            /// </summary>
            public const string Numeric = "Num";
            public const string Alpha = "Alpha";
            public const string Order = "Order";
            public const string Direct = "Direct";
            /// <summary>
            /// The member names are upper case but the values are "Blank", "Point" and "Comma" in
            /// mixed case, and a case-sensitive test needs that exact casing.
            /// </summary>
            public const string BLANK = "Blank";
            public const string POINT = "Point";
            public const string COMMA = "Comma";
            public const string SerialOnly = "SerialOnly";
            public const string WithWeight = "WithWeight";
            public const string WithGascode = "WithGascode";
            public const string HomeCare = "HomeCare";
            public const string Always = "Always";
            /// <summary>
            /// Unlike most values in this class, the string is all upper case, so "Enable" would
            /// not match it.
            /// </summary>
            public const string ENABLE = "ENABLE";
            public const string ZPL = "ZPL";
            public const string Line = "Line"; 
            /// <summary>
            /// Holds "Yes w name" with spaces; an equality test against Yes does not match it,
            /// though a test that the value starts with "Yes" would match both.
            /// </summary>
            public const string YesWName = "Yes w name"; 
            /// <summary>
            /// The three values of one choice: "All", "Customer" and "Stock", each a bare word
            /// compared as a whole string.
            /// </summary>
            public const string DifotNeededForAll = "All";
            public const string DifotNeededForCustomer = "Customer";
            public const string DifotNeededForStock = "Stock";
        }

        /// <summary>
        /// Where these names serve as keys of a string-keyed collection with the default comparer,
        /// two members with equal values address the same entry; a few members here do share a
        /// value, such as ListICC and lstICC, or DeliveryNo and DeliveryNumber.
        /// </summary>
        public static class KeyCode
        {
            #region Single Delivery
            /// <summary>
            /// Values mix PascalCase and camelCase; since keys match case-sensitively, the casing
            /// of each value is part of the key and must be kept as written.
            /// </summary>
            public const string DoesUsePreloadedVehicle = "DoesUsePreloadedVehicle";
            public const string DeleteTrip = "DeleteTrip";
            public const string ScreenCode = "screenCode";
            public const string Message = "message";
            public const string Sync = "sync";
            public const string TripAdapter = "tripAdapter";
            public const string AmendLoadDataLst = "amendLoadDataLst";
            public const string ListDataHeader = "listDataHeader";
            public const string IccLoadItemTotalCount = "iccLoadItemTotalCount";
            public const string NiccLoadItemTotalCount = "niccLoadItemTotalCount";
            public const string LblICCText = "lblICCText";
            public const string ParsedPrintingLayout = "ParsedPrintingLayout";
            /// <summary>
            /// "delivery_number" and "delivery_id" are distinct from the DeliveryNumber and
            /// DeliveryId keys further down, which hold "DeliveryNumber" and "DeliveryId" without
            /// the underscore and in a different case.
            /// </summary>
            public const string Delivery_number = "delivery_number";
            public const string Delivery_id = "delivery_id";
            public const string SignLayoutEnabled = "signLayoutEnabled";
            public const string SignLayoutIsBlank = "signLayoutIsBlank";
            public const string DataModel = "dataModel";
            public const string LstSupply = "lstSupply";
            public const string LstReturn = "lstReturn";
            public const string RcvrNameText = "rcvrNameText";
            public const string ProcessMissingPrintImageMessage = "ProcessMissingPrintImageMessage";
            public const string PatientDetails = "PatientDetails";
            /// <summary>
            /// The value starts with a lower-case e, like the member name, so "EMessage" or
            /// "Message" would be different keys; Message above holds "message".
            /// </summary>
            public const string eMessage = "eMessage";
            public const string ShowAlertDialogueYesNo = "ShowAlertDialogueYesNo";
            public const string QPrint = "QPrint";
            public const string SignModelBitmap = "signModelBitmap";
            public const string LogoBitmap = "logoBitmap";
            public const string TripDelivery = "TripDelivery";
            public const string Status = "Status";
            public const string ReturnClicked = "ReturnClicked";
            public const string DeliveryItemActualCount = "DeliveryItemActualCount";
            /// <summary>
            /// SelectedCode ("SelectedCode") and SelctdCode ("selctdCode") are two different keys,
            /// differing in both spelling and case, so code writing one and reading the other would
            /// not find the entry.
            /// </summary>
            public const string SelectedCode = "SelectedCode";
            public const string SelectedBarcode = "SelectedBarcode";
            public const string ReasonCodeId = "ReasonCodeId";
            public const string SelctdCode = "selctdCode";
            public const string ApplyForAll = "applyForAll";
            public const string LastSelectedRow = "lastSelectedRow";
            public const string DifotItemsList = "difotItemsList";
            public const string ToggleKeypad = "ToggleKeypad";
            public const string ToggleMaterialKeypad = "ToggleMaterialKeypad";
            public const string IsConfirmRequired = "isConfirmRequired";
            public const string IsTempTagAllowed = "isTempTagAllowed";
            public const string BarcodeList = "barcodeList";
            /// <summary>
            /// The value is "IsSupplyquantity", not the member name; anything that builds this key
            /// from text must use that exact spelling and casing.
            /// </summary>
            public const string IsSupplyQty = "IsSupplyquantity";
            public const string TvMemoDescription = "tvMemoDescription";
            public const string LstMemoPhrase = "lstMemoPhrase";
            public const string LstMemoSubject = "lstMemoSubject";
            public const string LstCustomer = "lstCustomer";
            public const string SelectedMaterialNumber = "selectedMaterialNumber";
            public const string ComplaintReasonCodeList = "ComplaintReasonCodeList";
            public const string ActionResultCode = "actionResultCode";
            public const string ParsedDate = "ParsedDate";
            public const string SelectedDate = "SelectedDate";
            public const string ItemId = "itemId";
            public const string Action_flag = "action_flag";
            public const string SelectedMemoPhraseIndex = "selectedMemoPhraseIndex";
            public const string EtMemoTextSetSelection = "etMemoTextSetSelection";
            public const string MaterialEntry = "materialEntry";
            public const string QntyEntry = "qntyEntry";
            public const string IsDataChanged = "isDataChanged";
            public const string VehicleCode = "vehicleCode";
            public const string LstVehicleCode = "lstVehicleCode";
            public const string SelectedIndex = "selectedIndex";
            public const string DefaultVehicleCode = "defaultVehicleCode";
            public const string SpecialInstructionCount = "SpecialInstructionCount";
            public const string Position = "Position";
            public const string RcvrName = "rcvrName";
            public const string SignLayoutVisibility = "signLayoutVisibility";
            public const string IsBatchBarcode = "IsBatchBarcode";
            public const string DeliveryItemPlanned = "DeliveryItemPlanned";
            public const string BatchManagedNICCItems = "BatchManagedNICCItems";
            public const string DifotItems = "difotItems";
            public const string IsBatchItem = "IsBatchItem";
            /// <summary>
            /// Twelve count keys cover three item groups (icc, nicc, service), each with Act and
            /// Pln and each again with an R variant; for example the nicc group gives
            /// niccActTotalCount, niccPlnTotalCount, niccRActTotalCount and niccRPlnTotalCount.
            /// </summary>
            public const string IccActTotalCount = "iccActTotalCount";
            public const string IccPlnTotalCount = "iccPlnTotalCount";
            public const string IccRActTotalCount = "iccRActTotalCount";
            public const string IccRPlnTotalCount = "iccRPlnTotalCount";
            public const string NiccActTotalCount = "niccActTotalCount";
            public const string NiccPlnTotalCount = "niccPlnTotalCount";
            public const string NiccRActTotalCount = "niccRActTotalCount";
            public const string NiccRPlnTotalCount = "niccRPlnTotalCount";
            public const string ServiceActTotalCount = "serviceActTotalCount";
            public const string ServicePlnTotalCount = "servicePlnTotalCount";
            public const string ServiceRActTotalCount = "serviceRActTotalCount";
            public const string ServiceRPlnTotalCount = "serviceRPlnTotalCount";
            /// <summary>
            /// Six totals repeat the same groups without the Act or Pln split: icc, nicc and
            /// service, each with and without R.
            /// </summary>
            public const string IccTotalCount = "iccTotalCount";
            public const string NiccTotalCount = "niccTotalCount";
            public const string ServiceTotalCount = "serviceTotalCount";
            public const string IccRTotalCount = "iccRTotalCount";
            public const string NiccRTotalCount = "niccRTotalCount";
            public const string ServiceRTotalCount = "serviceRTotalCount";
            /// <summary>
            /// Both values start with "planned" in lower case, unlike PlannedQuantity and the
            /// Planned* keys further down, which start upper case; they are separate keys.
            /// </summary>
            public const string PlannedSupQty = "plannedSupQty";
            public const string PlannedRetQty = "plannedRetQty";
            public const string TvSupplyCounterText = "tvSupplyCounterText";
            public const string TvReturnCounterText = "tvReturnCounterText";
            public const string AdapterType = "adapterType";
            public const string Reset = "Reset";
            public const string IsFromDifot = "IsFromDifot";
            public const string ReasonCodeCount = "ReasonCodeCount";
            public const string TripDeliveryItems = "TripDeliveryItems";
            public const string BindExpandableListView = "BindExpandableListView";
            public const string TempBarcodeCount = "TempBarcodeCount";
            public const string RenderedText = "RenderedText";
            public const string BatchDeliveryNumber = "BatchDeliveryNumber";
            public const string IsDuplicateBarcode = "IsDuplicateBarcode";
            public const string ValidationMsg = "ValidationMsg";
            public const string IsFinaliseTabClicked = "IsFinaliseTabClicked";
            public const string DisableReturnTab = "DisableReturnTab";
            public const string DisableSupplyTab = "DisableSupplyTab";
            public const string ReasonCodes = "ReasonCodes";
            public const string FinaliseTabBackGroundColor = "FinaliseTabBackGroundColor";
            public const string MoveToFinaliseTab = "MoveToFinaliseTab";
            /// <summary>
            /// The member name is camelCase like its value, unlike its neighbours; callers refer to
            /// it as KeyCode.tripMemoInfo.
            /// </summary>
            public const string tripMemoInfo = "tripMemoInfo";
            public const string NGroupList = "nGroupList";
            public const string StrMemoCountLable = "strMemoCountLable";
            public const string LoadedItemCount = "loadedItemCount";
            public const string LoadedItemWeight = "loadedItemWeight";
            public const string SubmitValidation = "SubmitValidation";
            public const string MemoSubject = "MemoSubject";
            public const string MemoDetails = "MemoDetails";
            public const string MemoSubjectId = "MemoSubjectId";
            /// <summary>
            /// The value spells "Pharse" exactly as the member does; renaming the member leaves the
            /// key unchanged, but editing the string changes the key for every user of this member.
            /// </summary>
            public const string MemoPharseId = "MemoPharseId";
            public const string BeginOdometer = "BeginOdometer";
            public const string ConfirmOdometer = "ConfirmOdometer";
            public const string AskForOdometer = "AskForOdometer";
            public const string IsRequestFromFinalise = "IsRequestFromFinalise";
            public const string TransactionSendGasCode = "TransactionSendGasCode";
            public const string PalletID = "PalletID";
            public const string SelectedHU = "SelectedHU";
            public const string HasUnplannedItems = "HasUnplannedItems";
            public const string GeoCodeUploadInterval = "GeoCodeUploadInterval";
            public const string GeoCodeDifference = "GeoCodeDifference";
            public const string CheckForUnplannedItems = "CheckForUnplannedItems";
            public const string ToBreak = "ToBreak";
            public const string CaptureShiftDateTimeValidation = "CaptureShiftDateTimeValidation";
            /// <summary>
            /// AskforOdometerTwice, AskForOdometer and ConfirmOdometer are three separate strings;
            /// note the lower-case f in this value, so "AskForOdometerTwice" would not match it.
            /// </summary>
            public const string AskforOdometerTwice = "AskforOdometerTwice";
            public const string IsBroken = "IsBroken";
            public const string AssignedToDiffDelivery = "AssignedToDiffDelivery";
            public const string DeleteAll = "DeleteAll";
            public const string PalletList = "PalletList";
            public const string NonPalletList = "NonPalletList";
            public const string ConcentratorSerialNbrValidation = "ConcentratorSerialNbrValidation";
            public const string LDBSerialNbrValidation = "LDBSerialNbrValidation";
            /// <summary>
            /// The value keeps the spelling "Assigened" used by the member name; it is distinct
            /// from AssignedToDiffDelivery, which is spelled differently.
            /// </summary>
            public const string AssigenedToDifferentCustomer = "AssigenedToDifferentCustomer";
            public const string IsHomecareDelivery = "IsHomecareDelivery";
            /// <summary>
            /// Recall, Expiry and RecallandExpiry are three independent keys; the third is its own
            /// string with a lower-case "and", not built by joining the first two.
            /// </summary>
            public const string Recall = "Recall";
            public const string Expiry = "Expiry";
            public const string RecallandExpiry = "RecallandExpiry";
            public const string BatchNbr = "BatchNbr";
            public const string IsValid = "IsValid";
            public const string AddServiceAccordian = "AddServiceAccordian";
            public const string ExpiredCylinderBarcodes = "ExpiredCylinderBarcodes";
            public const string UpdateLoadTable = "UpdateLoadTable";
            public const string CyroBatchMaterial = "CyroBatchMaterial";
            public const string DriverName = "DriverName";
            public const string GetSerialMaterialAuto = "GetSerialMaterialAuto";
            public const string QuantityExceededItems = "QuantityExceededItems";
            public const string UnplannedItems = "UnplannedItems";
            public const string EnableUnplannedMaterialPopup = "EnableUnplannedMaterialPopup";
            public const string MostUsed = "MostUsed";
            public const string CustomerSig = "CustomerSig";
            public const string HasDriverSigned = "HasDriverSigned";
            public const string CheckCylinderMaintenanceDate = "CheckCylinderMaintenanceDate";
            public const string SkipCylinderDateExpiry = "SkipCylinderDateExpiry";
            public const string ExpiredCylinderMaintainenceDate = "ExpiredCylinderMaintainenceDate";
            public const string BatchNbrDeliveryNote = "BatchNbrDeliveryNote";
            public const string AvailableMemLimit = "AvailableMemLimit";
            public const string NbrDaysForKeepingCylinderMaster = "NbrDaysForKeepingCylinderMaster";
            public const string eSignatureRequired = "eSignatureRequired";
            public const string CaptureDifot = "CaptureDifot";
            public const string DifotEnabledForReturns = "DifotEnabledForReturns";
            public const string DifotForCustReturnDel = "DifotForCustReturnDel";
            public const string DifotEnabledForOverPlan = "DifotEnabledForOverPlan";
            /// <summary>
            /// Key names only, compared as strings; PaymentReconciliation and MinimumPasswordLength
            /// sit in this region as plain entries like the rest.
            /// </summary>
            public const string PaymentReconciliation = "PaymentReconciliation";
            public const string MinimumPasswordLength = "MinimumPasswordLength";
            public const string DeliveryPriorityFlag = "DeliveryPriorityFlag";
            public const string PriorityColumnShow = "PriorityColumnShow";
            #endregion

            #region Direct Delivery
            /// <summary>
            /// Direct Delivery region; many of these keys are re-exported by name in the alias
            /// block at the end of the outer class.
            /// </summary>
            public const string AskForReference = "AskForReference";
            public const string AskForDeliveyNbr = "AskForDeliveyNbr";
            public const string AskForQuantityDelivery = "AskForQuantityDelivery";
            public const string AskForQuantityReturn = "AskForQuantityReturn";
            public const string AllowChgAfterReceipt = "AllowChgAfterReceipt";
            /// <summary>
            /// DeliveryNbrSize, DeliveryNbrFixed and DeliveryNbrType form one set of keys, as do
            /// the SerialNbr, ProdCode, TempTag and CustomerNbr keys below, which use the same
            /// Size, Fixed and Type suffixes where present.
            /// </summary>
            public const string DeliveryNbrSize = "DeliveryNbrSize";
            public const string DefaultDeliverNbr = "DefaultDeliverNbr";
            public const string DeliveryNbrFixed = "DeliveryNbrFixed";
            public const string DeliveryNbrType = "DeliveryNbrType";
            public const string UseAccuracyCheck = "UseAccuracyCheck";
            public const string UseTempTagDirectDelivery = "UseTempTagDirectDelivery";
            public const string TempTagDirectDeliveryRanges = "TempTagDirectDeliveryRanges";
            public const string AskForProductCode = "AskForProductCode";
            public const string DirectDeliveryeSignatureCaptureEnabled = "DirectDeliveryeSignatureCaptureEnabled";
            public const string DirectDelSignatureEnabled = "DirectDelSignatureEnabled";
            public const string DirectDelSignatureBlock = "DirectDelSignatureBlock";
            public const string UseTempTag = "UseTempTag";
            public const string SerialNbrValidation = "SerialNbrValidation";
            /// <summary>
            /// The alias AllowMultipleScansKey at the end of the outer class is defined from this
            /// member, so its value is "AllowMultipleDeliver".
            /// </summary>
            public const string AllowMultipleDeliver = "AllowMultipleDeliver";
            public const string SerialNbrSize = "SerialNbrSize";
            public const string ProdCodePosition = "ProdCodePosition";
            public const string SerialNbrType = "SerialNbrType";
            public const string SerialNbrFixed = "SerialNbrFixed";
            /// <summary>
            /// SerialNbrTrim, ValidSerialChar and ValidSerialCharLDB are separate strings; the LDB
            /// variant is its own key and not a suffix added at run time.
            /// </summary>
            public const string SerialNbrTrim = "SerialNbrTrim";
            public const string ValidSerialChar = "ValidSerialChar";
            public const string ValidSerialCharLDB = "ValidSerialCharLDB";
            public const string AllowUnknownProdCodes = "AllowUnknownProdCodes";
            public const string AutoCreateLU = "AutoCreateLU";
            public const string ProdCodeType = "ProdCodeType";

            public const string FullEmptyKey = "FullEmptyKey";
            /// <summary>
            /// The value contains an underscore, "DirectDel_CustomerSig", and differs from
            /// CustomerSig, which holds "CustomerSig".
            /// </summary>
            public const string DirectDelCustomerSig = "DirectDel_CustomerSig";
            public const string EnableGeoLocCap = "EnableGeoLocCap";
            public const string Done = "Done";
            public const string TempTagSize = "TempTagSize";
            public const string TempTagFixed = "TempTagFixed";
            public const string GetSerialMaterialKey = "GetSerialMaterialKey";
            public const string GetSerialMaterialTrip = "GetSerialMaterialTrip";
            public const string DirectDeliveyFinalize = "DirectDeliveyFinalize";
            public const string SmartBarcodeDetection = "SmartBarcodeDetection";
            public const string PrintDelivery = "PrintDelivery";
            public const string PrintAfter = "PrintAfter";
            public const string AskForNonSerials = "AskForNonSerials";
            public const string PrintModeZebra = "PrintModeZebra";
            public const string TDGTreatEmpties = "TDGTreatEmpties";
            public const string IsDownload = "IsDownload";
            public const string ConfirmKeyedSerial = "ConfirmKeyedSerial";
            public const string CustomerNbrPrefix = "CustomerNbrPrefix";
            public const string CustomerNbrSize = "CustomerNbrSize";
            public const string CustomerNbrType = "CustomerNbrType";
            public const string CustomerPrintOutputSort = "CustomerPrintOutputSort";
            /// <summary>
            /// The values are "SerialNbr" and "ScanTime", shorter than the member names; a stored
            /// value must match these strings, not the names.
            /// </summary>
            public const string SerialNbrSorting = "SerialNbr";
            public const string ScanTimeSorting = "ScanTime";
            public const string DateFormat = "DateFormat";
            public const string TimeFormat = "TimeFormat";
            public const string Approved = "Approved";

            /// <summary>
            /// Mode and Data are also used by the outer class, which re-exports Mode as
            /// Constants.Mode.
            /// </summary>
            public const string Mode = "Mode";
            public const string Data = "Data";

            /// <summary>
            /// IsICC, IsReturn, IsScanned, IsSingleDelivery and IsConfirmFlag are re-exported under
            /// the same names on the outer class, so Constants.IsICC and Constants.KeyCode.IsICC
            /// hold the same string.
            /// </summary>
            public const string IsICC = "IsICC";
            public const string IsFromTrip = "IsFromTrip";
            public const string Item = "Item";
            public const string Items = "Items";
            public const string SelectedItems = "SelectedItems";
            public const string HoldingItems = "HoldingItems";
            public const string InventoryItems = "InventoryItems";
            public const string Customers = "Customers";
            public const string Inventory = "Inventory";
            public const string CustomerInventoryId = "CustomerInventoryId";
            public const string InventoryItemId = "InventoryItemId";
            public const string CustomerId = "CustomerId";
            public const string CustomerName = "CustomerName";
            public const string CustomerAddress = "CustomerAddress";
            public const string CustomerNumber = "CustomerNumber";
            public const string ContactName = "ContactName";
            public const string ContactPhone = "ContactPhone";
            public const string PostalCode = "PostalCode";
            public const string Barcode = "Barcode";
            public const string Serial = "Serial";
            public const string ConfirmBarcode = "ConfirmBarcode";
            public const string MaterialId = "MaterialId";
            public const string MaterialType = "MaterialType";
            public const string MaterialNumber = "MaterialNumber";
            public const string MaterialDescription = "MaterialDescription";
            public const string SerialNumber = "SerialNumber";
            public const string Quantity = "Quantity";
            public const string NewQuantity = "NewQuantity";
            public const string OldQuantity = "OldQuantity";
            public const string AskQuantity = "AskQuantity";
            public const string AddTempTagMaterial = "AddTempTagMaterial";
            public const string BatchEnalbled = "BatchEnalbled";
            public const string Delivery = "Delivery";
            public const string DeliveryId = "DeliveryId";
            public const string DeliveryNumber = "DeliveryNumber";
            public const string Material = "Material";
            public const string ReceiverName = "ReceiverName";
            public const string DeleteMessage = "DeleteMessage";
            public const string PopUpMessage = "PopUpMessage";
            public const string PrintMessage = "PrintMessage";
            public const string DisplayStatus = "DisplayStatus";
            public const string ManualEntry = "ManualEntry";
            public const string ConfirmADRDelete = "ConfirmADRDelete";
            public const string ConfirmADRPrint = "ConfirmADRPrint";

            /// <summary>
            /// The single-letter codes "i", "n" and "h" are repeated as separate literals on the
            /// outer class (i, n, h, MaterialTypeIcc, MaterialTypeNonIcc); they stay equal only
            /// while both places are edited together.
            /// </summary>
            public const string TypeICC = "i";
            public const string TypeNICC = "n";
            public const string TypeHG = "h";
            /// <summary>
            /// "ICC" and "NICC" differ in case from Icc and Nicc further down ("Icc", "Nicc"), so
            /// they are four distinct keys.
            /// </summary>
            public const string ICC = "ICC";
            public const string NICC = "NICC";
            public const string HG = "HG";
            public const string Supply = "Supply";
            public const string Return = "Return";
            public const string Finalize = "Finalize";
            public const string Download = "Download";
            public const string Processing = "Processing";

            public const string ConfirmItems = "ConfirmItems";
            public const string CurrentItems = "CurrentItems";
            public const string ActualItems = "ActualItems";
            public const string PlannedItems = "PlannedItems";
            public const string SupplyItems = "SupplyItems";
            public const string ReturnItems = "ReturnItems";
            public const string DeliveryItems = "DeliveryItems";
            public const string DeliveryProcessingItems = "DeliveryProcessingItems";
            public const string DeliveryItem = "DeliveryItem";
            public const string ICCSupply = "ICCSupply";
            public const string ICCReturn = "ICCReturn";
            public const string NICCSupply = "NICCSupply";
            public const string NICCReturn = "NICCReturn";
            /// <summary>
            /// Twelve keys cover Actual and Planned, times Supply and Return, each as a whole and
            /// split into ICC and NICC; for example ActualReturnNICC is the NICC part of
            /// ActualReturn.
            /// </summary>
            public const string ActualSupply = "ActualSupply";
            public const string ActualSupplyICC = "ActualSupplyICC";
            public const string ActualSupplyNICC = "ActualSupplyNICC";
            public const string ActualReturn = "ActualReturn";
            public const string ActualReturnICC = "ActualReturnICC";
            public const string ActualReturnNICC = "ActualReturnNICC";
            public const string PlannedSupply = "PlannedSupply";
            public const string PlannedSupplyICC = "PlannedSupplyICC";
            public const string PlannedSupplyNICC = "PlannedSupplyNICC";
            public const string PlannedReturn = "PlannedReturn";
            public const string PlannedReturnICC = "PlannedReturnICC";
            public const string PlannedReturnNICC = "PlannedReturnNICC";

            public const string PurchaseOrder = "PurchaseOrder";
            /// <summary>
            /// The outer class repeats this value as the literal
            /// ModeCreateOrUpdateDeliveryProcessingData; the two stay equal only while both are
            /// edited together.
            /// </summary>
            public const string CreateOrUpdateDeliveryProcessingData = "CreateOrUpdateDeliveryProcessingData";
            public const string DeleteDeliveryItemActual = "DeleteDeliveryItemActual";
            public const string DeliveryModel = "DeliveryModel";
            public const string IsReturn = "IsReturn";
            public const string IsUpsert = "IsUpsert";
            public const string IsConcentratorInstall = "IsConcentratorInstall";
            public const string IsScanned = "IsScanned";
            public const string IsManualEntry = "IsManualEntry";
            public const string IsProcessing = "IsProcessing";
            public const string IsSingleDelivery = "IsSingleDelivery";
            public const string DeliveryProcessingData = "DeliveryProcessingData";
           
            public const string IsConfirmFlag = "IsConfirmFlag";
            /// <summary>
            /// "CreateOrUpdateActualItemForImpress" starts with "CreateOrUpdateActualItem", so a
            /// prefix test on the shorter key matches both, and only an equality test tells them
            /// apart.
            /// </summary>
            public const string CreateOrUpdateActualItem = "CreateOrUpdateActualItem";
            public const string CreateOrUpdateActualItemForImpress = "CreateOrUpdateActualItemForImpress";
            public const string ErrorMsg = "ErrorMsg";
            public const string ReturnQty = "ReturnQty";
            public const string SupplyQty = "SupplyQty";
            public const string SectionExpandMessage = "SectionExpandMessage";
            public const string ExpandedGroup = "ExpandedGroup";
            public const string IsSupply = "IsSupply";
            public const string InvalidMaterial = "InvalidMaterial";
            public const string ValidMaterial = "ValidMaterial";
            public const string ActualQuantity = "ActualQuantity";
            public const string PlannedQuantity = "PlannedQuantity";
            public const string CheckQuantity = "CheckQuantity";
            public const string SupplyQuantity = "SupplyQuantity";
            public const string ReturnQuantity = "ReturnQuantity";
            public const string GetMaterialType = "GetMaterialType";
            public const string UploadDelivery = "UploadDelivery";
            public const string DeleteDelivery = "DeleteDelivery";
            public const string DeleteADR = "DeleteADR";
            public const string ChangeStatus = "ChangeStatus";
            public const string BatchManagement = "BatchManagement";
            public const string AccuracyCheck = "AccuracyCheck";
            public const string UnknownBarcode = "UnknownBarcode";
            public const string Section = "Section";
            public const string Image = "Image";
            public const string CanSign = "CanSign";
            public const string HasSigned = "HasSigned";
            public const string SignImage = "SignImage";
            public const string Address = "Address";
            public const string SpecialInstructions = "SpecialInstructions";
            public const string GetDeliveryItemPlanned = "GetDeliveryItemPlanned";
            public const string PrintType = "PrintType";
            public const string AddMaterial = "AddMaterial";
            public const string AddMaterialManuallyPopup = "AddMaterialManuallyPopup";
            public const string MaterialDeterminationFailedMsg = "MaterialDeterminationFailedMsg";
            public const string MaterialArray = "MaterialArray";
            public const string ProcessNewMaterial = "ProcessNewMaterial";
            public const string UpdateBarcodeToPlannedMaterial = "UpdateBarcodeToPlannedMaterial";
            public const string ModelItems = "ModelItems";
            public const string RequestType = "RequestType";
            public const string TempTag = "TempTag";
            public const string SwitchtoOffline = "SwitchtoOffline";
            public const string SwitchtoOnline = "SwitchtoOnline";
            public const string OnlineContainerCheck = "OnlineContainerCheck";
            public const string AddTempTagConfirmation = "AddTempTagConfirmation";
            public const string MissingMaterial = "MissingMaterial";
            public const string FinalizeDelivery = "FinalizeDelivery";
            public const string NoMaterialForDelivery = "NoMaterialForDelivery";
            public const string NICCNotConfirmed = "NICCNotConfirmed";
            public const string ConfirmOveridePendingOrder = "ConfirmOveridePendingOrder";
            public const string ValidateSelectMaterial = "ValidateSelectMaterial";
            public const string SpecialInstruction = "SpecialInstruction";
            public const string CustomerDetails = "CustomerDetails";
            public const string CreateDeliveryItem = "CreateDeliveryItem";
            public const string ProcessCreateOrUpdateDeliveryProcessingData = "ProcessCreateOrUpdateDeliveryProcessingData";
            public const string ICCItemsToDelete = "ICCItemsToDelete";
            public const string NICCItemsToDelete = "NICCItemsToDelete";
            /// <summary>
            /// The value starts with a lower-case b, "barcodeEntry", and is separate from Barcode
            /// ("Barcode") and BarcodeCode ("BarcodeCode").
            /// </summary>
            public const string BarcodeEntry = "barcodeEntry";
            public const string ParentDelivery = "parentDelivery";
            public const string IsBarcodeScaned = "isBarcodeScaned";
            public const string DeliveryNumberForBatch = "deliveryNumberForBatch";
            public const string SingleDelivery = "SingleDelivery";
            public const string IsTempTag = "isTempTag";
            public const string MaterialQuantity = "materialQuantity";
            /// <summary>
            /// "UOM" here and Uom ("Uom") further down differ only in case, so they are two keys;
            /// materialUOM is a third.
            /// </summary>
            public const string UOM = "UOM";
            public const string IsReturnTabClicked = "isReturnTabClicked";
            public const string ValidateVendorBatchManagement = "ValidateVendorBatchManagement";
            public const string GetAllValidationForBatch = "GetAllValidationForBatch";
            public const string IsBatchManadatory = "IsBatchManadatory";
            public const string ValidateBatchNumber = "ValidateBatchNumber";
            public const string ValidateBlockedBatchNumber = "ValidateBlockedBatchNumber";
            public const string ValidateEnteredBatchData = "ValidateEnteredBatchData";
            public const string BatchNumberMandatory = "BatchNumberMandatory";
            public const string BatchNumberBlocked = "BatchNumberBlocked";
            public const string InvalidBatchNumber = "InvalidBatchNumber";
            public const string SaveNICCBatchData = "SaveNICCBatchData";
            public const string QuantityDifferMessage = "QuantityDifferMessage";
            public const string AcceptScannedUnknownProd = "AcceptScannedUnknownProd";
            public const string AskForBatchNbr = "AskForBatchNbr";
            public const string DirectDeliveryBatchKey = "DirectDeliveryBatchKey";
            public const string AskForQuantity = "AskForQuantity";
            public const string VendorSerialIsNumeric = "VendorSerialIsNumeric";
            public const string VendorSerialNumberLength = "VendorSerialNumberLength";
            public const string AllowQtyEntry = "AllowQtyEntry";
            public const string ShipmentNbrPrefix = "ShipmentNbrPrefix";
            public const string ShipmentNbrSize = "ShipmentNbrSize";
            public const string BatchIsMandatory = "BatchIsMandatory";
            public const string BatchIsNumeric = "BatchIsNumeric";
            public const string BatchNbrLength = "BatchNbrLength";
            public const string PrescriptionInformation = "PrescriptionInformation";
            public const string AllowMultipleScans = "AllowMultipleScans";
            public const string CaptureSignature = "CaptureSignature";
            public const string AllowVarVol = "AllowVarVol";
            public const string DirectDeliveryVarVolKey = "DirectDeliveryVarVolKey";
            public const string VariableVolumePercentageVariance = "VariableVolumePercentageVariance";
            public const string DownloadType = "DownloadType";
            public const string ProdCodeSize = "ProdCodeSize";
            public const string ProdCodeFixed = "ProdCodeFixed";
            /// <summary>
            /// ListICC and ListNICC hold "lstICC" and "lstNICC", the same strings as the lstICC and
            /// lstNICC members further down, so both names reach the same key.
            /// </summary>
            public const string ListICC = "lstICC";
            public const string ListNICC = "lstNICC";
            public const string TotalCount = "totalCount";
            public const string ShipmentInventoryData = "shipmentInventoryData";
            public const string ScannedContent = "ScannedContent";
            /// <summary>
            /// Several keys in this run hold lower-case values ("stockType", "batchNumber",
            /// "supQty", "shipmentId"); BatchNumber here is "batchNumber", while BatchNbr holds
            /// "BatchNbr".
            /// </summary>
            public const string StockType = "stockType";
            public const string BatchNumber = "batchNumber";
            public const string SupQty = "supQty";
            public const string ShipmentId = "shipmentId";
            public const string ShowPopupOk = "ShowPopupOk";
            public const string UpdateUIManageStatusCount = "UpdateUIManageStatusCount";
            public const string ShipmentType = "shipmentType";
            public const string ShipmentQuantity = "ShipmentQuantity";
            public const string InputShipmentNumber = "inputShipmentNumber";
            public const string Number = "Number";
            public const string MaterialUOM = "materialUOM";
            public const string DescriptionEmpty = "descriptionEmpty";
            public const string FlowType = "flowType";
            public const string DisplayScannedData = "DisplayScannedData";
            public const string SwitchToOfflineAlert = "SwitchToOfflineAlert";
            /// <summary>
            /// The value is spelled "SwitchToOnlineineAlert" as written, so any caller must use
            /// this member or that exact string to match it.
            /// </summary>
            public const string SwitchToOnlineineAlert = "SwitchToOnlineineAlert";
            public const string ParagonEventCapturing = "ParagonEventCapturing";
            public const string ParagonEventsTypes = "ParagonEventsTypes";
            public const string CaptureShiftDateTime = "CaptureShiftDateTime";
            public const string PrintADR = "PrintADR";
            public const string DriverSignature = "DriverSignature";
            public const string SetContentType = "SetContentType";
            public const string SIGNPADDEL = "SIGNPADDEL";
            public const string IsDeliveryTypeCustomer = "IsDeliveryTypeCustomer";
            public const string AskForDirectionPopup = "AskForDirectionPopup";
            public const string Title = "Title";
            public const string AccountNumber = "AccountNumber";
            public const string FormData = "FormData";
            public const string FormResponse = "FormResponse";
            public const string Comment = "Comment";
            public const string Sign = "Sign";
            public const string AskPrint = "AskPrint";
            public const string RecieverName = "RecieverName";
            public const string SignPoints = "SignPoints";
            public const string Bitmap = "Bitmap";
            public const string ConfigurePrinter = "ConfigurePrinter";
            public const string SignIsBlank = "SignIsBlank";
            public const string BitmapData = "BitmapData";
            /// <summary>
            /// Memo_id holds "memo_id" in lower case with an underscore, and is separate from Memo
            /// ("memo") and MemoSubjectId.
            /// </summary>
            public const string Memo_id = "memo_id";
            public const string TripId = "tripId";
            public const string MemoDescription = "memoDescription";
            public const string EtMemoTextTextLength = "etMemoTextTextLength";
            public const string ErrMsgMemoText = "errMsgMemoText";
            public const string ErrMsgMemoPhraseSpinner = "errMsgMemoPhraseSpinner";
            public const string EtMemoText = "etMemoText";
            public const string SelectedCustName = "selectedCustName";
            public const string SelectedMemoSubject = "selectedMemoSubject";
            public const string SelectedMemoPhrase = "selectedMemoPhrase";
            public const string ScreenCodeTripDelivery = "screenCodeTripDelivery";
            public const string ErrMessage = "errMessage";
            public const string ExceedReplyMemoPhraseLimit = "ExceedReplyMemoPhraseLimit";
            public const string ErrMsgMemo = "errMsgMemo";
            public const string MemoReplyText = "MemoReplyText";
            public const string Memo = "memo";
            public const string OnSubmit = "OnSubmit";
            public const string MemoTextErrMsg = "MemoTextErrMsg";
            public const string ChkActioned = "ChkActioned";
            public const string MemoReplyTextExcedesLength = "MemoReplyTextExcedesLength";
            public const string LoadCount = "loadCount";
            public const string Location = "Location";
            public const string VendorNumber = "VendorNumber";
            public const string MaterialCount = "MaterialCount";
            public const string UnknownMaterialPopUp = "UnknownMaterialPopUp";
            public const string Load = "Load";
            public const string DeleteInventoryItems = "DeleteInventoryItems";
            public const string ProcessScannedData = "ProcessScannedData";
            public const string ProcessManualData = "ProcessManualData";
            public const string ProcessPlantInventory = "ProcessPlantInventory";
            public const string IccList = "IccList";
            public const string IsGTIN = "IsGTIN";
            public const string MatBarcode = "MatBarcode";
            public const string MatNumber = "MatNumber";
            /// <summary>
            /// Same values as ListICC and ListNICC above; which member a caller uses makes no
            /// difference to the string.
            /// </summary>
            public const string lstICC = "lstICC";
            public const string lstNICC = "lstNICC";
            public const string lstData = "lstData";
            /// <summary>
            /// "Icc" and "Nicc" are distinct from the upper-case ICC and NICC keys above.
            /// </summary>
            public const string Icc = "Icc";
            public const string Nicc = "Nicc";
            public const string PlantInventoryInfo = "PlantInventoryInfo";
            public const string ScannedReference = "ScannedReference";
            public const string Scan = "Scan";
            public const string Cancel = "Cancel";
            public const string IsRequriedConform = "IsRequriedConform";
            public const string lstBarcode = "lstBarcode";
            public const string BarcodeFocusChange = "BarcodeFocusChange";
            public const string ProcessIccMaterial = "ProcessIccMaterial";
            public const string ReEnterBarcode = "ReEnterBarcode";
            public const string MaterialNumberMandate = "MaterialNumberMandate";
            public const string BarcodeMisMatch = "BarcodeMisMatch";
            public const string ProcessOnlineContainerCheck = "ProcessOnlineContainerCheck";
            public const string BarcodeCode = "BarcodeCode";
            public const string ReBarcodeCode = "ReBarcodeCode";
            public const string IsReEnterBarcode = "IsReEnterBarcode";
            public const string CheckConnectivity = "CheckConnectivity";
            public const string MaterialErrorDescription = "MaterialErrorDescription";
            public const string MaterialErrorText = "MaterialErrorText";
            public const string ProcessNiccMaterial = "ProcessNiccMaterial";
            public const string QuantityErrorText = "QuantityErrorText";
            public const string ProcessNippMaterial = "ProcessNippMaterial";
            public const string UnKnownMaterial = "UnKnownMaterial";
            /// <summary>
            /// Differs from UOM only in case, so it is a separate key.
            /// </summary>
            public const string Uom = "Uom";
            public const string InventoryData = "InventoryData";
            public const string NiccTotal = "NiccTotal";
            public const string IsPaperLessDelivery = "IsPaperLessDelivery";
            public const string LogLevel = "LogLevel";
            public const string Screen = "Screen";
            public const string Menu = "Menu";
            public const string Restore = "Restore";
            public const string Event = "Event";
            public const string TypeCode = "TypeCode";
            public const string PurchaseOrderNumber = "PurchaseOrderNumber";
            public const string CustomerPostalCode = "CustomerPostalCode";
            public const string IsCustomerDelivery = "IsCustomerDelivery";
            public const string PlantId = "PlantId";
            public const string PlantName = "PlantName";
            public const string PlantAddress = "PlantAddress";
            public const string IsSupplyDirection = "IsSupplyDirection";
            public const string TripDeliveryDetails = "TripDeliveryDetails";
            #endregion

            #region Impress
            /// <summary>
            /// Impress region; some names here repeat strings from other regions.
            /// </summary>
            public const string DeliveryData = "DeliveryData";
            public const string ReasonCode = "ReasonCode";
            public const string IsCanceled = "IsCanceled";
            public const string TripNumber = "TripNumber";
            public const string MenuFlow = "MenuFlow";
            public const string Count = "Count";
            public const string DeliveredItems = "DeliveredItems";
            public const string MenuItems = "MenuItems";
            /// <summary>
            /// Holds "DeliveryNumber", the same string as DeliveryNumber in the Direct Delivery
            /// region, so both members reach the same key.
            /// </summary>
            public const string DeliveryNo = "DeliveryNumber";
            public const string VariableVolume = "VariableVolume";
            public const string TransactionList = "TransactionList";
            public const string AutoFillData = "AutoFillData";
            public const string IsFromADR = "IsFromADR";
            public const string LicenseKey = "LicenseKey";
            public const string DbEncryptionKey = "DbEncryptionKey";
            public const string PasswordChangeRequired = "PasswordChangeRequired";
            public const string Template = "Template";
            #endregion
        }

        /// <summary>
        /// Section names; ContextDeliverCylinder, ContextEnterCylinder and ContextLiMATrip hold the
        /// same strings as CfgDeliverCylinderSection, CfgEnterCylinderSection and KeyConfigLimaTrip
        /// on the outer class, which are written as separate literals.
        /// </summary>
        public static class GroupCode
        {
            public const string ContextCommon = "Common";
            public const string ContextLogon = "Logon";
            public const string ContextEnterCylinder = "EnterCylinder";
            public const string ContextSynchronize = "Synchronize";
            public const string ContextDeliverCylinder = "DeliverCylinder";
            /// <summary>
            /// "Load" is also the value of KeyCode.Load.
            /// </summary>
            public const string ContextLoad = "Load";
            public const string ContextConfigure = "Configure";
            public const string ContexteSignature = "eSignature";
            public const string ContextLiMATrip = "LiMATrip";
            public const string ContextRetailDownloads = "RetailDownloads";
            public const string ContextSingleDeliveryDownloads = "SingleDeliveryDownloads";
            public const string ContextTripMemo = "TripMemo";
            public const string ContextTripSchedule = "TripSchedule";
            public const string ContextStartTrip = "StartTrip";
            public const string ContextEndTrip = "EndTrip";
            public const string Inventory = "Inventory";
            public const string CustomerInventory = "CustomerInventory";
            /// <summary>
            /// The member name has a capital L, but the value is "Unload" with a lower-case l.
            /// </summary>
            public const string ContextUnLoad = "Unload";
        }

        /// <summary>
        /// Five single-letter codes, one per member, each letter repeated in its member name; they
        /// compare as strings, so "e" does not match the E member.
        /// </summary>
        public static class OCCResonseType
        {
            public const string OCCResonseType_E = "E";
            public const string OCCResonseType_W = "W";
            public const string OCCResonseType_I = "I";
            public const string OCCResonseType_P = "P";
            public const string OCCResonseType_M = "M";
        }

        /// <summary>
        /// No values are set, so members number from zero in order: EnterBatchICC is 0 and Finalize
        /// is 6; inserting or reordering members shifts the numbers of every member after the
        /// change.
        /// </summary>
        public enum Fragments
        {
            EnterBatchICC,
            EnterBatchNICC,
            EnterICC,
            EnterNonICC,
            EnterVarVol,
            EnterReasonCode,
            Finalize
        }

        /// <summary>
        /// Numbered from zero, EnterRefNumView 0 through ViewEntryPoint 7; the integer context
        /// slots on the outer class start at 9101, far above these.
        /// </summary>
        public enum DirectDeliveryViews
        {
            EnterRefNumView,
            EnterQuantityView,
            MainView,
            EnterNonICCView,
            FinalizeView,
            EnterICCView,
            ViewDeliveriesView,
            ViewEntryPoint
        }

        /// <summary>
        /// Two requests, 0 and 1.
        /// </summary>
        public enum FragmentRequests
        {
            EnterNonICC_ValidateMaterial,
            EnterICC_ValidateBarcode
        }

        /// <summary>
        /// Starts at 10000, so TakeAsRefNumber is 10001;
        /// SignaturePadControllerResultCode.TakeAsDeliveryNumber is 10100, so the two members named
        /// TakeAsDeliveryNumber stay distinct when cast to int.
        /// </summary>
        public enum DirectDeliveryControllerResultCode
        {
            TakeAsDeliveryNumber = 10000,
            TakeAsRefNumber = 10001
        }

        /// <summary>
        /// Sixty-eight members numbered from zero, Ok 0 through CheckQuantityWhenEditingQuantity
        /// 67; since an enum's default is 0, an unset field of this type reads as Ok.
        /// </summary>
        public enum DirectDeliveryEvents
        {
            Ok,
            Cancel,
            BarcodeScanned,
            AnswerYes,
            AnswerNo,
            SelectPrintLayout,
            SearchDeliveryNumber,
            ICCBatchEntered,
            ICCBatchCancelled,
            ICCEntered,
            ICCCancelled,
            NICCBatchEntered,
            NICCBatchCancelled,
            NICCEntered,
            NICCCancelled,
            TabSupply,
            TabReturn,
            TabFinalize,
            PrintPreview,
            PrinterConfiguration,
            CancelDelivery,
            ComplaintButtonClick,
            ToggleFullEmpty,
            DeleteSelected,
            ListAdapterMaterialDescriptionClick,
            ListItemEditableStateChange,
            ListAdapterBatchClick,
            ListAdapterReasonCodeClick,
            ListAdapterUpdateMaterialQuantity,
            TriggerGetSerialMaterials,
            StatusClick,
            ItemClick,
            EditMode,
            DeleteItems,
            ComplaintReasonCodeItemClick,
            AddTempTagMaterial,
            QuanityCheck,
            OnCheck,
            FullEmptyCheck,
            NICCQuantityCheck,
            BackButtonPressed,
            BackSearchDeliveriesPressed,
            BarcodeScannedHandled,
            ListItemClick,
            ChangeStatusSelected,
            ListItemLongClick,
            PrintCommand,
            BackButonInPreview,
            NextCommand,
            CancelCommand,
            EnterReasonCode,
            EmptyIndicator,
            SetReasonCode,
            ICCBarcodeShowMessagesChanged,
            NonICCBarcodeShowMessagesChanged,
            UpdateSelectedItems,
            SetSerial,
            RadioButtonNonICCSelected,
            HandleICC,
            EnterQuantityScreenExited,
            ICCBarcodeScanned,
            BackButtonOnEnterNonIcc,
            BackButtonOnEnteringICC,
            EnterManualSerialCancelClick,
            OnShowToast,
            SetTempTagMaterial,
            OnSupplyReturnQuantityChange,
            CheckQuantityWhenEditingQuantity
        }

        /// <summary>
        /// Its single member is 10100, one hundred above the direct delivery result codes.
        /// </summary>
        public enum SignaturePadControllerResultCode
        {
            TakeAsDeliveryNumber = 10100
        }

        /// <summary>
        /// EnterRefNum is 0 and Main is 1.
        /// </summary>
        public enum SignaturePadViews
        {
            EnterRefNum,
			Main
        }

        /// <summary>
        /// OK is 0, so it is also the default value; BarcodeScan is 1 and SelectPrintLayout is 2.
        /// </summary>
        public enum SignaturePadEvents
        {
            OK,
			BarcodeScan,
			SelectPrintLayout
        }

        /// <summary>
        /// Seven codes, "M1" to "M7", each the letter M followed by the number in the member name.
        /// </summary>
        public static class ValidationMessage
        {
            public const string MessageCode1 = "M1";
            public const string MessageCode2 = "M2";
            public const string MessageCode3 = "M3";
            public const string MessageCode4 = "M4";
            public const string MessageCode5 = "M5";
            public const string MessageCode6 = "M6";
            public const string MessageCode7 = "M7";
        }
            #region Keys, values and codes the controllers use

        /// <summary>
        /// Separator of a section and its key in a configuration path ("DeliverCylinder\\DeliveryNbrSize").
        /// </summary>
        public const string HierarchySeparator = "\\";
        /// <summary>
        /// Written as literals, so they do not follow GroupCode if those values change; joined with
        /// HierarchySeparator and a key they form paths such as the one in the comment above.
        /// </summary>
        public const string CfgDeliverCylinderSection = "DeliverCylinder";
        public const string CfgEnterCylinderSection = "EnterCylinder";
        public const string KeyConfigLimaTrip = "LiMATrip";
        /// <summary>
        /// Constant expressions over ConfigValue: CfgValueYes and KeyValueYes both resolve to
        /// "Yes", and they change together with ConfigValue.Yes.
        /// </summary>
        public const string CfgValueYes = ConfigValue.Yes;
        public const string CfgValueNo = ConfigValue.No;
        public const string CfgValueNever = ConfigValue.Never;
        public const string CfgValueQuestion = ConfigValue.Question;
        public const string KeyValueYes = ConfigValue.Yes;
        /// <summary>
        /// Each of these aliases takes its value from a KeyCode member, so editing that member's
        /// string changes the alias at the next build.
        /// </summary>
        public const string AcceptScannedUnknownProdKey = KeyCode.AcceptScannedUnknownProd;
        /// <summary>
        /// Defined from KeyCode.AllowMultipleDeliver, so its value is "AllowMultipleDeliver".
        /// </summary>
        public const string AllowMultipleScansKey = KeyCode.AllowMultipleDeliver;
        public const string AllowUnknownProdCodesKey = KeyCode.AllowUnknownProdCodes;
        public const string CfgAllowChgAfterReceiptKey = KeyCode.AllowChgAfterReceipt;
        public const string CfgAskForBatchNbrKey = KeyCode.AskForBatchNbr;
        /// <summary>
        /// Defined from KeyCode.DefaultDeliverNbr, so its value is "DefaultDeliverNbr".
        /// </summary>
        public const string CfgDefaultDeliveryNbrType = KeyCode.DefaultDeliverNbr;
        public const string CfgDeliveryNbrFixedKey = KeyCode.DeliveryNbrFixed;
        public const string CfgDeliveryNbrSizeKey = KeyCode.DeliveryNbrSize;
        public const string CfgDeliveryNbrTypeKey = KeyCode.DeliveryNbrType;
        public const string CfgFullEmptyKey = KeyCode.FullEmptyKey;
        public const string CfgGetSerialMaterialKey = KeyCode.GetSerialMaterialKey;
        public const string CfgPrintAfterKey = KeyCode.PrintAfter;
        public const string CfgProdCodeFixedKey = KeyCode.ProdCodeFixed;
        public const string CfgTempTagDirectDeliveryRanges = KeyCode.TempTagDirectDeliveryRanges;
        public const string CfgUseTempTagDirectDelivery = KeyCode.UseTempTagDirectDelivery;
        public const string CfgValidSerialCharKey = KeyCode.ValidSerialChar;
        public const string SerialNbrValidationKey = KeyCode.SerialNbrValidation;
        public const string KeyAskForOdometer = KeyCode.AskForOdometer;
        public const string KeyConfigAskforOdometerTwice = KeyCode.AskforOdometerTwice;
        public const string KeyConfigCaptureShiftDateTime = KeyCode.CaptureShiftDateTime;
        public const string Barcode = KeyCode.Barcode;
        public const string ConfirmBarcode = KeyCode.ConfirmBarcode;
        public const string DataModel = KeyCode.DataModel;
        public const string DeliveryModel = KeyCode.DeliveryModel;
        public const string FormData = KeyCode.FormData;
        public const string ICCItemsToDelete = KeyCode.ICCItemsToDelete;
        public const string NICCItemsToDelete = KeyCode.NICCItemsToDelete;
        /// <summary>
        /// A literal with no KeyCode counterpart, unlike most members around it.
        /// </summary>
        public const string IsAllBarcodeResolved = "IsAllBarcodeResolved";
        public const string IsConfirmFlag = KeyCode.IsConfirmFlag;
        public const string IsICC = KeyCode.IsICC;
        public const string IsReturn = KeyCode.IsReturn;
        public const string IsScanned = KeyCode.IsScanned;
        public const string IsSingleDelivery = KeyCode.IsSingleDelivery;
        public const string MaterialDescription = KeyCode.MaterialDescription;
        public const string MaterialNumber = KeyCode.MaterialNumber;
        public const string MaterialType = KeyCode.MaterialType;
        public const string Mode = KeyCode.Mode;
        public const string Quantity = KeyCode.Quantity;
        public const string RenderedText = KeyCode.RenderedText;
        /// <summary>
        /// DifotCallTime and INTENT_CAPTURE_SHIFT_DATETIME are literals of their own and appear
        /// nowhere in KeyCode.
        /// </summary>
        public const string DifotCallTime = "DifotCallTime";
        public const string DifotItems = KeyCode.DifotItems;
        public const string INTENT_CAPTURE_SHIFT_DATETIME = "INTENT_CAPTURE_SHIFT_DATETIME";
        /// <summary>
        /// The IsMode values are literals equal to KeyCode members (ActualItems, ActualQuantity,
        /// Delivery, Material, OnSubmit, PurchaseOrder, Quantity, UnknownBarcode) but are not
        /// defined from them, so they stay equal only while both are edited together.
        /// </summary>
        public const string IsModeActualItems = "ActualItems";
        public const string IsModeActualQuantity = "ActualQuantity";
        public const string IsModeDelivery = "Delivery";
        public const string IsModeMaterial = "Material";
        public const string IsModeOnSubmit = "OnSubmit";
        public const string IsModePurchaseOrder = "PurchaseOrder";
        public const string IsModeQuantity = "Quantity";
        public const string IsModeUnknownBarcode = "UnknownBarcode";
        /// <summary>
        /// ModeBarcode holds "Barcode", the same string as Constants.Barcode, and ModeBatch holds
        /// "BatchManagement", the same as KeyCode.BatchManagement; ModeClearBatchInformation has no
        /// KeyCode counterpart.
        /// </summary>
        public const string ModeBarcode = "Barcode";
        public const string ModeBatch = "BatchManagement";
        public const string ModeClearBatchInformation = "ClearBatchInformation";
        public const string ModeConfirmItems = "ConfirmItems";
        public const string ModeCreateOrUpdateActualItem = "CreateOrUpdateActualItem";
        public const string ModeCreateOrUpdateActualItemForImpress = "CreateOrUpdateActualItemForImpress";
        public const string ModeCreateOrUpdateDeliveryProcessingData = "CreateOrUpdateDeliveryProcessingData";
        public const string ModeGetMaterialType = "GetMaterialType";
        public const string ValidateUIInputOnSubmit = "ValidateUIInputOnSubmit";
        /// <summary>
        /// AddTempTagMaterial, Material and MostUsed repeat KeyCode values as literals; Material
        /// and IsModeMaterial are both "Material".
        /// </summary>
        public const string AddTempTagMaterial = "AddTempTagMaterial";
        public const string DeleteBarcodes = "DeleteBarcodes";
        public const string BarcodeDoesNotMatch = "BarcodeDoesNotMatch";
        public const string FailureInSerialMaterial = "FailureInSerialMaterial";
        public const string Material = "Material";
        public const string ValidateItem = "ValidateItem";
        public const string ValidateMaterial = "ValidateMaterial";
        public const string MostUsed = "MostUsed";
        public const string Valid = "Valid";
        public const string InvalidCharacter = "InvalidCharacter";
        /// <summary>
        /// Anchored at both ends, so the whole input must be ASCII letters and digits: "AB12"
        /// matches and "AB-12" does not; the star also lets an input with no characters match.
        /// </summary>
        public const string AlphaNumericRegEx = "^[a-zA-Z0-9]*$";
        /// <summary>
        /// The letters equal the names of DeliveryStatus members, so DeliveryStatus.C.ToString()
        /// gives "C", the same string as DeliveryStatusStr_Canceled.
        /// </summary>
        public const string DeliveryStatusStr_Delivered = "D";
        public const string DeliveryStatusStr_Canceled = "C";
        public const string DeliveryStatusStr_Undelivered = "U";
        /// <summary>
        /// Same letters as KeyCode.TypeICC and TypeNICC, written again as literals; i, n and h
        /// below repeat them once more.
        /// </summary>
        public const string MaterialTypeIcc = "i";
        public const string MaterialTypeNonIcc = "n";
        public const string NICC = "NICC";
        public const string HG = "HG";
        public const string n = "n";
        public const string i = "i";
        public const string h = "h";
        /// <summary>
        /// Upper case, so it differs from KeyCode.UnknownBarcode and UnKnownMaterial, which are
        /// other strings entirely.
        /// </summary>
        public const string ProdCodeForUnknownMaterial = "UNKNOWN";
        /// <summary>
        /// DeliveryItemActual and TblNameDeliveryItemActual hold the same string under two names.
        /// </summary>
        public const string DeliveryItemActual = "DeliveryItemActual";
        public const string TblNameDeliveryItemActual = "DeliveryItemActual";
        public const string TblNameResource = "Resource";
        public const string XmlKeyResourceTypeImage = "Image";
        public const string XmlKeyResourceTypeReceiptImage = "ReceiptImage";
        /// <summary>
        /// Together with the resource table and type strings above, these are plain names compared
        /// as whole strings.
        /// </summary>
        public const string ResDirectDeliveryReceiptLayout = "DirectDeliveryReceiptNG";

        /// <summary>
        /// Context slots (SetContext/GetContext) and views of the direct delivery screens; a block of
        /// their own above the views' enum values.
        /// </summary>
        public const int DriverSubmitSelected = 9101;
        /// <summary>
        /// The slots run 9101 to 9106 in steps of one; a new slot taking 9107 keeps the block
        /// contiguous and clear of the view values.
        /// </summary>
        public const int FragmentVisibility = 9102;
        public const int PreviousActiveScreenTab = 9103;
        public const int SwitchViews = 9104;
        public const int contextKeyOriginScreen = 9105;
        public const int contextKeyPrintLayout = 9106;

        /// <summary>
        /// Approved is 0, so it is also this enum's default; KeyCode.Approved holds "Approved", the
        /// same as ApprovalStatus.Approved.ToString().
        /// </summary>
        public enum ApprovalStatus
        {
            Approved,
            Rejected,
            Pending
        }

        /// <summary>
        /// D is 0, C is 1 and U is 2; Enum.Parse on a stored "U" gives U, and ToString returns the
        /// matching DeliveryStatusStr value.
        /// </summary>
        public enum DeliveryStatus
        {
            D,
            C,
            U
        }

        /// <summary>
        /// The only member is 20; the default value 0 has no name in this enum.
        /// </summary>
        public enum DeliveryTypes
        {
            SignatureDelivery = 20
        }

        /// <summary>
        /// Icc is 0 and NonIcc is 1.
        /// </summary>
        public enum EntryPoint
        {
            Icc,
            NonIcc
        }

        /// <summary>
        /// No is 0 and Yes is 1, the same layout as IsManualValue, MaterialTypeIsReturnValue and
        /// SignatureCapturedStatusIndicatorValue, so casting any of them to int gives 0 for No and
        /// 1 for Yes.
        /// </summary>
        public enum IsEmptyValue
        {
            No,
            Yes
        }

        public enum IsManualValue
        {
            No,
            Yes
        }

        /// <summary>
        /// Manual is 0 and Scanned is 1, so the default of this type is Manual.
        /// </summary>
        public enum IsScannedValue
        {
            Manual,
            Scanned
        }

        public enum MaterialTypeIsReturnValue
        {
            No,
            Yes
        }

        public enum SignatureCapturedStatusIndicatorValue
        {
            No,
            Yes
        }

        /// <summary>
        /// Values mix explicit and implicit numbers: AddDelivery is 300, CustomerDeliveryUpdate 16
        /// and StockDeliveryUpdate 17, then SelectDate is set to 300 + 3 = 303, so PONumber follows
        /// as 304 and SelectMaterial lands on 310; without that explicit base SelectDate would
        /// follow 17 and become 18.
        /// </summary>
        public enum Name
        {
            AddDelivery = 300,
            // The manual delivery screen validates under its trip view codes (customer 16, stock 17).
            CustomerDeliveryUpdate = 16,
            StockDeliveryUpdate = 17,
            SelectDate = AddDelivery + 3,
            PONumber,
            AddICCItem,
            AddConcentrator,
            AddMaterial,
            AddMaterialForIcc,
            UpdateBarcodedMaterial,
            SelectMaterial,
            // The memo screens validate under their trip view codes (MemoCreate 12, MemoReply 19).
            Memos = 12,
            ReplyMemo = 19,
            Finalize = SelectMaterial + 3,
            DeliveryProcessing,
            DifotSummery,
            BatchManagement,
            NICCMaterialDelivery
        }

        /// <summary>
        /// Numbered from 400: PrintADR 400, PrintTripDelivery 401, and on to UploadCompleted 412, a
        /// range apart from Name (12 to 317) and from the controller result codes in the 10000s.
        /// </summary>
        public enum actionResultCode
        {
            PrintADR = 400,
            PrintTripDelivery,
            UploadTripDeliveries,
            CheckTripForADR,
            PrintTripADR,
            DeleteADRofTrip,
            UpdateDelivery,
            SelectedDelivery,
            GetCustomerAddress,
            OpenFB,
            CancelTripDelivery,
            DeleteTripDelivery,
            UploadCompleted
        }

        #endregion
    }
}
