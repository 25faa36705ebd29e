using System;
using System.Collections.Generic;
using Draravo.LiMA_NG.Model;
using Draravo.LiMA_NG.Common;
using System.Linq;
using Draravo.LiMA_NG.Common.LiMA_NGExceptions;
using System.Threading.Tasks;
using Draravo.LiMA_NG.Database;
using SQLite.Net;
using static Draravo.LiMA_NG.Database.DatabaseManager;
using static Draravo.LiMA_NG.Common.NGLog;
using CylinderBatch = Draravo.LiMA_NG.Model.CylinderBatch;

namespace Draravo.LiMA_NG.DataAccess
{
    public partial class DataAccessManager : DataAccessBase
    {
        private string dbPath;
        private int success;
        private DeliveryItemActual record;
        private string quanUpdte;

        public DataAccessManager()
        {
        }

        public DataAccessManager(string dbPath)
        {
        }

        public static async Task<bool> HasCylinderBatch()
        {
                return DatabaseManager.HasCylinderBatch();
        }


        public int ExecuteSQL(string qryString)
        {
            return Db.Execute(qryString);
        }
        /// <summary>
        /// Checks if the entered number matches with the delivery number in the Delivery table, therefore indicating whether the past delivery has even been completed or not
        /// </summary>
        /// <returns>true if the query returns 1 and there exists an existing delivery</returns>
        /// <returns>false if the query returns 0, indicating no past delivery</returns>
        /// <param name="deliveryNumber">User's input number which will be matched against deliveries in Delivery</param>
        public bool IsExistingDelivery(string deliveryNumber, bool isLiMA = true)
        {
            // LiMA numbers are parsed as Int64 and padded to 10 digits, so "12345" becomes
            // "0000012345". Non-numeric input makes Convert.ToInt64 throw a FormatException, and
            // null becomes "0000000000". Other numbers are matched exactly as given.
            deliveryNumber = isLiMA ? string.Format("{0:0000000000}", Convert.ToInt64(deliveryNumber)) : (deliveryNumber);
            string queryString = "SELECT id FROM Delivery WHERE delivery_number = ?";
            // ExecuteScalar<int> yields 0 when no row matches, so any positive id means the
            // delivery exists.
            return Db.ExecuteScalar<int>(queryString, deliveryNumber) > 0;
        }

        /// <summary>
        /// Gets the list of userdata for verification
        /// </summary>
        /// <returns>list of user data which has the following parameters:username, password and personalnumber</returns>
        public List<NGUser> getUserData()
        {
            return Db.Table<NGUser>().ToList();
        }

        /// <summary>
        /// This funciton gets the details of the delivery that is used on the view
        /// </summary>
        /// <returns>The list of deliveries that are needed to fill the Deliveries view</returns>
        /// <param name="deliveryNumber">User input delivery number.</param>
        public Delivery GetSingleDelivery(string deliveryNumber, bool isNIPPType, bool IsImpress)
        {
            // The number is left-padded to 10 characters but not parsed, so "12345" matches
            // "0000012345" and non-digit input is still accepted.
            deliveryNumber = deliveryNumber.PadLeft(10, '0');

            var singleDelivery = Db.Table<Delivery>().ToList().Where((delivery) =>
            {
                return delivery.delivery_number == deliveryNumber;
            });

            //this query result would only return a list with only one delivery or none at all
            if (singleDelivery.Count() != 0)
            {
                var getDelivery = singleDelivery.FirstOrDefault();
                // Types "ts" and "tr" mark a stock transfer. IsSTO is worked out here on every
                // load rather than read from the table.
                if (getDelivery.delivery_type == "ts" || getDelivery.delivery_type == "tr")
                {
                    getDelivery.IsSTO = true;
                }
                else
                {
                    getDelivery.IsSTO = false;
                }
                UpdateDeliveryModel(getDelivery, isNIPPType, IsImpress);
                return getDelivery;
            }
            else
            {
                return null;
            }
        }

