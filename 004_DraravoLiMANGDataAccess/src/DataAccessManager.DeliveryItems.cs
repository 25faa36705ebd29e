/*
 * Reads and changes delivery line items kept in two tables, planned items and actual scanned
 * items, along with cylinder master rows, vehicles, materials and whole deliveries for upload, all
 * through the shared Db connection. Most lookups are keyed by delivery id, material id and an
 * is_return flag, so forward and return flows of the same delivery stay apart. Several writes
 * build their SQL with string.Format, while text values such as barcodes, quantities and material
 * types are passed as positional ? parameters, with null replaced by an empty string. The upload
 * getters load matching deliveries first and then hand them to the actual-item and planned-item
 * loaders before returning them.
 */
#region using

using System;
using System.Collections.Generic;
using System.Linq;
using Draravo.LiMA_NG.Model;

#endregion
namespace Draravo.LiMA_NG.DataAccess
{
    public partial class DataAccessManager : DataAccessBase
    {
        #region Get

        /// <summary>
        /// Getting list of Actual item IDs based on materialID
        /// </summary>
        public List<int> GetDeliveryItemActualIdByMaterialIDForImpress(int materialID, int delivery_id, int isReturn, string type = "")
        {
            List<int> lsItems = new List<int>();

            // A null or empty type means no material_type filter. Any other value also restricts
            // the ids to rows of that material_type.
            if (string.IsNullOrEmpty(type))
            {
                lsItems = Db.Table<DeliveryItemActual>().Where(da => da.delivery_id == delivery_id && da.material_id == materialID && da.is_return == isReturn).Select(da => da.id).ToList();

            }
            else
            {
                lsItems = Db.Table<DeliveryItemActual>().Where(da => da.delivery_id == delivery_id && da.material_id == materialID && da.is_return == isReturn && da.material_type == type).Select(da => da.id).ToList();

            }

            if (lsItems != null)
            {
                return lsItems;
            }

            return new List<int>();
        }

        public List<DeliveryItemActual> GetDeliveryItemActualsByDeliveryID(int deliveryID)
        {
            return Db.Table<DeliveryItemActual>().Where(x => x.delivery_id == deliveryID).ToList();
        }
        /// <summary>
        /// Getting Integer for Planned item ID
        /// Added Special Condition for Return Flow.
        /// </summary>
        public int GetDeliveryItemPlannedIdByMaterialID(int materialID, int delivery_id, int isReturn, string materialType = "")
        {
            // Returns the matching planned row id, or -1 when the lookup yields 0 or less. This
            // lets callers test a single sentinel instead of checking for zero.
            string sqlStatement = string.Empty;
            int deliveryitemplannedId = 0;
            object[] parameters;

            // Delivery, material and return values are formatted straight into the SQL. Only the
            // material type goes in as a parameter, and it is matched against the planned table's
            // type column.
            if (string.IsNullOrEmpty(materialType))
            {
                sqlStatement = string.Format("SELECT id FROM DeliveryItemPlanned WHERE delivery_id = '{0}' AND material_id = '{1}' AND is_return = '{2}'", delivery_id, materialID, isReturn);
                parameters = new object[0];
            }
            else
            {
                sqlStatement = string.Format("SELECT id FROM DeliveryItemPlanned WHERE delivery_id = '{0}' AND material_id = '{1}' AND is_return = '{2}' AND type = ?", delivery_id, materialID, isReturn);
                parameters = new object[] { materialType };
            }
            deliveryitemplannedId = Db.ExecuteScalar<int>(sqlStatement, parameters);
            if (deliveryitemplannedId <= 0)
            {
                return -1;
            }
            else
            {
                return deliveryitemplannedId;
            }
        }


        public DeliveryItemPlanned GetDeliveryItemPlannedByMaterialID(int materialID, int delivery_id, int isReturn)
        {
            // The whole planned table is loaded into memory before filtering. The result is the
            // first row matching delivery, material and return flag, or null when none match.
            var plannedItems = Db.Table<DeliveryItemPlanned>().ToList().Where(da => (da.delivery_id == delivery_id && da.material_id == materialID && da.is_return == isReturn));
            if (plannedItems.Count() != 0)
            {
                return plannedItems.FirstOrDefault();
            }
            return null;

        }

        #endregion

