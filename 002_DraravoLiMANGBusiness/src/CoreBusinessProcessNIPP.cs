/*
 * Pulls the NIPP master data (languages, products, configurable gases, UN descriptions and
 * cylinder batches) from the backend and writes it to the local database. It also turns a
 * downloaded shipment answer into stored shipments, customers, deliveries and planned items. Each
 * download reads the current user and device settings from ConfigurationManager, asks a freshly
 * opened session, and treats a blank answer as an empty list. Products, gases and UN descriptions
 * are refreshed by deleting each received key and then bulk-updating. Trip and single delivery
 * downloads both go through SaveMultipleDeliveryData.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Xml.Linq;
using Draravo.LiMA_NG.Common;
using Draravo.LiMA_NG.DataAccess;
using Draravo.LiMA_NG.Integration.Communication;
using Draravo.LiMA_NG.Model;
using Draravo.LiMA_NG.Model.ConfigGas;
using Draravo.LiMA_NG.Model.unDescription;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Draravo.LiMA_NG.Business
{
    /// <summary>
    /// The business process of the NIPP backends (Intouch and Impress): languages, products,
    /// configurable gases, UN descriptions and cylinder batches come through the backend session of
    /// the Communicator; shipments and deliveries come as GetDelivery_Response holding a Shipment.
    /// </summary>
    public partial class CoreBusinessProcessNIPP : BusinessBase, IBusinessBase
    {
        public CoreBusinessProcessNIPP()
            : base()
        {
        }

        private static IProtocol Session
        {
            // Every read of Session calls OpenSession again, so each download below asks its own
            // session.
            get { return Communicator.Instance.OpenSession(); }
        }

        /// <summary>
        /// Downloads and stores the languages and returns the default language code.
        /// </summary>
        public async Task<string> ProcessLanguageData()
        {
            UserDecriptor user = ConfigurationManager.Instance.CurrentUser;
            string languages = await Session.SendLanguagesRequest(user.plantId, user.userId);
            // Parsing and storing are left to the generation five process; the code returned is
            // CommonBase.DefaultLanguageCode, not a value read from the answer.
            CoreBusinessProcessGenFive.ProcessLanguageData(languages);
            return CommonBase.DefaultLanguageCode;
        }

        /// <summary>
        /// Replaces the products the server sends (with their names in every language) in the
        /// product database, and makes sure the unknown product "000000" stands there.
        /// </summary>
        public async Task ProcessProductDownload()
        {
            UserDecriptor user = ConfigurationManager.Instance.CurrentUser;
            string json = await Session.SendProductMediatorNippRequest(user.userId, user.plantId, string.Empty,
                ConfigurationManager.Instance.LastSyncTime, ConfigurationManager.Instance.DeviceID);

            var products = new List<Model.Product_0.Product>();
            var names = new List<Model.Product_0.productname>();
            Encoding windows1252 = Windows1252();
            // A null or whitespace answer parses as "[]", so no product is deleted or stored and
            // only the unknown product step runs; every array element must be a JSON object for
            // the cast.
            foreach (JObject item in JArray.Parse(string.IsNullOrWhiteSpace(json) ? "[]" : json))
            {
                // The nested descriptions are taken out of the item before ToObject, so the
                // product is built from its flat fields only; the array is kept for the name rows.
                var descriptions = item["descriptions"] as JArray;
                item.Remove("descriptions");
                var product = item.ToObject<Model.Product_0.Product>();
                products.Add(product);
                // A product without a descriptions array gets no name rows.
                foreach (JToken description in descriptions ?? new JArray())
                {
                    // Each name is stored as Windows-1252 bytes under the product code and
                    // language id; a missing ProductName becomes an empty byte array.
                    names.Add(new Model.Product_0.productname
                    {
                        productcode = product.productcode,
                        languageid = (string)description["languageid"],
                        ProductNameRawBytes = windows1252.GetBytes((string)description["ProductName"] ?? string.Empty)
                    });
                }
            }

            // Only the codes in this answer are deleted before the update, so products the server
            // did not send stay as they were.
            foreach (var product in products)
            {
                dataAccessManager.DeleteProduct(product.productcode);
            }
            dataAccessManager.UpdateProductImpressData(products);
            dataAccessManager.UpdateProductNameImpressData(names);
            // Runs after both updates, so it works on the table as just written.
            DataAccessManager.AddUnknownToImpressData();
            NGLog.Logger().Information($"Processed {products.Count} products");
        }

        /// <summary>
        /// Replaces the configurable gases the server sends, keyed by serial number.
        /// </summary>
        public async Task ProcessConfigGas()
        {
            UserDecriptor user = ConfigurationManager.Instance.CurrentUser;
            string json = await Session.SendConfigurableGasesRequest(user.userId, user.plantId,
                ConfigurationManager.Instance.LastSyncTime, ConfigurationManager.Instance.DeviceID, CommonBase.VersionNumber);
            // A blank answer becomes an empty list, so nothing is deleted or updated.
            var gases = JsonConvert.DeserializeObject<List<ConfigurableGases>>(string.IsNullOrWhiteSpace(json) ? "[]" : json);
            foreach (var gas in gases)
            {
                // Rows are deleted by serial number first so the following update writes the sent
                // version of each gas.
                dataAccessManager.DeleteConfigGasData(gas.SerialNo);
            }
            dataAccessManager.UpdateConfigGasData(gases);
            NGLog.Logger().Information($"Processed {gases.Count} configurable gases");
        }

        /// <summary>
        /// Replaces the UN descriptions the server sends, keyed by UN number and language.
        /// </summary>
        public async Task ProcessUnDescription()
        {
            UserDecriptor user = ConfigurationManager.Instance.CurrentUser;
            string json = await Session.SendUnDescriptionRequest(user.userId, user.plantId,
                ConfigurationManager.Instance.LastSyncTime, ConfigurationManager.Instance.DeviceID);
            var descriptions = JsonConvert.DeserializeObject<List<UnDescription>>(string.IsNullOrWhiteSpace(json) ? "[]" : json);
            foreach (var description in descriptions)
            {
                // A UN description is identified by the pair of Id and LanguageId, so only that
                // language's text is replaced.
                dataAccessManager.DeleteUnDescriptionData(description.Id, description.LanguageId);
            }
            dataAccessManager.UpdateUnDescriptionData(descriptions);
            NGLog.Logger().Information($"Processed {descriptions.Count} UN descriptions");
        }

        /// <summary>
        /// Stores the cylinder batches of the plant: all of them on a full sync, else the ones
        /// changed since the last sync.
        /// </summary>
        public async Task ProcessCylinderOnDownload(bool fullSync)
        {
            UserDecriptor user = ConfigurationManager.Instance.CurrentUser;
            // A full sync sends an empty time instead of LastSyncTime, so the backend gets no
            // lower bound for changes.
            string json = await Session.SendBatchNoRFCRequest(user.plantId, string.Empty,
                fullSync ? string.Empty : ConfigurationManager.Instance.LastSyncTime, ConfigurationManager.Instance.DeviceID);
            // No rows are deleted beforehand here; how existing batches are replaced is left to
            // UpdateBatchData.
            var batches = JsonConvert.DeserializeObject<List<Model.CylinderBatch.CylinderBatch>>(string.IsNullOrWhiteSpace(json) ? "[]" : json);
            await DataAccessManager.UpdateBatchData(batches);
            NGLog.Logger().Information($"Processed {batches.Count} cylinder batches");
        }

        /// <summary>
        /// The address of a delivery (isSingleDelivery) or of a whole shipment at the user's plant.
        /// </summary>
        public Uri MakeDeliveryDownloadUrl(string number, bool isSingleDelivery)
        {
            UserDecriptor user = ConfigurationManager.Instance.CurrentUser;
            Model.system system = ConfigurationManager.Instance.ConfiguredBackend;

            // Host, port and scheme come from the configured backend, and the path is that
            // backend's path plus the get-delivery page.
            UriBuilder builder = BackendUriBuilder(system);
            builder.Path = system.path + "/" + CommonBase.ServerResponsePathGetDelivery;
            // Every value taken from settings or input is escaped; the Type value is a fixed word.
            // For number "80012345" with isSingleDelivery true the query carries Type=Delivery and
            // DeliveryNumber=80012345, otherwise Type=Shipment and ShipmentNumber.
            builder.Query = makeQueryString(new List<KeyValuePair<string, string>>
            {
                new KeyValuePair<string, string>("did", Uri.EscapeDataString(ConfigurationManager.Instance.DeviceID)),
                new KeyValuePair<string, string>("userId", Uri.EscapeDataString(user.userId)),
                new KeyValuePair<string, string>("currentplant", Uri.EscapeDataString(user.plantId)),
                new KeyValuePair<string, string>("Type", isSingleDelivery ? "Delivery" : "Shipment"),
                new KeyValuePair<string, string>(isSingleDelivery ? "DeliveryNumber" : "ShipmentNumber", Uri.EscapeDataString(number))
            });
            return builder.Uri;
        }

        /// <summary>
        /// Stores the deliveries of the Shipment in the answer, with their customers and planned
        /// items, under the shipment. Deliveries stored already are left as they are and reported.
        /// Returns "duplicates$count": the numbers of the deliveries stored before (comma separated,
        /// empty when none) and the number of deliveries stored now.
        /// </summary>
        public async Task<string> SaveMultipleDeliveryData(string deliveryData, bool isManualEntry)
        {
            // The parsing and database writes are synchronous, so they run on the thread pool and
            // the caller awaits the result.
            return await Task.Run(() =>
            {
                // Takes the first Shipment element at any depth; an answer without one throws
                // InvalidOperationException from First.
                XElement shipment = XElement.Parse(deliveryData).Descendants("Shipment").First();
                bool isImpress = ConfigurationManager.Instance.ConfiguredBackendType.IsImpress;
                var dataAccessNIPP = new DataAccessNIPP();

                // Without a ShipmentNumber no shipment row is written and shipmentId stays 0,
                // which every delivery then gets as multiple_delivery_id.
                string shipmentNumber = (string)shipment.Element("ShipmentNumber") ?? string.Empty;
                int shipmentId = 0;
                if (!string.IsNullOrEmpty(shipmentNumber))
                {
                    var stored = DataAccessManager.Db.Table<MultipleDelivery>().Where(s => s.shipment_number == shipmentNumber).FirstOrDefault();
                    // A shipment stored before keeps its id; a new one takes the value
                    // GetPrimaryKeyValue gives for the table plus one.
                    shipmentId = stored != null ? stored.id : dataAccessManager.GetPrimaryKeyValue(nameof(MultipleDelivery)) + 1;
                    // InsertOrReplace rewrites the shipment row each time, so the plant, date and
                    // status "N" from this answer replace the stored ones.
                    DataAccessManager.Db.InsertOrReplace(new MultipleDelivery
                    {
                        id = shipmentId,
                        shipment_number = shipmentNumber,
                        plant_id = dataAccessManager.GetPlantId((string)shipment.Element("Plant")),
                        delivery_date = (string)shipment.Element("DeliveryDate"),
                        status = "N"
                    });
                }

                var duplicates = new List<string>();
                int stored_count = 0;
                // sequence counts every Delivery element, duplicates included, so a delivery keeps
                // its position in the shipment. With three deliveries where the second was stored
                // before, the stored ones get sequence 1 and 3.
                int sequence = 0;
                foreach (XElement deliveryElement in shipment.Elements("Delivery"))
                {
                    string deliveryNumber = (string)deliveryElement.Element("DeliveryNumber");
                    sequence++;
                    // A delivery already stored is skipped entirely: neither its customer nor its
                    // items are touched.
                    if (dataAccessNIPP.GetDeliveryDataforNIPP(deliveryNumber, string.Empty, isImpress) != null)
                    {
                        duplicates.Add(deliveryNumber);
                        continue;
                    }

                    string customerNumber = (string)deliveryElement.Element("CustomerNumber");
                    int customerId = dataAccessManager.GetCustomerIDByCustNum(customerNumber);
                    // An id of 0 means no customer with that number exists, so a new id is made
                    // from the table's key value plus one.
                    if (customerId == 0)
                    {
                        customerId = dataAccessManager.GetPrimaryKeyValue(nameof(Customer)) + 1;
                    }
                    // The customer's name and address are overwritten with the values carried by
                    // this delivery.
                    dataAccessManager.UpsertCustData(new Customer
                    {
                        id = customerId,
                        number = customerNumber,
                        name1 = (string)deliveryElement.Element("CustomerName"),
                        street1 = (string)deliveryElement.Element("Street"),
                        postal_code = (string)deliveryElement.Element("PostalCode"),
                        city = (string)deliveryElement.Element("City")
                    });

                    // The delivery id is fixed before the items, because each item row points to
                    // it; the delivery itself is stored only after its totals are known.
                    var delivery = new Model.Delivery
                    {
                        id = dataAccessManager.GetPrimaryKeyValue(nameof(Model.Delivery)) + 1,
                        delivery_number = deliveryNumber,
                        customer_id = customerId,
                        multiple_delivery_id = shipmentId,
                        sequence_number = sequence,
                        delivery_type = CommonBase.DeliveryTypeStr.CustomerDelivery,
                        delivery_type_id = (int)CommonBase.DeliveryType.CustomerDelivery,
                        delivery_status = "U",
                        delivery_date = (string)shipment.Element("DeliveryDate"),
                        purchase_order_number = (string)deliveryElement.Element("PurchaseOrderNumber"),
                        ship_to_party = customerNumber,
                        is_manually_entered = isManualEntry ? 1 : 0
                    };

                    double supply = 0, returned = 0;
                    int itemNumber = 0;
                    foreach (XElement item in deliveryElement.Elements("Item"))
                    {
                        string productCode = (string)item.Element("MaterialNumber");
                        // Quantity is parsed with the invariant culture, so "2.5" gives 2.5 on any
                        // device; a missing quantity counts as 0 and a non-numeric one throws
                        // FormatException.
                        float quantity = Convert.ToSingle((string)item.Element("Quantity") ?? "0", CultureInfo.InvariantCulture);
                        // Only the text "1" marks a return; any other value or no element counts
                        // as supply.
                        int isReturn = (string)item.Element("IsReturn") == "1" ? 1 : 0;
                        Product product = dataAccessNIPP.GetProduct(productCode, string.Empty, isImpress);
                        // Item numbers run 10, 20, 30 per delivery. The material id comes from the
                        // material table and falls back to the product id; type is "i" only for a
                        // found product with indo_follow_up 1, else "n".
                        dataAccessManager.UpsertDeliveryItemPlanned(new DeliveryItemPlanned
                        {
                            id = dataAccessManager.GetPrimaryKeyValue(nameof(DeliveryItemPlanned)) + 1,
                            delivery_id = delivery.id,
                            delivery_item_number = (itemNumber += 10),
                            material_id = dataAccessManager.GetMaterial(productCode)?.id ?? dataAccessNIPP.GetProductIDByNumber(productCode, isImpress),
                            material_number = productCode,
                            material_description = (string)item.Element("Description"),
                            material_uom = (string)item.Element("UOM"),
                            type = product != null && product.indo_follow_up == 1 ? "i" : "n",
                            quantity = quantity,
                            is_return = isReturn,
                            is_manually_entered = 0
                        });
                        // Quantities add up by direction: items of 5 and 1 supplied and 2 returned
                        // give supply 6 and returned 2.
                        if (isReturn == 1)
                        {
                            returned += quantity;
                        }
                        else
                        {
                            supply += quantity;
                        }
                    }
                    // Totals are set before the upsert so the delivery row is written once with
                    // them.
                    delivery.planned_quantity_supply = supply;
                    delivery.planned_quantity_return = returned;
                    dataAccessManager.UpsertDelivery(delivery);
                    stored_count++;
                }

                // For duplicates 80001 and 80003 and four new deliveries the result is
                // "80001,80003$4"; with no duplicates it is "$4".
                return string.Join(",", duplicates) + "$" + stored_count;
            });
        }

        /// <summary>
        /// A NIPP trip download is a shipment; its deliveries are stored as such. The paperless and
        /// new-delivery flags do not apply to NIPP backends.
        /// </summary>
        public async Task<bool> SaveTripData(string dataString, bool isPaperlessDelivery = false, bool isDownloadNewDel = false)
        {
            // The duplicate report is dropped; true comes back unless parsing or storing throws.
            await SaveMultipleDeliveryData(dataString, false);
            return true;
        }

        public async Task<bool> SaveSingleDeliveryData(string dataString, bool isSingleDelivery = true)
        {
            // Handled as a shipment answer the same way as SaveTripData: deliveries under the
            // Shipment element are stored and true comes back unless something throws.
            await SaveMultipleDeliveryData(dataString, false);
            return true;
        }

        /// <summary>
        /// Questionnaire answers are kept the same way for every backend.
        /// </summary>
        public async Task ProcessQuestioneries(string formResponse, string materialNumber, string comment, int isReturn)
        {
            // A new generation five process is made for each call; it keeps no state between calls
            // here.
            await new CoreBusinessProcessGenFive().ProcessQuestioneries(formResponse, materialNumber, comment, isReturn);
        }

        /// <summary>
        /// The barcode of the delivery's unknown cylinder.
        /// </summary>
        public string GetUnknownBarcode(int deliveryId)
        {
            return new DataAccessNIPP().GetUnknownBarcode(deliveryId);
        }

        /// <summary>
        /// Adds the delivery's materials to its ADR products, in the user's language.
        /// </summary>
        public void AddMaterialToProductBarcodeForADR(string deliveryNumber, List<string> knownMaterials)
        {
            // The user's language id is passed as text together with the Impress flag, which
            // selects the backend's product data.
            new DataAccessNIPP().AddMaterialToProductBarcodeForADR(deliveryNumber, knownMaterials,
                ConfigurationManager.Instance.CurrentUser.language.id.ToString(), ConfigurationManager.Instance.ConfiguredBackendType.IsImpress);
        }

        public void SaveAdrLanguage(string selectedLanguage, object layoutType)
        {
            dataAccessManager.SaveAdrLanguage(selectedLanguage, layoutType);
        }

        public List<PrinterLayout> GetAdrLanguage(string layoutType)
        {
            return dataAccessManager.GetAdrLanguage(layoutType);
        }

        private static Encoding Windows1252()
        {
            // Registering the code pages provider makes code page 1252 available to
            // Encoding.GetEncoding on .NET Core, which ships only a few encodings built in.
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
            return Encoding.GetEncoding(1252);
        }
    }
}
