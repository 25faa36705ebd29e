/*
 * Runs a customer blind audit: choosing the customer, recording the barcoded items and materials
 * counted at the site, then finalizing, printing and queuing a transaction for the count. The
 * base-class entry points GetInteractionData, ProcessUserEvent and ValidateUserInput dispatch on
 * `who`, a CustomerBlindAuditViews value, and the private handlers then dispatch on `what`, a
 * CustomerBlindAuditUserEvents value. The audit's context lives in private fields between calls.
 * The initiate, customer number or quantity handlers set the customer and the pending inventory
 * id. The processing, summary and finalize handlers read them, and the finish and cancel paths
 * wipe them through ClearCurrentContextInfo. Storage goes through one CustomerBlindAuditDA object,
 * and a separate set of NIPP handlers serves that backend with its own list formats.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Draravo.LiMA_NG.Business;
using Draravo.LiMA_NG.Business.DataObjects;
using Draravo.LiMA_NG.Business.Transaction;
using Draravo.LiMA_NG.Common;
using Draravo.LiMA_NG.DataAccess;
using Draravo.LiMA_NG.Model;
using Product = Draravo.LiMA_NG.Business.DataObjects.Product;

namespace Draravo.LiMA_NG
{
    /// <summary>
    /// One controller object carries one audit's context in its fields. Most handlers cast
    /// customerInventoryId with (int), which throws when it is null, so an initiate or customer
    /// number/quantity submit has to run before the processing, summary and finalize screens are
    /// used.
    /// </summary>
    public class CustomerBlindAuditController : LNGControllerBase
    {
        #region Enums
        /// <summary>
        /// Passed in as the integer `who`, and each entry point compares it against these members
        /// by value. With C# default numbering, Initiate is 0, Processing is 1 and ProcessingNIPP
        /// is 6.
        /// </summary>
        public enum CustomerBlindAuditViews
        {
            Initiate,
            Processing,
            ListingSummary,
            Finalize,
            CustomerNumber,
            CustomerQuantity,
            ProcessingNIPP,
        }

        /// <summary>
        /// Passed in as the integer `what` and cast back inside each handler. A handler that does
        /// not test for a given event returns null for it.
        /// </summary>
        public enum CustomerBlindAuditUserEvents
        {
            Load,
            Submit,
            Cancel,
            AnswerYes,
            AnswerNo,
            SelectCustomer,
            PrintPreview,
            ConfigurePrinter,
            CreateItems,
            ReadItems,
            UpdateItems,
            DeleteItems,
            ValidateItem,
            ProcessItem,
            ValidateAndSaveItem,
        }

        /// <summary>
        /// Used as the "Mode" value in the input dictionaries and, as text, for the Owner of
        /// results. Barcode, Serial, Material and Inventory are 0 to 3, so the Mode a screen sends
        /// has to use these values.
        /// </summary>
        public enum Owner
        {
            Barcode,
            Serial,
            Material,
            Inventory,
            // Modes and owners the audit screens use besides the ones above.
            Init,
            MaterialRequest,
            AddSerial,
            Reset,
            Generic,
            SAP,
            TNP,
            AutoPack,
            // The names the audit screens use for the members above.
            ICC = Barcode,
            ICCBarcode = Barcode,
            ICCSerial = Serial,
            NICC = Material,
            /// <summary>
            /// Null shares value 0 with Barcode, so a Mode that casts to 0 is handled by the
            /// Barcode cases of every switch.
            /// </summary>
            Null = Barcode,
        }

        /// <summary>
        /// The member names are put into ShowError results as the view that should show the error.
        /// Each alias has the same value as the member it is set to.
        /// </summary>
        public enum UIViewHolder
        {
            EnterBarcode,
            ConfirmBarcode,
            MismatchBarcode,
            DuplicateBarcode,
            EnterMaterial,
            EnterSerial,
            EnterQuantity,
            ProcessingError,
            // The names the audit screens use for the members above.
            V1_GEN5_MANUAL_BARCODE = EnterBarcode,
            V1_GEN5_ENTER_CYLINDER_AGAIN = ConfirmBarcode,
            CONFBARCODE = ConfirmBarcode,
            V1_GEN5_BARCODE_INVALID = MismatchBarcode,
            MaterialNumber = EnterMaterial,
            MATERIALNUMBER = EnterMaterial,
            SerialNumber = EnterSerial,
            SERIALNUMBER = EnterSerial,
            Quantity = EnterQuantity,
            QUANTITY = EnterQuantity,
        }
        #endregion

        #region Member Variables
        /// <summary>
        /// The single gateway for every read and write this controller makes, created once per
        /// controller object.
        /// </summary>
        private CustomerBlindAuditDA dataAccess;
        /// <summary>
        /// The numeric customer id. ProcessInitiateOnSubmit sets it, the listing summary and
        /// finalize submit read it (finalize through .Value, which throws on null), and
        /// ClearCurrentContextInfo resets it.
        /// </summary>
        private int? customerId { get; set; }
        /// <summary>
        /// The id of the CustomerInventory row being filled. It is null before any submit and 0 or
        /// more after one. Handlers cast it with (int), so a null value throws
        /// InvalidOperationException.
        /// </summary>
        private int? customerInventoryId { get; set; }
        /// <summary>
        /// Customer number as entered, or taken from the customer record on trip audits. It is also
        /// the key the customer-number path and the NIPP create path use to find or create rows.
        /// </summary>
        private string customerNumber { get; set; }
        private string customerName { get; set; }
        private string customerAddress { get; set; }
        private string postalCode { get; set; }
        private string contactPhone { get; set; }
        private string contactName { get; set; }
        /// <summary>
        /// Quantity text from the customer quantity screen. It is turned into a number with
        /// Convert.ToSingle when an inventory row is written, and with Convert.ToInt32 in the NIPP
        /// submit check.
        /// </summary>
        private string quantity { get; set; }
        /// <summary>
        /// True when the initiate screen loaded with trip delivery details. It chooses between trip
        /// lookup and manual entry on submit, and it is echoed as IsFromTrip in most finish
        /// results. ClearCurrentContextInfo leaves it alone, so results built after clearing still
        /// carry it.
        /// </summary>
        private bool isFromTrip { get; set; }
        #endregion

        #region Constructor
        public CustomerBlindAuditController()
        {
            dataAccess = new CustomerBlindAuditDA();
        }
        #endregion

        #region Methods

        /// <summary>
        /// Replaces the shared instance with a fresh controller on each call. That drops all audit
        /// state the previous instance held in its fields.
        /// </summary>
        public static ILNGController CreateInstance()
        {
            instance = new CustomerBlindAuditController();

            return instance;
        }

        public void DeleteCustomerInventory(int customerInventoryId)
        {
            dataAccess.DeleteCustomerInventory(customerInventoryId);
        }

        public void FinalizeCustomerBlindAudit(int customerInventoryId, string status)
        {
            dataAccess.FinalizeCustomerBlindAudit(customerInventoryId, status);
        }
        #endregion

        #region LNGControllerBase
        /// <summary>
        /// Supplies the data a screen shows when it loads. Views without a branch here, including
        /// ProcessingNIPP, get null.
        /// </summary>
        public override async Task<Dictionary<string, object>> GetInteractionData(object data, int who = 0, int what = 0)
        {
            if (who == (int)CustomerBlindAuditViews.CustomerNumber)
            {
                return new Dictionary<string, object>
                {
                    { "CustomerNumber", customerNumber }
                };
            }
            else if (who == (int)CustomerBlindAuditViews.CustomerQuantity)
            {
                // A blank or whitespace-only quantity is sent as an empty string, so "  " comes
                // back as "" and a null is never sent.
                return new Dictionary<string, object>
                {
                    { "Quantity", string.IsNullOrWhiteSpace(quantity) ? string.Empty : quantity }
                };
            }
            else if (who == (int)CustomerBlindAuditViews.Initiate)
            {
                return ProcessInitiateOnLoad();
            }
            else if (who == (int)CustomerBlindAuditViews.ListingSummary)
            {
                return ProcessListingSummaryOnLoad();
            }
            else if (who == (int)CustomerBlindAuditViews.Finalize)
            {
                return ProcessFinalizeOnLoad();
            }
            else if (who == (int)CustomerBlindAuditViews.Processing)
            {
                // Processing is the only load that awaits, because it reads products and items
                // through async handlers.
                return await Gen5ProcessingOnLoad();
            }
            
            // Any other view falls through to null.
            return null;
        }

        public override Task<object> GetModel(object key)
        {
            return null;
        }

        protected override string GetName()
        {
            return "CustomerBlindAuditController";
        }

        /// <summary>
        /// The second level of dispatch, on `what`, happens inside each handler. Finalize,
        /// Processing and ProcessingNIPP handlers are async and are awaited here.
        /// </summary>
        public override async Task<LNGControllerResult> ProcessUserEvent(int who, int what, object data)
        {
            if (who == (int)CustomerBlindAuditViews.Initiate)
            {
                return ProcessInitiate(what, data);
            }
            else if (who == (int)CustomerBlindAuditViews.ListingSummary)
            {
                return ProcessListingSummary(what, data);
            }
            else if (who == (int)CustomerBlindAuditViews.Finalize)
            {
                return await ProcessFinalize(what, data);
            }
            else if (who == (int)CustomerBlindAuditViews.CustomerNumber)
            {
                return ProcessCustomerNumber(what, data);
            }
            else if (who == (int)CustomerBlindAuditViews.CustomerQuantity)
            {
                return ProcessCustomerQuantity(what, data);
            }
            else if (who == (int)CustomerBlindAuditViews.Processing)
            {
                return await CustomerInventoryProcessing(what, data);
            }
            else if (who == (int)CustomerBlindAuditViews.ProcessingNIPP)
            {
                return await CustomerInventoryProcessingNIPP(what, data);
            }

            // An unmatched view goes to the base class's default event handling.
            return ProcessUserEventDefault(who, what, data);
        }

        /// <summary>
        /// Runs before a submit is processed. Only four views have their own rules here.
        /// </summary>
        public override LNGControllerResult ValidateUserInput(int who, object what)
        {
            if (who == (int)CustomerBlindAuditViews.CustomerNumber)
            {
                return ValidateCustomerNumberOnSubmit(what);
            }
            else if (who == (int)CustomerBlindAuditViews.CustomerQuantity)
            {
                return ValidateCustomerQuantityOnSubmit(what);
            }
            else if (who == (int)CustomerBlindAuditViews.Initiate)
            {
                return ValidateInitiate(what);
            }
            else if (who == (int)CustomerBlindAuditViews.Processing)
            {
                return ValidateProcessing(what);
            }

            // ListingSummary, Finalize and ProcessingNIPP use the base class's default validation.
            return ValidateUserInputDefault(who, what);
        }

        /// <summary>
        /// Checks a keyed barcode in a fixed order: the barcode is present, then the confirmation
        /// entry when configured, then duplicates. The first failure is returned. The dictionary
        /// must hold the "Barcode", "ConfirmBarcode" and "BarcodesList" keys, because the indexer
        /// throws KeyNotFoundException for a missing key even when the confirmation check is off.
        /// </summary>
        private LNGControllerResult ValidateManualBarcodeFragment(Dictionary<string, object> valuesToValidate)
        {
            var barcode = valuesToValidate["Barcode"] as string;
            if (string.IsNullOrWhiteSpace(barcode))
            {
                return GetControllerResult(LNGControllerResult.ResultCode.ShowError,
                    UIViewHolder.EnterBarcode.ToString(), LNGResourceManager.Instance.GetString("errMandTitle"));
            }

            var confirmBarcode = valuesToValidate["ConfirmBarcode"] as string;
            // With DeliverCylinder/ConfirmKeyedSerial set to "Yes", the second entry must be
            // present and equal under ordinal comparison. "ab12" and "AB12" therefore count as a
            // mismatch here, while the duplicate check below ignores case.
            if (ConfigurationManager.Instance.checkByKeyInSection("DeliverCylinder", "ConfirmKeyedSerial", "Yes"))
            {
                if (string.IsNullOrWhiteSpace(confirmBarcode))
                {
                    return GetControllerResult(LNGControllerResult.ResultCode.ShowError,
                        UIViewHolder.ConfirmBarcode.ToString(), LNGResourceManager.Instance.GetString("errMandTitle"));
                }

                if (!string.Equals(barcode, confirmBarcode))
                {
                    return GetControllerResult(LNGControllerResult.ResultCode.ShowError,
                        UIViewHolder.ConfirmBarcode.ToString(), LNGResourceManager.Instance.GetString("BarcodeDoesntMatch"));
                }
            }

            // Each entry is a comma-joined row whose first field is the barcode, in the
            // "barcode,material,quantity,id" form that Gen5ProcessingOnLoad builds.
            var scannedItems = valuesToValidate["BarcodesList"] as List<string>;
            // Compares only field 0 and ignores case, so an existing "AB12,M7,1,42" rejects a
            // keyed "ab12". Null entries are skipped, but a null list throws.
            var isDuplicate = scannedItems.Any(x=> x != null && x.Split(',')[0].Equals(barcode, StringComparison.OrdinalIgnoreCase));
            if (isDuplicate)
            {
                return GetControllerResult(LNGControllerResult.ResultCode.ShowError, UIViewHolder.DuplicateBarcode.ToString(),
                    LNGResourceManager.Instance.GetString("BarcodeMessage"));
            }

            return LNGControllerResult.OkResult;
        }

        /// <summary>
        /// Checks a serial-mode entry. The serial and the quantity cannot both be empty, and the
        /// material number is always required. The quantity is only parsed when the serial is null
        /// or "UNKNOWN".
        /// </summary>
        private LNGControllerResult ValidateManualSerialFragment(Dictionary<string, object> valuesToValidate)
        {
            var quantity = valuesToValidate["Quantity"] as string;
            var serial = valuesToValidate["SerialNumber"] as string;

            // IsNullOrEmpty is used here, so a serial of spaces counts as given and passes this
            // first check.
            if (string.IsNullOrEmpty(quantity) && string.IsNullOrEmpty(serial))
            {
                return GetControllerResult(LNGControllerResult.ResultCode.ShowError, UIViewHolder.EnterSerial.ToString(),
                    LNGResourceManager.Instance.GetString("errMandTitle"));
            }

            // The material check comes after the serial/quantity check, so an entry missing
            // everything reports the serial field first.
            var materialNumber = valuesToValidate["MaterialNumber"] as string;

            if (string.IsNullOrWhiteSpace(materialNumber))
            {
                return GetControllerResult(LNGControllerResult.ResultCode.ShowError, UIViewHolder.EnterMaterial.ToString(),
                    LNGResourceManager.Instance.GetString("errMandTitle"));
            }

            // A missing or "UNKNOWN" serial means the row counts a quantity, so a positive
            // quantity becomes mandatory. Text that is not numeric is refused as invalid.
            if (serial == null || serial.Equals("UNKNOWN", StringComparison.OrdinalIgnoreCase))
            {
                // Reached only for a null or "UNKNOWN" serial. Any other serial text, including an
                // empty string, skips all quantity rules.
                if (string.IsNullOrEmpty(quantity))
                {
                    return GetControllerResult(LNGControllerResult.ResultCode.ShowError, UIViewHolder.EnterQuantity.ToString(),
                        LNGResourceManager.Instance.GetString("errMandTitle"));
                }

                // float.TryParse uses the current culture. "2.5" parses where "." is the decimal
                // separator, "abc" gives InvalidQuantity, and "0" or "-1" parse but fail the
                // positive check below.
                var quantityAsNumber = 0f;
                if (!float.TryParse(quantity, out quantityAsNumber))
                {
                    return GetControllerResult(LNGControllerResult.ResultCode.ShowError, UIViewHolder.EnterQuantity.ToString(),
                        LNGResourceManager.Instance.GetString("InvalidQuantity"));
                }

                if (quantityAsNumber <= 0)
                {
                    return GetControllerResult(LNGControllerResult.ResultCode.ShowError, UIViewHolder.EnterQuantity.ToString(),
                        LNGResourceManager.Instance.GetString("QuantityGreatherThanZero"));
                }
            }

            // A serial that is not "UNKNOWN" passes with whatever quantity text came with it.
            return LNGControllerResult.OkResult;
        }

        /// <summary>
        /// Checks a material-mode entry. The material and the quantity are both mandatory, and the
        /// quantity must parse as a float greater than zero: "3" passes, "0" fails, "x" is invalid.
        /// </summary>
        private LNGControllerResult ValidateManualMaterialFragment(Dictionary<string, object> valuesToValidate)
        {
            var material = valuesToValidate["MaterialNumber"] as string;
            if (string.IsNullOrWhiteSpace(material))
            {
                return GetControllerResult(LNGControllerResult.ResultCode.ShowError, UIViewHolder.EnterMaterial.ToString(),
                    LNGResourceManager.Instance.GetString("errMandTitle"));
            }

            var quantity = valuesToValidate["Quantity"] as string;
            if (string.IsNullOrWhiteSpace(quantity))
            {
                return GetControllerResult(LNGControllerResult.ResultCode.ShowError, UIViewHolder.EnterQuantity.ToString(),
                    LNGResourceManager.Instance.GetString("errMandTitle"));
            }

            if (!string.IsNullOrWhiteSpace(quantity))
            {
                var quantityAsNumber = 0f;
                if (!float.TryParse(quantity, out quantityAsNumber))
                {
                    return GetControllerResult(LNGControllerResult.ResultCode.ShowError, UIViewHolder.EnterQuantity.ToString(),
                        LNGResourceManager.Instance.GetString("InvalidQuantity"));
                }

                if (quantityAsNumber <= 0)
                {
                    return GetControllerResult(LNGControllerResult.ResultCode.ShowError, UIViewHolder.EnterQuantity.ToString(),
                        LNGResourceManager.Instance.GetString("QuantityGreatherThanZero"));
                }
            }

            return LNGControllerResult.OkResult;
        }

        /// <summary>
        /// Chooses a barcode checker by the configured backend. Impress and Intouch both use
        /// CoreBusinessProcessNIPP: Impress calls ValidateBarcode with a fixed third argument of
        /// true, and Intouch calls ValidateBarcodeOnly. Other backends use
        /// CoreBusinessProcessGenFive, the only checker that takes the temp-tag flag. The returned
        /// text is read by callers. The NIPP scan splits it on "#$#", reading part 1 as a material
        /// number and part 2 as a barcode, and the other callers look for "Temp" in it.
        /// </summary>
        private async Task<string> ValidateBarcode(string barcode, bool isTempTagAllowed, bool isScanned)
        {
            // Impress is tested before Intouch, so a backend reporting both takes the Impress
            // call.
            if (ConfigurationManager.Instance.ConfiguredBackendType.IsImpress)
            {
                var coreController = new CoreBusinessProcessNIPP();
                return coreController.ValidateBarcode(barcode, isScanned, true);
            }
            else if (ConfigurationManager.Instance.ConfiguredBackendType.IsIntouch)
            {
                var coreController = new CoreBusinessProcessNIPP();
                return coreController.ValidateBarcodeOnly(barcode, isScanned);
            }
            else
            {
                var coreController = new CoreBusinessProcessGenFive();
                return coreController.ValidateBarcode(barcode, isTempTagAllowed, isScanned);
            }
        }

        /// <summary>
        /// Checks a manually entered customer number against three CustomerInventory settings. A
        /// prefix setting and a size setting that are empty pass automatically, and all three
        /// checks must hold for the number to be accepted.
        /// </summary>
        private bool ValidateCustomerNumber(string customerNumber)
        {
            var customerNbrPrefix = ConfigurationManager.Instance.checkByKeyInSection("CustomerInventory", "CustomerNbrPrefix");
            var customerNbrSize = ConfigurationManager.Instance.checkByKeyInSection("CustomerInventory", "CustomerNbrSize");
            var customerNumberType = ConfigurationManager.Instance.checkByKeyInSection("CustomerInventory", "CustomerNbrType");

            // Empty settings start as a match. A configured setting starts false and needs a hit
            // in its list.
            var prefixMatch = string.IsNullOrEmpty(customerNbrPrefix);
            var sizeMatch = string.IsNullOrEmpty(customerNbrSize);
            var isnumericType = true;

            if (!string.IsNullOrEmpty(customerNbrPrefix))
            {
                // The prefix setting is a ';' list matched case-sensitively with StartsWith. For
                // example "10;20" accepts "1012345" and rejects "3012345".
                foreach (var item in customerNbrPrefix.Split(';').ToList())
                {
                    if (customerNumber.StartsWith(item))
                    {
                        prefixMatch = true;
                        break;
                    }
                }
            }
            if (!string.IsNullOrEmpty(customerNbrSize))
            {
                // The size setting is a ';' list of exact lengths passed through Convert.ToInt32,
                // so a non-numeric entry throws FormatException. For example "6;8" accepts
                // "123456" and rejects "12345".
                foreach (var item in customerNbrSize.Split(';').ToList())
                {
                    if (customerNumber.Length == Convert.ToInt32(item))
                    {
                        sizeMatch = true;
                        break;
                    }
                }

                // A size setting of exactly "0" accepts any length. A list such as "0;8" does not
                // get this fallback, so a 5-character number fails: 5 is neither 0 nor 8, and the
                // whole text is not "0".
                if (!sizeMatch && customerNbrSize.Equals("0", StringComparison.OrdinalIgnoreCase))
                {
                    sizeMatch = true;
                }
            }
            // With type "Num", the number must parse as a double, so "12A" fails while "1200"
            // passes.
            if (customerNumberType.Equals("Num", StringComparison.OrdinalIgnoreCase))
            {
                var check = double.TryParse(customerNumber, out var numericumberType);
                isnumericType = check;
            }

            return prefixMatch && sizeMatch && isnumericType;
        }

        /// <summary>
        /// Validates a material number for an ICC item. On success the result is Ok with a two-slot
        /// string array in Data, where slot 0 is the description, "UNKNOWN" or null, and slot 1 is
        /// empty or null. Callers treat a null, empty or "UNKNOWN" slot 0 as an unknown material.
        /// </summary>
        private async Task<LNGControllerResult> ValidateICCMaterial(string materialNumber)
        {
            string[] matDesc = new string[2];

            // Id 0 counts the same as no product, so both go to the unknown-product branch below.
            var material = await Business.DataObjects.Product.GetProductByNumber(materialNumber);
            if (material != null && material.Id != 0)
            {
                // An unknown-flagged product is only allowed when
                // DeliverCylinder/AllowUnknownProdCodes is "Yes". Even then, the IndoFollowUp test
                // below still runs and can return its error after slot 0 has been set.
                if (material.IsUnknownMaterial)
                {
                    if (ConfigurationManager.Instance.checkByKeyInSection("DeliverCylinder", "AllowUnknownProdCodes", "Yes"))
                    {
                        matDesc[0] = "UNKNOWN";
                    }
                    else
                    {
                        return GetControllerResult(LNGControllerResult.ResultCode.ShowError, UIViewHolder.EnterMaterial.ToString(),
                            LNGResourceManager.Instance.GetString("InvalidIccMaterialNumber"));
                    }
                }

                //Due to international product codes, Material Type for ICC Material should be 01.
                if (material.MaterialType == "01" && material.IndoFollowUp == 1)
                {
                    // Only type "01" with IndoFollowUp 1 and a non-empty description fills slot 0
                    // from the product. Type "01" with a null description leaves slot 0 as it was.
                    if (!string.IsNullOrEmpty(material.Description))
                    {
                        matDesc[0] = material.Description;
                        matDesc[1] = string.Empty;
                    }
                }
                else if (material.IndoFollowUp == 0)
                {
                    // IndoFollowUp 0 is refused whatever the type. Other combinations, such as
                    // type "02" with IndoFollowUp 1, fall through as Ok with slot 0 null or
                    // "UNKNOWN".
                    return GetControllerResult(LNGControllerResult.ResultCode.ShowError, UIViewHolder.EnterMaterial.ToString(), LNGResourceManager.Instance.GetString("PleaseEnterValidIccMatNum"));
                }
            }
            else
            {
                // A product that is not found needs the same setting: with it the result is Ok and
                // "UNKNOWN", without it the result is the invalid-material error.
                if (ConfigurationManager.Instance.checkByKeyInSection("DeliverCylinder", "AllowUnknownProdCodes", "Yes"))
                {
                    matDesc[0] = "UNKNOWN";
                }
                else
                {
                    return GetControllerResult(LNGControllerResult.ResultCode.ShowError, UIViewHolder.EnterMaterial.ToString(), LNGResourceManager.Instance.GetString("InvalidIccMaterialNumber"));
                }
            }
            // The result Owner is null, and the array is the only payload.
            return GetControllerResult(LNGControllerResult.ResultCode.Ok, null, matDesc);
        }

        /// <summary>
        /// Validates a material number for a non-ICC entry and returns the same two-slot
        /// description array as the ICC check. Unlike that check, a product that is not found is
        /// accepted as "UNKNOWN" without consulting any setting.
        /// </summary>
        private async Task<LNGControllerResult> ValidateNICCMaterial(string materialNumber, string quantityNumber)
        {
            var material = await Business.DataObjects.Product.GetProductByNumber(materialNumber);
            string[] MatDesc = new string[2];
            // A quantity of zero or less is thrown as an Exception carrying the resource text
            // instead of being returned as a result, so it propagates out of ProcessUserEvent.
            // Convert.ToSingle also throws for non-numeric text. The scan path passes "1", which
            // always passes.
            if (!string.IsNullOrEmpty(quantityNumber) && Convert.ToSingle(quantityNumber) <= 0)
            {
                throw new Exception(LNGResourceManager.Instance.GetString("QuantityGreatherThanZero")); 
            }

            // The product is fetched before the quantity check, so the lookup runs even for input
            // that is then refused.
            if (material != null && material.Id != 0)
            {
                // Types "01", "03" and "05" are counted in whole units. "2.5" is refused while "2"
                // passes, and the test only looks for a '.' character.
                if (material.MaterialType == "01" || material.MaterialType == "03" || material.MaterialType == "05")
                {
                    if (quantityNumber.Contains("."))
                    {
                        return GetControllerResult(LNGControllerResult.ResultCode.ShowError, UIViewHolder.EnterMaterial.ToString(), LNGResourceManager.Instance.GetString("PleaseEnterValidQuantityNumber"));
                    }
                }

                // Only IndoFollowUp 0 is accepted here. Any other value returns the invalid-NICC
                // error even when the type check above passed.
                if (material.IndoFollowUp == 0)
                {
                    //Due to international product codes, Material Type for Compressed gases and consumables Material should be 01,02,03 & 05.
                    if (material.MaterialType == "01" || material.MaterialType == "02" || material.MaterialType == "03" || material.MaterialType == "05")
                    {
                        if (material.Description != null)
                        {
                            MatDesc[0] = material.Description;
                            MatDesc[1] = string.Empty;
                        }
                        else
                        {
                            MatDesc[0] = string.Empty;
                            MatDesc[1] = string.Empty;
                        }
                    }
                    // An unknown-flagged product overrides any description with "UNKNOWN". Types
                    // outside 01, 02, 03 and 05 that are not unknown-flagged leave both slots
                    // null.
                    if (material.IsUnknownMaterial)
                    {
                        MatDesc[0] = "UNKNOWN";
                    }
                }
                else
                {
                    return GetControllerResult(LNGControllerResult.ResultCode.ShowError, UIViewHolder.EnterMaterial.ToString(), LNGResourceManager.Instance.GetString("PleaseEnterValidNiccMatNum"));
                }

            }
            else
            {
                // A missing product or id 0 yields "UNKNOWN" and an empty slot 1, and the result
                // is Ok.
                MatDesc[0] = "UNKNOWN";
                MatDesc[1] = string.Empty;
            }

            // Callers read Data as string[], so Ok results from this method always carry the
            // array.
            return GetControllerResult(LNGControllerResult.ResultCode.Ok, null, MatDesc);
        }
        #endregion

        #region Validators
        /// <summary>
        /// The customer number screen only requires non-blank text. The error has neither a view
        /// nor a message.
        /// </summary>
        private static LNGControllerResult ValidateCustomerNumberOnSubmit(object what)
        {
            if (string.IsNullOrWhiteSpace(what as string))
            {
                return GetControllerResult(LNGControllerResult.ResultCode.ShowError, null, null);
            }

            return GetControllerResult(LNGControllerResult.ResultCode.Ok, null, null);
        }

        /// <summary>
        /// The quantity screen requires a whole number above zero.
        /// </summary>
        private static LNGControllerResult ValidateCustomerQuantityOnSubmit(object what)
        {
            var qty = what as string;
            if (string.IsNullOrEmpty(qty))
            {
                return GetControllerResult(LNGControllerResult.ResultCode.ShowError, null, LNGResourceManager.Instance.GetString("ErrQuantity"));
            }

            var intQty = 0;
            // A failed parse leaves intQty at 0, so "abc", "1.5" and "0" all get the
            // greater-than-zero message, while "3" passes.
            var isintQty = int.TryParse(qty, out intQty);
            if (intQty > 0)
            {
                return GetControllerResult(LNGControllerResult.ResultCode.Ok, null, null);
            }
            else
            {
                return GetControllerResult(LNGControllerResult.ResultCode.ShowError, null, LNGResourceManager.Instance.GetString("QuantityGreatherThanZero"));
            }
        }

        /// <summary>
        /// Checks the initiate form. The form's entries must be strings, and a number is always
        /// required.
        /// </summary>
        private LNGControllerResult ValidateInitiate(object what)
        {
            var data = what as Dictionary<string, string>;
            // IsFromTrip is read from the submitted form, not from the field. Convert.ToBoolean
            // accepts "True" or "False" in any case, returns false for null, and throws
            // FormatException for other text.
            var isFromTrip = Convert.ToBoolean(data["IsFromTrip"]);
            var customerNumber = data["CustomerNumber"];
            if (string.IsNullOrWhiteSpace(customerNumber))
            {
                return GetControllerResult(LNGControllerResult.ResultCode.ShowError, "CustomerNumber", LNGResourceManager.Instance.GetString("CustomerNumberNotEmpty"));
            }

            // The configured prefix, size and type rules apply only on the LiMA5 backend and only
            // to manually entered customers. Trip customers skip them.
            if (ConfigurationController.ConfiguredBackendType.IsLiMA5)
            {
                if (!isFromTrip)
                {
                    if (!ValidateCustomerNumber(customerNumber))
                    {
                        return GetControllerResult(LNGControllerResult.ResultCode.ShowError, "CustomerNumber", LNGResourceManager.Instance.GetString("CustomerNumberInvalid"));
                    }
                }
            }

            return LNGControllerResult.OkResult;
        }

        /// <summary>
        /// Routes processing validation by Mode to the barcode, serial or material rules. The Mode
        /// entry must be present and hold a boxed Owner, or the unboxing cast throws.
        /// </summary>
        private LNGControllerResult ValidateProcessing(object what)
        {
            var values = what as Dictionary<string, object>;
            // Inventory and the other modes have no rules and return OkResult at the end.
            var mode = (Owner)values["Mode"];

            if (mode == Owner.Barcode)
            {
                return ValidateManualBarcodeFragment(values);
            }

            if (mode == Owner.Serial)
            {
                return ValidateManualSerialFragment(values);
            }

            if (mode == Owner.Material)
            {
                return ValidateManualMaterialFragment(values);
            }

            // Modes without a fragment pass unchecked.
            return LNGControllerResult.OkResult;
        }
        #endregion

        #region Customer Number and Quantity Event Handlers
        /// <summary>
        /// Handles the customer number screen. Load returns the stored number, Cancel discards the
        /// pending count, and Submit stores the number.
        /// </summary>
        private LNGControllerResult ProcessCustomerNumber(int what, object data)
        {
            if ((CustomerBlindAuditUserEvents)what == CustomerBlindAuditUserEvents.Load)
            {
                return GetControllerResult(LNGControllerResult.ResultCode.Ok, null, customerNumber);
            }
            else if ((CustomerBlindAuditUserEvents)what == CustomerBlindAuditUserEvents.Cancel)
            {
                // Cancel deletes only the counted items of an existing inventory row. The
                // CustomerInventory row itself stays, unlike ProcessInitiateOnCancel, which
                // deletes the row.
                if (customerInventoryId != null)
                {
                    dataAccess.DeleteCustomerInventoryItems((int)customerInventoryId);
                }
                ClearCurrentContextInfo();
                // The AskQuantity flag is read from Inventory/AskForQuantity at cancel time and
                // returned with the cancel code.
                return GetControllerResult(LNGControllerResult.ResultCode.FinishWithResult, null, new Dictionary<string, object> { ["Data"] = ProcessFlowConstants.actionResultCode.RESULT_CANCEL, ["AskQuantity"] = ConfigurationManager.Instance.checkByKeyInSection("Inventory", "AskForQuantity", "Yes") });
            }
            else if ((CustomerBlindAuditUserEvents)what == CustomerBlindAuditUserEvents.Submit)
            {
                return ProcessCustomerNumberOnSubmit(data);
            }

            return null;
        }

        /// <summary>
        /// Stores the submitted number. When AskForQuantity is "Yes", creating the inventory row
        /// waits for ProcessCustomerQuantityOnSubmit, which reads the customerNumber set here.
        /// </summary>
        private LNGControllerResult ProcessCustomerNumberOnSubmit(object data)
        {
            var newData = data as Dictionary<string, string>;
            customerNumber = newData["CustomerNumber"];

            // With the quantity screen in use, the result only reports AskQuantity true, and no
            // row is written yet.
            if (ConfigurationManager.Instance.checkByKeyInSection("Inventory", "AskForQuantity", "Yes"))
            {
                return GetControllerResult(LNGControllerResult.ResultCode.FinishWithResult, null, new Dictionary<string, object> { ["Data"] = ProcessFlowConstants.actionResultCode.RESULT_OK, ["AskQuantity"] = true });
            }

            // Here customer_id holds the customer number text, while initiate submit stores the
            // numeric id. Because InsertCustomerInventoryDetails reuses a row with the same
            // customer_id, submitting the same number twice returns the same row with its quantity
            // rewritten.
            customerInventoryId = InsertCustomerInventoryDetails(new CustomerInventory { customer_id = customerNumber, record_state = CustomerInventoryStatus.Pending.ToString(), quantity = string.IsNullOrWhiteSpace(quantity) ? 0 : Convert.ToSingle(quantity) });
            return GetControllerResult(LNGControllerResult.ResultCode.FinishWithResult, null, new Dictionary<string, object> { ["Data"] = ProcessFlowConstants.actionResultCode.RESULT_OK, ["AskQuantity"] = false });
        }

        /// <summary>
        /// Cancel finishes with the cancel code and keeps all fields. Submit saves the quantity and
        /// creates the row.
        /// </summary>
        private LNGControllerResult ProcessCustomerQuantity(int what, object data)
        {
            if ((CustomerBlindAuditUserEvents)what == CustomerBlindAuditUserEvents.Cancel)
            {
                return GetControllerResult(LNGControllerResult.ResultCode.FinishWithResult, null, ProcessFlowConstants.actionResultCode.RESULT_CANCEL);
            }

            if ((CustomerBlindAuditUserEvents)what == CustomerBlindAuditUserEvents.Submit)
            {
                return ProcessCustomerQuantityOnSubmit(data);
            }

            return null;
        }

        /// <summary>
        /// The quantity was already checked by ValidateCustomerQuantityOnSubmit as a whole number
        /// above zero, so Convert.ToSingle here turns "4" into 4.0.
        /// </summary>
        private LNGControllerResult ProcessCustomerQuantityOnSubmit(object data)
        {
            var newData = data as Dictionary<string, string>;
            // Kept in the field for later use: GetCurrentContextInfo, the NIPP create path and the
            // NIPP submit comparison all read it.
            quantity = newData["Quantity"];
            // Creates or reuses the pending row keyed on the customer number stored by
            // ProcessCustomerNumberOnSubmit, which therefore has to run first.
            customerInventoryId = InsertCustomerInventoryDetails(new CustomerInventory { customer_id = customerNumber, record_state = CustomerInventoryStatus.Pending.ToString(), quantity = string.IsNullOrWhiteSpace(quantity) ? 0 : Convert.ToSingle(quantity) });
            return GetControllerResult(LNGControllerResult.ResultCode.FinishWithResult, null, ProcessFlowConstants.actionResultCode.RESULT_OK);
        }
        #endregion

        #region Generic Event Handlers
        /// <summary>
        /// Handles the initiate screen's SelectCustomer, Submit and Cancel events, and returns null
        /// for any other event.
        /// </summary>
        private LNGControllerResult ProcessInitiate(int what, object data)
        {
            if ((CustomerBlindAuditUserEvents)what == CustomerBlindAuditUserEvents.SelectCustomer)
            {
                return ProcessInitiateOnSelectCustomer(data);
            }

            if ((CustomerBlindAuditUserEvents)what == CustomerBlindAuditUserEvents.Submit)
            {
                return ProcessInitiateOnSubmit(data);
            }

            if ((CustomerBlindAuditUserEvents)what == CustomerBlindAuditUserEvents.Cancel)
            {
                return ProcessInitiateOnCancel();
            }

            return null;
        }

        /// <summary>
        /// Looks up a customer by the form's "CustomerName" entry. The form must be a
        /// Dictionary&lt;string, string&gt; with that key.
        /// </summary>
        private LNGControllerResult ProcessInitiateOnSelectCustomer(object data)
        {
            var customerNumber = (data as Dictionary<string, string>);
            // When no customer is found, null is returned rather than an error result.
            var customer = dataAccess.GetCustomerInfoByName(customerNumber["CustomerName"]);
            if (customer != null)
            {
                return GetControllerResult(LNGControllerResult.ResultCode.Ok, null, customer);
            }

            return null;
        }

        /// <summary>
        /// Builds the initiate screen's data and decides between a trip audit and a manual one.
        /// isFromTrip is reset on every load, so a later non-trip load clears an earlier trip flag.
        /// </summary>
        private Dictionary<string, object> ProcessInitiateOnLoad()
        {
            // Set before any trip checks, so every exit below reports false unless trip details
            // are present.
            isFromTrip = false;
            var tripInfo = TripDeliveryInfo.Instance;
            var interactionData = new Dictionary<string, object>
            {
                {"Instance", GetCurrentContextInfo()}
            };
            
            // Trip mode needs a non-null trip info object, either the schedule or the home-care
            // flag, and non-null delivery details. Details without customer info are skipped.
            if (tripInfo != null)
            {
                if (tripInfo.isFromTripSchedule || tripInfo.IsHomeCareTrip)
                {
                    if (tripInfo.tripDeliveryDetails != null)
                    {
                        isFromTrip = true;
                        var customers = new List<Customer>();
                        foreach (var deleveryDetail in tripInfo.tripDeliveryDetails)
                        {
                            if (deleveryDetail.customerInfo != null)
                            {
                                customers.Add(deleveryDetail.customerInfo);
                            }
                        }
                        // Customers are sorted by name1 for the picker. An empty details list
                        // still switches to trip mode, with an empty customer list.
                        interactionData.Add("CustomerId", tripInfo.CustomerId);
                        interactionData.Add("Customers", customers.OrderBy(c => c.name1).ToList());
                    }
                }
            }
            interactionData.Add("IsFromTrip", isFromTrip);
            return interactionData;
        }

        /// <summary>
        /// Abandons the audit from the initiate screen. It deletes the whole inventory row when one
        /// exists with a non-zero id, then clears the context.
        /// </summary>
        private LNGControllerResult ProcessInitiateOnCancel()
        {
            // The null check comes before the cast, so a cancel with no row started deletes
            // nothing.
            if (customerInventoryId != null)
            {
                if (customerInventoryId != 0)
                {
                    dataAccess.DeleteCustomerInventory((int)customerInventoryId);
                }
            }
            // Clearing happens after the delete because the delete needs customerInventoryId.
            ClearCurrentContextInfo();
            return GetControllerResult(LNGControllerResult.ResultCode.FinishWithResult, null, new Dictionary<string, object> { ["Data"] = ProcessFlowConstants.actionResultCode.RESULT_CANCEL, ["IsFromTrip"] = TripDeliveryInfo.Instance.isFromTripSchedule || TripDeliveryInfo.Instance.IsHomeCareTrip });
        }

        /// <summary>
        /// Saves the initiate form and opens a pending inventory row. Trip audits fetch the
        /// customer by id, and manual audits write the entered customer first.
        /// </summary>
        private LNGControllerResult ProcessInitiateOnSubmit(object data)
        {
            var newData = data as Dictionary<string, string>;
            customerNumber = newData["CustomerNumber"];
            // Convert.ToInt32 returns 0 for a null string and throws FormatException for "" or
            // non-numeric text.
            customerId= Convert.ToInt32(newData["CustomerId"]);
            // isFromTrip comes from the last load, not from the form that ValidateInitiate read.
            if (isFromTrip)
            {
                // On trip audits the inventory row is created before the customer is read, keyed
                // on the id as text. For example, id 15 is stored as "15".
                customerInventoryId = InsertCustomerInventoryDetails(new CustomerInventory { customer_id = customerId.ToString(), record_state = CustomerInventoryStatus.Pending.ToString() });
                var customer = dataAccess.GetCustomerInfoByID(Convert.ToInt32(customerId));
                customerName = customer.name1;
                customerNumber = customer.number;
                postalCode = customer.postal_code;
                // The address parts are joined with two spaces and only the ends are trimmed.
                // House "12", street "Main", city "Town", district "" and country "FR" give "12
                // Main  Town    FR".
                customerAddress = string.Format("{0}  {1}  {2}  {3}  {4}", customer.house_number, customer.street1, customer.city, customer.district, customer.country).Trim();
            }
            else
            {
                // Manual entries take name, address and postal code from the form; the form's
                // address is written to the customer's street1.
                customerName = newData["CustomerName"];
                customerAddress = newData["CustomerAddress"];
                postalCode = newData["PostalCode"];
                // An existing customer with this id is updated in place. Otherwise a new record
                // gets the value GetPrimaryKeyValue returns plus one, and the inventory row is
                // keyed on the returned id.
                customerId = InsertCustomerDetails(new Customer { id = (int)customerId, number = customerNumber, name1 = customerName, street1 = customerAddress, postal_code = postalCode});
                customerInventoryId = InsertCustomerInventoryDetails(new CustomerInventory { customer_id = customerId.ToString(), record_state = CustomerInventoryStatus.Pending.ToString() });
            }
                    return GetControllerResult(LNGControllerResult.ResultCode.FinishWithResult, null, new Dictionary<string, object> { ["Data"] = ProcessFlowConstants.actionResultCode.RESULT_OK, ["IsFromTrip"] = isFromTrip });
        }

        /// <summary>
        /// Submit and Cancel on the summary screen only finish with the matching result code.
        /// </summary>
        private LNGControllerResult ProcessListingSummary(int what, object data)
        {
            if ((CustomerBlindAuditUserEvents)what == CustomerBlindAuditUserEvents.Submit)
            {
                return GetControllerResult(LNGControllerResult.ResultCode.FinishWithResult, null, ProcessFlowConstants.actionResultCode.RESULT_OK);
            }

            if ((CustomerBlindAuditUserEvents)what == CustomerBlindAuditUserEvents.Cancel)
            {
                return GetControllerResult(LNGControllerResult.ResultCode.FinishWithResult, null, ProcessFlowConstants.actionResultCode.RESULT_CANCEL);
            }
            
            return null;
        }

        /// <summary>
        /// Returns the counted items and the customer's holding items for the summary.
        /// </summary>
        private Dictionary<string, object> ProcessListingSummaryOnLoad()
        {
            // The test is on the shared instance, not on the ids. Both ids are cast with (int), so
            // a null customerId or customerInventoryId throws.
            if (instance != null)
            {
                // Holding items with a quantity of zero or less are dropped, so a holding list
                // with quantities 2, 0 and 1 shows two rows.
                return new Dictionary<string, object> {
                    { "InventoryItems", dataAccess.GetInventoryItemsByCustomerInventoryId((int)customerInventoryId, "EN") },
                    { "HoldingItems", dataAccess.GetCustomerHoldingItemsByCustomerId((int)customerId, "EN").Where(item => item.quantity > 0).ToList()}
                };
            }

            return null;
        }
        /// <summary>
        /// Returns the context for the finalize screen.
        /// </summary>
        private Dictionary<string, object> ProcessFinalizeOnLoad()
        {
            // For trip audits outside home care, isFromTripSchedule is set back to true. The
            // ConfigurePrinter event is what sets it to false.
            if (isFromTrip)
            {
                if (!TripDeliveryInfo.Instance.IsHomeCareTrip)
                {
                    TripDeliveryInfo.Instance.isFromTripSchedule = true;
                }
            }
            return GetCurrentContextInfo();
        }
        /// <summary>
        /// Dispatches finalize events. Cancel returns without clearing, so the audit can be
        /// resumed. ConfigurePrinter only changes flags and returns null.
        /// </summary>
        private async Task<LNGControllerResult> ProcessFinalize(int what, object data)
        {
            if ((CustomerBlindAuditUserEvents)what == CustomerBlindAuditUserEvents.Cancel)
            {
                return GetControllerResult(LNGControllerResult.ResultCode.FinishWithResult, null, new Dictionary<string, object> { ["Data"] = ProcessFlowConstants.actionResultCode.RESULT_CANCEL, ["IsFromTrip"] = isFromTrip });
            }

            if ((CustomerBlindAuditUserEvents)what == CustomerBlindAuditUserEvents.Submit)
            {
                return await ProcessFinalizeOnSubmit(data);
            }

            if ((CustomerBlindAuditUserEvents)what == CustomerBlindAuditUserEvents.PrintPreview)
            {
                return ProcessFinalizeOnPrintPreview(data);
            }

            if ((CustomerBlindAuditUserEvents)what == CustomerBlindAuditUserEvents.ConfigurePrinter)
            {
                // Marks the audit as a trip audit whatever its origin and clears the schedule
                // flag. ProcessFinalizeOnLoad restores that flag on the next load.
                isFromTrip = true;
                TripDeliveryInfo.Instance.isFromTripSchedule = false;
            }

            if ((CustomerBlindAuditUserEvents)what == CustomerBlindAuditUserEvents.AnswerYes)
            {
                return await ProcessFinalizeOnPrintConfirmYes();
            }

            if ((CustomerBlindAuditUserEvents)what == CustomerBlindAuditUserEvents.AnswerNo)
            {
                // Declining a print still queues the transaction. It must run before
                // ClearCurrentContextInfo, because GenerateTransaction looks the inventory up by
                // customerInventoryId.
                await GenerateTransaction();
                ClearCurrentContextInfo();
                return GetControllerResult(LNGControllerResult.ResultCode.FinishWithResult, null, new Dictionary<string, object> { ["Data"] = ProcessFlowConstants.actionResultCode.RESULT_OK, ["IsFromTrip"] = isFromTrip });
            }

            return null;
        }

        /// <summary>
        /// Prints the report after a yes answer and then asks about another copy. An AnswerYes on
        /// Finalize returns here, so each yes prints once more. This path does not queue the
        /// transaction: on the finalize screen only the AnswerNo event and the non-printing submit
        /// branches call GenerateTransaction.
        /// </summary>
        private async Task<LNGControllerResult> ProcessFinalizeOnPrintConfirmYes()
        {
            try
            {
                try
                {
                    // The layout is rebuilt from stored items on every call, so items changed
                    // since the preview are included.
                    var layout = GeneratePrintPreviewData();
                    await PrintController.Print(layout);
                    // The print status is set to 1 only after Print returns without throwing.
                    dataAccess.UpdateCustomerBindAuditPrintStatus((int)customerInventoryId, 1);

                    // The owner "PrintCopyConfirm" names the prompt that asks for another copy.
                    return GetControllerResult(LNGControllerResult.ResultCode.ShowMessage, "PrintCopyConfirm", LNGResourceManager.Instance.GetString("AnotherPrint"));
                }
                catch (PrintController.PrintControllerException ex)
                {
                    NGLog.Logger().Error(ex, "Print failed!");
                    return GetControllerResult(LNGControllerResult.ResultCode.ShowMessage, "OkPopUp", ex.Message);
                }
                catch (Exception)
                {
                    // The outer catch below only receives exceptions raised while building these
                    // error results.
                    return GetControllerResult(LNGControllerResult.ResultCode.ShowMessage, "OkPopUp", LNGResourceManager.Instance.GetString("PrinterGeneralFailure"));
                }
            }
            catch (Exception ex)
            {
                NGLog.Logger().Error(ex, "Exception");
                return GetControllerResult(LNGControllerResult.ResultCode.ShowMessage, "OkPopUp", ex.Message);
            }
        }

        /// <summary>
        /// Finalizes the audit. It stores the contact details on the inventory row, marks the row
        /// Finalized, and then follows CustomerInventory/PrintAfter. "Never" and any unmatched
        /// value queue the transaction at once, "Always" prints first, and "Question" asks.
        /// </summary>
        private async Task<LNGControllerResult> ProcessFinalizeOnSubmit(object data)
        {
            var newData = data as Dictionary<string, string>;
            contactName = newData["ContactName"];
            contactPhone = newData["ContactPhone"];

            // we should load every time to facilitate the config changes
            var PrintAfter = ConfigurationManager.Instance.checkByKeyInSection("CustomerInventory", "PrintAfter");

            var printOutputSort = ConfigurationManager.Instance.checkByKeyInSection("CustomerInventory", "CustomerPrintOutputSort");

            // customerId.Value throws when the id is null. The contact details are written to the
            // row found by the customer id as text.
            UpdateCustomerContactDetails(customerId.Value.ToString(), contactName, contactPhone);
            // The status is written before any printing, so a failed print leaves the row already
            // Finalized.
            dataAccess.FinalizeCustomerBlindAudit((int)customerInventoryId, CustomerInventoryStatus.Finalized.ToString());

            // The comparison is case-sensitive. "never" or an empty setting takes the final else
            // branch, which does the same as "Never".
            if (PrintAfter == "Never")
            {
                await GenerateTransaction();
                ClearCurrentContextInfo();
                return GetControllerResult(LNGControllerResult.ResultCode.FinishWithResult, null, new Dictionary<string, object> { ["Data"] = ProcessFlowConstants.actionResultCode.RESULT_OK, ["IsFromTrip"] = isFromTrip });
            }
            else if (PrintAfter == "Always")
            {
                // This branch runs the same steps as ProcessFinalizeOnPrintConfirmYes, but has
                // only the one level of catch blocks.
                try
                {
                    var layout = GeneratePrintPreviewData();
                    await PrintController.Print(layout);
                    dataAccess.UpdateCustomerBindAuditPrintStatus((int)customerInventoryId, 1);
                    return GetControllerResult(LNGControllerResult.ResultCode.ShowMessage, "PrintCopyConfirm", LNGResourceManager.Instance.GetString("AnotherPrint"));
                }
                catch (PrintController.PrintControllerException ex)
                {
                    NGLog.Logger().Error(ex, "Print failed!");
                    return GetControllerResult(LNGControllerResult.ResultCode.ShowMessage, "OkPopUp", ex.Message);
                }
                catch (Exception pex)
                {
                    return GetControllerResult(LNGControllerResult.ResultCode.ShowMessage, "OkPopUp", LNGResourceManager.Instance.GetString("PrinterGeneralFailure"));
                }
            }
            else if (PrintAfter == "Question")
            {
                // The "PrintConfirm" prompt's answers come back as AnswerYes (print) or AnswerNo
                // (queue the transaction without printing).
                return GetControllerResult(LNGControllerResult.ResultCode.ShowMessage, "PrintConfirm", LNGResourceManager.Instance.GetString("QPrint"));
            }
            else
            {
                // Any other PrintAfter value behaves like "Never".
                await GenerateTransaction();
                ClearCurrentContextInfo();
                return GetControllerResult(LNGControllerResult.ResultCode.FinishWithResult, null, new Dictionary<string, object> { ["Data"] = ProcessFlowConstants.actionResultCode.RESULT_OK, ["IsFromTrip"] = isFromTrip });
            }
        }

        /// <summary>
        /// Queues the audit's transaction from the sync candidates and records its sequence number.
        /// </summary>
        private async Task GenerateTransaction()
        {
            // The inventory is picked from the sync candidates by the current id. It must still be
            // set here, so this runs before ClearCurrentContextInfo. NIPP audits are approved, not finalised.
            var isNipp = ConfigurationManager.Instance.ConfiguredBackendType.IsNIPP;
            // FirstOrDefault yields null when no candidate has the current id, and that null is
            // passed to the transaction manager.
            var inventory = (isNipp ? dataAccess.GetSyncCustomerInventoryData() : dataAccess.GetCustomerInventoriesForSync()).FirstOrDefault(x => x.id == customerInventoryId);
            var transactionType = isNipp ? TransactionManager.TransactionType.CustomerBlindAuditNIPP : TransactionManager.TransactionType.CustomerBlindAudit;
            var transaction = await TransactionManager.Instance.GenerateTransaction(transactionType, inventory);
            // Stores the new transaction's id and sequence number under the "CustomerInventory"
            // table name.
            dataAccess.SetSequenceNumber("CustomerInventory", transaction.GetTransactionId(), transaction.GetSequenceNumber());
        }

        /// <summary>
        /// Builds a print preview and finishes with the rendered text, without finalizing or
        /// printing.
        /// </summary>
        private LNGControllerResult ProcessFinalizeOnPrintPreview(object data)
        {
            var newData = data as Dictionary<string, string>;
            // Contact details are kept in the controller fields so the preview layout prints them.
            // The submit handler keeps them there too, for the printed report.
            contactName = newData["ContactName"];
            contactPhone = newData["ContactPhone"];
            // Sets a flag on the shared trip info marking the preview as coming from this audit.
            TripDeliveryInfo.Instance.IsFromCustomerBlindAudit = true;
            var layout = GeneratePrintPreviewData();
            // A null layout gives an empty rendered text instead of an exception.
            var renderedText = layout != null ? layout.RenderedText : string.Empty;
            // The same text is stored in context slot 22 and returned in the result.
            SetContext(22, renderedText);
            return GetControllerResult(LNGControllerResult.ResultCode.FinishWithResult, null, new Dictionary<string, object> { ["Data"] = ProcessFlowConstants.actionResultCode.RESULT_OK, ["RenderedText"] = renderedText, ["IsFromTrip"] = TripDeliveryInfo.Instance.isFromTripSchedule });
        }


        /// <summary>
        /// Writes contact details onto the inventory row of the given customer id.
        /// </summary>
        private void UpdateCustomerContactDetails(string customerId, string contactName, string contactPhone)
        {
            // When no inventory row exists for that customer, nothing is written.
            var customerInventory = dataAccess.GetCustomerInventoryByCustomerId(customerId);

            if (customerInventory != null)
            {
                customerInventory.contact_name = contactName;
                customerInventory.contact_phone = contactPhone;
                // The same insert call is used to save an existing row, as in
                // InsertCustomerInventoryDetails.
                dataAccess.InsertCustomerInventoryDetails(customerInventory);
            }
        }
        #endregion

        #region userInterface handlers for CustomerProcessing
        /// <summary>
        /// Loads the processing screen. It reads the counted items and splits them into three
        /// comma-joined lists that the screen's duplicate checks, merges and deletes parse by
        /// position.
        /// </summary>
        private async Task<Dictionary<string, object>> Gen5ProcessingOnLoad()
        {
            var barcodesList = new List<string>();
            var serialsList = new List<string>();
            var materialsList = new List<string>();

            // Calls the ReadItems handler in Inventory mode. That mode returns Ok even when the
            // item list is null.
            var input = new Dictionary<string, object> { { "Mode", Owner.Inventory } };
            var lngCResult = await InventoryProcessingOnReadItem(input);
            if (lngCResult.Result == LNGControllerResult.ResultCode.Ok)
            {
                var items = lngCResult.Data as List<CustomerInventoryItem>;
                if (items != null)
                {
                    // Items are sorted by is_icc. Values other than 0 and 1 appear in none of the
                    // three lists but remain in InventoryItems.
                    foreach (var item in items)
                    {
                        // ICC items go to the barcode list when they have a barcode and to the
                        // serial list otherwise. Both use the form "code,material,quantity,id".
                        if (item.is_icc == 1)
                        {
                            if (item.barcode != null)
                            {
                                // For example, barcode "B1", material "M7", quantity 1 and id 42
                                // give "B1,M7,1,42". Field 0 is what the duplicate check compares.
                                barcodesList.Add($"{item.barcode},{item.material_number},{item.quantity},{item.id}");
                            }
                            else
                            {
                                serialsList.Add($"{item.vendor_serial},{item.material_number},{item.quantity},{item.id}");
                            }
                        }
                        else if (item.is_icc == 0)
                        {
                            // Non-ICC rows use "material,text,quantity,id". Field 0 is the
                            // material number, which material-mode merges and deletes compare.
                            materialsList.Add(item.material_number + "," + item.material_text + "," + item.quantity.ToString() + "," + item.id.ToString());
                        }
                    }
                }

                // The raw item list and the context go along with the three lists.
                var data = new Dictionary<string, object>{
                    {"Barcode", barcodesList },
                    {"Serial", serialsList },
                    {"Material", materialsList },
                    {"Inventory",GetCurrentContextInfo() },
                    {"InventoryItems",items },
                };
                return data;
            }

            return null;
        }

        /// <summary>
        /// Dispatches processing events. Submit and Cancel finish with the NoInventory code and a
        /// result payload, and item events are passed on with data cast to a dictionary.
        /// </summary>
        private async Task<LNGControllerResult> CustomerInventoryProcessing(int what, object data)
        {
            if ((CustomerBlindAuditUserEvents)what == CustomerBlindAuditUserEvents.Submit)
            {
                // Submit does not validate or write anything. Finalizing happens on the finalize
                // screen.
                return GetControllerResult(LNGControllerResult.ResultCode.NoInventory, null, new Dictionary<string, object> { ["Data"] = ProcessFlowConstants.actionResultCode.RESULT_OK, ["IsFromTrip"] = isFromTrip });
            }
            else if ((CustomerBlindAuditUserEvents)what == CustomerBlindAuditUserEvents.Cancel)
            {
                return GetControllerResult(LNGControllerResult.ResultCode.NoInventory, null, new Dictionary<string, object> { ["Data"] = ProcessFlowConstants.actionResultCode.RESULT_CANCEL, ["IsFromTrip"] = isFromTrip });
            }
            else if ((CustomerBlindAuditUserEvents)what == CustomerBlindAuditUserEvents.ValidateItem)
            {
                return await InventoryProcessingOnValidateItem(data as Dictionary<string, object>);
            }
            else if ((CustomerBlindAuditUserEvents)what == CustomerBlindAuditUserEvents.ValidateAndSaveItem)
            {
                return await InventoryProcessingOnSaveItem(data as Dictionary<string, object>);
            }
            else if ((CustomerBlindAuditUserEvents)what == CustomerBlindAuditUserEvents.ProcessItem)
            {
                return await InventoryProcessingOnScan(data as Dictionary<string, object>);
            }
            else if ((CustomerBlindAuditUserEvents)what == CustomerBlindAuditUserEvents.CreateItems)
            {
                return await InventoryProcessingOnCreateItem(data as Dictionary<string, object>);
            }
            else if ((CustomerBlindAuditUserEvents)what == CustomerBlindAuditUserEvents.ReadItems)
            {
                return await InventoryProcessingOnReadItem(data as Dictionary<string, object>);
            }
            else if ((CustomerBlindAuditUserEvents)what == CustomerBlindAuditUserEvents.UpdateItems)
            {
                return await InventoryProcessingOnUpdateItem(data as Dictionary<string, object>);
            }
            else if ((CustomerBlindAuditUserEvents)what == CustomerBlindAuditUserEvents.DeleteItems)
            {
                return InventoryProcessingOnDeleteItem(data as Dictionary<string, object>);
            }

            return null;
        }

        /// <summary>
        /// Checks one item before it is added, either a barcode or a material number, depending on
        /// Mode. Modes other than Barcode and Material return null.
        /// </summary>
        private async Task<LNGControllerResult> InventoryProcessingOnValidateItem(Dictionary<string, object> input)
        {
            var mode = (Owner)input["Mode"];
            switch (mode)
            {
                // A blank barcode gives ShowError with no message.
                case Owner.Barcode:
                    var barcode = input["Barcode"] as string;
                    if (!string.IsNullOrEmpty(barcode))
                    {
                        // The barcode is checked as keyed, not scanned, and temp tags are not
                        // allowed.
                        var message = await ValidateBarcode(barcode, false, false);
                        if (!string.IsNullOrEmpty(message))
                        {
                            // Returned text containing "Temp" gives the temp-not-allowed error.
                            if (message.Contains("Temp"))
                            {
                                return GetControllerResult(LNGControllerResult.ResultCode.ShowError, null, LNGResourceManager.Instance.GetString("TempBarcodesAreNotAllowed"));
                            }

                            // Any other non-empty text finishes with no data.
                            return GetControllerResult(LNGControllerResult.ResultCode.FinishWithResult, null, null);
                        }
                        else
                        {
                            // An empty text gives ShowError carrying that empty text as its
                            // message.
                            return GetControllerResult(LNGControllerResult.ResultCode.ShowError, null, message);
                        }
                    }
                    else
                    {
                        return GetControllerResult(LNGControllerResult.ResultCode.ShowError, null, null);
                    }

                // IsICC must be present; Convert.ToBoolean reads a bool, "True"/"False", or a
                // non-zero number as true.
                case Owner.Material:
                    var materialNumber = input["MaterialNumber"] as string;

                    // An ICC Ok result is turned into an Ok result owned by "Material" that
                    // carries only the description text. Its error results are returned as they
                    // are.
                    if (Convert.ToBoolean(input["IsICC"]))
                    {
                        var result = await ValidateICCMaterial(materialNumber);
                        if (result.Result == LNGControllerResult.ResultCode.Ok)
                        {
                            var matDesc = result.Data as string[];
                            // Slot 0 "UNKNOWN" stays "UNKNOWN", and a null slot 0 becomes "".
                            return GetControllerResult(LNGControllerResult.ResultCode.Ok, Owner.Material.ToString(), string.IsNullOrEmpty(matDesc[0]) ? string.Empty : matDesc[0]);
                        }
                        else
                        {
                            return result;
                        }
                    }
                    else
                    {
                        // The non-ICC result is returned as it is, with the two-slot array as
                        // Data. A quantity of zero or less throws from ValidateNICCMaterial.
                        return await ValidateNICCMaterial(materialNumber, input["Quantity"] as string);
                    }

                default:
                    break;
            }

            return null;
        }

        /// <summary>
        /// Validates an item before it is saved. Each mode first reruns ValidateUserInput for the
        /// Processing view, which routes back through ValidateProcessing to the matching fragment,
        /// so the input must also hold the keys that fragment reads.
        /// </summary>
        private async Task<LNGControllerResult> InventoryProcessingOnSaveItem(Dictionary<string, object> input)
        {
            var mode = (Owner)input["Mode"];
            switch (mode)
            {
                case Owner.Barcode:
                    // Barcode mode needs "Barcode", "ConfirmBarcode" and "BarcodesList". After the
                    // fragment passes, the barcode check branches the same way as
                    // InventoryProcessingOnValidateItem.
                    var barcodeValidationResult = ValidateUserInput((int)CustomerBlindAuditViews.Processing, input);
                    if (barcodeValidationResult.Result == LNGControllerResult.ResultCode.Ok)
                    {
                        var errMsg = await ValidateBarcode(input["Barcode"] as string, false, false);
                        if (!string.IsNullOrEmpty(errMsg))
                        {
                            if (errMsg.Contains("Temp"))
                            {
                                return GetControllerResult(LNGControllerResult.ResultCode.ShowError, null, LNGResourceManager.Instance.GetString("TempBarcodesAreNotAllowed"));
                            }

                            return GetControllerResult(LNGControllerResult.ResultCode.FinishWithResult, null, null);
                        }
                        else
                        {
                            return GetControllerResult(LNGControllerResult.ResultCode.ShowError, null, errMsg);
                        }
                    }
                    else
                    {
                        return barcodeValidationResult;
                    }

                // Serial mode validates the material as ICC or non-ICC. It asks whether to accept
                // an unknown material only when that material is not yet among the serial rows.
                case Owner.Serial:
                    var serialValidationResult = ValidateUserInput((int)CustomerBlindAuditViews.Processing, input);

                    if (serialValidationResult.Result == LNGControllerResult.ResultCode.Ok)
                    {
                        var serialNumber = input["SerialNumber"] as string;
                        var materialNumber = input["MaterialNumber"] as string;
                        var quantity = input["Quantity"] as string;
                        var isICC = Convert.ToBoolean(input["IsICC"]);
                        // Items here are serial-list rows, "serial,material,quantity,id", so the
                        // material is field 1.
                        var items = input["Items"] as List<string>;

                        LNGControllerResult res;
                        if (isICC)
                        {
                            res = await ValidateICCMaterial(materialNumber);
                        }
                        else
                        {
                            res = await ValidateNICCMaterial(materialNumber, quantity);
                        }

                        if (res.Result != LNGControllerResult.ResultCode.Ok)
                        {
                            return res;
                        }

                        // A non-Ok result has already returned above, so Data here is the two-slot
                        // description array.
                        var data = res?.Data as string[];
                        if (data?.Length > 0)
                        {
                            // Null, empty and "UNKNOWN" descriptions all count as unknown.
                            if (data[0] == null || data[0] == string.Empty || data[0] == "UNKNOWN")
                            {
                                // For example, with Items ["S1,M7,1,42"], material "m7" counts as
                                // existing and gets no prompt, while "M8" gets the
                                // AcceptUnknownMaterial prompt.
                                var isExisting = items.Any(x => x.Split(',')[1].Equals(materialNumber, StringComparison.OrdinalIgnoreCase));
                                if (!isExisting)
                                {
                                    var message = new Dictionary<string, string>
                                    {
                                        ["PopUpMessage"] = LNGResourceManager.Instance.GetString("AcceptUnknownMaterial"),
                                        ["MaterialDescription"] = data[0],
                                    };
                                    return GetControllerResult(LNGControllerResult.ResultCode.ShowMessage, null, message);
                                }
                            }

                            // A known material, or an unknown one already in the list, finishes
                            // with the description text, which may be "UNKNOWN".
                            return GetControllerResult(LNGControllerResult.ResultCode.FinishWithResult, null, data[0]);
                        }
                        else
                        {
                            return GetControllerResult(LNGControllerResult.ResultCode.FinishWithResult, null, data[0]);
                        }
                    }
                    else
                    {
                        return serialValidationResult;
                    }

                // Material mode follows the same steps as serial mode, but its Items are
                // material-list rows, so the material number is field 0.
                case Owner.Material:
                    var materialValidationResult = ValidateUserInput((int)CustomerBlindAuditViews.Processing, input);
                    if (materialValidationResult.Result == LNGControllerResult.ResultCode.Ok)
                    {
                        var isICC1 = Convert.ToBoolean(input["IsICC"]);
                        var quantity1 = input["Quantity"] as string;
                        var materialNumber = input["MaterialNumber"] as string;
                        var items = input["Items"] as List<string>;

                        LNGControllerResult res;
                        if (isICC1)
                        {
                            res = await ValidateICCMaterial(materialNumber);
                        }
                        else
                        {
                            res = await ValidateNICCMaterial(materialNumber, quantity1);
                        }
                        if (res.Result != LNGControllerResult.ResultCode.Ok)
                        {
                            return res;
                        }
                        var data = res?.Data as string[];
                        // When the array is null or empty, control falls out of this block to
                        // return the fragment's Ok result.
                        if (data?.Length > 0)
                        {
                            if (data[0] == null || data[0] == string.Empty || data[0] == "UNKNOWN")
                            {
                                // For example, with Items ["M7,Oxygen,3,51"], "m7" counts as
                                // existing.
                                var isExisting = items.Any(x => x.Split(',')[0].Equals(materialNumber, StringComparison.OrdinalIgnoreCase));
                                if (!isExisting)
                                {
                                    var message = new Dictionary<string, string>
                                    {
                                        ["PopUpMessage"] = LNGResourceManager.Instance.GetString("AcceptUnknownMaterial"),
                                        ["MaterialDescription"] = data[0],
                                    };
                                    return GetControllerResult(LNGControllerResult.ResultCode.ShowMessage, null, message);
                                }
                            }

                            return GetControllerResult(LNGControllerResult.ResultCode.FinishWithResult, null, data[0]);
                        }
                    }
                    // Returns the fragment's result: its error when validation failed, or its Ok
                    // result when the description array was empty.
                    return materialValidationResult;

                default:
                    break;
            }

            return null;
        }
        /// <summary>
        /// Classifies a scanned code as a new ICC barcode, a known material, or an unknown
        /// material. The order is: duplicate check, material validation with quantity "1", the
        /// barcode check, then GTIN or plain product lookups.
        /// </summary>
        private async Task<LNGControllerResult> InventoryProcessingOnScan(Dictionary<string, object> input)
        {
            var barcode = input["Barcode"] as string;
            var listCC = input["Items"] as List<string>;
            // Duplicates are matched on field 0, ignoring case, before any lookups.
            var isExisting = listCC.Any(x => x != null && x.Split(',')[0].Equals(barcode, StringComparison.OrdinalIgnoreCase));
            if (isExisting)
            {
                return GetControllerResult(LNGControllerResult.ResultCode.ShowError, null,
                    LNGResourceManager.Instance.GetString("BarcodeMessage"));
            }

            if (!string.IsNullOrEmpty(barcode))
            {
                var isTempBarcode = false;

                // The scanned text is first checked as a non-ICC material number. An error result,
                // such as an IndoFollowUp other than 0, ends the scan before the barcode check.
                var niccResult = await ValidateNICCMaterial(barcode, "1");
                if (niccResult.Result != LNGControllerResult.ResultCode.Ok)
                {
                    return niccResult;
                }
                var niccMaterialDescription = niccResult.Data as string[];

                // The barcode is checked as scanned, with temp tags not allowed.
                var barcodeValidationMsg = await ValidateBarcode(barcode, false, true);

                var product = await Business.DataObjects.Product.GetProductByNumber(barcode);
                // Non-empty text without "Temp" returns an ICC row for the barcode with material
                // "UNKNOWN". Text containing "Temp" only sets isTempBarcode, takes none of the
                // branches below, and ends at the final return null.
                if (!string.IsNullOrEmpty(barcodeValidationMsg))
                {
                    if (barcodeValidationMsg.Contains("Temp"))
                    {
                        isTempBarcode = true;
                    }
                    else
                    {
                        // The bool overload marks this row's IsICC as "True".
                        return GetControllerResult(LNGControllerResult.ResultCode.Ok, null, FillScannedInfo(barcode, "UNKNOWN", string.Empty, 1, true));
                    }
                }
                else
                {
                    // GTIN must be present as a boxed bool, or the cast throws.
                    if ((bool)input["GTIN"])
                    {
                        // Throws with the not-recognized text unless the GTIN maps to a non-ICC
                        // material of type 01, 02 or 03. The exception propagates, since nothing
                        // here catches it.
                        var materialNumber = GetMaterialByGTINBarcode(barcode);
                        if (!string.IsNullOrEmpty(materialNumber))
                        {
                            var descriptionResult = await ValidateNICCMaterial(materialNumber, "1");
                            if (descriptionResult.Result != LNGControllerResult.ResultCode.Ok)
                            {
                                return descriptionResult;
                            }
                            var materialDescription = descriptionResult.Data as string[];
                            var mat = await Business.DataObjects.Product.GetProductByNumber(materialNumber);
                            if (mat != null && mat.Id != 0)
                            {
                                // Types "01" and "03" need IndoFollowUp 0 and a description other
                                // than "UNKNOWN" to return a non-ICC row with the upper-cased
                                // material number.
                                if (mat.MaterialType == "01" || mat.MaterialType == "03") // Gas || Dewar
                                {
                                    if (mat.IndoFollowUp == 0 && materialDescription[0] != "UNKNOWN")
                                    {
                                        return GetControllerResult(LNGControllerResult.ResultCode.Ok, null, FillScannedInfo(null, materialNumber.ToUpper(), Convert.ToString(materialDescription[0]), 1, false));
                                    }
                                }
                            }
                            // && binds tighter than ||, so this reads as type "02", or type "05"
                            // with IndoFollowUp 0. A type "02" material with IndoFollowUp 1
                            // therefore matches. GTIN cases matching nothing end at return null.
                            if ((mat != null && mat.Id != 0) && (mat.MaterialType == "02" || mat.MaterialType == "05" && mat.IndoFollowUp == 0))
                            {
                                if (materialDescription[0] != "UNKNOWN")
                                    return GetControllerResult(LNGControllerResult.ResultCode.Ok, null, FillScannedInfo(null, materialNumber.ToUpper(), Convert.ToString(materialDescription[0]), 1, false));
                            }
                        }
                    }
                    else
                    {
                        // Without GTIN, the scanned text itself is the material number, and the
                        // same type rules apply using the description found earlier.
                        if (product != null)
                        {
                            if (product.MaterialType == "01" || product.MaterialType == "03") // Gas || Dewar
                            {
                                if (product.IndoFollowUp == 0 && niccMaterialDescription[0] != "UNKNOWN")
                                {
                                    return GetControllerResult(LNGControllerResult.ResultCode.Ok, null, FillScannedInfo(null, barcode.ToUpper(), Convert.ToString(niccMaterialDescription[0]), 1, false));
                                }
                            }
                        }
                        if (product != null)
                        {
                            if (product.MaterialType == "02" || product.MaterialType == "05" && product.IndoFollowUp == 0)
                            {
                                if (niccMaterialDescription[0] != "UNKNOWN")
                                {
                                    return GetControllerResult(LNGControllerResult.ResultCode.Ok, null, FillScannedInfo(null, barcode.ToUpper(), Convert.ToString(niccMaterialDescription[0]), 1, false));
                                }
                            }
                        }
                        if (isTempBarcode == false)
                        {
                            // An unrecognised code is checked against the items already saved for
                            // this inventory.
                            var items = dataAccess.GetInventoryItemsByCustomerInventoryId(((int)customerInventoryId), "EN");
                            if (items != null)
                            {
                                // When no saved item has this material number (ignoring case), the
                                // user is asked to accept it. The message keys here are "Message"
                                // and "MaterialNumber", not "PopUpMessage".
                                if (!(items?.Any(x => x.material_number != null && x.material_number.Equals(barcode.ToUpper(), StringComparison.OrdinalIgnoreCase)) == true))
                                {
                                    var message = new Dictionary<string, string>();

                                    message.Add("Message", LNGResourceManager.Instance.GetString("AcceptUnknownMaterial"));
                                    message.Add("MaterialNumber", barcode.ToUpper());
                                    return GetControllerResult(LNGControllerResult.ResultCode.ShowMessage, null, message);
                                }
                            }
                            // When the material is already saved, or the item list is null, the
                            // code is returned as a non-ICC row with description "UNKNOWN".
                            return GetControllerResult(LNGControllerResult.ResultCode.Ok, null, FillScannedInfo(null, barcode.ToUpper(), "UNKNOWN", 1, false));
                        }
                    }
                }
            }

            else
            {
                // An empty scan returns the scan-cancelled error.
                return GetControllerResult(LNGControllerResult.ResultCode.ShowError, null, LNGResourceManager.Instance.GetString("ScanCanceledMessage"));
            }

            return null;
        }

        /// <summary>
        /// Creates records for the processing screen. Barcode mode saves an inventory item and
        /// returns its id, and Material mode registers an unknown material.
        /// </summary>
        private async Task<LNGControllerResult> InventoryProcessingOnCreateItem(Dictionary<string, object> input)
        {
            var mode = (Owner)input["Mode"];
            switch (mode)
            {
                case Owner.Barcode:
                    // Item must be an InventoryItem. The other entries are read with `as` and
                    // become null when missing or of another type.
                    var item = input["Item"] as InventoryItem;
                    var product = await Business.DataObjects.Product.GetProductByNumber(input["MaterialNumber"] as string);
                    if (product != null)
                    {
                        item.material_id = product.Id;
                    }
                    var createMode = Owner.Barcode.ToString();
                    // The new id comes from InsertCustomerInventoryItem, and CreateInventoryItem
                    // reads it back through the "Barcode" owner text.
                    var itemId = await InsertCustomerInventoryItem(item);
                    return GetControllerResult(LNGControllerResult.ResultCode.Ok, createMode, itemId);

                // Writes an unknown material record, of type "01" with purge_flag 1, when the
                // product is missing or flagged unknown.
                case Owner.Material:
                    var materialNumber = input["MaterialNumber"] as string;
                    var material = await Business.DataObjects.Product.GetProductByNumber(materialNumber);
                    // A known product needs nothing written. Either way the result is Ok with no
                    // data.
                    if (material == null || material.IsUnknownMaterial)
                    {
                        dataAccess.InsertUnknownMaterial(new Material {
                            sales_uom = string.Empty,
                            volume_uom = string.Empty,
                            material_number = materialNumber,
                            is_unknown_material = 1,
                            material_type = "01",
                            icc_container = (int)input["IsICC"],
                            purge_flag = 1
                        });
                    }

                    return GetControllerResult(LNGControllerResult.ResultCode.Ok, null, null);

                default:
                    break;
            }

            return null;
        }

        /// <summary>
        /// Reads either the current inventory's items (owner "Barcode") or one product by number
        /// (owner "Material"). Other modes get null.
        /// </summary>
        private async Task<LNGControllerResult> InventoryProcessingOnReadItem(Dictionary<string, object> input)
        {
            var mode = (Owner)input["Mode"];
            switch (mode)
            {
                case Owner.Inventory:
                    {
                        var readMode = Owner.Barcode.ToString();
                        // "EN" is passed as the language for the item texts; the cast throws when
                        // no inventory row has been started.
                        var items = dataAccess.GetInventoryItemsByCustomerInventoryId((int)customerInventoryId, "EN");
                        return GetControllerResult(LNGControllerResult.ResultCode.Ok, readMode, items);
                    }

                case Owner.Material:
                    {
                            var readMode = Owner.Material.ToString();
                            var material = await Business.DataObjects.Product.GetProductByNumber(input["MaterialNumber"] as string);
                            return GetControllerResult(LNGControllerResult.ResultCode.Ok, readMode, material);
                    }
            }

            return null;
        }

        /// <summary>
        /// Adds an entry or merges its quantity into an existing one, returning the stored items
        /// and the updated list. SelectedItems is the caller's list and is changed in place.
        /// </summary>
        private async Task<LNGControllerResult> InventoryProcessingOnUpdateItem(Dictionary<string, object> input)
        {
            // Mode is read here as text, "Serial", "Material" or "Quantity", unlike the Owner
            // values the other handlers cast.
            var mode = input["Mode"] as string;

            switch (mode)
            {
                // Serial mode without a barcode merges by material into a row with an empty field
                // 0. With a barcode, it creates a new ICC row.
                case "Serial":
                    var barcode = input["Barcode"] as string;
                    var matNumber = input["MaterialNumber"] as string;
                    var quantity = input["Quantity"] as string;
                    var isScanned = Convert.ToInt32(input["IsScanned"]);
                    var serialsList = input["SelectedItems"] as List<string>;
                    var itemId = 0;

                    // With no barcode, the entered quantity is added to a matching serial-list
                    // row.
                    if (string.IsNullOrEmpty(barcode))
                    {
                        var index = -1;
                        foreach (var item in serialsList)
                        {
                            // The row must have an empty serial field and the same material in
                            // field 1, ignoring case.
                            if (string.IsNullOrEmpty(item.Split(',')[0]) && item.Split(',')[1].Equals(matNumber, StringComparison.OrdinalIgnoreCase))
                            {
                                index = serialsList.IndexOf(item);

                                // For example, entered "2" and row ",M7,3,42" give "5" and item id
                                // 42. With several matches, all their quantities are summed, and
                                // the last match's index and id are used.
                                var newQuantity = Convert.ToSingle(quantity) + Convert.ToSingle(item.Split(',')[2]);
                                quantity = newQuantity.ToString();
                                itemId = Convert.ToInt32(serialsList[index].Split(',')[3]);
                            }
                        }
                        // The matched row is dropped and rewritten below with the new total. The
                        // stored item's quantity is updated by its id.
                        if (index != -1)
                        {
                            serialsList.RemoveAt(index);
                            dataAccess.UpdateInventoryItemQuantity(itemId, Convert.ToSingle(quantity));
                        }
                        else
                        {
                            itemId = await CreateInventoryItem(null, null, matNumber, Convert.ToSingle(quantity), isScanned, 1);
                        }
                    }
                    else
                    {
                        // With a barcode, a new ICC item is created with quantity 1, and the
                        // barcode text is passed as the serial argument of CreateInventoryItem.
                        itemId = await CreateInventoryItem(null, barcode, matNumber, Convert.ToSingle("1"), isScanned, 1);
                    }

                    // The entry uses the serial-list layout, "code,material,quantity,id".
                    serialsList.Add($"{barcode},{matNumber},{quantity},{itemId}");
                    return GetControllerResult(LNGControllerResult.ResultCode.Ok, Owner.Serial.ToString(), new Dictionary<string, object> { ["InventoryItems"] = dataAccess.GetInventoryItemsByCustomerInventoryId((int)customerInventoryId, "EN"), ["SelectedItems"] = serialsList });

                // Material mode merges by material number into the material list.
                case "Material":
                    // In this case the locals hold other inputs: quantity holds the material
                    // number, matNumber the description, and barcode the quantity.
                    quantity = input["MaterialNumber"] as string;
                    matNumber = input["MaterialDescription"] as string;
                    barcode = input["Quantity"] as string;
                    isScanned = Convert.ToInt32(input["IsScanned"]);
                    serialsList = input["SelectedItems"] as List<string>;
                    var materialIndex = -1;
                    itemId = 0;

                    foreach (var item in serialsList)
                    {
                        // Rows match on field 0, the material number, ignoring case. For example,
                        // entered quantity "4" and row "M7,Oxygen,3,51" give "7" and item id 51.
                        if (item.Split(',')[0].Equals(quantity, StringComparison.OrdinalIgnoreCase))
                        {
                            materialIndex = serialsList.IndexOf(item);

                            var newQuantity = Convert.ToSingle(barcode) + Convert.ToSingle(item.Split(',')[2]);
                            barcode = newQuantity.ToString();
                            itemId = Convert.ToInt32(item.Split(',')[3]);
                        }
                    }
                    if (materialIndex != -1)
                    {
                        serialsList.RemoveAt(materialIndex);
                        dataAccess.UpdateInventoryItemQuantity(itemId, Convert.ToSingle(barcode));
                    }
                    else
                    {
                        // A new non-ICC item is created with quantity 1 when IsScanned is 1, and
                        // with the entered quantity otherwise.
                        itemId = await CreateInventoryItem(null, null, quantity, isScanned == 1 ? Convert.ToSingle(1) : Convert.ToSingle(barcode), isScanned, 0);
                    }

                    // The entry follows the material-list layout,
                    // "material,description,quantity,id".
                    serialsList.Add($"{quantity},{matNumber},{barcode},{itemId}");
                    return GetControllerResult(LNGControllerResult.ResultCode.Ok, Owner.Material.ToString(), new Dictionary<string, object> { ["InventoryItems"] = dataAccess.GetInventoryItemsByCustomerInventoryId((int)customerInventoryId, "EN"), ["SelectedItems"] = serialsList });

                // Quantity mode writes one quantity directly and returns the refreshed items under
                // the "Barcode" owner.
                case "Quantity":
                    // InventoryItemId must be a boxed int and Quantity a boxed float, because
                    // unboxing casts need the exact type.
                    dataAccess.UpdateInventoryItemQuantity((int)input["InventoryItemId"], (float)input["Quantity"]);
                    return GetControllerResult(LNGControllerResult.ResultCode.Ok, Owner.Barcode.ToString(), dataAccess.GetInventoryItemsByCustomerInventoryId((int)customerInventoryId, "EN"));

            }

            return null;
        }
        /// <summary>
        /// Builds an inventory item for the current inventory and saves it through the Barcode
        /// create path. It returns the new id, or 0 when the result is not Ok or not owned by
        /// "Barcode". Every call in this class passes null as the barcode.
        /// </summary>
        private async Task<int> CreateInventoryItem(string barcode, string serial, string materialNumber, float quantity, int isScanned, int isICC)
        {
            // A missing inventory id becomes 0. A material number of exactly "UNKNOWN" marks the
            // item as an unknown material.
            var item = new InventoryItem
            {
                customer_inventory_id = customerInventoryId != null ? Convert.ToInt32(customerInventoryId) : 0,

                is_icc = isICC,
                is_temp_tag = 0,
                is_scanned = isScanned,
                is_unknown_material = materialNumber == "UNKNOWN" ? 1 : 0,
                barcode = barcode,
                vendor_serial = serial,
                quantity = Convert.ToSingle(quantity),
                time_stamp = DateTime.Now.ToString(),
            };

            // The material number travels separately, so the create path can set material_id from
            // the product.
            var input = new Dictionary<string, object> {
                { "Mode", Owner.Barcode},
                { "Item", item},
                { "MaterialNumber", materialNumber}
            };
            var result = await InventoryProcessingOnCreateItem(input);
            if (result.Result == LNGControllerResult.ResultCode.Ok)
            {
                // The create path sets Owner to the same Owner.Barcode text, so Ok results from it
                // pass this test.
                if (result.Owner == Owner.Barcode.ToString())
                {
                    return Convert.ToInt32(result.Data);
                }
            }
            return 0;
        }

        /// <summary>
        /// Deletes selected entries from storage and from the caller's list, which is changed in
        /// place and also returned. Matching iterates over a copy, so removing entries does not
        /// disturb the loop.
        /// </summary>
        private LNGControllerResult InventoryProcessingOnDeleteItem(Dictionary<string, object> input)
        {
            // Items must hold a list in every mode, including Inventory, because copying a null
            // list throws ArgumentNullException.
            var items = new List<string>(input["Items"] as List<string>);
            var ids = new List<int>();
            var items2 = input["Items"] as List<string>;
            var selectedItems = input["SelectedItems"] as List<string>;
            var mode = (Owner)input["Mode"];
            switch (mode)
            {
                // Inventory mode deletes all items of the current inventory and returns Ok with no
                // data.
                case Owner.Inventory:
                    dataAccess.DeleteCustomerInventoryItems((int)customerInventoryId);
                    break;

                // Barcode mode removes every entry that contains the selected text anywhere, then
                // deletes those barcodes from storage.
                case Owner.Barcode:
                    var barcodes = new List<string>();
                    foreach (var selectedBarcode in selectedItems)
                    {
                        foreach (var item in items)
                        {
                            // A selected code matching several entries is added to the barcode
                            // list once per entry.
                            if (item.Contains(selectedBarcode))
                            {
                                items2.Remove(item);
                                barcodes.Add(selectedBarcode);
                            }
                        }
                    }
                    dataAccess.DeleteInventoryItemBarcodes(barcodes, (int)customerInventoryId);
                    return GetControllerResult(LNGControllerResult.ResultCode.Ok, Owner.Barcode.ToString(), items2);

                // Serial mode needs the serial field and the material field to both match,
                // ignoring case. The item ids are collected from field 3.
                case Owner.Serial:
                    foreach (var selectedSerial in selectedItems)
                    {
                        foreach (var item in items)
                        {
                            // For example, selected "S1,M7" removes "S1,M7,1,42" and deletes id
                            // 42.
                            if (item.Split(',')[0].Equals(selectedSerial.Split(',')[0], StringComparison.OrdinalIgnoreCase) &&
                                item.Split(',')[1].Equals(selectedSerial.Split(',')[1], StringComparison.OrdinalIgnoreCase))
                            {
                                items2.Remove(item);
                                ids.Add(Convert.ToInt32(item.Split(',')[3]));
                            }
                        }
                    }
                    dataAccess.DeleteInventoryItemSerials(ids, (int)customerInventoryId);
                    return GetControllerResult(LNGControllerResult.ResultCode.Ok, Owner.Serial.ToString(), items2);

                // Material mode chooses between ICC rows and non-ICC rows by the "Type" entry.
                case Owner.Material:
                    var matType = 0;
                    // Only the exact text "IsICC" selects ICC handling. Selected items are then
                    // bare material numbers matched against field 1 of rows whose field 0 is
                    // empty.
                    if (string.Equals(input["Type"] as string, "IsICC"))
                    {
                        matType = 1;
                        foreach (var selectedSerial in selectedItems)
                        {
                            foreach (var item in items)
                            {
                                // For example, selected "M7" removes ",M7,5,42" but not
                                // "S1,M7,1,43".
                                if (string.IsNullOrEmpty(item.Split(',')[0]) && item.Split(',')[1].Equals(selectedSerial, StringComparison.OrdinalIgnoreCase))
                                {
                                    items2.Remove(item);
                                    ids.Add(Convert.ToInt32(item.Split(',')[3]));
                                }
                            }
                        }
                        dataAccess.DeleteInventoryItemMaterials(ids, (int)customerInventoryId, 1);
                    }
                    else
                    {
                        // Non-ICC rows match on field 0 against the first field of each selected
                        // entry.
                        matType = 2;
                        foreach (var selectedMaterial in selectedItems)
                        {
                            foreach (var item in items)
                            {
                                // For example, selected "M7,Oxygen" removes "M7,Oxygen,3,51" and
                                // deletes id 51.
                                if (item.Split(',')[0].Equals(selectedMaterial.Split(',')[0], StringComparison.OrdinalIgnoreCase))
                                {
                                    items2.Remove(item);
                                    ids.Add(Convert.ToInt32(item.Split(',')[3]));
                                }
                            }
                        }
                        dataAccess.DeleteInventoryItemMaterials(ids, (int)customerInventoryId, 0);
                    }
                    // IsICC is reported as 1 or 2, while the storage call received 1 or 0.
                    return GetControllerResult(LNGControllerResult.ResultCode.Ok, Owner.Material.ToString(), new Dictionary<string, object> { ["Items"] = items2, ["IsICC"] = matType });
            }

            return GetControllerResult(LNGControllerResult.ResultCode.Ok, null, null);
        }
        #endregion

        #region userInterface handlers for CustomerProcessingNIPP
        /// <summary>
        /// Dispatches the NIPP processing screen's events. Load builds the screen data, item events
        /// go to the Nipp handlers, Submit compares quantities, and AnswerYes works through the
        /// validation and approval prompts. UpdateItems returns nothing itself, so the caller gets
        /// null.
        /// </summary>
        private async Task<LNGControllerResult> CustomerInventoryProcessingNIPP(int what, object data)
        {
            if ((CustomerBlindAuditUserEvents)what == CustomerBlindAuditUserEvents.Load)
            {
                var lstICC = new List<string>();
                var lstNICC = new List<string>();
                var lstData = new List<InventoryItem>();

                // The cast throws when no inventory has been started. An id of 0 leaves the list
                // empty.
                if ((int)customerInventoryId != 0)
                    lstData = dataAccess.GetCustomerInventoryItemData((int)customerInventoryId);

                if (lstData != null && lstData.Count > 0)
                {
                    foreach (var objItem in lstData)
                    {
                        Business.DataObjects.Product objProduct;

                        // On Impress, the material id is looked up as a product number. Other
                        // backends look it up by id.
                        if (ConfigurationManager.Instance.ConfiguredBackendType.IsImpress)
                        {
                            objProduct = await Business.DataObjects.Product.GetProductByNumber(Convert.ToString(objItem.material_id));
                        }
                        else
                        {
                            objProduct = await Business.DataObjects.Product.GetProductById(objItem.material_id);
                        }

                        // The product code is written back onto each loaded item so the screen can
                        // show material numbers and descriptions; a product that cannot be resolved
                        // (an unknown cylinder's id 0) is shown as "UNKNOWN", as the plant
                        // inventory's load does. Items with a barcode go to the ICC list and the
                        // rest go to the NICC list by material id.
                        objItem.material_number = objProduct != null ? objProduct.Code : "UNKNOWN";
                        // The description uses the configured language. An unresolved product gets
                        // an empty description.
                        objItem.material_text = objProduct != null ? objProduct.GetDescription(ConfigurationManager.Instance.LanguageID) : string.Empty;

                        // The NICC list holds material ids as text, which the NIPP Material delete
                        // matches exactly.
                        if (!string.IsNullOrWhiteSpace(objItem.barcode))
                            lstICC.Add(objItem.barcode);
                        else
                            lstNICC.Add(Convert.ToString(objItem.material_id));
                    }
                }
                // The tuple holds the items, the barcode list, the material id list and the
                // customer number, in that order.
                var inventoryData = new Tuple<List<InventoryItem>, List<string>, List<string>, string>(lstData, lstICC, lstNICC, customerNumber);
                return GetControllerResult(LNGControllerResult.ResultCode.Ok, null, inventoryData);
            }
            else if ((CustomerBlindAuditUserEvents)what == CustomerBlindAuditUserEvents.CreateItems)
            {
                return await NippInventoryProcessingOnCreateItem(data as Dictionary<string, object>);
            }
            else if ((CustomerBlindAuditUserEvents)what == CustomerBlindAuditUserEvents.ReadItems)
            {
                return await NippInventoryProcessingOnReadItem(data as Dictionary<string, object>);
            }
            else if ((CustomerBlindAuditUserEvents)what == CustomerBlindAuditUserEvents.UpdateItems)
            {
                // The update is written, and the event falls through to the final return null.
                NippInventoryProcessingOnUpdateItem(data as Dictionary<string, object>);
            }
            else if ((CustomerBlindAuditUserEvents)what == CustomerBlindAuditUserEvents.DeleteItems)
            {
                return await NippInventoryProcessingOnDeleteItem(data as Dictionary<string, object>);
            }
            else if ((CustomerBlindAuditUserEvents)what == CustomerBlindAuditUserEvents.ProcessItem)
            {
                return await NippInventoryProcessingOnScan(data as Dictionary<string, object>);
            }
            else if ((CustomerBlindAuditUserEvents)what == CustomerBlindAuditUserEvents.Submit)
            {
                return await NippInventoryProcessingOnSubmit(data as Dictionary<string, object>);
            }
            else if ((CustomerBlindAuditUserEvents)what == CustomerBlindAuditUserEvents.Cancel)
            {
                // Cancel leaves both the stored items and the context in place, and reports the
                // AskForQuantity setting.
                var askQty = ConfigurationManager.Instance.checkByKeyInSection("Inventory", "AskForQuantity", "Yes");
                return GetControllerResult(LNGControllerResult.ResultCode.FinishWithResult, null, new Dictionary<string, object> { ["Data"] = ProcessFlowConstants.actionResultCode.RESULT_CANCEL, ["AskQuantity"] = askQty });
            }
            else if ((CustomerBlindAuditUserEvents)what == CustomerBlindAuditUserEvents.AnswerYes)
            {
                // The Mode text names the prompt being answered: "Validation" for the quantity
                // mismatch raised in NippInventoryProcessingOnSubmit, "Approval" for the approval
                // prompt.
                var inputMode = (data as Dictionary<string, object>)["Mode"] as string;
                switch (inputMode)
                {
                    case "Validation":
                        // After the quantity mismatch is accepted, approval is asked when
                        // configured. Otherwise the audit is marked approved and its transaction
                        // queued below.
                        var allowQtyAfterRec = ConfigurationManager.Instance.checkByKeyInSection("Inventory", "AllowChgAfterReceipt", "Question");
                        // With Inventory/AllowChgAfterReceipt set to "Question", the approval
                        // prompt is shown before anything is written.
                        if (allowQtyAfterRec)
                        {
                            return GetControllerResult(LNGControllerResult.ResultCode.ShowMessage, "Approval", LNGResourceManager.Instance.GetString("ApproveMessage"));
                        }
                        break;
                    // Approval marks the row "Approved", queues the transaction while the id is
                    // still set, then clears the context.
                    case "Approval":
                        dataAccess.FinalizeCustomerBlindAudit((int)customerInventoryId, "Approved");
                        await GenerateTransaction();
                        ClearCurrentContextInfo();
                        return GetControllerResult(LNGControllerResult.ResultCode.FinishWithResult, null, new Dictionary<string, object> { ["Data"] = ProcessFlowConstants.actionResultCode.RESULT_OK });
                    default:
                        return null;
                }

                // A validated mismatch with no approval step is approved the same way.
                dataAccess.FinalizeCustomerBlindAudit((int)customerInventoryId, "Approved");
                await GenerateTransaction();
                ClearCurrentContextInfo();
                return GetControllerResult(LNGControllerResult.ResultCode.FinishWithResult, null, new Dictionary<string, object> { ["Data"] = ProcessFlowConstants.actionResultCode.RESULT_OK });
            }

            return null;
        }

        /// <summary>
        /// Compares the expected quantity with the quantity entered on the quantity screen, then
        /// approves or asks.
        /// </summary>
        private async Task<LNGControllerResult> NippInventoryProcessingOnSubmit(Dictionary<string, object> input)
        {
            var askQty = ConfigurationManager.Instance.checkByKeyInSection("Inventory", "AskForQuantity");
            var allowQtyAfterRec = ConfigurationManager.Instance.checkByKeyInSection("Inventory", "AllowChgAfterReceipt", "Question");
            // Quantity must be present and convertible with Convert.ToSingle.
            var expectedQty = Convert.ToSingle(input["Quantity"]);
            var scannedQty = 0f;
            // Convert.ToInt32 on the stored text turns "4" into 4 but throws FormatException for
            // "4.5".
            if (!string.IsNullOrWhiteSpace(quantity))
            {
                scannedQty = Convert.ToInt32(quantity);
            }
            // A mismatch only stops the submit when AskForQuantity is "Yes", ignoring case.
            if (string.Equals(askQty, "Yes", StringComparison.OrdinalIgnoreCase) && scannedQty != expectedQty)
            {
                // "#1" becomes the expected and "#2" the entered quantity. A template "#1 vs #2"
                // with 5 and 4 reads "5 vs 4".
                var message = (LNGResourceManager.Instance.GetString("QuantityMessage")).Replace("#1", expectedQty.ToString()).Replace("#2", scannedQty.ToString());
                return GetControllerResult(LNGControllerResult.ResultCode.ShowMessage, "Validation", new Dictionary<string, object> { ["Quantity"] = expectedQty, ["Message"] = message });
            }
            // With AllowChgAfterReceipt "Question", approval is asked. Otherwise the audit is
            // approved and queued at once.
            if (allowQtyAfterRec)
            {
                return GetControllerResult(LNGControllerResult.ResultCode.ShowMessage, "Approval", LNGResourceManager.Instance.GetString("ApproveMessage"));
            }

            dataAccess.FinalizeCustomerBlindAudit((int)customerInventoryId, "Approved");
            await GenerateTransaction();
            ClearCurrentContextInfo();
            return GetControllerResult(LNGControllerResult.ResultCode.FinishWithResult, null, new Dictionary<string, object> { ["Data"] = ProcessFlowConstants.actionResultCode.RESULT_OK });
        }

        /// <summary>
        /// Classifies a NIPP scan as a cylinder barcode, a known material or an unknown material.
        /// The barcode check's returned text is split on "#$#": part 1 is the material number and
        /// part 2 is the barcode to count.
        /// </summary>
        private async Task<LNGControllerResult> NippInventoryProcessingOnScan(Dictionary<string, object> input)
        {
            var nippController = new DirectDeliveryProcessNIPP();
            var barcode = input["Barcode"] as string;
            // A product number the register knows is no cylinder barcode: it is counted as that
            // material below instead of being refused by the barcode check.
            var message = await Business.DataObjects.Product.GetProductByNumber(barcode) == null ? await ValidateBarcode(barcode, false, true) : string.Empty;
            // An empty text, including every known product number, takes the material branch at
            // the end.
            if (!string.IsNullOrEmpty(message))
            {
                // The split always produces at least one part, so only the part count decides the
                // path below.
                var items = message.Split(new string[] { "#$#" }, StringSplitOptions.None);

                var selectedItems = input["SelectedItems"] as List<string>;
                // With more than two parts, the duplicate check uses part 2. Otherwise it uses the
                // raw scanned text.
                if (items.Length > 2)
                {
                    if (selectedItems != null && selectedItems.Count > 0 && selectedItems.Contains(items[2]))
                    {
                        return GetControllerResult(LNGControllerResult.ResultCode.ShowError, UIViewHolder.DuplicateBarcode.ToString(),
                        LNGResourceManager.Instance.GetString("BarcodeMessage"));
                    }
                }
                else if (selectedItems != null && selectedItems.Count > 0 && selectedItems.Contains(barcode))
                {
                    return GetControllerResult(LNGControllerResult.ResultCode.ShowError, UIViewHolder.DuplicateBarcode.ToString(),
                    LNGResourceManager.Instance.GetString("BarcodeMessage"));
                }


                // Part 1 is validated as a material with flag 1. An invalid result shows its text
                // in an OK pop-up.
                if (items != null && items.Count() > 2)
                {
                    // Item1 is the validation code, Item2 the message or description, and Item3
                    // the material number.
                    var niccMatDesc = await nippController.ValidateNIPPMaterial(items[1], 1);
                    if (niccMatDesc.Item1 != CommonBase.MaterialValidationResultCodes.Valid)
                    {
                        return GetControllerResult(LNGControllerResult.ResultCode.ShowMessage, "OK", niccMatDesc.Item2);
                    }
                    var materialId = 0;
                    // An empty description returns an unknown ICC row for part 2 with material id
                    // 0.
                    if (string.IsNullOrEmpty(niccMatDesc.Item2))
                    {
                        return GetControllerResult(LNGControllerResult.ResultCode.Ok, null, FillScannedInfo(items[2], "UNKNOWN", string.Empty, 1, 1, 0, CommonBase.MaterialType.ICC));
                    }
                    else
                    {
                        // The material id is looked up only for a real material number. For
                        // "UNKNOWN", or a number with no product, it stays 0.
                        if (!string.IsNullOrWhiteSpace(niccMatDesc.Item3) && niccMatDesc.Item3 != "UNKNOWN")
                        {
                            var mat = await Business.DataObjects.Product.GetProductByNumber(niccMatDesc.Item3);
                            if (mat != null)
                            {
                                materialId = mat.Id;
                            }
                        }
                        return GetControllerResult(LNGControllerResult.ResultCode.Ok, null, FillScannedInfo(items[2], niccMatDesc.Item3, niccMatDesc.Item2, 1, 1, materialId, CommonBase.MaterialType.ICC));
                    }
                }
                else
                {
                    // Two parts or fewer return the raw scan as an unknown ICC row.
                    return GetControllerResult(LNGControllerResult.ResultCode.Ok, null, FillScannedInfo(barcode, "UNKNOWN", string.Empty, 1, 1, 0, CommonBase.MaterialType.ICC));
                }
            }
            else
            {
                // Material scans need Inventory/AskForNonSerials set to "Yes". Without it, the
                // code is refused as not recognised.
                var askNonSerial = ConfigurationManager.Instance.checkByKeyInSection("Inventory", "AskForNonSerials", "Yes");
                if (askNonSerial)
                {
                    var material = await Business.DataObjects.Product.GetProductByNumber(barcode);
                    // A known product with an id above 0 is validated with flag 0 and returned as
                    // a non-ICC row carrying its id.
                    if (material != null && material.Id > 0)
                    {
                        var niccMatDesc = await nippController.ValidateNIPPMaterial(barcode, 0);
                        if (niccMatDesc.Item1 != CommonBase.MaterialValidationResultCodes.Valid)
                        {
                            return GetControllerResult(LNGControllerResult.ResultCode.ShowMessage, "OK", niccMatDesc.Item2);
                        }
                        return GetControllerResult(LNGControllerResult.ResultCode.Ok, null, FillScannedInfo(null, niccMatDesc.Item3, niccMatDesc.Item2, 1, 0, material.Id, CommonBase.MaterialType.NICC));
                    }
                    else
                    {
                        var showMaterialPopUp = true;

                        var niccMatDesc = await nippController.ValidateNIPPMaterial(barcode, 0);
                        if (niccMatDesc.Item1 != CommonBase.MaterialValidationResultCodes.Valid)
                        {
                            return GetControllerResult(LNGControllerResult.ResultCode.ShowMessage, "OK", niccMatDesc.Item2);
                        }

                        if (showMaterialPopUp)
                        {
                            return GetControllerResult(LNGControllerResult.ResultCode.ShowMessage, "YesNo", LNGResourceManager.Instance.GetString("AcceptUnknownMaterial"));
                        }

                        if (barcode.Equals("UNKNOWN", StringComparison.OrdinalIgnoreCase) || niccMatDesc.Item2.Equals("UNKNOWN", StringComparison.OrdinalIgnoreCase))
                        {
                            nippController.CreateUnknownProduct(barcode);
                        }
                        return GetControllerResult(LNGControllerResult.ResultCode.Ok, null, FillScannedInfo(null, barcode.ToUpper(), niccMatDesc.Item2, 1, 0, 0, CommonBase.MaterialType.NICC));
                    }
                }
                else
                {
                    // The error points to the barcode entry view.
                    return GetControllerResult(LNGControllerResult.ResultCode.ShowError, UIViewHolder.EnterBarcode.ToString(),
                                           LNGResourceManager.Instance.GetString("BarcodeMaterialNotRecognized"));
                }
            }
        }

        /// <summary>
        /// Prepares records for the NIPP screen. Material mode creates an unknown product and
        /// returns its id. Inventory mode links an item to the inventory row and returns it without
        /// saving it.
        /// </summary>
        private async Task<LNGControllerResult> NippInventoryProcessingOnCreateItem(Dictionary<string, object> input)
        {
            var mode = (Owner)input["Mode"];
            switch (mode)
            {
                // After CreateUnknownProduct, the product is read back by number, and its Id
                // becomes the result data.
                case Owner.Material:
                    var materialNumber = input["MaterialNumber"] as string;
                    var nippController = new DirectDeliveryProcessNIPP();
                    // The product is created whatever the number. Only the read-back below
                    // supplies the id.
                    nippController.CreateUnknownProduct(materialNumber);
                    var product = await Business.DataObjects.Product.GetProductByNumber(materialNumber);
                    var itemId = product.Id;
                    return GetControllerResult(LNGControllerResult.ResultCode.Ok, Owner.Inventory.ToString(), itemId);

                // The customer is found by the stored customer number, and id 0 is used when none
                // exists.
                case Owner.Inventory:
                    // Only an id of exactly 0 creates a row here. A null id does not equal 0, so
                    // it skips the insert and reaches the cast below.
                    var customer = dataAccess.GetCustomerInfo(customerNumber);
                    var customerId = 0;
                    if (customer != null)
                    {
                        customerId = customer.id;
                    }
                    // The row is keyed on the customer id as text, with the stored quantity or 0.
                    if (customerInventoryId == 0)
                    {
                        customerInventoryId = InsertCustomerInventoryDetails(new CustomerInventory { customer_id = customerId.ToString(), record_state = CustomerInventoryStatus.Pending.ToString(), quantity = string.IsNullOrWhiteSpace(quantity) ? 0 : Convert.ToSingle(quantity) });
                    }
                    InventoryItem item = (InventoryItem)input["Item"];
                    item.customer_inventory_id = (int)customerInventoryId;
                    // Key 0 asks for a new id, the value GetPrimaryKeyValue returns plus one. Any
                    // other Key is kept, so an existing item keeps its id.
                    item.id = (int)input["Key"] == 0 ? (dataAccess.GetPrimaryKeyValue("InventoryItem") + 1) : (int)input["Key"];

                    return GetControllerResult(LNGControllerResult.ResultCode.Ok, Owner.Inventory.ToString(), item);
            }

            return null;
        }
        
        /// <summary>
        /// The NIPP reads mirror InventoryProcessingOnReadItem, but Inventory mode uses
        /// GetCustomerInventoryItemData.
        /// </summary>
        private async Task<LNGControllerResult> NippInventoryProcessingOnReadItem(Dictionary<string, object> input)
        {
            var mode = (Owner)input["Mode"];
            switch (mode)
            {
                case Owner.Material:
                    {
                        var readMode = Owner.Material.ToString();
                        var material = await Business.DataObjects.Product.GetProductByNumber(input["MaterialNumber"] as string);
                        return GetControllerResult(LNGControllerResult.ResultCode.Ok, readMode, material);
                    }
                case Owner.Inventory:
                    {
                        var readMode = Owner.Barcode.ToString();
                        // Still labelled with the "Barcode" owner, like the Gen5 read.
                        var items = dataAccess.GetCustomerInventoryItemData((int)customerInventoryId);
                        return GetControllerResult(LNGControllerResult.ResultCode.Ok, readMode, items);
                    }
            }
            return null;
        }
        
        /// <summary>
        /// Saves an item prepared by NippInventoryProcessingOnCreateItem.
        /// </summary>
        private void NippInventoryProcessingOnUpdateItem(Dictionary<string, object> input)
        {
            var mode = input["Mode"].ToString();
            // The comparison is on text, so Mode can be Owner.Inventory or the string "Inventory".
            // Other modes do nothing.
            if (mode == Owner.Inventory.ToString())
            {
                // Updates item quantity and scanned  
                dataAccess.UpsertInventoryItem((InventoryItem)input["Item"]);
            }
        }
        
        /// <summary>
        /// Removes selected entries from the caller's display list and item list, both changed in
        /// place, then deletes the matching stored rows. Modes other than Barcode and Material
        /// return null.
        /// </summary>
        private async Task<LNGControllerResult> NippInventoryProcessingOnDeleteItem(Dictionary<string, object> input)
        {
            var mode = (Owner)input["Mode"];
            switch (mode)
            {
                // Barcode mode matches display entries that contain the selected barcode. It then
                // deletes one stored ICC row for each match.
                case Owner.Barcode:
                    {
                        var items = input["Items"] as List<string>;
                        var inventoryItems = input["InventoryItems"] as List<InventoryItem>;
                        var selectedItems = input["SelectedItems"] as List<string>;
                        var barcodes = new List<string>();
                        var allItems = new List<string>(items);

                        // The loop runs over a snapshot, so entries can be removed from items
                        // while it iterates.
                        foreach (var barcode in selectedItems)
                        {
                            foreach (var entry in allItems)
                            {
                                if (entry.Contains(barcode))
                                {
                                    items.Remove(entry);
                                    barcodes.Add(barcode);
                                    // The first in-memory item with that barcode is dropped.
                                    // Remove(null) changes nothing when none is found.
                                    inventoryItems.Remove(inventoryItems.Where(s => s.barcode == barcode).FirstOrDefault());
                                }
                            }
                        }

                        // Storage is read again, so deletion goes by the stored rows and not by
                        // the caller's item objects.
                        var invResult = await NippInventoryProcessingOnReadItem(new Dictionary<string, object> { ["Mode"] = Owner.Inventory });
                        if (invResult.Result == LNGControllerResult.ResultCode.Ok)
                        {
                            var storedItems = invResult.Data as List<InventoryItem>;
                            if (storedItems != null && storedItems.Count > 0)
                            {
                                foreach (var barcode in barcodes)
                                {
                                    // Only ICC rows with that exact barcode are deleted. A barcode
                                    // collected twice only deletes again if a second stored row
                                    // exists.
                                    var storedItem = storedItems.Where(item => item.barcode == barcode && item.is_icc == 1).FirstOrDefault();
                                    if (storedItem != null)
                                    {
                                        dataAccess.DeleteInventoryItem(storedItem);
                                    }
                                }
                            }
                        }

                        return GetControllerResult(LNGControllerResult.ResultCode.Ok, Owner.Barcode.ToString(), new Dictionary<string, object> { ["Items"] = items, ["InventoryItems"] = inventoryItems });
                    }

                // Material mode turns each selected material number into its product id, then
                // matches the display entries, which hold material ids as text.
                case Owner.Material:
                    {
                        var items = input["Items"] as List<string>;
                        var inventoryItems = input["InventoryItems"] as List<InventoryItem>;
                        var selectedItems = input["SelectedItems"] as List<string>;
                        var materialIds = new List<string>();
                        var allItems = new List<string>(items);

                        foreach (var material in selectedItems)
                        {
                            var materialId = 0;
                            // Each selected number costs one product lookup, through the NIPP
                            // Material read.
                            var result = await NippInventoryProcessingOnReadItem(new Dictionary<string, object> {
                                { "Mode", Owner.Material },
                                { "MaterialNumber", material }
                            });
                            if (result.Result == LNGControllerResult.ResultCode.Ok)
                            {
                                materialId = ((Business.DataObjects.Product)result.Data).Id;
                            }

                            foreach (var entry in allItems)
                            {
                                // The entry is matched on the material id as text, whole, so 12
                                // does not match 112.
                                if (entry == materialId.ToString())
                                {
                                    // The id text is collected once per matching entry.
                                    items.Remove(entry);
                                    materialIds.Add(materialId.ToString());
                                    // Only non-ICC items with that material id are removed from
                                    // the in-memory list.
                                    inventoryItems.Remove(inventoryItems.Where(s => s.material_id == materialId && s.is_icc == 0).FirstOrDefault());
                                }
                            }
                        }

                        // The stored rows are re-read, and the first non-ICC row per collected id
                        // is deleted.
                        var invResult = await NippInventoryProcessingOnReadItem(new Dictionary<string, object> { ["Mode"] = Owner.Inventory });
                        if (invResult.Result == LNGControllerResult.ResultCode.Ok)
                        {
                            var storedItems = invResult.Data as List<InventoryItem>;
                            if (storedItems != null && storedItems.Count > 0)
                            {
                                foreach (var materialIdText in materialIds)
                                {
                                    var storedItem = storedItems.Where(item => item.material_id == Convert.ToInt32(materialIdText.Trim()) && item.is_icc == 0).FirstOrDefault();
                                    if (storedItem != null)
                                    {
                                        dataAccess.DeleteInventoryItem(storedItem);
                                    }
                                }
                            }
                        }

                        return GetControllerResult(LNGControllerResult.ResultCode.Ok, Owner.Material.ToString(), new Dictionary<string, object> { ["Items"] = items, ["InventoryItems"] = inventoryItems });
                    }
            }

            return null;
        }

        #endregion

        #region processItem
        /// <summary>
        /// Packs a scanned entry for the Gen5 screen. IsICC is sent as "True" or "False", and the
        /// quantity as text, e.g. 1 as "1".
        /// </summary>
        private Dictionary<string, string> FillScannedInfo(string barcode, string matNumber, string matDesc, int matQty, bool isICC)
        {
            var matInfo = new Dictionary<string, string>
                    {
                        ["Barcode"] = barcode,
                        ["MaterialNumber"] = matNumber,
                        ["MaterialDescription"] = matDesc,
                        ["Quantity"] = matQty.ToString(),
                        ["IsICC"] = isICC.ToString(),
                    };
            return matInfo;
        }

        /// <summary>
        /// Packs a scanned entry for the NIPP screen. IsICC is sent as "1" or "0", and MaterialType
        /// as the enum member's name.
        /// </summary>
        private Dictionary<string, string> FillScannedInfo(string barcode, string matNumber, string matDesc, int matQty, int isICC, int materialId, Common.CommonBase.MaterialType materialType)
        {
            var matInfo = new Dictionary<string, string>
                    {
                        ["Barcode"] = barcode,
                        ["MaterialNumber"] = matNumber,
                        ["MaterialDescription"] = matDesc,
                        ["Quantity"] = matQty.ToString(),
                        ["IsICC"] = isICC.ToString(),
                        ["MaterialId"] = materialId.ToString(),
                        ["MaterialType"] = materialType.ToString(),
                    };
            return matInfo;
        }

        /// <summary>
        /// Maps a GTIN barcode to a material number. Only a non-ICC material of type 01, 02 or 03
        /// is returned.
        /// </summary>
        private string GetMaterialByGTINBarcode(string barcodeGTIN)
        {
            var gtinMaterial = dataAccess.GetMaterialByGTINBarcode(barcodeGTIN);
            if (gtinMaterial != null)
            {
                // Type "05" materials and ICC-container materials are refused, even when the GTIN
                // is found.
                if (gtinMaterial.material_type == "01" || gtinMaterial.material_type == "02" || gtinMaterial.material_type == "03")
                {
                    if (gtinMaterial.icc_container == 0)
                        return gtinMaterial.material_number;
                }
            }
            // A missing or refused GTIN throws, with the not-recognized text as the message.
            throw new Exception(LNGResourceManager.Instance.GetString("GtinBarcodeIsNotRecognized"));
        }
        #endregion

        #region Customer and Inventory Management Helpers
        /// <summary>
        /// Writes a customer and returns the id it was stored under.
        /// </summary>
        private int InsertCustomerDetails(Customer customer)
        {
            var recordFromDb = dataAccess.GetCustomerInfoByID(customer.id);

            // A missing record, or one with id 0, is inserted under the value GetPrimaryKeyValue
            // returns plus one.
            if (recordFromDb == null || recordFromDb.id == 0)
            {
                customer.id = dataAccess.GetPrimaryKeyValue("Customer") + 1;
                dataAccess.InsertCustomerDetails(customer);
            }
            else
            {
                // An existing record keeps fields the form does not carry, and gets name1, name2,
                // number, phone, street1 and postal code copied over.
                recordFromDb.name1 = customer.name1;
                recordFromDb.name2 = customer.name2;
                recordFromDb.number = customer.number;
                recordFromDb.phone_number = customer.phone_number;
                recordFromDb.street1 = customer.street1;
                recordFromDb.postal_code = customer.postal_code;
                dataAccess.InsertCustomerDetails(recordFromDb);
            }
            // In the update branch customer.id is the id that was looked up, so both branches
            // return the stored id.
            return customer.id;
        }

        /// <summary>
        /// Finds or creates the inventory row for a customer key, so each customer_id maps to one
        /// reused row.
        /// </summary>
        private int InsertCustomerInventoryDetails(CustomerInventory inventory)
        {
            var recordFromDb = dataAccess.GetCustomerInventoryByCustomerId(inventory.customer_id);

            // A new row takes the value GetPrimaryKeyValue returns plus one as its id.
            if (recordFromDb == null || recordFromDb.id == 0)
            {
                inventory.id = dataAccess.GetPrimaryKeyValue("CustomerInventory") + 1;
                dataAccess.InsertCustomerInventoryDetails(inventory);
                return inventory.id;
            }
            else
            {
                // An existing row keeps its state and contact details and only gets the new
                // quantity. A row with id 7 for "15", written with quantity 3, returns 7.
                recordFromDb.quantity = inventory.quantity;
                dataAccess.InsertCustomerInventoryDetails(recordFromDb);
                return recordFromDb.id;
            }
        }

        /// <summary>
        /// Saves a new inventory item under a fresh id and returns that id.
        /// </summary>
        private async Task<int> InsertCustomerInventoryItem(InventoryItem item)
        {
            // The id is assigned here, overwriting any id the item carried.
            item.id = dataAccess.GetPrimaryKeyValue("InventoryItem") + 1;
            // When a material number is set, material_id is taken from the product with that
            // number.
            if (!string.IsNullOrEmpty(item.material_number))
            {
                item.material_id = (await Business.DataObjects.Product.GetProductByNumber(item.material_number)).Id;
            }

            dataAccess.InsertCustomerInventoryItem(item);

            return item.id;
        }
        #endregion

        #region Print Support
        /// <summary>
        /// Builds the report layout from the current inventory's stored items and the customer and
        /// contact fields.
        /// </summary>
        private ParsedLayout GeneratePrintPreviewData()
        {
            var items = dataAccess.GetInventoryItemsByCustomerInventoryId((int)customerInventoryId, "EN");
            foreach (var item in items)
            {
                // Items without a material number print as "UNKNOWN". Only the loaded copies are
                // changed, nothing is written back.
                if (item.material_number == null)
                {
                    item.material_number = "UNKNOWN";
                }
            }

            // Only the exact setting "ScanTime" sorts by the time_stamp text. Any other value
            // sorts by material number, so "M1" comes before "M2".
            var printOutputSort = ConfigurationManager.Instance.checkByKeyInSection("CustomerInventory", "CustomerPrintOutputSort");
            items = printOutputSort != null && printOutputSort.Equals("ScanTime")
                ? (from x in items orderby x.time_stamp select x).ToList()
                : (from x in items orderby x.material_number select x).ToList();

            // Contact fields come from the controller, so the submit or preview handler must have
            // stored them before this runs.
            var printData = new CustomerInventoryPrintModel
            {
                Items = items,
                CustomerName = customerName,
                CustomerNumber = customerNumber,
                CustomerAddress = customerAddress,
                CustomerPostalCode = postalCode,
                ContactName = contactName,
                ContactPhone = contactPhone,
            };

            // DeliveryType is set on PrintController before the layout is built.
            PrintController.DeliveryType = LNGResourceManager.Instance.GetString("CustomerInventoryReport");

            var parameters = new Dictionary<string, object> { { "dataobject", printData } };
            // The layout named "CustomerInventoryNG" is filled with the model under the
            // "dataobject" key.
            var layout = PrintController.PrintDataCooking("CustomerInventoryNG", parameters);

            return layout;
        }
        #endregion

        #region Utility Handlers
        /// <summary>
        /// Returns the current fields as a new dictionary, so later changes to the fields do not
        /// alter it.
        /// </summary>
        private Dictionary<string, object> GetCurrentContextInfo()
        {
            return new Dictionary<string, object>{
                {"CustomerId", customerId },
                {"CustomerInventoryId",customerInventoryId },
                {"CustomerNumber",customerNumber },
                {"CustomerName",customerName },
                {"CustomerAddress", customerAddress },
                {"PostalCode", postalCode },
                {"ContactPhone", contactPhone },
                {"ContactName", contactName },
                {"Quantity", quantity },
            };
        }

        /// <summary>
        /// Ends the audit's context. Nine fields are set to null, so later handlers that cast
        /// customerInventoryId throw until a new submit sets it.
        /// </summary>
        private void ClearCurrentContextInfo()
        {
            // isFromTrip is not reset here, and the finish results built after this call still
            // report it.
            contactName = contactPhone = postalCode = customerAddress = customerName = customerNumber = quantity = null;
            customerInventoryId = customerId = null;
        }
        #endregion
    }
}
