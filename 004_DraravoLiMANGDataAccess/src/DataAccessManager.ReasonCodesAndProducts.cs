/*
 * Syncs master-data lists (reason codes, storage locations, cylinder statuses) into the local
 * SQLite database and offers lookup and update helpers for sales orgs, materials, products,
 * deliveries, patient data and load items. The Process methods share one pattern:
 * BeginDBTransaction, then each item is applied by its OprFlag ("RS" inserts or updates, "Del"
 * deletes), and any exception triggers RollBackDB and a logged error. CommitDB then runs in
 * finally. LoadProductImpress reads the separate ProductDB connection, while the other product and
 * material methods use Db. Most statements bind values through ? placeholders; some splice them in
 * with string.Format.
 */
#region

using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using Draravo.LiMA_NG.Common;
using Draravo.LiMA_NG.Common.LiMA_NGExceptions;
using Draravo.LiMA_NG.Database;
using Draravo.LiMA_NG.Model;
using Draravo.LiMA_NG.Model.Product_0;
using SQLite.Net;
using Material = Draravo.LiMA_NG.Model.Material;
using Product = Draravo.LiMA_NG.Model.Product;

#endregion


namespace Draravo.LiMA_NG.DataAccess
{
    public partial class DataAccessManager : DataAccessBase
    {
        /// <summary>
        /// Each reason code row owns a ReasonCodeText row linked by reason_code_id, so every "RS"
        /// item touches both tables. New rows take ids from two local counters rather than from the
        /// database.
        /// </summary>
        public void ProcessReasonCodes(List<ReasonCodeModel> reasonCodes)
        {
            try
            {
                // Both counters begin one past the values returned here. For example, 10 and 40
                // give the first item ids 11 and 41.
                int nextId = GetPrimaryKeyValue("ReasonCode");
                int nextIDText = GetPrimaryKeyValue("ReasonCodeText");

                nextId++;
                nextIDText++;

                BeginDBTransaction();
                foreach (var item in reasonCodes)
                {
                    string reasonQuery = string.Empty;
                    string reasonTextQuery = string.Empty;
                    // FirstOrDefault yields 0 when no stored row has this reason_code, and the
                    // "RS" branch relies on that 0 to tell a new code from an existing one.
                    var reasonCodeId =
                        getReasonCodeData().Where(reasonCode => reasonCode.reason_code.Equals(item.reasonCode))
                            .Select(reasonCode => reasonCode.id)
                            .FirstOrDefault();

                    // Only "RS" and "Del" do any work. An item with another flag changes nothing
                    // but still advances both counters.
                    if (item.OprFlag == "RS")
                    {
                        if (reasonCodeId == 0)
                        {
                            reasonQuery = "INSERT OR REPLACE INTO ReasonCode (id, reason_code) Values (?, ?)";

                            Db.Execute(reasonQuery, nextId, item.reasonCode);

                            // The code is read back after the insert so the text row links to the
                            // id actually stored under this reason_code.
                            int resonCodeID =
                                getReasonCodeData().Where(reasonCode => reasonCode.reason_code.Equals(item.reasonCode))
                                    .Select(reasonCode => reasonCode.id)
                                    .FirstOrDefault();

                            // Single quotes in the description are doubled because the value sits
                            // inside a quoted SQL literal. For example, Can't becomes 'Can''t'.
                            reasonTextQuery = string.Format(
                                "INSERT OR REPLACE INTO ReasonCodeText (id, reason_code_id, description) Values ('{0}', '{1}', '{2}')",
                                nextIDText, resonCodeID, item.description.Replace("'", "''"));

                            Db.Execute(reasonTextQuery);
                        }
                        else
                        {
                            // For an existing code, its text row decides the step: 0 means none
                            // exists, so one is inserted with the next text id; otherwise that
                            // row's description is updated in place.
                            var reasonCodeTextId =
                                getReasonCodeTextData()
                                    .Where(
                                        reasonCodeText => reasonCodeText.reason_code_id.Equals(reasonCodeId))
                                    .Select(reasonCodeText => reasonCodeText.id)
                                    .FirstOrDefault();

                            if (reasonCodeTextId == 0)
                            {
                                reasonTextQuery =
                                    string.Format(
                                        "INSERT OR REPLACE INTO ReasonCodeText (id, reason_code_id, description) Values ('{0}', '{1}', '{2}')",
                                        nextIDText, reasonCodeId, item.description.Replace("'", "''"));
                            }
                            else
                            {
                                reasonTextQuery = string.Format(
                                    "UPDATE ReasonCodeText SET description = '{0}' where id = '{1}'",
                                    item.description.Replace("'", "''"),
                                    reasonCodeTextId);
                            }

                            Db.Execute(reasonTextQuery);
                        }
                    }
                    else if (item.OprFlag == "Del")
                    {
                        // The text rows are deleted by the id found before the code row is
                        // removed. For a code that was never stored, reasonCodeId is 0, so that
                        // delete targets reason_code_id 0.
                        reasonQuery = "DELETE FROM ReasonCode where reason_code = ? ";

                        reasonTextQuery = string.Format("DELETE FROM ReasonCodeText where reason_code_id = '{0}' ",
                            reasonCodeId);

                        Db.Execute(reasonQuery, item.reasonCode);
                        Db.Execute(reasonTextQuery);
                    }

                    // The counters advance once per item, whatever was done. Ids handed to later
                    // inserts therefore skip the values of updated or deleted items.
                    nextId++;
                    nextIDText++;
                }
            }
            catch (Exception exc)
            {
                // The exception is logged and not rethrown, so the caller returns normally and
                // cannot tell that the batch was rolled back.
                RollBackDB();
                NGLog.Logger("ProcessReasonCodes", "E:\\DevOps\\LiMABuild\\8\\s\\Draravo.LiMA_NG.DataAccess\\DataAccessManager.cs", 5111)
                    .Error(exc, "Exception");
            }
            finally
            {
                // CommitDB runs on both paths, including right after RollBackDB.
                CommitDB();
            }
        }


