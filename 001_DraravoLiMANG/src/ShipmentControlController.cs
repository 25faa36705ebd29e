/*
 * Drives a two-view shipment control flow: the first view validates a shipment number and sets the
 * shipment type, then the processing view records cylinder (ICC) and non-cylinder (NICC/HG) items
 * against that shipment. ProcessUserEvent routes by view code (who) and event code (what), and
 * ValidateShipmentMain sends processing events to handlers that check barcodes or material
 * numbers, then create, merge, update or delete InventoryItem rows, writing each change through
 * ShipmentControlManager or ShipmentControlDA. Calls share shipmentNumber and shipmentType and the
 * processing view's context dictionary, whose "shipmentInventoryData" and "materialUOM" entries
 * AppendContextData replaces. The view's lists lstICC and lstNICC hold comma-joined rows that
 * handlers edit in place and return. SaveAndExit marks the shipment Saved and generates its
 * transaction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Draravo.LiMA_NG.Business;
using Draravo.LiMA_NG.Business.DataObjects;
using Draravo.LiMA_NG.Business.Inventory;
using Draravo.LiMA_NG.Business.Transaction;
using Draravo.LiMA_NG.Common;
using Draravo.LiMA_NG.DataAccess;
using Draravo.LiMA_NG.HardwareAbstraction;
using Draravo.LiMA_NG.Model;
using static Draravo.LiMA_NG.Business.Transaction.TransactionManager;
using static Draravo.LiMA_NG.Common.ProcessFlowConstants;
using static Draravo.LiMA_NG.Common.CommonBase;
using Product = Draravo.LiMA_NG.Business.DataObjects.Product;

namespace Draravo.LiMA_NG
{
    /// <summary>
    /// Controller instance created through CreateInstance; it holds the shipment number and type
    /// between events, so the shipment-number view must complete (SaveExit) before processing
    /// events can find the shipment id in the database.
    /// </summary>
    public class ShipmentControlController : LNGControllerBase
    {
        /// <summary>
        /// Integer codes sent as `what` by the processing view; ValidateShipmentMain compares
        /// `what` against these values, and a code with no branch there makes it return null.
        /// </summary>
        public enum UserEvents
        {
            Submit = 0,
            Cancel = 1,
            AnswerYes = 2,
            AnswerNo = 3,
            AddMaterial = 4,
            UpdateQuantity = 5,
            CreateItems = 6,
            SetData = 7,
            UpdateItemStatus = 8,
            UpdateItems = 9,
            DisplayData = 10,
            DisplayScannedData = 11,
            GetMaterialType = 12,
            // Below events New created AddICCMaterialManual
            GetDataforAddICCManual = 13,
            ValidateBarcodeforAddICCManual = 14,
            ProcessOnlineContainerCheck = 15,
            ValidateOnlineContainerCheck = 16,
            ValidateNiccHGMaterial = 17,
            SaveICC = 18,
            SaveNICC = 19,
            SaveUnknown = 20,
            SaveTransactionBeforeExit = 21,
            DeleteIccItems = 22,
            DeleteNiccItems = 23,
            DeleteShipmentData = 24,
            DeleteShipmentControl = 25,
            ResetData = 26,
            UpdateUOM = 27,
        }
        /// <summary>
        /// Values 0 and 1 are the `who` codes that ProcessUserEvent, ValidateUserInput and
        /// GetInteractionData use to pick a view.
        /// </summary>
        public enum Views
        {
            EnterShipmentNumber,
            ShipmentControlProcessing
        }

        // Following are some essential member variables.
        private static string menuItemTransID;

        /// <summary>
        /// Business layer used for validation rules, status changes and upserts; created once per
        /// controller in the constructor.
        /// </summary>
        private ShipmentControlManager businessManager;
        /// <summary>
        /// Data access object used for shipment id lookups, primary-key values, barcode prefix
        /// tables and status writes.
        /// </summary>
        private ShipmentControlDA shipmentControlDA;

        /// <summary>
        /// Serves both as the Owner of the accept-unknown question and as the resource key for its
        /// message text; ProcessAnswerYes and ProcessAnswerNo accept an answer only when it carries
        /// this owner.
        /// </summary>
        private const string ownerIDAcceptUnknownMaterial = "AcceptUnknownMaterial";
        /// <summary>
        /// Compared with `what` only after `who` matched neither view, so these two codes apply to
        /// events whose sender is not one of the two views.
        /// </summary>
        private const int AnswerYesEvent = 3;
        private const int AnswerNoEvent = 4;
        /// <summary>
        /// Set by SaveExit, cleared by CommitTransaction; together with GetShipmentType it is the
        /// key for every shipment id lookup and database update.
        /// </summary>
        private string shipmentNumber { get; set; }
        private string shipmentQuantity { get; set; }
        /// <summary>
        /// Holds one of "LoadCylinderAdd", "LoadCylinderRemove", "UnLoadCylinderAdd" or
        /// "UnLoadCylinderRemove" after ProcessSetShipmentType maps a menu transaction ID;
        /// SaveAndExit and CreateShipmentItem switch on these exact strings.
        /// </summary>
        private string shipmentType { get; set; }
        private bool skipQuantityInput { get; set; }
        /// <summary>
        /// Written by SetIsShipmentOnline and refreshed from the menu transaction ID in
        /// ValidateScannedData before the connectivity checks there.
        /// </summary>
        private bool isOnlineShipment { get; set; }
        /// <summary>
        /// Set by SaveExit; CreateShipmentItem turns it into the header's manual flag ("N" when
        /// true, "Y" when false).
        /// </summary>
        private bool isShipmentScanned { get; set; }
        /// <summary>
        /// Stores the menu transaction ID (for example "TransId=80;Option=Online") in a static
        /// field, so every instance sees the last value set; IsOnlineShipment, GetShipmentContext
        /// and GetInteractionData read it back.
        /// </summary>
        public void SetShipmentMenuTransID(string subMenuTransID)
        {
            menuItemTransID = subMenuTransID;
        }

        private void SetSkipQuantityInput(bool quantityInput)
        {
            skipQuantityInput = quantityInput;
        }

        private string GetShipmentMenuTransID()
        {
            return menuItemTransID;
        }

        private void SetShipmentType(string type)
        {
            shipmentType = type;
        }

        private void SetIsShipmentOnline(bool isOnline)
        {
            isOnlineShipment = isOnline;
        }

        private string GetShipmentType()
        {
            return shipmentType;
        }

        private bool GetIsShipmentOnline()
        {
            return isOnlineShipment;
        }

        /// <summary>
        /// Last connectivity state that ProcessOnlineContainerCheck reported; an alert is only
        /// returned when the live state differs from it, and ValidateOnlineContainerCheck clears it
        /// on an unrecognized response code. Starts true.
        /// </summary>
        bool switchedToOnline = true;

        /// <summary>
        /// Each controller gets its own manager and data access object; neither is shared with
        /// other instances.
        /// </summary>
        public ShipmentControlController()
        {
            businessManager = new ShipmentControlManager();
            shipmentControlDA = new ShipmentControlDA();
        }

        /// <summary>
        /// Clears the shipment identity before the base commit so the next shipment starts without
        /// the previous number, quantity or type; GetInteractionData then pre-fills empty strings.
        /// </summary>
        public override void CommitTransaction()
        {
            shipmentNumber = string.Empty;
            shipmentQuantity = string.Empty;
            shipmentType = string.Empty;
            base.CommitTransaction();
        }

        /// <summary>
        /// Also stores the instance in the base class's static field, so the base class refers to
        /// the newest controller created here.
        /// </summary>
        public static new ILNGController CreateInstance()
        {
            ShipmentControlController instance = new ShipmentControlController();
            LNGControllerBase.instance = instance;
            return instance;
        }

        /// <summary>
        /// Builds every result in this controller; Owner names the UI action or field the view
        /// should react to and Data carries its payload.
        /// </summary>
        private static LNGControllerResult GetControllerResult(LNGControllerResult.ResultCode resultCode, string owner = null, object data = null)
        {
            return new LNGControllerResult() { Result = resultCode, Owner = owner, Data = data };
        }

        /// <summary>
        /// Dispatch order matters: the view code is checked first, so the AnswerYes/AnswerNo codes
        /// only reach their handlers for events whose `who` is neither view; anything else falls to
        /// ProcessUserEventDefault.
        /// </summary>
        public override async Task<LNGControllerResult> ProcessUserEvent(int who, int what, object data)
        {
            if (who == (int)Views.EnterShipmentNumber)
            {
                return ValidateEnterShipmentNumber(what, data);
            }

            if (who == (int)Views.ShipmentControlProcessing)
            {
                return await ValidateShipmentMain(what, data);
            }

            if (what == AnswerYesEvent)
            {
                return await ProcessAnswerYes(data);
            }

            if (what == AnswerNoEvent)
            {
                return ProcessAnswerNo(data);
            }

            return ProcessUserEventDefault(who, what, data);
        }

        /// <summary>
        /// Only an answer owned by the accept-unknown question is accepted, and it does nothing;
        /// any other owner, including null data (which makes ownerID null), throws
        /// InvalidOperationException.
        /// </summary>
        private LNGControllerResult ProcessAnswerNo(object data)
        {
            var ownerID = data as string;
            if (ownerID == ownerIDAcceptUnknownMaterial)
            {
                return LNGControllerResult.DoNothingResult;
            }

            throw new InvalidOperationException("Unexpected 'AnswerNo' event from owner ID " + ownerID);
        }

        /// <summary>
        /// Expects a dictionary with "MaterialNumber", "isBarcodeScaned" and "owner"; a missing key
        /// throws KeyNotFoundException and non-dictionary data throws NullReferenceException at the
        /// first lookup. Only the accept-unknown owner produces a result.
        /// </summary>
        private async Task<LNGControllerResult> ProcessAnswerYes(object data)
        {
            var dataDictionary = data as Dictionary<string, object>;
            string materialNumber = Convert.ToString(dataDictionary["MaterialNumber"]);
            bool isBarcodeScaned = Convert.ToBoolean(dataDictionary["isBarcodeScaned"]);

            if (Convert.ToString(dataDictionary["owner"]) == ownerIDAcceptUnknownMaterial)
            {
                // The Material is handed to Product.GetProductByNumber with three flags; it
                // carries an empty description and UOMs with material_type "01", icc_container 0
                // and purge_flag 1, and the returned product's description fills the output below.
                var model = new Material()
                {
                    sales_uom = string.Empty,
                    volume_uom = string.Empty,
                    description = string.Empty,
                    f_e_id = string.Empty,
                    material_type = "01",
                    icc_container = 0,
                    purge_flag = 1
                };

                Product flexProd = await Product.GetProductByNumber(materialNumber, true, false, model, false);

                // Shaped like the dictionaries ValidateScannedData returns, so the view can treat
                // the accepted material as one scanned NICC unit: empty ScannedContent, quantity
                // "1", IsICC "F".
                var output = new Dictionary<string, object>()
                {
                    { "ScannedContent", string.Empty },
                    { "MaterialNumber", materialNumber },
                    { "MaterialDescription", flexProd.Material.description },
                    { "materialQuantity", "1" },
                    { "IsScanned", "1" },
                    { "IsICC", "F" },
                    { "MaterialType", "NICC" }
                };

                return GetControllerResult(LNGControllerResult.ResultCode.Ok, "DisplayScannedData", output);
            }

            throw new InvalidOperationException("Unexpected 'AnswerYes' event from owner ID " + Convert.ToString(dataDictionary["owner"]));
        }

        /// <summary>
        /// Validates a manually entered NICC line in a fixed order: material number, then batch
        /// (only when batch entry is allowed), then quantity, then the material itself via
        /// ValidateNICCMaterial. A material with no usable description that is not already on the
        /// shipment returns the accept-unknown question; any other Ok result returns "DisplayData"
        /// with its description.
        /// </summary>
        private async Task<LNGControllerResult> saveNiccManualData(Dictionary<string, string> valuesToEvaluate)
        {
            string materialNumber = valuesToEvaluate["MaterialNumber"];
            string quantity = valuesToEvaluate["Quantity"];
            string batchEntry = valuesToEvaluate["batchEntry"];
            string flowType = valuesToEvaluate["flowType"];
            string enableBatchEntry = valuesToEvaluate["isBatchEntryAllowed"];
            // Only the exact string "T" enables the batch check; any other value, including "t",
            // skips it.
            bool isBatchEntryAllowed = (enableBatchEntry == "T") ? true : false;

            if (string.IsNullOrWhiteSpace(materialNumber))
            {
                return GetControllerResult(LNGControllerResult.ResultCode.ShowError, "materialErrTxt", LNGResourceManager.Instance.GetString("errMandTitle"));
            }

            if (isBatchEntryAllowed)
            {
                var result = ValidateBatchEntry(batchEntry, flowType);
                if (result != string.Empty)
                {
                    return GetControllerResult(LNGControllerResult.ResultCode.ShowError, "checkBatchEntry", result);
                }
            }

            if (string.IsNullOrWhiteSpace(quantity))
            {
                return GetControllerResult(LNGControllerResult.ResultCode.ShowError, "validateQuantity", LNGResourceManager.Instance.GetString("errMandTitle"));
            }
            else
            {
                string data;
                bool isRegularShipmentMaterial = true;

                var validateNICCMaterialResult = await ValidateNICCMaterial(materialNumber, quantity);

                if (validateNICCMaterialResult.Result == LNGControllerResult.ResultCode.Ok)
                {
                    data = validateNICCMaterialResult.Data as string;
                    // isRegularShipmentMaterial starts true exactly when the description is null,
                    // empty or "UNKNOWN"; the loop below clears it when the material number
                    // already appears on the shipment, compared case-insensitively.
                    isRegularShipmentMaterial = data == null || data == string.Empty || data == "UNKNOWN";

                    // Reads the shared processing context; "shipmentInventoryData" must already be
                    // stored there (GetInitialShipmentData does this), otherwise the lookup below
                    // throws.
                    var shipmentData = GetContext((int)Views.ShipmentControlProcessing);
                    var data1 = shipmentData as Dictionary<string, object>;
                    var shipmentInvData = data1["shipmentInventoryData"] as Model.ShipmentInventory;

                    if (isRegularShipmentMaterial && shipmentInvData.shipmentItems != null)
                    {
                        foreach (var item in shipmentInvData.shipmentItems)
                        {
                            if (item.material_number.Equals(materialNumber, StringComparison.OrdinalIgnoreCase))
                            {
                                isRegularShipmentMaterial = false;
                                break;
                            }
                        }
                    }

                    // True here means an unrecognized material not yet on the shipment, so the
                    // user must confirm it; otherwise the description is shown and the line
                    // proceeds as a known item.
                    if (isRegularShipmentMaterial)
                    {
                        return GetControllerResult(LNGControllerResult.ResultCode.ShowMessage, ownerIDAcceptUnknownMaterial, new Dictionary<string, string>() { { "MaterialDescription", data }, { "message", LNGResourceManager.Instance.GetString(ownerIDAcceptUnknownMaterial) } });
                    }
                    else
                    {
                        return GetControllerResult(LNGControllerResult.ResultCode.ShowMessage, "DisplayData", new Dictionary<string, string>() { { "MaterialDescription", data } });
                    }
                }
                else if (validateNICCMaterialResult.Result == LNGControllerResult.ResultCode.ShowError)
                {
                    return validateNICCMaterialResult;
                }
            }

            // Reached only when ValidateNICCMaterial returns a code other than Ok or ShowError.
            return GetControllerResult(LNGControllerResult.ResultCode.FinishWithResult, null, null); ;
        }

        /// <summary>
        /// Returns an empty string when the batch passes and the error text otherwise. The length
        /// rule applies only when the configured maximum parses to a non-zero integer and a batch
        /// was given: with max "10", batch "ABC" (length 3) fails with InvalidNICCBatch, while an
        /// empty batch fails only when batch entry is mandatory for the flow type.
        /// </summary>
        private string ValidateBatchEntry(string batchEntry, string flowType)
        {
            var result = string.Empty;
            var isBatchEntryMandatory = businessManager.IsBatchEntryMandatory(flowType);
            var maxLength = businessManager.GetBatchMaxLength(flowType);

            if (isBatchEntryMandatory && string.IsNullOrEmpty(batchEntry))
            {
                return LNGResourceManager.Instance.GetString("errMandTitle");
            }

            if (int.TryParse(maxLength, out int batchEntryMaxLength))
            {
                if(batchEntryMaxLength != 0 && !string.IsNullOrEmpty(batchEntry) && batchEntry.Length != batchEntryMaxLength)
                {
                    return LNGResourceManager.Instance.GetString("InvalidNICCBatch");
                }
            }

            return result;
        }

        /// <summary>
        /// Returns null when no material number is given. On a valid material, and only when the
        /// caller sent descriptionEmpty "T" and a description was found, it flips descriptionEmpty
        /// to "F" and computes the HG, batch-managed and batch-numeric flags as "T"/"F"; otherwise
        /// those three stay empty strings. Errors from ValidateNICCMaterial pass through unchanged.
        /// </summary>
        private async Task<LNGControllerResult> ValidateNiccHGMaterial(string materialNumber, string quantity, string descriptionEmpty, string flowType)
        {
            string data = string.Empty;
            string isValidHGMaterial = string.Empty;
            string isBatchManagedMaterial = string.Empty;
            string isBatchNumeric = string.Empty;

            if (!string.IsNullOrEmpty(materialNumber))
            {
                var validateNICCMaterialResult = await ValidateNICCMaterial(materialNumber, quantity);

                if (validateNICCMaterialResult.Result == LNGControllerResult.ResultCode.Ok)
                {
                    data = validateNICCMaterialResult.Data as string;

                    if (descriptionEmpty == "T" && !string.IsNullOrEmpty(data))
                    {
                        descriptionEmpty = "F";
                        isValidHGMaterial = businessManager.ValidateHGMaterial(materialNumber) ? "T" : "F";
                        isBatchManagedMaterial = shipmentControlDA.IsBatchManagedMaterial(materialNumber) ? "T" : "F";
                        isBatchNumeric = businessManager.IsBatchNumeric(flowType) ? "T" : "F";
                    }
                    return GetControllerResult(LNGControllerResult.ResultCode.Ok, "ValidateNiccHGMaterial", new Dictionary<string, string> { { "MaterialDescription", data }, { "descriptionEmpty", descriptionEmpty }, { "isValidHGMaterial", isValidHGMaterial }, { "isBatchManagedMaterial", isBatchManagedMaterial }, { "isBatchNumeric", isBatchNumeric } });
                }

                return validateNICCMaterialResult;
            }

            return null;
        }

        /// <summary>
        /// Gives the manual cylinder entry screen its settings as "T"/"F" strings: numeric keypad
        /// for serial entry, whether a material field is shown for the flow type, and the
        /// confirmation setting passed through as the manager returns it.
        /// </summary>
        private LNGControllerResult GetDataforAddICCManual(object data)
        {

            string flowType = (data as Dictionary<string, object>)["flowType"] as string;
            var IsNumericKeyReq = ConfigurationManager.Instance.checkForKeyPadType("EnterCylinder", "ValidSerialChar");
            var isMaterialShown = businessManager.IsProductCodeConfigured(flowType);

            var isRequrdCnfrm = businessManager.ConfirmKeyedSerial(flowType);

            return GetControllerResult(LNGControllerResult.ResultCode.Ok, null, new Dictionary<string, string> { { "IsNumericKeyReq", IsNumericKeyReq? "T" : "F" }, { "isMaterialShown", isMaterialShown ? "T" : "F" }, { "isRequrdCnfrm", isRequrdCnfrm } });
        }

        /// <summary>
        /// Checks a manually keyed cylinder in order: barcode present, confirmation present when
        /// visible, material present when shown, barcode equals confirmation, then duplicate and
        /// format checks through validateConfirmBarcode. The validated message then picks the path:
        /// a temp tag or a plain valid barcode goes to ProcessOnlineContainerCheck, while a shown
        /// material field validates the material first.
        /// </summary>
        private LNGControllerResult SaveManualyEnteredICC(Dictionary<string, object> valuesToEvaluate)
        {
            bool isbarcodeConfirmationEntryVisible = ((valuesToEvaluate["isbarcodeConfirmationEntryVisible"] as string) == "T")? true : false;
            bool isMaterialShown = ((valuesToEvaluate["isMaterialShown"] as string) == "T") ? true : false;
            string barcode = valuesToEvaluate["barcodeEntry"] as string;
            string barcodeConfirm = valuesToEvaluate["barcodeConfirmationEntry"] as string;
            string materialNumber = valuesToEvaluate["materialEntry"] as string;

            if (string.IsNullOrWhiteSpace(barcode))
            {
                return GetControllerResult(LNGControllerResult.ResultCode.ShowError, "barcodeEntry", LNGResourceManager.Instance.GetString("errMandTitle"));
            }

            if (string.IsNullOrWhiteSpace(barcodeConfirm) & isbarcodeConfirmationEntryVisible)
            {
                return GetControllerResult(LNGControllerResult.ResultCode.ShowError, "barcodeConfirmationEntry", LNGResourceManager.Instance.GetString("errMandTitle"));
            }

            if (isMaterialShown && string.IsNullOrEmpty(materialNumber))
            {
                return GetControllerResult(LNGControllerResult.ResultCode.ShowError, "materialEntry", LNGResourceManager.Instance.GetString("errMandTitle"));
            }

            if (isbarcodeConfirmationEntryVisible && !string.Equals(barcode, barcodeConfirm))
            {
                return GetControllerResult(LNGControllerResult.ResultCode.ShowError, "BarcodeMatching", LNGResourceManager.Instance.GetString("BarcodeDoesntMatch"));
            }

            string data = string.Empty;
            var lstICC = valuesToEvaluate["lstICC"] as List<string>;

            // Once the equality check above has passed, barcode and confirmation are the same
            // string, so validating the confirmation is validating the barcode.
            if (isbarcodeConfirmationEntryVisible && barcodeConfirm != null)
            {
                var isvalidate = validateConfirmBarcode(barcodeConfirm, lstICC);

                if (isvalidate.Result == LNGControllerResult.ResultCode.Ok)
                {
                    data = isvalidate.Data as string;
                }
                else
                {
                    return isvalidate;
                }

            }
            else
            {
                var isvalidate = validateConfirmBarcode(barcode, lstICC);

                if (isvalidate.Result == LNGControllerResult.ResultCode.Ok)
                {
                    data = isvalidate.Data as string;
                }
                else
                {
                    return isvalidate;
                }
            }

            // The branches search the localized message from ValidateBarcode for the substrings
            // "Temp" and "Valid", so they depend on the text of the ValidTempTag and Valid
            // resources; "Temp" is tested first.
            if (!string.IsNullOrEmpty(data))
            {
                if (data.Contains("Temp") && !isMaterialShown)
                {
                    var activityResult = ProcessOnlineContainerCheck(true);
                    return activityResult;
                }
                else if (data.Contains("Valid") && !isMaterialShown)
                {
                    var activityResult = ProcessOnlineContainerCheck(false);
                    return activityResult;
                }
                else if (isMaterialShown)
                {
                    string MaterialDescription = string.Empty;
                    // callType is passed as ValidateMaterial's `what` argument.
                    int callType = 1;   //Online materialnumber check for enter manually
                    var validateMaterialNumber = ValidateMaterial(callType, new Dictionary<string, string>() { { "MaterialNumber", materialNumber } });

                    if (validateMaterialNumber.Result == LNGControllerResult.ResultCode.Ok)
                    {
                        MaterialDescription = (validateMaterialNumber.Data as Dictionary<string, string>)["MaterialDescription"];

                        // The condition is true when either the material number or the description
                        // is empty; since this branch runs only with isMaterialShown true, it
                        // returns the yes/no popup asking to accept the missing material.
                        if (string.IsNullOrEmpty(materialNumber) && string.IsNullOrEmpty(MaterialDescription) || (string.IsNullOrEmpty(materialNumber) || string.IsNullOrEmpty(MaterialDescription)))
                        {
                            if (!isMaterialShown)
                            {
                                return ProcessOnlineContainerCheck(false);
                            }
                            else
                            {
                                return GetControllerResult(LNGControllerResult.ResultCode.ShowMessage, "ShowPopupYesNo", new Dictionary<string, string> { { "message", LNGResourceManager.Instance.GetString("MaterialNumberDoestExists") + LNGResourceManager.Instance.GetString("QAcceptAnyway") }, { "MaterialDescription", MaterialDescription } });
                            }
                        }
                        else if (MaterialDescription != null)
                        {
                            // Keeps the container check's result code and owner but puts the
                            // material number in Data in place of the check's null payload.
                            var activityResult = ProcessOnlineContainerCheck(false);
                            return GetControllerResult(activityResult.Result, activityResult.Owner, materialNumber);
                        }
                    }
                    else if (validateMaterialNumber.Result == LNGControllerResult.ResultCode.ShowError)
                    {
                        return GetControllerResult(LNGControllerResult.ResultCode.ShowError, "ValidateMaterial", validateMaterialNumber.Data as string);
                    }
                }
            }
            // Reached when the validated message is empty or when the material branch returns
            // nothing.
            return null;

        }

        /// <summary>
        /// Only online menu IDs consult connectivity. The switchedToOnline flag makes a change of
        /// state produce one alert: online to offline returns "SwitchToOfflineAlert" and clears the
        /// flag, offline to online returns "SwitchToOnlineineAlert" and sets it, steady online
        /// returns "OnlineContainerCheck". Steady offline and non-online shipments fall back to
        /// "ShowAlertPopup" for temp tags or "DisplayData" otherwise. Example: first call offline
        /// gives the alert, a second offline call gives the fallback.
        /// </summary>
        private LNGControllerResult ProcessOnlineContainerCheck(bool isTempTag)
        {
            if (IsOnlineShipment(menuItemTransID))
            {
                var IsOnLine = businessManager.CheckForConnectivity();
                if (switchedToOnline && !IsOnLine)
                {
                    switchedToOnline = false;
                    return GetControllerResult(LNGControllerResult.ResultCode.Ok, "SwitchToOfflineAlert", null);
                }
                else if (!switchedToOnline && IsOnLine)
                {
                    switchedToOnline = true;
                    return GetControllerResult(LNGControllerResult.ResultCode.Ok, "SwitchToOnlineineAlert", null);
                }
                else if (switchedToOnline && IsOnLine)
                {
                    return GetControllerResult(LNGControllerResult.ResultCode.Ok, "OnlineContainerCheck", null);
                }
                else
                {
                    if (isTempTag)
                    {
                        return GetControllerResult(LNGControllerResult.ResultCode.ShowMessage, "ShowAlertPopup", null);
                    }
                    else
                    {
                        return GetControllerResult(LNGControllerResult.ResultCode.ShowMessage, "DisplayData", null);
                    }
                }
            }
            else
            {
                if (isTempTag)
                {
                    return GetControllerResult(LNGControllerResult.ResultCode.ShowMessage, "ShowAlertPopup", null);
                }
                else
                {
                    return GetControllerResult(LNGControllerResult.ResultCode.ShowMessage, "DisplayData", null);
                }
            }
        }

        /// <summary>
        /// Runs the duplicate check against lstICC first and the format check only if that passed;
        /// a format error is re-owned as "validateConfirmBarcode" so the view can place it. On
        /// success the result carries ValidateBarcode's message.
        /// </summary>
        private LNGControllerResult validateConfirmBarcode(string barcode, List<string> lstICC)
        {

            var duplicateResult = ValidateDuplicateBarcodeForICCMaterial(barcode, lstICC);
            if (duplicateResult.Result == LNGControllerResult.ResultCode.Ok)
            {
                duplicateResult = ValidateBarcode(barcode, false, true);
            }
            if (duplicateResult.Result == LNGControllerResult.ResultCode.ShowError)
            {
                return GetControllerResult(LNGControllerResult.ResultCode.ShowError, "validateConfirmBarcode", duplicateResult.Data as string);
            }
            return duplicateResult;
        }

        /// <summary>
        /// Changes an item's stock type. Cylinder rows are matched by barcode and id and updated in
        /// place. For NICC rows, if another row of the same material already has the new status,
        /// the moved row's quantity is merged into it and the moved row is deleted; otherwise only
        /// the status changes. Example: id 7 (qty 2, status 1) moving to status 2 where id 9 has
        /// qty 3 → id 9 becomes 5, id 7 is removed, and the result carries Quantity "2" and
        /// existingId "9".
        /// </summary>
        private async Task<LNGControllerResult> UpdateItemStatus(object data)
        {
            int existingId = 0;
            float quantity = 0;

            var dataDict = data as Dictionary<string, object>;
            var newStatus = Convert.ToInt32(dataDict["newStatus"] as string);
            var oldStatus = Convert.ToInt32(dataDict["oldStatus"] as string);
            var itemId = Convert.ToInt32(dataDict["itemId"] as string);
            var isICC = dataDict["IsICC"] as string == "T" ? 1 : 0;
            var item = dataDict["item"] as string;
            var desc = dataDict["desc"] as string;
            var lstNICC = dataDict["lstNICC"] as List<string>;
            var shipmentData = dataDict["shipmentInventoryData"] as Model.ShipmentInventory;

            if (isICC != 0)
            {
                // Expects exactly such a cylinder row; if none matches, the next line throws
                // NullReferenceException.
                var itemToUpdate = shipmentData.shipmentItems.Where(s => s.barcode == item && s.id == itemId && s.is_icc == 1).FirstOrDefault();
                // Int32.GetHashCode returns the integer itself, so this stores newStatus
                // unchanged.
                itemToUpdate.stock_type = (newStatus).GetHashCode();
                quantity = itemToUpdate.quantity;
                shipmentControlDA.UpdateShipmentItemStatus(itemToUpdate.id, itemToUpdate.stock_type, shipmentControlDA.GetShipmentId(shipmentNumber, GetShipmentType()));
            }
            else
            {
                // A product that is not found gives material id 0, so only rows stored with
                // material_id 0 can match below.
                var selectedMaterial = await Product.GetProductByNumber(item);
                int materialId = selectedMaterial?.Id ?? 0;

                existingId = shipmentData.shipmentItems.Where(s => s.material_id == materialId && s.stock_type == (newStatus).GetHashCode() && s.id != itemId).Select(s=>s.id).FirstOrDefault();
                

                if (existingId > 0)
                {
                    // Merge with exisitng material. Change Lastly modified material status to existing material.
                    var itemMerge = shipmentData.shipmentItems.Where(s => s.id == itemId).FirstOrDefault();
                    var itemMergeTo = shipmentData.shipmentItems.Where(s => s.id == existingId).FirstOrDefault();

                    // lstNICC rows are removed by exact string, rebuilt from the item's current
                    // quantity and stock type; if the view's row text differs (for example in
                    // float formatting), List.Remove finds nothing and the old row stays.
                    lstNICC.Remove(item + "," + desc + "," + itemMerge.quantity.ToString() + "," + itemMerge.stock_type.ToString());
                    lstNICC.Remove(item + "," + desc + "," + itemMergeTo.quantity.ToString() + "," + itemMergeTo.stock_type.ToString());

                    itemMergeTo.quantity = itemMergeTo.quantity + itemMerge.quantity;

                    lstNICC.Add(item + "," + desc + "," + itemMergeTo.quantity.ToString() + "," + itemMergeTo.stock_type.ToString());
                    shipmentData.shipmentItems.Remove(itemMerge);

                    businessManager.DeleteShipmentItemsinDB(Convert.ToString(itemMerge.id), shipmentNumber, GetShipmentType());
                    businessManager.UpdateShipmentItemQuantity(itemMergeTo.id, itemMergeTo.quantity, shipmentNumber, GetShipmentType());
                    // Reports the quantity that moved, not the merged total.
                    quantity = itemMerge.quantity;
                }
                else
                {
                    // change stock type of last modified material to new stock tye.
                    var itemChangeStatus = shipmentData.shipmentItems.Where(s => s.material_id == materialId && s.id == itemId && s.is_icc == 0 && s.stock_type == (oldStatus).GetHashCode()).FirstOrDefault();

                    lstNICC.Remove(item + "," + desc + "," + itemChangeStatus.quantity.ToString() + "," + itemChangeStatus.stock_type.ToString());

                    itemChangeStatus.stock_type = (newStatus).GetHashCode();

                    lstNICC.Add(item + "," + desc + "," + itemChangeStatus.quantity.ToString() + "," + (newStatus).GetHashCode().ToString());
                    quantity = itemChangeStatus.quantity;
                    shipmentControlDA.UpdateShipmentItemStatus(itemChangeStatus.id, itemChangeStatus.stock_type, shipmentControlDA.GetShipmentId(shipmentNumber, GetShipmentType()));
                }

                // Stores the changed inventory in the shared context; the call after the branch
                // stores it again under the same key, which simply replaces the entry.
                AppendContextData((int)Views.ShipmentControlProcessing, "shipmentInventoryData", shipmentData);
            }

            AppendContextData((int)Views.ShipmentControlProcessing, "shipmentInventoryData", shipmentData);
            var result = new Dictionary<string, object>()
            {
                { "Quantity", Convert.ToString(quantity) },
                { "existingId", Convert.ToString(existingId)},
                { "lstNICC", lstNICC }
            };

            return GetControllerResult(LNGControllerResult.ResultCode.Ok, null, result);
        }

        /// <summary>
        /// Returns the product's MaterialType string; an unknown material number makes model null
        /// and throws NullReferenceException.
        /// </summary>
        private async Task<LNGControllerResult> GetMaterialType(object data)
        {
            var materialNumber = (data as Dictionary<string, object>)["MaterialNumber"] as string;
            var model = await Product.GetProductByNumber(materialNumber);

            return GetControllerResult(LNGControllerResult.ResultCode.Ok, null, model.MaterialType);
        }

        /// <summary>
        /// Sets the NICC row of this material and status to the given quantity, replacing rather
        /// than adding (UpdateInventoryItem adds instead), and writes it to the database. No
        /// matching row throws NullReferenceException on the assignment.
        /// </summary>
        private async Task<LNGControllerResult> UpdateQuantity(object data)
        {
            var dataInput = data as Dictionary<string, object>;

            var materialNumber = dataInput["MaterialNumber"] as string;
            var quantity = dataInput["Quantity"] as string;
            var status = Convert.ToInt32(dataInput["status"] as string);


            var shipmentData = GetContext((int)Views.ShipmentControlProcessing);
            var dicShipmentData = shipmentData as Dictionary<string, object>;

            var shipmentInvData = dicShipmentData["shipmentInventoryData"] as Model.ShipmentInventory;

            var selectedMaterial = await Product.GetProductByNumber(materialNumber);
            int materialId = selectedMaterial?.Id ?? 0;

            // The new InventoryItem is discarded at once, as the query result replaces it.
            var inventoryItem = new Model.InventoryItem();

            inventoryItem = shipmentInvData.shipmentItems.Where(item => item.is_icc == 0 && item.material_id == materialId && item.stock_type == status).FirstOrDefault();

            inventoryItem.quantity = Convert.ToSingle(quantity);

            businessManager.UpdateShipmentItemQuantity(inventoryItem.id, inventoryItem.quantity, shipmentNumber, GetShipmentType());

            int returnCode = (int)LNGControllerResult.ResultCode.Ok;

            return GetControllerResult((LNGControllerResult.ResultCode)returnCode, null, new Dictionary<string, object>() { { "inventoryItem", inventoryItem } });
        }

        /// <summary>
        /// Recomputes the display totals after a NICC quantity edit. niccTotalCount is rebuilt from
        /// lstNICC while stotalCount comes from the view and is adjusted by the difference.
        /// Example: rows "M1,D,2,1" and "M2,D,3,1" give 5; editing M1 from 2 to 4 makes it 7 and
        /// replaces the M1 row. A supply quantity of "0" or null disables the over-supply warning.
        /// </summary>
        private LNGControllerResult SetData(object data)
        {
            var valuesToEvaluate = data as Dictionary<string, object>;

            var newQuantity = valuesToEvaluate["newQty"] as string;
            var oldQuantity = valuesToEvaluate["oldQty"] as string;
            var materialNumber = valuesToEvaluate["MaterialNumber"] as string;
            var materialDescription = valuesToEvaluate["MaterialDescription"] as string;
            var status = valuesToEvaluate["status"] as string;
            var supQty = valuesToEvaluate["SupplyQuantity"] as string;
            var stotalCount = valuesToEvaluate["totalCount"] as float?;
            var lstNICC = valuesToEvaluate["lstNICC"] as List<string>;

            var shipmentData = GetContext((int)Views.ShipmentControlProcessing);
            var dicShipmentData = shipmentData as Dictionary<string, object>;

            var shipmentInvData = dicShipmentData["shipmentInventoryData"] as Model.ShipmentInventory;

            // Field [2] must be a number in every row; a description containing a comma would
            // shift the fields and break this parse.
            float niccTotalCount = lstNICC.Sum(x => Convert.ToSingle(x.Split(',')[2]));

            if (!string.IsNullOrEmpty(oldQuantity) && !string.IsNullOrEmpty(newQuantity))
            {
                // Only the first row with this material and status is removed, and the replacement
                // goes to the end of the list, so the row order changes.
                foreach (var item in lstNICC)
                {
                    if (item.Split(',')[0] == materialNumber && item.Split(',')[3] == status)
                    {
                        lstNICC.RemoveAt(lstNICC.IndexOf(item));
                        break;
                    }
                }

                lstNICC.Add(materialNumber + "," + materialDescription + "," + newQuantity + "," + status);

                niccTotalCount -= Convert.ToSingle(oldQuantity);
                niccTotalCount += Convert.ToSingle(newQuantity);
                stotalCount = stotalCount - Convert.ToSingle(oldQuantity) + Convert.ToSingle(newQuantity);
                // The over-supply test uses the quantities in shipmentItems, not the list rows, so
                // it reflects whatever UpdateQuantity has already written there.
                var total = shipmentInvData.shipmentItems.Sum(s => Convert.ToSingle(s.quantity));


                if (Convert.ToSingle(supQty) != 0 && Convert.ToSingle(supQty) < total)
                    return GetControllerResult(LNGControllerResult.ResultCode.ShowMessage, null, new Dictionary<string, string> { { "message", LNGResourceManager.Instance.GetString("QuantityMismatch") }, { "totalCount", Convert.ToString(stotalCount) }, { "niccTotalCount", Convert.ToString(niccTotalCount) } });
            }

            return GetControllerResult(LNGControllerResult.ResultCode.Ok, null, new Dictionary<string, string> { { "totalCount", Convert.ToString(stotalCount) }, { "niccTotalCount", Convert.ToString(niccTotalCount) } });
        }

        /// <summary>
        /// Delegates the material check to ValidateController.ValidateICCMaterial: a non-blank out
        /// message becomes a ShowError, empty entries 0 and 1 become InvalidIccMaterialNumber, and
        /// otherwise entry 0 is returned as the description under owner "AddMaterial".
        /// </summary>
        private LNGControllerResult ValidateMaterial(int what, object data)
        {
            string materialNumber = (data as Dictionary<string, string>)["MaterialNumber"];

            // IsNullOrWhiteSpace already covers the null and empty case, so a blank or space-only
            // number fails here with the mandatory-field message.
            if (string.IsNullOrEmpty(materialNumber) || string.IsNullOrWhiteSpace(materialNumber))
            {
                return GetControllerResult(LNGControllerResult.ResultCode.ShowError, null, LNGResourceManager.Instance.GetString("errMandTitle"));
            }

            string result = string.Empty;
            string[] matDetails = new ValidateController().ValidateICCMaterial(materialNumber, out result);
            if (!string.IsNullOrWhiteSpace(result))
            {
                return GetControllerResult(LNGControllerResult.ResultCode.ShowError, null, result);
            }
            else
            {
                if (string.IsNullOrEmpty(matDetails[0]) && string.IsNullOrEmpty(matDetails[1]))
                {
                    return GetControllerResult(LNGControllerResult.ResultCode.ShowError, null, LNGResourceManager.Instance.GetString("InvalidIccMaterialNumber"));
                }
                else
                {
                    if (matDetails != null)
                    {
                        return GetControllerResult(LNGControllerResult.ResultCode.Ok, "AddMaterial", new Dictionary<string, string>() { { "MaterialDescription", matDetails[0] } });
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Removes the processing activity for the current shipment, writes the current menu ID,
        /// type and online flag back, and finishes the view with FailureOrCanceled.
        /// </summary>
        private LNGControllerResult DeleteShipmentControl(int what, object data)
        {
            businessManager.DeleteShipmentControlProcessingActivity(shipmentNumber, GetShipmentType());

            SetShipmentMenuTransID(GetShipmentMenuTransID());
            SetShipmentType(GetShipmentType());
            SetIsShipmentOnline(GetIsShipmentOnline());

            return GetControllerResult(LNGControllerResult.ResultCode.FinishWithResult, null, actionResultCode.FailureOrCanceled);
        }

        /// <summary>
        /// A back click only marks the shipment InProcess and finishes as canceled, with no
        /// transaction. Otherwise the shipment is marked Saved before the sync query runs, so
        /// GetShipmentsforSync can return it; its items get material numbers from their products, a
        /// transaction of the type matching the shipment type is generated, and its sequence number
        /// is stored under "ShipmentInventory".
        /// </summary>
        private async Task<LNGControllerResult> SaveAndExit(int what, object data)
        {
            var dataDictionary = data as Dictionary<string, string>;
            var onBackClick = dataDictionary["OnBackClick"];

            if(onBackClick == "T")
            {
                businessManager.UpdateShipmentControlStatus(ShipmentStatus.InProcess.ToString(), shipmentNumber, GetShipmentType());
                return GetControllerResult(LNGControllerResult.ResultCode.FinishWithResult, null, actionResultCode.FailureOrCanceled);
            }
            else
            {
                // Saved is the state the sync reads (ShipmentControlDA.GetShipmentsforSync).
                businessManager.UpdateShipmentControlStatus(ShipmentStatus.Saved.ToString(), shipmentNumber, GetShipmentType());
            }


            SetShipmentMenuTransID(GetShipmentMenuTransID());
            SetShipmentType(GetShipmentType());
            SetIsShipmentOnline(GetIsShipmentOnline());

            // ShipmentInventoryLoadAdd is kept when the shipment type matches none of the four
            // cases.
            TransactionManager.TransactionType tType = TransactionManager.TransactionType.ShipmentInventoryLoadAdd;

            switch (GetShipmentType())
            {

                case "LoadCylinderAdd":
                    tType = TransactionManager.TransactionType.ShipmentInventoryLoadAdd;
                    break;
                case "LoadCylinderRemove":
                    tType = TransactionManager.TransactionType.ShipmentInventoryLoadRemove;
                    break;
                case "UnLoadCylinderAdd":
                    tType = TransactionManager.TransactionType.ShipmentInventoryUnLoadAdd;
                    break;
                case "UnLoadCylinderRemove":
                    tType = TransactionManager.TransactionType.ShipmentInventoryUnLoadRemove;
                    break;
            }

            var shipmentID = shipmentControlDA.GetShipmentId(shipmentNumber, GetShipmentType());
            // A new ShipmentControlDA loads all shipments ready for sync and keeps the one with
            // this id; if none matches, dataModel stays null and is passed to GenerateTransaction
            // as is.
            var dataModel = new ShipmentControlDA().GetShipmentsforSync().Where(x => x.id == shipmentID).FirstOrDefault();

            if (dataModel != null)
            {
                foreach (var item in dataModel.shipmentItems)
                {
                    // Product codes replace the stored material_number, and a product that is not
                    // found sets it to null.
                    var product = await Product.GetProductById(item.material_id);
                    item.material_number = product?.Code;
                }
            }

            var transaction = await TransactionManager.Instance.GenerateTransaction(tType, dataModel);

            var da = new DataAccessManager();
            da.SetSequenceNumber("ShipmentInventory", transaction.GetTransactionId(), transaction.GetSequenceNumber());

            return GetControllerResult(LNGControllerResult.ResultCode.FinishWithResult, null, actionResultCode.FORWARD);
        }

        /// <summary>
        /// Asks the manager for an online container check, using decode type "SILO" for
        /// LoadCylinderAdd, "SIUN" for UnLoadCylinderAdd and an empty string for any other type
        /// (compared case-insensitively). Response code "E", "W" or "I" selects a message kind, "P"
        /// or "M" lets the scan be displayed, and anything else clears switchedToOnline and asks
        /// for the offline alert. The response text travels as "Message".
        /// </summary>
        private async Task<LNGControllerResult> ValidateOnlineContainerCheck(int what, object data)
        {
            var dataDictionary = data as Dictionary<string, object>;
            var barcode = dataDictionary["Barcode"] as string;
            string result = string.Empty;
            string decodeType = string.Empty;
            string shipmentType = dataDictionary["shipmentType"] as string;
            var stockType = Convert.ToInt32(dataDictionary["stockType"]);
            if (string.Equals(shipmentType, "LoadCylinderAdd", StringComparison.OrdinalIgnoreCase))
            {
                decodeType = "SILO";
            }
            else
            {
                if (string.Equals(shipmentType, "UnLoadCylinderAdd", StringComparison.OrdinalIgnoreCase))
                {
                    decodeType = "SIUN";
                }
            }
            var response = await businessManager.OnlineContainerCheck(barcode, decodeType, stockType);

            switch (response.Item1)
            {
                case "E":
                    result = "ShowErrorMessage";
                    break;
                case "W":
                    result = "ShowWarningMessage";
                    break;
                case "I":
                    result = "ShowInformationMessage";
                    break;
                case "P":
                case "M":
                    result = "DisplayScannedData";
                    break;
                default:
                    switchedToOnline = false;
                    result = "SwitchToOfflineAlert";
                    break;
            }

            int returnCode = (int)LNGControllerResult.ResultCode.Ok;

            return GetControllerResult((LNGControllerResult.ResultCode)returnCode, "ValidateOnlineContainerCheck", new Dictionary<string, object>() { { "ReturnData", result }, { "Message", response.Item2 } });
        }

        /// <summary>
        /// Routes each processing-view event code to its handler; the codes are tested one after
        /// another, and a code with no branch returns null.
        /// </summary>
        private async Task<LNGControllerResult> ValidateShipmentMain(int what, object data)
        {
            if (what == (int)UserEvents.DisplayData)
            {
                return await DisplayData(data);
            }
            if (what == (int)UserEvents.AddMaterial)
            {
                return ValidateMaterial(what, data);
            }
            if (what == (int)UserEvents.DisplayScannedData)
            {
                return await DisplayScannedData(data);
            }

            if (what == (int)UserEvents.Submit)
            {
                return ValidateUserInput((int)Views.ShipmentControlProcessing, data);
            }

            if (what == (int)UserEvents.CreateItems)
            {
                // Create Shipment Item  
                return await CreateShipmentItem(data);
            }
            if (what == (int)UserEvents.UpdateUOM)
            {
                // Records the material's UOM in the shared "materialUOM" context and always
                // answers Ok.
                await ProcessUOMandSave((data as Dictionary<string, object>)["MaterialNumber"] as string, (data as Dictionary<string, object>)["MaterialDescription"] as string);
                return GetControllerResult(LNGControllerResult.ResultCode.Ok);
            }

            if (what == (int)UserEvents.UpdateItems)
            {
                return await UpdateInventoryItem(data);
            }
            if (what == (int)UserEvents.DeleteIccItems)
            {
                return DeleteIccItems(data);
            }
            if (what == (int)UserEvents.DeleteNiccItems)
            {
                return await DeleteNiccItems(data);
            }
            if (what == (int)UserEvents.ResetData)
            {
                var dataToValidate = data as Dictionary<string, object>;
                return ResetShipmentControl(dataToValidate);
            }
            if (what == (int)UserEvents.DeleteShipmentData)
            {
                var dataObject = data as Dictionary<string, object>;
                // Deletes the ICC or NICC section in the database first, then ReloadShipmentItems
                // removes the same rows from memory and recomputes the counts.
                businessManager.DeleteShipmentData(Convert.ToInt16(dataObject["IsICC"]), shipmentNumber, GetShipmentType());
                return ReloadShipmentItems(data);
            }
            if (what == (int)UserEvents.SaveTransactionBeforeExit)
            {
                return await SaveAndExit(what, data);
            }

            if (what == (int)UserEvents.DeleteShipmentControl)
            {
                return DeleteShipmentControl(what, data);
            }

            if (what == (int)UserEvents.SetData)
            {
                return SetData(data);
            }

            if (what == (int)UserEvents.GetMaterialType)
            {
                return await GetMaterialType(data);
            }

            if (what == (int)UserEvents.UpdateQuantity)
            {
                return await UpdateQuantity(data);
            }

            if (what == (int)UserEvents.UpdateItemStatus)
            {
                return await UpdateItemStatus(data);
            }

            if (what == (int)UserEvents.ValidateOnlineContainerCheck)
            {
                return await ValidateOnlineContainerCheck(what, data);
            }

            if (what == (int)UserEvents.ProcessOnlineContainerCheck)
            {
                return ProcessOnlineContainerCheck(false);
            }

            if (what == (int)UserEvents.SaveICC)
            {
                var valuesToEvaluate = data as Dictionary<string, object>;
                return SaveManualyEnteredICC(valuesToEvaluate);
            }


            if (what == (int)UserEvents.GetDataforAddICCManual)
            {
                return GetDataforAddICCManual(data);
            }

            if (what == (int)UserEvents.ValidateBarcodeforAddICCManual)
            {
                var dataDictionary = data as Dictionary<string, object>;
                // "T" flags mark the barcode as scanned and as a cylinder; ValidateBarcode
                // receives both values.
                return ValidateBarcode(dataDictionary["Barcode"] as string, (dataDictionary["IsScanned"] as string == "T" ? true : false), (dataDictionary["IsICC"] as string == "T" ? true : false));
            }

            if (what == (int)UserEvents.ValidateNiccHGMaterial)
            {
                var dataDictionary = (data as Dictionary<string, string>);
                return await ValidateNiccHGMaterial(dataDictionary["MaterialNumber"], dataDictionary["Quantity"], dataDictionary["descriptionEmpty"], dataDictionary["flowType"]);
            }

            if (what == (int)UserEvents.SaveNICC)
            {
                var valuesToEvaluate = data as Dictionary<string, string>;
                return await saveNiccManualData(valuesToEvaluate);
            }

            // Inserts a local unknown-material row only when the number has no product or its
            // product is already flagged unknown; in both cases the view gets a bare ShowMessage
            // result.
            if (what == (int)UserEvents.SaveUnknown)
            {
                var dataDictionary = (data as Dictionary<string, string>);
                string matNum = dataDictionary["MaterialNumber"];
                var flexProd = await Product.GetProductByNumber(matNum);
                if (flexProd == null || flexProd.IsUnknownMaterial)
                {
                    var da = new DataAccessManager();
                    da.InsertUnknownMaterial(new Material()
                    {
                        sales_uom = string.Empty,
                        volume_uom = string.Empty,
                        material_number = matNum,
                        is_unknown_material = 1,
                        material_type = "01",
                        icc_container = 0,
                        purge_flag = 1
                    }); 
                }
                return GetControllerResult(LNGControllerResult.ResultCode.ShowMessage);
            }

            return null;
        }

        /// <summary>
        /// Deletes the selected NICC rows. Each selection entry is "material,status" and matches
        /// list rows whose fields [0] and [3] are equal to it. Matching rows leave the view's list,
        /// their inventory items leave the in-memory shipment, and their ids are deleted in one
        /// call as a comma-joined string (for example "4,7"). The removed items are returned.
        /// </summary>
        private async Task<LNGControllerResult> DeleteNiccItems(object data)
        {
            var dataDictionary = data as Dictionary<string, object>;

            Model.ShipmentInventory shipmentInventoryData = dataDictionary["shipmentInventoryData"] as Model.ShipmentInventory;
            var selectionList = dataDictionary["selectionListNICC"] as List<string>;
            var lstNICCLocal = dataDictionary["lstNICC"] as List<string>;
            var stotalCount = dataDictionary["totalCount"] as float?;

            var lstNICC = new List<string>();
            // Iterates a copy because rows are removed from lstNICCLocal inside the loop; removing
            // from the list being enumerated would throw.
            var lstNICCAll = new List<string>(lstNICCLocal);
            foreach (var rowsel in selectionList)
            {
                foreach (var row in lstNICCAll)
                {
                    if (row.Split(',')[0] == rowsel.Split(',')[0] && row.Split(',')[3] == rowsel.Split(',')[1])
                    {
                        lstNICCLocal.Remove(row);
                        lstNICC.Add(row);
                        stotalCount = stotalCount - Convert.ToSingle(row.Split(',')[2]);
                    }
                }
            }

            lstNICCAll.Clear();

            List<InventoryItem> lstinventoryItem = new List<InventoryItem>();
            StringBuilder items = new StringBuilder();
            foreach (var materialNumber in lstNICC)
            {
                var selectedMaterial = await Product.GetProductByNumber(materialNumber.Split(',')[0]);
                int materialId = selectedMaterial?.Id ?? 0;
                var status = Convert.ToInt32(materialNumber.Split(',')[3]);
                // Finds the NICC row by material id and stock type; a material without a product
                // gives id 0.
                var itemToDelete = shipmentInventoryData.shipmentItems.Where(item => item.is_icc == 0 && item.material_id == materialId && status == item.stock_type).FirstOrDefault();
                lstinventoryItem.Add(itemToDelete);
            }
            var count1 = 1;
            foreach (var item in lstinventoryItem)
            {
                shipmentInventoryData.shipmentItems.Remove(item);
                items.Append(item.id);
                // Adds a comma after every id except the last, so three items give "4,7,9".
                if (lstinventoryItem.Count() != (count1))
                {
                    items.Append(',');
                }
                count1++;
            }

            businessManager.DeleteShipmentItemsinDB(Convert.ToString(items), shipmentNumber, GetShipmentType());

            AppendContextData((int)Views.ShipmentControlProcessing, "shipmentInventoryData", shipmentInventoryData);

            return GetControllerResult(LNGControllerResult.ResultCode.Ok, "DeleteNIccItems", new Dictionary<string, object>() { { "inventoryItems", lstinventoryItem } });
        }

        /// <summary>
        /// Deletes the selected cylinder rows. A list row counts as selected when it contains the
        /// selection text as a substring, and the selection text (the barcode) is then used to find
        /// the inventory item by exact barcode match. Items leave memory, their ids are deleted in
        /// one comma-joined call, and the removed items are returned.
        /// </summary>
        private LNGControllerResult DeleteIccItems(object data)
        {
            var dataDictionary = data as Dictionary<string, object>;
            Model.ShipmentInventory shipmentInventoryData = dataDictionary["shipmentInventoryData"] as Model.ShipmentInventory;
            var selectionList = dataDictionary["selectionListICC"] as List<string>;
            var lstICCLocal = dataDictionary["lstICC"] as List<string>;
            var stotalCount = dataDictionary["totalCount"] as float?;

            var lstICC = new List<string>();
            // Iterates a copy because matching rows are removed from lstICCLocal during the loop.
            var lstICCAll = new List<string>(lstICCLocal);
            foreach (var item in selectionList)
            {
                foreach (var row in lstICCAll)
                {
                    if (row.Contains(item))
                    {
                        lstICCLocal.Remove(row);
                        lstICC.Add(item);
                        stotalCount = stotalCount - Convert.ToInt32(row.Split(',')[2]);
                    }
                }
            }
            lstICCAll.Clear();

            var lstinventoryItem = new List<InventoryItem>();
            StringBuilder items = new StringBuilder();

            foreach (var materialNumber in lstICC)
            {
                var itemToDelete = shipmentInventoryData.shipmentItems.Where(item => item.is_icc == 1 && item.barcode == materialNumber).FirstOrDefault();

                lstinventoryItem.Add(itemToDelete);
            }

            var count = 1;
            foreach (var item in lstinventoryItem)
            {
                shipmentInventoryData.shipmentItems.Remove(item);
                items.Append(item.id);
                if (lstinventoryItem.Count() != (count))
                {
                    items.Append(',');
                }
                count++;
            }


            businessManager.DeleteShipmentItemsinDB(Convert.ToString(items), shipmentNumber, GetShipmentType());

            AppendContextData((int)Views.ShipmentControlProcessing, "shipmentInventoryData", shipmentInventoryData);

            return GetControllerResult(LNGControllerResult.ResultCode.Ok, "DeleteIccItems", new Dictionary<string, object>() { { "inventoryItems", lstinventoryItem } });
        }

        /// <summary>
        /// Adds a scanned item to the view's list and to the shipment. A cylinder always adds a new
        /// "barcode,description,1" row and a new item with quantity 1. For NICC, a row with the
        /// same material and stock type is merged by summing quantities: with "M1,D,2,1" and a scan
        /// of M1 quantity 1 at stock type 1, the row becomes "M1,D,3,1" and the database row grows
        /// by 1. When the sum exceeds a non-zero supply quantity, a QuantityMismatch popup is
        /// added.
        /// </summary>
        private async Task<LNGControllerResult> DisplayScannedData(object data)
        {
            var dataDict = data as Dictionary<string, object>;
            var supQty = dataDict["SupplyQuantity"] as string;
            // The barcode is upper-cased before it is stored, so list rows and items keep the
            // upper-case form.
            var matBarcode = Convert.ToString(dataDict["Barcode"]).ToUpper();
            var matNumber = dataDict["MaterialNumber"] as string;
            var matDesc = dataDict["MaterialDescription"] as string;
            var matQty = dataDict["Quantity"] as string;
            var isScanned = Convert.ToInt16(dataDict["IsScanned"] as string);
            var isICC = dataDict["IsICC"] as string == "T" ? 1 : 0;
            var lstICC = dataDict["lstICC"] as List<string>;
            var lstNICC = dataDict["lstNICC"] as List<string>;
            var stockType = Convert.ToInt32(dataDict["stockType"] as string);
            var shipmentInventoryData = dataDict["shipmentInventoryData"] as Model.ShipmentInventory;


            if (isICC != 0)
            {
                // "No Data, , " is the cylinder list's empty placeholder row; it is dropped before
                // the first real row is added.
                if (lstICC.Contains("No Data, , "))
                {
                    lstICC.Remove("No Data, , ");
                }

                lstICC.Add(matBarcode + "," + matDesc + "," + "1");
                await CreateShipmentItem(shipmentInventoryData, stockType, matBarcode, matNumber, matDesc, "1", isScanned == 0 ? 1 : 0, 0, isScanned, CommonBase.MaterialType.ICC, "0");
                await ProcessUOMandSave(matNumber, matDesc);
                var dataToReturn = new Dictionary<string, object>() { { "lstICC", lstICC } };

                var total = shipmentInventoryData.shipmentItems.Sum(s => Convert.ToSingle(s.quantity));
                if (Convert.ToSingle(supQty) != 0 && Convert.ToSingle(supQty) < total)
                    dataToReturn.Add("ShowPopupOk", LNGResourceManager.Instance.GetString("QuantityMismatch"));

                return GetControllerResult(LNGControllerResult.ResultCode.Ok, "ICC", dataToReturn);
            }
            else
            {

                if (lstNICC.Contains("No Data, , , "))
                {
                    lstNICC.Remove("No Data, , , ");
                }

                var duplicate = -1;
                // The loop continues after a match, so if several rows match, all of their
                // quantities are added to matQty and duplicate ends as the last match's index.
                foreach (var item in lstNICC)
                {
                    if (item.Split(',')[0] == matNumber && item.Split(',')[3] == Convert.ToString(((stockType))))
                    {
                        duplicate = lstNICC.IndexOf(item);
                        matQty = (Convert.ToSingle(matQty) + Convert.ToSingle(item.Split(',')[2])).ToString();
                    }
                }

                if (duplicate != -1)
                {
                    lstNICC.RemoveAt(duplicate);
                }

                lstNICC.Add(matNumber + "," + matDesc + "," + matQty + "," + Convert.ToString(((stockType))));

                if (duplicate != -1)
                {
                    // UpdateInventoryItem gets the original event data, so it adds the scanned
                    // Quantity to the stored row rather than the merged matQty; the stored row and
                    // the list row then agree.
                    Dictionary<string, object> returnData = (await UpdateInventoryItem(data)).Data as Dictionary<string, object>;

                    returnData.Add("lstNICC", lstNICC);
                    var total = shipmentInventoryData.shipmentItems.Sum(s => Convert.ToSingle(s.quantity));
                    if (Convert.ToSingle(supQty) != 0 && Convert.ToSingle(supQty) < total)
                        returnData.Add("ShowPopupOk", LNGResourceManager.Instance.GetString("QuantityMismatch"));

                    return GetControllerResult(LNGControllerResult.ResultCode.Ok, "UpdateUIManageStatusCount", returnData);
                }
                else
                {
                    await CreateShipmentItem(shipmentInventoryData, stockType, matBarcode, matNumber, matDesc, matQty, isScanned == 0 ? 1 : 0, 0, isScanned, CommonBase.MaterialType.NICC, "0");
                    var dataToReturn = new Dictionary<string, object>()
                           {
                               { "lstNICC", lstNICC },
                           };
                    var total = shipmentInventoryData.shipmentItems.Sum(s => Convert.ToSingle(s.quantity));
                    if (Convert.ToSingle(supQty) != 0 && Convert.ToSingle(supQty) < total)
                        dataToReturn.Add("ShowPopupOk", LNGResourceManager.Instance.GetString("QuantityMismatch"));

                    return GetControllerResult(LNGControllerResult.ResultCode.Ok, "CreateShipmentItem", dataToReturn);
                }
            }
        }

        /// <summary>
        /// Same adding logic as DisplayScannedData, but the cylinder path is chosen by
        /// ExpandedGroup "ICC" with a barcode present, batch numbers are stored, NICC matching
        /// stops at the first duplicate, and a new item is created only when the product's type is
        /// NICC or HG. A cylinder without a barcode, or a NICC entry without a quantity, returns
        /// the "Unknow case" message. The warning text here is NoMaterialForShipment.
        /// </summary>
        private async Task<LNGControllerResult> DisplayData(object data)
        {
            var dataDict = data as Dictionary<string, object>;
            var supQty = dataDict["SupplyQuantity"] as string;
            var matBarcode = dataDict["Barcode"] as string;
            var matNumber = dataDict["MaterialNumber"] as string;
            var matDesc = dataDict["MaterialDescription"] as string;
            var matQty = dataDict["Quantity"] as string;
            var isScanned = Convert.ToInt16(dataDict["IsScanned"] as string);
            var batchNumber = dataDict["batchNumber"] as string;
            var lstICC = dataDict["lstICC"] as List<string>;
            var lstNICC = dataDict["lstNICC"] as List<string>;
            var isICC = dataDict["ExpandedGroup"] as string == "ICC" ? true : false;
            var stockType = Convert.ToInt32(dataDict["stockType"] as string);
            var shipmentInventoryData = dataDict["shipmentInventoryData"] as Model.ShipmentInventory;

            if (isICC && matBarcode != null)
            {
                if (lstICC.Contains("No Data, , "))
                {
                    lstICC.Remove("No Data, , ");
                }

                lstICC.Add(matBarcode + "," + matDesc + "," + "1");
                await CreateShipmentItem(shipmentInventoryData, stockType, matBarcode, matNumber, matDesc, "1", isScanned == 0 ? 1 : 0, 0, isScanned, CommonBase.MaterialType.ICC, batchNumber);
                await ProcessUOMandSave(matNumber, matDesc);
                var dataToReturn = new Dictionary<string, object>() { { "lstICC", lstICC } };
                var total = shipmentInventoryData.shipmentItems.Sum(s => Convert.ToSingle(s.quantity));
                if (Convert.ToSingle(supQty) != 0 && Convert.ToSingle(supQty) < total)
                    dataToReturn.Add("ShowPopupOk", LNGResourceManager.Instance.GetString("NoMaterialForShipment"));

                return GetControllerResult(LNGControllerResult.ResultCode.Ok, "ICC", dataToReturn);
            }
            else if (!isICC && matQty != null)
            {
                Product matDetail = await Product.GetProductByNumber(matNumber);
                // A missing product counts as type 0; a MaterialType string that is not numeric
                // makes Convert.ToInt32 throw FormatException.
                var mType = Convert.ToInt32(matDetail != null ? matDetail.MaterialType : "0");
                if (lstNICC.Contains("No Data, , , "))
                {
                    lstNICC.Remove("No Data, , , ");
                }

                int duplicate = -1;

                foreach (var item in lstNICC)
                {
                    if (item.Split(',')[0] == matNumber && item.Split(',')[3] == Convert.ToString((stockType)))
                    {
                        duplicate = lstNICC.IndexOf(item);
                        matQty = (Convert.ToSingle(matQty) + Convert.ToSingle(item.Split(',')[2])).ToString();
                        break;
                    }
                }

                if (duplicate != -1)
                {
                    lstNICC.RemoveAt(duplicate);
                }

                var material = matNumber + "," + matDesc + "," + matQty + ","
                    + Convert.ToString((stockType));
                lstNICC.Add(material);

                if (duplicate != -1)
                {
                    var dataToReturn = (await UpdateInventoryItem(data)).Data as Dictionary<string, object>;
                    dataToReturn.Add("MaterialType", Convert.ToString(mType));
                    dataToReturn.Add("lstNICC", lstNICC);
                    var total = shipmentInventoryData.shipmentItems.Sum(s => Convert.ToSingle(s.quantity));
                    if (Convert.ToSingle(supQty) != 0 && Convert.ToSingle(supQty) < total)
                        dataToReturn.Add("ShowPopupOk", LNGResourceManager.Instance.GetString("NoMaterialForShipment"));

                    // The owner tells the view which counter to refresh: NICC materials get the
                    // NICC variant, every other type the HG one.
                    return GetControllerResult(LNGControllerResult.ResultCode.Ok, mType == (int)MaterialType.NICC ? "UpdateUIManageStatusCountNICC" : "UpdateUIManageStatusCountHG", dataToReturn);
                }
                else
                {
                    // For a type that is neither NICC nor HG, no item is created, but the list row
                    // added above stays and the result still reports success.
                    if (mType == (int)CommonBase.MaterialType.NICC)
                    {
                        await CreateShipmentItem(shipmentInventoryData, stockType, matBarcode, matNumber, matDesc, matQty, isScanned == 0 ? 1 : 0, 0, isScanned, CommonBase.MaterialType.NICC, batchNumber);
                    }
                    else if (mType == (int)CommonBase.MaterialType.HG)
                    {
                        await CreateShipmentItem(shipmentInventoryData, stockType, matBarcode, matNumber, matDesc, matQty, isScanned == 0 ? 1 : 0, 0, isScanned, CommonBase.MaterialType.HG, batchNumber);
                    }

                    var dataToReturn = new Dictionary<string, object>()
                    {
                        { "itemStock_type", Convert.ToString(stockType) },
                        { "lstNICC", lstNICC },
                        { "oldQuantity", Convert.ToString(matQty) }
                    };
                    var total = shipmentInventoryData.shipmentItems.Sum(s => Convert.ToSingle(s.quantity));
                    if (Convert.ToSingle(supQty) != 0 && Convert.ToSingle(supQty) < total)
                        dataToReturn.Add("ShowPopupOk", LNGResourceManager.Instance.GetString("NoMaterialForShipment"));

                    return GetControllerResult(LNGControllerResult.ResultCode.Ok, "UpdateUIManageStatusCount", dataToReturn);
                }
            }

            return GetControllerResult(LNGControllerResult.ResultCode.ShowMessage, "Unknow case");
        }

        /// <summary>
        /// Does not delete anything: if the expanded section has rows for this shipment id, it
        /// returns "ConfirmAndReset" with the section flag, warning text and shipment id, which
        /// DeleteShipmentData then needs; an empty section gets a plain popup.
        /// </summary>
        private LNGControllerResult ResetShipmentControl(Dictionary<string, object> valuesToValidate)
        {
            Model.ShipmentInventory shipmentInvData;
            var shipmentID = shipmentControlDA.GetShipmentId(shipmentNumber, GetShipmentType());
            var isICC = valuesToValidate["ExpandedGroup"] as string == "ICC" ? 1 : 0;

            shipmentInvData = valuesToValidate["shipmentInventoryData"] as Model.ShipmentInventory;

            if (isICC != 0)
            {
                if (shipmentInvData.shipmentItems.Where(s => s.is_icc == 1 && s.shipment_inventory_id == shipmentID).Count() > 0)
                {
                    return GetControllerResult(LNGControllerResult.ResultCode.Ok, "ConfirmAndReset", new Dictionary<string, object> { { "IsICC", "1" }, { "message", LNGResourceManager.Instance.GetString("ICCResetWarning") }, { "shipmentId", shipmentID } });
                }
                else
                {
                    var activityResult = GetControllerResult(LNGControllerResult.ResultCode.ShowMessage, "ShowPopupOkReset", LNGResourceManager.Instance.GetString("EmptySectionMessage"));
                    return activityResult;
                }
            }
            else
            {
                if (shipmentInvData.shipmentItems.Where(s => s.is_icc == 0 && s.shipment_inventory_id == shipmentID).Count() > 0)
                {
                    return GetControllerResult(LNGControllerResult.ResultCode.Ok, "ConfirmAndReset", new Dictionary<string, object> { { "IsICC", "0" }, { "message", LNGResourceManager.Instance.GetString("NICCResetWarning") }, { "shipmentId", shipmentID } });
                }
                else
                {
                    var activityResult = GetControllerResult(LNGControllerResult.ResultCode.ShowMessage, "ShowPopupOkReset", LNGResourceManager.Instance.GetString("EmptySectionMessage"));

                    return activityResult;
                }
            }
        }

        /// <summary>
        /// Rebuilds the view after a section reset. Resetting cylinders (isICCResponse 1) removes
        /// cylinder rows, empties lstICC and recomputes niccTotalCount from lstNICC; resetting NICC
        /// removes NICC rows, empties lstNICC and keeps the cylinder count. Full, empty and
        /// complaint totals are then summed from the rows of the other section. Example: NICC reset
        /// with remaining cylinder rows of quantity 1 at Full, Full and Empty gives fullCount 2 and
        /// emptyCount 1.
        /// </summary>
        private LNGControllerResult ReloadShipmentItems(object data)
        {
            var valuesToValidate = data as Dictionary<string, object>;
            var isICC = valuesToValidate["ExpandedGroup"] as string == "ICC" ? true : false;
            var lstNICC = valuesToValidate["lstNICC"] as List<string>;
            var lstICC = valuesToValidate["lstICC"] as List<string>;
            var shipmentInvData = valuesToValidate["shipmentInventoryData"] as Model.ShipmentInventory;

            // The shipment id must come from the ConfirmAndReset payload as a boxed int; anything
            // else gives null, and then no row matches either filter.
            var shipmentId = valuesToValidate["shipmentId"] as int?;
            var niccTotalCount = 0f;
            int count = 0;
            int isICCResponse = 0;

            if (isICC)
            {
                count = 0;
                niccTotalCount = lstNICC.Sum(x => Convert.ToSingle(x.Split(',')[2]));
                isICCResponse = 1;
                lstICC = new List<string>();
            }
            else
            {
                count = lstICC.Count();
                niccTotalCount = 0;
                lstNICC = new List<string>();
            }

            shipmentInvData.shipmentItems.RemoveAll(s => s.is_icc == isICCResponse && s.shipment_inventory_id == shipmentId);

            var fullCount = 0f;
            var emptyCount = 0f;
            var complaintCount = 0f;

            var dataSetToReloadShipmentItems = shipmentInvData.shipmentItems.Where(s => s.is_icc != isICCResponse && s.shipment_inventory_id == shipmentId).ToList();

            if (dataSetToReloadShipmentItems.Count() > 0)
            {
                foreach (var item in dataSetToReloadShipmentItems)
                {
                    // Stock types other than Full, Empty and Complaint are not counted in any
                    // total.
                    switch ((StockType)item.stock_type)
                    {
                        case StockType.Full:
                            fullCount = fullCount + (item.quantity);
                            break;
                        case StockType.Empty:
                            emptyCount = emptyCount + (item.quantity);
                            break;
                        case StockType.Complaint:
                            complaintCount = complaintCount + (item.quantity);
                            break;
                    }
                }
            }
            AppendContextData((int)Views.ShipmentControlProcessing, "shipmentInventoryData", shipmentInvData);

            return GetControllerResult(LNGControllerResult.ResultCode.Ok, "ReloadShipmentItems", new Dictionary<string, object>() { { "fullCount", fullCount }, { "emptyCount", emptyCount }, { "complaintCount", complaintCount }, { "iccTotalCount", Convert.ToString(count) }, { "niccTotalCount", Convert.ToString(niccTotalCount) }, { "lstICC", lstICC }, { "lstNICC", lstNICC } });
        }

        /// <summary>
        /// Adds the event's Quantity to the existing NICC row for this shipment, material and stock
        /// type, and stores a batch unless it is "0". Example: stored 2 plus Quantity "3" gives 5,
        /// and the result reports oldQuantity "2". The database is updated by shipment, material
        /// and stock type rather than by item id; no matching row throws NullReferenceException.
        /// </summary>
        private async Task<LNGControllerResult> UpdateInventoryItem(object data)
        {
            var dictValues = data as Dictionary<string, object>;
            var batchNumber = dictValues["batchNumber"] as string;
            var quantity = dictValues["Quantity"] as string;
            var stock = Convert.ToInt32(dictValues["stockType"] as string);

            var shipmentData = dictValues["shipmentInventoryData"] as Model.ShipmentInventory;

            Product selectedMaterial = await Product.GetProductByNumber(dictValues["MaterialNumber"] as string);
            int materialID = selectedMaterial?.Id ?? 0;
            int shipmentId = shipmentControlDA.GetShipmentId(shipmentNumber, GetShipmentType());
            float additionalQuantity = Convert.ToSingle(quantity);

            var inventoryItem = shipmentData.shipmentItems.Where(s => s.shipment_inventory_id == shipmentId && s.material_id == materialID && s.is_icc == 0 && s.stock_type == stock).FirstOrDefault();

            var oldQuantity = inventoryItem.quantity;

            inventoryItem.quantity = inventoryItem.quantity + additionalQuantity;
            if (batchNumber != "0")
            {
                inventoryItem.batch = batchNumber;
            }

            businessManager.UpdateInventoryItemQuantity(shipmentId, materialID, inventoryItem.quantity, stock, batchNumber);
            var result = new Dictionary<string, object>() { { "itemStock_type", Convert.ToString(inventoryItem.stock_type) }, { "oldQuantity", Convert.ToString(oldQuantity) } };

            return GetControllerResult(LNGControllerResult.ResultCode.Ok, null, result);
        }

        /// <summary>
        /// Unpacks the view's dictionary into the typed overload. The manual flag is derived from
        /// IsScanned, a missing MaterialType falls back to the enum's default value, and the batch
        /// is always "0", so no batch is stored.
        /// </summary>
        private async Task<LNGControllerResult> CreateShipmentItem(object data)
        {
            var dataDict = data as Dictionary<string, object>;

            var barcode = dataDict["Barcode"] as string;
            var materialNumber = dataDict["MaterialNumber"] as string;
            var materialDescription = dataDict["MaterialDescription"] as string;
            var quantity = dataDict["Quantity"] as string;
            var manuallyEnetered = Convert.ToInt32(dataDict["manuallyEnetered"] as string);
            var isScanned = Convert.ToInt32(dataDict["IsScanned"] as string);
            var matType = dataDict["MaterialType"] as CommonBase.MaterialType?;
            var batchNumber = dataDict["batchNumber"];
            var shipmentInventoryData = dataDict["shipmentInventoryData"] as Model.ShipmentInventory;
            var stockType = Convert.ToInt16(dataDict["stockType"] as string);

            await CreateShipmentItem(shipmentInventoryData, stockType,
                barcode, materialNumber, materialDescription, quantity,
                (isScanned == 0) ? 1 : 0, 0, isScanned, matType.GetValueOrDefault(), "0");

            return GetControllerResult(LNGControllerResult.ResultCode.Ok);
        }

        /// <summary>
        /// After the shipment number passes, skipQuantity is 0, so the quantity step is skipped and
        /// SaveExit records the number with isScanned false; a failed validation returns its error.
        /// </summary>
        private LNGControllerResult ValidateEnterShipmentNumber(int what, object data)
        {
            if (what == (int)UserEvents.Submit)
            {
                var ret = ValidateUserInput((int)Views.EnterShipmentNumber, data);
                if (ret.Result == LNGControllerResult.ResultCode.Ok)
                {
                    int skipQuantity = 0;

                    var valuesToValidate = data as Dictionary<string, string>;
                    var inputShipmentNumber = valuesToValidate["inputShipmentNumber"];

                    if (skipQuantity == 0)
                    {
                        SetSkipQuantityInput(true);
                        return SaveExit(inputShipmentNumber, false);
                    }
                    else
                    {
                        return ValidateShipmentQuantity(what);
                    }
                }
                else
                {

                    return ret;
                }
            }

            return null;
        }

        /// <summary>
        /// Maps the menu transaction ID to one of the four shipment type strings; an unrecognized
        /// ID leaves the previous shipmentType in place.
        /// </summary>
        private void ProcessSetShipmentType(string shipmentType)
        {

            switch (shipmentType)
            {
                case "TransId=80;Option=Online": //Load Cylinder - Add Cylinder from Menu
                    SetShipmentType("LoadCylinderAdd");
                    break;
                case "TransId=80": // Load Cylinder - Add Cylinder
                    SetShipmentType("LoadCylinderAdd");
                    break;
                case "TransId=82": // Load Cylinder- Withdarw Cylinder        --
                    SetShipmentType("LoadCylinderRemove");
                    break;
                case "TransId=81;Option=Online": // Unload Cylinders-Add Cylinder   --
                    SetShipmentType("UnLoadCylinderAdd");
                    break;
                case "TransId=81": // Unload Cylinders-Add Cylinder   --
                    SetShipmentType("UnLoadCylinderAdd");
                    break;
                case "TransId=83": // Unload Cylinders- Remove Cylinder       --
                    SetShipmentType("UnLoadCylinderRemove");
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// For the first view it records the entered quantity and shipment type, rejects a scanned
        /// submit with no number, then checks the number's format and configuration. For the
        /// processing view it waits synchronously on processScannedData through Task.Result; other
        /// views use the base default.
        /// </summary>
        public override LNGControllerResult ValidateUserInput(int who, object what)
        {
            if (who == (int)Views.EnterShipmentNumber)
            {
                var valuesToValidate = what as Dictionary<string, string>;
                var inputShipmentNumber = valuesToValidate["inputShipmentNumber"];
                var shipmentType = valuesToValidate["shipmentType"] as string;
                int isScanned = valuesToValidate["IsScanned"] == "T" ? 1 : 0;
                shipmentQuantity = valuesToValidate["ShipmentQuantity"];
                ProcessSetShipmentType(shipmentType);

                if (isScanned != 0 && string.IsNullOrEmpty(inputShipmentNumber))
                {
                    return GetControllerResult(LNGControllerResult.ResultCode.ShowError, "Number", LNGResourceManager.Instance.GetString("ScanCanceledMessage"));
                }

                if (ValidateShipmentNumber(inputShipmentNumber, shipmentType))
                {
                    return GetControllerResult(LNGControllerResult.ResultCode.Ok);
                }
                else
                {
                    return GetControllerResult(LNGControllerResult.ResultCode.ShowError, "Number", LNGResourceManager.Instance.GetString("InvalidShipmentControlNumber"));
                }
            }
            else if (who == (int)Views.ShipmentControlProcessing)
            {
                return processScannedData(what as Dictionary<string, object>).Result;
            }

            return ValidateUserInputDefault(who, what);
        }

        /// <summary>
        /// An empty scan content means the scan was canceled; anything else goes on to
        /// ValidateScannedData.
        /// </summary>
        private async Task<LNGControllerResult> processScannedData(Dictionary<string, object> valuesToValidate)
        {
            var ScannedContent = valuesToValidate["ScannedContent"] as LNGBarcode;
            if (!string.IsNullOrEmpty(ScannedContent.Content))
            {
                return await ValidateScannedData(valuesToValidate);
            }

            return GetControllerResult(LNGControllerResult.ResultCode.ShowError, "ScannedErrMsg", LNGResourceManager.Instance.GetString("ScanCanceledMessage"));
        }

        /// <summary>
        /// Classifies a scan in a fixed order: a cylinder barcode (format, duplicate, temp tag,
        /// online check), then a GTIN, a scan-valid NICC material, an HG material, an optional
        /// accept-unknown question, and finally "not recognized". The first match decides the
        /// result.
        /// </summary>
        private async Task<LNGControllerResult> ValidateScannedData(Dictionary<string, object> valuesToValidate)
        {
            var ScannedContent = valuesToValidate["ScannedContent"] as LNGBarcode;
            var isICC = valuesToValidate["IsICC"] as string == "Y" ? true : false;
            var shipmentType = valuesToValidate["shipmentType"] as string;
            var lstICC = valuesToValidate["lstICC"] as List<string>;
            Dictionary<string, object> returnData;
            var shipmentInventoryData = valuesToValidate["shipmentInventoryData"] as Model.ShipmentInventory;
            var stockType = Convert.ToInt16(valuesToValidate["stockType"] as string);
            string data = string.Empty;
            data = ValidateBarcode(ScannedContent.Content, true, isICC).Data as string;
            if (!string.IsNullOrEmpty(data) & isICC)
            {
                LNGControllerResult isvalidate = ValidateDuplicateBarcodeForICCMaterial(ScannedContent.Content, lstICC);
                if (isvalidate.Result == LNGControllerResult.ResultCode.Ok)
                {
                    if (data.Contains("Temp"))
                    {
                        // A temp tag is not added directly; the view must confirm it with a yes/no
                        // popup showing the upper-cased content.
                        returnData = new Dictionary<string, object>() { { "ScannedContent", ScannedContent.Content }, { "Messsage", String.Format(LNGResourceManager.Instance.GetString("TempTagMessage"), ScannedContent.Content.ToUpper()) } };
                        return GetControllerResult(LNGControllerResult.ResultCode.ShowMessage, "ShowPopupYesNoForValidateBarcode", returnData);
                    }
                    else
                    {
                        // Only the online menu IDs check connectivity. Offline returns the offline
                        // alert with SwitchedToOnline "F", and online returns
                        // "OnlineContainerCheck" carrying shipment type and stock type so the
                        // check can be sent; in both cases no item is stored yet.
                        isOnlineShipment = IsOnlineShipment(menuItemTransID);
                        if (isOnlineShipment)
                        {
                            var isOnline = businessManager.CheckForConnectivity();
                            if (isOnlineShipment && !isOnline)
                            {
                                returnData = new Dictionary<string, object>()
                                {
                                   { "SwitchedToOnline", "F" },
                                   { "ScannedContent", ScannedContent.Content },
                                   { "MaterialNumber", "UNKNOWN" },
                                   { "MaterialDescription", string.Empty },
                                   { "materialQuantity", "1" },
                                   { "IsScanned", "1" },
                                   { "IsICC", "T"  },
                                   { "MaterialType", "ICC" }
                                };

                                return GetControllerResult(LNGControllerResult.ResultCode.Ok, "SwitchToOfflineAlert", returnData);
                            }
                            else if (!isOnlineShipment && isOnline)
                            {
                                returnData = new Dictionary<string, object>()
                                {
                                    { "SwitchedToOnline", "T" },
                                    { "ScannedContent", ScannedContent.Content },
                                    { "MaterialNumber", "UNKNOWN" },
                                    { "MaterialDescription", string.Empty },
                                    { "materialQuantity", "1" },
                                    { "IsScanned", "1" },
                                    { "IsICC", "T"  },
                                    { "MaterialType", "ICC" },
                                    { "shipmentType", shipmentType }
                                };
                                return GetControllerResult(LNGControllerResult.ResultCode.Ok, "SwitchToOnlineineAlert", returnData);
                            }
                            else if (isOnlineShipment && isOnline)
                            {
                                returnData = new Dictionary<string, object>()
                                {
                                    { "ScannedContent", ScannedContent.Content },
                                    { "MaterialNumber", "UNKNOWN" },
                                    { "MaterialDescription", string.Empty },
                                    { "materialQuantity", "1" },
                                    { "IsScanned", "1" },
                                    { "IsICC", "T"  },
                                    { "MaterialType", "ICC" },
                                    { "shipmentType", shipmentType },
                                    { "stockType", stockType}
                                };

                                return GetControllerResult(LNGControllerResult.ResultCode.Ok, "OnlineContainerCheck", returnData);
                            }
                        }

                        // Without an online check, the cylinder is shown as an "UNKNOWN" material
                        // with quantity 1.
                        returnData = new Dictionary<string, object>()
                            {
                                { "ScannedContent", ScannedContent.Content },
                                { "MaterialNumber", "UNKNOWN" },
                                { "MaterialDescription", string.Empty },
                                { "materialQuantity", "1" },
                                { "IsScanned", "1" },
                                { "IsICC", "T"  },
                                { "MaterialType", "ICC" },
                                { "shipmentType", shipmentType }
                            };

                        // With IsICC "T", ProcessReturnData creates nothing, as it only records
                        // non-cylinder rows; the cylinder row is added when the view sends
                        // DisplayScannedData.
                        await ProcessReturnData(returnData, shipmentInventoryData, stockType);

                        return GetControllerResult(LNGControllerResult.ResultCode.Ok, "DisplayScannedData", returnData);
                    }
                }

                return isvalidate;
            }

            if (ScannedContent.IsGTIN)
            {
                // A scan flagged as GTIN always returns from ValidateGTIN here, which can be null
                // when no material matches.
                return await ValidateGTIN(ScannedContent, shipmentInventoryData, stockType);
            }

            // Unlike ValidateGTIN, this path returns the NICC data without calling
            // ProcessReturnData, so no inventory item is created before the view answers.
            if (businessManager.ValidateNICCMaterialForScan(ScannedContent.Content))
            {
                var validateNICCMaterialResult = await ValidateNICCMaterial(ScannedContent.Content, "1");

                if (validateNICCMaterialResult.Result == LNGControllerResult.ResultCode.Ok)
                {
                    returnData = new Dictionary<string, object>()
                    {
                        { "ScannedContent", string.Empty },
                        { "MaterialNumber", ScannedContent.Content.ToUpper() },
                        { "MaterialDescription", validateNICCMaterialResult.Data as string },
                        { "materialQuantity", "1" },
                        { "IsScanned", "1" },
                        { "IsICC", "F"  },
                        { "MaterialType", "NICC" }
                    };

                    return GetControllerResult(LNGControllerResult.ResultCode.Ok, "DisplayScannedData", returnData);
                }

                return validateNICCMaterialResult;
            }

            if (businessManager.ValidateHGMaterial(ScannedContent.Content))
            {
                var validateNICCMaterialResult = await ValidateNICCMaterial(ScannedContent.Content, "1");

                if (validateNICCMaterialResult.Result == LNGControllerResult.ResultCode.Ok)
                {
                    returnData = new Dictionary<string, object>()
                    {
                        { "ScannedContent", string.Empty },
                        { "MaterialNumber", ScannedContent.Content.ToUpper() },
                        { "MaterialDescription", validateNICCMaterialResult.Data as string },
                        { "materialQuantity", "1" },
                        { "IsScanned", "1" },
                        { "IsICC", "F"  },
                        { "MaterialType", "HG" }
                    };

                    return GetControllerResult(LNGControllerResult.ResultCode.Ok, "DisplayScannedData", returnData);
                }

                return validateNICCMaterialResult;
            }

            // Only when unknown product codes are allowed in the DeliverCylinder section does the
            // user get a question; its Owner is the constant that ProcessAnswerYes and
            // ProcessAnswerNo check.
            if (ConfigurationManager.Instance.checkByKeyInSection("DeliverCylinder", "AllowUnknownProdCodes", "Yes"))
            {
                return new LNGControllerResult()
                {
                    Result = LNGControllerResult.ResultCode.ShowQuestion,
                    Data = new Dictionary<string, object>()
                    {
                        { "ErrorMsg", LNGResourceManager.Instance.GetString(ownerIDAcceptUnknownMaterial) },
                        { "isBarcodeScaned", true },
                        { "MaterialNumber", ScannedContent.Content }
                    },
                    Owner = ownerIDAcceptUnknownMaterial
                };
            }

            return new LNGControllerResult() { Result = LNGControllerResult.ResultCode.ShowError, Data = LNGResourceManager.Instance.GetString("BarcodeMaterialNotRecognized") };
        }

        /// <summary>
        /// Resolves the GTIN to a material number and, if the material is valid and scan-valid as
        /// NICC or HG, stores one unit of it at once through ProcessReturnData. Returns null when
        /// the GTIN has no material or the material is neither kind; material errors pass through.
        /// </summary>
        private async Task<LNGControllerResult> ValidateGTIN(LNGBarcode ScannedContent, Model.ShipmentInventory shipmentInventoryData,int stockType)
        {
            Dictionary<string, object> returnData = new Dictionary<string, object>();
            string materialNumber = businessManager.GetMaterialByGTINBarcode(ScannedContent.Content);

            if (!string.IsNullOrEmpty(materialNumber))
            {
                var validateNICCMaterialResult = await ValidateNICCMaterial(materialNumber, "1");

                if (validateNICCMaterialResult.Result == LNGControllerResult.ResultCode.Ok)
                {
                    if (businessManager.ValidateNICCMaterialForScan(materialNumber))
                    {
                        returnData = new Dictionary<string, object>() { { "ScannedContent", string.Empty},{ "MaterialNumber", materialNumber.ToUpper() },{ "MaterialDescription", validateNICCMaterialResult.Data as string }, { "materialQuantity", "1" },  {"IsScanned", "1" },  { "IsICC", "F"}, { "MaterialType", "NICC" } };
                        // ProcessReturnData records the item with MaterialType.NICC for both
                        // branches; CreateShipmentItem sets is_icc 0 for either type.
                        await ProcessReturnData(returnData, shipmentInventoryData, stockType);
                        return GetControllerResult(LNGControllerResult.ResultCode.Ok, "DisplayScannedData", returnData);
                    }
                    else if (businessManager.ValidateHGMaterial(materialNumber))
                    {
                        returnData = new Dictionary<string, object>() { { "ScannedContent", string.Empty},{ "MaterialNumber", materialNumber.ToUpper() },{ "MaterialDescription", validateNICCMaterialResult.Data as string }, { "materialQuantity", "1" }, { "IsScanned", "1" }, { "IsICC", "F" }, { "MaterialType", "HG" } };
                        await ProcessReturnData(returnData, shipmentInventoryData, stockType);
                        return GetControllerResult(LNGControllerResult.ResultCode.Ok, "DisplayScannedData", returnData);
                    }
                }
                else
                {
                    return validateNICCMaterialResult;
                }
            }

            return null;
        }

        /// <summary>
        /// Creates one non-cylinder item (quantity "1", no barcode, batch "0") and records its UOM
        /// only when IsICC is not "T"; the materialQuantity entry is read but the quantity is
        /// always 1. Always returns true.
        /// </summary>
        private async Task<bool> ProcessReturnData(Dictionary<string, object> returnData, Model.ShipmentInventory shipmentInventoryData, int stockType)
        {
            var dataDictionary = returnData;
            var ScannedContent = dataDictionary["ScannedContent"];
            var matNumber = dataDictionary["MaterialNumber"] as string;
            var matDesc = dataDictionary["MaterialDescription"] as string;
            var matQty = dataDictionary["materialQuantity"];
            var isScanned = dataDictionary["IsScanned"] as string == "1" ? 1 : 0;
            var isICC = dataDictionary["IsICC"] as string == "T" ? 1 : 0;

            if(isICC == 0)
            {
                await CreateShipmentItem(shipmentInventoryData, stockType, string.Empty, matNumber, matDesc, "1", (isScanned == 0) ? 1 : 0, 0, isScanned, CommonBase.MaterialType.NICC, "0");
                await ProcessUOMandSave(matNumber, matDesc);
            }

            return true;
        }

        /// <summary>
        /// Keeps one (material, UOM) pair per material in the shared "materialUOM" context. Every
        /// branch of the loop body leaves the loop, so only the first entry is compared: the same
        /// material and UOM changes nothing, the same material with a different UOM replaces that
        /// entry, and anything else appends a new pair. An empty list just receives the pair.
        /// </summary>
        private async Task ProcessUOMandSave(string matNumber, string matDesc)
        {
            var shipmentData = GetContext((int)Views.ShipmentControlProcessing);
            var dicShipmentData = shipmentData as Dictionary<string, object>;
            List<KeyValuePair<string, string>> materialUOM;

            if (dicShipmentData.ContainsKey("materialUOM"))
            {
                materialUOM = dicShipmentData["materialUOM"] as List<KeyValuePair<string, string>>;
            }
            else
            {
                materialUOM = new List<KeyValuePair<string, string>>();
            }

            bool isUnknownMaterial = false;
            // A material number or description of "UNKNOWN" skips the product lookup and records
            // an empty UOM.
            if(matNumber.Equals("UNKNOWN", StringComparison.Ordinal) || matDesc.Equals("UNKNOWN", StringComparison.Ordinal))
            {
                isUnknownMaterial = true;
            }
            string UOM = string.Empty;
            if (!isUnknownMaterial)
            {
                Product matDetail = await Product.GetProductByNumber(matNumber);
                UOM = matDetail != null ? matDetail.UOM : string.Empty;
            }

            if (materialUOM.Count != 0)
            {
                foreach (var item in materialUOM)
                {
                    if (item.Key == matNumber && UOM == item.Value)
                    {
                        break;
                    }
                    else if (item.Key == matNumber && UOM != item.Value)
                    {
                        // Remove and Add change the list while it is being enumerated, but the
                        // return right after means the enumerator never advances again, so no
                        // exception is raised.
                        materialUOM.Remove(new KeyValuePair<string, string>(item.Key, item.Value));
                        materialUOM.Add(new KeyValuePair<string, string>(matNumber, UOM));
                        AppendContextData((int)Views.ShipmentControlProcessing, "materialUOM", materialUOM);
                        return;
                    }
                    else
                    {
                        materialUOM.Add(new KeyValuePair<string, string>(matNumber, UOM));
                        AppendContextData((int)Views.ShipmentControlProcessing, "materialUOM", materialUOM);
                        return;
                    }
                }
            }
            else
            {
                materialUOM.Add(new KeyValuePair<string, string>(matNumber, UOM));
                AppendContextData((int)Views.ShipmentControlProcessing, "materialUOM", materialUOM);
            }
        }

        /// <summary>
        /// Adds one inventory item to the current shipment and writes it through. On the first
        /// item, when no shipment id exists yet, a header row is created with id = current
        /// "ShipmentInventory" key + 1 (key 41 gives 42), the shipment type, the manual flag and
        /// quantity 0. The item id is derived the same way from "InventoryItem", then the item is
        /// upserted and added to the in-memory list, and the context is refreshed.
        /// </summary>
        private async Task CreateShipmentItem(Draravo.LiMA_NG.Model.ShipmentInventory shipmentInventoryData, int stockType,
            string barcode, string materialNumber, string materialDescription, string quantity,
            int manuallyEnetered, int isReturn, int isScanned, MaterialType materialType, string batchNumber)
        {
            // Primary Key
            int shipmentId = 0;

            shipmentId = shipmentControlDA.GetShipmentId(shipmentNumber, GetShipmentType());
            Model.InventoryItem shipmentItem = new Model.InventoryItem();


            if (shipmentId == 0)
            {
                shipmentId = shipmentControlDA.GetPrimaryKeyValue("ShipmentInventory") + 1;
                shipmentInventoryData.id = shipmentId;

                switch (GetShipmentType())
                {
                    case "LoadCylinderAdd":
                        shipmentInventoryData.store_type = "LoadCylinderAdd";
                        break;
                    case "LoadCylinderRemove":
                        shipmentInventoryData.store_type = "LoadCylinderRemove";
                        break;
                    case "UnLoadCylinderAdd":
                        shipmentInventoryData.store_type = "UnLoadCylinderAdd";
                        break;
                    case "UnLoadCylinderRemove":
                        shipmentInventoryData.store_type = "UnLoadCylinderRemove";
                        break;
                }

                // isShipmentScanned is set false by SaveExit on the submit path, so headers
                // created after it get "Y".
                shipmentInventoryData.manual = isShipmentScanned ? "N" : "Y";
                shipmentInventoryData.quantity = 0f;

                shipmentInventoryData.created = DateTime.Now.ToString();

                businessManager.UpsertShipmentInventory(shipmentInventoryData);
            }

            int id = shipmentControlDA.GetPrimaryKeyValue("InventoryItem") + 1;
            shipmentItem.id = id;
            shipmentItem.shipment_inventory_id = shipmentId;

            Product selectedMaterial = await Product.GetProductByNumber(materialNumber);
            shipmentItem.material_id = selectedMaterial?.Id ?? 0;

            if (materialType == MaterialType.ICC)
            {
                shipmentItem.is_icc = 1;
            }

            // HG items are stored as non-cylinder rows just like NICC.
            if (materialType == MaterialType.NICC || materialType == MaterialType.HG)
            {
                shipmentItem.is_icc = 0;
            }

            // quantity must parse as a float; Convert.ToSingle turns a null string into 0.
            shipmentItem.quantity = Convert.ToSingle(quantity);
            shipmentItem.is_scanned = isScanned;

            if (batchNumber != "0")
            {
                shipmentItem.batch = batchNumber;
            }

            // Both branches of this expression give materialNumber unchanged.
            shipmentItem.material_number = ((isScanned == 1) &&
                                            (materialType == MaterialType.ICC)) ?
                                            (materialNumber == "UNKNOWN" ? "UNKNOWN" : materialNumber) :
                                            materialNumber;
            shipmentItem.barcode = barcode;
            shipmentItem.time_stamp = DateTime.Now.ToString();
            shipmentItem.stock_type = stockType;
            shipmentItem.material_text = materialDescription;

            shipmentInventoryData.shipmentItems.Add(shipmentItem);

            businessManager.UpsertShipmentItem(shipmentItem);

            // Keeps the shared context pointing at the modified inventory and stores the last
            // item's quantity as a string under "shipmentItemQuantity".
            AppendContextData((int)Views.ShipmentControlProcessing, "shipmentInventoryData", shipmentInventoryData);
            AppendContextData((int)Views.ShipmentControlProcessing, "shipmentItemQuantity", Convert.ToString(shipmentItem.quantity));
        }

        /// <summary>
        /// Replaces one key in the processing view's context dictionary, creating the dictionary
        /// when the context is null or not a dictionary; other keys already stored are kept. The
        /// first parameter is not used, as the method always writes the processing view's context.
        /// </summary>
        private void AppendContextData(int ShipmentControlProcessing, string key, object data)
        {
            var shipmentData = GetContext((int)Views.ShipmentControlProcessing);
            var dicShipmentData = shipmentData as Dictionary<string, object>;

            if (dicShipmentData == null)
            {
                SetContext((int)Views.ShipmentControlProcessing, new Dictionary<string, object> { { key, data } });
            }
            else
            {
                if (dicShipmentData.ContainsKey(key))
                {
                    dicShipmentData.Remove(key);
                }

                dicShipmentData.Add(key, data);

                SetContext((int)Views.ShipmentControlProcessing, dicShipmentData);
            }
        }


        /// <summary>
        /// Maps "HG", "ICC" and "NICC" to MaterialType; any other text throws.
        /// </summary>
        private MaterialType getMaterialType(string v)
        {
            switch (v)
            {
                case "HG":
                    return MaterialType.HG;
                case "ICC":
                    return MaterialType.ICC;
                case "NICC":
                    return MaterialType.NICC;
                default:
                    throw new Exception("Wrong material type");
            }
        }

        /// <summary>
        /// Checks the barcode against a copy of the cylinder list, so the view's list is never
        /// changed by the check.
        /// </summary>
        internal LNGControllerResult ValidateDuplicateBarcodeForICCMaterial(string barcode, List<string> lstICC)
        {

            List<string> lstBarcode = new List<string>();

            lstBarcode.AddRange(lstICC);
            return ValidateDupilicateBarcode(barcode, lstBarcode);
        }

        /// <summary>
        /// A barcode is a duplicate when it equals the first comma field of a non-empty row,
        /// ignoring case: "ab12" matches the row "AB12,Desc,1".
        /// </summary>
        private LNGControllerResult ValidateDupilicateBarcode(string barcode, List<string> lstBarcode)
        {
            foreach (var item in lstBarcode)
            {
                if (item.Length > 0 && item.Split(',')[0].Equals(barcode, StringComparison.OrdinalIgnoreCase))
                {
                    return GetControllerResult(LNGControllerResult.ResultCode.ShowError, "ScannedErrMsg", LNGResourceManager.Instance.GetString("BarcodeMessage"));
                }
            }

            return GetControllerResult(LNGControllerResult.ResultCode.Ok);
        }

        /// <summary>
        /// Records the shipment number, lets the manager update the status of an existing shipment
        /// with this number and type, and moves the flow forward.
        /// </summary>
        private LNGControllerResult SaveExit(string shipmentNo, bool isScanned)
        {
            shipmentNumber = shipmentNo;

            businessManager.ManagerStatusifExistingShipment(shipmentNo, GetShipmentType());
            isShipmentScanned = isScanned;

            return GetControllerResult(LNGControllerResult.ResultCode.FinishWithResult, null, actionResultCode.FORWARD);
        }

        /// <summary>
        /// Accepts the quantity only if IsValidQuantity passes, then records it and proceeds like a
        /// normal submit.
        /// </summary>
        private LNGControllerResult ValidateShipmentQuantity(object what)
        {
            var valuesToValidate = what as Dictionary<string, string>;
            var inputShipmentNumber = valuesToValidate["inputShipmentNumber"];
            string shipmentQuantity = valuesToValidate["ShipmentQuantity"];

            SetSkipQuantityInput(false);

            if (IsValidQuantity(shipmentQuantity))
            {
                this.shipmentQuantity = shipmentQuantity;

                return SaveExit(inputShipmentNumber, false);
            }
            else
            {
                return GetControllerResult(LNGControllerResult.ResultCode.ShowError, "Number", LNGResourceManager.Instance.GetString("InvalidShipmentQuantity"));
            }
        }

        private bool IsValidQuantity(string quantityValue)
        {

            if (string.IsNullOrEmpty(quantityValue))
            {
                return false;
            }

            if (Convert.ToDouble(quantityValue) <= 0 || quantityValue.Length > 4)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// A shipment number must be non-empty, alphanumeric and at most 12 characters, then match
        /// the configured size and prefix for its Load or Unload context.
        /// </summary>
        private bool ValidateShipmentNumber(string inputShipmentNumber, string shipmentType)
        {
            if (string.IsNullOrEmpty(inputShipmentNumber))
            {
                return false;
            }

            // The format validation(format- A-Za-z0-9)
            Regex r = new Regex("^[a-zA-Z0-9]*$");
            if (!r.IsMatch(inputShipmentNumber))
            {
                return false;
            }

            // The length validation.
            if (inputShipmentNumber.Length > 12)
            {
                return false;
            }

            string context = GetShipmentContext(shipmentType);

            // Fetch the Shipmentnumber from Db.
            string shipmentNumberSize = businessManager.GetShipmentNumberSize(context);

            // The Length validation
            if (!string.IsNullOrEmpty(shipmentNumberSize))
            {
                // A list of sizes is checked as text containment of the length, so a size of
                // "8;10" accepts lengths 8 and 10, and also 1 because "1" occurs in the text.
                if (shipmentNumberSize.Contains(";"))
                {
                    if (!shipmentNumberSize.Contains((inputShipmentNumber.Length).ToString()))
                    {
                        return false;
                    }
                }
                else
                {
                    int sNumberSize = 0;
                    // A single size applies only when it parses to a positive number; then the
                    // length must equal it exactly.
                    if (int.TryParse(shipmentNumberSize, out sNumberSize))
                    {
                        if (sNumberSize > 0 && inputShipmentNumber.Length != sNumberSize)
                        {
                            return false;
                        }
                    }
                }
            }

            var prefix = businessManager.GetShipmentNumberPrefix(context);

            // The prefix is compared ignoring case: with prefix "SH", "sh1234" passes.
            if (!string.IsNullOrEmpty(prefix) && !inputShipmentNumber.StartsWith(prefix, StringComparison.OrdinalIgnoreCase))
            {
                // Input shipmentnumber doesn't start with valid prefix then return as invalid Shipmentnumber
                return false;
            }

            return true;
        }

        /// <summary>
        /// The view is taken from the "who" entry of inputData, not from the who parameter. The
        /// first view gets the menu ID and any number and quantity already entered; the processing
        /// view gets freshly loaded shipment data.
        /// </summary>
        public override async Task<System.Collections.Generic.Dictionary<string, object>> GetInteractionData(object inputData, int who = 0, int what = 0)
        {
            var whoName = Convert.ToInt16((inputData as Dictionary<string, string>)["who"]);
            if (whoName == (int)Views.EnterShipmentNumber)
            {
                var shipmentType = GetShipmentMenuTransID();

                var etShipmentNumber = shipmentNumber;
                var etShipmentQuantity = shipmentQuantity;
                return new Dictionary<string, object> { { "shipmentType", shipmentType }, { "etShipmentNumber", etShipmentNumber }, { "etShipmentQuantity", etShipmentQuantity } };
            }
            else if (whoName == (int)Views.ShipmentControlProcessing)
            {
                return GetInitialShipmentData();
            }
            return null;
        }
        /// <summary>
        /// Loads the shipment from the database (or starts an empty one) and builds everything the
        /// processing view starts with: cylinder and NICC list rows, a UOM list, stock-type totals
        /// and the overall count. Example: 3 cylinder rows plus NICC quantities 2.5 and 4 give
        /// sTotalCount 9.5. It also stores "shipmentInventoryData" and "materialUOM" in the
        /// context, which later handlers read.
        /// </summary>
        private Dictionary<string, object> GetInitialShipmentData()
        {
            var supplyQuantity = string.Empty;
            var lstICC = new List<string>();
            var lstNICC = new List<string>();
            List<KeyValuePair<string, string>> lstMaterialUOM = new List<KeyValuePair<string, string>>();

            var sTotalCount = 0f;
            var nICCTotalQuantity = 0f;
            var initialTotalQuantity = 0f;

            var fullCount = 0f;
            var emptyCount = 0f;
            var complaintCount = 0f;

            string uom = string.Empty;
            // supplyQuantity is always "0" here, which is also the quantity given to a new empty
            // shipment.
            supplyQuantity = "0";
            
            Model.ShipmentInventory shipmentData = businessManager.GetShipmentControlDBData(shipmentNumber, "EN", shipmentType);

            if (shipmentData == null || shipmentData.shipmentItems == null)
            {
                initialTotalQuantity = sTotalCount;

                shipmentData = new Model.ShipmentInventory();
                shipmentData.shipment_number = shipmentNumber;
                shipmentData.quantity = !string.IsNullOrEmpty(supplyQuantity) ? Convert.ToSingle(supplyQuantity) : 0;
                shipmentData.shipmentItems = new List<Model.InventoryItem>();


            }
            else
            {
                // Cylinders count one per row, while NICC rows add their quantities.
                var iccCount = shipmentData.shipmentItems.Where(x => x.is_icc == 1).Count(); // Count of CYLs
                nICCTotalQuantity = shipmentData.shipmentItems.Where(x => x.is_icc == 0).Sum(s => Convert.ToSingle(s.quantity)); //Count of NICC  material not unique materials

                sTotalCount = iccCount + nICCTotalQuantity;
                initialTotalQuantity = sTotalCount;

                foreach (var item in shipmentData.shipmentItems)
                {
                    uom = item.uom;
                    lstMaterialUOM.Add(new KeyValuePair<string, string>(item.material_number, uom));
                    if (item.is_icc == 1)
                    {
                        lstICC.Add(item.barcode + "," + item.material_text + "," + "1");
                    }
                    else
                    {
                        lstNICC.Add(item.material_number + "," + item.material_text + "," + item.quantity.ToString() + "," + item.stock_type);
                    }

                    // Totals include rows from both sections, so a cylinder and a NICC quantity of
                    // 2 at Full give fullCount 3.
                    switch ((StockType)item.stock_type)
                    {
                        case StockType.Full:
                            fullCount = fullCount + (item.quantity);
                            break;
                        case StockType.Empty:
                            emptyCount = emptyCount + (item.quantity);
                            break;
                        case StockType.Complaint:
                            complaintCount = complaintCount + (item.quantity);
                            break;
                    }
                }
            }

            // Runs after the lists were built, so NICC rows already added keep an empty material
            // field while the items now read "UNKNOWN".
            foreach (var item in shipmentData.shipmentItems)
            {
                if (string.IsNullOrEmpty(item.material_number))
                {
                    item.is_unknown_material = 1;
                    item.material_number = "UNKNOWN";
                }
            }
            AppendContextData((int)Views.ShipmentControlProcessing, "shipmentInventoryData", shipmentData);
            AppendContextData((int)Views.ShipmentControlProcessing, "materialUOM", lstMaterialUOM);

            // The key "shipmentQuantity " ends with a space, and readers must use that exact key.
            return new Dictionary<string, object>()
            {
               { "SupplyQuantity", supplyQuantity  },
               { "lstICC", lstICC },
               { "lstNICC", lstNICC },
               { "shipmentNumber", shipmentNumber },
               { "shipmentQuantity ", shipmentQuantity },
               { "sTotalCount",  sTotalCount},
               { "initialTotalQuantity", initialTotalQuantity },
               { "shipmentData", shipmentData },

               { "fullCount", fullCount },
               { "emptyCount", emptyCount },
               { "shipmentType", shipmentType },
               { "complaintCount", complaintCount }
            };
        }

        protected override string GetName()
        {
            return "ShipmentControlContoller";
        }

        /// <summary>
        /// Only the two menu IDs ending in ";Option=Online" count as online; every other ID,
        /// including null, is offline.
        /// </summary>
        private bool IsOnlineShipment(string shipmentType)
        {
            switch (shipmentType)
            {
                case "TransId=80;Option=Online": //Load Cylinder - Add Cylinder from Menu
                    return true;
                case "TransId=80": // Load Cylinder - Add Cylinder
                    return false;
                case "TransId=82": // Load Cylinder- Withdarw Cylinder        --
                    return false;
                case "TransId=81;Option=Online": // Unload Cylinders-Add Cylinder   --
                    return true;
                case "TransId=81": // Unload Cylinders-Add Cylinder   --
                    return false;
                case "TransId=83": // Unload Cylinders- Remove Cylinder       --
                    return false;
                default:
                    break;
            }

            return false;

        }

        /// <summary>
        /// IDs 80 and 82 map to "Load", 81 and 83 to "Unload", and an unknown ID falls back to
        /// "Load"; the result selects the size and prefix settings.
        /// </summary>
        private string GetShipmentContext(string shipmentType)
        {
            switch (shipmentType)
            {
                case "TransId=80;Option=Online": //Load Cylinder - Add Cylinder from Menu
                    return "Load";
                case "TransId=80": // Load Cylinder - Add Cylinder
                    return "Load";
                case "TransId=82": // Load Cylinder- Withdarw Cylinder        --
                    return "Load";
                case "TransId=81;Option=Online": // Unload Cylinders-Add Cylinder   --
                    return "Unload";
                case "TransId=81": // Unload Cylinders-Add Cylinder   --
                    return "Unload";
                case "TransId=83": // Unload Cylinders- Remove Cylinder       --
                    return "Unload";
                default:
                    break;
            }

            return "Load";
        }

        /// <summary>
        /// Checks a cylinder barcode in order: allowed characters, then temp tag recognition (which
        /// needs UseTempTag "Yes" and a temp prefix), then either the temp tag length rules or the
        /// serial length and prefix rules. Ok carries the ValidTempTag or Valid message text; every
        /// failure, including an exception, comes back as ShowError with its text. The isScanned
        /// and isICC arguments are not read.
        /// </summary>
        internal LNGControllerResult ValidateBarcode(string barcode, bool isScanned, bool isICC)
        {
            try
            {
                string message = string.Empty;
                bool isTempTag = false;

                //If barcode is not validated Return Invalid barcode message
                if (!ConfigurationManager.Instance.checkByKeyInSection("EnterCylinder", "ValidSerialChar", barcode))
                {
                    return GetControllerResult(LNGControllerResult.ResultCode.ShowError, null, LNGResourceManager.Instance.GetString("InvalidBarcodeScanned"));
                }

                //If barcode starts with tempTag and UseTempTag is true then return valid temp tag
                bool useTempTag = ConfigurationManager.Instance.checkByKeyInSection("EnterCylinder", "UseTempTag", "Yes");

                bool isSerialNumberValidation = ConfigurationManager.Instance.checkByKeyInSection("EnterCylinder", "SerialNbrValidation", "Yes");

                // Both branches run the same temp tag check: ValidateTempTagConfigurations returns
                // false unless useTempTag is true, so the result depends only on UseTempTag and
                // the prefix.
                if (isSerialNumberValidation && useTempTag)
                {
                    //If SerialNbrValidation is Yes and UseTempTag is Yes
                    isTempTag = ValidateTempTagConfigurations(useTempTag, barcode);
                }

                if (isTempTag)
                {
                    message = ValidateTempTagValues(barcode);
                    if (!string.IsNullOrEmpty(message))
                    {
                        return GetControllerResult(LNGControllerResult.ResultCode.ShowError, null, message);
                    }
                    else
                    {
                        message = LNGResourceManager.Instance.GetString("ValidTempTag");
                    }
                }
                else
                {
                    isTempTag = ValidateTempTagConfigurations(useTempTag, barcode);
                    if (isTempTag)
                    {
                        message = ValidateTempTagValues(barcode);
                        if (!string.IsNullOrEmpty(message))
                        {
                            return GetControllerResult(LNGControllerResult.ResultCode.ShowError, null, message);
                        }
                        else
                        {
                            message = LNGResourceManager.Instance.GetString("ValidTempTag");
                        }
                    }
                    else
                    {
                        //Return Go ahead message if it has all validations
                        string barcodeSize = ConfigurationManager.Instance.checkByKeyInSection("EnterCylinder", "SerialNbrSize");
                        bool isSerialNumberFixed = ConfigurationManager.Instance.checkByKeyInSection("EnterCylinder", "SerialNbrFixed", "Yes");
                        // With SerialNbrSize "8;10" and fixed sizes on, a barcode must be exactly
                        // 8 or 10 characters long; the error lists the sizes as "8 or 10".
                        var serialNumberlength = barcodeSize.ToString().Split(';').ToList();

                        if (isSerialNumberFixed && !serialNumberlength.Any(x => x.Equals(barcode.Length.ToString())))
                        {
                            return GetControllerResult(LNGControllerResult.ResultCode.ShowError, null, string.Format(LNGResourceManager.Instance.GetString("errorBarcodeMustBeOflength"), barcodeSize.Replace(";", " or ")));
                        }

                        // Barcodes starting with an invalid prefix are always rejected; the
                        // default prefixes are required only when serial number validation is on.
                        var invalidBarcodeType = shipmentControlDA.GetInvalidBarcodeType();
                        if (isSerialNumberValidation)
                        {
                            if (invalidBarcodeType.Any(barcode.StartsWith))
                            {
                                return GetControllerResult(LNGControllerResult.ResultCode.ShowError, null, LNGResourceManager.Instance.GetString("invalidBarCode"));
                            }
                            else
                            {
                                var barcodeDefaultPrefix = shipmentControlDA.GetBarcodeDefaultPrefixes();
                                if (!barcodeDefaultPrefix.Any(barcode.StartsWith))
                                {
                                    return GetControllerResult(LNGControllerResult.ResultCode.ShowError, null, LNGResourceManager.Instance.GetString("invalidBarCode"));
                                }
                            }
                        }
                        else
                        {
                            if (invalidBarcodeType.Any(barcode.StartsWith))
                            {
                                return GetControllerResult(LNGControllerResult.ResultCode.ShowError, null, LNGResourceManager.Instance.GetString("invalidBarCode"));
                            }
                        }
                        message = LNGResourceManager.Instance.GetString("Valid");
                    }
                }
                return GetControllerResult(LNGControllerResult.ResultCode.Ok, null, message);
            }
            catch (Exception ex)
            {
                return GetControllerResult(LNGControllerResult.ResultCode.ShowError, null, ex.Message);
            }
        }

        /// <summary>
        /// Returns Ok with the description, or ShowError with a message, and a later message
        /// replaces an earlier one. Types "01", "03" and "05" give their description and reject
        /// quantities containing "." (type "03" with "1.5" fails). Other types need IndoFollowUp 0,
        /// and an unknown-flagged product gives "UNKNOWN". A number with no product also gives
        /// "UNKNOWN", which callers treat as an unrecognized material.
        /// </summary>
        private async Task<LNGControllerResult> ValidateNICCMaterial(string materialNumber, string quantityNumber)
        {
            string returnMessage = string.Empty;
            var dataAccessManager = new DataAccessManager();
            string description = string.Empty;

            Product niccMatDetail = await Product.GetProductByNumber(materialNumber);

            // A null or empty quantity skips this check; any value not above zero sets
            // QuantityGreatherThanZero.
            if (!string.IsNullOrEmpty(quantityNumber) && Convert.ToSingle(quantityNumber) <= 0)
            {
                returnMessage = LNGResourceManager.Instance.GetString("QuantityGreatherThanZero");
            }

            if (niccMatDetail != null)
            {
                if (niccMatDetail.MaterialType == "01" || niccMatDetail.MaterialType == "03" || niccMatDetail.MaterialType == "05")
                {
                    description = niccMatDetail.Description;

                    if (quantityNumber.Contains(@"."))
                        returnMessage = LNGResourceManager.Instance.GetString("PleaseEnterValidQuantityNumber");
                }
                else
                {
                    if (niccMatDetail.IndoFollowUp == 0)
                    {
                        if (niccMatDetail.MaterialType == "01" || niccMatDetail.MaterialType == "02" ||
                            niccMatDetail.MaterialType == "03" || niccMatDetail.MaterialType == "05")
                        {
                            description = niccMatDetail.Description;
                        }
                        if(niccMatDetail.IsUnknownMaterial)
                        {
                            description = "UNKNOWN";
                        }
                    }
                    else
                    {
                        returnMessage = LNGResourceManager.Instance.GetString("PleaseEnterValidNiccMatNum");
                    }
                }
            }
            else
            {
                description = "UNKNOWN";
            }

            return GetControllerResult(returnMessage == string.Empty ? LNGControllerResult.ResultCode.Ok : LNGControllerResult.ResultCode.ShowError, "ValidateNICCMaterial", returnMessage == string.Empty ? description : returnMessage);
        }

        /// <summary>
        /// The barcode is lower-cased before the prefix test, so only prefixes stored in lower case
        /// can match letters.
        /// </summary>
        private bool ValidateTempTagConfigurations(bool isTempTagEnabled, string barcode)
        {
            if (isTempTagEnabled && shipmentControlDA.GetTempTagDefaultPrefixes().Any(barcode.ToLower().StartsWith))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Length is checked only when TempTagFixed is "Yes": TempTagSize "8;10" becomes "8 or 10",
        /// and the barcode's length must occur in that text. On failure the size text is appended
        /// to the message, and an empty string means the tag passed.
        /// </summary>
        private string ValidateTempTagValues(string barcode)
        {
            bool isTempTagFixed = ConfigurationManager.Instance.checkByKeyInSection("EnterCylinder", "TempTagFixed", "Yes");
            string serialNumberlength = ConfigurationManager.Instance.checkByKeyInSection("EnterCylinder", "TempTagSize").ToString().Replace(";", " or ");

            if (!serialNumberlength.Contains(barcode.Length.ToString()) & isTempTagFixed)
            {
                return LNGResourceManager.Instance.GetString("TempBarcodeMustBeOfLength") + serialNumberlength;
            }
            return string.Empty;
        }
    }
}
