/*
 * Reads and writes blind-audit data: customers, CustomerInventory headers, the InventoryItem rows
 * under them and expected holdings, all through the inherited Db connection. Most lookups load a
 * whole table with ToList and filter in memory, while display queries use raw SQL mapped onto
 * CustomerInventoryItem. GetCustomerBlindAuditData chains the item query with GetCustomerById to
 * build a print model, and the sync methods pick headers by record_state before
 * DeleteUploadedCustomerInventories removes a header with its items.
 */
using System;
using System.Collections.Generic;
using Draravo.LiMA_NG.Model;
using System.Linq;
using Serilog;
using SQLite.Net;

namespace Draravo.LiMA_NG.DataAccess
{
    public class CustomerBlindAuditDA : DataAccessManager
    {
        // Used for blind audit only
        public void InsertCustomerDetails(Model.Customer customer)
        {
            // InsertOrReplace overwrites a row that has the same primary key instead of adding
            // another; the next two methods behave the same way.
            Db.InsertOrReplace(customer);
        }

        // Used for Blind Audit only
        public void InsertCustomerInventoryDetails(Model.CustomerInventory inventory)
        {
            Db.InsertOrReplace(inventory);
        }

        public void InsertCustomerInventoryItem(Model.InventoryItem item)
        {
            Db.InsertOrReplace(item);
        }
           
        public Customer GetCustomerById(int customerId)
        {
            // Every customer row is loaded before filtering by id in memory; null comes back when
            // no row has the id.
            var result = Db.Table<Customer>().
                                ToList().
                                Where(customer => customer.id == customerId);
            if (result.Count() != 0)
            {
                return result.FirstOrDefault();
            }
            return null;
        }

        public void DeleteInventoryItemBarcodes(List<string> barcodesList, int customerInventoryId)
        {
            // Each barcode removes at most one row, the first ICC item (is_icc == 1) of this
            // inventory carrying it; a barcode listed twice removes two such rows if two exist.
            foreach (string barcode in barcodesList)
            {
                var result = Db.Table<InventoryItem>().ToList().
                Where(item => item.customer_inventory_id == customerInventoryId &&
                item.is_icc == 1 && item.barcode == barcode);

                if (result.Count() != 0)
                {
                    Db.Execute("DELETE FROM InventoryItem WHERE id = ?", result.First().id);
                }
            }
        }

        public void DeleteInventoryItemSerials(List<int> serialsList, int customerInventoryId)
        {
            foreach (int id in serialsList)
            {
                // Only ICC items with no barcode qualify, so an id of a barcoded item or of
                // another inventory is skipped silently.
                var result = Db.Table<InventoryItem>().ToList().
                Where(item => item.customer_inventory_id == customerInventoryId &&
                item.is_icc == 1 && item.barcode == null && item.id == id);
                if (result.Count() != 0)
                {
                    Db.Execute("DELETE FROM InventoryItem WHERE id = ?", id);
                }
            }
        }

        public void DeleteInventoryItemMaterials(List<int> materialsList, int customerInventoryId,int isICC )
        {
            foreach (int id in materialsList)
            {
                // Here the ICC flag comes from isICC, so ICC or non-ICC rows can be removed; ids
                // failing any of the three conditions are skipped.
                var result = Db.Table<InventoryItem>().ToList().
                Where(item => item.customer_inventory_id == customerInventoryId &&
                item.is_icc == isICC && item.id == id);
                if (result.Count() != 0)
                {
                    Db.Execute("DELETE FROM InventoryItem WHERE id = ?", id);
                }

            }
        }

        public CustomerInventory GetCustomerInventoryByCustomerId(string customerId)
        {
            // customer_id is compared as a string; with several inventories for one customer the
            // first one read is returned, and null when there is none.
            var result = Db.Table<CustomerInventory>().ToList().Where(inventory => inventory.customer_id == customerId);

            if (result.Count() != 0)
            {
                return result.FirstOrDefault();
            }
            return null;
        }

        public List<CustomerInventoryItem> GetInventoryItemsByCustomerInventoryId(int customerInventoryId, string languageCode = "EN")
        {
            // The INNER JOIN gives an empty list for an inventory with no items, while the LEFT
            // JOINs keep items lacking a Material or a MaterialText in the requested language,
            // with those columns null. Parameters bind languageCode first, then the inventory id.
            string sql = @"SELECT  CI.id AS CustomerInventoryId, CI.customer_id,II.quantity ,II.stock_type,II.is_icc,
                                    II.barcode,II.vendor_serial,II.is_unknown_material,II.id,II.material_id,II.time_stamp,II.is_scanned,
                                    M.material_number,M.sales_uom AS uom,MT.description AS material_text
                                    FROM CustomerInventory CI
                                    INNER JOIN InventoryItem II ON CI.id = II.customer_inventory_id
                                    LEFT JOIN Material M ON M.id = II.material_id
                                    LEFT JOIN MaterialText MT ON MT.material_id = M.id AND MT.language_code = ?
                                    WHERE CI.id = ?";
            return Db.Query<CustomerInventoryItem>(sql, languageCode, customerInventoryId);
        }

