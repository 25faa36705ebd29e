/*
 * Looks up products, UN descriptions and delivery data for the NIPP flow, and stores or clears the
 * related rows. When isImpress is true, products are read first from the separate ProductDB store,
 * keyed by a string product code, and copied into the local Product model; if nothing is found
 * there, the local Db Product table is used instead. GetProduct is the shared resolver:
 * GetProductUOM and AddMaterialToProductBarcodeForADR build on it, and GetDeliveryDataforNIPP uses
 * GetProductByID to enrich each planned and actual item. DeleteNIPPTransactions empties all these
 * delivery tables together.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Draravo.LiMA_NG.Model;

namespace Draravo.LiMA_NG.DataAccess
{
	/// <summary>
	/// Db, GetPrimaryKeyValue and the transaction helpers are not declared here, so they come from
	/// DataAccessManager; ProductDB and UNDescriptionsDB are reached through
	/// Database.DatabaseManager.
	/// </summary>
	public class DataAccessNIPP : DataAccessManager
	{
		#region PRODUCT CHANGES		

        /// <summary>
        /// Returns a product by numeric id, or null when the id is in neither store (or, with
        /// isImpress false, not in Product.id).
        /// </summary>
        public Product GetProductByID(int productId, string languageCode, bool isImpress)
        {
            if (isImpress)
            {
                // The cache keys products by code text, so the id is turned back into a code; an
                // id of 0 becomes "000000", and 42 becomes "42", which matches only a code stored
                // exactly as "42".
                string productCode = productId == 0 ? "000000" : Convert.ToString(productId);
                Product product = new Product();
                Model.Product_0.Product cachedProduct = Database.DatabaseManager.ProductDB.Table<Draravo.LiMA_NG.Model.Product_0.Product>().Where(s => s.productcode == productCode).FirstOrDefault();
                if (cachedProduct != null)
                {
                    // The all-zero code stands for an unidentified material and is reported as
                    // "UNKNOWN" rather than as a code.
                    product.product_code = cachedProduct.productcode.ToUpper() == "000000" ? "UNKNOWN" : cachedProduct.productcode.ToUpper();
                    product.unit = cachedProduct.unit;
                    product.gascode_type = cachedProduct.gascodetype;
                    // pk_id is parsed from the code, so for a cached product it equals the
                    // productId that was asked for.
                    product.pk_id = Convert.ToInt32(cachedProduct.productcode);
                    product.indo_follow_up = cachedProduct.indfollowup;
                    // The name is looked up for the one requested language; if there is none,
                    // product_name and gas_code_description stay unset.
                    var productName = Database.DatabaseManager.ProductDB.Table<Draravo.LiMA_NG.Model.Product_0.productname>().Where(s => s.productcode == cachedProduct.productcode && s.languageid == languageCode).FirstOrDefault();
                    if (productName != null)
                    {
                        product.product_name = productName.ProductName;
                        product.gas_code_description = productName.ProductName;
                    }
                    return product;
                }
                else
                {
                    // Fallback when the cache has no such code: the local table is matched on
                    // pk_id, not on id.
                    return Db.Table<Product>().Where(s => s.pk_id == productId).FirstOrDefault();
                }
            }
            else
            {
                // With isImpress false the local Product table is matched on its id column, and
                // the first row wins if there are several.
                List<Product> product_duplicate = Db.Query<Product>(string.Format("Select * From Product Where id = {0}", productId));
                if (product_duplicate != null && product_duplicate.Count > 0)
                {
                    return product_duplicate[0];
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Resolves a product number typed or scanned in any letter case to a numeric id, and
        /// returns 0 when nothing matches.
        /// </summary>
        public int GetProductIDByNumber(string productNumber, bool isImpress)
        {
            if (isImpress)
            {
                Model.Product_0.Product cacheProdObj = new Model.Product_0.Product();
                // The cache is tried by main code first, and only then through the alternate-code
                // table, which maps an alternate code to its main code.
                cacheProdObj = Database.DatabaseManager.ProductDB.Table<Draravo.LiMA_NG.Model.Product_0.Product>().Where(s => s.productcode == productNumber.ToUpper()).FirstOrDefault();
                if (cacheProdObj == null)
                {
                    var cachedAltcode = Database.DatabaseManager.ProductDB.Table<Draravo.LiMA_NG.Model.Product_0.altprodcode>().Where(s => s.alt_productcode == productNumber.ToUpper()).FirstOrDefault();
                    if (cachedAltcode != null)
                    {
                        cacheProdObj = Database.DatabaseManager.ProductDB.Table<Draravo.LiMA_NG.Model.Product_0.Product>().Where(s => s.productcode == cachedAltcode.productcode).FirstOrDefault();
                    }
                }

                if (cacheProdObj != null)
                {
                    // A cached hit returns the code parsed as a number, so code "001234" yields
                    // 1234.
                    return Convert.ToInt32(cacheProdObj.productcode);
                }
                else
                {
                    Product productObj = Db.Table<Product>().Where(s => s.product_code == productNumber.ToUpper()).FirstOrDefault();
                    if (productObj != null)
                    {
                        // The local fallback returns the row's id, not a value parsed from its
                        // code.
                        return productObj.id;
                    }
                    else
                    {
                        return 0;
                    }
                }
            }
            else
            {
                // Without the cache, a single query accepts either the alternate or the main code,
                // and the first matching row wins.
                Product productObj = Db.Table<Product>().Where(s => s.alternate_product_code == productNumber.ToUpper() || s.product_code == productNumber.ToUpper()).FirstOrDefault();
                if (productObj != null)
                {
                    return productObj.id;
                }
                else
                {
                    return 0;
                }
            }
        }

        /// <summary>
        /// Builds a full Product from a main or alternate product number. The input is upper-cased
        /// before every comparison, and the result is null when no store has the number.
        /// </summary>
        public Product GetProduct(string productNumber, string languageCode, bool isImpress)
        {
            if (isImpress)
            {
                Model.Product_0.Product prod = new Model.Product_0.Product();
                // As in GetProductIDByNumber, the main code is tried before the alternate-code
                // mapping.
                prod = Database.DatabaseManager.ProductDB.Table<Draravo.LiMA_NG.Model.Product_0.Product>().Where(s => s.productcode == productNumber.ToUpper()).FirstOrDefault();
                if (prod == null)
                {
                    Model.Product_0.altprodcode alt = Database.DatabaseManager.ProductDB.Table<Draravo.LiMA_NG.Model.Product_0.altprodcode>().Where(s => s.alt_productcode == productNumber.ToUpper()).FirstOrDefault();
                    if (alt != null)
                    {
                        prod = Database.DatabaseManager.ProductDB.Table<Draravo.LiMA_NG.Model.Product_0.Product>().Where(s => s.productcode == alt.productcode).FirstOrDefault();
                    }
                }

                if (prod != null)
                {
                    Product productObj = new Product();

                    var productName = Database.DatabaseManager.ProductDB.Table<Draravo.LiMA_NG.Model.Product_0.productname>().Where(s => s.productcode == prod.productcode && s.languageid == languageCode).FirstOrDefault();
                    productObj.product_code = prod.productcode.ToUpper();
                    productObj.unit = prod.unit;
                    productObj.pk_id = Convert.ToInt32(prod.productcode);
                    productObj.indo_follow_up = prod.indfollowup;
                    // Here the localized name goes only into gas_code_description; product_name is
                    // left unset, unlike in GetProductByID.
                    productObj.gas_code_description = productName != null ? productName.ProductName : string.Empty;
                    productObj.un_number = prod.unno;
                    productObj.nos_desc = prod.nosdesc;
                    productObj.adr_label = prod.adrlabel;
                    // Missing content is stored as "0" so that later consumers always get a value.
                    productObj.content = string.IsNullOrEmpty(prod.content) ? "0" : prod.content;
                    // The cached weights and ADR quantity are text. They are parsed with the
                    // invariant culture, so "12.5" gives 12.5 whatever the device culture is, and
                    // empty text becomes 0.
                    productObj.adr_quantity = float.Parse(!string.IsNullOrEmpty(prod.adrqty) ? prod.adrqty : "0", System.Globalization.CultureInfo.InvariantCulture);
                    productObj.gross_weight = float.Parse(!string.IsNullOrEmpty(prod.grossweight) ? prod.grossweight : "0", System.Globalization.CultureInfo.InvariantCulture);
                    productObj.net_weight = float.Parse(!string.IsNullOrEmpty(prod.netweight) ? prod.netweight : "0", System.Globalization.CultureInfo.InvariantCulture);
                    productObj.un_description = prod.undescription;
                    return productObj;
                }
                else
                {
                    // Fallback when the cache has nothing: only the local main code is matched
                    // here, not the alternate code.
                    return Db.Table<Product>().Where(s => s.product_code == productNumber.ToUpper()).FirstOrDefault();
                }
            }
            else
            {
                return Db.Table<Product>().Where(s => s.alternate_product_code == productNumber.ToUpper() || s.product_code == productNumber.ToUpper()).FirstOrDefault();
            }
        }

        /// <summary>
        /// Returns the UN description texts for one UN number, or for several numbers separated by
        /// commas, in one language, joined with commas. An unknown number gives an empty string.
        /// </summary>
        public string GetUNDescription(string un_number, string languageCode)
        {
            List<Model.unDescription.UnDescription> undesc = new List<Model.unDescription.UnDescription>();

            if (un_number.Contains(","))
            {
                // Each id becomes one "?" placeholder. For "1203,1965" the SQL reads "Id in (?,?)
                // and LanguageId = ?" with the arguments 1203, 1965 and then the language, so the
                // language must be the last argument.
                string[] ids = un_number.Split(',');
                object[] args = ids.Cast<object>().Concat(new object[] { languageCode }).ToArray();
                undesc = Database.DatabaseManager.UNDescriptionsDB.Query<Model.unDescription.UnDescription>(string.Format("select Text from UnDescription where Id in ({0}) and LanguageId = ?", string.Join(",", ids.Select(x => "?"))), args).ToList();
            }
            else
            {
                undesc = Database.DatabaseManager.UNDescriptionsDB.Table<Model.unDescription.UnDescription>().Where(s => s.Id == un_number && s.LanguageId == languageCode).ToList();
            }

            var returnValue = string.Empty;
            if (undesc != null)
            {
                // The texts are joined in the order the query returns them, one text per matching
                // row.
                returnValue = string.Join(",", undesc.Select(s => s.Text));
            }
            return returnValue;
        }

        /// <summary>
        /// Adds one ProductBarcode row with ADR data for each known material of a delivery, at most
        /// once per delivery and stored code.
        /// </summary>
        public void AddMaterialToProductBarcodeForADR(string deliveryNumber, List<string> lstKnownMaterials, string languageCode, bool isImpress)
        {
            int delvieryId = GetDeliveryId(deliveryNumber);
            foreach (var productNumber in lstKnownMaterials)
            {
                // The stored code is the resolved main code, so a material given by its alternate
                // code is resolved first and matched by its main code.
                Product product = GetProduct(productNumber, languageCode, isImpress);
                string storedCode = product != null ? product.product_code : productNumber.ToUpper();
                if (Db.Table<ProductBarcode>().FirstOrDefault(s => s.delivery_id == delvieryId && s.product_code == storedCode) == null)
                {
                    // A material that resolves to no product is skipped, so no row is written for
                    // it.
                    if (product != null)
                    {
                        // The new id is one past the value GetPrimaryKeyValue returns for
                        // ProductBarcode.
                        int pk = GetPrimaryKeyValue("ProductBarcode");
                        ProductBarcode productCode = new ProductBarcode
                        {
                            id = pk + 1,
                            delivery_id = delvieryId,
                            product_code = product.product_code,
                            net_weight = Convert.ToString(product.net_weight),
                            gross_weight = Convert.ToString(product.gross_weight),
                            content = product.content,
                            unit = product.unit,
                            un_number = product.un_number,
                            un_description = product.un_description,
                            adr_label = product.adr_label,
                            adr_quantity = Convert.ToString(product.adr_quantity),
                            nos_desc = product.nos_desc
                        };

                        Db.InsertOrReplace(productCode);
                    }
                }
            }
        }

        /// <summary>
        /// Finds the next free placeholder barcode for a delivery's actual items. Trim removes the
        /// characters of "UNKNOWN" from both ends, so with "UNKNOWN3" and "UNKNOWN7" present, the
        /// highest number, 7, is taken and "UNKNOWN8" is returned.
        /// </summary>
        public string GetUnknownBarcode(int deliveryId)
        {
            string queryString = string.Empty;
            queryString = string.Format("Select  '{0}' || (cast(Trim(barcode,'{0}') as INTEGER) + 1) NextUnknownBarcode, cast(Trim(barcode,'{0}') as INTEGER) as UnknownBarcodeNumber from DeliveryItemActual where  barcode Like '{0}%' And delivery_id = {1} Order by UnknownBarcodeNumber desc Limit 1", "UNKNOWN",
                                                                                                    deliveryId);
            return Db.ExecuteScalar<string>(queryString);
        }

        /// <summary>
        /// Returns the product's unit as text, or an empty string when the number resolves to no
        /// product.
        /// </summary>
        public string GetProductUOM(string productNumber, string languageCode, bool isImpress)
        {
            Product product = GetProduct(productNumber, languageCode, isImpress);
            if(product == null)
            {
                return String.Empty;
            }

            return Convert.ToString(product.unit);
        }
		#endregion

		#region DELIVERY CHANGES

        /// <summary>
        /// Returns null when no delivery matches. Otherwise it fills in the customer, shipment
        /// number and planned and actual items, resolving product names in the requested language.
        /// A deliveryId other than 0 picks that delivery among those of the number.
        /// </summary>
        public Delivery GetDeliveryDataforNIPP(string deliverynumber, string languageCode, bool isImpress, int deliveryId = 0)
        {
            // The new Delivery is replaced by the query result, so null is returned when nothing
            // matches.
            Delivery obj = new Delivery();
            // Leading zeros are ignored on both sides, so "0080012345" matches a stored
            // "80012345". The deliveryId is bound twice, and a value of 0 makes the id test always
            // true.
            string queryString = "Select * From Delivery Where ltrim(delivery_number,'0') = ltrim(?,'0') and (? = 0 or id = ?)";
            obj = Db.Query<Delivery>(queryString, deliverynumber, deliveryId, deliveryId).FirstOrDefault();

            if (obj != null)
            {
                obj.customerInfo = new Customer();
                obj.DeliveryItemPlanned = new List<DeliveryItemPlanned>();
                obj.DeliveryItemActual = new List<DeliveryItemActual>();

                // These results replace the empty customer created above; the customer may be null
                // if no row has customer_id.
                obj.customerInfo = GetCustomerById(obj.customer_id);
                obj.ShipmentNumber = GetShipmentNumber(obj.multiple_delivery_id);
                List<DeliveryItemPlanned> deliveryItemsPlanned = GetDeliveryPlannedItems(obj.id);
                foreach (var item in deliveryItemsPlanned)
                {
                    // GetProductByID returns null when the id is in neither store; the item then
                    // keeps the material it was stored with.
                    Product productObject = GetProductByID(item.material_id, languageCode, isImpress);
                    item.material_description = productObject == null ? item.material_description : productObject.product_name;
                    item.material_number = productObject == null ? item.material_number : productObject.product_code;
                    // Planned items take their material type from their own type column, whatever
                    // the product lookup returns.
                    item.material_type = item.type;
                    item.material_uom = productObject == null ? item.material_uom : productObject.unit;
                    item.gascode_type = productObject == null ? item.gascode_type : productObject.gascode_type;
                    obj.DeliveryItemPlanned.Add(item);
                }

                List<DeliveryItemActual> deliveryItemsActual = GetDeliveryActualItems(obj.id);
                foreach (var item in deliveryItemsActual)
                {
                    // Actual items with no material id are enriched only when the cache is used;
                    // with isImpress true, id 0 maps to code "000000" and so comes back as
                    // "UNKNOWN" from GetProductByID.
                    if ((item.material_id > 0 || isImpress))
                    {
                        Product productObject = GetProductByID(item.material_id, languageCode, isImpress);
                        item.material_description = productObject == null ? item.material_description : productObject.product_name;
                        item.material_number = productObject == null ? item.material_number : productObject.product_code;
                        item.material_type = item.material_type;
                        item.material_uom = productObject == null ? item.material_uom : productObject.unit;
                        item.gascode_type = productObject == null ? item.gascode_type : productObject.gascode_type;
                        obj.DeliveryItemActual.Add(item);
                    }
                    else
                    {
                        item.material_description = "UNKNOWN";
                        // Gives "000000", the same all-zero code that the cache reports as
                        // UNKNOWN.
                        item.material_number = "0".PadLeft(6, '0');
                        obj.DeliveryItemActual.Add(item);
                    }
                }
            }

            return obj;
        }

        /// <summary>
        /// Returns the shipment number of a MultipleDelivery row, or null when there is no row with
        /// that id.
        /// </summary>
        public string GetShipmentNumber(int shipmentId)
        {
            var shipment = Db.Table<MultipleDelivery>().Where(s => s.id == shipmentId).FirstOrDefault();
            if (shipment != null)
            {
                return shipment.shipment_number;
            }
            else
            {
                return null;
            }
        }
		#endregion


        /// <summary>
        /// Returns null when no customer has the id.
        /// </summary>
        public Customer GetCustomerById(int id)
        {
            return Db.Table<Customer>().Where(s => s.id == id).FirstOrDefault();
        }

        /// <summary>
        /// Returns every planned item of a delivery, or an empty list if it has none.
        /// </summary>
        public List<DeliveryItemPlanned> GetDeliveryPlannedItems(int deliveryId)
        {
            return Db.Table<DeliveryItemPlanned>().Where(s => s.delivery_id == deliveryId).ToList();
        }

        /// <summary>
        /// Returns every actual item of a delivery, including any UNKNOWN placeholder barcodes.
        /// </summary>
        public List<DeliveryItemActual> GetDeliveryActualItems(int deliveryId)
        {
            return Db.Table<DeliveryItemActual>().Where(s => s.delivery_id == deliveryId).ToList();
        }

        /// <summary>
        /// Removes every row from the ten delivery-related tables inside one transaction, item
        /// tables first, then deliveries, and MultipleDelivery last.
        /// </summary>
        public void DeleteNIPPTransactions()
        {
            try
            {
                BeginDBTransaction();
                Db.Execute("DELETE from DeliveryItemActual");
                Db.Execute("DELETE from DeliveryItemPlanned");
                Db.Execute("DELETE from InventoryItem");
                Db.Execute("DELETE from PlantInventory");
                Db.Execute("DELETE from CustomerInventory");
                Db.Execute("DELETE from Customer");
                Db.Execute("DELETE from ShippingPoint");
                Db.Execute("DELETE from ProductBarcode");
                Db.Execute("DELETE from Delivery");
                Db.Execute("DELETE from MultipleDelivery");
            }
            catch (Exception)
            {
                RollBackDB();
            }
            finally
            {
                CommitDB();
            }
        }

        /// <summary>
        /// An empty shipment number returns the deliveries of every trip, grouped by trip. An
        /// unknown shipment number returns an empty list.
        /// </summary>
        public List<Delivery> GetDeliveryItems(string shipmentNumber)
        {
            if (string.IsNullOrEmpty(shipmentNumber))
            {
                List<Draravo.LiMA_NG.Model.Delivery> deliveries = new List<Model.Delivery>();
                // One query is run per trip, so deliveries whose trip_id matches no Trip row are
                // not returned.
                foreach (Trip trip in Db.Table<Trip>().ToList())
                {
                    List<Delivery> tripDeliveries = new List<Delivery>();
                    tripDeliveries = Db.Table<Delivery>().Where(d => d.trip_id == trip.id).ToList();
                    deliveries.AddRange(tripDeliveries);
                }
                return deliveries;
            }
            else
            {
                // Only the first trip with the shipment number is used.
                Trip trip = Db.Table<Trip>().Where(td => td.shipment_number == shipmentNumber).FirstOrDefault();
                if (trip == null)
                {
                    return new List<Delivery>();
                }
                int trip_id = trip.id;
                return Db.Table<Delivery>().Where(d => d.trip_id == trip_id).ToList();
            }
        }

        /// <summary>
        /// Returns the ADR barcode rows written by AddMaterialToProductBarcodeForADR for one
        /// delivery.
        /// </summary>
        public List<ProductBarcode> getADRProductsByDeliveryID(int deliveryID)
        {
            return Db.Query<ProductBarcode>(string.Format("Select * From ProductBarcode Where delivery_id = {0}", deliveryID));
        }
	}
}
