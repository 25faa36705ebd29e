/*
 * Serves as the business layer for one delivery or shipment on the device. Most methods hand their
 * arguments to a local-database manager (DataAccessManager) or a delivery data-access object
 * (SingleDeliveryDA), adding the configured backend flags and the current user's language from the
 * ConfigurationManager singleton. A few methods call a backend instead: they download delivery XML
 * through CoreBusinessProcessNIPP or run an online container check through
 * CoreBusinessProcessGenFive. The heavier logic builds print models. GetADRPrintModel merges
 * dangerous-goods lines by UN number and NOS text and sums their weights, and for deliveries with
 * status "D" it asks GetAdrDeliveryItems to recompute the quantities. GetDeliveryPrintModel groups
 * scanned rows per material and pairs serial numbers for the report.
 */
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Xml.Linq;
using Draravo.LiMA_NG.Business.DataObjects;
using Draravo.LiMA_NG.Common;
using Draravo.LiMA_NG.DataAccess;
using Draravo.LiMA_NG.Model;
using static Draravo.LiMA_NG.Common.CommonBase;
using static Draravo.LiMA_NG.Common.NGLog;
using Product = Draravo.LiMA_NG.Model.Product;

namespace Draravo.LiMA_NG.Business.Process
{
    using Delivery = Draravo.LiMA_NG.Model.Delivery;
    /// <summary>
    /// Process class for all single delivery operations
    /// </summary>
    public class SingleDeliveryProcess
    {
        /// <summary>
        /// This is used to make a connection with local database
        /// </summary>
        private DataAccessManager dataAccessManager;

        /// <summary>
        /// This is used to make a connection with local database
        /// </summary>
        private SingleDeliveryDA dataAccess;

        /// <summary>
        /// This is used to make a connection with remote database
        /// </summary>
        private IBusinessBase business;

        /// <summary>
        /// Initializes a new instance of the <see cref="SingleDeliveryProcess"/> class.
        /// </summary>
        public SingleDeliveryProcess()
        {
            // The manager is bound to this one fixed database file, so every method that goes
            // through dataAccessManager reads and writes that file.
            this.dataAccessManager = new DataAccessManager("/storage/emulated/0/LiMA-NG/DB/ng_global.db");
            // dataAccess serves delivery, customer, ADR and product lookups. Several methods below
            // cast it to DataAccessNIPP to reach members that only that type exposes.
            this.dataAccess = new SingleDeliveryDA();
            this.business = new CoreBusinessProcessGenFive();
        }

        /// <summary>
        /// This function will check the existence of delivery for both Actual and Planned.
        /// </summary>
        /// <param name="deliveryNumber">Delivery number which is to be checked.</param>
        public bool IsExistingDelivery(string deliveryNumber)
        {
            try
            {
                // The second argument is always true here, so callers of this method cannot pick
                // the other mode of the manager's check.
                return this.dataAccessManager.IsExistingDelivery(deliveryNumber, true);
            }
            catch (Exception exception) { throw exception; }
        }



       /// <summary>
        ///  This function will return the delivery data for a particular Delivery(No NIPP)
        /// </summary>
        /// <param name="deliveryNumber"></param>
        public Delivery GetSingleDelivery(string deliveryNumber)
        {
            try
            {
                // Both backend flags are read from the configuration at call time, so the same
                // delivery number can be read differently after the configured backend changes.
                return this.dataAccessManager.GetSingleDelivery(deliveryNumber, ConfigurationManager.Instance.ConfiguredBackendType.IsNIPP, ConfigurationManager.Instance.ConfiguredBackendType.IsImpress);
            }
            catch (Exception exception) { throw exception; }
        }

        /// <summary>
        /// Returns the handling-unit mappings stored for a shipment number. There is no try/catch,
        /// so database errors propagate straight to the caller.
        /// </summary>
        public List<HandlingUnitMapping> GetHandlingUnits(string shipmentNumber)
        {
            return this.dataAccessManager.GetHandlingUnitsMapping(shipmentNumber);
        }

        /// <summary>
        /// Takes the numeric material id, not the material number string that GetMaterial and
        /// GetMaterialType use, and returns the manager's dangerous-goods answer for it.
        /// </summary>
        public bool isDangerousGood(int materialID)
        {
            return this.dataAccessManager.isDangerousGood(materialID);
        }

        /// <summary>
        /// This function will return the Material type for a particular Material
        /// </summary>
        /// <param name="materialNumber"></param>
        public int GetMaterialType(string materialNumber)
        {
            try
            {
                // The result starts at 0. Callers get 0 when the material is unknown or when its
                // type and container value match neither rule below.
                int materialType = 0;
                var material = this.dataAccessManager.GetMaterial(materialNumber);
                //If the material type is filled with gas and the container is refillable cylinder
                if (material != null)
                {
                    // Both conditions must hold. For example, material_type "03" with
                    // icc_container 0 gives 1, while the same type with icc_container 5 leaves the
                    // result at 0.
                    if ((material.material_type == "01" ||
                        material.material_type == "03") && material.icc_container == default(int))
                    {
                        materialType = 1;
                    }
                }

                // This rule is checked separately from the block above. Because the two rules test
                // different type codes, at most one assignment runs for a material. For example,
                // "02" with icc_container 0 returns 2.
                if (material != null && material.material_type == "02" && material.icc_container == default(int))
                {
                    materialType = 2;
                }

                return materialType;
            }
            catch (Exception exception) { throw exception; }
        }

        /// <summary>
        /// This functionality is to create a new record in delivery_item_actual Table when no corresponding record is there in the respective table.
        /// If there is any record for the corresponding delivery ID and material ID,we will just update the Existing record by incrementing Actual Quantity value by 1.
        /// if there is not tag then it creates a new recordn with Actual Quantity value as 1
        /// </summary>
        public void CreateDeliveryItemActual(DeliveryItemActual deliveryItemActual)
        {
            try
            {
                // Whether a row is inserted or updated is decided inside the manager. This method
                // only passes the object on.
                this.dataAccessManager.UpsertDeliveryItemActual(deliveryItemActual);
            }
            catch (Exception exception) { throw exception; }
        }

        /// <summary>
        /// The planned-row counterpart of CreateDeliveryItemActual: the whole DeliveryItemPlanned
        /// object goes to the manager's upsert, which decides between insert and update.
        /// </summary>
        public void UpsertDeliveryItemPlanned(DeliveryItemPlanned deliveryItemPlanned)
        {
            try
            {
                this.dataAccessManager.UpsertDeliveryItemPlanned(deliveryItemPlanned);
            }
            catch (Exception exception) { throw exception; }
        }

        /* Update Actual quantity*/
        public void UpdateDeliveryItemActualQty(int item_id, string quantity)
        {
            try
            {
                // The quantity travels as a string. Any parsing or checking of it happens in the
                // manager.
                this.dataAccessManager.UpdateDeliveryItemActualQty(item_id, quantity);
            }
            catch (Exception exception) { throw exception; }
        }

        /// <summary>
        /// This functionality is to find the material description for a particular material id for single delivery
        /// </summary>
        /// <param name="material_id">material id</param>
        public string GetMaterialDescription(int material_id)
        {
            try
            {
                // The lookup may return null. The null-conditional access on the next line handles
                // that before description is read.
                MaterialText materialName = this.dataAccessManager.GetMaterialDescrption(material_id);
                // A null result, a null description and an empty description all end up as
                // string.Empty.
                if (string.IsNullOrEmpty(materialName?.description))
                {
                    return string.Empty;
                }
                else
                {
                    return materialName.description;
                }
            }
            catch (Exception)
            {
                // Unlike most methods here, any failure is caught and reported as an empty
                // description. A caller therefore cannot tell a failed lookup from a material that
                // has no text.
                return string.Empty;
            }
        }

        /// <summary>
        /// The below method is used to delete the Barcodes received from Hardware while clicking the Delete Icon.
        /// </summary>
        /// <param name="barcode">Barcode value</param>
        public void DeleteBarcode(int delivery_id, int isReturn, string barcode)
        {
            try
            {
                // The delivery id and the isReturn value are passed with the barcode, so the
                // manager can find the row for that delivery and direction.
                this.dataAccessManager.deleteBarcode(delivery_id, isReturn, barcode);
            }
            catch (Exception exception) { throw exception; }
        }

        /// <summary>
        /// This method is used to delete weighted items for LiMA5
        /// </summary>
        public void deleteNICCItem(string palletSerial)
        {
            // Weighted items are identified by pallet serial alone, with no delivery id. There is
            // no try/catch around the call.
            this.dataAccessManager.deleteNICCItem(palletSerial);
        }

