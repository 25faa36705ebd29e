/*
 * Reads and writes shipment-control data in a SQLite database: ShipmentInventory header rows and
 * the InventoryItem rows tied to them by shipment_inventory_id. A header is looked up by shipment
 * number and store type, and its id then keys the item queries, quantity and stock-type updates,
 * deletions and the recomputed header total. Headers whose record_state is the Saved name are
 * collected with their items for sync and afterwards deleted by id. All reads and writes go
 * through Db.
 */
namespace Draravo.LiMA_NG.DataAccess
{
    #region USINGS
    using System.Collections.Generic;

    using SQLite.Net;
    using Draravo.LiMA_NG.Model;
    using Draravo.LiMA_NG.Common;
    using System;
    using System.Linq;
    using System.Text;
    using Serilog;
    #endregion
    public class ShipmentControlDA: DataAccessManager
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Draravo.LiMA_NG.DataAccess.ShipmentControlDA"/> class.
        /// </summary>
        public ShipmentControlDA()
        {
        }
        /// <summary>
        /// Get the shipment control data from DB.
        /// </summary>
        /// <returns>The shipment control data from DB.</returns>
        public ShipmentInventory GetShipmentControlDataFromDB(string shipmentNumber, string languageCode, string shipmentType)
        {
            List<ShipmentInventoryItem> shipmentItemsFromDb = new List<ShipmentInventoryItem>();
            // FirstOrDefault means that if several headers share the number and store type, only
            // the first is used; when none match, the method returns null instead of an empty
            // header.
            ShipmentInventory itemDetail = Db.Table<ShipmentInventory>()
                .Where(s => s.shipment_number == shipmentNumber && s.store_type == shipmentType).FirstOrDefault();
            if (itemDetail != null)
            {
                // The header id is written into the SQL as a number, while the language code is
                // passed below as the query's only ? parameter.
                string sql = GetShipmentQuery(itemDetail.id, languageCode);
                // A null language code is bound as an empty string, so the MaterialText join then
                // matches only texts stored with an empty language_code.
                shipmentItemsFromDb = Db.Query<ShipmentInventoryItem>(sql, languageCode ?? string.Empty);
                itemDetail.shipmentItemsFromDB = new List<ShipmentInventoryItem>();
                // Keeps shipmentItemsFromDB non-null, so callers can iterate it without a check.
                itemDetail.shipmentItemsFromDB = (shipmentItemsFromDb != null) ? shipmentItemsFromDb : new List<ShipmentInventoryItem>();
                return itemDetail;
            }
            else
            {
                return null;
            }
        }
        private string GetShipmentQuery(int shipmentID, string languageCode)
        {
            StringBuilder query = new StringBuilder();
            // The INNER JOIN returns one row per item and none for a header without items. The
            // LEFT JOINs keep items whose material_id has no Material row, with material and text
            // columns null. A material with several texts in the same language yields repeated
            // rows for that item.
            query.Append("SELECT SI.shipment_number,SI.sequence_number,SI.record_state,SI.quantity,M.material_number,MT.description AS material_text,");
            query.Append("M.sales_uom AS uom,II.quantity ,II.stock_type,II.is_icc,II.barcode,");
            query.Append("II.is_unknown_material,II.id,II.material_id,II.shipment_inventory_id ");
            query.Append("FROM ShipmentInventory SI INNER JOIN InventoryItem II ON SI.id = II.shipment_inventory_id LEFT JOIN Material M ON M.id = II.material_id ");
            query.Append("LEFT JOIN MaterialText MT ON MT.material_id = M.id AND MT.language_code = ? WHERE SI.id = "+shipmentID);
            return query.ToString();
        }
        /// <summary>
        /// Get shipment inventory id
        /// </summary>
        /// <param name="shipmentNumber">Shipment number</param>
        /// <returns>Id of shipment inventory</returns>
        public int GetShipmentId(string shipmentNumber, string shipmentType)
        {
            // Zero is returned when no header matches, so callers use 0 to mean not found.
            int shipmentId = 0;
            ShipmentInventory itemDetail = Db.Table<ShipmentInventory>()
                .Where(s => s.shipment_number.Equals(shipmentNumber) && s.store_type == shipmentType).FirstOrDefault();
            if (itemDetail != null)
            {
                shipmentId = itemDetail.id;
            }
            return shipmentId;
        }
        /// <summary>
        /// Save or update shipment inventory table
        /// </summary>
        /// <param name="shipment">Shipment object</param>
        public void UpsertShipmentInventory(ShipmentInventory shipment)
        {
            // InsertOrReplace keys on the primary key, so an existing row is overwritten in full
            // with the object's current values.
            Db.InsertOrReplace(shipment);
        }
        /// <summary>
        /// Save or update shipment item table
        /// </summary>
        /// <param name="item">Item object</param>
        public void UpsertShipmentItem(InventoryItem item)
        {
            Db.InsertOrReplace(item);
        }
        /// <summary>
        /// Update item quantity
        /// </summary>
        /// <param name="shipmentID">Shipment inventory id</param>
        /// <param name="materialID">Material ID</param>
        public void UpdateInventoryItemQuantity(int shipmentID, int materialID, float quantity, int stockType, string batch)
        {
            string updateSql = string.Empty;
            // Looks for the item that already has this material under the requested stock type.
            InventoryItem item = Db.Table<InventoryItem>()
                .Where(s => s.shipment_inventory_id == shipmentID && s.material_id == materialID && s.stock_type == stockType).FirstOrDefault();
            updateSql = string.Empty;
            // With no such item, the update matches every item of the material in the shipment,
            // whatever its stock type, and gives all of them the new stock type. Example: material
            // 7 has a single item with stock type 1; a call with stockType 2 finds nothing here,
            // so that row receives the quantity and stock type 2. No row is inserted if the
            // material is absent.
            if (null == item)
            {
                updateSql = string.Format("UPDATE InventoryItem SET quantity=?,stock_type={0},batch=? WHERE shipment_inventory_id={1} AND material_id={2}"
                                          , stockType, shipmentID, materialID);
            }
            else
            {
                int id = item.id;
                // Once a match is found, the id narrows the update to that one row.
                updateSql = string.Format("UPDATE InventoryItem SET quantity=?,stock_type={0},batch=? WHERE shipment_inventory_id={1} AND material_id={2} AND id = {3}", stockType, shipmentID, materialID, id);
            }
            // Quantity and batch are bound as parameters; a null batch is stored as an empty
            // string.
            Db.Execute(updateSql, quantity, batch ?? string.Empty);
        }
        /// <summary>
        /// To Check Whether Batch is Material is Batch Management
        /// </summary>
        public bool IsBatchManagedMaterial(string materialNumber)
        {
            string selectSql = string.Empty;
            // Counts materials with this number whose batch_management is the text '1'; any count
            // above zero means batch-managed.
            selectSql = "SELECT Count(batch_management) AS Material FROM Material WHERE Material_Number=? AND batch_management = '1'";
            if (Db.ExecuteScalar<int>(selectSql, materialNumber ?? string.Empty) != 0)
            {
                return true;
            }
            return false;
        }
        public void DeleteShipmentItemsinDB(string items, int shipmentId)
        {
            string deleteSql = string.Empty;
            List<object> args = new List<object>();
            // items is a comma-separated id list. Each part is trimmed and stripped of single or
            // double quotes, and parts that fail to parse are dropped. Example: "'12', \"15\",x"
            // gives the ids 12 and 15.
            foreach (string part in (items ?? string.Empty).Split(','))
            {
                int itemId;
                if (int.TryParse(part.Trim().Trim('\'', '"').Trim(), out itemId))
                {
                    args.Add(itemId);
                }
            }
            // Returning here avoids running a statement with an empty IN () list.
            if (args.Count == 0)
            {
                return;
            }
            // One ? per id, bound in order from args.
            string placeholders = string.Join(",", args.Select(a => "?"));
            // The shipment id also restricts the delete, so ids from another shipment remain.
            deleteSql = string.Format("DELETE FROM InventoryItem WHERE id in ({0}) AND shipment_inventory_id={1}", placeholders, shipmentId);
            Db.Execute(deleteSql, args.ToArray());
        }

