/*
 * Business layer for trip deliveries. It works out material categories and descriptions, loads a
 * trip's deliveries with DIFOT data and rebuilds load data. It also builds localized reason code
 * lists, records delivery item actuals and checks repeat barcode scans. Most methods read settings
 * from ConfigurationManager.Instance and hand storage to the dataAccessManager field set in the
 * constructor. Recording an item actual can start a background task that raises a delivery start
 * event when capturing is configured. GetADRPrintModel merges ADR products from one or more
 * deliveries into report rows with rounded totals, and LogVehicleLoad writes load lists to the log
 * as XML.
 */
using Draravo.LiMA_NG.Common;
using Draravo.LiMA_NG.DataAccess;
using Draravo.LiMA_NG.Model;
using Draravo.LiMA_NG.Business.ParagonEventHandler;
using Serilog;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.XPath;
using System.Dynamic;
using System.Threading.Tasks;

namespace Draravo.LiMA_NG.Business.Process
{
    using Delivery = Draravo.LiMA_NG.Model.Delivery;
    public class TripDeliveryProcess : BusinessBase
    {


        public TripDeliveryProcess()
        {
            // The constructor binds dataAccessManager to a fixed database file on device storage,
            // so every instance method that uses the field reads and writes that file.
            dataAccessManager = new DataAccess.DataAccessManager("/storage/emulated/0/LiMA-NG/DB/ng_global.db");

        }

        /// <summary>
        /// Returns the category code taken from the stored material row; when the lookup finds
        /// nothing, the initial 0 is returned.
        /// </summary>
        public int GetMaterialType(string materialNumber)
        {
            try
            {

                // Pre Defined materials are of three types.
                // 1. Cylinders
                // 2. Tanks
                // 3. LDBs

                // a material will be a cylinder or a tank if ICCContainer is '0' and Material type is '01' or '03'
                // A material will be an LDB if isLDB is '1'

                // Material Type Values
                // None = 0, Cylinder = 1, Tank = 2, LDB = 3

                int materialType = 0;

                Material material = dataAccessManager.GetMaterial(materialNumber);

                // is_ldb 1 takes priority over every other field, so an LDB row with type "01"
                // still returns 3.
                if (material != null && material.is_ldb == 1)
                {
                    materialType = 3;
                }
                else
                {
                    // Code 1 needs type "01" or "03" and icc_container 0. For example, is_ldb 0,
                    // type "03" and icc_container 0 gives 1, while icc_container 1 leaves 0.
                    if (material != null && ((material.material_type == "01") || (material.material_type == "03")))
                    {
                        if (material.icc_container == 0)
                        {
                            materialType = 1;
                        }
                    }

                    // Type "02" with icc_container 0 gives 2; any other type, such as "04", stays
                    // 0.
                    if (material != null && material.material_type == "02" && material.icc_container == 0)
                    {
                        materialType = 2;
                    }
                }

                return materialType;

            }
            catch (Exception ex)
            {
                throw ex;
            }
        }


