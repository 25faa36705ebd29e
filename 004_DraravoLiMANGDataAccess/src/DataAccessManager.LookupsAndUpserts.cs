using Draravo.LiMA_NG.Common;
using Draravo.LiMA_NG.Model;
using SQLite.Net;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;

namespace Draravo.LiMA_NG.DataAccess
{
    public partial class DataAccessManager : DataAccessBase
    {
        /// <summary>
        /// this method is used to fetch all delivery items
        /// </summary>
        /// <returns></returns>
        public List<Delivery> GetDeliveryItems()
        {
            // The whole table is read into memory, and the Select copies it into a new list.
            return Db.Table<Delivery>().ToList().Select(item => item).ToList();
        }

        /// <summary>
        /// this method is used to fetch all cylinder status data
        /// </summary>
        /// <returns></returns>
        public List<CylinderMaster> GetCylinderStatusData()
        {
            return Db.Table<CylinderMaster>().ToList().Select(item => item).ToList();
        }

        /// <summary>
        /// This function is only used to check if the barcode (prefix) is valid
        /// </summary>
        /// <param name="barcode"></param>
        /// <returns></returns>
        public BarcodePrefix GetBarcode(string barcode, bool isReturn)
        {
            // The scanned barcode is valid when it starts with any stored prefix, compared without
            // regard to case. For example, prefix "AB" matches "ab12345", because SUBSTR takes as
            // many leading characters as the prefix is long. Return scans accept every prefix
            // type, while other scans accept only type 'C'.
            return (from a in Db.Query<BarcodePrefix>($"SELECT valid_barcode FROM BarcodePrefix WHERE UPPER(valid_barcode) = UPPER(SUBSTR(?,1,LENGTH(valid_barcode))){(isReturn ? String.Empty : " and barcode_type = 'C'")}", barcode)
                    select a).FirstOrDefault();
        }

        /// <summary>
        /// This function is responsible for UpSerting the Manually Entered Vehicle Code.
        /// </summary>
        /// <param name="vehicleModel"></param>
        public void SaveManuallyEnteredVehicleCode(Vehicle vehicleModel)
        {
            // The new id is one more than the value GetPrimaryKeyValue gives for the Vehicle
            // table. Because InsertOrReplace is used, a row already holding that id is
            // overwritten.
            int primaryKeyValue = GetPrimaryKeyValue("Vehicle");
            primaryKeyValue += 1;
            vehicleModel.id = primaryKeyValue;
            Db.InsertOrReplace(vehicleModel);
        }

        /// <summary>
        /// This function is only used to check if loaded items quantity is less than 
        /// delivered items quantity. If it is less than then it will return 2
        /// which means that user has scanned more items than load, otherwise 1.
        /// </summary>
        /// <param name="materialNumber"></param>
        /// <param name="quantity"></param>
        /// <returns></returns>
        public int CheckForLoadMismatch(string materialNumber, float quantity, int materialId = 0)
        {
            // Returns 1 when the loaded quantity for the current trip minus the given quantity is
            // zero or more, and 2 otherwise. For example, with 5 loaded, a quantity of 3 gives 2
            // and the result is 1, while a quantity of 6 gives -1 and the result is 2. When there
            // is no LoadItem row for the material and trip, the subquery yields NULL, the
            // comparison is not true, and the result is 2.
            string query = string.Empty;
            object[] parameters;
            // materialId is used only when materialNumber is null or empty. Otherwise the id is
            // looked up from the material number.
            if (string.IsNullOrEmpty(materialNumber))
            {
                query = @"SELECT CASE  WHEN 
                        (SELECT quantity - ?  from LoadItem   where material_id = ?
                        and trip_id = ?) >= 0 then 1 else 2 end as result";
                parameters = new object[] { quantity, materialId, TripDeliveryInfo.Instance.TripId };
            }
            else
            {
                query = @"SELECT CASE  WHEN 
                        (SELECT quantity - ?  from LoadItem   where material_id =
                        (Select id from material where material_number = ?) 
                        and trip_id = ?) >= 0 then 1 else 2 end as result";
                parameters = new object[] { quantity, materialNumber, TripDeliveryInfo.Instance.TripId };
            }

            return Convert.ToInt32(Db.ExecuteScalar<int>(query, parameters));
        }