        /// <summary>
        /// Storage locations are keyed by location_type. An existing row keeps its id and gets new
        /// values, and an unknown type is inserted under a fresh id.
        /// </summary>
        public void ProcessStorageLocations(List<StorageLocation> storageLocations)
        {
            try
            {
                var q = string.Empty;
                var args = new object[0];
                // Unlike ProcessReasonCodes, this counter is incremented only just before an
                // insert, so updates and deletes use no ids.
                int nextId = GetPrimaryKeyValue("StorageLocation");

                BeginDBTransaction();
                foreach (StorageLocation location in storageLocations)
                {
                    if (location.OprFlag == "RS")
                    {
                        StorageLocation locations =
                            Db.Table<StorageLocation>().Where(s => s.location_type == location.location_type).FirstOrDefault();

                        // A match with id 0 or below is treated as no match and leads to an
                        // insert.
                        if (locations != null && locations.id > 0)
                        {
                            q = "UPDATE StorageLocation SET location_type = ?, location_type_desc = ? where id = ?";
                            args = new object[] {location.location_type, location.location_type_desc, locations.id};
                        }
                        else
                        {
                            // For example, a starting value of 5 gives the first new location id 6
                            // and the next one 7.
                            nextId++;
                            q = "INSERT OR REPLACE INTO StorageLocation (id, location_type, location_type_desc) Values (?, ?, ?)";
                            args = new object[] {nextId, location.location_type, location.location_type_desc};
                        }
                    }
                    else if ((location.OprFlag == "Del"))
                    {
                        // Deletion matches location_type, so every row with that type goes, not
                        // just one id.
                        q = "DELETE FROM StorageLocation where location_type = ?";
                        args = new object[] {location.location_type};
                    }

                    Db.Execute(q, args);
                }
            }
            catch (Exception exp)
            {
                RollBackDB();
                NGLog.Logger("ProcessStorageLocations", "E:\\DevOps\\LiMABuild\\8\\s\\Draravo.LiMA_NG.DataAccess\\DataAccessManager.cs", 5153)
                    .Error(exp, "Exception");
            }
            finally
            {
                CommitDB();
            }
        }