        /// <summary>
        /// Returns the id of the actual-item row for a material in a delivery and direction. The
        /// last argument is always an empty string from this method.
        /// </summary>
        public int GetDeliveryItemActualIdByMaterialID(int materialID, int delivery_id, int isReturn,string type)
        {
            return this.dataAccessManager.GetDeliveryItemActualIdByMaterialID(materialID, delivery_id,isReturn,type, "");
        }
        /// <summary>
        /// Impress-backend variant. It returns a list of row ids rather than a single id for the
        /// same material, delivery, direction and type.
        /// </summary>
        public List<int> GetDeliveryItemActualIdByMaterialIDForImpress(int materialID, int delivery_id, int isReturn, string type)
        {
            return this.dataAccessManager.GetDeliveryItemActualIdByMaterialIDForImpress(materialID, delivery_id, isReturn, type);
        }

/// <summary>
/// This function is to get the material details for a particular material number
/// </summary>
/// <returns>Material</returns>
/// <param name="materialNumber">Material number</param>
        public Material GetMaterial(string materialNumber)
        {
            try
            {
                return this.dataAccessManager.GetMaterial(materialNumber);
            }
            catch (Exception exception) { throw exception; }
        }

        /// <summary>
        /// This function is to get the unique ID for the particualr table
        /// </summary>
        /// <param name="tableName">Name of the table for which the ID needs to be fetched</param>
        public int GetPrimaryKeyValue(string tableName)
        {
            // Returns the key value the manager computes for the named table. The table name is
            // passed on as given.
            return this.dataAccessManager.GetPrimaryKeyValue(tableName);
        }

        /// <summary>
        /// GetDeliveryItemPlannedIdByMaterialID for primary key
        /// </summary>
        /// <param name="materialID">material id</param>
        /// <param name="deliveryNumber">Delivery Number</param>
        /// <param name="isReturn">Is return 0 or 1</param>
        /// <param name="materialType">material type</param>
        /// <param name="shouldPadZeros">should pad zeros</param>
        /// <returns></returns>
        public int GetDeliveryItemPlannedIdByMaterialID(int materialID, string deliveryNumber, int isReturn, string materialType, bool shouldPadZeros)
        {
            // Finds the planned row by delivery number, unlike the actual-row lookups above, which
            // take a delivery id. shouldPadZeros is passed to the manager unchanged.
            return this.dataAccessManager.GetPlannedItemIdByDeliveryNumber(materialID, deliveryNumber, isReturn, materialType, shouldPadZeros);
        }

        /// <summary>
        /// This function is to get Accurancy material
        /// </summary>
        /// <returns>Accuracy material code</returns>
        /// <param name="barcode">barcode</param>
        /// <param name="isReturn">returns</param>
        public string GetAccuracyMaterial(string barcode, bool isReturn)
        {
            try
            {
                // isReturn is a bool here, while the row-id lookups in this class take the return
                // flag as an int.
                return this.dataAccessManager.GetAccuracyMaterial(barcode,isReturn);
            }
            catch (Exception exception) { throw exception; }
        }

        /// <summary>
        /// To update the Planned Item confirmation
        /// </summary>
        /// <param name="item_id">row ID</param>
        /// <param name="bFlag">flag</param>
        public void UpdateDeliveryItemPlannedConfirmation(int item_id, bool bFlag)
        {
            try
            {
                // bFlag is passed on as the new confirmation value for the planned row with this
                // id.
                this.dataAccessManager.UpdateDeliveryItemPlannedConfirmation(item_id, bFlag);
            }
            catch (Exception exception) { throw exception; }
        }
        
        /// <summary>
        /// to update the actual delivery item
        /// </summary>
        /// <param name="item_id">row ID</param>
        public void UpdateDeliveryItemActualConfirmation(int item_id, bool bFlag)
        {
            try
            {
                // Same as the planned-row confirmation above, but for the actual-row table.
                this.dataAccessManager.UpdateDeliveryItemActualConfirmation(item_id, bFlag);
            }
            catch (Exception exception) { throw exception; }
        }
        
        /// <summary>
        ///  This function is to Get Purchase Order Number for Single Delivery
        /// </summary>
        /// <param name="deliveryNum">Delivery number</param>
        /// <returns>purchase order number as string</returns>
        public string GetSingleDeliveryPurchaseOrderNumber(string deliveryNum)
        {
            try
            {
                // Reads the purchase order number stored for the delivery number. Errors from the
                // manager are rethrown to the caller.
                return this.dataAccessManager.GetSingleDeliveryPurchaseOrderNumber(deliveryNum);
            }
            catch (Exception exception) { throw exception; }
        }



        /// <summary>
        /// This functionality is to Update Purchase Order Number for Single Delivery
        /// </summary>
        /// <param name="purchase_order_number">purchase order number to be uploaded</param>
        /// <param name="deliveryNum">delivery number for which puchase order number should be assiged</param>
        public void UpdateSingleDeliveryPurchaseOrderNumber(string purchase_order_number, string deliveryNum)
        {
            try
            {
                // Note the argument order: the purchase order number comes first and the delivery
                // number second, matching the manager's signature.
                this.dataAccessManager.UpdateSingleDeliveryPurchaseOrderNumber(purchase_order_number, deliveryNum);
            }
            catch (Exception exception) { throw exception; }
        }

        /// <summary>
        /// This method is to call core business method to check the container status
        /// </summary>
        /// <param name="barcode">barcode value</param>
        /// <param name="material_number">material number</param>
        /// <param name="isReturn">is it the return task</param>
        /// <returns>Tuple of int and string</returns>
        public async Task<System.Tuple<string, List<string>>> OnlineContainerCheck(string barcode, string material_number, bool isReturn)
        {
            try
            {
                // Only the LiMA5 backend runs an online check. Every other backend gets an empty
                // first item and a null list, so callers must handle a null second item.
                if (ConfigurationManager.Instance.ConfiguredBackendType.IsLiMA5)
                {
                    var taskCode = string.Empty;
                    // Each call creates a new CoreBusinessProcessGenFive instead of using the
                    // business field set in the constructor.
                    CoreBusinessProcessGenFive coreBusinessProcessGenFive = new CoreBusinessProcessGenFive();
                    if (isReturn)
                    {
                        // Return tasks send "RFCR" and delivery tasks send "RFCD" as the task code
                        // of the core check.
                        taskCode = "RFCR";
                    }
                    else
                    {
                        taskCode = "RFCD";
                    }

                    // The result of the core check is returned unchanged. The trailing 0 is passed
                    // as its last argument.
                    return await coreBusinessProcessGenFive.OnlineContainerCheck(barcode, taskCode, material_number, isReturn, 0);

                }
                else
                {
                    return new System.Tuple<string, List<string>>(string.Empty, default(List<string>));
                }
            }
            catch (Exception exception) { throw exception; }
        }


        /// <summary>
        /// This functionality is to Download Single Delivery Data from NIPP backend.
        /// </summary>
        /// <param name="deliveryNumber">delivery number which needs to be downloaded.</param>
        /// <param name="isManualEntry">is it through manual entry.</param>
        /// <returns>Error as success message.</returns>
        public async Task<string> DownloadSingleDeliveryforNIPP(string deliveryNumber, bool isManualEntry)
        {
            // The URL is built for a single delivery number, but the response is saved through the
            // same SaveMultipleDeliveryData path that DownloadMultipleDelivery uses.
            CoreBusinessProcessNIPP business = new CoreBusinessProcessNIPP();
            var url = business.MakeDeliveryDownloadUrl(deliveryNumber, isSingleDelivery: true);
            var deliveryData = await business.DownloadTripData(url);
            // A download counts as usable only if the body is non-empty and contains the literal
            // "<Shipment>" tag. Anything else, including an empty body, returns the string "Error"
            // and saves nothing.
            if (!string.IsNullOrEmpty(deliveryData) && deliveryData.IndexOf("<Shipment>") >= 0)
            {
                // Returns whatever string the save reports, so callers tell success from failure
                // by comparing against "Error".
                return await business.SaveMultipleDeliveryData(deliveryData, isManualEntry);
            }
            else
            {
                return "Error";
            }
        }