        /// <summary>
        /// This function reduces the loaded quantity of the material in the current trip
        /// by the given quantity.
        /// </summary>
        /// <param name="materialNumber"></param>
        /// <param name="quantity"></param>
        /// <returns></returns>
        public void UpdateLoadItem(string materialNumber, float quantity, int materialId = 0)
        {
            // Subtracts from the load row of the current trip only. If no row matches, nothing
            // changes. Nothing here stops the quantity from going below zero, so callers use
            // CheckForLoadMismatch for that comparison.
            string loadItemQuery = string.Empty;
            object[] parameters;
            if (string.IsNullOrEmpty(materialNumber))
            {
                loadItemQuery = @"Update LoadItem 
                Set quantity = quantity - ?
                where
                material_id = ? 
                and 
                trip_id = ? ";
                parameters = new object[] { quantity, materialId, TripDeliveryInfo.Instance.TripId };
            }
            else
            {
                loadItemQuery = @"Update LoadItem 
                Set quantity = quantity - ?
                where
                material_id = (Select id from material where material_number = ?) 
                and 
                trip_id = ? ";
                parameters = new object[] { quantity, materialNumber, TripDeliveryInfo.Instance.TripId };
            }
            Db.Execute(loadItemQuery, parameters);
        }

        /// <summary>
        /// This function is only used to check if any barocde is scanned on some or current device
        /// </summary>
        /// <param name="barcode"></param>
        /// <returns></returns>
        public int GetCurrentBarcodeFromExistingDevice(string barcode)
        {
            // The outer SELECT has no FROM and a single row to count. The subquery yields the
            // barcode or NULL, so the count is 1 when the barcode exists in DeliveryItemActual and
            // 0 otherwise, however many rows carry it.
            string existingBarcode = @" SELECT COUNT(*) as barcodeCount  WHERE EXISTS
                        (
                            SELECT DeliveryItemActual.barcode FROM DeliveryItemActual  WHERE DeliveryItemActual.barcode = ?
                        )";

            return Db.ExecuteScalar<int>(existingBarcode, barcode);
        }

        /// <summary>
        /// Return the barcodes from cycliner prefixes table.
        /// </summary>
        /// <returns></returns>
        public List<string> GetBarcodeDefaultPrefixes()
        {
            var barcodePrefixesList = new List<string>();
            foreach (BarcodePrefix barcodePrefix in Db.Table<BarcodePrefix>().ToList().Where(dd =>
            {
                // Prefixes with no type count as cylinder prefixes along with type "C". They are
                // returned in their stored case, while the other prefix lists are lowercased.
                return (((dd.barcode_type != null) && (dd.barcode_type == "C")) || (dd.barcode_type == null));

            }).ToList())
            {
                barcodePrefixesList.Add(barcodePrefix.valid_barcode);
            }
            return barcodePrefixesList;
        }