        /// <summary>
        /// Each CylinderMaster is written with InsertOrReplace, so an existing row with the same
        /// key is overwritten. The success message is logged before CommitDB runs in finally.
        /// </summary>
        public void ProcessCylinderStatus(List<CylinderMaster> cylinderStatus)
        {
            try
            {
                BeginDBTransaction();
                foreach (CylinderMaster cm in cylinderStatus)
                {
                    Db.InsertOrReplace(cm);
                }
                NGLog.Logger("ProcessCylinderStatus", "E:\\DevOps\\LiMABuild\\8\\s\\Draravo.LiMA_NG.DataAccess\\DataAccessManager.cs", 5167).Information("CylinderList Data has been saved successfully");
            }
            catch (Exception exp)
            {
                RollBackDB();
                NGLog.Logger("ProcessCylinderStatus", "E:\\DevOps\\LiMABuild\\8\\s\\Draravo.LiMA_NG.DataAccess\\DataAccessManager.cs", 5172)
                    .Error(exp, "Exception");
            }
            finally
            {
                CommitDB();
            }
        }

        /// <summary>
        /// The id is spliced into the query as a quoted literal.
        /// </summary>
        public String GetSalesOrgName(int salesOrgId)
        {
            try
            {
                string query = string.Format(@"Select name from SalesOrg Where id = '{0}'", salesOrgId);
                string salesOrgName = Db.ExecuteScalar<string>(query);
                // A missing row or a blank name both come back as an empty string, never null.
                return string.IsNullOrWhiteSpace(salesOrgName) ? string.Empty : salesOrgName;
            }
            catch (Exception)
            {
                // The catch rethrows the original exception unchanged, stack trace included.
                throw;
            }
        }

        /// <summary>
        /// Looks up the sales org through the Plant row with the given plant_code.
        /// </summary>
        public int GetSalesOrgId(string plantCode)
        {
            string query = @"Select sales_org_id   from  Plant Where  plant_code = ?";
            var salesId = Db.ExecuteScalar<int>(query, plantCode);
            // Any value of zero or below, including the default when nothing matches, is reported
            // as -1.
            if (salesId <= 0)
            {
                return -1;
            }
            return salesId;
        }

        public float GetTypicalVolume(string materialNumber)
        {
            // Both sides are upper-cased, so material numbers match without regard to case.
            string query = @"Select typical_volume from Material where Upper(material_number) = ?";
            var typicalVolume = Db.ExecuteScalar<float>(query, materialNumber.ToUpper());

            return typicalVolume;
        }

        public string GetSelectedLanguage()
        {
            // The selected PrinterLayout's layout_name is joined to Language.language_name, and
            // the matching language_code is returned.
            string query = @"Select LN.language_code 
                             From Language LN
                             Inner Join PrinterLayout PL
                             On LN.language_name = PL.layout_name
                             Where PL.is_selected = 1";
            string languageSelected = Db.ExecuteScalar<string>(query);
            return languageSelected;
        }
        public string GetSelectedLayoutNameByType(string layoutType)
        {
            // Returns the layout_name of the selected layout of the given type.
            string query = @"Select layout_name From PrinterLayout Where is_selected = 1 and layout_type = ?";
            string layoutName = Db.ExecuteScalar<string>(query, layoutType);
            return layoutName;
        }

        public float IsMaterialRequireVV(string materialNumber)
        {
            // The is_variable_volume column is read as a float and returned as is, not turned into
            // a bool.
            string query = @"Select is_variable_volume from Material where Upper(material_number) = ?";
            var isRequireVV = Db.ExecuteScalar<float>(query, materialNumber.ToUpper());

            return isRequireVV;
        }

        public float GetVariableVolume(string materialId, string deliveryId, string barcode)
        {
            // The format call fixes is_Return at 0, so only non-return rows count. Rows whose
            // variable_volume is null or 0.0 are skipped, and the first remaining value is
            // returned.
            string query = string.Format(@"Select variable_volume From DeliveryItemActual Where material_id = ? AND delivery_id = ? AND is_Return = {0} and barcode = ? and variable_volume is not null and variable_volume !=0.0 ", 0);
            var variableVolumePressure = Db.ExecuteScalar<float>(query, materialId, deliveryId, barcode);

            return variableVolumePressure;
        }