        public void InsertUnknownMaterial(Material material)
        {
            if (GetMaterial(material.material_number) == null)
            {
                // The new id is the current primary key value plus one, so 41 gives 42. Nothing is
                // inserted when the material number already exists, so repeated calls add no
                // duplicates.
                int materialPrimaryId = GetPrimaryKeyValue(nameof(Material));
                material.id = materialPrimaryId + 1;
                Db.InsertOrReplace(material);
            }
        }

        public List<Trip> GetTriplist()
        {
            return Db.Table<Trip>().Select(delivery => delivery).ToList();
        }
        public static Task SetReceiptPrintedOut(int id, bool flag)
        {
            return (Task.Run(() =>
             {
                 // The flag is stored as an integer, 1 or 0.
                 string queryString = $"update delivery set is_printed = ? where id = ?";
                 Db.Execute(queryString, flag ? 1 : 0, id);
             }));
        }

        public List<string> GetInvalidBarcodeType()
        {
            var barcodeType = new List<string>();
            foreach (BarcodePrefix barcodePrefix in Db.Table<BarcodePrefix>().ToList().Where((dd) => (dd.barcode_type == "T")).ToList())
            {
                barcodeType.Add(barcodePrefix.valid_barcode);
            }
            return barcodeType;

        }

        /// <summary>
        /// Gets the list of complaint code for verification
        /// </summary>
        /// <returns>list of reason codes</returns>
        public List<ReasonCode> getReasonCodeData()
        {
            return Db.Table<ReasonCode>().ToList();
        }

        public bool VerifyLoadItem(string materialNumber)
        {
            string queryString = "Select id from LoadItem where material_id = ?";
            if (Db.ExecuteScalar<int>(queryString, materialNumber) == 0)
            {
                return false;
            }
            return true;
        }

        public void UpdateDeliveryActualForIcc(string batchNumber, string matrialNumber, List<string> barcodes, int isReturn)
        {
            // "notBatchmanaged" is a marker value. It ends up stored as an empty batch_number.
            if (batchNumber == "notBatchmanaged")
            {
                batchNumber = null;
            }
            string materialId = "Select id from CylinderMaster where material_number = ?";
            // ExecuteScalar returns 0 when the material has no CylinderMaster row. That 0 is
            // written below as an empty batch_id.
            int? materialIdNo = Db.ExecuteScalar<int>(materialId, matrialNumber);
            foreach (var barcode in barcodes)
                {
                    string queryString = @"Update DeliveryItemActual SET material_id=?,is_return=?,batch_number=?,batch_id=? where barcode=?";
                // A barcode entry may carry extra comma-separated fields, and only the part before
                // the first comma is matched. material_id receives the material number string as
                // passed in.
                Db.Execute(queryString, matrialNumber, isReturn, batchNumber ?? string.Empty, materialIdNo == 0 ? (object)string.Empty : materialIdNo, barcode.Split(',')[0]);
                }
        }

        public int GetPlannedItemIdByDeliveryNumber(int materialID, string deliveryNumber, int isReturn, string materialType, bool shouldPadZeros)
        {
            if (shouldPadZeros)
            {
                // Padding is optional here because callers pass the delivery number either raw or
                // already in its 10-digit form.
                deliveryNumber = deliveryNumber.PadLeft(10, '0');
            }
            string queryString = "Select * from DeliveryItemPlanned where delivery_id = (select id from Delivery where delivery_number = ?) and material_id = ? and  is_return = ? and type = ?";
            var deliveryItemPlanned = Db.Query<DeliveryItemPlanned>(queryString, deliveryNumber, materialID, isReturn, materialType);
            if (deliveryItemPlanned.Count() != 0)
            {
                // Only the first matching planned item is used. -1 is returned when there is none.
                return deliveryItemPlanned.FirstOrDefault().id;
            }
            else return -1;
        }