        /// <summary>
        /// Yields the stored description or an empty string. A null or empty description gives an
        /// empty string, and so does any exception, including the one thrown when a null text row
        /// is dereferenced.
        /// </summary>
        public string GetMaterialDescription(int material_id)
        {
            try
            {

                MaterialText materialText = dataAccessManager.GetMaterialDescrption(material_id);

                if (string.IsNullOrEmpty(materialText.description))
                {
                    // No description
                    return string.Empty;
                }
                else
                {
                    return materialText.description;
                }
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// To get the data from database related to passed trip id
        /// </summary>
        /// <param name="trip_id">trip id to get data from database</param>
        /// <returns>List of trip associated with delivery</returns>
        /// <exception cref="Exception">Throw if error occured while database transaction</exception>
        public List<Delivery> GetTripDelivery(int trip_id)
        {
            try
            {
                List<Delivery> deliveryList = dataAccessManager.GetTripDelivery(trip_id, ConfigurationManager.Instance.ConfiguredBackendType.IsNIPP,
                    ConfigurationManager.Instance.ConfiguredBackendType.IsImpress);

                // Both DIFOT flags default to "No". Only a LiMA5 backend reads them from the
                // LiMATrip config section, so other backends always pass "No".
                string DifotForCustReturnDelValue = "No";
                string DifotEnabledForReturnsValue = "No";
                if (ConfigurationManager.Instance.ConfiguredBackendType.IsLiMA5)
                {
                    DifotForCustReturnDelValue = ConfigurationManager.Instance.checkByKeyInSection("LiMATrip", "DifotForCustReturnDel");
                    DifotEnabledForReturnsValue = ConfigurationManager.Instance.checkByKeyInSection("LiMATrip", "DifotEnabledForReturns");
                }

                // The list returned by GetTripDeliveryDifot replaces the base list, so callers get
                // the list after the DIFOT step.
                deliveryList = dataAccessManager.GetTripDeliveryDifot(deliveryList, DifotForCustReturnDelValue, DifotEnabledForReturnsValue);
                return deliveryList;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Always returns true; a failure in the delete or the upsert comes out as an exception,
        /// not as false.
        /// </summary>
        public bool PopulateLoadData(int trip_id)
        {
            UpsertLoadData(trip_id);
            return true;
        }

        /// <summary>
        /// To upsert the load data of a trip in DB
        /// </summary>
        /// <param name="tripId">Trip id</param>
        private void UpsertLoadData(int tripId)
        {
            try
            {
                // The trip's existing load rows are deleted before the upsert, so its load data is
                // rebuilt rather than merged with earlier rows.
                dataAccessManager.deleteLoadData(tripId);
                dataAccessManager.UpserLoadData(tripId, ConfigurationManager.Instance.ConfiguredBackendType.IsNIPP);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// To get the reason data from DB
        /// </summary>
        /// <returns>List of ReasonCode object</returns>
        public List<ReasonCodeModel> PopulateReasonData()
        {
            // Reads only the DIFOT codes; GetAllReasonCodes runs the same steps over all reason
            // codes.
            List<ReasonCodeModel> reasonCodeData = new List<ReasonCodeModel>();
            try
            {
                string languageCode = ConfigurationManager.Instance.CurrentUser.language.language_code;

                foreach (ReasonCode model in dataAccessManager.getDifotCodeData())
                {
                    ReasonCodeText text = dataAccessManager.GetreasonDataById(model.id, languageCode);


                    // A code whose text is missing, or comes back in another language, is dropped
                    // rather than shown with a fallback description.
                    if (text != null && text.language_code == languageCode)
                    {
                        reasonCodeData.Add(new ReasonCodeModel()
                        {
                            reasonCode = model.reason_code,
                            description = text.description,
                            ID = model.id
                        });
                    }
                }

                // The following statement sorts the result set in ascending order of the description column
                return reasonCodeData.OrderBy(t => t.description).ToList();

            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public List<ReasonCodeModel> GetAllReasonCodes()
        {
            List<ReasonCodeModel> reasonCodeData = new List<ReasonCodeModel>();
            try
            {
                string languageCode = ConfigurationManager.Instance.CurrentUser.language.language_code;

                // Same filtering as PopulateReasonData, but over every reason code, and
                // reason_code_type and usage are copied as well.
                foreach (ReasonCode model in dataAccessManager.getReasonCodeData())
                {
                    ReasonCodeText text = dataAccessManager.GetreasonDataById(model.id, languageCode);


                    if (text != null && text.language_code == languageCode)
                    {
                        reasonCodeData.Add(new ReasonCodeModel()
                        {
                            reasonCode = model.reason_code,
                            description = text.description,
                            ID = model.id,
                            reasonCodetype = model.reason_code_type,
                            usage = model.usage
                        });
                    }
                }

                // The following statement sorts the result set in ascending order of the description column
                return reasonCodeData.OrderBy(t => t.description).ToList();

            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// To fetch the all the trip from table
        /// </summary>
        /// <returns>List of Trip object</returns>
        public List<Trip> GetTripdata()
        {
            try
            {
                return dataAccessManager.GetTripdata();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// To create item actual data in DB accroding to materialType
        /// </summary>
        /// <param name="deliveryItemActual">DeliveryItemActual object</param>
        public void CreateDeliveryItemActual(DeliveryItemActual deliveryItemActual)
        {
            try
            {
                // The item is stored first, so the sync reset and the start event both work from
                // the saved delivery.
                dataAccessManager.UpsertDeliveryItemActual(deliveryItemActual);

                // Only items with material_type "i" set the delivery's serial material sync value
                // to 0. A null material_type throws here, and the catch rethrows it.
                if (deliveryItemActual.material_type.Equals("i"))
                {
                    dataAccessManager.UpdateSerialMaterialSync(deliveryItemActual.delivery_id, 0);
                }

                // The start event runs on a thread pool task that is not awaited. This method
                // returns before the task finishes, and exceptions from the task never reach the
                // catch below.
                System.Threading.Tasks.Task.Run(() =>
                {
                    CaptureDeliveryStartEvent(deliveryItemActual);
                });

            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Static and run off the caller's thread, so it builds its own DataAccessManager with the
        /// default constructor instead of using the instance field.
        /// </summary>
        private static void CaptureDeliveryStartEvent(DeliveryItemActual deliveryItemActual)
        {
            bool isConfiguredEventCapturing = ConfigurationManager.Instance.checkByKeyInSection("Common", "ParagonEventCapturing", "Yes");
            DataAccessManager dataAccessManager = new DataAccessManager();
            Delivery delivery = dataAccessManager.GetDeliveryById(deliveryItemActual.delivery_id);

            // The event fires only when ParagonEventCapturing is "Yes" in the Common section and
            // the delivery's is_DeliveryStart_EventCaptured is still 0.
            bool deliveryStartEventCapture = delivery.is_DeliveryStart_EventCaptured == 0 ? true : false;
            if (isConfiguredEventCapturing && deliveryStartEventCapture)
            {
                // The delivery is updated through UpdateDeliveryStartEvent before the event is
                // raised with the delivery number.
                dataAccessManager.UpdateDeliveryStartEvent(deliveryItemActual.delivery_id);

                ParagonEventManager.Instance.GenerateEvent(EventType.DeliveryStart, delivery.delivery_number);
            }
        }

        /// <summary>
        /// To validate the multiple scanning of barcode from database
        /// </summary>
        /// <param name="barcode">barcode to validate</param>
        /// <exception cref="Exception">Throw if error occured while database transaction</exception>
        public void ValidateAllowMultipleBarcode(string barcode, bool isReturn)
        {
            // The setting is upper-cased, so "no" and "No" both block repeat scans. Because &&
            // short-circuits, the barcode lookup runs only when repeat scans are not allowed.
            try
            {
                // config value from configuration manager is either yes or no
                if (ConfigurationManager.Instance.GetKeyAsString("LiMATrip\\AllowMultipleTripScans").ToUpper() == "NO"
                    // If the config value is set to no and a record is found for passed barcode then throw an exception
                    && dataAccessManager.GetCurrentBarcodeFromExistingDevice(barcode) > 0)
                {
                    // A failure sound plays before the localized BarcodeMessage exception is
                    // thrown; the catch passes that exception on to the caller.
                    CommonBase.playRumble(CommonBase.Sound.FAILURE);
                    throw new Exception(LNGResourceManager.Instance.GetString("BarcodeMessage"));
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        public List<ConfigurableFormType> GetConfigFormTitle()
        {
            try
            {
                // Only type_code and title are copied into new objects; all other fields of the
                // returned forms keep their default values.
                List<ConfigurableFormType> typeCode = dataAccessManager.GetConfigFormTitle();
                List<ConfigurableFormType> list = new List<ConfigurableFormType>();
                foreach (ConfigurableFormType s in typeCode)
                {
                    ConfigurableFormType fs = new ConfigurableFormType();
                    fs.type_code = s.type_code;
                    fs.title = s.title;
                    list.Add(fs);
                }
                return list;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// To fetch tripID and TripNumber from the table
        /// </summary>
        /// <returns>List of Trip object</returns>
        public List<Trip> GetTripList()
        {
            try
            {
                return dataAccessManager.GetTriplist();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// To Log Vehicle Load in NGLog based on Initial Load or To Be Loaded
        /// </summary>
        /// <param name="ammendLoadDataList">Load Detail List</param>
        /// <param name="shipmentNumber">To Be Loaded Shipment Number</param>
        /// <param name="initialLoad">To Be Loaded load only if false</param>
        public void LogVehicleLoad(List<AmendLoadData> ammendLoadDataList, string shipmentNumber, bool initialLoad)
        {
            try
            {
                string deliveryXMLDocument = ConstructDeliveryXML(ammendLoadDataList);
                // initialLoad only chooses the log wording; the same XML is logged in both cases.
                if (initialLoad)
                {
                    NGLog.Logger().Information($"Initial load data for trip number {shipmentNumber} :  " + deliveryXMLDocument);
                }
                else
                {
                    NGLog.Logger().Information($"List of edited load data for trip number {shipmentNumber} :  " + deliveryXMLDocument);
                }
            }
            catch (Exception ex)
            {
                // Serialization and logging errors are logged by message only and never reach the
                // caller.
                NGLog.Logger().Error(ex.Message);
            }
        }

        private string ConstructDeliveryXML(List<AmendLoadData> ammendLoadDataList)
        {
            // Serializes the whole list with indentation, no XML declaration and an empty
            // namespace map, so the root element carries no xsi or xsd namespace attributes.
            XmlSerializer serializer = new XmlSerializer(typeof(List<AmendLoadData>));

            using (var sww = new AnyEncodingStringWriter(Encoding.GetEncoding("ISO-8859-1")))
            {
                // The XmlWriter is disposed before sww.ToString() is called, which flushes its
                // buffered output into the string writer; reading the string earlier could return
                // partial XML.
                using (XmlWriter writer = XmlWriter.Create(sww, new XmlWriterSettings { Indent = true, OmitXmlDeclaration = true }))
                {
                    serializer.Serialize(writer, ammendLoadDataList, new XmlSerializerNamespaces(new[] { XmlQualifiedName.Empty }));
                }
                return sww.ToString();
            }
        }

        /// <summary>
        /// Whether numeric key is required
        /// </summary>
        /// <returns>true/false</returns>
        /// <exception cref="Exception"></exception>
        public bool isNumericKeyReq()
        {
            try
            {
                bool useTempTag = false;
                bool IsValidSerialChar = ConfigurationManager.Instance.checkForKeyPadType("EnterCylinder", "ValidSerialChar");
                // Nipp like config check in Licensing.config
                if (ConfigurationManager.Instance.ConfiguredBackendType.IsNIPP || ConfigurationManager.Instance.ConfiguredBackendType.IsImpress)
                {
                    useTempTag = false;
                }
                else
                {
                    useTempTag = ConfigurationManager.Instance.GetKeyAsBool("EnterCylinder\\UseTempTag");

                }

                // Other backends also need EnterCylinder\UseTempTag to be false; if UseTempTag is
                // true, the result is false whatever ValidSerialChar is.
                if (IsValidSerialChar && !useTempTag)
                {
                    return true;
                }
                return false;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public List<HandlingUnitMapping> GetTripHandlingUnits(string shipmentNumber)
        {
            return dataAccessManager.GetHandlingUnitsMapping(shipmentNumber);
        }

        /// <summary>
        /// Checks if ADR info exists for delivery items
        /// </summary>
        /// <param name="deliveryNum">Delivery number</param>
        /// <returns>status</returns>
        /// <exception cref="Exception"></exception>
        public bool CheckforADRInfo(string deliveryNum)
        {
            // A new SingleDeliveryDA is created on each call; dataAccessManager is not used here.
            SingleDeliveryDA singleDeliveryDA = new SingleDeliveryDA();

            return singleDeliveryDA.CheckforADRInfo(deliveryNum);
        }

        /// <summary>
        /// Get ADR report details
        /// </summary>
        /// <param name="shipmentNumber">Shipment Number</param>
        /// <returns></returns>
        public ADRReportPrintModel GetADRPrintModel(string shipmentNumber, string deliveryNbr)
        {
            // Builds ADR report rows from the products of one delivery, or of every delivery in a
            // shipment. Rows sharing a UN number and NOS code are merged, and quantity and weight
            // totals are summed.
            var dataAccessNIPP = new DataAccessNIPP();

            ADRReportPrintModel print = new ADRReportPrintModel();
            List<Delivery> data = new List<Delivery>();

            string selectedUserLangID = ConfigurationManager.Instance.CurrentUser.language.id.ToString();
            string selectedLangCode = ConfigurationManager.Instance.CurrentUser.language.language_code;

            // A null or empty deliveryNbr selects every delivery of the shipment; otherwise only
            // that delivery is loaded and shipmentNumber is not used.
            if (string.IsNullOrEmpty(deliveryNbr))
            {
                data = dataAccessNIPP.GetDeliveryItems(shipmentNumber);
            }
            else
            {
                data.Add(dataAccessNIPP.GetDeliveryDataforNIPP(deliveryNbr, selectedUserLangID, ConfigurationManager.Instance.ConfiguredBackendType.IsImpress));
            }
            print.DeliveryNbrList = new List<string>();
            print.DeliveryNbr = new List<Object>();
            print.Items = new List<ADRItemModel>();


            // count numbers the DN keys in bigObject and only runs from 1 to 2, so delivery
            // numbers are grouped in pairs.
            int count = 1;
            float total_adrQtyValue = 0.0f;
            float total_netWeightValue = 0.0f;
            float total_grossWeightValue = 0.0f;

            IDictionary<string, object> bigObject = new ExpandoObject();

            foreach (var d in data)
            {
                List<ProductBarcode> products = dataAccessNIPP.getADRProductsByDeliveryID(d.id);

                float contentValue = 0.0f;
                float netWeightValue = 0.0f;
                float grossWeightValue = 0.0f;
                float adrQtyValue = 0.0f;

                foreach (var item in products)
                {
                    // Starts empty, so the first product always makes a new row; later products
                    // search for an existing row with the same un_number and nos_desc.
                    IEnumerable<ADRItemModel> itemCheck = new List<ADRItemModel>();
                    if (print.Items != null && print.Items.Count() > 0)
                    {
                        itemCheck = print.Items.Where(
                            s =>
                        s.UnNO == item.un_number &&
                        s.NOS == item.nos_desc).ToList();
                    }
                    if (itemCheck.Count() <= 0)
                    {
                        var adrItemModel = new ADRItemModel();

                        adrItemModel.AdrLabel = item.adr_label;

                        // Values are parsed with the invariant culture, so a dot is read as the
                        // decimal separator whatever the device locale is.
                        contentValue = Convert.ToSingle(item.content, CultureInfo.InvariantCulture);
                        netWeightValue = Convert.ToSingle(item.net_weight, CultureInfo.InvariantCulture);
                        grossWeightValue = Convert.ToSingle(item.gross_weight, CultureInfo.InvariantCulture);
                        adrQtyValue = Convert.ToSingle(item.adr_quantity, CultureInfo.InvariantCulture);

                        // Math.Round rounds halves to the nearest even number, so 2.5 becomes "2"
                        // and 3.5 becomes "4".
                        adrItemModel.ADRQuantity = Convert.ToString(Math.Round(adrQtyValue));
                        adrItemModel.Content = Convert.ToString(Math.Round(contentValue));
                        adrItemModel.GrossWeight = Convert.ToString(Math.Round(grossWeightValue));
                        adrItemModel.NetWeight = Convert.ToString(Math.Round(netWeightValue));
                        adrItemModel.NOS = item.nos_desc;

                        // NosDesc uses the current user's language code, while UnDescription below
                        // uses the language returned by GetSelectedLanguageCode.
                        if (!string.IsNullOrEmpty(item.nos_desc))
                        {
                            adrItemModel.NosDesc = dataAccessNIPP.GetUNDescription(item.nos_desc, selectedLangCode) ?? string.Empty;
                        }
                        else
                        {
                            adrItemModel.NosDesc = string.Empty;
                        }
                        adrItemModel.UnDescription = dataAccessNIPP.GetUNDescription(item.un_description, GetSelectedLanguageCode());
                        adrItemModel.UnNO = item.un_number;
                        adrItemModel.Unit = item.unit;
                        adrItemModel.ProductCode = item.product_code;

                        // The test comes down to Content not being "0", so a product with content
                        // 0.4 gets no row.
                        if (adrItemModel.Content != "0" || (adrItemModel.UnNO != "0" && adrItemModel.Content != "0"))
                        {
                            print.Items.Add(adrItemModel);
                            // These running totals also parse with the invariant culture. Items
                            // whose content rounds to 0 are left out of the totals.
                            total_adrQtyValue = total_adrQtyValue + Convert.ToSingle(item.adr_quantity, CultureInfo.InvariantCulture);
                            total_grossWeightValue = total_grossWeightValue + Convert.ToSingle(item.gross_weight, CultureInfo.InvariantCulture);
                            total_netWeightValue = total_netWeightValue + Convert.ToSingle(item.net_weight, CultureInfo.InvariantCulture);
                        }
                    }

                    // A match adds this product's content to the row's already rounded Content and
                    // rounds again; for example, "3" plus 2.4 gives 5.4 and then "5". ADRQuantity
                    // and the weights on the row keep the first product's values, while the totals
                    // include every matched product.
                    if (itemCheck.Count() > 0)
                    {
                        float mergedValue = 0.0f;
                        mergedValue = Convert.ToSingle(item.content, CultureInfo.InvariantCulture) + Convert.ToSingle(itemCheck.FirstOrDefault().Content, CultureInfo.InvariantCulture);

                        print.Items.Where(
                            s =>
                        s.UnNO == item.un_number &&
                        s.NOS == item.nos_desc).FirstOrDefault().Content = Convert.ToString(Math.Round(mergedValue), CultureInfo.InvariantCulture);

                        total_adrQtyValue = total_adrQtyValue + Convert.ToSingle(item.adr_quantity, CultureInfo.InvariantCulture);
                        total_grossWeightValue = total_grossWeightValue + Convert.ToSingle(item.gross_weight, CultureInfo.InvariantCulture);
                        total_netWeightValue = total_netWeightValue + Convert.ToSingle(item.net_weight, CultureInfo.InvariantCulture);
                    }
                    // The delivery number is found among the loaded deliveries by the product's
                    // delivery_id. It is registered once per delivery, and only if that delivery
                    // has at least one ADR product.
                    string deliveryNumber = data.Where(s => s.id == item.delivery_id).FirstOrDefault().delivery_number;
                    if (print.DeliveryNbrList.Where(s => s == deliveryNumber).Count() <= 0)
                    {
                        // The object joins DeliveryNbr when its first key is set, and the second
                        // key lands in that same object. Deliveries A, B and C give {DN1=A, DN2=B}
                        // and then {DN1=C}. After B, count passes 2 and a new empty object is
                        // started but not yet added.
                        bigObject.Add("DN" + count.ToString(), deliveryNumber);
                        count++;
                        if (count > 2)
                        {
                            bigObject = new ExpandoObject();
                            count = 1;
                        }
                        print.DeliveryNbrList.Add(deliveryNumber);

                        if (bigObject.Values.Count != 0)
                        {
                            ((List<object>)print.DeliveryNbr).Add(bigObject);
                        }
                    }
                }

            }

            // Totals are summed unrounded and rounded once here, so they can differ from the sum
            // of the rounded row values.
            print.TotalAdrQty = Convert.ToString(Math.Round(total_adrQtyValue));
            print.TotalGrossWeight = Convert.ToString(Math.Round(total_grossWeightValue));
            print.TotalNetWeight = Convert.ToString(Math.Round(total_netWeightValue));

            return print;
        }

        private string GetSelectedLanguageCode()
        {
            // Language code from the data layer's stored selection, used here only for UN
            // descriptions.
            return dataAccessManager.GetSelectedLanguage();
        }
    }
}