        public List<DeliveryItemActual> GetVariableVolumeForMaterial(string materialNumber, string deliveryId)
        {
            // Limited to non-return rows with material_type 'n' and a non-zero variable_volume.
            // Each result carries only variable_volume and quantity_actual.
            string query = string.Format(@"Select variable_volume, quantity_actual From DeliveryItemActual Where material_id = (Select id from material where Upper(material_number) = ? AND delivery_id = ?) AND is_Return = {0} and material_type ='n' and variable_volume is not null and variable_volume !=0.0 ", 0);
            return Db.Query<DeliveryItemActual>(query, materialNumber.ToUpper(), deliveryId);
        }

        public ConfigurableForm FindQuestionarieItem(int custID, int typeCode, string questionarieMaterial, int deliveryID)
        {
            // Every one of the four values must match. The first matching form is returned, or
            // null if there is none.
            return
                Db.Table<ConfigurableForm>()
                    .FirstOrDefault(
                        x =>
                            x.customer_id == custID && x.configurable_form_type_id == typeCode &&
                            x.material_number == questionarieMaterial && x.delivery_id == deliveryID);
        }


        /// <summary>
        /// A null return, not an empty list, means no planned item matched the delivery, material,
        /// return flag and type.
        /// </summary>
        public List<DeliveryItemPlanned> GetPlannedItemsByDeliveryNumber(int materialID, string deliveryNumber, int isReturn, string materialType, bool shouldPadZeros)
        {
            string query;
            if(shouldPadZeros)
            {
                // Pads to ten characters with leading zeros. For example, "12345" becomes
                // "0000012345", while a number already ten or more characters long stays as it is.
                deliveryNumber = deliveryNumber.PadLeft(10, '0');
            }
            query = @"Select * from DeliveryItemPlanned where delivery_id = (select id from Delivery where delivery_number = ?) and material_id = ? and  is_return = ? and type= ?";
            var cylinders = Db.Query<DeliveryItemPlanned>(query, deliveryNumber, materialID, isReturn, materialType);
            if (cylinders.Count() != 0)
            {
                return cylinders;
            }
            else
            {
                return null;
            }
        }

        public void UpdateDeliveryItemPlannedQuantity(string supplyQuantity, string materialNumber, int returnType)
        {

            string query = @"Select id from Material where Upper(material_number) = ?";
            // Both the stored delivery number and the key lose their leading zeros, so
            // "0000012345" and "12345" match each other.
            string deliveryquery = @"select id from Delivery where ltrim(delivery_Number, '0') = ?";
            string materialKey = materialNumber.ToUpper();
            // The delivery comes from the SingleDeliveryInfo singleton, not from a parameter.
            string deliveryKey = SingleDeliveryInfo.Instance.DeliveryNumber.TrimStart(new Char[] { '0' });

            // The new quantity is the current one rendered by printf('%.3f') plus supplyQuantity.
            // For example, a quantity of 2 and a supply of "1.5" give 3.5. The material and
            // delivery subqueries appear twice and returnType is spliced in.
            var q = string.Format(@"Update DeliveryItemPlanned set quantity = (Select  printf('%.3f',quantity) from DeliveryItemPlanned where material_id = ({0}) and is_return ={2} and delivery_id =({1}))+?  where material_id = ({0}) and is_return ={2} and delivery_id =({1})", query, deliveryquery, returnType);
            // The arguments follow the order of the ? marks: material and delivery for the inner
            // SELECT, the supply amount, then material and delivery again for the WHERE.
            Db.Execute(q, materialKey, deliveryKey, supplyQuantity, materialKey, deliveryKey);
        }

        public List<Delivery> GetSingleDelivery()
        {
            // Returns deliveries of type "r", "tr" or "ts" whose trip_id is zero or below.
            return Db.Table<Delivery>().Where(t => (t.delivery_type == "r" || t.delivery_type == "tr" || t.delivery_type == "ts") && t.trip_id <= 0).ToList<Delivery>();
        }