        public static Task<CylinderBatch.CylinderBatch> GetProductFromBatchData(string barcode)
        {
            return Task.Run(async () =>
            {
                SQLiteConnection cylinderBatch = GetBatchCylinderDb();
                CylinderBatch.CylinderBatch cylinderBatchdetail = null;
                // The batch database may be unavailable. The result is then null, as it is when
                // the serial number is unknown.
                if (cylinderBatch != null)
                {
                    cylinderBatchdetail = cylinderBatch.Query<CylinderBatch.CylinderBatch>("Select * from cylinderbatch where serialnbr = ?", barcode).FirstOrDefault();
                }
                return cylinderBatchdetail;
            });
        }

        /// <summary>
        /// Called from ADR layout selection viewmodel to find the primary key by language code.
        /// </summary>
        public static Task<string> FindLanguageByCode(string code)
        {
            return Task.Run(() =>
            {
                // The column is upper-cased but the argument is not, so callers must pass an
                // upper-case code. The result is null when no language matches.
                return Db.ExecuteScalar<string>("SELECT ln.id FROM Language ln where UPPER(ln.language_code) = ?", code);
            });
        }

        /// <summary>
        /// After language change, save it to db.
        /// </summary>
        /// <param name="selectedLanguage">preferred ADR lang</param>
        public void SaveAdrLanguage(string selectedLanguage, object layoutType)
        {
            string queryString = string.Empty;
            // The old selection is cleared first so that at most one layout per type stays
            // selected. If selectedLanguage matches no layout_name, the type is left with nothing
            // selected.
            queryString = "update PrinterLayout set is_selected = 0 where layout_type = ? and is_selected = 1";
            Db.Execute(queryString, Convert.ToString(layoutType));
            queryString = "update PrinterLayout set is_selected = 1 where layout_type = ? and layout_name = ?";
            Db.Execute(queryString, Convert.ToString(layoutType), selectedLanguage);
        }

        /// <summary>
        /// Gets ADR language selected.
        /// </summary>
        public List<PrinterLayout> GetAdrLanguage(string layoutType)
        {
            return Db.Table<PrinterLayout>().ToList().Where((text) => (text.layout_type == layoutType)).ToList();
        }

        /// <summary>
        /// Returns true if there are some layouts in PrinterLayout table for specified type.
        /// </summary>
        /// <param name="type">Layout type, for example ADR or ISCC.</param>
        public static Task<bool> ExistLayoutsOfType(string type)
        {
            // Counting rows rather than reading one gives 0 for a type with no layouts, so the
            // result is false.
            return Task.Run<bool>(() => Db.ExecuteScalar<int>("select count(layout_type) from PrinterLayout where layout_type=?", type) > 0);
        }

        /// <summary>
        /// Get reason data
        /// </summary>
        /// <param name="id">criteria for the reason code description</param>
        /// <returns>description</returns>
        public ReasonCodeText GetreasonDataById(int id, string languageCode = "EN")
        {
            // The language defaults to "EN". The result is null when no text exists for that
            // reason code in that language.
            return Db.Table<ReasonCodeText>().ToList().Where((code) => (code.reason_code_id == id && code.language_code == languageCode)).FirstOrDefault();
        }

        /// <summary>
        /// Gets the Complaint Code Data from the DB
        /// </summary>
        /// <returns>AdditionalNoteCodes</returns>
        public List<ReasonCodeText> GetComplaintData()
        {
            return Db.Table<ReasonCodeText>().ToList();
        }