        /// <summary>
        /// This method is to trigger the download function of multiple delivery.
        /// </summary>
        /// <param name="shipmentNumber">Shipment number which needs to be downloaded</param>
        /// <param name="isManualEntry">is it through manual entry</param>
        /// <returns>String value for success.</returns>
        public async Task<string> DownloadMultipleDelivery(string shipmentNumber, bool isManualEntry)
        {
            CoreBusinessProcessNIPP business = new CoreBusinessProcessNIPP();
            BusinessBase objCisnesBase = new BusinessBase();
            // Follows the same flow as DownloadSingleDeliveryforNIPP, except the URL is built with
            // isSingleDelivery false for a whole shipment number.
            var url = business.MakeDeliveryDownloadUrl(shipmentNumber, isSingleDelivery: false);
            var deliveryData = await business.DownloadTripData(url);
            if (!string.IsNullOrEmpty(deliveryData) && deliveryData.IndexOf("<Shipment>") >= 0)
            {
                // Save the Delivery data.
                return await business.SaveMultipleDeliveryData(deliveryData, isManualEntry);
            }
            else
            {
                return "Error";
            }
        }

        /// <summary>
        /// This method is to update delivery_item_planned table.
        /// </summary>
        /// <param name="supplyQuantity">re assigned quantity value to be updated.</param>
        /// <param name="materialNumber">material number with respect to which quantity has to be updated.</param>
        /// <param name="isReturn">is return 1 for return task.</param>
        public void UpdateDeliveryItemPlannedQuantity(string supplyQuantity, string materialNumber, int isReturn)
        {
            // The update is keyed by material number and return flag only, with no delivery or row
            // id.
            this.dataAccessManager.UpdateDeliveryItemPlannedQuantity(supplyQuantity, materialNumber, isReturn);
           
        }

        /// <summary>
        /// This functionality is to Get Empty Cylinder Number By material Num For NIPP Void
        /// </summary>
        /// <param name="materialNumber">material Number</param>
        /// <returns>cylinder Number</returns>
        public string GetEmptyCylinderNumberForReturn(string materialNumber)
        {
            try
            {
                // Returns the manager's cylinder number for the material number. Errors are
                // rethrown.
                return this.dataAccessManager.GetEmptyCylinderNumberForReturn(materialNumber);
            }
            catch (Exception exception) { throw exception; }
        }

        /// <summary>
        /// This functionality is to Get Multiple Deliverey Items for displaying on the UI preview page
        /// </summary>
        public List<Delivery> GetDeliveryItems()
        {
            // The shipment number is read from the SingleDeliveryInfo singleton, so it must be set
            // before this method is called.
            string shipmentNumber = SingleDeliveryInfo.Instance.ShipmentNumber;
            // Passes false as the second argument, whereas GetADRPrintModel passes true for the
            // same lookup. The list is sorted by delivery_status in descending order.
            List<Delivery> deliveries = this.dataAccess.GetDeliveryItems(shipmentNumber, false).OrderByDescending(s => s.delivery_status
            ).ToList();

            // Logs how many deliveries were found for the shipment, after sorting.
            Logger().Information("Total deliveries found to preview " +
                            deliveries.Count.ToString());

            // Customer data

            foreach (var item in deliveries)
            {
                // The new Customer placeholder is immediately replaced by the lookup result, so
                // customerInfo ends up holding whatever GetCustomerData returns for the delivery's
                // customer_id.
                item.customerInfo = new Customer();
                item.customerInfo = this.dataAccess.GetCustomerData(item.customer_id);
            }

            return deliveries;
        }

        /// <summary>
        /// This functionality is to Get Delivery Items From Delivery_Item_Planned and Delivery_Item_Actual for a particular Delivery 
        /// </summary>
        /// <param name="number">Delivery Number</param>
        /// <param name="deliveryId">delivery Id among those of the number, 0 for the first</param>
        /// <returns>returns the delivery</returns>
        public Delivery GetDeliveryDataforNIPP(string number, string selectedLanguageCode = "", int deliveryId = 0)
        {
            // Sends the current user's language id and the Impress flag from configuration.
            // deliveryId picks among deliveries that share the same number, with 0 meaning the
            // first.
            return ((DataAccessNIPP)this.dataAccess).GetDeliveryDataforNIPP(number, ConfigurationManager.Instance.CurrentUser.language.id.ToString(), ConfigurationManager.Instance.ConfiguredBackendType.IsImpress, deliveryId);
        }



        /// <summary>
        /// This functionality is to get reason codes list
        /// </summary>
        /// <returns>list of reason codes</returns>
        public List<ReasonCodeModel> GetAllReasonCodes()
        {
            List<ReasonCodeModel> reasonList = new List<ReasonCodeModel>();
            try
            {
                // Reason texts are matched by the user's language code, not by the numeric
                // language id used by the product lookups.
                string selectedLanguage = ConfigurationManager.Instance.CurrentUser.language.language_code;
                // Loads every reason code, then makes one text lookup per code in the loop below.
                List<ReasonCode> reasonCodeData = this.dataAccessManager.getReasonCodeData();
                foreach (var data in reasonCodeData)
                {
                    ReasonCodeText reasonCodeText = this.dataAccessManager.GetreasonDataById(data.id, selectedLanguage);
                    if (null != reasonCodeText)
                    {
                        // A missing text, or one that comes back in another language, is skipped.
                        // A reason code without text in the selected language therefore never
                        // reaches the list.
                        if (reasonCodeText.language_code == selectedLanguage)
                        {
                            reasonList.Add(new ReasonCodeModel() { reasonCode = data.reason_code, description = reasonCodeText.description, ID = data.id, reasonCodetype = data.reason_code_type, usage= data.usage });
                        }
                    }
                }
                // The result is sorted by translated description for display, not by reason code.
                return reasonList.OrderBy(t => t.description).ToList();
            }
            catch (Exception exception) { throw exception; }
        }

        /// <summary>
        /// This Functionality is to update sequence number in delivery table
        /// </summary>
        /// <param name="deliveryNumber">Shipment Number</param>
        /// <param name="itemPostion">Nth Number</param>
        public void UpdateSequence(string deliveryNumber, int itemPostion)
        {
            // Stores itemPostion as the sequence value for the given delivery number.
            this.dataAccessManager.UpdateSequence(deliveryNumber, itemPostion);
        }