        public void UpdateShipmentItemQuantity(int itemId, float quantity, int shipmentId)
        {
            string updateSql = string.Empty;
            // A row changes only if the item belongs to the given shipment; otherwise nothing is
            // updated.
            updateSql = string.Format("UPDATE InventoryItem SET quantity = ? WHERE id={0} AND shipment_inventory_id={1}", itemId, shipmentId);
            Db.Execute(updateSql, quantity);
        }
        public void UpdateShipmentItemStatus(int itemId, int stockType, int shipmentId)
        {
            string updateSql = string.Empty;
            // The stock type is written into the SQL text, not bound as a parameter.
            updateSql = string.Format("UPDATE InventoryItem SET stock_type = {0} WHERE id={1} AND shipment_inventory_id={2}", stockType, itemId, shipmentId);
            Db.Execute(updateSql);
        }

        /// <summary>
        /// Delete the Shipment Data in Database
        /// </summary>
        public void DeleteShipmentData(int isICC, int shipmentId)
        {
            string deleteSql = string.Empty;
            // Removes the shipment's items whose is_icc equals the given value, which lets a
            // caller clear one kind of item at a time.
            deleteSql = string.Format("DELETE FROM InventoryItem WHERE is_icc = {0} AND shipment_inventory_id={1}", isICC,shipmentId);
            Db.Execute(deleteSql);
        }