        public PatientDetails LoadPatientData(int custID)
        {
            // FirstOrDefault gives null when the customer has no patient row, and the member reads
            // below then throw NullReferenceException.
            PatientData patDetails = Db.Table<PatientData>().FirstOrDefault(x => x.customer_id == custID);

            return new PatientDetails
            {
                id = patDetails.id,
                customer_id = patDetails.customer_id,
                date_of_birth =
                    string.IsNullOrEmpty(patDetails.date_of_birth)
                        ? string.Empty
                        : Convert.ToDateTime(patDetails.date_of_birth).ToString("dd/MM/yyyy"),
                domiciliary_flow_rate = patDetails.domiciliary_flow_rate,
                domiciliary_hours_per_day = patDetails.domiciliary_hours_per_day,
                domiciliary_flow_from = patDetails.domiciliary_flow_from,
                domiciliary_flow_to = patDetails.domiciliary_flow_to,
                mask_type = patDetails.mask_type,
                humidifier_flag = patDetails.humidifier_flag,
                ambulatory_flow_rate = patDetails.ambulatory_flow_rate,
                ambulatory_hours_per_day = patDetails.ambulatory_hours_per_day,
                ambulatory_flow_from = patDetails.ambulatory_flow_from,
                ambulatory_flow_to = patDetails.ambulatory_flow_to,
                cannula_required = patDetails.cannula_required,
                suitable_for_conserving_device = patDetails.suitable_for_conserving_device,

                special_needs = patDetails.special_needs,
                ambulatory_rate_to = patDetails.ambulatory_rate_to,
                patient_status = patDetails.patient_status,
                electricity_company = patDetails.electricity_company,

                custname = GetCustomerName(custID),
                postcode = GetCustomerPostalCode(custID),
                contactPeople = GetContactPersonByCustID(custID)
            };
        }


        public List<ContactPerson> GetContactPersonByCustID(int custID)
        {
            return Db.Table<ContactPerson>().Where(x => x.customer_id == custID).ToList();
        }
        public static void PrepareForProductDBDownload()
        {
            // Closes the product database connection that LoadProductImpress queries through
            // ProductDB.
            DatabaseManager.CloseProductLocalDatabase();
        }

        public Model.Product_0.Product LoadProductImpress(string key)
        {
            // A key of "0" is looked up as "000000".
            if (key == "0")
            {
                key = "000000";
            }
            // Looks up the key as a product code first, then as an alternate code mapped through
            // altprodcode. If both fail, MaterialNotFoundException is thrown.
            Model.Product_0.Product product = ProductDB.FindWithQuery<Model.Product_0.Product>(
                "select * from product where productcode = ?", key);
            if (product == null)
            {
                // try present key as alternate productcode
                string productcode = ProductDB.ExecuteScalar<string>("select productcode from altprodcode where alt_productcode = ?", key);
                if (!string.IsNullOrEmpty(productcode))
                {
                    product = ProductDB.FindWithQuery<Model.Product_0.Product>(
                    "select * from product where productcode = ?", productcode);
                    if (product == null)
                    {
                        throw new MaterialNotFoundException(string.Format("Product [{0}] is not found.", key), MaterialNotFoundException.Reason.NotFoundByMaterialNumber);
                    }
                }
                else
                {
                    throw new MaterialNotFoundException(string.Format("Product [{0}] is not found.", key), MaterialNotFoundException.Reason.NotFoundByMaterialNumber);
                }
            }
            // All productname rows for the resolved code become the product's descriptions.
            product.descriptions = ProductDB.Query<productname>(
                "select * from productname where productcode = ?", product.productcode);
            return product;
        }

        public Product LoadProduct(string key, string languageCode)
        {


            // An alternate_product_code lookup is tried only when no row has the key as its
            // product_code.
            List<Product> products = Db.Query<Product>(
                "select * from product where product_code = ?", key);

            if (products == null || products.Count == 0)
            {
                products = Db.Query<Product>(
                "select * from product where alternate_product_code = ?", key);
            }

            if (products == null || products.Count == 0)
            {
                throw new MaterialNotFoundException(
                    string.Format("Product [{0}] is not found.", key),
                    MaterialNotFoundException.Reason.NotFoundByMaterialNumber);
            }
            // The first row is returned, and the other rows feed only the description loop.
            Product result = products[0];
            result.descriptions = new Dictionary<string, string>();
            // ContainsKey lets just the first row add an entry, so the dictionary always has one
            // key, languageCode, holding the first row's gas_code_description. For example, three
            // rows give a single entry.
            foreach (Product p in products)
            {
                if (!result.descriptions.ContainsKey(languageCode))
                {
                    result.descriptions.Add(languageCode, p.gas_code_description);
                }
            }

            return result;
        }