        /// <summary>
        /// BP method to get ADR print mode data
        /// </summary>
        /// <param name="shipmentNumber">shipment Nbr</param>
        /// <param name="deliveryNbr">delivery nbr</param>
        /// <returns>Adreportprint model</returns>
        public ADRReportPrintModel GetADRPrintModel(string shipmentNumber, string deliveryNbr, bool excludeDelivery)
        {
            ADRReportPrintModel adrReportPrintModel = new ADRReportPrintModel();
            List<Delivery> deliveryNumbers = new List<Delivery>();
            var languageId = ConfigurationManager.Instance.CurrentUser.language.id.ToString();
            var selectedLanguageCode = ConfigurationManager.Instance.CurrentUser.language.language_code;

            // There are three sources. An empty deliveryNbr selects every delivery of the
            // shipment. A given number with excludeDelivery false selects just that delivery. With
            // excludeDelivery true, the number is ignored and every delivery not yet delivered is
            // used.
            if (string.IsNullOrEmpty(deliveryNbr))
            {
                deliveryNumbers = this.dataAccess.GetDeliveryItems(shipmentNumber, true);
            }
            else if(!excludeDelivery)
            {
                // Reads the one delivery with the user's language id and the configured Impress
                // flag.
                deliveryNumbers.Add(this.dataAccess.GetDeliveryDataforNIPP(deliveryNbr, languageId, ConfigurationManager.Instance.ConfiguredBackendType.IsImpress));
            }
            else
            {
                deliveryNumbers.AddRange(this.dataAccess.GetDeliveryDataExceptForDelivered());

            }


            // The lists start empty, so a delivery set with no ADR products still returns a model
            // with empty lists and totals of "0".
            adrReportPrintModel.DeliveryNbrList = new List<string>();
            adrReportPrintModel.DeliveryNbr = new List<object>();

            adrReportPrintModel.Items = new List<ADRItemModel>();

            // count and deliveryType pair the delivery numbers two per row for DeliveryNbr. The
            // pairing logic appears in both branches below.
            int count = 1;
            // These running totals span all deliveries and are rounded only once, at the end.
            float totalQty = 0, totalNetWeight = 0, totalGrosQty = 0, totalNetqty = 0;
            IDictionary<string, object> deliveryType = new ExpandoObject();
            float adrlistTotalQty = 0;


            foreach (var delivery in deliveryNumbers)
            {
                // Impress reads ADR data per scanned barcode. Other backends read planned items
                // and multiply per-unit product values by the planned quantity.
                if (ConfigurationManager.Instance.ConfiguredBackendType.IsImpress)
				{
                    List<ProductBarcode> adrProducts = this.dataAccess.getADRProductsByDeliveryID(delivery.id);
                    float product_content_per_barcode = 0;
                    float product_net_per_barcode = 0;
                    float product_gross_per_barcode = 0;
                    float product_adr_quantity_per_barcode = 0;

                    foreach (ProductBarcode item in adrProducts)
					{
                        IEnumerable<ADRItemModel> adrlist = new List<ADRItemModel>();
                        if (adrReportPrintModel.Items != null && adrReportPrintModel.Items.Count() > 0)
                        {
                            // Lines are merged on the pair of UN number and NOS text. If a line
                            // with the same pair already exists, this barcode extends it instead
                            // of creating a new line.
                            adrlist = adrReportPrintModel.Items.Where(s => s.UnNO == item.un_number && s.NOS == item.nos_desc).ToList();
                        }

                        if (adrlist.Count() <= 0)
                        {
                            ADRItemModel tempItem = new ADRItemModel();
                            tempItem.AdrLabel = item.adr_label;
                            // Values are parsed with the invariant culture, so a dot is the
                            // decimal separator. For example, "12.5" becomes 12.5 and is shown as
                            // "12" because Math.Round rounds halves to even.
                            product_content_per_barcode = Convert.ToSingle(item.content, System.Globalization.CultureInfo.InvariantCulture);
                            product_net_per_barcode = Convert.ToSingle(item.net_weight, System.Globalization.CultureInfo.InvariantCulture);
                            product_gross_per_barcode = Convert.ToSingle(item.gross_weight, System.Globalization.CultureInfo.InvariantCulture);
                            product_adr_quantity_per_barcode = Convert.ToSingle(item.adr_quantity, System.Globalization.CultureInfo.InvariantCulture);
                            tempItem.ADRQuantity = Convert.ToString(Math.Round(product_adr_quantity_per_barcode));
                            tempItem.Content = Convert.ToString(Math.Round(product_content_per_barcode));
                            tempItem.GrossWeight = Convert.ToString(Math.Round(product_gross_per_barcode));
                            tempItem.NetWeight = Convert.ToString(Math.Round(product_net_per_barcode));
                            tempItem.NOS = item.nos_desc;
                            if (!string.IsNullOrEmpty(item.nos_desc))
                            {
                                tempItem.NosDesc = this.dataAccess.GetUNDescription(item.nos_desc, selectedLanguageCode) ?? string.Empty;
                            }
                            else
                            {
                                tempItem.NosDesc = string.Empty;
                            }
                            // The UN description is looked up with the language code from the data
                            // layer, while the NOS description above uses the current user's
                            // language code.
                            tempItem.UnDescription = this.dataAccess.GetUNDescription(item.un_description, GetSelectedLanguageCode());
                            tempItem.UnNO = item.un_number;
                            tempItem.Unit = item.unit;
                            tempItem.ProductCode = item.product_code;
                            // The condition holds exactly when Content is not "0". A barcode whose
                            // rounded content is 0 therefore adds no line and nothing to the
                            // totals.
                            if (tempItem.Content != "0" || (tempItem.UnNO != "0" && tempItem.Content != "0"))
                            {
                                adrReportPrintModel.Items.Add(tempItem);
                                // The totals add the raw per-barcode values, parsed here without
                                // an explicit culture, not the rounded strings stored on the line.
                                totalQty = totalQty + Convert.ToSingle(item.adr_quantity);
                                totalGrosQty = totalGrosQty + Convert.ToSingle(item.gross_weight);
                                totalNetWeight = totalNetWeight + Convert.ToSingle(item.net_weight);
                            }
                        }

                        if (adrlist.Count() > 0)
                        {
                            float contentSum = 0f;
                            // Only Content accumulates on an existing line. ADRQuantity and the
                            // weights keep the first barcode's values, while the totals include
                            // every barcode. For example, contents 10 and 5 for the same UN number
                            // and NOS give one line with Content "15".
                            contentSum = Convert.ToSingle(item.content, System.Globalization.CultureInfo.InvariantCulture) + Convert.ToSingle(adrlist.FirstOrDefault().Content, System.Globalization.CultureInfo.InvariantCulture);
                            // The existing line is found again by the same key and updated in
                            // place, so the list order stays that of first appearance.
                            adrReportPrintModel.Items.Where(s => s.UnNO == item.un_number && s.NOS== item.nos_desc).FirstOrDefault().Content = Convert.ToString(Math.Round(contentSum), System.Globalization.CultureInfo.InvariantCulture);
                            totalQty = totalQty + Convert.ToSingle(item.adr_quantity);
                            totalGrosQty = totalGrosQty + Convert.ToSingle(item.gross_weight);
                            totalNetWeight = totalNetWeight + Convert.ToSingle(item.net_weight);
                        }
                        // Takes the delivery number from deliveryNumbers by the barcode's
                        // delivery_id, so the barcode's delivery must be in that list.
                        string deliveryNumber = deliveryNumbers.Where(s => s.id == item.delivery_id).FirstOrDefault().delivery_number;

                        // Each delivery number not yet seen goes under key "DN1" or "DN2" of the
                        // current row. For D1, D2, D3: D1 becomes DN1 and its row is added. D2
                        // becomes DN2 of that same row, and count reaches 3, so a fresh row
                        // starts. D3 becomes DN1 of the fresh row, which is then added. The result
                        // is [{DN1:D1,DN2:D2},{DN1:D3}].
                        if (adrReportPrintModel.DeliveryNbrList.Where(s => s == deliveryNumber).Count() <= 0)
                        {
                            deliveryType.Add("DN" + count.ToString(), deliveryNumber);
                            count = count + 1;
                            if (count > 2)
                            {
                                deliveryType = new ExpandoObject();
                                count = 1;
                            }

                            adrReportPrintModel.DeliveryNbrList.Add(deliveryNumber);
                            // This check stops the fresh, still empty row from being added. A row
                            // is added when its first number goes in, and its second number is
                            // then filled in through the same reference.
                            if (deliveryType.Values.Count != 0)
                            {
                                adrReportPrintModel.DeliveryNbr.Add(deliveryType);
                            }
                        }
                    }

                }
                else
                {
                    // Get the Planned Items for the Delivery
                    List<DeliveryItemPlanned> plannedItems = this.dataAccess.GetPlannedItemsforDelivery(delivery.id);
                    // For deliveries with status "D", the planned items are replaced by the
                    // quantities GetAdrDeliveryItems computes from scanned rows.
                    if (delivery.delivery_status == "D")
                    {
                        plannedItems = GetAdrDeliveryItems(delivery, plannedItems);
                    }

                    foreach (var item in plannedItems)
                    {
                        // A planned material with no ADR product record returns null and adds
                        // nothing to the report.
                        ProductBarcode product = this.dataAccess.GetADRProduct(item.material_id, item.delivery_id, languageId, ConfigurationManager.Instance.ConfiguredBackendType.IsImpress);

                        if (null != product)
                        {
                            IEnumerable<ADRItemModel> adrlist = new List<ADRItemModel>();
                            if (adrReportPrintModel.Items != null && adrReportPrintModel.Items.Count() > 0)
                            {
                                adrlist = adrReportPrintModel.Items.Where(s => s.UnNO == product.un_number && s.NOS == product.nos_desc).ToList();
                            }

                            // The planned quantity is the multiplier for this line. It must have a
                            // value, because .Value on an empty nullable throws
                            // InvalidOperationException.
                            adrlistTotalQty = Convert.ToSingle(item.quantity.Value, System.Globalization.CultureInfo.InvariantCulture);
                            if (adrlist.Count() <= 0)
                            {
                                float product_content_per_barcode, product_net_per_barcode, product_gross_per_barcode, product_adr_quantity_per_barcode;

                                // Per-unit values are scaled by the quantity. For example, content
                                // 50 and net weight 40 with quantity 3 give Content "150" and
                                // NetWeight "120".
                                product_content_per_barcode = Convert.ToSingle(product.content) * adrlistTotalQty;
                                product_net_per_barcode = Convert.ToSingle(product.net_weight) * adrlistTotalQty;
                                product_gross_per_barcode = Convert.ToSingle(product.gross_weight) * adrlistTotalQty;
                                product_adr_quantity_per_barcode = Convert.ToSingle(product.adr_quantity) * adrlistTotalQty;
                                ADRItemModel tempItem = new ADRItemModel();
                                tempItem.ADRQuantity = Convert.ToString(Math.Round(product_adr_quantity_per_barcode));
                                tempItem.Content = Convert.ToString(Math.Round(product_content_per_barcode));
                                tempItem.GrossWeight = Convert.ToString(Math.Round(product_gross_per_barcode));
                                tempItem.NetWeight = Convert.ToString(Math.Round(product_net_per_barcode));
                                tempItem.AdrLabel = product.adr_label;
                                tempItem.NOS = product.nos_desc;
                                if (!string.IsNullOrEmpty(product.nos_desc))
                                {
                                    tempItem.NosDesc = this.dataAccess.GetUNDescription(product.nos_desc, selectedLanguageCode) ?? string.Empty;
                                }
                                else
                                {
                                    tempItem.NosDesc = string.Empty;
                                }
                                tempItem.UnDescription = this.dataAccess.GetUNDescription(product.un_description, GetSelectedLanguageCode());
                                tempItem.UnNO = product.un_number;
                                tempItem.Unit = product.unit;
                                tempItem.ProductCode = product.product_code;
                                // Unlike the Impress branch, the line is added even when its
                                // content rounds to 0.
                                adrReportPrintModel.Items.Add(tempItem);

                                // These totals add back the rounded strings, so rounding per line
                                // carries into the totals. For example, an ADR quantity of 2.4
                                // adds 2, not 2.4.
                                totalQty = totalQty + Convert.ToSingle(tempItem.ADRQuantity);
                                totalGrosQty = totalGrosQty + Convert.ToSingle(tempItem.GrossWeight);
                                totalNetWeight = totalNetWeight + Convert.ToSingle(tempItem.NetWeight);
                            }

                            if (adrlist.Count() > 0)
                            {
                                float contentSum = 0f;
                                // On an existing line, content grows by the per-unit content times
                                // this quantity. For example, a line at "150" plus content 50
                                // times 2 becomes "250". Only Content changes on the line.
                                contentSum = Convert.ToSingle(product.content, System.Globalization.CultureInfo.InvariantCulture) * adrlistTotalQty + Convert.ToSingle(adrlist.FirstOrDefault().Content, System.Globalization.CultureInfo.InvariantCulture);
                                adrReportPrintModel.Items.Where(s => s.UnNO == product.un_number && s.NOS == product.nos_desc).FirstOrDefault().Content = Convert.ToString(Math.Round(contentSum), System.Globalization.CultureInfo.InvariantCulture);
                                // Unlike the new-line case, the totals here add the unrounded
                                // products of per-unit value and quantity.
                                totalQty = totalQty + (Convert.ToSingle(product.adr_quantity) * adrlistTotalQty);
                                totalGrosQty = totalGrosQty + (Convert.ToSingle(product.gross_weight) * adrlistTotalQty);
                                totalNetWeight = totalNetWeight + (Convert.ToSingle(product.net_weight) * adrlistTotalQty);
                            }

                            // Same delivery-number lookup and two-per-row pairing as in the
                            // Impress branch above.
                            string deliveryNumber = deliveryNumbers.Where(s => s.id == item.delivery_id).FirstOrDefault().delivery_number;

                            if (adrReportPrintModel.DeliveryNbrList.Where(s => s == deliveryNumber).Count() <= 0)
                            {
                                deliveryType.Add("DN" + count.ToString(), deliveryNumber);
                                count = count + 1;
                                if (count > 2)
                                {
                                    deliveryType = new ExpandoObject();
                                    count = 1;
                                }

                                adrReportPrintModel.DeliveryNbrList.Add(deliveryNumber);
                                if (deliveryType.Values.Count != 0)
                                {
                                    adrReportPrintModel.DeliveryNbr.Add(deliveryType);
                                }
                            }
                        }

                    }
                }
                
            }



            // Totals are rounded to whole numbers and turned into strings only after every
            // delivery has been processed.
            adrReportPrintModel.TotalAdrQty = Convert.ToString(Math.Round(totalQty));
            adrReportPrintModel.TotalGrossWeight = Convert.ToString(Math.Round(totalGrosQty));
            adrReportPrintModel.TotalNetWeight = Convert.ToString(Math.Round(totalNetWeight));


            return adrReportPrintModel;
        }