        /// <summary>
        /// Deletes both Master and Child records in Sqlite DB for that particular Shipment Inventory.
        /// </summary>
        /// <param name="shipmentId">Shipment identifier.</param>
        public void DeleteShipmentControlProcessingActivity(int shipmentId)
        {
            // The header is deleted only when at least one item was deleted, so a header without
            // items is left in place.
            int countInventoryItem = Db.Table<InventoryItem>().Delete(s => s.shipment_inventory_id == shipmentId);
            if (countInventoryItem > 0)
            {
                Db.Table<ShipmentInventory>().Delete(s => s.id == shipmentId);
            }
        }

        /// <summary>
        /// Updates the shipment control status.
        /// </summary>
        /// <param name="recordState">Record state.</param>
        public void UpdateShipmentControlStatus(string recordState, int shipmentId)
        {
            string updateQuery = string.Empty;
            updateQuery = string.Format("UPDATE ShipmentInventory SET record_state = ? WHERE id={0}", shipmentId);
            Db.Execute(updateQuery, recordState ?? string.Empty);
        }

        /// <summary>
        /// Manager the shipment quantity
        /// </summary>
        /// <param name="shipmentId">Shipment Id.</param>
        public void ManagerShipmentQuantity(int shipmentId)
        {
            string updateQuery = string.Empty;
            // The header quantity becomes the sum of its items' quantities; with no items SQL SUM
            // yields NULL, which is stored. Call it after item changes so the total matches.
            updateQuery = string.Format("UPDATE ShipmentInventory SET quantity = (SELECT SUM(quantity) FROM InventoryItem WHERE shipment_inventory_id={0}) WHERE id={1}", shipmentId, shipmentId);
            Db.Execute(updateQuery);
        }

        /// <summary>
        /// Manager the shipment status if existing shipment.
        /// </summary>
        /// <param name="shipmentId">Shipment Id.</param>
        public void ManagerStatusifExistingShipment(int shipmentId)
        {
            string updateQuery = string.Empty;
            // Writes the Saved enum name, the same text that GetShipmentsforSync filters on.
            updateQuery = string.Format("UPDATE ShipmentInventory SET record_state ='{0}' WHERE id={1}", ShipmentStatus.Saved.ToString(), shipmentId);
            Db.Execute(updateQuery);
        }

        /// <summary>
        /// Get saved shipments with their items for sync
        /// </summary>
        /// <returns>Shipment list</returns>
        public List<ShipmentInventory> GetShipmentsforSync()
        {
            string status = string.Empty;
            List<ShipmentInventory> shipments = new List<ShipmentInventory>();
            // For a defined enum value, Enum.GetName gives the same text as ToString.
            status = Enum.GetName(typeof(ShipmentStatus), ShipmentStatus.Saved);
            shipments = Db.Table<ShipmentInventory>()
                .Where(s => s.record_state == status).ToList();
            if (shipments != null)
            {
                foreach (ShipmentInventory shipment in shipments)
                {
                    // Runs one item query per header and attaches the result to shipmentItems.
                    shipment.shipmentItems = new List<InventoryItem>();
                    shipment.shipmentItems = Db.Table<InventoryItem>()
                    .Where(s => s.shipment_inventory_id == shipment.id).ToList();
                }
            }
            return shipments;
        }
     
        public void DeleteShipmentControlPostSync(int shipid)
        {
            List<ShipmentInventory> shipments = Db.Table<ShipmentInventory>()
                .Where(s => s.id == shipid).ToList();
            if (shipments != null && shipments.Count > 0)
            {
                foreach (ShipmentInventory ship in shipments)
                {
                    // Items are deleted before their header, and unlike
                    // DeleteShipmentControlProcessingActivity the header is removed even when it
                    // had no items.
                    Db.Table<InventoryItem>()
                    .Delete(s => s.shipment_inventory_id == ship.id);

                    Db.Table<ShipmentInventory>()
                    .Delete(s => s.id == ship.id);
                }
            }
        }

        public List<ShipmentInventory> GetSCTransactionDetails()
        {
            // Returns every header without loading its items, or an empty list when the table is
            // empty.
            List<ShipmentInventory> shipmentRecords = Db.Table<ShipmentInventory>().ToList();
            if (shipmentRecords != null && shipmentRecords.Count() > 0)
            {
                return shipmentRecords;
            }
            return new List<ShipmentInventory>();
        }
    }
}