        /// <summary>
        /// Gets the reason complaint text data.
        /// </summary>
        /// <returns>The reason complaint text data.</returns>
        /// <param name="codeType">Code type.</param>
        /// <param name="languageCode">Language code.</param>
        public List<ReasonCodeModel> GetReasonComplaintTextData(string codeType, string languageCode = "EN")
        {
            // Results are ordered by reason_code_id, so lists show codes in table order for the
            // given type and language.
            string queryString = @"Select RC.reason_code as reasonCode, RCT.description as description 
                                FROM ReasonCode RC 
								Inner Join ReasonCodeText RCT On RC.id = RCT.reason_code_id 
                                Where RC.reason_code_type = ? AND RCT.language_code = ? ORDER BY RCT.reason_code_id ASC ";

            var reasonComplaintTextData = Db.Query<ReasonCodeModel>(queryString, codeType, languageCode);
            return reasonComplaintTextData.ToList();
        }

        public static Task UpdateBatchData(List<CylinderBatch.CylinderBatch> batchData)
        {
            return Task.Run(async () =>
            {
                // InsertOrReplaceAll overwrites rows that share a primary key, so uploading the
                // same batch data again replaces it instead of adding copies.
                DatabaseManager.GetBatchCylinderDb().InsertOrReplaceAll(batchData);
            });
        }

        /// <summary>
        /// Gets the of complaint code for verification
        /// </summary>
        /// <returns>list of Reson Code</returns>
        public List<ReasonCodeText> getReasonCodeTextData()
        {
            return Db.Table<ReasonCodeText>().ToList();
        }


        public static Task DeleteBatchData(string serialnbr)
        {
            return Task.Run(async () =>
            {
                string queryString = "Delete from cylinderbatch where serialnbr = ?";
                DatabaseManager.GetBatchCylinderDb().Execute(queryString, serialnbr);
            });
        }

        public List<Delivery> GetAllDelivery()
        {
            return Db.Table<Delivery>().ToList();
        }

        public List<Delivery> GetAllDelivery(string shipmentNumbers)
        {
            // shipmentNumbers is inserted verbatim inside IN (...). It must already be a
            // comma-separated list of SQL literals, for example "'1','2'".
            string queryString = string.Format(@"SELECT * FROM Delivery where id in (SELECT  D.id  FROM Trip T INNER JOIN Delivery D ON T.id = D.trip_id
                            WHERE T.shipment_number in ({0}))", shipmentNumbers);
            return Db.Query<Delivery>(queryString);
        }

        public List<Delivery> GetSyncedDelivery()
        {
            return Db.Table<Delivery>().ToList().Where((delivery) =>
            {
                // Only deliveries with status "S" count as synced.
                return delivery.delivery_status == "S";
            }).ToList();
        }

        public void UpdateTripTable(string etBarometer, bool beginOdometer)
        {
            string tripID = Convert.ToString(TripDeliveryInfo.Instance.TripId);
            string queryString = string.Empty;
            object[] queryArgs = new object[0];
            // With no vehicle code selected, only the odometer fields change and vehicle_id stays
            // as it is.
            var selectedVin = TripDeliveryInfo.Instance.LastSelectedVehicleCode;
            if (beginOdometer)
            {
                NGLog.Logger("UpdateTripTable").Information("Begin Odometer value " + etBarometer);
                if (string.IsNullOrEmpty(selectedVin))
                {

                    queryString = "UPDATE Trip SET odometer_start = ? , odometer_start_time_stamp = ?  WHERE id = ? ";
                    // The timestamp is stored as a local-time string in the device's current
                    // culture format.
                    queryArgs = new object[] { etBarometer, DateTime.Now.ToString(), tripID };
                }
                else
                {

                    var queryStringToGetVehicle = "Select id from Vehicle where vehicle_code = ?";
                    // An unknown vehicle code gives id 0, which is then written to vehicle_id.
                    int id = Db.ExecuteScalar<int>(queryStringToGetVehicle, selectedVin);
                    queryString = "UPDATE Trip SET odometer_start = ? , odometer_start_time_stamp = ? , vehicle_id = ? WHERE id = ? ";
                    queryArgs = new object[] { etBarometer, DateTime.Now.ToString(), id, tripID };
                }

                Db.Execute(queryString, queryArgs);
            }
            else
            {
                NGLog.Logger("UpdateTripTable").Information("End Odometer value " + etBarometer);
                if (string.IsNullOrEmpty(selectedVin))
                {
                    queryString = "UPDATE Trip SET odometer_end = ? , odometer_end_time_stamp = ?  WHERE id = ? ";
                    queryArgs = new object[] { etBarometer, DateTime.Now.ToString(), tripID };
                }
                else
                {

                    var queryStringToGetVehicle = "Select id from Vehicle where vehicle_code = ?";
                    int id = Db.ExecuteScalar<int>(queryStringToGetVehicle, selectedVin);
                    queryString = "UPDATE Trip SET odometer_end = ? , odometer_end_time_stamp = ? , vehicle_id = ? WHERE id = ? ";
                    queryArgs = new object[] { etBarometer, DateTime.Now.ToString(), id, tripID };
                }
                Db.Execute(queryString, queryArgs);
            }
        }