        #region Update
        /// <summary>
        /// Method for Updating DeliveryItemActual Quantity
        /// </summary>
        public void UpdateDeliveryItemActualQty(int item_id, string quantity)
        {
            // The quantity is stored as text, and a null quantity is written as an empty string,
            // not NULL.
            string commandText = string.Format("UPDATE DeliveryItemActual SET quantity_actual = ? WHERE id = '{0}'",
           item_id);
            Db.Execute(commandText, quantity ?? string.Empty);
        }


        /// <summary>
        /// Method to update confirmation in Actual Table
        /// </summary>
        public void UpdateDeliveryItemActualConfirmation(int item_id, bool bFlag)
        {
            // The flag is written as '1' for true and '0' for false. Both branches run the same
            // statement apart from that value.
            if (bFlag == true)
            {
                string commandText = string.Format("UPDATE DeliveryItemActual SET is_confirmed = '{0}' WHERE id = '{1}'",
                  1, item_id);
                Db.Execute(commandText);
            }
            else
            {
                string commandText = string.Format("UPDATE DeliveryItemActual SET is_confirmed = '{0}' WHERE id = '{1}'",
                 0, item_id);
                Db.Execute(commandText);
            }
        }

        /// <summary>
        /// Method to update confirmation in Planned Table
        /// </summary>
        public void UpdateDeliveryItemPlannedConfirmation(int item_id, bool bFlag)
        {
            if (bFlag == true)
            {
                // Sets is_quantity_confirmed on the single planned row with this id, to '1' for
                // true and '0' for false.
                string commandText = string.Format("UPDATE DeliveryItemPlanned SET is_quantity_confirmed = '{0}' WHERE id = '{1}'",
                  1, item_id);
                Db.Execute(commandText);
            }
            else
            {
                string commandText = string.Format("UPDATE DeliveryItemPlanned SET is_quantity_confirmed = '{0}' WHERE id = '{1}'",
                 0, item_id);
                Db.Execute(commandText);
            }
        }

        /// <summary>
        /// Method for deleting the actual items of a delivery
        /// </summary>
        public void deleteActualItem(int delivery_id, int isReturn)
        {
            // Removes every actual item of the delivery for the given return flag, whatever its
            // material or type.
            string commandText = string.Format("DELETE FROM DeliveryItemActual WHERE delivery_id = '{0}' AND is_return = '{1}' ", delivery_id, isReturn);

            Db.Execute(commandText);
        }

        /// <summary>
        /// Method for delete manually entered items
        /// </summary>
        public void DeletePlannedItem(int delivery_id, int isReturn)
        {
            // Only planned rows flagged is_manually_entered = '1' are removed. Planned rows that
            // are not flagged this way stay in place.
            string commandText = string.Format("DELETE FROM DeliveryItemPlanned WHERE delivery_id = '{0}' AND is_manually_entered = '1' AND is_return = '{1}' ", delivery_id, isReturn);

            Db.Execute(commandText);
        }

        /// <summary>
        /// Method for update confirmation status for hose and neckring planned item
        /// </summary>
        public void updatePlannedItemConfirmation(int delivery_id, int isReturn)
        {
            // Resets is_quantity_confirmed to 0 for all planned rows of type "n" or "h" in this
            // delivery and return flag. Rows of other types keep their state.
            string commandText = string.Format("UPDATE DeliveryItemPlanned SET is_quantity_confirmed = '{0}' WHERE delivery_id = '{1}' AND (type = '{2}'  OR type = '{3}') AND is_return = '{4}'", 0, delivery_id, "n", "h", isReturn);

            Db.Execute(commandText);
        }

        /// <summary>
        /// Method for update confirmation for Actual Items
        /// </summary>
        public void updateActualItemConfirmation(int delivery_id, int isReturn, int material_id, int isConfirmed)
        {
            // Unlike the reset above, this narrows to one material and writes the caller's
            // isConfirmed value to actual rows of type "n" or "h".
            string commandText = string.Format("UPDATE DeliveryItemActual SET is_confirmed = '{0}' WHERE delivery_id = '{1}' AND (type = '{2}'  OR type = '{3}') AND is_return = '{4}' AND material_id = '{5}'", isConfirmed, delivery_id, "n", "h", isReturn, material_id);

            Db.Execute(commandText);
        }
        #endregion

        #region Get Actual Items

        public List<DeliveryItemActual> GetNICCDeliveryItemActuals(int delivery_id, int isReturn, int material_id)
        {
            // Any query failure yields null, while no matching rows yields an empty list. Callers
            // must handle both results differently.
            try
            {
                return Db.Table<DeliveryItemActual>().Where(x => x.delivery_id == delivery_id && x.is_return == isReturn && x.material_id == material_id && x.material_type == "n").ToList();
            }
            catch (Exception)
            {
                return null;
            }
        }
     

