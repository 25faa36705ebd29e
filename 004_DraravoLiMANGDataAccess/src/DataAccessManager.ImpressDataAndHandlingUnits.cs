/*
 * Reads, updates and deletes rows in the main SQLite database (DataAccessBase.Db) for cylinder
 * master data, trips, plant inventory, materials, handling units and ParagonEvent records. It also
 * bulk-loads and deletes product, configurable gas and UN description data in their own databases.
 * Each method issues its own queries and keeps no state between calls, apart from DeleteTrip
 * reading the current trip id from TripDeliveryInfo.Instance. DeleteMaterial and
 * DeleteUnknownMaterial delete a material only when no delivery item (and, for the latter, no
 * inventory item) still references it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Draravo.LiMA_NG.Model;
using System.Threading.Tasks;
using SQLite.Net;
#region Xml
#endregion
#region linq
using System.Linq.Expressions;
#endregion
using Draravo.LiMA_NG.Model.Product_0;
using Draravo.LiMA_NG.Model.unDescription;
using Draravo.LiMA_NG.Model.ConfigGas;
using Draravo.LiMA_NG.Database;
using Draravo.LiMA_NG.Common;

namespace Draravo.LiMA_NG.DataAccess
{
    public partial class DataAccessManager : DataAccessBase
    {
        public void DeleteCylinderMasterData()
        {
                // Only rows flagged to_be_deleted == 1 are removed; every other cylinder master
                // row is kept.
                DataAccessBase.Db.Table<CylinderMaster>().Delete(x => x.to_be_deleted == 1);
        }
        public void UpdateHandlingUnitMapping(HandlingUnitMapping item)
        {
            // Both values are formatted into the SQL text as quoted literals, and only the row
            // whose id matches is updated.
            string query = string.Format("UPDATE HandlingUnitMapping set is_broken = '{0}' WHERE id = '{1}'", item.is_broken, item.id);
            DataAccessBase.Db.Execute(query);
        }
        public void DeleteTrip()
        {
            
                // Looks up the trip whose id equals the current trip in TripDeliveryInfo; if none
                // matches, FirstOrDefault yields null and that null is passed on to DeleteTripData
                // unchanged.
                Trip tripToDelete = DataAccessBase.Db.Table<Trip>().Where(trip => trip.id == TripDeliveryInfo.Instance.TripId).FirstOrDefault();
                DeleteTripData(tripToDelete);
            
           
        }
        public void SetSequenceNumber(string tableName, string key, string sequenceNumber)
        {
            //only the last three characters are stored as the sequence number
            string query = string.Format("UPDATE {0} SET sequence_number = ? WHERE id = ?", tableName);
            // The table name is placed into the SQL text because SQLite cannot bind identifiers as
            // parameters. Only the last three characters are stored, so "000123" becomes "123",
            // and an input shorter than three characters makes Substring throw
            // ArgumentOutOfRangeException.
            DataAccessBase.Db.Execute(query, sequenceNumber.Substring(sequenceNumber.Length - 3), key);
        }
        public void UpdateDirectDeliveryItemReasonCode(int reasonCode, int materialId, string selectedBarcode, int deliveryId, int actualItemId)
        {
            string query = string.Empty;
                // All five conditions must match, and the row must be a returned item (is_return =
                // '1'); otherwise nothing is updated.
                query = "UPDATE DeliveryItemActual set reason_code_id = ? WHERE material_id = ? and barcode = ? and delivery_id = ? and is_return='1' and id = ?";
                DataAccessBase.Db.Execute(query, reasonCode, materialId, selectedBarcode, deliveryId, actualItemId);
        }
        public PlantInventory GetPlantInventoryDataByID(int plantInventoryID)
        {
            // Loads the whole PlantInventory table into memory and filters there; the result is
            // null when no row has the given id.
            var plantInventoryItem = DataAccessBase.Db.Table<PlantInventory>().ToList().Where(item => item.id == plantInventoryID);
            if (plantInventoryItem != null)
                return plantInventoryItem.FirstOrDefault();
            else
                return null;
        }
        public void UpdatePIStorageLocation(int id, int storageLocID)
        {
            string query = string.Empty;
                query = string.Format("Update PlantInventory set storage_location_id='{0}'  where id='{1}'", storageLocID, id);
                DataAccessBase.Db.Execute(query);
        }
        public void DeleteMaterial(int material_id)
        {
                var deliveryItemsActualQuery = DataAccessBase.Db.Table<DeliveryItemActual>().ToList().Where(ddItems => (ddItems.material_id == material_id));
                var deliveryItemsPlannedQuery = DataAccessBase.Db.Table<DeliveryItemPlanned>().ToList().Where(ddItems => (ddItems.material_id == material_id));

                if ((deliveryItemsActualQuery == null || deliveryItemsActualQuery.Count() == 0) && (deliveryItemsPlannedQuery == null || deliveryItemsPlannedQuery.Count() == 0))
                {
                    // Reached only when neither actual nor planned delivery items reference the
                    // material; otherwise the call silently leaves the material in place.
                    DataAccessBase.Db.Execute(string.Format("DELETE FROM Material WHERE id = '{0}'", material_id));
                }
        }
        public static int GetCurSequenceNum()
        {
            // The maximum is taken over the stored sequence numbers, which SetSequenceNumber trims
            // to their last three characters.
            return DataAccessBase.Db.ExecuteScalar<int>("SELECT max(sequence_number) FROM Delivery");
        }
        public void DeleteProduct(string productCode)
        {
                // Alternate codes and names for the product are removed before the Product row
                // itself. No transaction wraps the three statements, so a failure part way leaves
                // the earlier deletes applied.
                DataAccessBase.ProductDB.Execute("delete from altprodcode where productcode = ?", productCode);
                DataAccessBase.ProductDB.Execute("delete from productname where productcode = ?", productCode);
                DataAccessBase.ProductDB.Execute("delete from Product where productcode = ?", productCode);
        }

        public void UpdateProductImpressData(List<Model.Product_0.Product> productData)
        {
            // InsertOrReplaceAll overwrites any existing row with the same primary key and inserts
            // the rest.
            DataAccessBase.ProductDB.InsertOrReplaceAll(productData);
        }

        public static void AddUnknownToImpressData()
        {
            // Ensures a placeholder product with code "000000" and indfollowup 1 exists. It is
            // inserted only when absent, so repeated calls keep one row and never overwrite an
            // existing one.
            if (DataAccessBase.ProductDB.Table<Model.Product_0.Product>().Where(x => x.productcode == "000000").FirstOrDefault() == null)
            {
                DataAccessBase.ProductDB.InsertOrReplace(new Model.Product_0.Product() { productcode = "000000", indfollowup = 1});
            }
        }

        public void UpdateProductNameImpressData(List<productname> productnameData)
        {
            DataAccessBase.ProductDB.InsertOrReplaceAll(productnameData);
        }

        public void UpdateAltProductCodeImpressData(List<altprodcode> altproductData)
        {
            DataAccessBase.ProductDB.InsertOrReplaceAll(altproductData);
        }

        public void DeleteConfigGasData(string serialNum)
        {
            DatabaseManager.ConfigGasesDB.Execute("delete from ConfigurableGases where serialno = ?", serialNum);
        }

        public void UpdateConfigGasData(List<ConfigurableGases> configGasData)
        {
            DatabaseManager.ConfigGasesDB.InsertOrReplaceAll(configGasData);
        }

        public void DeleteUnDescriptionData(string Id, string LanguageID)
        {
            DatabaseManager.UNDescriptionsDB.Execute("delete from UnDescription where Id = ? and LanguageId = ?", Id, LanguageID);
        }

        public void UpdateUnDescriptionData(List<UnDescription> UnDescData)
        {
            DatabaseManager.UNDescriptionsDB.InsertOrReplaceAll(UnDescData);
        }

        public static Task AddToImpressDatabase<T>(T i, string dbName)
        {
            return Task.Run(() =>
            {
                // dbName picks the target database; any other value matches no case, so nothing is
                // inserted and the task still completes normally.
                switch (dbName)
                {
                    case "PRODUCT":
                        // Insert is a plain insert, so a duplicate key raises inside the task and
                        // faults the returned Task; callers see it only if they await or observe
                        // it.
                        DataAccessBase.ProductDB.Insert(i);
                        break;

                    case "CONFIGGAS":
                        DatabaseManager.ConfigGasesDB.Insert(i);
                        break;

                    case "UNDESCRIPTION":
                        DatabaseManager.UNDescriptionsDB.Insert(i);
                        break;
                }

            });
        }

        public bool CheckDeliveryItems(int deliveryID)
        {
            string selActualDelItemIds = string.Format("Select count(*) from DeliveryItemActual where delivery_id = {0}", deliveryID);

            // True means the delivery has no actual items recorded yet.
            if (DataAccessBase.Db.ExecuteScalar<int>(selActualDelItemIds) == 0)
            { return true; }
            else
            { return false; }
        }
        public List<HandlingUnit> GetHandlingUnits(int trip_id)
        {
            // Loads every handling unit and filters in memory; the method returns null rather than
            // an empty list when the trip has none, so callers must test for null.
            var query = DataAccessBase.Db.Table<HandlingUnit>().ToList().Where((HandlingUnit hu) => (hu.trip_id == trip_id));
            if (query.Count() != 0)
                return query.ToList();
            return null;
        }
        public List<HandlingUnitItem> GetHandlingUnitItems()
        {
            return DataAccessBase.Db.Table<HandlingUnitItem>().ToList();
        }
        public List<HandlingUnitMapping> GetHandlingUnitsMapping(string shipmentNumber)
        {
            try
            {
                // A shipment with no mappings yields an empty list, while a failed query yields
                // null, so the two cases can be told apart.
                return DataAccessBase.Db.Table<HandlingUnitMapping>().Where(x => x.shipment_number == shipmentNumber).ToList();
            }
            catch (Exception)
            {
                return null;
            }
        }
        public bool HasHandlingUnits(string deliveryNumber)
        {
            try
            {
                // Any exception is reported as false, which callers cannot distinguish from a
                // delivery without handling units.
                return
                DataAccessBase.Db.Table<HandlingUnitMapping>().
                        Where(x => x.delivery_number == deliveryNumber).Count() > 0;
            }
            
            catch (Exception)
            {
                return false;
            }
        }
        public void DeleteCylinderMasterDataByTimeStamp(CylinderMaster item)
        {
            // Deletes only the row whose id matches item.id; no other field of item is compared.
            DataAccessBase.Db.Table<CylinderMaster>().Delete(x => x.id == item.id);
        }
        /// <summary>
        /// This method takes string serialNumber as an argument and returns the CylinderMaster record
        /// </summary>
        /// <param name="serialNumber"></param>
        /// <returns></returns>
        public CylinderMaster getCylinderMasterDataBySerialNum(String serialNumber)
        {
            // ltrim strips leading zeros from the stored serial but not from the argument, so a
            // stored "000123" matches "123" but not "0123".
            string query = "Select * from CylinderMaster where ltrim(serial_number, '0') = ?";
            return DataAccessBase.Db.Query<CylinderMaster>(query, serialNumber).FirstOrDefault();
        }
        public void SaveParagonEvent(List<ParagonEvent> paragonEventList)
        {
            try
            {
                // InsertOrIgnoreAll skips events whose key already exists. Failures are logged and
                // not rethrown, so the caller receives no signal that the save failed.
                DataAccessBase.Db.InsertOrIgnoreAll(paragonEventList);
            }
            catch (Exception exception)
            {
                NGLog.Logger("SaveParagonEvent").Error(exception.StackTrace + exception.Message);
            }
        }
        public void DeleteParagonEvent(List<ParagonEvent> paragonEvents)
        {
            List<int?> ids = new List<int?>(paragonEvents.Count());
            foreach (ParagonEvent paragonEvent in paragonEvents)
            {
                ids.Add(paragonEvent.id);
            }
            // The collected ids become a comma list, e.g. events 4, 7 and 9 produce "delete from
            // ParagonEvent where id in (4,7,9)".
            DataAccessBase.Db.Execute(string.Format("delete from ParagonEvent where id in ({0})", String.Join(",", ids.ToArray())));
        }
        public List<ParagonEvent> GetParagonEvents()
        {
            return DataAccessBase.Db.Table<ParagonEvent>().ToList();
        }
        public void UpdateParagonEvents(double latitude , double longitude)
        {
            // Only events still at latitude and longitude 0.00 receive the given position; events
            // that already carry coordinates are untouched.
            var query = "Update ParagonEvent set latitude=? , longitude =? where (latitude = 0.00 and longitude = 0.00)";
            DataAccessBase.Db.Execute(query, latitude, longitude);
        }
        // Delete Master UNKNOWN Material
        public void DeleteUnknownMaterial()
        {
            try
            {
                // The master UNKNOWN material is found by its number and unknown flag; if it does
                // not exist, nothing is deleted.
                var materialUnknown = DataAccessBase.Db.Query<Material>(@"Select * from Material Where Material_number = 'UNKNOWN' and is_unknown_material = '1'").FirstOrDefault();
                if (materialUnknown != null)
                {
                    // Candidates are unknown materials with a higher id than the master, so the
                    // master itself is never selected for deletion.
                    string selectMaterialQuery = string.Format("SELECT * FROM Material WHERE id > '{0}' and is_unknown_material = '1' ", materialUnknown.id);
                    List<Material> unknownList = DataAccessBase.Db.Query<Material>(selectMaterialQuery);
                    List<int> unknownDeleteList = new List<int>();

                    foreach (Material material in unknownList)
                    {
                        // Each candidate reloads the actual, planned and inventory item tables in
                        // full and filters them in memory.
                        var deliveryItemsActualQuery = DataAccessBase.Db.Table<DeliveryItemActual>().ToList().Where(ddItems => (ddItems.material_id == material.id));
                        var deliveryItemsPlannedQuery = DataAccessBase.Db.Table<DeliveryItemPlanned>().ToList().Where(ddItems => (ddItems.material_id == material.id));
                        var inventoryItem = DataAccessBase.Db.Table<InventoryItem>().ToList().Where(item => (item.material_id == material.id));

                        // A candidate is deleted only when no actual delivery item, inventory item
                        // or planned delivery item references it.
                        if ((deliveryItemsActualQuery == null || deliveryItemsActualQuery.Count() == 0) && (inventoryItem == null || inventoryItem.Count() == 0) && (deliveryItemsPlannedQuery == null || deliveryItemsPlannedQuery.Count() == 0))
                        {
                            unknownDeleteList.Add(material.id);
                        }
                    }

                    if (unknownDeleteList.Count > 0)
                    {
                        // Ids are joined into one statement, e.g. 12 and 15 give "Delete from
                        // Material where id in (12,15)"; with no candidates the delete is skipped.
                        var idList = string.Join(",", unknownDeleteList);
                        var deleteMaterialQuery = string.Format("Delete from Material where id in ({0})", idList);
                        DataAccessBase.Db.Execute(deleteMaterialQuery);
                    }
                }
            }
            catch (Exception ex)
            {
                // On failure the device plays the failure sound and the error is logged without
                // rethrowing. Because the delete runs as one final statement, either all selected
                // materials are removed or none.
                CommonBase.playRumble(CommonBase.Sound.FAILURE);
                NGLog.Logger("DeleteUnknownMaterial").Error(ex, "Exception while delete unknown material in DeleteUnknownMaterialsNG method");
            }
        }
    }
}
