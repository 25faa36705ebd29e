/*
 * Drives the plant inventory count screens. The user picks a storage location, a vendor number and
 * an expected quantity. Cylinders are then scanned or typed in by barcode and other materials by
 * number. Each one is stored as an InventoryItem row under a PlantInventory header, and approving
 * the count generates an offline transaction. ProcessUserEvent, ValidateUserInput and
 * GetInteractionData each branch first on the view code (who) and then on the event code (what).
 * Shared state sits in plantInventoryInfo: location, vendor, quantity and the current
 * PlantInventoryId. That id stays 0 until the first item or a quantity submit creates the header,
 * and approve or cancel set it back to 0. The configured backend type (NIPP, Impress, LiMA5)
 * chooses between parallel paths for scanning, manual entry and material validation, while the
 * item and barcode lists travel in caller-owned dictionaries that the handlers change in place and
 * hand back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;
using Android.App;
using Android.Graphics.Drawables;
using Android.Util;
using Draravo.LiMA_NG.Business;
using Draravo.LiMA_NG.Business.DataObjects;
using Draravo.LiMA_NG.DataAccess;
using Draravo.LiMA_NG.Model;
using Draravo.LiMA_NG.Common;
using Draravo.LiMA_NG.Integration;
using Draravo.LiMA_NG.Business.Transaction;
using Product = Draravo.LiMA_NG.Business.DataObjects.Product;

///--------------------------------------------------------------------
/// <summary>
/// This is the controller class for the Plant inventory process
/// Controller receives events from UI
/// interact with Usecase and respond back to UI
/// </summary>
///--------------------------------------------------------------------
namespace Draravo.LiMA_NG
{
    /// <summary>
    /// Controller for the plant inventory flow. It receives integer view and event codes from the
    /// screens and answers with LNGControllerResult values whose result code and name string tell
    /// the UI which dialog, error or navigation step comes next.
    /// </summary>
    public class PlantInventoryController : LNGControllerBase
    {
        #region enum
        /// <summary>
        /// User Events in Plant Inventory Process
        /// </summary>
        public enum UserEvents
        {
            /// <summary>
            /// The values are sent as the integer "what" argument, and only Submit is numbered
            /// explicitly, so each later member takes its number from its position. Inserting or
            /// reordering members changes the codes that callers send.
            /// </summary>
            Submit = 0,
            Cancel,
            Scan,
            BarcodeFocusChange,
            ProcessBarcode,
            ProcessNiccMaterial,
            ProcessNippMaterial,
            CheckConnectivity,
            OnlineContainerCheck,
            MaterialFocusChange,
            UnKnownMaterial,
            MaterialDetails,
            MaterialType,
            QuantityEditorAction,
            PlantInventoryAprove,
            ProcessPlantInventory,
            AskForQuantity,
            DeleteInventoryItems,
            Reset,
            ProcessScannedData,
            ProcessManualData,
            MaterialId,
            ProductDetails,
            Load,
            PlantInventoryInfo
        }

        /// <summary>
        /// View Events in Plant Inventory Process
        /// </summary>
        public enum Views
        {
            /// <summary>
            /// Sent as the integer "who" argument and numbered from 0 by position, so the order of
            /// members is part of the contract with the calling views.
            /// </summary>
            SearchLocation = 0,
            VendorNumber,
            Quantity,
            IccFragment,
            NIccFragment,
            AddMaterial,
            ListAdapter,
            ListAdapterNipp,
            MainActivity,
            MainActivityNipp
        }
        #endregion

        #region members

        /// <summary>
        /// Used here only for CreateUnknownProduct, which registers a material number that is not
        /// yet known in the NIPP flows.
        /// </summary>
        DirectDeliveryProcessNIPP NIPPController;
        /// <summary>
        /// Local storage access for plant inventory headers, inventory items, materials, storage
        /// locations and barcode prefix tables. Every read and write in this controller goes
        /// through it.
        /// </summary>
        PlantInventoryDA dataAccessManager;
        /// <summary>
        /// Working state of the current count: location type, vendor number, entered quantity,
        /// PlantInventoryId and the online-mode flags. The PlantInventoryInfo events of
        /// MainActivity and IccFragment can replace it with an object supplied by the view.
        /// </summary>
        PlantInventoryInfo plantInventoryInfo;
        #endregion

        #region constructor

        public PlantInventoryController()
        {
            // Each controller instance builds its own NIPP helper and data access object but takes
            // the inventory state from PlantInventoryInfo.Instance, so values written there are
            // seen by other code that reads that instance.
            NIPPController = new DirectDeliveryProcessNIPP();
            dataAccessManager = new PlantInventoryDA();
            plantInventoryInfo = PlantInventoryInfo.Instance;
        }
        #endregion

        #region factory method

        /// <summary>
        /// Creates a new PlantInventoryController and returns it as ILNGController
        /// </summary>
        /// <returns></returns>
        public static ILNGController CreateInstance()
        {
            // Maintain instance in base class
            instance = new PlantInventoryController();
            // Each call builds a fresh controller and overwrites the instance kept in the base
            // class, so a later CreateInstance replaces the earlier one there.
            return instance;
        }
        #endregion

        #region Controller Implementation

        /// <summary>
        /// Gets the requested Model
        /// </summary>
        /// <param name="key">The Model key</param>
        /// <returns>The Model itself</returns>
        public override Task<object> GetModel(object key)
        {
            return null;
        }

        /// <summary>
        /// Defines function to be performed for the user event
        /// </summary>
        /// <param name="who">base user event</param>
        /// <param name="what">action for the user event</param>
        /// <param name="data">input data</param>
        /// <returns>action result</returns>
        public override async Task<LNGControllerResult> ProcessUserEvent(int who, int what, object data = null)
        {
            // The checks run in order and the first matching view returns. A view code with no
            // branch here, such as ListAdapterNipp or MainActivityNipp, goes to
            // ProcessUserEventDefault in the base class.
            if (who == (int)Views.SearchLocation)
            {
                return ProcessSearchLocation(what, data);
            }
            if (who == (int)Views.VendorNumber)
            {
                return ProcessVendorNumber(what, data);
            }
            if (who == (int)Views.Quantity)
            {
                return ProcessQuantity(what, data);
            }
            if (who == (int)Views.IccFragment)
            {
                return await ProcessIccFragment(what, data);
            }
            if (who == (int)Views.NIccFragment)
            {
                return await ProcessNiccFragment(what, data);
            }
            if (who == (int)Views.AddMaterial)
            {
                return await ProcessAddMaterial(what, data);
            }
            if (who == (int)Views.ListAdapter)
            {
                return await ProcessListAdapter(what, data);
            }
            if (who == (int)Views.MainActivity)
            {
                return await ProcessMainActivity(what, data);
            }

            return ProcessUserEventDefault(who, what, data);
        }

        /// <summary>
        /// Process actions 
        /// </summary>
        /// <param name="what"></param>
        /// <param name="data"></param>
        /// <returns></returns>
        private async Task<LNGControllerResult> ProcessMainActivity(int what, object data)
        {
            // Rebuilds the screen from the rows already stored for the current header. With
            // PlantInventoryId 0 no query is made and three empty lists come back. The returned
            // tuple holds the items, the barcodes of cylinder rows and the material ids of the
            // other rows.
            if (what == (int)UserEvents.Load)
            {
                List<string> lstICC = new List<string>();
                List<string> lstNICC = new List<string>();
                List<InventoryItem> lstData = new List<InventoryItem>();
                // A PlantInventoryId of 0 means no header row has been written yet, so there can
                // be no stored items to read.
                if (plantInventoryInfo.PlantInventoryId != 0)
                {
                    lstData = dataAccessManager.GetInventoryItemData(plantInventoryInfo.PlantInventoryId);
                }
                if (lstData != null && lstData.Count > 0)
                {
                    foreach (InventoryItem objItem in lstData)
                    {
                        Draravo.LiMA_NG.Business.DataObjects.Product objProduct;
                        // On Impress the stored material id is turned into a string and looked up
                        // as a product number. The other backends look it up by id.
                        if (ConfigurationManager.Instance.ConfiguredBackendType.IsImpress)
                        {
                            objProduct = await Draravo.LiMA_NG.Business.DataObjects.Product.GetProductByNumber(Convert.ToString(objItem.material_id), false, false, null, false);
                        }
                        else
                        {
                            objProduct = await Draravo.LiMA_NG.Business.DataObjects.Product.GetProductById(objItem.material_id);
                        }
                        // The material number is not stored on the row, so it is filled in here
                        // for display. A row whose product cannot be found shows the literal
                        // "UNKNOWN", the same sentinel the scan and manual paths use.
                        objItem.material_number = objProduct != null ? objProduct.Code : "UNKNOWN";
                        // A row with a barcode counts as a cylinder and its barcode goes to the
                        // ICC list. A row without one adds its material id, as a string, to the
                        // NICC list. The delete handlers later receive these same strings.
                        if (!(string.IsNullOrWhiteSpace(objItem.barcode)))
                        {
                            lstICC.Add(objItem.barcode);
                        }
                        else
                        {
                            lstNICC.Add(Convert.ToString(objItem.material_id));
                        }
                    }
                }   
                return GetControllerResult(LNGControllerResult.ResultCode.Ok, "Load", new Tuple<List<InventoryItem>, List<string>, List<string>>(lstData, lstICC, lstNICC));
            }
            // Approval is a chain of prompts. With no counted materials it stops with
            // EmptyInventoryItems. With AskForQuantity "Yes" and a mismatch between the saved and
            // the actual quantity, it asks the user, who answers with the AskForQuantity event. If
            // AllowChgAfterReceipt is "Question" it shows ApproveMessage. Only when neither prompt
            // applies does it go straight on to ProcessPlantInventory.
            if (what == (int)UserEvents.PlantInventoryAprove)
            {
                Dictionary<string, object> diInput = (Dictionary<string, object>)data;
                if (Convert.ToInt32(diInput["MaterialCount"]) <= 0)
                {
                    return GetControllerResult(LNGControllerResult.ResultCode.ShowError, string.Empty, LNGResourceManager.Instance.GetString("EmptyInventoryItems"));
                }
                float savedqty = 0;
                float newqty = 0;
                var AskForQuantity = ConfigurationManager.Instance.checkByKeyInSection("Inventory", "AskForQuantity");
                var AllowQuantityUpdate = ConfigurationManager.Instance.checkByKeyInSection("Inventory", "AllowChgAfterReceipt", "Question");
                if (!string.IsNullOrWhiteSpace(plantInventoryInfo.Quantity))
                {
                    // The saved quantity was stored by ProcessQuantity only after ValidateQuantity
                    // had read it as a positive int, so the integer conversion reads back the same
                    // number.
                    savedqty = Convert.ToInt32(plantInventoryInfo.Quantity);
                }
                newqty = Convert.ToSingle(diInput["ActualQuantity"]);
                if (string.Equals(AskForQuantity, "Yes", StringComparison.OrdinalIgnoreCase))
                {
                    if (savedqty != newqty)
                    {
                        // Example: saved "10" and actual 12 give the QuantityMessage text with
                        // "#1" replaced by 12 and "#2" by 10.
                        return GetControllerResult(LNGControllerResult.ResultCode.ShowMessage, "AskForQuantity", LNGResourceManager.Instance.GetString("QuantityMessage").Replace("#1", Convert.ToString(newqty)).Replace("#2", Convert.ToString(savedqty)));
                    }
                }
                if (AllowQuantityUpdate)
                {
                    return GetControllerResult(LNGControllerResult.ResultCode.ShowMessage, "AllowChgAfterReceipt", LNGResourceManager.Instance.GetString("ApproveMessage"));
                }
                return await ProcessMainActivity((int)UserEvents.ProcessPlantInventory, newqty);
            }
            // Reached after the user accepts a quantity mismatch. The mismatch check is skipped,
            // but the AllowChgAfterReceipt question still comes before the final processing, with
            // data as the accepted quantity.
            if (what == (int)UserEvents.AskForQuantity)
            {
                if (ConfigurationManager.Instance.checkByKeyInSection("Inventory", "AllowChgAfterReceipt", "Question"))
                {
                    return GetControllerResult(LNGControllerResult.ResultCode.ShowMessage, "AllowChgAfterReceipt", LNGResourceManager.Instance.GetString("ApproveMessage"));
                }
                return await ProcessMainActivity((int)UserEvents.ProcessPlantInventory, Convert.ToSingle(data));
            }
            // Closes the count. The header status is set to "1" with the actual quantity first,
            // and the header is then read back from GetSyncPlantInventoryData after that update.
            // From it a PLANT_INVENTORY_OFFLINE transaction is generated, and the transaction's id
            // and sequence number are recorded under "PlantInventory".
            if (what == (int)UserEvents.ProcessPlantInventory)
            {
                dataAccessManager.UpdatePlantInventoryStatus(Convert.ToString(plantInventoryInfo.PlantInventoryId), "1", Convert.ToSingle(data));

                PlantInventory objPlantInventory = (PlantInventory)dataAccessManager.GetSyncPlantInventoryData().Where(x => x.id == plantInventoryInfo.PlantInventoryId).FirstOrDefault();
                ITransaction transaction = await TransactionManager.Instance.GenerateTransaction(LiMA_NG.Business.Transaction.TransactionManager.TransactionType.PLANT_INVENTORY_OFFLINE, objPlantInventory);
                dataAccessManager.SetSequenceNumber("PlantInventory", transaction.GetTransactionId(), transaction.GetSequenceNumber());

                // Clearing the shared state, PlantInventoryId above all, makes the next item or
                // quantity submit create a new header instead of adding to the one just closed.
                plantInventoryInfo.LocationType = string.Empty;
                plantInventoryInfo.VendorNo = string.Empty;
                plantInventoryInfo.Quantity = string.Empty;
                plantInventoryInfo.PlantInventoryId = 0;
                return GetControllerResult(LNGControllerResult.ResultCode.FinishWithResult, "ProcessPlantInventory", ProcessFlowConstants.actionResultCode.ACTION_RESULT_OK);
            }
            // Data is a dictionary whose "Icc" entry lists cylinder barcodes and whose "Nicc"
            // entry lists material numbers or ids to remove from the stored rows of the current
            // header.
            if (what == (int)UserEvents.DeleteInventoryItems)
            {
                DeleteInventoryItems(data);
                return GetControllerResult(LNGControllerResult.ResultCode.Ok, "DeleteInventoryItems", ProcessFlowConstants.actionResultCode.ACTION_RESULT_OK);
            }
            // Removes the listed rows the same way as DeleteInventoryItems, but the header and its
            // id stay in place, so the count continues on the same PlantInventory record.
            if (what == (int)UserEvents.Reset)
            {
                DeleteInventoryItems(data);
                plantInventoryInfo.PlantInventoryId = plantInventoryInfo.PlantInventoryId;
                return GetControllerResult(LNGControllerResult.ResultCode.Ok, "Reset", ProcessFlowConstants.actionResultCode.ACTION_RESULT_OK);
            }
            // The NIPP backend takes its own scan path, which validates through ValidateController
            // and ValidateNIPPMaterial. All other backends use the ValidateBarcode and
            // product-type checks of ScanBarcode.
            if (what == (int)UserEvents.Scan)
            {
                if (ConfigurationManager.Instance.ConfiguredBackendType.IsNIPP)
                {
                    return await ScanNippBarcode(data);
                }
                else
                { 
                    return await ScanBarcode(data);
                }
            }
            // Called after the user confirms a scanned entry, to store it and update the caller's
            // lists. The NIPP variant keys its NICC list by material id, the other by material
            // number.
            if (what == (int)UserEvents.ProcessScannedData)
            {
                if (ConfigurationManager.Instance.ConfiguredBackendType.IsNIPP)
                {
                    return await ProcessNippScannedData(data);
                }
                else
                { 
                    return await ProcessScannedData(data);
                }
            }
            // Stores a manually entered material. The NIPP variant merges quantities by material
            // id and ICC flag, the other by material id and the unscanned flag.
            if (what == (int)UserEvents.ProcessManualData)
            {
                if (ConfigurationManager.Instance.ConfiguredBackendType.IsNIPP)
                {
                    return await ProcessNippManualData(data);
                }
                else
                { 
                    return await ProcessManualData(data);
                }
            }
            // "as" yields null when data is not a PlantInventoryInfo, and that null then replaces
            // the shared state object.
            if (what == (int)UserEvents.PlantInventoryInfo)
            {
                plantInventoryInfo = data as PlantInventoryInfo;
            }
            return null;
        }

        /// <summary>
        /// Non-NIPP scan. An empty barcode reports the scan as canceled. A barcode accepted by
        /// ValidateBarcode is treated as a cylinder. Otherwise, when AskForNonSerials is "Yes", the
        /// scan is read as a GTIN or as a material number, and with any other setting it is
        /// rejected as invalidBarCode.
        /// </summary>
        private async Task<LNGControllerResult> ScanBarcode(object data)
        {
            Dictionary<string, object> diInputs = (Dictionary<string, object>)data;
            if (string.IsNullOrWhiteSpace(Convert.ToString(diInputs["Barcode"])))
            {
                return GetControllerResult(LNGControllerResult.ResultCode.ShowError, "Scan", LNGResourceManager.Instance.GetString("ScanCanceledMessage"));
            }
            string barcode = Convert.ToString(diInputs["Barcode"]);
            var askForNonSerialize = ConfigurationManager.Instance.checkByKeyInSection("Inventory", "AskForNonSerials");

            Tuple<bool, string> tupResult = ValidateBarcode(barcode);
            if (tupResult.Item1)
            {
                // A valid cylinder barcode still has to pass the duplicate, temporary-tag and
                // online-mode checks in ProcessScannedBarcodeDetails before it is shown for
                // confirmation.
                return ProcessScannedBarcodeDetails(diInputs, barcode, tupResult);
            }
            else if (string.Equals(askForNonSerialize, "Yes", StringComparison.OrdinalIgnoreCase))
            {
                // With IsGTIN set, the GTIN is first mapped to a material number.
                // GetMaterialByGtinBarcode accepts only material types "01", "02" or "03" with
                // icc_container 0, and its message is shown on failure.
                if (Convert.ToBoolean(diInputs["IsGTIN"]))
                {
                    tupResult = GetMaterialByGtinBarcode(barcode);
                    if (!tupResult.Item1)
                    {
                        return GetControllerResult(LNGControllerResult.ResultCode.ShowError, "Scan", tupResult.Item2);
                    }

                    if (!string.IsNullOrWhiteSpace(tupResult.Item2))
                    {
                        // The quantity is passed as "1" so the quantity checks in
                        // ValidateNiccMaterial always pass. What remains is the product check,
                        // which for an unknown number also writes an unknown Material row.
                        Tuple<bool, string, string[]> tupNICCResult = await ValidateNiccMaterial(tupResult.Item2, "1");
                        if (!tupNICCResult.Item1)
                        {
                            return GetControllerResult(LNGControllerResult.ResultCode.ShowError, "Scan", tupNICCResult.Item2);
                        }

                        string[] materialDescription = tupNICCResult.Item3;
                        if (await ValidateScannedNiccMaterial(tupResult.Item2))
                        {
                            // The seven-part tuple carries barcode, material number, description,
                            // three ints and a type tag. Non-serialized results have a null
                            // barcode and 0 in the sixth position, while cylinder results in this
                            // file put the barcode first and 1 there.
                            return GetControllerResult(LNGControllerResult.ResultCode.ShowMessage, "DisplayScannedData", new Tuple<string, string, string, int, int, int, string>(null, tupResult.Item2.ToUpper(), Convert.ToString(materialDescription[0]), 1, 1, 0, "NICC"));
                        }
                        // The NICC check comes before the HG check, so a material is tagged "HG"
                        // only if it fails ValidateScannedNiccMaterial and passes
                        // ValidateScannedHgMaterial.
                        if (await ValidateScannedHgMaterial(tupResult.Item2))
                        {
                            return GetControllerResult(LNGControllerResult.ResultCode.ShowMessage, "DisplayScannedData", new Tuple<string, string, string, int, int, int, string>(null, tupResult.Item2.ToUpper(), Convert.ToString(materialDescription[0]), 1, 1, 0, "HG"));
                        }
                    }
                }
                else
                {
                    // Without GTIN the scanned text is used directly as a material number and
                    // tried as NICC, then HG. Any other value goes to the unknown material popup.
                    if (await ValidateScannedNiccMaterial(barcode))
                    {
                        return await ProcessScannedNiccMaterial(barcode);
                    }
                    if (await ValidateScannedHgMaterial(barcode))
                    {
                        return await ProcessScannedHgMaterial(barcode);
                    }
                    return await ProcessScannedUnknownMaterial(barcode);
                }
            }
            else
            {
                return GetControllerResult(LNGControllerResult.ResultCode.ShowError, "Scan", LNGResourceManager.Instance.GetString("invalidBarCode"));
            }
            // Reached only by a GTIN material that passes ValidateNiccMaterial but matches neither
            // the NICC nor the HG check, and the caller then receives null.
            return null;
        }

        /// <summary>
        /// NIPP scan. Any exception becomes a ShowError result carrying the exception message, and
        /// the finally block runs on every path.
        /// </summary>
        private async Task<LNGControllerResult> ScanNippBarcode(object data)
        {
            try
            {               
                Dictionary<string, object> diInputs = (Dictionary<string, object>)data;
                string barcode = Convert.ToString(diInputs["Barcode"]);
                // A Section value of 0 marks a scan from the cylinder tab, and every other value
                // counts as the non-serialized tab.
                string scanInput = Convert.ToInt32(diInputs["Section"]) == 0 ? "ICC" : "NICC";
                var askForNonSerialize = ConfigurationManager.Instance.checkByKeyInSection("Inventory", "AskForNonSerials");
                if (!string.IsNullOrEmpty(barcode))
                {
                    string iccInfo = string.Empty;
                    // A product number the register knows is no cylinder barcode: it is counted as
                    // that material below instead of being refused by the barcode check.
                    if ((!ConfigurationManager.Instance.ConfiguredBackendType.IsImpress || scanInput == "ICC") && await Draravo.LiMA_NG.Business.DataObjects.Product.GetProductByNumber(barcode) == null)
                    {
                        // When the product lookup finds the number, or on Impress in the NICC
                        // section, iccInfo stays empty and the code goes on to the non-serialized
                        // branch below.
                        iccInfo = new ValidateController().ValidateBarcode(barcode, false, true, true, false);
                    }
                    if (!string.IsNullOrEmpty(iccInfo))
                    {
                        // The validator returns fields joined by "#$#". Index 1 is used as the
                        // material number and index 2 as the cylinder barcode, so only a reply
                        // with at least three fields is read as such.
                        string[] items = iccInfo.Split(new string[] { "#$#" }, StringSplitOptions.None);
                        if (items != null && items.Count() > 2)
                        {
                            // The duplicate check uses the barcode field taken from the validator
                            // reply, not the raw scan, against the barcodes already counted on the
                            // screen.
                            if (IsDuplicateBarcode(diInputs["IccList"] as List<string>, items[2]))
                            {
                                return GetControllerResult(LNGControllerResult.ResultCode.ShowError, "Scan", LNGResourceManager.Instance.GetString("BarcodeMessage"));
                            }
                            // The material number from the reply is checked as a cylinder material
                            // (isICC 1). In the success tuple Item2 is the description and Item3
                            // the product code.
                            Tuple<CommonBase.MaterialValidationResultCodes, string, string> tupResult = await ValidateNIPPMaterial(items[1], 1);
                            if (tupResult.Item1 != CommonBase.MaterialValidationResultCodes.Success)
                            {
                                return GetControllerResult(LNGControllerResult.ResultCode.ShowError, "Scan", tupResult.Item2);
                            }
                            // A successful check with an empty description shows the cylinder with
                            // the "UNKNOWN" material number and no description.
                            if (string.IsNullOrEmpty(tupResult.Item2))
                            {
                                return GetControllerResult(LNGControllerResult.ResultCode.ShowMessage, "DisplayScannedData", new Tuple<string, string, string, int, int, int, string>(items[2], "UNKNOWN", string.Empty, 1, 1, 1, "ICC"));
                            }
                            return GetControllerResult(LNGControllerResult.ResultCode.ShowMessage, "DisplayScannedData", new Tuple<string, string, string, int, int, int, string>(items[2], tupResult.Item3, tupResult.Item2, 1, 1, 1, "ICC"));
                        }
                        // A validator reply with three fields or fewer still counts as a cylinder,
                        // but the whole scanned text is then used as its barcode and the material
                        // stays "UNKNOWN".
                        if (IsDuplicateBarcode(diInputs["IccList"] as List<string>, barcode))
                        {
                            return GetControllerResult(LNGControllerResult.ResultCode.ShowError, "Scan", LNGResourceManager.Instance.GetString("BarcodeMessage"));
                        }
                        return GetControllerResult(LNGControllerResult.ResultCode.ShowMessage, "DisplayScannedData", new Tuple<string, string, string, int, int, int, string>(barcode, "UNKNOWN", string.Empty, 1, 1, 1, "ICC"));
                    }
                    // Non-serialized scans are only accepted when AskForNonSerials is "Yes".
                    // Otherwise the scan is refused as invalidBarCode.
                    if (string.Equals(askForNonSerialize, "Yes", StringComparison.OrdinalIgnoreCase))
                    {
                        Draravo.LiMA_NG.Business.DataObjects.Product objProduct = await Draravo.LiMA_NG.Business.DataObjects.Product.GetProductByNumber(barcode, false, false, null, false);
                        Tuple<CommonBase.MaterialValidationResultCodes, string, string> tupResult;
                        // Both branches run the same ValidateNIPPMaterial check with isICC 0. A
                        // product with a positive Id leads to the normal NICC display, while any
                        // other number that passes leads to UnknownMaterialPopUp with "UNKNOWN" as
                        // description.
                        if (objProduct != null && objProduct.Id > 0)
                        {
                            tupResult = await ValidateNIPPMaterial(barcode, 0);
                            if (tupResult.Item1 != CommonBase.MaterialValidationResultCodes.Success)
                            {
                                return GetControllerResult(LNGControllerResult.ResultCode.ShowError, "Scan", tupResult.Item2);
                            }
                            return GetControllerResult(LNGControllerResult.ResultCode.ShowMessage, "DisplayScannedData", new Tuple<string, string, string, int, int, int, string>(null, barcode, tupResult.Item2, 1, 1, 0, "NICC"));
                        }
                        tupResult = await ValidateNIPPMaterial(barcode, 0);
                        if (tupResult.Item1 != CommonBase.MaterialValidationResultCodes.Success)
                        {
                            return GetControllerResult(LNGControllerResult.ResultCode.ShowError, "Scan", tupResult.Item2);
                        }
                        return GetControllerResult(LNGControllerResult.ResultCode.ShowMessage, "UnknownMaterialPopUp", new Tuple<string, string, string, int, int, int, string>(null, barcode.ToUpper(), "UNKNOWN", 1, 1, 0, "NICC"));
                    }
                    else
                    {
                        return GetControllerResult(LNGControllerResult.ResultCode.ShowError, "Scan", LNGResourceManager.Instance.GetString("invalidBarCode"));
                    }
                }
                return GetControllerResult(LNGControllerResult.ResultCode.ShowError, "Scan", LNGResourceManager.Instance.GetString("ScanCanceledMessage"));
            }
            catch(Exception Ex)
            {
                return GetControllerResult(LNGControllerResult.ResultCode.ShowError, "Scan", Ex.Message);
            }
            finally
            {
                // Asks the runtime for an optimized, non-blocking collection of all generations.
                // In optimized mode the runtime itself decides whether a collection is worth
                // running.
                GC.Collect(2, GCCollectionMode.Optimized, false);
            }
        }

        /// <summary>
        /// Non-NIPP manual entry. It decides whether the entry is a cylinder, builds the item row,
        /// merges it into an existing unscanned row of the same material when the group is
        /// expanded, and upserts the result. The changed lists come back to the caller.
        /// </summary>
        private async Task<LNGControllerResult> ProcessManualData(object data)
        {
            Dictionary<string, object> diInputs = (Dictionary<string, object>)data;
            var lstICC = diInputs["lstICC"] as List<string>;
            var lstData = diInputs["lstData"] as List<InventoryItem>;
            var lstNICC = diInputs["lstNICC"] as List<string>;
            var matNumber = Convert.ToString(diInputs["MatNumber"]);
            var matBarcode = Convert.ToString(diInputs["MatBarcode"]);
            int expandedGroup = Convert.ToInt32(diInputs["ExpandedGroup"]);
            // This is an unboxing cast, so the stored value must be a boxed int. A boxed long, a
            // string or a missing key throws instead of converting.
            int isICC = (int)diInputs["IsICC"];

            // The unknown-code flag here is read from the DeliverCylinder section, and an ICC
            // material hint is passed when the entry is flagged as a cylinder.
            bool useUnknownMaterialCodes = ConfigurationManager.Instance.checkByKeyInSection("DeliverCylinder", "AllowUnknownProdCodes", "Yes");
            Material iccMaterial = isICC == 1 ? new Material() { icc_container = 1 } : null;
            Draravo.LiMA_NG.Business.DataObjects.Product objProduct = await Draravo.LiMA_NG.Business.DataObjects.Product.GetProductByNumber(matNumber, useUnknownMaterialCodes, false, iccMaterial, false);
            int materialId = objProduct != null ? objProduct.Id : 0;
            // An "UNKNOWN" cylinder keeps the given IsICC flag. A product of type "01" with
            // IndoFollowUp 1 is turned into a cylinder even if entered as non-serialized. All
            // other entries are stored with IsICC 0.
            if (isICC == 1 && matNumber == "UNKNOWN")
            { 
                lstICC.Add(matBarcode);
            }
            else if (objProduct != null && objProduct.MaterialType == "01" && objProduct.IndoFollowUp == 1)
            {
                diInputs["IsICC"] = 1;
                lstICC.Add(matBarcode);
            }
            else
            {
                diInputs["IsICC"] = 0;
            }
            // An id of 0 makes SetInventoryItem take the next InventoryItem key. If no header
            // exists yet, it also creates one.
            InventoryItem objInventoryItem = await SetInventoryItem(0, materialId, Convert.ToInt32(diInputs["IsICC"]), matBarcode, Convert.ToInt32(diInputs["materialQuantity"]), Convert.ToInt32(diInputs["IsScanned"]), 0);
            objInventoryItem.material_number = matNumber;
            // A missing product or one flagged unknown marks the row with is_unknown_material 1,
            // so later screens can tell it apart.
            if (objProduct == null || objProduct.IsUnknownMaterial)
            {
                objInventoryItem.is_unknown_material = 1;
            }

            // ExpandedGroup 0 appends a new row. With 1 the entry merges into an existing
            // unscanned row of the same material id. With any other value the lists are left as
            // they are, but the row is still upserted.
            if (Convert.ToInt32(expandedGroup) == 0)
            {
                lstData.Add(objInventoryItem);
            }
            else if (Convert.ToInt32(expandedGroup) == 1)
            {
                if (lstData.Any(mat => mat.material_id == materialId && mat.is_scanned == 0))
                {
                    objInventoryItem.material_number = matNumber;
                    InventoryItem objInventory = lstData.Where(mat => mat.material_id == materialId && mat.is_scanned == 0).FirstOrDefault();
                    // The list item is updated in place, and a new row object is then built with
                    // that item's id and summed quantity, so the upsert overwrites the stored row
                    // instead of adding one. Example: stored 5, entered 3 gives one row with 8.
                    objInventory.quantity = Convert.ToInt32(diInputs["materialQuantity"]) + lstData.Where(mat => mat.material_id == materialId && mat.is_scanned == 0).FirstOrDefault().quantity;
                    var quantity = lstData.Where(mat => mat.material_id == materialId && mat.is_scanned == 0).FirstOrDefault().quantity;
                    var id = lstData.Where(mat => mat.material_id == materialId && mat.is_scanned == 0).FirstOrDefault().id;
                    objInventoryItem = await SetInventoryItem(id, materialId, Convert.ToInt32(diInputs["IsICC"]), matBarcode, quantity, Convert.ToInt32(diInputs["IsScanned"]), 0);
                }
                else
                {
                    lstData.Add(objInventoryItem);
                    // This path adds the material number to the NICC list, while the NIPP path
                    // adds the material id as a string. RemoveNICCInventoryItem accepts both
                    // forms.
                    lstNICC.Add(matNumber);
                }
            }
            dataAccessManager.UpsertInventoryItem(objInventoryItem);
            return GetControllerResult(LNGControllerResult.ResultCode.Ok, "ProcessManualData", new Tuple<List<string>, List<string>, List<InventoryItem>>(lstICC, lstNICC, lstData));
        }

        /// <summary>
        /// NIPP manual entry. Unknown product codes are allowed in the lookup, the cylinder flag is
        /// taken from the input as it is, and merging matches rows by material id and is_icc
        /// instead of by the scanned flag.
        /// </summary>
        private async Task<LNGControllerResult> ProcessNippManualData(object data)
        {
            Dictionary<string, object> diInputs = (Dictionary<string, object>)data;
            var lstICC = diInputs["lstICC"] as List<string>;
            var lstData = diInputs["lstData"] as List<InventoryItem>;
            var lstNICC = diInputs["lstNICC"] as List<string>;            
            var matNumber = Convert.ToString(diInputs["MatNumber"]);
            var matBarcode = Convert.ToString(diInputs["MatBarcode"]);
            int isICC = Convert.ToInt32(diInputs["IsICC"]);
            Draravo.LiMA_NG.Business.DataObjects.Product objProduct = await Draravo.LiMA_NG.Business.DataObjects.Product.GetProductByNumber(matNumber, true, false, null, false);
            int materialId = objProduct != null ? objProduct.Id : 0;
            // A found product adds its barcode only when entered as a cylinder. With no product,
            // only an "UNKNOWN" cylinder entry adds its barcode.
            if (materialId !=  0)
            {
                if (isICC == 1)
                {
                    lstICC.Add(matBarcode);
                }
            }
            else
            {
                if (isICC == 1 && matNumber == "UNKNOWN")
                {
                    lstICC.Add(matBarcode);
                }
            }
            
            InventoryItem objInventoryItem = await SetInventoryItem(0, materialId, isICC, matBarcode, Convert.ToInt32(diInputs["materialQuantity"]), Convert.ToInt32(diInputs["IsScanned"]), 0);
            objInventoryItem.material_number = matNumber;
            // Unlike the non-NIPP path, a missing product does not set is_unknown_material. Only a
            // found product flagged unknown does.
            if (objProduct != null && objProduct.IsUnknownMaterial)
            {
                objInventoryItem.is_unknown_material = 1;
            }
            if (Convert.ToInt32(diInputs["ExpandedGroup"]) == 0)
            {
                lstData.Add(objInventoryItem);
            }
            else if (Convert.ToInt32(diInputs["ExpandedGroup"]) == 1)
            {
                // Example: an existing non-cylinder row of material 42 with quantity 2 and a new
                // entry of 4 leave one row with quantity 6, written back under the existing row's
                // id.
                if (lstData.Any(mat => mat.material_id == materialId && mat.is_icc == isICC))
                {
                    objInventoryItem.material_number = matNumber;
                    InventoryItem objInventory = lstData.Where(mat => mat.material_id == materialId && mat.is_icc == isICC).FirstOrDefault();
                    objInventory.quantity = Convert.ToInt32(diInputs["materialQuantity"]) + lstData.Where(mat => mat.material_id == materialId && mat.is_icc == isICC).FirstOrDefault().quantity;                
                    var quantity = lstData.Where(mat => mat.material_id == materialId && mat.is_icc == isICC).FirstOrDefault().quantity;
                    var id = lstData.Where(mat => mat.material_id == materialId && mat.is_icc == isICC).FirstOrDefault().id;
                    objInventoryItem = await SetInventoryItem(id, materialId, isICC, matBarcode, quantity, Convert.ToInt32(diInputs["IsScanned"]), 0);                    
                }
                else
                {
                    lstData.Add(objInventoryItem);
                    // Adds the material id, not the number, so a material that was not found
                    // appears as "0" in the NICC list.
                    lstNICC.Add(Convert.ToString(materialId));
                }
            }
            dataAccessManager.UpsertInventoryItem(objInventoryItem);
            return GetControllerResult(LNGControllerResult.ResultCode.Ok, "ProcessManualData", new Tuple<List<string>, List<string>, List<InventoryItem>>(lstICC, lstNICC, lstData));
        }

        /// <summary>
        /// Stores a confirmed scan from the non-NIPP flow. Every cylinder becomes its own row. NICC
        /// and HG scans merge into an existing scanned row of the same material id or start a new
        /// one. The row is upserted and the type tag and lists are returned.
        /// </summary>
        private async Task<LNGControllerResult> ProcessScannedData(object data)
        {
            Dictionary<string, object> diInputs = (Dictionary<string, object>)data;
            var lstICC = diInputs["lstICC"] as List<string>;
            var lstData = diInputs["lstData"] as List<InventoryItem>;
            var lstNICC = diInputs["lstNICC"] as List<string>;
            var materialType = Convert.ToString(diInputs["MaterialType"]);
            var matNumber = Convert.ToString(diInputs["MatNumber"]);
            InventoryItem objInventoryItem = new InventoryItem();
            if (materialType == "ICC")
            {
                diInputs["IsICC"] = 1;
                lstICC.Add(Convert.ToString(diInputs["MatBarcode"]));
                int matId = 0;
                // An empty or "UNKNOWN" material number keeps material id 0, and no product lookup
                // is made.
                if (!string.IsNullOrWhiteSpace(matNumber) && (matNumber != "UNKNOWN"))
                {
                    Draravo.LiMA_NG.Business.DataObjects.Product objProduct = await Draravo.LiMA_NG.Business.DataObjects.Product.GetProductByNumber(matNumber, false, false, null, false);
                    matId = objProduct != null ? objProduct.Id : 0;
                }
                // The temporary-tag flag from the input is kept only on cylinder rows.
                // Non-serialized rows are always written with 0.
                objInventoryItem = await SetInventoryItem(0, matId, Convert.ToInt32(diInputs["IsICC"]), Convert.ToString(diInputs["MatBarcode"]), Convert.ToInt32(diInputs["materialQuantity"]), Convert.ToInt32(diInputs["IsScanned"]), Convert.ToInt32(diInputs["isTempTag"]));
                objInventoryItem.material_number = matNumber;
                lstData.Add(objInventoryItem);
            }
            else if (materialType == "NICC" || materialType == "HG")
            {
                diInputs["IsICC"] = 0;
                // Product.Reset runs before this lookup, which no other lookup in this file does.
                LiMA_NG.Business.DataObjects.Product.Reset();
                Draravo.LiMA_NG.Business.DataObjects.Product objProduct = await Draravo.LiMA_NG.Business.DataObjects.Product.GetProductByNumber(matNumber, false, false, null, false);
                var materialId = objProduct != null ? objProduct.Id : 0;
                // A missing or unknown product gets an unknown Material row of type "01" with
                // icc_container 0 and purge_flag 1, so the material number exists in the material
                // table alongside the item.
                if (objProduct == null || objProduct.IsUnknownMaterial)
                {
                    dataAccessManager.InsertUnknownMaterial(new Material() { sales_uom = string.Empty, volume_uom = string.Empty, material_number = matNumber, is_unknown_material = 1, material_type = "01", icc_container = 0, purge_flag = 1 });
                }
                // Matches only scanned rows (is_scanned 1), so manually entered rows of the same
                // material stay separate. Example: a scanned row with 3 plus a new scan of 1 gives
                // 4 under the same id.
                if (lstData.Any(mat => mat.material_id == materialId && mat.is_scanned == 1))
                {
                    objInventoryItem.material_number = matNumber;
                    lstData.Where(mat => mat.material_id == materialId && mat.is_scanned == 1).FirstOrDefault().quantity = Convert.ToInt32(diInputs["materialQuantity"]) + lstData.Where(mat => mat.material_id == materialId && mat.is_scanned == 1).FirstOrDefault().quantity;
                    float quantity = lstData.Where(mat => mat.material_id == materialId && mat.is_scanned == 1).FirstOrDefault().quantity;
                    int id = lstData.Where(mat => mat.material_id == materialId && mat.is_scanned == 1).FirstOrDefault().id;
                    
                    objInventoryItem = await SetInventoryItem(id, materialId, Convert.ToInt32(diInputs["IsICC"]), Convert.ToString(diInputs["MatBarcode"]), quantity, Convert.ToInt32(diInputs["IsScanned"]), 0);
                    objInventoryItem.material_number = matNumber;
                }
                else
                {
                    objInventoryItem = await SetInventoryItem(0, materialId, Convert.ToInt32(diInputs["IsICC"]), Convert.ToString(diInputs["MatBarcode"]), Convert.ToInt32(diInputs["materialQuantity"]), Convert.ToInt32(diInputs["IsScanned"]), 0);
                    objInventoryItem.material_number = matNumber;
                    lstData.Add(objInventoryItem);
                    lstNICC.Add(matNumber);
                }
            }
            dataAccessManager.UpsertInventoryItem(objInventoryItem);
            return GetControllerResult(LNGControllerResult.ResultCode.Ok, "ProcessScannedData", new Tuple<string, List<string>, List<string>, List<InventoryItem>>(materialType, lstICC, lstNICC, lstData));
        }


        /// <summary>
        /// Stores a confirmed scan in the NIPP flow. Non-cylinder entries whose number or
        /// description is exactly "UNKNOWN" first register an unknown product, and merging then
        /// uses material id and is_icc.
        /// </summary>
        private async Task<LNGControllerResult> ProcessNippScannedData(object data)
        {
            Dictionary<string, object> diInputs = (Dictionary<string, object>)data;
            var lstICC = diInputs["lstICC"] as List<string>;
            var lstData = diInputs["lstData"] as List<InventoryItem>;
            var lstNICC = diInputs["lstNICC"] as List<string>;
            var materialType = Convert.ToString(diInputs["MaterialType"]);
            var materialNumber = Convert.ToString(diInputs["MatNumber"]);
            var matBarCode = Convert.ToString(diInputs["MatBarcode"]);
            if (materialType != "ICC")
            {
                // Ordinal comparison, so only the upper-case sentinel "UNKNOWN" triggers creation
                // of the unknown product.
                if (materialNumber.Equals("UNKNOWN", StringComparison.Ordinal) ||
                    Convert.ToString(diInputs["MaterialDescription"]).Equals("UNKNOWN", StringComparison.Ordinal))
                {
                    NIPPController.CreateUnknownProduct(materialNumber);
                }
            }
            InventoryItem objInventoryItem = new InventoryItem();
            if (materialType == "ICC")
            {
                diInputs["IsICC"] = 1;
                int matId = 0;
                lstICC.Add(matBarCode);
                if (!string.IsNullOrWhiteSpace(materialNumber) && (materialNumber != "UNKNOWN"))
                {
                    Draravo.LiMA_NG.Business.DataObjects.Product objProduct = await Draravo.LiMA_NG.Business.DataObjects.Product.GetProductByNumber(materialNumber, false, false, null, false);
                    matId = objProduct != null ? objProduct.Id : 0;
                }
                objInventoryItem = await SetInventoryItem(0, matId, Convert.ToInt32(diInputs["IsICC"]), matBarCode, Convert.ToInt32(diInputs["materialQuantity"]), Convert.ToInt32(diInputs["IsScanned"]), Convert.ToInt32(diInputs["isTempTag"]));
                objInventoryItem.material_number = materialNumber;
                lstData.Add(objInventoryItem);
            }
            else if (materialType == "NICC" || materialType == "HG")
            {
                diInputs["IsICC"] = 0;
                Draravo.LiMA_NG.Business.DataObjects.Product objProduct = await Draravo.LiMA_NG.Business.DataObjects.Product.GetProductByNumber(materialNumber, false, false, null, false);
                var materialId = objProduct != null ? objProduct.Id : 0;
                // IsICC was set to 0 just above, so this merge only joins non-cylinder rows of the
                // same material id, whether they were scanned or entered.
                if (lstData.Any(mat => mat.material_id == materialId && mat.is_icc == Convert.ToInt32(diInputs["IsICC"])))
                {
                    lstData.Where(mat => mat.material_id == materialId && mat.is_icc == Convert.ToInt32(diInputs["IsICC"])).FirstOrDefault().quantity = Convert.ToInt32(diInputs["materialQuantity"]) + lstData.Where(mat => mat.material_id == materialId && mat.is_icc == Convert.ToInt32(diInputs["IsICC"])).FirstOrDefault().quantity;
                    var updatedInventoryItem = lstData.Where(mat => mat.material_id == materialId && mat.is_icc == Convert.ToInt32(diInputs["IsICC"])).FirstOrDefault();
                    objInventoryItem = await SetInventoryItem(updatedInventoryItem.id, materialId, Convert.ToInt32(diInputs["IsICC"]), matBarCode, updatedInventoryItem.quantity, Convert.ToInt32(diInputs["IsScanned"]), 0);
                    objInventoryItem.material_number = materialNumber;
                }
                else
                {
                    objInventoryItem = await SetInventoryItem(0, materialId, Convert.ToInt32(diInputs["IsICC"]), matBarCode, Convert.ToInt32(diInputs["materialQuantity"]), Convert.ToInt32(diInputs["IsScanned"]), 0);
                    objInventoryItem.material_number = materialNumber;
                    lstData.Add(objInventoryItem);
                    // As in the NIPP manual path, the NICC list gets the material id as a string.
                    lstNICC.Add(Convert.ToString(materialId));
                }
            }
            dataAccessManager.UpsertInventoryItem(objInventoryItem);
            return GetControllerResult(LNGControllerResult.ResultCode.Ok, "ProcessScannedData", new Tuple<string, List<string>, List<string>, List<InventoryItem>>(materialType, lstICC, lstNICC, lstData));
        }

        /// <summary>
        /// Builds an InventoryItem without saving it, and callers must upsert the result. Along the
        /// way it makes sure a header exists and that the stored header's storage location matches
        /// the current location type.
        /// </summary>
        private async Task<InventoryItem> SetInventoryItem(int id, int materialId, int icc, string barcode, float quantity, int isScanned, int isTempTag)
        {   
            InventoryItem inventoryItem = new InventoryItem();
            if (id == 0)
            {
                // The key is the current maximum plus one and is not reserved. Two calls with id 0
                // before an upsert receive the same id, so each new row has to be upserted before
                // another one is built.
                inventoryItem.id = dataAccessManager.GetPrimaryKeyValue("InventoryItem") + 1;
            }
            else
            {
                inventoryItem.id = id;
            }

            var plantId = ConfigurationController.CurrentUser.plantId;
            var locationId = dataAccessManager.GetStoragelocationId(plantInventoryInfo.LocationType);
            var selectedPlantId = dataAccessManager.GetPlantId(plantId);
            var plantInventoryID = plantInventoryInfo.PlantInventoryId;
            // The first item of a count creates the header through InsertPlantInventory, which
            // also writes the new id into plantInventoryInfo, so later items attach to the same
            // header.
            if (plantInventoryID == 0)
            {
                inventoryItem.plant_inventory_id = await InsertPlantInventory(locationId, selectedPlantId);
            }
            else
            {
                inventoryItem.plant_inventory_id = plantInventoryID;
                PlantInventory objPlantInventory = dataAccessManager.GetPlantInventoryDataByID(plantInventoryID);
                // If the user changed the location after the header was created, the header is
                // moved to the new storage location here, before any further item is attached.
                if (objPlantInventory.storage_location_id != locationId)
                {
                    dataAccessManager.UpdatePIStorageLocation(objPlantInventory.id, locationId);
                }
            }
            inventoryItem.customer_inventory_id = 0;
            inventoryItem.shipment_inventory_id = 0;
            inventoryItem.material_movement_id = 0;
            inventoryItem.material_id = materialId;
            inventoryItem.is_icc = icc;
            inventoryItem.quantity = quantity;
            inventoryItem.barcode = barcode;
            inventoryItem.is_scanned = isScanned;
            inventoryItem.is_temp_tag = isTempTag;
            // DateTime.Now.ToString() uses the device's local time and current culture format, so
            // the stored text depends on the device settings.
            inventoryItem.time_stamp = DateTime.Now.ToString();
            return inventoryItem;
        }

        /// <summary>
        /// Creates the header for the first item with quantity 0 and the current vendor number, and
        /// stores the new key in plantInventoryInfo before writing the row.
        /// </summary>
        private async Task<int> InsertPlantInventory(int storageLocationID, int plantID)
        {
            int primarykey = dataAccessManager.GetPrimaryKeyValue("PlantInventory") + 1;
            plantInventoryInfo.PlantInventoryId = primarykey;
            dataAccessManager.PlantInventoryData(primarykey, storageLocationID, plantID, 0, 0, null, plantInventoryInfo.VendorNo, 0, string.Empty); 
            return primarykey;
        }

        /// <summary>
        /// Runs after ValidateBarcode has accepted the barcode. A barcode already in the screen's
        /// ICC list is refused. A temporary tag leads to the TempTag prompt. In online mode the
        /// connectivity state machine decides the next step, and otherwise the cylinder is shown
        /// with material "UNKNOWN".
        /// </summary>
        private LNGControllerResult ProcessScannedBarcodeDetails(Dictionary<string, object> diInputs, string barcode, Tuple<bool, string> tupResult)
        {
            if (IsDuplicateBarcode(diInputs["IccList"] as List<string>, barcode))
            {
                return GetControllerResult(LNGControllerResult.ResultCode.ShowError, "Scan", LNGResourceManager.Instance.GetString("BarcodeMessage"));
            }
            // ValidateBarcode returns "ValidTempTag" for temporary tags and "Valid" for others, so
            // finding "Temp" in the message is what identifies a temporary tag.
            if (!string.IsNullOrWhiteSpace(tupResult.Item2) && tupResult.Item2.Contains("Temp"))
            {
                // Each "0" character in the TempTagMessage text is replaced by the quoted barcode.
                // Example: a text "Tag 0 is temporary" becomes "Tag 'T12345' is temporary".
                return GetControllerResult(LNGControllerResult.ResultCode.ShowMessage, "TempTag", new Tuple<string, string>(LNGResourceManager.Instance.GetString("TempTagMessage").Replace("0", "'" + barcode + "'"), barcode));
            }
            if (plantInventoryInfo.IsplantInventoryOnline)
            {
                return ProcessScannedInventoryOnline(barcode);
            }
            return GetControllerResult(LNGControllerResult.ResultCode.ShowMessage, "DisplayScannedData", new Tuple<string, string, string, int, int, int, string>(barcode, "UNKNOWN", string.Empty, 1, 1, 1, "ICC"));
        }

        /// <summary>
        /// Compares the remembered online flag with current connectivity. A lost connection clears
        /// the flag and alerts. A regained one sets the flag and alerts. If the device stays online
        /// the container is checked online, and if it stays offline the scan is simply displayed.
        /// </summary>
        private LNGControllerResult ProcessScannedInventoryOnline(string barcode)
        {
            bool bOnline = CheckForConnectivity();
            if (plantInventoryInfo.SwitchedToOnline && !bOnline)
            {
                plantInventoryInfo.SwitchedToOnline = false;
                return GetControllerResult(LNGControllerResult.ResultCode.ShowMessage, "SwitchToOfflineAlert", new Tuple<string, string, string, int, int, int, string>(barcode, "UNKNOWN", string.Empty, 1, 1, 1, "ICC"));
            }
            if (!plantInventoryInfo.SwitchedToOnline & bOnline)
            {
                plantInventoryInfo.SwitchedToOnline = true;
                return GetControllerResult(LNGControllerResult.ResultCode.ShowMessage, "SwitchToOnlineineAlert", new Tuple<string, string, string, int, int, int, string>(barcode, "UNKNOWN", string.Empty, 1, 1, 1, "ICC"));
            }
            if (plantInventoryInfo.SwitchedToOnline & bOnline)
            {
                return GetControllerResult(LNGControllerResult.ResultCode.ShowMessage, "OnlineContainerCheck", new Tuple<string, string, string, int, int, int, string>(barcode, "UNKNOWN", string.Empty, 1, 1, 1, "ICC"));
            }
            return GetControllerResult(LNGControllerResult.ResultCode.ShowMessage, "DisplayScannedData", new Tuple<string, string, string, int, int, int, string>(barcode, "UNKNOWN", string.Empty, 1, 1, 1, "ICC"));
        }

        /// <summary>
        /// Validates with quantity "1" and shows the material as "NICC". The HG and unknown
        /// variants below differ only in the type tag or in the result name.
        /// </summary>
        private async Task<LNGControllerResult> ProcessScannedNiccMaterial(string barcode)
        {
            Tuple<bool, string, string[]> tupNICCResult = await ValidateNiccMaterial(barcode, "1");
            if (!tupNICCResult.Item1)
            {
                return GetControllerResult(LNGControllerResult.ResultCode.ShowError, "Scan", tupNICCResult.Item2);
            }
            string[] materialDescription = tupNICCResult.Item3;
            // materialDescription[0] holds the product description, or an empty string when the
            // product had no description or was just written as an unknown material.
            return GetControllerResult(LNGControllerResult.ResultCode.ShowMessage, "DisplayScannedData", new Tuple<string, string, string, int, int, int, string>(null, barcode.ToUpper(), Convert.ToString(materialDescription[0]), 1, 1, 0, "NICC"));
        }

        private async Task<LNGControllerResult> ProcessScannedHgMaterial(string barcode)
        {
            Tuple<bool, string, string[]> tupNICCResult = await ValidateNiccMaterial(barcode, "1");
            if (!tupNICCResult.Item1)
            {
                return GetControllerResult(LNGControllerResult.ResultCode.ShowError, "Scan", tupNICCResult.Item2);
            }
            string[] materialDescription = tupNICCResult.Item3;
            return GetControllerResult(LNGControllerResult.ResultCode.ShowMessage, "DisplayScannedData", new Tuple<string, string, string, int, int, int, string>(null, barcode.ToUpper(), Convert.ToString(materialDescription[0]), 1, 1, 0, "HG"));
        }

        private async Task<LNGControllerResult> ProcessScannedUnknownMaterial(string barcode)
        {
            // ValidateNiccMaterial writes an unknown Material row for a number it cannot find, so
            // reaching the popup has already added that number to the material table.
            Tuple<bool, string, string[]> tupNICCResult = await ValidateNiccMaterial(barcode, "1");
            if (!tupNICCResult.Item1)
            {
                return GetControllerResult(LNGControllerResult.ResultCode.ShowError, "Scan", tupNICCResult.Item2);
            }
            string[] materialDescription = tupNICCResult.Item3;
            return GetControllerResult(LNGControllerResult.ResultCode.ShowMessage, "UnknownMaterialPopUp", new Tuple<string, string, string, int, int, int, string>(null, barcode.ToUpper(), Convert.ToString(materialDescription[0]), 1, 1, 0, "NICC"));
        }

        /// <summary>
        /// Only the scanned barcode is trimmed, and list entries are compared as stored with an
        /// exact, case-sensitive match. A null or empty list means no duplicate.
        /// </summary>
        private bool IsDuplicateBarcode(List<string> lstIcc, string barcode)
        {
            if (lstIcc != null && lstIcc.Count > 0)
            {
                if (lstIcc.Contains(barcode.Trim()))
                {
                    return true;
                }
            }
            return false;
        }

        private void DeleteInventoryItems(object data)
        {
            Dictionary<string, object> diInput = (Dictionary<string, object>)data;
            // Both keys must be present in the dictionary, even with null values, because the
            // indexer throws for a missing key.
            if (diInput["Icc"] != null)
            {
                RemoveICCInventoryItem(diInput["Icc"] as List<string>);
            }
            if (diInput["Nicc"] != null)
            {
                // This call blocks until the deletions finish, and any exception is passed on to
                // the caller.
                Task.Run(() => RemoveNICCInventoryItem(diInput["Nicc"] as List<string>)).GetAwaiter().GetResult();
            }
        }

        /// <summary>
        /// Reads the stored rows of the current header once. For each barcode it deletes the first
        /// cylinder row (is_icc 1) with that exact barcode, and barcodes without a match are
        /// skipped.
        /// </summary>
        private void RemoveICCInventoryItem(List<string> lsDelMaterial)
        {
            List<InventoryItem> objInventoryItemData = new List<InventoryItem>();
            objInventoryItemData = dataAccessManager.GetInventoryItemData(plantInventoryInfo.PlantInventoryId);
            if (objInventoryItemData != null && objInventoryItemData.Count > 0)
            {
                foreach (string material in lsDelMaterial)
                {
                    var deletingInventoryItem = objInventoryItemData.Where(item => item.barcode == material && item.is_icc == 1).FirstOrDefault();
                    if (deletingInventoryItem != null)
                    {
                        dataAccessManager.DeleteInventoryItem(deletingInventoryItem);
                    }
                }
            }
        }

        /// <summary>
        /// The NICC list can hold material numbers or material ids as strings. Each entry is first
        /// looked up as a product number, and if that fails it is read as an id. Only the first
        /// non-cylinder row with that id is deleted.
        /// </summary>
        private async Task RemoveNICCInventoryItem(List<string> lsDelMaterial)
        {
            List<InventoryItem> objInventoryItemData = new List<InventoryItem>();
            objInventoryItemData = dataAccessManager.GetInventoryItemData(plantInventoryInfo.PlantInventoryId);
            int materialId = 0;
            if (objInventoryItemData != null && objInventoryItemData.Count > 0)
            {
                foreach (string material in lsDelMaterial)
                {
                    Draravo.LiMA_NG.Business.DataObjects.Product objProduct = await Draravo.LiMA_NG.Business.DataObjects.Product.GetProductByNumber(material, false, false, null, false);
                    materialId = objProduct != null ? Convert.ToInt32(objProduct.Id) : 0;
                    // Example: "12345" not found as a product number is taken as material id
                    // 12345. An entry that is neither a known number nor numeric makes
                    // Convert.ToInt32 throw.
                    materialId = (materialId != 0) ? materialId : Convert.ToInt32(material.Trim());          
                    var deletingInventoryItem = objInventoryItemData.Where(item => item.material_id == materialId && item.is_icc == 0).FirstOrDefault();
                    if (deletingInventoryItem != null)
                    {
                        dataAccessManager.DeleteInventoryItem(deletingInventoryItem);
                    }
                }
            }
        }

        /// <summary>
        /// Process actions 
        /// </summary>
        /// <param name="what"></param>
        /// <param name="data"></param>
        /// <returns></returns>
        private async Task<LNGControllerResult> ProcessListAdapter(int what, object data)
        {
            // Handles a quantity edit on a non-cylinder list row. It works out the old quantity,
            // decides whether to keep it or use the new one, updates the first matching row and
            // the running NICC total, and returns the quantity text and total for the view.
            if (what == (int)UserEvents.QuantityEditorAction)
            {
                Dictionary<string, object> diInputs = (Dictionary<string, object>)data;
                Draravo.LiMA_NG.Business.DataObjects.Product objProduct = await Draravo.LiMA_NG.Business.DataObjects.Product.GetProductByNumber(Convert.ToString(diInputs["MaterialNumber"]), false, false, null, false);
                var inventoryItemData = diInputs["InventoryData"] as List<InventoryItem>;
                int materialId = objProduct != null ? objProduct.Id : 0;
                string oldQty  = string.Empty;
                var itemToBeRemoved = inventoryItemData.Where(s =>s.material_id == materialId && s.is_icc == 0).FirstOrDefault();
                if (itemToBeRemoved != null)
                {
                    // On NIPP the old quantity is that of the first matching row. On other
                    // backends it is the sum of all non-cylinder rows of the material.
                    if (ConfigurationManager.Instance.ConfiguredBackendType.IsNIPP)
                    {
                        oldQty = Convert.ToString(itemToBeRemoved.quantity);
                    }
                    else
                    {
                        oldQty = Convert.ToString(inventoryItemData.Where(s => s.material_id == materialId && s.is_icc == 0).Sum(s => s.quantity));
                    }
                }
                var previousInventoryItem = inventoryItemData.Where(Id => Id.material_id == materialId && Id.is_icc == 0).FirstOrDefault();
                string qty = Convert.ToString(diInputs["materialQuantity"]);
                bool keepOldQty = false;
                // An empty entry or a lone "0" keeps the old quantity. Entries longer than one
                // character are parsed as floats with the current culture, and a value of 0, such
                // as "00", also keeps the old quantity. A single non-zero character is used as
                // typed.
                if (qty.Length == 0 || (qty.Length == 1 && qty.Equals("0")))
                {
                    qty = oldQty;
                    keepOldQty = true;
                }
                else if (qty.Length > 1)
                {
                    var stored = !string.IsNullOrEmpty(qty) ? Convert.ToSingle(qty) : 0;
                    qty = (stored == 0) ? oldQty : Convert.ToString(stored);
                    keepOldQty = (stored == 0);
                }
                float nicctotal = Convert.ToSingle(diInputs["NiccTotal"]);
                // Example: total 20, row quantity 5, new entry "8" gives 20 − 5 + 8 = 23, and the
                // row is upserted with 8. When the old quantity is kept, neither the row nor the
                // total changes.
                if (previousInventoryItem != null && !keepOldQty)
                {
                    nicctotal = nicctotal - previousInventoryItem.quantity;
                    previousInventoryItem.quantity = Convert.ToSingle(qty);
                    nicctotal = nicctotal + previousInventoryItem.quantity;
                    dataAccessManager.UpsertInventoryItem(previousInventoryItem);
                }
                int result = 0;
                string strresult = string.Empty;
                Dictionary<string, object> diResult = new Dictionary<string, object>();
                diResult.Add("materialQuantity", qty);
                diResult.Add("NiccTotal", nicctotal);
                // The result code is the ResultCode enum member with value 0, with an empty name,
                // and the dictionary carries the quantity text and the new total.
                return GetControllerResult((LNGControllerResult.ResultCode)result, strresult, diResult);
            }
            return null;
        }

        /// <summary>
        /// Submit of the add-material dialog. The entered number must be non-blank and pass
        /// ValidateICCMaterialDefault, and its description entries must not both be empty. Success
        /// finishes the milestone with the number as entered and the first description entry.
        /// </summary>
        private async Task<LNGControllerResult> ProcessAddMaterial(int what, object data)
        {
            if (what == (int)UserEvents.Submit)
            {
                string materialNumberText = Convert.ToString(data);
                // IsNullOrWhiteSpace already covers the null and empty cases that IsNullOrEmpty
                // tests.
                if (string.IsNullOrEmpty(materialNumberText) || string.IsNullOrWhiteSpace(materialNumberText))
                {
                    return GetControllerResult(LNGControllerResult.ResultCode.ShowError, "AddMaterial", LNGResourceManager.Instance.GetString("errMandTitle"));
                }
                Dictionary<string, object> diResult = await ValidateICCMaterialDefault(materialNumberText.Trim());
                string message = diResult["ErrorMsg"] as string;
                string[] materialdescription = diResult["MaterialDescription"] as string[];
                if (!string.IsNullOrWhiteSpace(message))
                {
                    return GetControllerResult(LNGControllerResult.ResultCode.ShowError, "AddMaterial", message);
                }
                // Both entries of the description array are tested. A result with neither a
                // description nor a second entry is reported as invalidMatNo.
                if (string.IsNullOrEmpty(materialdescription[0]) && string.IsNullOrEmpty(materialdescription[1]))
                {
                    return GetControllerResult(LNGControllerResult.ResultCode.ShowError, "AddMaterial", LNGResourceManager.Instance.GetString("invalidMatNo"));
                }
                LNGControllerResult.ResultCode result = LNGControllerResult.ResultCode.FinishMilestone;
                string strresult = "AddMaterial";
                Dictionary<string, string> diResults = new Dictionary<string, string>();
                diResults.Add("Material", materialNumberText);
                diResults.Add("MaterialDescription", materialdescription[0]);
                return GetControllerResult(result, strresult, diResults);
            }
            return null;
        }

        /// <summary>
        /// Process action for Nicc events in Plant Inventory Process 
        /// </summary>
        /// <param name="what"></param>
        /// <param name="data"></param>
        /// <returns></returns>
        private async Task<LNGControllerResult> ProcessNiccFragment(int what, object data)
        {
            if (what == (int)UserEvents.MaterialFocusChange)
            {
                return await ProcessMaterialFocusChange(data);
            }
            if (what == (int)UserEvents.ProcessNiccMaterial)
            {
                return await ProcessNiccMaterial(data);
            }
            if (what == (int)UserEvents.ProcessNippMaterial)
            {
                Dictionary<string, object> diInputs = (Dictionary<string, object>)data;
                // The NIPP check allows unknown codes in the lookup. A known product replaces the
                // typed number with the product's Code before finishing. An unknown-flagged
                // product goes back to the view for the unknown material alert, and no match asks
                // whether to accept an unknown material.
                Draravo.LiMA_NG.Business.DataObjects.Product objProduct = await Draravo.LiMA_NG.Business.DataObjects.Product.GetProductByNumber(Convert.ToString(diInputs["MaterialNumber"]), true, false, null, false);
                if (objProduct != null && !string.IsNullOrWhiteSpace(objProduct.Code))
                {
                    if (objProduct.IsUnknownMaterial)
                    {
                        //Call for popup UnknwonMaterial Alert
                        return GetControllerResult(LNGControllerResult.ResultCode.ShowMessage, "ProcessNippMaterial", diInputs);
                    }
                    diInputs["MaterialNumber"] = objProduct.Code;
                    return GetControllerResult(LNGControllerResult.ResultCode.FinishWithResult, "Display", diInputs);
                }
                return GetControllerResult(LNGControllerResult.ResultCode.ShowMessage, "ProcessNiccMaterial", LNGResourceManager.Instance.GetString("AcceptUnknownMaterial"));
            }
            if (what == (int)UserEvents.UnKnownMaterial)
            {
                // Runs after the user accepts an unknown material number and registers it through
                // the NIPP helper before finishing.
                NIPPController.CreateUnknownProduct(Convert.ToString(data));
                return GetControllerResult(LNGControllerResult.ResultCode.FinishWithResult, "UnKnownMaterial");
            }
            return null;
        }

        /// <summary>
        /// Checks that material and quantity are present and that the quantity is a non-zero
        /// integer, then validates the material for the backend. On success the description array
        /// goes back to the view.
        /// </summary>
        private async Task<LNGControllerResult> ProcessNiccMaterial(object data)
        {
            string message = string.Empty;
            string[] materialdescription = new string[2]; ;
            Dictionary<string, object> diResult = (Dictionary<string, object>)data;
            if (string.IsNullOrWhiteSpace(Convert.ToString(diResult["MaterialNumber"])))
            {
                return GetControllerResult(LNGControllerResult.ResultCode.ShowError, "MaterialErrorText", LNGResourceManager.Instance.GetString("errMandTitle"));
            }
            if (string.IsNullOrWhiteSpace(Convert.ToString(diResult["Quantity"])))
            {
                return GetControllerResult(LNGControllerResult.ResultCode.ShowError, "QuantityErrorText", LNGResourceManager.Instance.GetString("errMandTitle"));
            }
            int quantity = 0;
            // Int32.TryParse leaves 0 on failure, so "abc" and "2.5" are refused with
            // QuantityGreatherThanZero just like "0".
            Int32.TryParse(Convert.ToString(diResult["Quantity"]), out quantity);
            if (quantity == 0)
            {
                return GetControllerResult(LNGControllerResult.ResultCode.ShowError, "QuantityErrorText", LNGResourceManager.Instance.GetString("QuantityGreatherThanZero"));
            }
            if (ConfigurationManager.Instance.ConfiguredBackendType.IsNIPP)
            {
                Tuple<CommonBase.MaterialValidationResultCodes, string, string> tupResult = await ValidateNIPPMaterial(Convert.ToString(diResult["MaterialNumber"]), Convert.ToInt32(diResult["IsICC"]));
                // The NIPP tuple is reordered here: the product code (Item3) becomes entry 0 and
                // the description (Item2) entry 1, which is the reverse of the default path's
                // layout.
                materialdescription = new string[] { tupResult.Item3, tupResult.Item2 };
                // Only Failure stops here, so SaveOrApprove passes through as success. The local
                // message stays empty on the NIPP path, so the check below only applies to the
                // default validation.
                if (tupResult.Item1 == CommonBase.MaterialValidationResultCodes.Failure)
                {
                    return GetControllerResult(LNGControllerResult.ResultCode.ShowError, "ProcessNiccMaterial", tupResult.Item2);
                }
            }
            else
            {
                Dictionary<string, object> diNICCResult = await ValidateNICCMaterialDefault(Convert.ToString(diResult["MaterialNumber"]), Convert.ToString(diResult["Quantity"]));
                message = diNICCResult["ErrorMsg"] as string;
                materialdescription = diNICCResult["MaterialDescription"] as string[];
            }
            if (!string.IsNullOrWhiteSpace(message))
            {
                return GetControllerResult(LNGControllerResult.ResultCode.ShowError, "ProcessNiccMaterial", message);
            }
            return GetControllerResult(LNGControllerResult.ResultCode.FinishWithResult, "ProcessNiccMaterial", materialdescription);
        }

        /// <summary>
        /// On Impress the NIPP validation result always comes back as ShowError, either to fill an
        /// empty description field or to show the text. Elsewhere the default validation shows an
        /// error, fills an empty description, or returns null when nothing needs to change.
        /// </summary>
        private async Task<LNGControllerResult> ProcessMaterialFocusChange(object data)
        {
            string message = string.Empty;
            string[] materialdescription = new string[2];
            Dictionary<string, object> diResult = (Dictionary<string, object>)data;
            if (ConfigurationManager.Instance.ConfiguredBackendType.IsImpress)
            {
                Tuple<CommonBase.MaterialValidationResultCodes, string, string> tupResult = await ValidateNIPPMaterial(Convert.ToString(diResult["MaterialNumber"]), Convert.ToInt32(diResult["IsICC"]));
                
                // With the description field empty and a successful check with a description, that
                // description is sent under MaterialErrorDescription. Every other outcome, success
                // included, is sent under MaterialErrorText with Item2, which can be an empty
                // string.
                if (Convert.ToBoolean(diResult["descriptionEmpty"]) && tupResult.Item1 == CommonBase.MaterialValidationResultCodes.Success && !string.IsNullOrEmpty(tupResult.Item2))
                {
                    return GetControllerResult(LNGControllerResult.ResultCode.ShowError, "MaterialErrorDescription", tupResult.Item2);
                }
                return GetControllerResult(LNGControllerResult.ResultCode.ShowError, "MaterialErrorText", tupResult.Item2);
            }
            // The default validation can write an unknown Material row for an unrecognized number,
            // depending on AllowUnknownProdCodes, so leaving the field may already add the
            // material to the table.
            Dictionary<string, object> diNICCResult = await ValidateNICCMaterialDefault(Convert.ToString(diResult["MaterialNumber"]), Convert.ToString(diResult["Quantity"]));
            message = diNICCResult["ErrorMsg"] as string;
            materialdescription = diNICCResult["MaterialDescription"] as string[];
            if (!string.IsNullOrWhiteSpace(message))
            {
                return GetControllerResult(LNGControllerResult.ResultCode.ShowError, "MaterialErrorText", message);
            }
            if (Convert.ToBoolean(diResult["descriptionEmpty"]) && !string.IsNullOrEmpty(materialdescription[0]))
            {
                return GetControllerResult(LNGControllerResult.ResultCode.ShowError, "MaterialErrorDescription", Convert.ToString(materialdescription[0]));
            }
            return null;
        }
     
        /// <summary>
        /// Process action for ICC events in Plant Inventory Process
        /// </summary>
        /// <param name="what"></param>
        /// <param name="data"></param>
        /// <returns></returns>
        private async Task<LNGControllerResult> ProcessIccFragment(int what, object data)
        {
            if (what == (int)UserEvents.BarcodeFocusChange)
            {
                Dictionary<string, object> diInputs = (Dictionary<string, object>)data;
                string message = ValidateDuplicateBarcode(diInputs["lstBarcode"] as List<string>, Convert.ToString(diInputs["Barcode"]));
                if (!string.IsNullOrWhiteSpace(message))
                {
                    return GetControllerResult(LNGControllerResult.ResultCode.ShowError, "BarcodeFocusChange", message);
                }
                Tuple<bool, string> tupResult = ValidateBarcode(Convert.ToString(diInputs["Barcode"]));

                // A valid barcode finishes only when IsRequriedConform holds a value. A valid
                // barcode without it falls through to the end and returns DoNothingResult.
                if (tupResult.Item1 && !(string.IsNullOrEmpty(Convert.ToString(diInputs["IsRequriedConform"]))))
                {
                    return GetControllerResult(LNGControllerResult.ResultCode.FinishWithResult, "BarcodeFocusChange");
                }
                else if (!tupResult.Item1)
                {
                    return GetControllerResult(LNGControllerResult.ResultCode.ShowError, "BarcodeFocusChange", tupResult.Item2.Trim());
                }
            }
            if (what == (int)UserEvents.ProcessManualData)
            {
                Dictionary<string, object> diResult = data as Dictionary<string, object>;
                if (string.IsNullOrWhiteSpace(Convert.ToString(diResult["BarcodeCode"])))
                {
                    return GetControllerResult(LNGControllerResult.ResultCode.ShowError, "Barcode", LNGResourceManager.Instance.GetString("errMandTitle"));
                }
                if (string.IsNullOrWhiteSpace(Convert.ToString(diResult["ReBarcodeCode"])) && Convert.ToBoolean(diResult["IsReEnterBarcode"]))
                {
                    return GetControllerResult(LNGControllerResult.ResultCode.ShowError, "ReEnterBarcode", LNGResourceManager.Instance.GetString("errMandTitle"));
                }
                // The product code requirement is read from the DeliverCylinder section with an
                // ordinal, case-insensitive comparison against "Yes".
                string AskForProductCode = ConfigurationManager.Instance.GetKeyAsString("DeliverCylinder\\AskForProductCode");
                if (AskForProductCode.Equals("Yes", StringComparison.OrdinalIgnoreCase) && string.IsNullOrEmpty(Convert.ToString(diResult["MaterialNumber"])))
                {
                    return GetControllerResult(LNGControllerResult.ResultCode.ShowError, "MaterialNumberMandate", LNGResourceManager.Instance.GetString("errMandTitle"));
                }
                if (Convert.ToBoolean(diResult["IsReEnterBarcode"]) && !string.Equals(Convert.ToString(diResult["BarcodeCode"]), Convert.ToString(diResult["ReBarcodeCode"])))
                {
                    return GetControllerResult(LNGControllerResult.ResultCode.ShowError, "BarcodeMisMatch", "Barcode Does not Match!");
                }         
                if (Convert.ToBoolean(diResult["IsReEnterBarcode"]))
                {
                    // The two entries were already required to match above, so validating the
                    // re-entered barcode checks the same value, and any error is shown on the
                    // re-entry field.
                    Tuple<bool, string> tupResult = ValidateBarcode(Convert.ToString(diResult["ReBarcodeCode"]));
                    if (!tupResult.Item1)
                    {
                        return GetControllerResult(LNGControllerResult.ResultCode.ShowError, "ReEnterBarcode", tupResult.Item2);
                    }
                }
                else
                {
                    Tuple<bool, string> tupResult = ValidateBarcode(Convert.ToString(diResult["BarcodeCode"]));
                    if (!tupResult.Item1)
                    {
                        return GetControllerResult(LNGControllerResult.ResultCode.ShowError, "Barcode", tupResult.Item2);
                    }
                }                
                // When a product code is required and given, the ICC material check decides the
                // result and the description array is returned to the view. Otherwise the view
                // goes on to the online container check.
                if (AskForProductCode.Equals("Yes", StringComparison.OrdinalIgnoreCase) && (!string.IsNullOrEmpty(Convert.ToString(diResult["MaterialNumber"]))))
                {
                    Tuple<string[], string> tupIccDetailsResult = await ValidateICCMaterial(Convert.ToString(diResult["MaterialNumber"]));
                    if (!string.IsNullOrWhiteSpace(tupIccDetailsResult.Item2))
                    {
                        return GetControllerResult(LNGControllerResult.ResultCode.ShowError, "ProcessIccMaterial", tupIccDetailsResult.Item2);
                    }
                    return GetControllerResult(LNGControllerResult.ResultCode.FinishWithResult, "ProcessIccMaterial", tupIccDetailsResult.Item1);
                }
                return GetControllerResult(LNGControllerResult.ResultCode.FinishWithResult, "ProcessOnlineContainerCheck");
            }
            if (what == (int)UserEvents.PlantInventoryInfo)
            {
                plantInventoryInfo = data as PlantInventoryInfo;
            }

            return LNGControllerResult.DoNothingResult;
        }

        /// <summary>
        /// Validate barcode exists or not
        /// </summary>
        /// <param name="lstBarcode"></param>
        /// <param name="barcode"></param>
        /// <returns></returns>
        private string ValidateDuplicateBarcode(List<string> lstBarcode, string barcode)
        {
            if (lstBarcode != null && lstBarcode.Count > 0)
            {
                if (lstBarcode.Contains(barcode.Trim()))
                {
                    return LNGResourceManager.Instance.GetString("BarcodeMessage");
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// Save the quantity which is entered
        /// </summary>
        /// <param name="what"></param>
        /// <param name="data"></param>
        /// <returns></returns>
        private LNGControllerResult ProcessQuantity(int what, object data)
        {
            if (what == (int)UserEvents.Submit)
            {
                LNGControllerResult LNGMessIndikator = ValidateUserInput((int)Views.Quantity, data);
                if (LNGMessIndikator.Result == LNGControllerResult.ResultCode.FinishWithResult)
                {
                    plantInventoryInfo.Quantity = Convert.ToString(data);
                    // The value was already accepted by ValidateQuantity as a positive int, so the
                    // conversion yields that number.
                    InsertPlantInventory(Convert.ToInt32(data));                    
                }
                return LNGMessIndikator;
            }
            return null;
        }

        /// <summary>
        /// Writes the expected quantity. Without a header it creates one with the next
        /// PlantInventory key, the current location and the vendor, and with a header it updates
        /// quantity_actual on the existing row.
        /// </summary>
        private void InsertPlantInventory(int quantity)
        {
            if (plantInventoryInfo.PlantInventoryId == 0)
            { 
                var plantId = ConfigurationController.CurrentUser.plantId;
                var selectedPlantId = dataAccessManager.GetPlantId(plantId);                
                int primarykey = dataAccessManager.GetPrimaryKeyValue("PlantInventory") + 1;
                plantInventoryInfo.PlantInventoryId = primarykey;
                int locationId = dataAccessManager.GetStoragelocationId(plantInventoryInfo.LocationType);
                dataAccessManager.PlantInventoryData(primarykey, locationId, selectedPlantId, quantity, 0, null, plantInventoryInfo.VendorNo, 0, string.Empty);                
            }
            else
            {
                PlantInventory objPlantInventoy = dataAccessManager.GetPlantInventoryData(plantInventoryInfo.PlantInventoryId);
                objPlantInventoy.quantity_actual = quantity;
                dataAccessManager.UpsertPlantInventory(objPlantInventoy);
            }
        }

        /// <summary>
        /// View Event for Vendor Number in Plant Inventory Process
        /// </summary>
        /// <param name="what"></param>
        /// <param name="data"></param>
        /// <returns></returns>
        private LNGControllerResult ProcessVendorNumber(int what, object data)
        {
            if (what == (int)UserEvents.Submit)
            {
                LNGControllerResult LNGMessIndikator = ValidateUserInput((int)Views.VendorNumber, data);
                if (LNGMessIndikator.Result == LNGControllerResult.ResultCode.FinishWithResult)
                {
                    plantInventoryInfo.VendorNo = Convert.ToString(data);
                }
                return LNGMessIndikator;
            }
            return null;
        }

        /// <summary>
        /// View Event for Location selection in Plant Inventory Process
        /// </summary>
        /// <param name="what"></param>
        /// <param name="data"></param>
        /// <returns></returns>
        private LNGControllerResult ProcessSearchLocation(int what, object data)
        {
            if (what == (int)UserEvents.Submit || what == (int)UserEvents.Scan)
            {
                LNGControllerResult LNGMessIndikator = ValidateUserInput((int)Views.SearchLocation, data);
                if (LNGMessIndikator.Result == LNGControllerResult.ResultCode.FinishWithResult)
                {
                    if (data is string)
                    {
                        plantInventoryInfo.LocationType = Convert.ToString(data);
                        return LNGMessIndikator;
                    }
                    plantInventoryInfo.LocationType = Convert.ToString((data as Dictionary<string, object>)["ScannedReference"]);                  
                }
                return LNGMessIndikator;
            }
            // Cancel removes the location entry and all item rows of the current header, then
            // clears the shared state so the next start begins a new count.
            if (what == (int)UserEvents.Cancel)
            {
                dataAccessManager.DeleteLocationEntry();
                dataAccessManager.DeletePlantInventoryItems(plantInventoryInfo.PlantInventoryId);
                plantInventoryInfo.LocationType = string.Empty;
                plantInventoryInfo.VendorNo = string.Empty;
                plantInventoryInfo.Quantity = string.Empty;
                plantInventoryInfo.PlantInventoryId = 0;
                return GetControllerResult(LNGControllerResult.ResultCode.FinishWithResult, "Cancel", ProcessFlowConstants.actionResultCode.ACTION_RESULT_CANCEL);
            }
            return null;
        }

        /// <summary>
        /// Validate User Input for Plant Inventory Process
        /// </summary>
        /// <param name="who"></param>
        /// <param name="what"></param>
        /// <returns></returns>
        public override LNGControllerResult ValidateUserInput(int who, object what)
        {
            if (who == (int)Views.SearchLocation)
            {
                return ValidateLocationDetails(what);
            }
            if (who == (int)Views.VendorNumber)
            {
                return ValidateVendorNumber(Convert.ToString(what));
            }
            if (who == (int)Views.Quantity)
            {
                return ValidateQuantity(Convert.ToString(what));
            }
            return ValidateUserInputDefault(who, what);            
        }

        /// <summary>
        /// Validate Quantity 
        /// </summary>
        /// <param name="plantQuantity"></param>
        /// <returns></returns>
        private LNGControllerResult ValidateQuantity(string plantQuantity)
        {
            if (string.IsNullOrEmpty(plantQuantity))
            {
                return GetControllerResult(LNGControllerResult.ResultCode.ShowError, "Quantity", LNGResourceManager.Instance.GetString("ErrQuantity"));
            }
            int quantity = 0;
            Int32.TryParse(plantQuantity, out quantity);
            if (quantity <= 0)
            {
                return GetControllerResult(LNGControllerResult.ResultCode.ShowError, "Quantity", LNGResourceManager.Instance.GetString("QuantityGreatherThanZero"));
            }
            return GetControllerResult(LNGControllerResult.ResultCode.FinishWithResult, string.Empty, ProcessFlowConstants.actionResultCode.ACTION_RESULT_OK);
        }

        /// <summary>
        /// Validate Vendor Number 
        /// </summary>
        /// <param name="what"></param>
        /// <returns></returns>
        private LNGControllerResult ValidateVendorNumber(string what)
        {
            // Blank or whitespace-only vendor numbers are refused, and any other text is accepted
            // unchanged.
            if (string.IsNullOrWhiteSpace(what))
            {
                return GetControllerResult(LNGControllerResult.ResultCode.ShowError, "VendorNumber", LNGResourceManager.Instance.GetString("ErrVendorNo"));
            }
            return GetControllerResult(LNGControllerResult.ResultCode.FinishWithResult, string.Empty, ProcessFlowConstants.actionResultCode.ACTION_RESULT_OK);
        }

        /// <summary>
        /// Validate Location
        /// </summary>
        /// <param name="what"></param>
        /// <returns></returns>
        private LNGControllerResult ValidateLocationDetails(object what)
        {
            if (what is string && string.Equals(Convert.ToString(what), LNGResourceManager.Instance.GetString("MsgSelectLocation")))
            {
                return GetControllerResult(LNGControllerResult.ResultCode.ShowError, string.Empty, LNGResourceManager.Instance.GetString("ErrSearchlocation"));
            }
            if (what is Dictionary<string, object>)
            {
                List<string> locationList = (what as Dictionary<string, object>)["Location"] as List<string>;
                string scannedreference = (what as Dictionary<string, object>)["ScannedReference"] as string;
                if (!locationList.Contains(scannedreference))
                {
                    return GetControllerResult(LNGControllerResult.ResultCode.ShowMessage, "Scan", LNGResourceManager.Instance.GetString("ErrLocation"));
                }
            }
            return GetControllerResult(LNGControllerResult.ResultCode.FinishWithResult, string.Empty, ProcessFlowConstants.actionResultCode.ACTION_RESULT_OK);
        }

        /// <summary>
        /// Get Interaction data for Plant Inventory Process
        /// </summary>
        /// <param name="data">object data</param>
        /// <param name="who">base user event</param>
        /// <param name="what">user event items</param>
        /// <returns>Dictionary of Key-value pair</returns>
        public override async Task<Dictionary<string, object>> GetInteractionData(object data, int who = 0, int what = 0)
        {
            if (who == (int)Views.SearchLocation)
            {
                return GetLocationData();
            }
            if (who == (int)Views.VendorNumber)
            {
                Dictionary<string, object> diInpts = new Dictionary<string, object>();
                diInpts.Add("VendorNumber", plantInventoryInfo.VendorNo);
                return diInpts;
            }
            if (who == (int)Views.Quantity)
            {
                Dictionary<string, object> diQuantity = new Dictionary<string, object>();
                diQuantity.Add("Quantity", plantInventoryInfo.Quantity);
                return diQuantity;
            }
            // Gives the view the current connectivity state, queried fresh for each request.
            if (who == (int)Views.IccFragment && what == (int)UserEvents.CheckConnectivity)
            {
                Dictionary<string, object> diConnection = new Dictionary<string, object>();
                diConnection.Add("CheckConnectivity", CheckForConnectivity());
                return diConnection;
            }
            if (who == (int)Views.IccFragment && what == (int)UserEvents.OnlineContainerCheck)
            {
                Dictionary<string, object> diCheckContainer = new Dictionary<string, object>();
                // On non-LiMA5 backends OnlineContainerCheck gives null, and that null is what the
                // dictionary holds.
                Tuple<string, List<string>> lstCheckContainer = await OnlineContainerCheck(Convert.ToString(data));
                diCheckContainer.Add("OnlineContainerCheck", lstCheckContainer);
                return diCheckContainer;
            }
            if (who == (int)Views.IccFragment && what == (int)UserEvents.PlantInventoryInfo)
            {
                Dictionary<string, object> diCheckContainer = new Dictionary<string, object>();
                diCheckContainer.Add("PlantInventoryInfo", plantInventoryInfo);
                return diCheckContainer;
            }
            if (who == (int)Views.ListAdapter && what == (int)UserEvents.MaterialDetails)
            {
                return await GetMaterialDetails(data);
            }
            if (who == (int)Views.ListAdapter && what == (int)UserEvents.MaterialType)
            {
                // The material type is only looked up on LiMA5, and other backends return null
                // instead of a dictionary.
                if (ConfigurationManager.Instance.ConfiguredBackendType.IsLiMA5)
                {
                    int matType = new CoreDirectDelvieryProcess().GetMaterialType(Convert.ToString(data));
                    Dictionary<string, object> diResult = new Dictionary<string, object>();
                    diResult.Add("MaterialType", matType);
                    return diResult;
                }
                return null;
            }
            if (who == (int)Views.MainActivity && what == (int)UserEvents.OnlineContainerCheck)
            {
                Dictionary<string, object> diCheckContainer = new Dictionary<string, object>();
                Tuple<string, List<string>> lstCheckContainer = await OnlineContainerCheck(Convert.ToString(data));
                diCheckContainer.Add("OnlineContainerCheck", lstCheckContainer);
                diCheckContainer.Add("PlantInventoryInfo", plantInventoryInfo);
                return diCheckContainer;
            }
            if (who == (int)Views.MainActivity && what == (int)UserEvents.MaterialId)
            {
                Draravo.LiMA_NG.Business.DataObjects.Product objProduct = await Draravo.LiMA_NG.Business.DataObjects.Product.GetProductByNumber(Convert.ToString(data), false, false, null, false);
                int matId = 0;
                if (objProduct != null)
                {
                    matId = objProduct.Id;
                }
                Dictionary<string, object> diResult = new Dictionary<string, object>();
                diResult.Add("MaterialId", matId);
                return diResult;
            }
            // Default data for the main screen: the chosen location type and vendor number.
            if (who == (int)Views.MainActivity)
            {
                Dictionary<string, object> diResult = new Dictionary<string, object>();
                diResult.Add("Location", plantInventoryInfo.LocationType);
                diResult.Add("VendorNumber", plantInventoryInfo.VendorNo);
                return diResult;
            }
            return null;
        }

        /// <summary>
        /// Builds material display data. On NIPP all three keys are always present. On other
        /// backends the keys are present for a known product or for a cylinder without one, and
        /// otherwise the dictionary is empty, so callers must expect missing keys.
        /// </summary>
        private async Task<Dictionary<string, object>> GetMaterialDetails(object data)
        {
            Dictionary<string, object> diResult = new Dictionary<string, object>();
            Dictionary<string, object> diInputs = (Dictionary<string, object>)data;
            if (ConfigurationManager.Instance.ConfiguredBackendType.IsNIPP)
            {
                Draravo.LiMA_NG.Business.DataObjects.Product objProduct = await Draravo.LiMA_NG.Business.DataObjects.Product.GetProductByNumber(Convert.ToString(diInputs["MaterialNumber"]), false, false, null, false);
                diResult.Add("MaterialNumber", objProduct != null ? objProduct.Code : "UNKNOWN");
                diResult.Add("Uom", string.Empty);
                // A found product with an empty description shows the NoMatDescAvailable text,
                // even if flagged unknown. A found, known product shows its description, and an
                // unknown product with text, or no product at all, shows an empty description.
                if (objProduct !=null && string.IsNullOrEmpty(objProduct.Description))
                {
                    diResult.Add("MaterialDescription", LNGResourceManager.Instance.GetString("NoMatDescAvailable"));
                }
                else
                {
                    diResult.Add("MaterialDescription", (objProduct != null && !objProduct.IsUnknownMaterial) ? objProduct.Description : string.Empty);
                }
            }
            else
            {
                Draravo.LiMA_NG.Business.DataObjects.Product objProduct = await Draravo.LiMA_NG.Business.DataObjects.Product.GetProductByNumber(Convert.ToString(diInputs["MaterialNumber"]), false, false, null, false);
                if (objProduct != null && objProduct.Id != 0)
                {
                    diResult.Add("MaterialNumber", objProduct.Code);
                    diResult.Add("Uom", objProduct.UOM);
                    diResult.Add("MaterialDescription", objProduct.Description);
                }
                else
                {
                    if (Convert.ToBoolean(diInputs["IsICC"]))
                    {
                        diResult.Add("MaterialNumber", "UNKNOWN");
                        diResult.Add("Uom", string.Empty);
                        diResult.Add("MaterialDescription", string.Empty);
                    }
                }
            }
            return diResult;
        }

        /// <summary>
        /// Get Location Details for Plant Inventory Process
        /// </summary>
        /// <returns></returns>
        private Dictionary<string, object> GetLocationData()
        {
            int position = 0;
            List<string> locationlist = new List<string>();
            locationlist.Add(LNGResourceManager.Instance.GetString("MsgSelectLocation"));
            List<StorageLocation> locations = dataAccessManager.GetStorageLocation();
            if (locations != null && locations.Count > 0)
            {
                // Example: saved type "B" with stored types "A","B" gives the list [prompt, "A",
                // "B"] and position 2.
                locationlist.AddRange(locations.Select((i) => { return i.location_type; }).ToList());
            }
            if (!string.IsNullOrWhiteSpace(plantInventoryInfo.LocationType))
            {
                position = locationlist.IndexOf(plantInventoryInfo.LocationType);
            }
            Dictionary<string, object> diResult = new Dictionary<string, object>();
            diResult.Add("Location", locationlist);
            diResult.Add("Position", position);
            return diResult;
        }
        #endregion

        #region private members

        /// <summary>
        /// Get name of the base class
        /// </summary>
        /// <returns>string</returns>
        protected override string GetName()
        {
            return "PlantInventoryController";
        }

        /// <summary>
        /// Connectivity for the application
        /// </summary>
        /// <returns>Boolean</returns>
        private bool CheckForConnectivity()
        {
            IntegrationManager objIntegrationManager = new IntegrationManager();
            return objIntegrationManager.CheckForConnectivity();
        }

        /// <summary>
        /// Validate NICC material
        /// Enhanced for gas container details
        /// </summary>
        /// <param name="materialNumber"></param>
        /// <param name="quantityNumber"></param>
        /// <returns></returns>
        private async Task<Dictionary<string, object>> ValidateNICCMaterialDefault(string materialNumber, string quantityNumber)
        {
            string message = string.Empty;
            bool useUnknownMaterialCodes = false;
            var allowUnkwnProdCodes = ConfigurationManager.Instance.GetKeyAsString("Inventory\\AllowUnknownProdCodes");
            string[] description = new string[2];
            float inputQuantity = 0;
            if (!string.IsNullOrEmpty(quantityNumber))
            {
                // Convert.ToSingle uses the current culture and throws for non-numeric text. A
                // value of 0 or less sets the message but the checks continue.
                inputQuantity = Convert.ToSingle(quantityNumber);
                if (inputQuantity <= 0)
                {
                    message = LNGResourceManager.Instance.GetString("QuantityGreatherThanZero");
                }
            }

            bool b = ConfigurationManager.Instance.checkByKeyInSection("EnterCylinder", "ProdCodeFixed", "Yes");
            var prodCodeSize = ConfigurationManager.Instance.GetKeyAsString("EnterCylinder\\ProdCodeSize");
            // Example: with ProdCodeFixed "Yes" and ProdCodeSize "8", a nine-character number is
            // refused at once with the size in the message.
            if (b && (materialNumber.Length > Convert.ToInt32(prodCodeSize)))
            {
                Dictionary<string, object> dictInfo1 = new Dictionary<string, object>();
                dictInfo1.Add("ErrorMsg", string.Format(LNGResourceManager.Instance.GetString("InvalidProductCodeSize"), prodCodeSize));
                dictInfo1.Add("MaterialDescription", description);
                return dictInfo1;
            }
            Draravo.LiMA_NG.Business.DataObjects.Product objProduct = await Draravo.LiMA_NG.Business.DataObjects.Product.GetProductByNumber(materialNumber, useUnknownMaterialCodes, false, null, false);
            if (objProduct != null && objProduct.Id != 0)
            {
                // For material types "01", "03" and "05" a quantity containing "." is refused.
                // Other types accept decimal quantities.
                if (objProduct.MaterialType == "01" || objProduct.MaterialType == "03" || objProduct.MaterialType == "05")
                {
                    if (quantityNumber.Contains("."))
                    {
                        message = LNGResourceManager.Instance.GetString("PleaseEnterValidQuantityNumber");
                    }
                }
                // IndoFollowUp 0 fills the description for types "01", "02", "03" and "05". Any
                // other value of IndoFollowUp replaces the message with
                // PleaseEnterValidNiccMatNum. Other types with IndoFollowUp 0 leave the
                // description entries null.
                if (objProduct.IndoFollowUp == 0)
                {
                    if (objProduct.MaterialType == "01" || objProduct.MaterialType == "02" || objProduct.MaterialType == "03" || objProduct.MaterialType == "05")
                    {
                        if (!string.IsNullOrWhiteSpace(objProduct.Description))
                        {
                            description[0] = objProduct.Description;
                            description[1] = string.Empty;
                        }
                        else
                        {
                            description[0] = string.Empty;
                            description[1] = string.Empty;
                        }
                    }
                }
                else
                {
                    message = LNGResourceManager.Instance.GetString("PleaseEnterValidNiccMatNum");
                }
            }
            else
            {
                // The comparison with "No" is exact and case-sensitive, so any other setting lets
                // an unknown number through.
                if (allowUnkwnProdCodes.Equals("No"))
                {
                    Dictionary<string, object> dictInfo = new Dictionary<string, object>();
                    dictInfo.Add("ErrorMsg", LNGResourceManager.Instance.GetString("invalidMatNo"));
                    dictInfo.Add("MaterialDescription", description);
                    return dictInfo;
                }

                // The new unknown Material gets the current maximum key plus one, for example 42
                // when the maximum is 41, and is stored with type "01", icc_container 0 and
                // purge_flag 1.
                var primaryKey = dataAccessManager.GetPrimaryKeyValue("Material");
                dataAccessManager.UpsertMaterial(new Material() { id = primaryKey + 1, sales_uom = string.Empty, volume_uom = string.Empty, material_number = materialNumber, is_unknown_material = 1, material_type = "01", icc_container = 0, purge_flag = 1 });
                description[0] = string.Empty;
                description[1] = string.Empty;
            }            
            Dictionary<string, object> diResultData = new Dictionary<string, object>();
            diResultData.Add("ErrorMsg", message);
            diResultData.Add("MaterialDescription", description);
            return diResultData;
        }

        /// <summary>
        /// Validate Barcode in Plant Inventory Process
        /// </summary>
        /// <param name="barcode"></param>
        /// <returns></returns>
        private Tuple<bool, string> ValidateBarcode(string barcode)
        {
            bool useTempTag = ConfigurationManager.Instance.checkByKeyInSection("EnterCylinder", "UseTempTag", "Yes");
            bool serialNbrValidation = ConfigurationManager.Instance.checkByKeyInSection("EnterCylinder", "SerialNbrValidation", "Yes");
            bool persistTempTag = false;
            // The ValidSerialChar setting is checked with the barcode as value, and a barcode that
            // fails it is refused before any other rule.
            if (!ConfigurationManager.Instance.checkByKeyInSection("EnterCylinder", "ValidSerialChar", barcode))
            {
                return new Tuple<bool, string>(false, LNGResourceManager.Instance.GetString("InvalidBarcodeScanned"));
            }
            // With UseTempTag "Yes" a barcode starting with a temporary-tag prefix is judged only
            // by ValidateTempTagValues, and the length, prefix and existence checks below do not
            // run for it.
            if (serialNbrValidation && useTempTag)
            {
                persistTempTag = ValidateTempTagConfigurations(barcode);
            }
            if (persistTempTag)
            {
                return ValidateTempTagValues(barcode);
            }
            if (useTempTag)
            {
                persistTempTag = ValidateTempTagConfigurations(barcode);
            }
            if (persistTempTag)
            {
                return ValidateTempTagValues(barcode);
            }
            bool b = ConfigurationManager.Instance.checkByKeyInSection("EnterCylinder", "SerialNbrFixed", "Yes");
            if (b)
            {
                // SerialNbrSize holds allowed lengths separated by ";". Example: "10;12" refuses
                // an 11-character barcode with the message text "10 or 12".
                string sn_Sixe = ConfigurationManager.Instance.checkByKeyInSection("EnterCylinder", "SerialNbrSize");
                List<string> values = sn_Sixe.ToString().Split(';').ToList();
                if (!values.Any(x => x.Equals(barcode.Length.ToString())))
                {
                    return new Tuple<bool, string>(false, string.Format(LNGResourceManager.Instance.GetString("errorBarcodeMustBeOflength"), sn_Sixe.ToString().Replace(";", " or ")));
                }
            }
            List<string> invalidBarcodePrefix = dataAccessManager.GetInvalidBarcodeType();
            // With SerialNbrValidation "Yes" an invalid prefix gives ErrorTempTagNotAllowed, and
            // the barcode must also start with one of the default prefixes. An empty default
            // prefix list therefore refuses every barcode, while a null list skips that check.
            if (serialNbrValidation)
            {
                if (invalidBarcodePrefix != null && invalidBarcodePrefix.Any((prefix) => barcode.StartsWith(prefix)))
                {
                    return new Tuple<bool, string>(false, LNGResourceManager.Instance.GetString("ErrorTempTagNotAllowed"));
                }
                List<string> xprefixes = dataAccessManager.GetBarcodeDefaultPrefixes();
                if (xprefixes != null && !xprefixes.Any((prefix) => barcode.StartsWith(prefix)))
                {
                    return new Tuple<bool, string>(false, LNGResourceManager.Instance.GetString("invalidBarCode"));
                }
            }
            else
            {
                if (invalidBarcodePrefix != null && invalidBarcodePrefix.Any((prefix) => barcode.StartsWith(prefix)))
                {
                    return new Tuple<bool, string>(false, LNGResourceManager.Instance.GetString("invalidBarCode"));
                }
            }
            // A barcode already stored in the local data is refused with the same message as an
            // on-screen duplicate.
            if (dataAccessManager.ValidateBarcodeExists(barcode))
            {
                return new Tuple<bool, string>(false, LNGResourceManager.Instance.GetString("BarcodeMessage"));
            }
            return new Tuple<bool, string>(true, "Valid");
        }

        /// <summary>
        /// Validate Temp and Sales tag Values in Plant Inventory Process
        /// </summary>
        /// <param name="barcode"></param>
        /// <returns></returns>
        private Tuple<bool, string> ValidateTempTagValues(string barcode)
        {
            bool tempTagsSize = ConfigurationManager.Instance.checkByKeyInSection("EnterCylinder", "TempTagFixed", "Yes");
            string tagSize = ConfigurationManager.Instance.checkByKeyInSection("EnterCylinder", "TempTagSize");
            string sizesOfTempTag = tagSize.ToString().Replace(";", " or ");
            if (!sizesOfTempTag.Contains(barcode.Length.ToString()) & tempTagsSize)
            {
                return new Tuple<bool, string>(false, LNGResourceManager.Instance.GetString("TempBarcodeMustBeOfLength") + sizesOfTempTag);
            }
            return new Tuple<bool, string>(true, "ValidTempTag");
        }

        /// <summary>
        /// Validate Temp Tag configuration
        /// </summary>
        /// <param name="barcode"></param>
        /// <returns></returns>
        private bool ValidateTempTagConfigurations(string barcode)
        {
            return dataAccessManager.GetTempTagDefaultPrefixes().Any(barcode.ToLower().StartsWith);
        }

        /// <summary>
        /// Validate ICC material
        /// Enhanced for gas container details
        /// </summary>
        /// <param name="materialNumber"></param>
        /// <returns></returns>
        private async Task<Dictionary<string, object>> ValidateICCMaterialDefault(string materialNumber)
        {
            string errorMessage = string.Empty;
            string[] materialdescription = new string[2];
            bool useUnknownMaterialCodes = false;
            Draravo.LiMA_NG.Business.DataObjects.Product objProduct = await Draravo.LiMA_NG.Business.DataObjects.Product.GetProductByNumber(materialNumber, useUnknownMaterialCodes, false, null, false);
            if (objProduct != null && objProduct.Id != 0)
            {
                if (objProduct.MaterialType == "01" && objProduct.IndoFollowUp == 1)
                {
                    if (!string.IsNullOrEmpty(objProduct.Description))
                    {
                        materialdescription[0] = objProduct.Description;
                        materialdescription[1] = string.Empty;
                    }
                }
                else
                {
                    // A found product flagged unknown, or one with an IndoFollowUp value other
                    // than 0 or 1, passes without a message and with both description entries
                    // null.
                    if (!objProduct.IsUnknownMaterial && objProduct.IndoFollowUp == 0)
                    {
                        errorMessage = LNGResourceManager.Instance.GetString("PleaseEnterValidIccMatNum");
                    }
                }
            }
            else
            {
                if (ConfigurationManager.Instance.checkByKeyInSection("DeliverCylinder", "AllowUnknownProdCodes") == "Yes")
                {
                    materialdescription[1] = string.Empty;
                }
                else
                {
                    errorMessage = LNGResourceManager.Instance.GetString("InvalidIccMaterialNumber");
                }
            }

            Dictionary<string, object> diResult = new Dictionary<string, object>();
            diResult.Add("ErrorMsg", errorMessage);
            diResult.Add("MaterialDescription", materialdescription);
            return diResult;
        }

        /// <summary>
        /// Validate ICC material
        /// </summary>
        /// <param name="materialNumber"></param>
        /// <returns></returns>
        private async Task<Tuple<string[], string>> ValidateICCMaterial(string materialNumber)
        {
            if (ConfigurationManager.Instance.ConfiguredBackendType.IsNIPP)
            {
                Tuple<CommonBase.MaterialValidationResultCodes, string, string> tupResult = await ValidateNIPPMaterial(materialNumber, 1);
                if (tupResult.Item1 != CommonBase.MaterialValidationResultCodes.Success)
                {
                    return new Tuple<string[], string>(null, tupResult.Item2);
                }
                // The array order is product code first, then description, the same layout
                // ProcessNiccMaterial builds for NIPP.
                return new Tuple<string[], string>(new string[] { tupResult.Item3, tupResult.Item2 }, string.Empty);
            }
            Dictionary<string, object> diResult = await ValidateICCMaterialDefault(materialNumber);
            string message = diResult["ErrorMsg"] as string;
            return new Tuple<string[], string>(diResult["MaterialDescription"] as string[], message);
        }

        /// <summary>
        /// Get the NICC material number for a GTIN barcode
        /// </summary>
        /// <param name="gtinBarcode"></param>
        /// <returns></returns>
        private Tuple<bool, string> GetMaterialByGtinBarcode(string gtinBarcode)
        {
            Material objMaterial = dataAccessManager.GetMaterialByGTINBarcode(gtinBarcode);
            if (objMaterial != null)
            {
                if (objMaterial.material_type == "01" || objMaterial.material_type == "02" || objMaterial.material_type == "03")
                {
                    if (objMaterial.icc_container == 0)
                    {
                        return new Tuple<bool, string>(true, objMaterial.material_number);
                    }
                }
            }
            return new Tuple<bool, string>(false, LNGResourceManager.Instance.GetString("GtinBarcodeIsNotRecognized"));
        }

        /// <summary>
        /// Validate NICC material
        /// </summary>
        /// <param name="materialNumber"></param>
        /// <param name="quantityNumber"></param>
        /// <returns></returns>
        private async Task<Tuple<bool, string, string[]>> ValidateNiccMaterial(string materialNumber, string quantityNumber)
        {
            Draravo.LiMA_NG.Business.DataObjects.Product objProduct = await Draravo.LiMA_NG.Business.DataObjects.Product.GetProductByNumber(materialNumber, false, false, null, false);
            string[] materialdescription = new string[2];
            float inputQuantity = 0;
            if (!string.IsNullOrEmpty(quantityNumber))
            {
                // Callers here pass "1", so this conversion and the decimal check below never
                // refuse those scans.
                inputQuantity = Convert.ToSingle(quantityNumber);
                if (inputQuantity <= 0)
                {
                    return new Tuple<bool, string, string[]>(false, LNGResourceManager.Instance.GetString("QuantityGreatherThanZero"), null);
                }
            }
            if (objProduct != null && objProduct.Id != 0)
            {
                if (objProduct.MaterialType == "01" || objProduct.MaterialType == "03" || objProduct.MaterialType == "05")
                {
                    if (quantityNumber.Contains("."))
                    {
                        return new Tuple<bool, string, string[]>(false, LNGResourceManager.Instance.GetString("PleaseEnterValidQuantityNumber"), null);
                    }
                }
                if (objProduct.IndoFollowUp == 0)
                {
                    
                    if (objProduct.MaterialType == "01" || objProduct.MaterialType == "02" || objProduct.MaterialType == "03" || objProduct.MaterialType == "05")
                    {
                        if (!string.IsNullOrWhiteSpace(objProduct.Description))
                        {
                            materialdescription[0] = objProduct.Description;
                            materialdescription[1] = string.Empty;
                        }
                        else
                        {
                            materialdescription[0] = string.Empty;
                            materialdescription[1] = string.Empty;
                        }
                    }
                }
                else
                {
                    return new Tuple<bool, string, string[]>(false, LNGResourceManager.Instance.GetString("PleaseEnterValidNiccMatNum"), null);
                }
            }
            else
            {
                // Example: when the current maximum Material key is 41, the unknown material is
                // written with id 42.
                var primaryKey = dataAccessManager.GetPrimaryKeyValue("Material");
                dataAccessManager.UpsertMaterial(new Material() { id = primaryKey + 1, sales_uom = string.Empty, volume_uom = string.Empty, material_number = materialNumber, is_unknown_material = 1, material_type = "01", icc_container = 0, purge_flag = 1 });
                materialdescription[0] = string.Empty;
                materialdescription[1] = string.Empty;
            }
            return new Tuple<bool, string, string[]>(true, string.Empty, materialdescription);
        }

        /// <summary>
        /// Validate scanned NICC material
        /// </summary>
        /// <param name="materialNumber"></param>
        /// <returns></returns>
        private async Task<bool> ValidateScannedNiccMaterial(string materialNumber)
        {
            Draravo.LiMA_NG.Business.DataObjects.Product objProduct = await Draravo.LiMA_NG.Business.DataObjects.Product.GetProductByNumber(materialNumber, false, false, null, false);
            if ((objProduct != null ? objProduct.Id : 0) > 0 && objProduct != null && (objProduct.MaterialType == "01" || objProduct.MaterialType == "03" || objProduct.MaterialType == "05") && objProduct.IndoFollowUp == 0 && !objProduct.IsUnknownMaterial)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Validate scanned HG material
        /// </summary>
        /// <param name="materialNumber"></param>
        /// <returns></returns>
        private async Task<bool> ValidateScannedHgMaterial(string materialNumber)
        {
            Draravo.LiMA_NG.Business.DataObjects.Product objProduct = await Draravo.LiMA_NG.Business.DataObjects.Product.GetProductByNumber(materialNumber, false, false, null, false);
            if ((objProduct != null ? objProduct.Id : 0) > 0 && objProduct != null && (objProduct.MaterialType == "02" && objProduct.IndoFollowUp == 0))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Only LiMA5 runs the container check, passing the barcode with the "PINV" code. Other
        /// backends return null, which the interaction data then holds.
        /// </summary>
        private async Task<Tuple<string, List<string>>> OnlineContainerCheck(string barcode)
        {
            if (ConfigurationManager.Instance.ConfiguredBackendType.IsLiMA5)
            {
                return await new CoreBusinessProcessGenFive().OnlineContainerCheck(barcode, "PINV", null, false, 0);
            }
            return null;
        }

        /// <summary>
        /// NIPP and Impress material check. The tuple holds a result code, the description (or an
        /// error text) and the product code. Unknown codes are accepted in the lookup when the
        /// Inventory setting AllowUnknownProdCodes is "Yes", and a number with no product at all
        /// fails with invalidMatNo.
        /// </summary>
        public async Task<Tuple<CommonBase.MaterialValidationResultCodes, string, string>> ValidateNIPPMaterial(string materialNumber, int isICC)
        {
            string[] materialdescription = new string[3];
            bool impress = ConfigurationManager.Instance.ConfiguredBackendType.IsImpress;
            bool allowUnkwnProdCodes = ConfigurationManager.Instance.checkByKeyInSection("Inventory", "AllowUnknownProdCodes", "Yes");

            //Check to ensure that the Material Number is not exceeding the configured length
            bool b = ConfigurationManager.Instance.checkByKeyInSection("EnterCylinder", "ProdCodeFixed", "Yes");
            var prodCodeSize = ConfigurationManager.Instance.GetKeyAsString("EnterCylinder\\ProdCodeSize");
            // ProdCodeFixed is compared with "Yes" and ProdCodeSize must be an integer string, or
            // Convert.ToInt32 throws.
            if (b && (materialNumber.Length > Convert.ToInt32(prodCodeSize)))
            {
                return new Tuple<CommonBase.MaterialValidationResultCodes, string, string>(CommonBase.MaterialValidationResultCodes.Failure, string.Format(LNGResourceManager.Instance.GetString("InvalidProductCodeSize"), prodCodeSize), string.Empty);
            }
            Draravo.LiMA_NG.Business.DataObjects.Product objProduct = await Draravo.LiMA_NG.Business.DataObjects.Product.GetProductByNumber(materialNumber, allowUnkwnProdCodes, false, null, false);
            if (objProduct != null)
            {
                // The description is taken in the configured language, and an empty result decides
                // below whether the product code is returned at all.
                materialdescription[0] = (objProduct.GetDescription(ConfigurationManager.Instance.LanguageID));
            }
            else
            {
                return new Tuple<CommonBase.MaterialValidationResultCodes, string, string>(CommonBase.MaterialValidationResultCodes.Failure, LNGResourceManager.Instance.GetString("invalidMatNo"), string.Empty);
            }
            if (isICC == 1)
            {
                // On Impress a cylinder entry requires IndoFollowUp 1. Otherwise the result is
                // SaveOrApprove with InvalidIccMatNum as text, which some callers treat as failure
                // and others do not.
                if (impress && objProduct.IndoFollowUp != 1)
                {
                    return new Tuple<CommonBase.MaterialValidationResultCodes, string, string>(CommonBase.MaterialValidationResultCodes.SaveOrApprove, LNGResourceManager.Instance.GetString("InvalidIccMatNum"), string.Empty);
                }
                else
                {
                    if (!string.IsNullOrEmpty(materialdescription[0]))
                    {
                        materialdescription = SetMaterialDescription(materialdescription[0], objProduct.Code);
                    }
                    else
                    {
                        // Without a description the product code is returned only when unknown
                        // codes are allowed. Otherwise both fields are empty even though the
                        // result is Success.
                        materialdescription = allowUnkwnProdCodes ? SetMaterialDescription(string.Empty, objProduct.Code) : SetMaterialDescription(string.Empty, string.Empty);
                    }
                }
            }
            else if (!string.IsNullOrEmpty(materialdescription[0]))
            {
                materialdescription = SetMaterialDescription(materialdescription[0], objProduct.Code);
            }
            else
            {
                materialdescription = allowUnkwnProdCodes ? SetMaterialDescription(string.Empty, objProduct.Code) : SetMaterialDescription(string.Empty, string.Empty);
            }
            return new Tuple<CommonBase.MaterialValidationResultCodes, string, string>(CommonBase.MaterialValidationResultCodes.Success, materialdescription[0], materialdescription[1]);
        }

        /// <summary>
        /// Builds the two-entry array used by ValidateNIPPMaterial: description first, product code
        /// second.
        /// </summary>
        private string[] SetMaterialDescription(string gasCodeDescription, string productCode) 
        {            
            return new string[] { gasCodeDescription, productCode };
        }
        #endregion
    }
}