        /// <summary>
        /// Returns the barcodes for Temp Tag prefixes
        /// </summary>
        /// <returns></returns>
        public List<string> GetTempTagDefaultPrefixes()
        {
            var barcodePrefixesList = new List<string>();
            var query = Db.Query<BarcodePrefix>("SELECT valid_barcode FROM BarcodePrefix WHERE barcode_type = 'T'");
            foreach (BarcodePrefix barcodePrefix in Db.Table<BarcodePrefix>().ToList().Where(dd =>
            {
                return (dd.barcode_type == "T");

            }).ToList())
            {
                barcodePrefixesList.Add(barcodePrefix.valid_barcode.ToLower());
            }
            return barcodePrefixesList;
        }
        /// <summary>
        /// Returns the barcodes for LDB prefixes.
        /// </summary>
        /// <returns></returns>
        public List<string> GetLDBDefaultPrefixes()
        {
            var barcodePrefixesList = new List<string>();
            foreach (BarcodePrefix barcodePrefix in Db.Table<BarcodePrefix>().ToList().Where(dd =>
            {
                return dd.barcode_type == "L";

            }).ToList())
            {
                barcodePrefixesList.Add(barcodePrefix.valid_barcode.ToLower());
            }
            return barcodePrefixesList;
        }

        /// <summary>
        /// returns the barcode prefixes for concentrators.
        /// </summary>
        /// <returns></returns>
        public List<string> GetConcentratorsDefaultPrefixes()
        {
            var barcodePrefixesList = new List<string>();

            foreach (BarcodePrefix barcodePrefix in Db.Table<BarcodePrefix>().ToList().Where(dd =>
            {
                return dd.barcode_type == "O";

            }).ToList())
            {
                barcodePrefixesList.Add(barcodePrefix.valid_barcode.ToLower());
            }
            return barcodePrefixesList;
        }

        /// <summary>
        /// returns the material details by gTINBarcode
        /// </summary>
        /// <param name="gTINBarcode"></param>
        /// <returns></returns>
        public Material GetMaterialByGTINBarcode(string gTINBarcode)
        {
            // Matched without regard to case. Only the first row is returned, or null when there
            // is none.
            return (from a in Db.Query<Material>("SELECT * FROM Material WHERE UPPER(gtin) = UPPER(?)", gTINBarcode)
                    select a).FirstOrDefault();
        }

        /// <summary>
        /// get material by material number
        /// </summary>
        /// <param name="materialNumber"></param>
        /// <returns></returns>
        public Material GetMaterial(string materialNumber)
        {
            // Matched without regard to case. Only the first row is returned, or null when there
            // is none.
            return (from a in Db.Query<Material>("SELECT * FROM Material WHERE UPPER(material_number) = UPPER(?)", materialNumber)
                    select a).FirstOrDefault();
        }

        public MaterialText GetMaterialDescrption(int materialID)
        {
            return (from a in Db.Query<MaterialText>("SELECT * FROM MaterialText WHERE material_id = ?", materialID)
                    select a).FirstOrDefault();
        }

        public static Task<Material> GetMaterialByIDAsync(int materialID)
        {
            return Task.Run(() => (from a in Db.Query<Material>("SELECT * FROM Material WHERE id = ?", materialID)
                                     select a).FirstOrDefault());
        }

        public Material GetMaterialByID(int materialID)
        {
            return (from a in Db.Query<Material>("SELECT * FROM Material WHERE id = ?", materialID)
                    select a).FirstOrDefault();
        }


        public int GetMaterialIDByNumber(string materialNumber)
        {
            return Db.ExecuteScalar<int>("SELECT id FROM Material WHERE UPPER(material_number) = UPPER(?)", materialNumber);
        }

        public int GetDDItemByBarcode(string barcode)
        {
            return (from a in Db.Query<DeliveryItemActual>("SELECT * FROM DeliveryItemActual WHERE barcode = ?", barcode)
                    select a.id).FirstOrDefault();
        }

        /// <summary>
        /// this method is used to insert new delivery and return delivery id
        /// </summary>
        /// <param name="delivery"></param>
        /// <returns></returns>
        public int UpsertDelivery(Delivery delivery)
        {
            Db.InsertOrReplace(delivery);
            // The id is read back by delivery_number after the write, so the number is what
            // identifies the stored delivery.
            return GetDeliveryId(delivery.delivery_number);
        }