        /// <summary>
        /// method to get the adr delivery items for intransit
        /// </summary>
        /// <param name="delivery">delivery object</param>
        /// <param name="plannedItems">planned item object</param>
        /// <returns>List of Delivery items</returns>
        public List<DeliveryItemPlanned> GetAdrDeliveryItems(Delivery delivery, List<DeliveryItemPlanned> plannedItems)
        {
            // Builds a new list. The plannedItems list passed in is read but not changed.
            List<DeliveryItemPlanned> deliveryItems = new List<DeliveryItemPlanned>();
            // Actual rows are read for this delivery only, so every sum below stays within
            // delivery.id.
            List<DeliveryItemActual> actualItems = dataAccess.GetDeliveryActualItems(delivery.id);

            // Planned lines with no actual row for the same material and return flag are set aside
            // here and appended unchanged at the end.
            List<DeliveryItemPlanned> newplannedItems = plannedItems.Where(x => !actualItems.Any(y => y.material_id == x.material_id && y.is_return == x.is_return)).ToList();
            foreach (DeliveryItemActual item in actualItems)
            {
                // For supplied (non-return) rows, the ADR quantity is the gap between the planned
                // and scanned quantity of the material.
                if (item.is_return == 0)
                {
                    // Only the first actual row of each material produces a result, because the
                    // sums below already cover all of that material's rows.
                    if (deliveryItems.Where(x => x.material_id == item.material_id && x.delivery_id == item.delivery_id && x.is_return == 0).Count() == 0)
                    {
                        // Adds up every scanned quantity of the material, parsing the stored
                        // strings with the invariant culture.
                        float actualQuantity = actualItems.Where(x => x.material_id == item.material_id && x.is_return == 0).Sum(y => Convert.ToSingle(y.quantity_actual, System.Globalization.CultureInfo.InvariantCulture));
                        // Summing float? values skips nulls. A material with no planned row sums
                        // to 0, so its ADR quantity is simply the scanned total.
                        float? plannedQuantity = plannedItems.Where(x => x.material_id == item.material_id && x.is_return == 0).Sum(y => y.quantity);
                        if (plannedQuantity != actualQuantity)
                        {
                            // For example, planned 5 and scanned 3 give 2. Planned 5 and scanned 7
                            // also give 2, because Math.Abs drops the sign.
                            float adrQuantity = Math.Abs((float)plannedQuantity - actualQuantity);
                            if (deliveryItems.Any(x => x.material_id == item.material_id && x.delivery_id == item.delivery_id && x.is_return == 0))
                            {
                                deliveryItems.FirstOrDefault(x => x.material_id == item.material_id && x.delivery_id == item.delivery_id && x.is_return == 0).quantity = adrQuantity;
                            }
                            else
                            {
                                deliveryItems.Add(new DeliveryItemPlanned()
                                {
                                    quantity = adrQuantity,
                                    material_id = item.material_id,
                                    delivery_id = item.delivery_id,
                                    is_return = item.is_return
                                });
                            }
                        }
                        else
                        {
                            // this case is for more scanning then ADR should be 0.
                            DeliveryItemPlanned deliveryItemPlanned = deliveryItems.Where(x => x.material_id == item.material_id && x.delivery_id == item.delivery_id && x.is_return == 0).FirstOrDefault();
                            // When planned equals scanned, no line is kept for the material, so a
                            // fully matched material drops out of the ADR list.
                            if (deliveryItemPlanned != null)
                            {
                                deliveryItems.Remove(deliveryItemPlanned);
                            }

                        }
                    }
                }
                else
                {
                    // For returned rows, the ADR quantity is the total scanned for return, with no
                    // comparison against planned quantities.
                    if (item.is_return == 1)
                    {
                        if (deliveryItems.Where(x => x.material_id == item.material_id && x.delivery_id == item.delivery_id && x.is_return == 1).Count() == 0)
                        {
                            // Sums all return scans of the material with the invariant culture.
                            // For example, return rows of 1, 1 and 2 give 4.
                            float actualQuantity = actualItems.Where(x => x.material_id == item.material_id && x.is_return == 1).Sum(y => Convert.ToSingle(y.quantity_actual, System.Globalization.CultureInfo.InvariantCulture));
                            if (deliveryItems.Any(x => x.material_id == item.material_id && x.delivery_id == item.delivery_id && x.is_return == 1))
                            {
                                deliveryItems.FirstOrDefault(x => x.material_id == item.material_id && x.delivery_id == item.delivery_id && x.is_return == 1).quantity = actualQuantity;
                            }
                            else
                            {
                                deliveryItems.Add(new DeliveryItemPlanned()
                                {
                                    quantity = actualQuantity,
                                    material_id = item.material_id,
                                    delivery_id = item.delivery_id,
                                    is_return = item.is_return
                                });
                            }
                        }
                        
                    }
                }
            }
            // Planned-only lines are appended after the lines derived from actuals. Only quantity,
            // material, delivery and return flag are copied.
            if (newplannedItems.Count > 0)
            {
                foreach (DeliveryItemPlanned planned in newplannedItems)
                {
                    deliveryItems.Add(new DeliveryItemPlanned()
                    { 
                        quantity = planned.quantity,
                        material_id = planned.material_id,
                        delivery_id = planned.delivery_id,
                        is_return = planned.is_return
                    
                    });
                }
            }
            return deliveryItems;
        }


