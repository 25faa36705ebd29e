/*
 * Moves single units of returned items between reason codes within one delivery. It works on
 * DeliveryItemActual rows that match material, delivery, barcode, is_return = 1 and is_empty.
 * UpdateItemActualforNIPP resolves the material id and looks for a target row under the new
 * reason. It then splits a unit off the source row into a new row, relabels a one-unit source row,
 * or merges into the target row, mixing raw SQL updates and deletes with InsertOrReplace on the
 * shared DataAccessBase.Db connection. The class also inserts products missing by code and maps a
 * plant code to its language code.
 */
namespace Draravo.LiMA_NG.DataAccess
{
    using Draravo.LiMA_NG.Model;
    using SQLite.Net;
    using System;
    using System.Globalization;
    using System.Linq;
    public class DirectDeliveryDANIPP : DataAccessNIPP
    {
        /// <summary>
        /// Moves one unit from the row under selectedReasonId (the source) to reasonCode (the
        /// target) and returns the row that now stands for the target; in some paths that row is
        /// only changed in memory, or is null. quantity_actual is stored as text, so each lookup
        /// loads the whole table with ToList and filters in memory, where double.TryParse can read
        /// it; text that does not parse counts as 0.
        /// </summary>
        public DeliveryItemActual UpdateItemActualforNIPP(string _materialNumber, int reasonCode, string selectedBarcode, int delivery_id, int selectedReasonId, int is_empty, string languageCode, bool isImpress)
        {
            DeliveryItemActual itemActual = new DeliveryItemActual();
            int material_ID = 0;
            // The literal UNKNOWN in any casing maps to material id 0 without a product lookup, so
            // unknown items are matched on id 0 like any other material.
            if (_materialNumber.Equals("UNKNOWN", StringComparison.OrdinalIgnoreCase))
            {
                material_ID = 0;
            }
            else
            {
                material_ID = GetProductIDByNumber(_materialNumber, isImpress);
            }
            double rowCounttemp = 0;
            // Target lookup: a row that already carries the new reasonCode with at least one unit.
            // Whether it exists, and which reason it carries, decides which of the three branches
            // below runs.
            DeliveryItemActual localDeliveryItemActualReturn = DataAccessBase.Db.Table<DeliveryItemActual>().ToList().Where(recrd =>
                                                        recrd.material_id == material_ID
                                                        && (double.TryParse(recrd.quantity_actual, NumberStyles.Any, CultureInfo.InvariantCulture, out rowCounttemp) == true ? rowCounttemp : 0) >= 1
                                                        && recrd.delivery_id == delivery_id
                                                        && recrd.reason_code_id == reasonCode
                                                        && recrd.barcode == selectedBarcode
                                                        && recrd.is_return == 1 && recrd.is_empty == is_empty).FirstOrDefault();
            // No target row yet: the unit is either split off a larger source row into a new row,
            // or the whole one-unit source row is relabelled.
            if (localDeliveryItemActualReturn == null)
            {
                // Source lookup under selectedReasonId with at least one unit; the loaded object
                // is reused as the template for the new target row.
                itemActual = DataAccessBase.Db.Table<DeliveryItemActual>().ToList().Where(recrd =>
                                                        recrd.material_id == material_ID
                                                        && (double.TryParse(recrd.quantity_actual, NumberStyles.Any, CultureInfo.InvariantCulture, out rowCounttemp) == true ? rowCounttemp : 0) >= 1
                                                        && recrd.delivery_id == delivery_id
                                                        && recrd.reason_code_id == selectedReasonId
                                                        && recrd.barcode == selectedBarcode
                                                        && recrd.is_return == 1 && recrd.is_empty == is_empty).FirstOrDefault();

                // Only a source with more than one unit becomes a new row. It gets a fresh id, so
                // the later InsertOrReplace adds a row instead of overwriting the source. Example:
                // a source with quantity 3 yields a new row with quantity 1 under reasonCode, and
                // the update below lowers the source to 2.
                if (itemActual != null && double.Parse(itemActual.quantity_actual, NumberStyles.Any, CultureInfo.InvariantCulture) > 1)
                {
                    // The new id is one above the highest id currently in the table.
                    int maxID = DataAccessBase.Db.ExecuteScalar<int>("SELECT max(id) FROM DeliveryItemActual ORDER BY id DESC LIMIT 1");
                    itemActual.id = maxID + 1;
                    itemActual.delivery_id = delivery_id;
                    itemActual.quantity_actual = "1";
                    itemActual.quantity_planned = "1";
                    itemActual.reason_code_id = reasonCode;
                    itemActual.is_return = 1;
                    itemActual.is_empty = is_empty;
                    // Material number and description come from the product record, and a missing
                    // description becomes UNKNOWN; if no product is found, the values copied from
                    // the source row stay.
                    Product prod = GetProductByID(material_ID, languageCode, isImpress);
                    if (prod != null)
                    {
                        itemActual.material_number = prod.product_code ?? string.Empty;
                        itemActual.material_description = prod.gas_code_description == null ? "UNKNOWN" : prod.gas_code_description;
                    }
                }

                double itemActualQuantity;
                // This lookup does not filter by minimum quantity, so it reads the first matching
                // row of this delivery.
                double.TryParse(DataAccessBase.Db.Table<DeliveryItemActual>().ToList().Where(recrd =>
                                                        recrd.material_id == material_ID
                                                        && recrd.delivery_id == delivery_id
                                                        && recrd.reason_code_id == selectedReasonId
                                                        && recrd.barcode == selectedBarcode
                                                        && recrd.is_return == 1 && recrd.is_empty == is_empty).Select(recrd => recrd.quantity_actual).FirstOrDefault() ?? "0", NumberStyles.Any, CultureInfo.InvariantCulture, out itemActualQuantity);
                // The split row is saved only when the decrement changed at least one row;
                // otherwise the new object is returned without being stored.
                if (itemActualQuantity > 1)
                {
                    string updateQuery = "UPDATE DeliveryItemActual set quantity_actual = quantity_actual - 1, quantity_planned = quantity_planned - 1 WHERE material_id = ? and reason_code_id = ? and quantity_actual > 1 and barcode = ? and delivery_id = ? and is_return = '1' and is_empty = ?";
                    int result = DataAccessBase.Db.Execute(updateQuery, material_ID, selectedReasonId, selectedBarcode, delivery_id, is_empty);
                    if (result != 0)
                    {
                        DataAccessBase.Db.InsertOrReplace(itemActual);
                    }
                    return itemActual;
                }
                else
                {
                    // With one unit or fewer in the source, no new row is made. This statement
                    // updates rather than deletes: one-unit source rows are moved to reasonCode in
                    // place by changing their reason code.
                    string deleteOldReturn = "UPDATE DeliveryItemActual set reason_code_id = ? WHERE material_id = ? and reason_code_id = ? and quantity_actual = 1" +
                                                                    " and barcode = ? and delivery_id = ? and is_return='1' and is_empty = ?";
                    DataAccessBase.Db.Execute(deleteOldReturn, reasonCode, material_ID, selectedReasonId, selectedBarcode, delivery_id, is_empty);

                    // The returned object is only aligned in memory with the relabelled row and is
                    // not saved here. It stays null when no source row with at least one unit was
                    // found.
                    Product prod= GetProductByID(material_ID,languageCode, isImpress);
                    if (itemActual != null && prod != null)
                    {
                        string description = prod.gas_code_description;
                        itemActual.delivery_id = delivery_id;
                        itemActual.quantity_actual = "1";
                        itemActual.quantity_planned = "1";
                        itemActual.material_number = prod.product_code ?? string.Empty;
                        itemActual.material_description = description == null ? "UNKNOWN" : description;
                        itemActual.reason_code_id = reasonCode;
                        itemActual.is_return = 1;
                        itemActual.is_empty = is_empty;
                    }
                    return itemActual;
                }
            }
            else if (localDeliveryItemActualReturn.reason_code_id != selectedReasonId)
            {
                // Both quantities are incremented on the loaded object only. They reach the
                // database through InsertOrReplace below, and only if the source change affected a
                // row. Example: target 2 and source 3 become target 3 and source 2.
                localDeliveryItemActualReturn.quantity_actual = (Convert.ToSingle(localDeliveryItemActualReturn.quantity_actual, CultureInfo.InvariantCulture) + 1).ToString();
                localDeliveryItemActualReturn.quantity_planned = (Convert.ToSingle(localDeliveryItemActualReturn.quantity_planned, CultureInfo.InvariantCulture) + 1).ToString();
                double itemActualQuantity;
                double.TryParse(DataAccessBase.Db.Table<DeliveryItemActual>().ToList().Where(recrd =>
                                                        recrd.material_id == material_ID
                                                        && recrd.delivery_id == delivery_id
                                                        && recrd.reason_code_id == selectedReasonId
                                                        && recrd.barcode == selectedBarcode
                                                        && recrd.is_return == 1 && recrd.is_empty == is_empty).Select(recrd => recrd.quantity_actual).FirstOrDefault() ?? "0", NumberStyles.Any, CultureInfo.InvariantCulture, out itemActualQuantity);
                // A source with more than one unit is decremented in place; a source with one unit
                // is deleted in the else branch.
                if (itemActualQuantity > 1)
                {
                    string updateQuery = "UPDATE DeliveryItemActual set quantity_actual = quantity_actual - 1, quantity_planned = quantity_planned - 1 WHERE material_id = ? and reason_code_id = ? and quantity_actual > 1 and barcode = ? and delivery_id = ? and is_return = '1' and is_empty = ?";
                    int result = DataAccessBase.Db.Execute(updateQuery, material_ID, selectedReasonId, selectedBarcode, delivery_id, is_empty);
                    if (result != 0)
                    {
                        DataAccessBase.Db.InsertOrReplace(localDeliveryItemActualReturn);
                    }
                    return localDeliveryItemActualReturn;
                }
                else
                {
                    // When the source has a single unit left, that row is removed and the target
                    // row is saved; otherwise nothing is saved.
                    string deleteQuery = "DELETE FROM DeliveryItemActual WHERE material_id = ? and reason_code_id = ? and quantity_actual = 1 and barcode = ? and delivery_id = ? and is_return = '1' and is_empty = ?";
                    int result = DataAccessBase.Db.Execute(deleteQuery, material_ID, selectedReasonId, selectedBarcode, delivery_id, is_empty);
                    if (result != 0)
                    {
                        DataAccessBase.Db.InsertOrReplace(localDeliveryItemActualReturn);
                    }
                    return localDeliveryItemActualReturn;
                }
            }
            else
            {
                // The target was found under selectedReasonId itself, so reasonCode equals
                // selectedReasonId and source and target share one key. Every matching row is
                // deleted and the one loaded row is written back, leaving a single row with its
                // own quantity.
                string updateQuery = "DELETE FROM DeliveryItemActual WHERE material_id = ? and reason_code_id = ? and barcode = ? and delivery_id = ? and is_return = '1' and is_empty = ?";
                DataAccessBase.Db.Execute(updateQuery, material_ID, selectedReasonId, selectedBarcode, delivery_id, is_empty);
                DataAccessBase.Db.InsertOrReplace(localDeliveryItemActualReturn);
                return localDeliveryItemActualReturn;
            }
        }

        /// <summary>
        /// Inserts the product only when GetProduct finds none with the same product code for this
        /// language and isImpress flag; an existing product is left unchanged. Only id,
        /// product_code, quick_code and gas_code_description are written.
        /// </summary>
        public void UpsertProduct(Product product, string languageCode, bool isImpress)
        {
            Product localProduct = GetProduct(product.product_code, languageCode, isImpress);
            if (localProduct == null)
            {
                var insertupdateScript = "Insert into Product (id,product_code,quick_code,gas_code_description)" +
                    " Values(?,?,?,?)";
                DataAccessBase.Db.Execute(insertupdateScript, product.id, product.product_code, product.quick_code, product.gas_code_description);
            }
        }
        /// <summary>
        /// Returns the plant's language code, or -1 when no plant has that code. A plant whose
        /// language_code is null makes .Value throw InvalidOperationException.
        /// </summary>
        public int GetLanguageforPlant(string plantId)
        {
            Plant localplant = DataAccessBase.Db.Table<Plant>().Where(s => s.plant_code == plantId).FirstOrDefault();
            if (localplant != null)
            {
                return localplant.language_code.Value;
            }
            return (-1);

        }
    }
}