        /// <summary>
        /// This method is used to insert new material barcode
        /// </summary>
        /// <param name="materialBarcode"></param>
        /// <returns></returns>
        public int UpsertBarcodeMaterial(MaterialBarcode materialBarcode)
        {
            Db.InsertOrReplace(materialBarcode);
            return materialBarcode.id;
        }

        public int UpsertPlant(Plant plantModel)
        {
            return Db.InsertOrReplace(plantModel);
        }

        /// <summary>
        /// this method is used to insert customer holding item
        /// </summary>
        /// <param name="customerHoldingItem"></param>
        /// <returns></returns>
        public void UpsertcustomerHoldingItem(CustomerHoldingItem customerHoldingItem)
        {
            Db.InsertOrReplace(customerHoldingItem);
        }

        /// <summary>
        /// this method is used to insert delivery text
        /// </summary>
        /// <param name="deliveryText"></param>
        /// <returns></returns>
        public void UpsertDeliveryText(DeliveryText deliveryText)
        {
            Db.InsertOrReplace(deliveryText);
        }

        /// <summary>
        /// this method is used to add memo
        /// </summary>
        /// <param name="memo"></param>
        /// <returns></returns>
        public void UpsertMemo(Memo memo)
        {
            Db.InsertOrReplace(memo);
        }

        /// <summary>
        /// this method is used to add Shipping Point
        /// </summary>
        /// <param name="shippingPoint"></param>
        /// <returns></returns>
        public void UpsertShippingPoint(ShippingPoint shippingPoint)
        {
            Db.InsertOrReplace(shippingPoint);
        }

        /// <summary>
        /// this method is used to add Customer
        /// </summary>
        /// <param name="cust"></param>
        /// <returns></returns>
        public void UpsertCustData(Customer cust)
        {
            Db.InsertOrReplace(cust);
        }

        /// <summary>
        /// this method is used to insert delivery item planned
        /// </summary>
        /// <param name="deliveryItemPlanned"></param>
        /// <returns></returns>
        public void UpsertDeliveryItemPlanned(DeliveryItemPlanned deliveryItemPlanned)
        {
            Db.InsertOrReplace(deliveryItemPlanned);
        }

        /// <summary>
        /// this method is used to insert hanling unit details
        /// </summary>
        /// <param name="handlingUnit"></param>
        /// <returns></returns>
        public void UpsertHandlingUnit(HandlingUnit handlingUnit)
        {
            Db.InsertOrReplace(handlingUnit);
        }

        /// <summary>
        /// this method is used to insert in Handling Unit Items
        /// </summary>
        /// <param name="handlingUnitItem"></param>
        /// <returns></returns>
        public void UpsertHandlingUnitItem(HandlingUnitItem handlingUnitItem)
        {
            Db.InsertOrReplace(handlingUnitItem);
        }

        /// <summary>
        /// this method is used to insert in Handling Unit Item Mapping
        /// </summary>
        /// <param name="handlingUnitItemMapping"></param>
        /// <returns></returns>
        public void UpsertHandlingUnitMapping(HandlingUnitMapping handlingUnitItemMapping)
        {
            Db.InsertOrReplace(handlingUnitItemMapping);
        }

        /// <summary>
        /// this method is used to add resources
        /// </summary>
        /// <param name="resourceModel"></param>
        /// <returns></returns>
        public string UpsertResources(Resource resourceModel)
        {
            // InsertOrReplace returns the affected row count. It is passed on as text, or as an
            // empty string when no row was written.
            int count = Db.InsertOrReplace(resourceModel);
            if (count != 0)
                return count.ToString();
            return string.Empty;
        }

        /// <summary>
        /// this method is used to Get resources by type
        /// </summary>
        /// <param name="id"></param>
        /// <param name="resourceType"></param>
        /// <returns></returns>
        public Resource GetResourceByID(int id, string resourceType)
        {
            return (from a in Db.Query<Resource>("SELECT * FROM Resource WHERE delivery_id = ? and type = ?", id, resourceType)
                    select a).FirstOrDefault();
        }