        /// <summary>
        /// This functionality is to Get Product Quantity for Delivery
        /// </summary>
        /// <param name="materialId">material Id</param>
        /// <param name="deliverId">deliver id</param>
        /// <returns>float value</returns>
        private float GetProductQuantityForDelviery(int materialId, int deliverId)
        {
            // Returns the manager's actual quantity for a material in a delivery, as a float.
            return this.dataAccess.GetActualItemsforDelivery(materialId, deliverId);
        }

        /// <summary>
        /// This method is for get language code
        /// </summary>
        /// <returns>language code</returns>
        private string GetSelectedLanguageCode()
        {
            // The language code comes from the data layer. GetADRPrintModel uses it for UN
            // descriptions and GetDeliveryPrintModel passes it to the NIPP read.
            return this.dataAccess.GetSelectedLanguage();
            
        }

        /// <summary>
        /// This functionality is to Delete Single Delivery
        /// </summary>
        /// <param name="deliveryNumber">deliveryNumber</param>
        public void DeleteDelivery(string deliveryNumber)
        {
            // Removes the delivery by its number through dataAccess. There is no try/catch.
            this.dataAccess.DeleteDelivery(deliveryNumber);
        }

        /// <summary>
        /// Get Product For Particular Delivery
        /// </summary>
        /// <param name="productCode">Material Number</param>
        /// <returns>product object</returns>
        public Product GetProductByNumber(string productCode)
        {
            // Looks up a product by code through the DataAccessNIPP view of dataAccess, with the
            // user's language id and the configured Impress flag.
            return ((DataAccessNIPP)this.dataAccess).GetProduct(productCode, ConfigurationManager.Instance.CurrentUser.language.id.ToString(), ConfigurationManager.Instance.ConfiguredBackendType.IsImpress);
        }

        /// <summary>
        /// This function is to get the product information corresponding to the product id
        /// </summary>
        /// <param name="productCode">Product code</param>
        /// <param name="groupType">groupType</param>
        public async Task<System.Tuple<MaterialValidationResultCodes, string, string>> ValidateProduct(string productCode, int groupType)
        {
            try
            {
                // Uses DataObjects.Product, a different type from the Model Product alias, with
                // the remaining lookup arguments fixed to false, false, null and false.
                DataObjects.Product product = await DataObjects.Product.GetProductByNumber(productCode, false, false, null, false);
                if (null != product)
                {

                    // On Impress, any product that is found is valid, whatever groupType says.
                    if (ConfigurationManager.Instance.ConfiguredBackendType.IsImpress)
                    {
                        return new Tuple<MaterialValidationResultCodes, string, string>(MaterialValidationResultCodes.Valid, product.Code, string.Empty);
                    }
                    else if (groupType == 0)
                    {
                        // groupType 0 requires IndoFollowUp 1, and any other groupType requires
                        // IndoFollowUp 0. On success the second item is the product code, and on
                        // failure it is a localized message. The third item is always empty.
                        if (product.IndoFollowUp == 1)
                        {
                            return new Tuple<MaterialValidationResultCodes, string, string>(MaterialValidationResultCodes.Valid, product.Code, string.Empty);
                        }
                        else
                        {
                            return new Tuple<MaterialValidationResultCodes, string, string>(MaterialValidationResultCodes.InValidICC, LNGResourceManager.Instance.GetString("InvalidIccMatNum"), string.Empty);
                        }
                    }
                    else
                    {
                        if (product.IndoFollowUp == 0)
                        {
                            return new Tuple<MaterialValidationResultCodes, string, string>(MaterialValidationResultCodes.Valid, product.Code, string.Empty);
                        }
                        else
                        {
                            return new Tuple<MaterialValidationResultCodes, string, string>(MaterialValidationResultCodes.InValidNICC, LNGResourceManager.Instance.GetString("InvalidNiccMatNum"), string.Empty);
                        }
                    }
                }
                else
                {
                    // An unknown product code gives InValid with the localized "invalidMatNo"
                    // text.
                    return new Tuple<MaterialValidationResultCodes, string, string>(MaterialValidationResultCodes.InValid, LNGResourceManager.Instance.GetString("invalidMatNo"), string.Empty);
                }
            }
            catch (Exception ex) { throw ex; }
        }

        /// <summary>
        /// Get Product For Particular Delivery
        /// </summary>
        /// <param name="id">ID</param>
        /// <returns>product object</returns>
        public Product GetProductById(int id)
        {
            // Same lookup as GetProductByNumber, but by numeric id.
            return ((DataAccessNIPP)this.dataAccess).GetProductByID(id, ConfigurationManager.Instance.CurrentUser.language.id.ToString(), ConfigurationManager.Instance.ConfiguredBackendType.IsImpress);
        }

