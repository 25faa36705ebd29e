/*
 * Loads, edits and deletes shipment control (load and unload) data through ShipmentControlDA, and
 * answers material and configuration questions for that data. Shipments are addressed by number
 * and type: most write methods first turn these into a shipment id, change items, then call
 * ManagerShipmentQuantity on that id. Configuration getters map any shipment type containing
 * "unload" to the Unload section and everything else to Load. Material checks use the same type
 * and icc_container rules as the delivery code. The online container check is forwarded to
 * CoreBusinessProcessGenFive only for a LiMA5 backend.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;

using Draravo.LiMA_NG.DataAccess;
using Draravo.LiMA_NG.Business.DataObjects;
using Draravo.LiMA_NG.Model;
using Draravo.LiMA_NG.HardwareAbstraction;
using Product = Draravo.LiMA_NG.Business.DataObjects.Product;


namespace Draravo.LiMA_NG.Business.Inventory
{
    /// <summary>
    /// Manages the shipment control data.
    /// </summary>
    public class ShipmentControlManager
    {

        private DataAccessManager dataAccessManager;
        private ShipmentControlDA shipmentControlDA;

        /// <summary>
        /// Used by CheckForConnectivity; OnlineContainerCheck builds its own instance instead.
        /// </summary>
        private CoreBusinessProcessGenFive coreBusinessProcessGenFive;

        public ShipmentControlManager()
        {
            dataAccessManager = new DataAccessManager();
            shipmentControlDA = new ShipmentControlDA();

            coreBusinessProcessGenFive = new CoreBusinessProcessGenFive();
        }

        /// <summary>
        /// The number, language code and type all go to the data layer; the returned
        /// ShipmentInventory can be null.
        /// </summary>
        public ShipmentInventory GetShipmentControlDBData(string shipmentNumber, string languageCode,string shipmentType)
        {
            ShipmentInventory shipmentControlData = this.shipmentControlDA.GetShipmentControlDataFromDB(shipmentNumber, languageCode, shipmentType);

            // Items are mapped only when the shipment exists and has rows. Otherwise the object
            // comes back as fetched, and shipmentItems is not created here.
            if (shipmentControlData != null && shipmentControlData.shipmentItemsFromDB.Count() > 0)
            {
                shipmentControlData.shipmentItems = new List<InventoryItem>();
                foreach (var item in shipmentControlData.shipmentItemsFromDB)
                {
                    InventoryItem invItem = new InventoryItem();
                    invItem.barcode = item.barcode;
                    invItem.material_text = item.material_text;
                    // Unknown materials are shown with the material number "UNKNOWN", and the
                    // is_unknown_material flag itself is copied as well.
                    if (item.is_unknown_material == 1)
                    {
                        invItem.material_number = "UNKNOWN";
                    }
                    else
                    {
                        invItem.material_number = item.material_number;
                    }
                    invItem.shipment_inventory_id = shipmentControlData.id;
                    invItem.uom = item.uom;
                    invItem.quantity = item.quantity;
                    // This row value replaces the shipment id set a few lines above, so the item
                    // keeps the id stored on its own row.
                    invItem.shipment_inventory_id = item.shipment_inventory_id;
                    invItem.stock_type = item.stock_type;
                    invItem.id = item.id;
                    invItem.material_id = item.material_id;
                    invItem.is_icc = item.is_icc;
                    invItem.is_scanned = item.is_scanned;
                    invItem.is_temp_tag = item.is_temp_tag;
                    invItem.is_unknown_material = item.is_unknown_material;
                    shipmentControlData.shipmentItems.Add(invItem);
                }
            }
            return shipmentControlData;

        }

        public bool IsProductCodeConfigured(string shipmentType)
        {
            try
            {
                // Matching is a case-insensitive substring test; for example, "PartialUnload" maps
                // to "Unload" and "Delivery" maps to "Load".
                string shipmetType = shipmentType.ToLower().Contains("Unload".ToLower()) ? "Unload" : "Load";

                return ConfigurationManager.Instance.checkByKeyInSection(shipmetType, "AskForProductCode", "Yes");

            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public string ConfirmKeyedSerial(string shipmentType)
        {

            string shipmetType = shipmentType.ToLower().Contains("Unload".ToLower()) ? "Unload" : "Load";

            bool confirmKeyedSerial = ConfigurationManager.Instance.checkByKeyInSection(shipmetType, "ConfirmKeyedSerial", "Yes");
            if (confirmKeyedSerial)
            {
                // Returns the localized ConfirmRequired text when confirmation is on and an empty
                // string otherwise, so callers test for empty text rather than a bool.
                return LNGResourceManager.Instance.GetString("ConfirmRequired");
            }
            return string.Empty;
        }


        /// <summary>
        /// The method runs synchronously, and exceptions propagate to the caller.
        /// </summary>
        public void UpsertShipmentInventory(ShipmentInventory shipment)
        {
            this.shipmentControlDA.UpsertShipmentInventory(shipment);
        }

        public void UpsertShipmentItem(InventoryItem item)
        {
            this.shipmentControlDA.UpsertShipmentItem(item);
            // Runs after the item write, on the item's own shipment_inventory_id.
            this.shipmentControlDA.ManagerShipmentQuantity(item.shipment_inventory_id);
        }

        public void UpdateInventoryItemQuantity(int shipmentID, int materialID, float quantity, int stockType, string batch)
        {
            this.shipmentControlDA.UpdateInventoryItemQuantity(shipmentID, materialID, quantity, stockType,batch);
            this.shipmentControlDA.ManagerShipmentQuantity(shipmentID);
        }
        /// <summary>
        /// Gets the material uom.
        /// </summary>
        /// <param name="materialNumber">The material number.</param>
        /// <returns></returns>
        public string GetMaterialUOM(string materialNumber)
        {
            try
            {
                Material material = dataAccessManager.GetMaterial(materialNumber);
                if (material == null)
                    return string.Empty;
                else
                    return material.sales_uom;
            }
            catch (Exception ex)
            {
                throw ex;
            }

        }

        /// <summary>
        /// Gets the type of the material.
        /// </summary>
        /// <param name="materialNumber">The material number.</param>
        /// <returns></returns>
        public int GetMaterialType(string materialNumber)
        {
            int isCylMaterial = 0;
            try
            {
                // Reads from a DataAccessManager opened on a fixed database file path rather than
                // the shared field. Results are coded as 1 for non-ICC "01" or "03", 2 for non-ICC
                // "02", and 0 otherwise.
                Material material = new DataAccessManager("/storage/emulated/0/LiMA-NG/DB/ng_global.db").GetMaterial(materialNumber);

                if (material != null)
                {

                    if (material.material_type == "01" || material.material_type == "03")
                    {
                        if (material.icc_container == 0)
                            isCylMaterial = 1;

                    }
                }


                if (material != null)
                {
                    if (material.material_type == "02" && material.icc_container == 0)
                        isCylMaterial = 2;
                }
                return isCylMaterial;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Gets the material number for a GTIN barcode.
        /// </summary>
        /// <param name="GTINBarcode">The GTIN barcode.</param>
        /// <returns></returns>
        public string GetMaterialByGTINBarcode(string GTINBarcode)
        {
            try
            {
                Material material = this.dataAccessManager.GetMaterialByGTINBarcode(GTINBarcode);
                if (material != null)
                {
                    if (material.material_type == "01" || material.material_type == "02" || material.material_type == "03")
                    {
                        if (material.icc_container == 0)
                        {
                            return material.material_number;
                        }
                    }
                }
                // Any material that is missing, of another type or ICC ends here with a fixed
                // English message.
                throw new Exception("GTIN barcode is not recognized!");
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Validates the NICC material for scan.
        /// </summary>
        /// <param name="materialNumber">The material number.</param>
        /// <returns></returns>
        public bool ValidateNICCMaterialForScan(String materialNumber)
        {
            try
            {
                // Runs the async product lookup on a pool thread and blocks on Result. A failure
                // inside the task arrives as an AggregateException, which the catch rethrows.
                Product material = Task.Run(async () => await LiMA_NG.Business.DataObjects.Product.GetProductByNumber(materialNumber, false, false, null, false)).Result;
                if (material != null)
                {
                    if (material.MaterialType == "01" || material.MaterialType == "03")
                    {
                        // Uses the product's IsICC flag rather than icc_container; true only for
                        // non-ICC "01" or "03".
                        if (!material.IsICC)
                            return true;
                    }
                }
                return false;
            }
            catch (Exception ex)
            {
                throw ex;
            }

        }
        /// <summary>
        /// Validates the HG material.
        /// </summary>
        /// <param name="materialNumber">The material number.</param>
        /// <returns></returns>
        public bool ValidateHGMaterial(string materialNumber)
        {
            try
            {
                Material material = this.dataAccessManager.GetMaterial(materialNumber);
                if (material != null)
                {
                    // True only for type "02" with icc_container 0; a missing material gives
                    // false.
                    if (material.material_type == "02" && material.icc_container == 0)
                        return true;
                }
                return false;
            }
            catch (Exception ex)
            {
                throw ex;
            }

        }


        /// <summary>
        /// The size and prefix getters use shipmentType directly as the section name, unlike the
        /// batch getters below that map it to Load or Unload.
        /// </summary>
        public string GetShipmentNumberSize(string shipmentType)
        {
            return ConfigurationManager.Instance.checkByKeyInSection(shipmentType, "ShipmentNbrSize");
        }

        public string GetShipmentNumberPrefix(string shipmentType)
        {
            return ConfigurationManager.Instance.checkByKeyInSection(shipmentType, "ShipmentNbrPrefix");
        }
        /// <summary>
        /// The batch getters use the same Load/Unload mapping as IsProductCodeConfigured, so
        /// DeliverCylinder settings do not apply to shipments.
        /// </summary>
        public bool IsBatchNumeric(string shipmentType)
        {
            string shipmetType = shipmentType.ToLower().Contains("Unload".ToLower()) ? "Unload" : "Load";

            return ConfigurationManager.Instance.checkByKeyInSection(shipmetType, "BatchIsNumeric", "Yes");
        }
        public bool IsBatchEntryMandatory(string shipmentType)
        {
            string shipmetType = shipmentType.ToLower().Contains("Unload".ToLower()) ? "Unload" : "Load";

            return ConfigurationManager.Instance.checkByKeyInSection(shipmetType, "BatchIsMandatory", "Yes");
        }
        public string GetBatchMaxLength(string shipmentType)
        {
            string shipmetType = shipmentType.ToLower().Contains("Unload".ToLower()) ? "Unload" : "Load";

            return ConfigurationManager.Instance.checkByKeyInSection(shipmetType, "BatchNbrLength");
        }

        public void DeleteShipmentItemsinDB(string items, string ShipmentNumber, string shipmentType)
        {
            // The id is resolved once and then used for both the delete and the quantity call that
            // follows.
            int shipmentId = this.shipmentControlDA.GetShipmentId(ShipmentNumber, shipmentType);
            this.shipmentControlDA.DeleteShipmentItemsinDB(items, shipmentId);
            this.shipmentControlDA.ManagerShipmentQuantity(shipmentId);

        }

        public void UpdateShipmentItemQuantity(int itemId, float quantity, string ShipmentNumber, string shipmentType)
        {
            int shipmentId = this.shipmentControlDA.GetShipmentId(ShipmentNumber, shipmentType);
            this.shipmentControlDA.UpdateShipmentItemQuantity(itemId, quantity, shipmentId);
            this.shipmentControlDA.ManagerShipmentQuantity(shipmentId);
        }


        /// <summary>
        /// isICC is passed on with the resolved id, and ManagerShipmentQuantity follows, as with
        /// the other deletes.
        /// </summary>
        public void DeleteShipmentData(int isICC, string ShipmentNumber, string shipmentType)
        {
            int shipmentId = this.shipmentControlDA.GetShipmentId(ShipmentNumber, shipmentType);
            this.shipmentControlDA.DeleteShipmentData(isICC, shipmentId);
            this.shipmentControlDA.ManagerShipmentQuantity(shipmentId);
        }

 
        public void DeleteShipmentControlProcessingActivity(string ShipmentNumber,string shipmentType)
        {
            this.shipmentControlDA.DeleteShipmentControlProcessingActivity(this.shipmentControlDA.GetShipmentId(ShipmentNumber, shipmentType));
        }

        /// <summary>
        /// recordState is passed on as given for the shipment found by number and type.
        /// </summary>
        public void UpdateShipmentControlStatus(string recordState,string ShipmentNumber, string shipmentType)
        {
            this.shipmentControlDA.UpdateShipmentControlStatus(recordState, this.shipmentControlDA.GetShipmentId(ShipmentNumber, shipmentType));
        }
     
        public void ManagerStatusifExistingShipment(string ShipmentNumber, string shipmentType)
        {
            int shipmentId = this.shipmentControlDA.GetShipmentId(ShipmentNumber, shipmentType);
            // Only an id above 0 counts as an existing shipment; the other methods here pass the
            // looked-up id on without this check.
            if (shipmentId > 0)
            {
                this.shipmentControlDA.ManagerStatusifExistingShipment(shipmentId);
            }
        }

        public List<ShipmentInventory> GetSCTransactionDetails()
        {
            return this.shipmentControlDA.GetSCTransactionDetails();


        }

    
        /// <summary>
        /// Delegates to the shared CoreBusinessProcessGenFive created in the constructor.
        /// </summary>
        public bool CheckForConnectivity()
        {
            try
            {
                return coreBusinessProcessGenFive.CheckForConnectivity();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
       
        public async Task<Tuple<string, List<string>>> OnlineContainerCheck(string barcode, string scanContext, int stockType)
        {
            try
            {
                // Other backends skip the check and get an empty message with a null list, so
                // callers must allow for a null second item.
                if (ConfigurationManager.Instance.ConfiguredBackendType.IsLiMA5)
                {
                    CoreBusinessProcessGenFive cbpGenFive = new CoreBusinessProcessGenFive();
                    // Passes null and false for the two extra parameters, along with the stock
                    // type.
                    return await cbpGenFive.OnlineContainerCheck(barcode, scanContext, null, false, stockType );
                }
                else
                {
                    return new Tuple<string, List<string>>(string.Empty, null);
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public void InsertUnknownMaterial(string materialNumber,int isICC)
        {
            // Builds a placeholder master record: empty units, type "01", flagged unknown and with
            // purge_flag 1, carrying the caller's ICC value.
            Material material = new Material
            {
                sales_uom = string.Empty,
                volume_uom = string.Empty,
                material_number = materialNumber,
                is_unknown_material = 1,
                material_type = "01",
                icc_container = isICC,
                purge_flag = 1

            };

            dataAccessManager.InsertUnknownMaterial(material);
        }
        
    }
}