        /// <summary>
        ///  this method is delete direct delivery
        /// </summary>
        /// <param name="directDeivery"></param>
        /// <returns></returns>        
        public void DeleteDirectDelivery(Delivery directDeivery)
        {
            Db.Delete(directDeivery);
        }

        /// <summary>
        ///  this method is responsible to store dd items in database
        /// </summary>
        /// <param name="directDeiveryItem"></param>
        /// <returns></returns>        
        public int UpsertDeliveryItemActual(DeliveryItemActual directDeiveryItem)
        {
            Db.InsertOrReplace(directDeiveryItem);
            return directDeiveryItem.id;
        }

        /// <summary>
        /// This function will update/insert the trip information
        /// , if present then will be updated otherwise inserted in .
        /// </summary>
        /// <param name="trip"></param>
        /// <returns></returns>
        public int UpsertTrips(Trip trip)
        {
           return Db.InsertOrReplace(trip);
        }

        /// <summary>
        /// Retrieves the layout based on type and if it is selected
        /// </summary>
        /// <param name="type">Layout type</param>
        /// <param name="isSelected">1 if it is selected otherwise 0</param>
        /// <returns></returns>
        public static PrinterLayout GetSelectedPrinterLayoutByType(string type, int isSelected = 0)
        {
            var query = "select * from PrinterLayout where layout_type=? and is_selected=?";
            var printerLayout = (from layout in Db.Query<PrinterLayout>(query, type, isSelected)
                                 select layout).FirstOrDefault();
            return printerLayout;
        }

        /// <summary>
        /// Returns the printer layout by type and language code
        /// </summary>
        /// <param name="type">PrinterLayout type</param>
        /// <param name="languageCode">Language Code</param>
        /// <returns>PrinterLayout type object</returns>
        public static Task<PrinterLayout> GetPrinterLayoutByTypeAndLanguageCode(string type, string languageCode)
        {
            return Task.Run(() =>
            {
                return Db.Query<PrinterLayout>("select * from PrinterLayout where layout_type=? and language_code=?", type, languageCode).FirstOrDefault();
            });
        }



        public PrinterLayout GetPrinterLayout(string type, string languageCode, bool isNIPPRequest = false)
        {
            // Normal requests match on type and language. NIPP requests ignore the language and
            // take the layout of that type that is marked selected.
            if (!isNIPPRequest)
            {
                return (from a in Db.Query<PrinterLayout>("SELECT * FROM PrinterLayout where layout_type = ? and language_code = ?", type, languageCode)
                        select a).FirstOrDefault();
            }
            else
            {
                return Db.Table<PrinterLayout>().Where(s => s.layout_type == type && s.is_selected == 1).FirstOrDefault();

            }

        }


        /// <summary>
        ///  this method is responsible to get single direct delivery from DB
        /// </summary>
        public Delivery GetDirectDelivery(string refNo)
        {
            var directDelivery = Db.Table<Delivery>().ToList().Where(dd =>
            {
                return (dd.delivery_number == refNo);

            }).ToList().FirstOrDefault();


            if (directDelivery != null)
            {
                // This Where is lazy over a list that is already loaded, so the foreach and the
                // ToList below see the same item objects. The trimmed quantities therefore carry
                // into the result.
                var directDeliveryList = Db.Table<DeliveryItemActual>().ToList().Where(ddItems =>
                {
                    return (ddItems.delivery_id == directDelivery.id);

                });

                foreach (var item in directDeliveryList)
                {
                    item.quantity_actual = ToTrimmedString(item.quantity_actual);
                    item.quantity_planned = ToTrimmedString(item.quantity_planned);
                }

                directDelivery.DeliveryItemActual = directDeliveryList.ToList();

            }
            return directDelivery;
        }