        #endregion

        #region Insert Or Update

        public void InsertorUpdateCylinderMasterTable(string batch_Number, string matreial_Number, string barcode = null)
        {
            string commandText = string.Empty;
            object[] parameters;

            // An existing row is identified by material number together with serial number (the
            // barcode). That decides whether to update or insert.
            var cylinderdata = Db.Table<CylinderMaster>().Where(item => item.material_number == matreial_Number && item.serial_number == barcode);
            if (cylinderdata != null && cylinderdata.Count() > 0)
            {
                // Update
                commandText = "UPDATE CylinderMaster SET batch_number=? WHERE material_number = ? AND serial_number = ?";
                // The update changes only batch_number. The material and serial values in the
                // WHERE clause identify the row.
                parameters = new object[] { batch_Number ?? string.Empty, matreial_Number ?? string.Empty, barcode ?? string.Empty };
            }
            else
            {
                // Insert
                commandText = "INSERT INTO CylinderMaster (material_number, batch_number, to_be_deleted, serial_number) VALUES (? , ?  , '1' ,?) ";
                // New cylinder rows are always inserted with to_be_deleted set to '1'.
                parameters = new object[] { matreial_Number ?? string.Empty, batch_Number ?? string.Empty, barcode ?? string.Empty };
            }
            Db.Execute(commandText, parameters);
        }

        #endregion

        #region Delete

        /// <summary>
        /// Method for deleting bacode
        /// </summary>
        public void deleteBarcode(int delivery_id, int isReturn, string barcode)
        {
            // Format indices are out of order: {1}, {3} and {4} supply material types "i", "l" and
            // "s", and {2} supplies is_return. Actual rows of other material types with the same
            // barcode are left in place.
            string commandText = string.Format("DELETE FROM DeliveryItemActual WHERE delivery_id = '{0}' AND (material_type = '{1}' OR material_type = '{3}' OR material_type = '{4}') AND is_return = '{2}' AND barcode = ?", delivery_id, "i", isReturn, "l", "s");
            Db.Execute(commandText, barcode ?? string.Empty);
        }

        /// <summary>
        /// Delete the nicc items of a pallet
        /// </summary>
        public void deleteNICCItem(string palletSerial)
        {
            // Deletes every actual row of material_type 'n' carrying this pallet serial number,
            // across all deliveries.
            string commandText = "DELETE FROM DeliveryItemActual WHERE pallet_serial_number = ? AND material_type = 'n'";

            Db.Execute(commandText, palletSerial ?? string.Empty);
        }

        /// <summary>
        /// Delete the Actual Item based on ID
        /// </summary>
        public void deleteActualItemBasedOnID(int id)
        {
            // Removes exactly one actual row by its primary id. Any id with no matching row is a
            // no-op.
            string commandText = string.Format("DELETE FROM DeliveryItemActual WHERE id = '{0}'", id);

            Db.Execute(commandText);
        }

        #endregion



        /// <summary>
        /// Get Vehicle By Capcity ID
        /// </summary>
        public Vehicle GetVehicleByCapacityID(string VehicleCapacityID)
        {
            // The full Vehicle table is loaded and matched on vehicle_code against the given
            // capacity id. The first match is returned, or null when there is none.
            var vehicalTableData = Db.Table<Vehicle>().ToList().Where(item => item.vehicle_code == VehicleCapacityID);
            if (vehicalTableData.Count() != 0)
            {
                return vehicalTableData.FirstOrDefault();
            }
            return null;
        }

        /// <summary>
        /// Gets the no. of recordes in the table based on column
        /// </summary>
        public int GetRecordCount(string tableName, string columnName)
        {
            string sqlStatement = string.Empty;
            // Without a column the query counts all rows. With a column, SQL COUNT(column) counts
            // only rows where that column is not NULL. Both names are concatenated into the
            // statement, so they must be valid identifiers.
            if (string.IsNullOrEmpty(columnName))
            {
                sqlStatement = string.Format("Select  Count(*) from " + tableName);
            }
            else
            {
                sqlStatement = string.Format("Select  Count(" + columnName + ") from " + tableName);
            }
            return Db.ExecuteScalar<int>(sqlStatement);
        }