        /// <summary>
        /// This method is to check whether the delivery/ shipment is completed or not.
        /// </summary>
        /// <returns>T/F</returns>
        /// <param name="deliveryNumber">Delivery Number.</param>
        public bool CheckifDeliveryisDelivered(string deliveryNumber)
        {
            // The status is read by delivery number from dataAccess.
            string deliveryStatus = this.dataAccess.GetDeliveryStatus(deliveryNumber);

            if (!string.IsNullOrEmpty(deliveryStatus)) 
            {
                // Only the exact status "D" counts as delivered. Null, empty or any other status
                // returns false. UpdateDeliverStatus writes this same "D".
                if (deliveryStatus == "D")
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// This method is to update the delivey status as To be delivered. While refreshing the frame after completing the ADR/DG Verification.
        /// Refreshing Deliver after selecting Payement View Later/ Payment Fetch completed.
        /// </summary>
        /// <param name="deliveryNumber">delivery number.</param>
        public void ChangeDeliveryStatus(string deliveryNumber)
        {
            // The status change itself is done in dataAccess, keyed by delivery number.
            this.dataAccess.ChangeDeliveryStatus(deliveryNumber);
        }

        /// <summary>
        /// This method is to remove the ADR Information, when we skip the ADR Verification for the Delivery.
        /// </summary>
        /// <param name="deliveryNumber"></param>
        public void DeleteADRInformation(string deliveryNumber, List<DeliveryItemPlanned> unUsedPlannedItems = null)
        {
            // unUsedPlannedItems defaults to null and is passed on unchanged, together with the
            // user's language id and the Impress flag.
            this.dataAccess.DeleteADRInformation(deliveryNumber, ConfigurationManager.Instance.CurrentUser.language.id.ToString(), ConfigurationManager.Instance.ConfiguredBackendType.IsImpress, unUsedPlannedItems);
        }

        /// <summary>
        /// This method is to check whether ADR Information is available or not.
        /// </summary>
        /// <param name="deliveryNumber"></param>
        public bool CheckforADRInfo(string deliveryNumber)
        {
           // Returns dataAccess's answer on whether ADR data exists for the delivery number.
           return this.dataAccess.CheckforADRInfo(deliveryNumber);
        }

        /// <summary>
        /// This method is to get Unused Items
        /// </summary>
        /// <param name="deliveryId">delivery Id</param>
        public List<DeliveryItemPlanned> GetUnUsedPlannedItems(int deliveryId)
        { 
            // The last flag is false here, while GetPendingOrderItems passes true for the same
            // lookup.
            return this.dataAccess.GetUnUsedPlannedItems(deliveryId, ConfigurationManager.Instance.CurrentUser.language.id.ToString(), ConfigurationManager.Instance.ConfiguredBackendType.IsImpress, false);
        }

        /// <summary>
        /// This functionality is to get Delivery print model
        /// </summary>
        /// <param name="deliveryNumber">delivery Number</param>
        /// <param name="deliveryId">delivery Id among those of the number, 0 for the first</param>
        /// <returns>delivery print model</returns>
        public DeliveryPrintReportModel GetDeliveryPrintModel(string deliveryNumber, int deliveryId = 0)
        {
            DeliveryPrintReportModel deliveryPrintModel = new DeliveryPrintReportModel();
            Delivery delivery = new Delivery();
            // NIPP reads planned and actual items together and honours deliveryId. Other backends
            // use GetSingleDelivery, which takes no deliveryId.
            if(ConfigurationManager.Instance.ConfiguredBackendType.IsNIPP)
            {
                delivery = this.GetDeliveryDataforNIPP(deliveryNumber, this.GetSelectedLanguageCode(), deliveryId);
            }
            else
            {
                delivery = this.GetSingleDelivery(deliveryNumber);
            }
            // Date and time formats come from configuration keys, falling back to "dd.MM.yyyy" and
            // "HH:mm". Both are based on the device's local clock.
            deliveryPrintModel.CurrentDate = System.DateTime.Now.ToString(ConfigurationManager.Instance.GetKeyAsStringOrDefault("Common\\DateFormat", "dd.MM.yyyy"));
            deliveryPrintModel.CurrentTime = System.DateTime.Now.ToString(ConfigurationManager.Instance.GetKeyAsStringOrDefault("Common\\TimeFormat", "HH:mm"));
            deliveryPrintModel.DeliveryNbr = deliveryNumber;
            // customerInfo may be null, in which case the customer name and number are left null.
            deliveryPrintModel.CustomerName = delivery.customerInfo?.name1;
            deliveryPrintModel.CustomerNbr = delivery.customerInfo?.number;
            //// Drivers Code
            deliveryPrintModel.DriverName = ConfigurationManager.Instance.CurrentUser.FullUserName;
            deliveryPrintModel.UserId = ConfigurationManager.Instance.CurrentUser.userId;
            deliveryPrintModel.Reference = deliveryNumber;
            deliveryPrintModel.SequenceNbr = delivery.sequence_number.ToString();
            deliveryPrintModel.ItemsByProductImpress = new List<ItemsByProductImpress>();
            List<int> materialLists = new List<int>();
            // The customer name on the print is the first entry of signModel.ReceiverName, which
            // is reached through the static import rather than through the delivery.
            deliveryPrintModel.CustName = signModel.ReceiverName[0];

          

            // Builds one product group per distinct material_id, in order of first appearance.
            // Later rows of the same material count only through the sums inside the group.
            foreach (var data in delivery.DeliveryItemActual)
            {

             if (!materialLists.Contains(data.material_id))
                    { 
                    ItemsByProductImpress itemsByProduct = new ItemsByProductImpress();
                    itemsByProduct.SupplyICCWithBatch = new List<SupplyICCWithBatch>();
                    materialLists.Add(data.material_id);
                    itemsByProduct.ProdCode = data.material_number;
                    itemsByProduct.GasCodeDesc = data.material_description;
                    // Quantities are split by material_type "n" or "i" and by is_return, and
                    // parsed with the invariant culture.
                    float qtyShipNonICC = delivery.DeliveryItemActual.Where(s => s.is_return == 0 && s.material_type == "n" && s.material_id == data.material_id).Sum(s => Convert.ToSingle(s.quantity_actual, CultureInfo.InvariantCulture));
                    float qtyRetNonICC = delivery.DeliveryItemActual.Where(s => s.is_return == 1 && s.material_type == "n" && s.material_id == data.material_id).Sum(s => Convert.ToSingle(s.quantity_actual, CultureInfo.InvariantCulture));
                    float qtyRet = delivery.DeliveryItemActual.Where(s => s.is_return == 1 && s.material_id == data.material_id).Sum(s => Convert.ToSingle(s.quantity_actual, CultureInfo.InvariantCulture));
                    float qtyShip = delivery.DeliveryItemActual.Where(s => s.is_return == 0 && s.material_id == data.material_id).Sum(s => Convert.ToSingle(s.quantity_actual, CultureInfo.InvariantCulture));
                    // Returned ICC rows whose barcode contains "UNKNOWN" are also counted as non-ICC
                    // returns, because they have no usable serial. They are left out of the
                    // returned serial list below.
                    qtyRetNonICC = qtyRetNonICC + delivery.DeliveryItemActual.Where(s => s.is_return == 1 && s.barcode.Contains("UNKNOWN") && s.material_type == "i" && s.material_id == data.material_id).Sum(s => Convert.ToSingle(s.quantity_actual, CultureInfo.InvariantCulture));
                    // The full or empty marker comes from the first row of the material only.
                    itemsByProduct.Full = data.is_empty == 1 ? "E" : "F";
                    itemsByProduct.QtyShp = Convert.ToString(qtyShip);
                    itemsByProduct.QtyRet = Convert.ToString(qtyRet);
                    // A non-ICC quantity of zero becomes null, so the field is absent rather than
                    // "0". QtyShp and QtyRet are always set, as "0" when there is nothing.
                    itemsByProduct.QtyRetNonICC = qtyRetNonICC != 0 ? qtyRetNonICC.ToString() : null;
                    itemsByProduct.QtyShpNonICC = qtyShipNonICC != 0 ? qtyShipNonICC.ToString() : null;
                    itemsByProduct.SupplyICC = null;
                    itemsByProduct.ReturnICC = null;
                    IDictionary<string, object> supplyType = new ExpandoObject();
                    int supplyCount = 1;
                    // Supplied ICC serials are paired into rows with keys "Serial1" and "Serial2".
                    // For barcodes A, B, C: A and B fill one row, which is added when the count
                    // passes 2, and C starts a new row that the check after the loop adds. The
                    // result is [{A,B},{C}].
                    foreach (var supplyLs in delivery.DeliveryItemActual.Where(s => s.is_return == 0 && s.material_type == "i" && s.material_id == data.material_id))
                    {
                        supplyType.Add("Serial" + supplyCount.ToString(), supplyLs.barcode);
                        supplyCount = supplyCount + 1;
                        if (supplyCount > 2)
                        {
                            if (itemsByProduct.SupplyICC == null)
                            {
                                itemsByProduct.SupplyICC = new List<object>();
                            }

                            itemsByProduct.SupplyICC.Add(supplyType as ExpandoObject);
                            supplyType = new ExpandoObject();
                            supplyCount = 1;
                        }

                        // Every supplied serial is also listed, unpaired, with its batch number.
                        SupplyICCWithBatch itemICCWithBatch = new SupplyICCWithBatch();

                        itemICCWithBatch.BatchNbr = supplyLs.batch_number;
                        itemICCWithBatch.SerialNbr = supplyLs.barcode;
                        itemsByProduct.SupplyICCWithBatch.Add(itemICCWithBatch);

                    }

                    // Adds a half-filled row left over from an odd number of serials. An empty row
                    // is never added, so SupplyICC stays null when there are no serials.
                    if (supplyType.Count() > 0)
                    {
                        if (itemsByProduct.SupplyICC == null)
                        {
                            itemsByProduct.SupplyICC = new List<object>();
                        }

                        itemsByProduct.SupplyICC.Add(supplyType as ExpandoObject);
                    }

                    IDictionary<string, object> returnType = new ExpandoObject();
                    int returnCount = 1;
                    // Return serials are paired the same way, but barcodes containing "UNKNOWN"
                    // are left out, since they were counted above as non-ICC returns. Returns get
                    // no batch list.
                    foreach (var returnLs in delivery.DeliveryItemActual.Where(s => s.is_return == 1 && s.barcode.Contains("UNKNOWN") == false && s.material_type == "i" && s.material_id == data.material_id))
                    {
                        returnType.Add("Serial" + returnCount.ToString(), returnLs.barcode);
                        returnCount = returnCount + 1;
                        if (returnCount > 2)
                        {
                            if (itemsByProduct.ReturnICC == null)
                            {
                                itemsByProduct.ReturnICC = new List<object>();
                            }

                            itemsByProduct.ReturnICC.Add(returnType as ExpandoObject);
                            returnType = new ExpandoObject();
                            returnCount = 1;
                        }
                    }

                    if (returnType.Count() > 0)
                    {
                        if (itemsByProduct.ReturnICC == null)
                        {
                            itemsByProduct.ReturnICC = new List<object>();
                        }

                        itemsByProduct.ReturnICC.Add(returnType as ExpandoObject);
                    }

                    deliveryPrintModel.ItemsByProductImpress.Add(itemsByProduct);
                }
                    }

            // The totals cover all materials of the delivery. Categories are split by gascode_type
            // "09", "01" or "02", or by material_type.
            deliveryPrintModel.QtyTotalRet = Convert.ToString(delivery.DeliveryItemActual.Where(s => s.is_return == 1).Sum(s => Convert.ToSingle(s.quantity_actual, CultureInfo.InvariantCulture)));
            deliveryPrintModel.QtyTotalRetCage = Convert.ToString(delivery.DeliveryItemActual.Where(s => s.is_return == 1 && s.gascode_type == "09").Sum(s => Convert.ToSingle(s.quantity_actual, CultureInfo.InvariantCulture)));
            deliveryPrintModel.QtyTotalRetCyl = Convert.ToString(delivery.DeliveryItemActual.Where(s => s.is_return == 1 && s.gascode_type == "01").Sum(s => Convert.ToSingle(s.quantity_actual, CultureInfo.InvariantCulture)));
            deliveryPrintModel.QtyTotalRetICC = Convert.ToString(delivery.DeliveryItemActual.Where(s => s.is_return == 1 && s.material_type == "i").Sum(s => Convert.ToSingle(s.quantity_actual, CultureInfo.InvariantCulture)));
            float qtyTotalRetNonICC = delivery.DeliveryItemActual.Where(s => s.is_return == 1 && s.material_type == "n").Sum(s => Convert.ToSingle(s.quantity_actual, CultureInfo.InvariantCulture));
            // Applies the same "UNKNOWN" adjustment as the per-material count: such returned ICC
            // rows are added to the non-ICC return total.
            qtyTotalRetNonICC += delivery.DeliveryItemActual.Where(s => s.is_return == 1 && s.barcode.Contains("UNKNOWN") && s.material_type == "i").Sum(s => Convert.ToSingle(s.quantity_actual, CultureInfo.InvariantCulture));
            deliveryPrintModel.QtyTotalRetNonICC = Convert.ToString(qtyTotalRetNonICC);
            // The returned-package total leaves out "UNKNOWN" barcodes, while the supplied-package
            // total below does not filter barcodes.
            deliveryPrintModel.QtyTotalRetPackage = Convert.ToString(delivery.DeliveryItemActual.Where(s => s.is_return == 1 && s.barcode.Contains("UNKNOWN") == false && s.gascode_type == "02").Sum(s => Convert.ToSingle(s.quantity_actual, CultureInfo.InvariantCulture)));
            deliveryPrintModel.QtyTotalShp = Convert.ToString(delivery.DeliveryItemActual.Where(s => s.is_return == 0).Sum(s => Convert.ToSingle(s.quantity_actual, CultureInfo.InvariantCulture)));
            deliveryPrintModel.QtyTotalShpCage = Convert.ToString(delivery.DeliveryItemActual.Where(s => s.is_return == 0 && s.gascode_type == "09").Sum(s => Convert.ToSingle(s.quantity_actual, CultureInfo.InvariantCulture)));
            deliveryPrintModel.QtyTotalShpCyl = Convert.ToString(delivery.DeliveryItemActual.Where(s => s.is_return == 0 && s.gascode_type == "01").Sum(s => Convert.ToSingle(s.quantity_actual, CultureInfo.InvariantCulture)));
            deliveryPrintModel.QtyTotalShpICC = Convert.ToString(delivery.DeliveryItemActual.Where(s => s.is_return == 0 && s.material_type == "i").Sum(s => Convert.ToSingle(s.quantity_actual, CultureInfo.InvariantCulture)));
            deliveryPrintModel.QtyTotalShpNonICC = Convert.ToString(delivery.DeliveryItemActual.Where(s => s.is_return == 0 && s.material_type == "n").Sum(s => Convert.ToSingle(s.quantity_actual, CultureInfo.InvariantCulture)));
            deliveryPrintModel.QtyTotalShpPackage = Convert.ToString(delivery.DeliveryItemActual.Where(s => s.is_return == 0 && s.gascode_type == "02").Sum(s => Convert.ToSingle(s.quantity_actual, CultureInfo.InvariantCulture)));
            deliveryPrintModel.ShipmentNbr = delivery.ShipmentNumber;
            return deliveryPrintModel;
        }

        /// <summary>
        /// This method is to get the Unused items
        /// </summary>
        /// <param name="deliveryId">delivery Id</param>
        /// <returns>String</returns>
        public string GetPendingOrderItems(int deliveryId)
        {
            // Passes true for both trailing flags, whatever backend is configured, unlike
            // GetUnUsedPlannedItems.
            var unUsedItems = this.dataAccess.GetUnUsedPlannedItems(deliveryId, ConfigurationManager.Instance.CurrentUser.language.id.ToString(), true, true);
            if (null != unUsedItems)
            {
                StringBuilder products = new StringBuilder();
                int count = 0;
                // Uses distinct material ids so each product code is listed once, even when a
                // material has several unused rows.
                var materialIds = unUsedItems.Select(s => s.material_id).Distinct();
                foreach (var item in materialIds)
                {
                    var product = ((DataAccessNIPP)this.dataAccess).GetProductByID(item, ConfigurationManager.Instance.CurrentUser.language.id.ToString(), ConfigurationManager.Instance.ConfiguredBackendType.IsImpress);
                    if (product != null)
                    {
                        products.Append(product.product_code);
                        // Codes are joined with commas, and no comma follows the item at position
                        // Count - 1. For example, three ids whose products are all found give
                        // "P1,P2,P3". Ids with no product are skipped.
                        if (count != materialIds.Count() - 1)
                        {
                            products.Append(",");
                        }

                        count++;
                    }
                }

                return products.ToString();
            }

            // A null list from dataAccess gives an empty string.
            return string.Empty;
        }

        /// <summary>
        /// This method is to DeleteDeliveryItemActual
        /// </summary>
        /// <param name="deliveryId">delivery Id</param>
        /// <param name="matId">material Id</param>
        /// <param name="materialType">materialType</param>
        /// <param name="isReturn">is Return</param>
        public void DeleteDeliveryItemActual(int deliveryId, int matId, string materialType, int isReturn)
        {
            try
            {
                if(ConfigurationManager.Instance.ConfiguredBackendType.IsImpress)
                {
                    // On Impress, no row is deleted. Instead, the actual item's confirmation is
                    // set to 0 for the delivery, direction and material, and materialType is not
                    // passed.
                    this.dataAccessManager.updateActualItemConfirmation(deliveryId, isReturn, matId, 0);
                }
                else
                {
                    // Other backends delete the actual rows matching delivery, material, material
                    // type and direction.
                    this.dataAccessManager.DeleteDeliveryItemActual(deliveryId, matId, materialType, isReturn);
                }
            }
            catch (Exception exception) { throw exception; }
        }

        /// <summary>
        /// This functionality is to get Planned Items by Delivery NUmber
        /// 
        /// </summary>
        /// <param name="materialID">material ID</param>
        /// <param name="deliveryNumber">delivery Number</param>
        /// <param name="isReturn">is Return</param>
        /// <param name="materialType">Material Type</param>
        /// <param name="shouldPadZeros">should Pad Zeros</param>
        /// <returns>list of Delivery Item Planned</returns>
        public List<DeliveryItemPlanned> GetPlannedItemsByDeliveryNumber(int materialID, string deliveryNumber, int isReturn, string materialType, bool shouldPadZeros)
        {
            // Returns the list behind the single-id lookup GetDeliveryItemPlannedIdByMaterialID,
            // with the same arguments.
            return this.dataAccessManager.GetPlannedItemsByDeliveryNumber(materialID, deliveryNumber, isReturn, materialType, shouldPadZeros);
        }

        /// <summary>
        /// This functionality is to get Single Delivery
        /// </summary>
        /// <returns>list of deliveries</returns>
        public List<Delivery> GetSingleDelivery()
        {
            // Parameterless overload: returns the list from the manager's parameterless
            // GetSingleDelivery, without backend flags.
            return this.dataAccessManager.GetSingleDelivery();
        }

        /// <summary>
        /// This method is to Update the status of the delivery to completed.
        /// </summary>
        /// <param name="delivery_id">delivery Id</param>
        public void UpdateDeliverStatus(int delivery_id)
        {
            // Writes the status "D", the same value CheckifDeliveryisDelivered and
            // GetADRPrintModel test for.
            this.dataAccessManager.UpdateDeliverStatus(delivery_id, "D");
        }

            
        /// <summary>
        /// Get Resource Table Key
        /// </summary>
        /// <param name="tableName">table Name</param>
        /// <param name="delivrId">delivery Id</param>
        /// <param name="resourceType">resource Type</param>
        /// <returns>int</returns>
        public int GetResourceKey(string tableName, string delivrId, string resourceType)
        {
            // Passes the table name, delivery id string and resource type to the manager and
            // returns its integer key.
            return this.dataAccessManager.GetResourceKey(tableName, delivrId, resourceType);
        }

        /// <summary>
        /// This functionality is to upsert Local DataBase and return the row key
        /// </summary>
        /// <param name="model">model value</param>
        /// <returns>returns row id</returns>
        public string UpsertResources(Resource model)
        {
            try
            {
                // Returns the row key of the upserted resource as a string. Errors are rethrown.
                return dataAccessManager.UpsertResources(model);
            }
            catch (Exception exception) { throw exception; }
        }

        /// <summary>
        /// Removes the resource rows stored for a delivery id. There is no try/catch, so errors
        /// reach the caller.
        /// </summary>
        public void DeleteResourceTable(int deliveryId)
        {
            dataAccessManager.DeleteResource(deliveryId);
        }

    }
} 