        /// <summary>
        /// Updates isDeliveryStart Event Captured flag based on delivery id.
        /// </summary>
        public void UpdateDeliveryStartEvent(int delivery_id)
        {
            // delivery_id is an int, so formatting it into the SQL text yields only digits.
            string queryString = string.Format($"Update Delivery set is_DeliveryStart_EventCaptured = 1 where id = {delivery_id}");
            Db.Execute(queryString);
        }

        /// <summary>
        /// Updates the shift date and time for current trip to db.
        /// </summary>
        public void UpdateShiftDateTime(DateTime? shiftDateTime)
        {
            // A null shiftDateTime is written as an empty string. Otherwise the value is stored in
            // the device culture's DateTime.ToString format.
            string queryString = string.Format($"Update Trip SET shiftDateTime ='{shiftDateTime}' where id = {TripDeliveryInfo.Instance.TripId}");
            Db.Execute(queryString);
        }

        public bool IsDeliveryStartParagonEventCaptured(int deliveryId)
        {
            bool isDeliveryStartEventCaptured;
            // Only the stored value 1 counts as captured. Any other value reads as not captured.
            if (GetDeliveryById(deliveryId).is_DeliveryStart_EventCaptured == 1)
            { isDeliveryStartEventCaptured = true; }
            else
            { isDeliveryStartEventCaptured = false; }
            return isDeliveryStartEventCaptured;
        }
        /// <summary>
        /// Gets the Description 
        /// </summary>
        /// <param name="materialNumber">criteria for the material description</param>
        /// <returns>description</returns>
        public MaterialText GetMaterialTextByID(string materialNumber)
        {
            // Material numbers are compared case-insensitively. The result is null when the
            // material or its text is missing.
            return Db.Query<MaterialText>("SELECT * FROM MaterialText WHERE material_id = (SELECT id FROM Material WHERE UPPER(material_number) = UPPER(?))", materialNumber).FirstOrDefault();
        }


        /// <summary>
        /// Read the getConfigData
        /// </summary>
        /// <returns>is_signature_required value</returns>
        public static Task<int> GetConfig(string typeId)
        {
            return Task.Run(() =>
            {
                // ExecuteScalar gives 0 for an unknown type code, which reads as "signature not
                // required".
                return Db.ExecuteScalar<int>("SELECT is_signature_required from ConfigurableFormType where type_code = ?", typeId);
            });
        }

        /// <summary>
        /// Read the getConfigData
        /// </summary>
        /// <returns>is_archive_enabled value</returns>
        public int GetArchiveConfig(string typeId)
        {
            // An unknown type code yields 0, which reads as archiving disabled.
            return Db.ExecuteScalar<int>("SELECT is_archive_enabled from ConfigurableFormType where type_code = ?", typeId);
        }

        public string GetDefaultVehicleCode()
        {
            string queryString = string.Format($"Select default_vehicle_code from trip where id = '{TripDeliveryInfo.Instance.TripId}'");
            return Db.ExecuteScalar<string>(queryString);
        }