        /// <summary>
        /// Checking Duplicate barcode
        /// </summary>
        public static Dictionary<string,object> IsDuplicatePalletBarcode(string barcode,string delNo)
        {
            // Only the first actual row carrying this barcode is checked, across all deliveries.
            var duplicateData = Db.Table<DeliveryItemActual>().Where(x => x.barcode == barcode).FirstOrDefault();
            if (duplicateData == null)
            {
                return new Dictionary<string, object>() {{"AssignedToDiffDelivery", false}, {"IsDuplicateBarcode", false}};
            }
            // The match is compared with the id of the delivery found by number. The same delivery
            // gives IsDuplicateBarcode true plus that row's Material and IsReturn entries, and a
            // different delivery gives AssignedToDiffDelivery true without those entries.
            if (duplicateData.delivery_id == GetDeliveryByNumber(delNo).id)
            {
                return new Dictionary<string, object>()
                {
                    {"AssignedToDiffDelivery", false},
                    {"IsDuplicateBarcode", true},
                    {"Material",duplicateData.material_id },
                    {"IsReturn",duplicateData.is_return}
                };
            }
            else
            {
                return new Dictionary<string, object>()
                { 
                    { "AssignedToDiffDelivery", true }, 
                    { "IsDuplicateBarcode", true }
                };
            }
        }

        /// <summary>
        /// Get Accuracy material number
        /// </summary>
        public string GetAccuracyMaterial(string barcode, bool isReturn)
        {
            if (!string.IsNullOrEmpty(barcode))
            {      
                var material = string.Empty;
                // For barcodes of length 7 or more, characters 2 to 6 become the fallback material
                // key. For example, "AB12345XYZ" gives "12345". Shorter barcodes leave the key
                // empty.
                if (barcode != null && barcode.Length >= 7)
                {
                    material = barcode.Substring(2, 5);
                }
                // The CASE first looks up the full barcode in MaterialBarcode, then the extracted
                // five-character key. If neither is found, CASE yields NULL, the IN matches
                // nothing and the method returns an empty string.
                string sqlStatement = "select material_number, rece_no, f_e_id from Material where material_number in (SELECT CASE "                                         
                                        + " WHEN "                                        
                                                    + " (SELECT Count(material_number)  from MaterialBarcode where barcode = ?) > 0"
                                                    + " then"
                                                    + " (SELECT material_number  from MaterialBarcode where barcode = ?)"
                                                    + ""
                                        + " WHEN"
                                                    + " (SELECT Count(material_number)  from MaterialBarcode where barcode = ?) > 0 "
                                                    + " then(SELECT material_number  from MaterialBarcode where barcode = ?)"
                                        + " end as material_number)";

                List<Material> materialData = Db.Query<Material>(sqlStatement, barcode, barcode, material, material);
                foreach (var materialitem in materialData)
                {
                    // For a forward flow, the first material with f_e_id "1" supplies its
                    // material_number. For a return flow, f_e_id "0" supplies material_number and
                    // "1" supplies rece_no. Materials with other values are skipped.
                    if (!isReturn)
                    {
                        if (!materialitem.f_e_id.Equals("1"))
                        {
                            continue;
                        }
                        return materialitem.material_number;
                    }
                    else if (materialitem.f_e_id.Equals("0"))
                    {
                        return materialitem.material_number;
                    }
                    else if(materialitem.f_e_id.Equals("1"))
                    {
                        return materialitem.rece_no;
                    }
                }
               
            }
            return string.Empty;
        }

        /// <summary>
        /// Get Upload Single Delivery Data List
        /// </summary>
        public List<Delivery> GetUploadSingleDelivery()
        {
            // The filter is lazy over an already loaded list, so each enumeration re-runs it on
            // the same Delivery instances. The objects returned are the ones the two item loaders
            // received. Only deliveries with status "D" and type "r" are included.
            var deliveryItem = Db.Table<Delivery>().ToList().Where(dd => dd.delivery_status == "D" && dd.delivery_type == "r");
            GetActualItemListDelivery(deliveryItem);
            GetPlannedItemListDelivery(deliveryItem);
            return deliveryItem.ToList();
        }

        /// <summary>
        /// Returns Delivery with items
        /// </summary>
        public Delivery GetSingleDeliveryDetailsForUpload(string deliveryNumber)
        {
            // This matches status "D" and the delivery number with no type filter. It returns the
            // first such delivery after its items are loaded, or null when none match.
            var deliveryItem = Db.Table<Delivery>().ToList().Where(dd => dd.delivery_status == "D" && dd.delivery_number == deliveryNumber);
            GetActualItemListDelivery(deliveryItem);
            GetPlannedItemListDelivery(deliveryItem);
            return deliveryItem.FirstOrDefault();
        }
    }
}