        public void BatchDeleteProducts(List<Product> productsToDelete)
        {
            List<string> productCodes = new List<string>(productsToDelete.Count());
            foreach (Product p in productsToDelete)
            {
                productCodes.Add(p.product_code);
            }
            // One ? is generated per code and the codes are passed as arguments. For example,
            // three products give "in (?,?,?)", and a single statement deletes them all.
            Db.Execute(string.Format("delete from product where product_code in ({0})", string.Join(",", productCodes.Select(c => "?").ToArray())), productCodes.Cast<object>().ToArray());
        }

        public void BatchUpdateProducts(List<Product> productsToUpdate)
        {
            var products = Db.Table<Product>();
            foreach (var p in productsToUpdate)
            {
                // pk_id is set to the id of the stored row with the same product_code, or to null
                // when none exists, before the whole list is written with InsertOrReplaceAll.
                p.pk_id =
                    products.Where(s => s.product_code == p.product_code)
                        .FirstOrDefault()?.id;
            }

            Db.InsertOrReplaceAll(productsToUpdate);
        }

        public void UpdateProduct(Product product)
        {
            Db.InsertOrReplace(product);
        }

        /// <summary>
        /// keyIsID selects matching by id or by case-insensitive material number. No match throws
        /// MaterialNotFoundException.
        /// </summary>
        public Material LoadMaterial(string key, bool keyIsID)
        {
            string query;
            if (keyIsID)
            {
                query = @"SELECT * FROM Material WHERE id = ?";
            }
            else
            {
                query = @"SELECT * FROM Material WHERE UPPER(material_number) = UPPER(?)";
            }
            List<Material> mat = Db.Query<Material>(query, key);
            if (mat == null || mat.Count == 0)
            {
                throw new MaterialNotFoundException(string.Format("Product [{0}] is not found.", key), MaterialNotFoundException.Reason.NotFoundByMaterialNumber);
            }
            Material result = mat.FirstOrDefault();

            // The description is read from the MaterialText row linked by the material's id.
            result.description = Db.ExecuteScalar<string>("SELECT description FROM MaterialText WHERE material_id = ?", result.id);
            return result;
        }

        /// <summary>
        /// Same as LoadMaterial by id, but the exception reason is NotFoundByMaterialId.
        /// </summary>
        public Material LoadMaterialById(int key)
        {
            string query = @"SELECT * FROM Material WHERE id = ?";
            List<Material> mat = Db.Query<Material>(query, key);
            if (mat == null || mat.Count == 0)
            {
                throw new MaterialNotFoundException(string.Format("Product [{0}] is not found.", key), MaterialNotFoundException.Reason.NotFoundByMaterialId);
            }
            Material result = mat.FirstOrDefault();
            result.description = Db.ExecuteScalar<string>("SELECT description FROM MaterialText WHERE material_id = ?", result.id);
            return result;
        }
        public void BatchUpdateMaterials(IEnumerable<Material> materials)
        {
            // Each material is written with InsertOrReplace semantics, so existing rows with the
            // same key are overwritten.
            Db.InsertOrReplaceAll(materials);
        }

        public void UpdateLoadItemOnReset(float qty, int matId)
        {
            // Sets the same quantity on every LoadItem row for the material, not on a single row.
            var query = "UPDATE LoadItem Set quantity = ? where material_id= ?";
            Db.Execute(query, qty, matId);
        }

        public void resetLoadItem(int material_id)
        {
            // Zeroes the quantity of all LoadItem rows for the material. The id is spliced into
            // the statement.
            string query = string.Format("Update LoadItem set quantity = 0 where material_id = {0}", material_id);

            Db.Execute(query);
        }

        /// <summary>
        /// The sum is read as a float, so fractional quantities are kept; for example 2.5 plus 1.25
        /// gives 3.75.
        /// </summary>
        public float GetLoadItemQuantity(int matId)
        {
            // Adds up all LoadItem rows for the material. For example, rows of 2 and 3 return 5.
            string query = string.Format("Select sum(quantity) as quantity from LoadItem where material_id = '{0}'", matId);

            return Db.ExecuteScalar<float>(query);
        }
    }
}