        public List<CustomerInventoryItem> GetCustomerHoldingItemsByCustomerId(int customerId, string languageCode = "EN")
        {
            // expected_quantity is aliased to quantity so holdings map onto the same
            // CustomerInventoryItem shape as counted items.
            string sql = @"SELECT CHI.material_id,CHI.expected_quantity AS quantity,CHI.material_number,MT.description AS material_text
                                    FROM CustomerHoldingItem CHI
                                    LEFT JOIN Material M ON M.id = CHI.material_id
                                    LEFT JOIN MaterialText MT ON MT.material_id = CHI.material_id AND MT.language_code = ?
                                    WHERE customer_id=?";
            return Db.Query<CustomerInventoryItem>(sql, languageCode, customerId);
        }

        public void UpdateInventoryItemQuantity(int inventoryItemId, float quantity)
        {
            // SQLite matches column names case-insensitively, so Quantity and Id address the
            // quantity and id columns used elsewhere.
            Db.Execute("UPDATE InventoryItem SET Quantity=? WHERE Id=?", quantity, inventoryItemId);
        }

        public List<CustomerInventory> GetCustomerInventoriesForSync()
        {
            List<CustomerInventory> result = new List<CustomerInventory>();

            // The status is stored as the enum member's name: the audits finalised
            // (CustomerBlindAuditController's finalise writes Finalized) are the ones to send.
            string status = Enum.GetName(typeof(CustomerInventoryStatus), CustomerInventoryStatus.Finalized);
            // Where is applied to the TableQuery before ToList, so this filter runs in SQL rather
            // than in memory.
            var CustomerInventoryData = Db.Table<Model.CustomerInventory>().
                                           Where(s => s.record_state == status);
            return CustomerInventoryData.ToList();
        }

        public List<Model.CustomerInventory> GetCustomerInventoryData()
        {
            TableQuery<Model.CustomerInventory> CustomerInventoryData = Db.Table<Model.CustomerInventory>();
            if (CustomerInventoryData != null)
            {
                return CustomerInventoryData.ToList();
            }
            return new List<Model.CustomerInventory>();
        }

        //Used for printing customer blind audit
        public CustomerInventoryPrintModel GetCustomerBlindAuditData(int customerInventoryId)
        {
            CustomerInventoryPrintModel result = new CustomerInventoryPrintModel();
            var items = GetInventoryItemsByCustomerInventoryId(customerInventoryId);
            // The customer is found through the first item's customer_id, so with no items the
            // customer fields stay unset and Items is the empty list.
            if (items != null && items.Count > 0)
            {
                var customer = GetCustomerById(items.First().customer_id);
                result.CustomerName = customer.name1;
                result.CustomerNumber = customer.number;
                // Parts are joined by two spaces and only the ends are trimmed, so house_number
                // 12, street1 Main St, city null, district North, country DE gives "12  Main St
                // North  DE".
                result.CustomerAddress = string.Format("{0}  {1}  {2}  {3}  {4}", customer.house_number, customer.street1, customer.city, customer.district, customer.country).Trim();
                result.CustomerPostalCode = customer.postal_code;
            }
            result.Items = items;
            return result;
        }

        //Update Print status
        public void UpdateCustomerBindAuditPrintStatus(int id, int printStatus)
        {
            string sql = string.Empty;

            sql = "UPDATE CustomerInventory " +
                " SET is_printed=? " +
                "where id=?";
            Db.Execute(sql, printStatus, id);
        }

        public List<InventoryItem> GetCustomerInventoryItemData(int customerInventoryId)
        {
            return Db.Table<InventoryItem>().ToList().Where(ii => ii.customer_inventory_id == customerInventoryId).ToList();
        }

        public void DeleteInventoryItem(Model.InventoryItem objInventoryItem)
        {
            if (objInventoryItem != null)
            {
                // Matches on id only, so the row with that id is removed whatever the object's
                // other fields hold; null is ignored.
                Db.Table<Model.InventoryItem>().Delete(s => s.id == objInventoryItem.id);
            }
        }

        public List<Model.CustomerInventory> GetSyncCustomerInventoryData()
        {
            // Compares against the literal "Approved". This differs from
            // GetCustomerInventoriesForSync, which selects Finalized.
            var CustomerInventoryData = Db.Table<Model.CustomerInventory>().ToList().Where(item => item.record_state == ("Approved"));
            if (CustomerInventoryData != null)
            {
                return CustomerInventoryData.ToList();
            }
            return null;
        }

        public void DeleteUploadedCustomerInventories(int customerInventoryId)
        {
            var sCustomerInventoryData = Db.Table<Model.CustomerInventory>().ToList().Where(ci =>  ci.id == customerInventoryId);
            if (sCustomerInventoryData != null)
            {
                foreach (Model.CustomerInventory objCustomerInventory in sCustomerInventoryData)
                {
                  // Items go first and the header second, so the inventory's InventoryItem rows
                  // are gone before its header is removed; an unknown id deletes nothing.
                  Db.Table<Model.InventoryItem>().Delete(s => s.customer_inventory_id == objCustomerInventory.id);
                  Db.Table<Model.CustomerInventory>().Delete(s => s.id == objCustomerInventory.id);
                }
            }
        }
}
}