        /// <summary>
        ///  this method is responsible to get single direct delivery from DB
        /// </summary>
        public Delivery GetDirectDelivery(int deliveryId)
        {
            var directDelivery = Db.Table<Delivery>().ToList().Where(dd =>
            {
                return (dd.id == deliveryId);

            }).ToList().FirstOrDefault();

            if (directDelivery != null)
            {
                var directDeliveryList = Db.Table<DeliveryItemActual>().ToList().Where(ddItems =>
                {
                    return (ddItems.delivery_id == directDelivery.id);

                });
                foreach (var item in directDeliveryList)
                {
                    item.quantity_actual = ToTrimmedString(item.quantity_actual);
                    item.quantity_planned = ToTrimmedString(item.quantity_planned);
                }
                directDelivery.DeliveryItemActual = directDeliveryList.ToList();
                // Only the overload that looks up by id attaches a resource, and only the first
                // one of type "Image".
                directDelivery.Resource = Db.Table<Resource>().Where(r => r.delivery_id == deliveryId && r.type == "Image").FirstOrDefault();

            }

            return directDelivery;
        }

        /// <summary>
        /// Drops trailing zeros after a decimal point, and the point itself when nothing follows
        /// it. For example, "12.500" becomes "12.5" and "3.000" becomes "3". Values without a point
        /// keep their zeros, so "100" stays "100". A null input comes back as null.
        /// </summary>
        public string ToTrimmedString(string strValue)
        {
            if (strValue != null)
            {
                string value = strValue;
                if (value.Contains("."))
                {
                    value = value.TrimEnd('0');
                    if (value.EndsWith("."))
                    {
                        value = value.Split('.')[0];
                    }
                }
                return value;
            }
            return strValue;
        }       

        /// <summary>
        ///  this method is responsible to get all direct deliveries from DB
        /// </summary>
        public List<Delivery> GetDirectDelivery()
        {
            var directDeliveries = Db.Table<Delivery>().ToList().Where(dd =>
            {
                // This overload selects by delivery_type_id, while the upload list selects by
                // delivery_type "dd". Both require status "D".
                return (((dd.delivery_status == "D") && (dd.delivery_type_id==Convert.ToInt32(CommonBase.DeliveryType.DirectDelivery))));

            });

            // directDeliveries is a lazy filter over a loaded list. The items attached here stay
            // on the same Delivery objects when ToList runs the filter again.
            this.GetActualPlannedDeliveryItemList(directDeliveries);
            return (directDeliveries.ToList());
        }

        /// <summary>
        ///  this method is responsible to get all direct deliveries from DB
        /// </summary>
        public List<Delivery> GetDirectDeliveryUpload()
        {
            var directDeliveries = Db.Table<Delivery>().ToList().Where(dd =>
            {
                return (((dd.delivery_status == "D")) && ((dd.delivery_type == "dd")));
            }).ToList();
            // Items are attached first and complaint reason codes second, both on the objects in
            // this list.
            GetActualItemListDelivery(directDeliveries);
            GetComplaintResasonCode(directDeliveries);
            return (directDeliveries.ToList());
        }       

        public void GetActualPlannedDeliveryItemList(IEnumerable<Delivery> directDeliveries)
        {
            if ((directDeliveries.Count()) != 0)
            {
                foreach (var directDelivery in directDeliveries)
                {
                    // The whole DeliveryItemActual table is loaded again for each delivery and
                    // filtered in memory.
                    var directDeliveryList = Db.Table<DeliveryItemActual>().ToList().Where(ddItems =>
                   {
                       return (ddItems.delivery_id == directDelivery.id);
                   });

                    foreach (var item in directDeliveryList)
                    {
                        item.quantity_actual = ToTrimmedString(item.quantity_actual);
                        item.quantity_planned = ToTrimmedString(item.quantity_planned);
                    }

                    directDelivery.DeliveryItemActual = directDeliveryList.ToList();

                }
            }
        }
    }
}