        /// <summary>
        /// Gets the product data.
        /// </summary>
        /// <returns>The product data.</returns>
        /// <param name="key">Key.</param>
        /// <param name="languageCode">Language code.</param>
        public Product LoadProductById(int key, string languageCode)
        {
            List<Product> list = Db.Query<Product>("select * from product where id = ?", key);
            if (list == null || list.Count == 0)
            {
                // A missing product is reported by an exception rather than by null.
                throw new MaterialNotFoundException($"Product [{key}] is not found.", MaterialNotFoundException.Reason.NotFoundByMaterialId);
            }
            Product prod = list[0];
            // Descriptions are keyed by languageCode alone. This relies on the id query returning
            // a single row, because a second Add with the same key throws ArgumentException.
            prod.descriptions = new Dictionary<string, string>();
            foreach (Product p in list)
            {
                prod.descriptions.Add(languageCode, p.gas_code_description);
            }
            return prod;
        }

        public void UpdateVehicleCode()
        {
            // If the vehicle code matches no Vehicle row, the subquery yields NULL and vehicle_id
            // is cleared.
            var queryString = "UPDATE TRIP SET vehicle_id =(select id from Vehicle where vehicle_code = ?) where id = ? ";
            Db.Execute(queryString, TripDeliveryInfo.Instance.LastSelectedVehicleCode, TripDeliveryInfo.Instance.TripId);
        }
        /// <summary>
        /// Sets the reason code on the row when quantity is 1, otherwise decrements it and inserts a new row of quantity 1 with the reason code
        /// </summary>
        /// <returns>the updated or inserted record</returns>
        /// <returns>null if the actual quantity is below 1.</returns>
        /// <param name="_selectdMatNum">selectd mat number.</param>
        /// <param name="reasonCodeId">reason code ID.</param>
        /// <param name="_isNicc">If set to <c>true</c> isNicc.</param>
        /// <param name="selctdCode">selctd code.</param>
        public DeliveryItemActual UpdateDelivery(string _selectdMatNum, int reasonCodeId, bool _isNicc, string selctdCode)
        {
            // An unknown material number leaves material_id at 0. The lookups that follow then
            // find nothing.
            int material_id = Db.Table<Material>().ToList().Where((materl) =>
            {
                return materl.material_number == _selectdMatNum.ToString();
            }).Select((materl) =>
            {
                return materl.id;
            }).FirstOrDefault();
            Material materialId = GetMaterialByID(material_id);
            MaterialText materialDec = GetMaterialDescrption(material_id);
            // Quantities are stored as strings and read from the first actual row of the material.
            // If no such row exists, the value is null and double.Parse below throws.
            string quantity_actual = Db.Table<DeliveryItemActual>().ToList().Where((recrd) =>
            {
                return recrd.material_id == material_id;
            }).Select((recrd) =>
            {
                return recrd.quantity_actual;
            }).FirstOrDefault();
            string quantity_planned = Db.Table<DeliveryItemActual>().ToList().Where((recrd) =>
            {
                return recrd.material_id == material_id;
            }).Select((recrd) =>
            {
                return recrd.quantity_planned;
            }).FirstOrDefault();


            // A single unit gets the reason code set in place. Larger quantities are split below.
            if (double.Parse(quantity_actual) == 1)//use this when quantity_actual is 1
            {
                object[] queryArgs = new object[0];
                // Non-NICC items overwrite any reason code. NICC items replace either the code the
                // user selected or, when none is given, only a row without a code (-1).
                if (!_isNicc)
                {
                    quanUpdte = string.Format(@"UPDATE DeliveryItemActual set reason_code_id = '{0}'  WHERE material_id = '{1}'", reasonCodeId, material_id);
                }
                else if (_isNicc && (!string.IsNullOrEmpty(selctdCode)))
                {
                    quanUpdte = string.Format(@"UPDATE DeliveryItemActual set reason_code_id = '{0}'  WHERE material_id = '{1}' and reason_code_id = ?", reasonCodeId, material_id);
                    queryArgs = new object[] { selctdCode };
                }
                else
                {
                    quanUpdte = string.Format(@"UPDATE DeliveryItemActual set reason_code_id = '{0}'  WHERE material_id = '{1}' and reason_code_id = -1", reasonCodeId, material_id);
                }

                // record is an instance field. It is cleared first, so when no row is updated
                // the exception below is thrown.
                record = null;
                if (Db.Execute(quanUpdte, queryArgs) != 0)
                {
                    record = Db.Table<DeliveryItemActual>().ToList().Where((recrd) =>
                    {
                        return recrd.material_id == material_id;
                    }).FirstOrDefault();
                    record.material_number = materialId.material_number;
                    record.material_uom = materialId.sales_uom;
                    record.quantity_planned = quantity_planned;
                    record.quantity_actual = quantity_actual;
                    record.material_description = materialDec.description;
                }

                if (record != null)
                {
                    return record;
                }
                else
                {
                    throw new Exception("Update_Reason_Code_Failed");
                }
            }

            else if (double.Parse(quantity_actual) > 1)//Partially use this when quantity_actual is > 1
            {
                // Only the row without a reason code (-1) is decremented, so a quantity of 3
                // becomes 2 there and a new row of quantity 1 carrying the reason code is
                // inserted. Rows already coded are left untouched.
                var quanUpdte = string.Format(@"UPDATE DeliveryItemActual set quantity_actual = quantity_actual - 1 
                                              WHERE material_id = '{0}' and reason_code_id = -1", material_id);

                int updated = Db.Execute(quanUpdte);

                DeliveryItemActual record = Db.Table<DeliveryItemActual>().ToList().Where((recrd) =>
                {
                    return recrd.material_id == material_id;
                }).FirstOrDefault();
                if (record != null)
                {
                    // The new row reuses the first row's values under a fresh id, which is the
                    // current primary key value plus one.
                    int material_Primaryid = GetPrimaryKeyValue(nameof(DeliveryItemActual));
                    ++material_Primaryid;
                    record.id = material_Primaryid;
                    record.quantity_actual = "1";
                    record.quantity_planned = quantity_planned;
                    record.material_number = materialId.material_number;
                    record.material_uom = materialId.sales_uom;
                    record.material_description = materialDec.description;
                    record.reason_code_id = reasonCodeId;
                }

                // The split row is inserted only when the decrement changed a row, so the total
                // quantity stays the same. success is an instance field and is cleared first, so
                // a skipped insert counts as a failure.
                success = 0;
                if (updated != 0)
                {
                    success = Db.Insert(record);
                }
                if (success != 0)
                {
                    return record;
                }
                else
                {
                    throw new Exception("Update_Reason_Code_Failed");
                }
            }
            // Reached for quantities below 1, such as 0 or negative values, where nothing is
            // changed.
            return null;
        }

        /// <summary>
        /// Returns true if records exists for the Customer ID
        /// </summary>
        /// <returns>patient details exists</returns>
        /// <returns> patient detail doesnt exists</returns>
        /// <param name="custID">Customer ID</param>
        public bool IsPatientDetailsExists(int custID)
        {
            // Any single patient row for the customer is enough. The customer may have more than
            // one.
            if (Db.Table<PatientData>().FirstOrDefault((x) => (x.customer_id == custID)) != null)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns true if records exists for the barcode number
        /// </summary>
        /// <returns>Concentrator details exists</returns>
        /// <returns> Concentrator detail doesnt exists</returns>
        /// <param name="barcode">Sertial Number</param>
        public bool IsPatientConcentratorExists(string barcode)
        {
            // Serial numbers are matched exactly and case-sensitively.
            if (Db.Table<PatientConcentrators>().FirstOrDefault((x) => (x.serial_number == barcode)) != null)
            {
                return true;
            }
            return false;
        }



    }
}
