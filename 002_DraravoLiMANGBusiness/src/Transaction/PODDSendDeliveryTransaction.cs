/*
 * Builds the proof-of-delivery transaction, type code "2124", for one delivery. It turns each
 * actual delivery item into an XML fragment and stores the whole message as the transaction
 * payload. `CreateInternal` first replaces each actual item's `material_number` with a looked-up
 * code. It then sorts the actual items into ship or return lists and into serialised,
 * non-serialised, "l", "s" and questionnaire groups, using the per-item `Construct*` helpers.
 * Finally it fills the `SingleDeliver` header, attaches ships, returns and quantity discrepancies,
 * and serialises the result into `XMLPayload`. Instances come only from `Create`, which builds a
 * new payload, or `Load`, which deserialises a stored one.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using Draravo.LiMA_NG.Business.DataObjects;
using Draravo.LiMA_NG.Common;
using Draravo.LiMA_NG.DataAccess;
using Draravo.LiMA_NG.Model;
using Draravo.LiMA_NG.HardwareAbstraction;

namespace Draravo.LiMA_NG.Business.Transaction
{
    using Delivery = Draravo.LiMA_NG.Model.Delivery;
    /// <summary>
    /// Both factory methods call the private constructor with the storage path, so every instance
    /// is tied to that path before any payload is built or read.
    /// </summary>
    public class PODDSendDeliveryTransaction : TransactionBase
    {
        /// <summary>
        /// Instantiates a new Send Delivery transaction.
        /// </summary>
        /// <param name="path">Path where the transaction XML will be stored.</param>
        private PODDSendDeliveryTransaction(string path)
            : base(path)
        {
        }

        /// <summary>
        /// The transaction type code.
        /// </summary>
        protected override string Type
        {
            get
            {
                // This code is returned by `Type`, copied into `r.Typeid` in the message header,
                // and also passed as a literal to `SetTransactionSequenceNumber` in
                // `CreateInternal`, so both places must stay equal.
                return "2124";
            }
        }

        #region Protected Methods

     
        /// <summary>
        /// Maps one actual non-serialised item, or one batch or volume slice made by
        /// `PrepareDataForBatch`, to a `NonSerials` entry. Quantity and variable volume are
        /// formatted with three decimals in invariant culture, and date and time come from the
        /// item's `time_stamp`. The delivery item number prefers the actual item's own value over
        /// the matched planned item. Returns also get a complaint reason resolved from
        /// `reason_code_id`.
        /// </summary>
        protected virtual async Task<SingleDeliverShipsNonSerialsItem> ConstructNICCItem(DeliveryItemActual ddItem, DeliveryItemPlanned plannedItemDelivery)
        {
            string date = string.Empty;
            string time = string.Empty;
            SingleDeliverShipsNonSerialsItem deliverShipsNonSerialsItem = new SingleDeliverShipsNonSerialsItem();
            DataObjects.Product product;
            product = await DataObjects.Product.GetProductById(ddItem.material_id);
            deliverShipsNonSerialsItem.UTC = CommonBase.LocalUTCOffset;

            if (!string.IsNullOrEmpty(ddItem.quantity_actual))
            {
                // `Qty` stays unset when `quantity_actual` is null or empty; otherwise "2.5" is
                // parsed invariantly and written as "2.500".
                float qty = Convert.ToSingle(ddItem.quantity_actual, CultureInfo.InvariantCulture);
                deliverShipsNonSerialsItem.Qty = qty.ToString("F3", CultureInfo.InvariantCulture);
            }

            #region Nonserial Trip Return

            // Any `is_return` other than 0 marks the entry as empty ("Y"), but only exactly 1
            // triggers the complaint reason lookup below.
            if (ddItem.is_return == 0)
            {
                deliverShipsNonSerialsItem.Empty = "N";
            }
            else
            {
                deliverShipsNonSerialsItem.Empty = "Y";
            }
            #endregion

            // `material_number` is rewritten by `CreateInternal` and set to "" when `material_id`
            // is 0. In that case the gas code is null and `product.Code` is never read.
            deliverShipsNonSerialsItem.GasCode = string.IsNullOrEmpty(ddItem.material_number) == true ? null : product.Code;
            date = Convert.ToDateTime(ddItem.time_stamp).ToString(CommonBase.Date);
            deliverShipsNonSerialsItem.Dateofevent = date;
            // "HHmmssff" keeps hours, minutes, seconds and hundredths, so 14:05:09.123 becomes
            // "14050912".
            time = Convert.ToDateTime(ddItem.time_stamp).ToString("HHmmssff");
            deliverShipsNonSerialsItem.Timeofevent = time;

            // The flag is inverted from the scan state: a scanned item (`is_scanned` 1) gives "N",
            // and any other value gives "Y".
            deliverShipsNonSerialsItem.Manualentered = ddItem.is_scanned == 1 ? "N" : "Y";
            deliverShipsNonSerialsItem.Owner = null;
            if (string.IsNullOrEmpty(ddItem.batch_number))
            {
                deliverShipsNonSerialsItem.BatchNumber = null;
            }
            else
            {
                deliverShipsNonSerialsItem.BatchNumber = ddItem.batch_number;
            }
            // A null `variable_volume` leaves the field null; a value such as 1.25 is written as
            // "1.250".
            if (ddItem.variable_volume == null)
            {
                deliverShipsNonSerialsItem.VariableVolume = null;
            }
            else
            {
                deliverShipsNonSerialsItem.VariableVolume = Convert.ToSingle(ddItem.variable_volume, CultureInfo.InvariantCulture).ToString("F3", CultureInfo.InvariantCulture);
            }
            // Precedence is the actual item's own item number, then the matched planned item's
            // number, then null when neither exists.
            if (string.IsNullOrEmpty(ddItem.delivery_item_number))
            {
                if (plannedItemDelivery != null)
                {
                    deliverShipsNonSerialsItem.DeliveryItemNumber = plannedItemDelivery.delivery_item_number.ToString();
                }
                else
                {
                    deliverShipsNonSerialsItem.DeliveryItemNumber = null;
                }
            }
            else
            {
                deliverShipsNonSerialsItem.DeliveryItemNumber = ddItem.delivery_item_number.ToString();
            }
            #region Complaint, Return Reason Codes
            // Only returns carry a complaint reason. For slices from `PrepareDataForBatch`,
            // `is_return` is copied from the source item, so this check behaves the same for them.
            if (ddItem.is_return == 1)
            {
                DataAccessManager manger = new DataAccessManager();
                string reasoncode = manger.GetReasonCodeById(ddItem.reason_code_id);
                deliverShipsNonSerialsItem.ComplaintReason = System.Convert.ToString(reasoncode);
            }
            #endregion
            return deliverShipsNonSerialsItem;
        }

        /// <summary>
        /// Builds the entry for a serialised ("i") item. Unlike the non-serialised builder, batch
        /// number and variable volume are not read from the item. They are looked up through
        /// `BatchManagementDA` by material number and barcode, and the gas code is sent only when a
        /// configuration switch allows it.
        /// </summary>
        private async Task<SingleDeliverShipsItem> ConstructICCItem(DeliveryItemActual item, DeliveryItemPlanned plannedItemDelivery)
        {
            string date = string.Empty;
            string time = string.Empty;
            string batchDetail = string.Empty;
            string variableVolume = string.Empty;
            BatchManagementDA dataManagerBatch = new BatchManagementDA();
            SingleDeliverShipsItem deliverShipsItem = new SingleDeliverShipsItem();
            DataObjects.Product product;
            product = await DataObjects.Product.GetProductById(item.material_id);
            // The barcode is the serial number only for type "i"; for any other type `Serial`
            // stays unset.
            if (item.material_type == "i")
                deliverShipsItem.Serial = item.barcode;
            deliverShipsItem.UTC = CommonBase.LocalUTCOffset;
            time = Convert.ToDateTime(item.time_stamp).ToString("HHmmssff");
            deliverShipsItem.Timeofevent = time;

            #region Nonserial Trip Return

            if (item.is_return == 0)
            {
                deliverShipsItem.Empty = "N";
            }
            else
            {
                deliverShipsItem.Empty = "Y";
            }
            // The key is read as "Common\TransactionSendGasCode" and defaults to false, so the gas
            // code is omitted unless it is configured. An empty product code is sent as null.
            if (ConfigurationManager.Instance.GetKeyAsBoolOrDefault(string.Format("{0}\\{1}", "Common", "TransactionSendGasCode"), false))
            {
                deliverShipsItem.GasCode = string.IsNullOrEmpty(product.Code) ? null : product.Code;
            }
            #endregion

            date = Convert.ToDateTime(item.time_stamp).ToString(CommonBase.Date);
            deliverShipsItem.Dateofevent = date;

            deliverShipsItem.Manualentered = item.is_scanned == 1 ? "N" : "Y";
            deliverShipsItem.Owner = null;
            // The batch and variable volume belong to the specific cylinder, identified by
            // barcode, rather than to the delivery line. An empty lookup result becomes null in
            // the XML.
            batchDetail = dataManagerBatch.GetBatchDetailForMaterialWithBarcode(item.material_number, item.barcode);
            if (string.IsNullOrEmpty(batchDetail))
            {
                deliverShipsItem.BatchNumber = null;
            }
            else
            {
                deliverShipsItem.BatchNumber = batchDetail;
            }
            variableVolume = dataManagerBatch.GetVariableVolumeDetailForMaterialWithBarcode(item.material_number, item.barcode);
            if (string.IsNullOrEmpty(variableVolume))
            {
                deliverShipsItem.VariableVolume = null;
            }
            else
            {
                // The stored volume string is parsed invariantly and reformatted with three
                // decimals, so "2" becomes "2.000".
                deliverShipsItem.VariableVolume = Convert.ToSingle(variableVolume, CultureInfo.InvariantCulture).ToString("F3", CultureInfo.InvariantCulture);
            }
            // Same precedence as the non-serialised builder: the actual item number, then the
            // planned item number, then null.
            if (string.IsNullOrEmpty(item.delivery_item_number))
            {
                if (plannedItemDelivery != null)
                {
                    deliverShipsItem.DeliveryItemNumber = plannedItemDelivery.delivery_item_number.ToString();
                }
                else
                {
                    deliverShipsItem.DeliveryItemNumber = null;
                }
            }
            else
            {
                deliverShipsItem.DeliveryItemNumber = item.delivery_item_number.ToString();
            }
            #region Complaint, Return Reason Codes
            if (item.is_return == 1)
            {
                DataAccessManager manger = new DataAccessManager();
                string reasoncode = manger.GetReasonCodeById(item.reason_code_id);
                deliverShipsItem.ComplaintReason = System.Convert.ToString(reasoncode);
            }
            #endregion
            return deliverShipsItem;
        }

        /// <summary>
        /// Builds an entry for an "l" item. The material code comes from the product record, and
        /// the scanned flag uses the opposite polarity to `Manualentered` ("Y" when `is_scanned` is
        /// 1).
        /// </summary>
        private async Task<LDBItem> ConstructLDBItem(DeliveryItemActual item, DeliveryItemPlanned plannedItemDelivery)
        {
            LDBItem LDBItem = new LDBItem();
            DataObjects.Product product;
            product = await DataObjects.Product.GetProductById(item.material_id);
            // Unlike the ship entries, the item number comes only from the planned item, and an
            // empty string, not null, is used when none matched.
            LDBItem.DeliveryItemNumber = plannedItemDelivery == null ? "" : plannedItemDelivery.delivery_item_number.ToString();
            LDBItem.MaterialCode = string.IsNullOrEmpty(product.Code) == true ? null : product.Code;
            LDBItem.UTCOffset = CommonBase.LocalUTCOffset;
            LDBItem.SerialNumber = item.barcode;
            LDBItem.IsBarcodeScanned = item.is_scanned == 1 ? "Y" : "N";
            LDBItem.TransactionDate = Convert.ToDateTime(item.time_stamp).ToString(CommonBase.Date);
            LDBItem.TransactionTime = Convert.ToDateTime(item.time_stamp).ToString("HHmmssff");
            return LDBItem;
        }

        /// <summary>
        /// Builds an entry for an "s" item that is not a questionnaire, carrying the item's
        /// `meterReading`. Its date and time come from `time_stamp`, and the delivery item number
        /// is taken only from the planned item ("" if none matched).
        /// </summary>
        private async Task<ConcentratorItem> ConstructConcentratorItem(DeliveryItemActual item, DeliveryItemPlanned plannedItemDelivery)
        {
            ConcentratorItem concentratorItem = new ConcentratorItem();
            DataObjects.Product product;
            product = await DataObjects.Product.GetProductById(item.material_id);
            concentratorItem.MaterialCode = string.IsNullOrEmpty(product.Code) == true ? null : product.Code;
            concentratorItem.SerialNumber = item.barcode;
            concentratorItem.MeterReading = item.meterReading;
            concentratorItem.DateOfEvent = Convert.ToDateTime(item.time_stamp).ToString(CommonBase.Date);
            concentratorItem.TimeOfEvent = Convert.ToDateTime(item.time_stamp).ToString("HHmmssff");
            concentratorItem.DeliveryItemNumber = plannedItemDelivery != null ? plannedItemDelivery.delivery_item_number.ToString() : "";
            return concentratorItem;
        }

        /// <summary>
        /// Collects every stored form response for one questionnaire item into one entry, one
        /// `QuestionnaireResponse` per question/answer pair. The list must hold at least one
        /// element, because the comment and type code are read from index 0.
        /// </summary>
        private QuestionnaireItem ConstructQuestionnarieItem(List<ConfigurableFormResponse> configResponse, DeliveryItemActual actualitem)
        {
            QuestionnaireItem questionnaireItem = new QuestionnaireItem();
            List<QuestionnaireResponse> questResponse = new List<QuestionnaireResponse>();
            // Comment and type code of the whole questionnaire are taken from the first response
            // only; later responses contribute just their own question, answer and type.
            questionnaireItem.Comment = configResponse[0].comment;
            questionnaireItem.TypeCode = configResponse[0].typeID.ToString();
            foreach (ConfigurableFormResponse item in configResponse)
            {
                QuestionnaireResponse questionnaireResponse = new QuestionnaireResponse();
                questionnaireResponse.QuestionCode = item.question;
                questionnaireResponse.AnswerCode = item.answer;
                questionnaireResponse.TypeCode = item.typeID.ToString();

                questResponse.Add(questionnaireResponse);
            }
            questionnaireItem.responses = questResponse;
            // Date and time come from the actual delivery item, not from the form responses.
            questionnaireItem.TransactionDate = Convert.ToDateTime(actualitem.time_stamp).ToString(CommonBase.Date);
            questionnaireItem.TransactionTime = Convert.ToDateTime(actualitem.time_stamp).ToString("HHmmssff");

            return questionnaireItem;
        }

        /// <summary>
        /// This function shall be used to create a copy of the ActualItem object with the Quantity set to the batch quantity,
        /// and the batch detail assigned to the field batch_number. It just packs all the data up into an object that doesn't make the main PODD function too messy
        /// </summary>
        /// <param name="batchDetails">This is a string comprised of the batch info and batch qty for one particular batch</param>
        /// <param name="deliveryItem">The deliveryItem for the Particular Material with regards to which the function is called</param>
        /// <param name="isBatchData">True if the first field is a batch number, false if it is a variable volume.</param>
        /// <returns></returns>
        private DeliveryItemActual PrepareDataForBatch(string batchDetails, DeliveryItemActual deliveryItem, bool isBatchData = true)
        {
            // Returns a new object with the source item's fields copied, except for the fields
            // taken from the comma-separated slice. The source item is not modified, so the caller
            // can make one copy per slice from the same item.
            DeliveryItemActual ret = new DeliveryItemActual();
            try
            {
                // Field 0 is the batch number or the variable volume, depending on `isBatchData`,
                // and field 1 is the quantity. For example, "B12,4" gives `batch_number` "B12" and
                // quantity "4". A slice with fewer than two fields makes the list indexer throw.
                List<string> batchDetailsList = batchDetails.Split(',').ToList<string>();
                ret.delivery_id = deliveryItem.delivery_id;
                ret.barcode = deliveryItem.barcode;
                if (isBatchData)
                {
                    ret.batch_number = Convert.ToString(batchDetailsList[0]);
                }
                else
                {
                    ret.batch_number = null;
                }
                // The slice quantity is stored twice. `quantity_actual` is what
                // `ConstructNICCItem` formats and what the caller adds to the ship total, so the
                // original item's full quantity is replaced by the slice's share.
                ret.batchQty = batchDetailsList[1].ToString();
                ret.complaintReasonCode = deliveryItem.complaintReasonCode;
                ret.delivery_item_number = deliveryItem.delivery_item_number;
                ret.difot_reason_code_id = deliveryItem.difot_reason_code_id;
                ret.id = deliveryItem.id;
                ret.is_confirmed = deliveryItem.is_confirmed;
                ret.is_return = deliveryItem.is_return;
                ret.is_empty = deliveryItem.is_empty;
                ret.is_scanned = deliveryItem.is_scanned;
                ret.material_description = deliveryItem.material_description;
                ret.material_id = deliveryItem.material_id;
                ret.material_number = deliveryItem.material_number;
                ret.material_type = deliveryItem.material_type;
                ret.material_uom = deliveryItem.material_uom;
                ret.planned_delivery_item_id = deliveryItem.planned_delivery_item_id;
                ret.quantity_actual = batchDetailsList[1].ToString();
                ret.quantity_planned = deliveryItem.quantity_planned;
                ret.reason_code_id = deliveryItem.reason_code_id;
                ret.time_stamp = deliveryItem.time_stamp;
                // For a volume slice the batch number is cleared and field 0 is parsed invariantly
                // as the variable volume; for a batch slice the item's own volume is kept.
                if (isBatchData)
                {
                    ret.variable_volume = deliveryItem.variable_volume;
                }
                else
                {
                    ret.variable_volume = Convert.ToSingle(batchDetailsList[0].ToString(), CultureInfo.InvariantCulture);
                }
                ret.volume = deliveryItem.volume;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return ret;
        }

        #endregion

        #region Private Methods
        /// <summary>
        /// Constructs the non-serialized item that marks the delivery as cancelled in the PODD transaction.
        /// </summary>
        private SingleDeliverShipsNonSerialsItem TripDeliveryCancelConstructNICCItem()
        {
            string date = string.Empty;
            string time = string.Empty;
            SingleDeliverShipsNonSerialsItem deliverShipsNonSerialsItem = new SingleDeliverShipsNonSerialsItem
            {
                Qty = Convert.ToSingle(0, CultureInfo.InvariantCulture).ToString("F3", CultureInfo.InvariantCulture)
            };
            // There is no source item here, so the event time is the device clock when the
            // transaction is built, formatted like the other entries.
            date = DateTime.Now.ToString(CommonBase.Date);
            deliverShipsNonSerialsItem.Dateofevent = date;
            time = DateTime.Now.ToString("HHmmssff");
            deliverShipsNonSerialsItem.Timeofevent = time;
            deliverShipsNonSerialsItem.UTC = CommonBase.LocalUTCOffset;
            // The gas code carries a fixed marker text instead of a product code, and the quantity
            // is "0.000", so this entry stands for the cancellation rather than for a material.
            deliverShipsNonSerialsItem.GasCode = "DELIVERY CANCELLED";
            return deliverShipsNonSerialsItem;
        }
        #endregion

        /// <summary>
        /// Constructs a quantity discrepencies item.
        /// </summary>
        /// <param name="delivery">Planned Delivery detail data.</param>
        /// <param name="difotReasonCode">The DIFOT reason to be provided for the quantity difference encountered.</param>
        /// <returns>The constructed quantity discrepency object.</returns>
        private SingleDeliverQuantityDiscrepencies ConstructQuantityDiscrepenciesItem(DeliveryItemPlanned delivery, string difotReasonCode)
        {
            // A negative remaining quantity is clamped to zero, so a planned 5 with 8 delivered
            // (-3) is reported as "0.000", while 3 remaining is reported as "3.000".
            SingleDeliverQuantityDiscrepencies disc = new SingleDeliverQuantityDiscrepencies()
            {
                DeliveryItemNumber = delivery.delivery_item_number,
                QuantityNotDelivered = Convert.ToSingle(delivery.quantity < 0 ? 0 : delivery.quantity, CultureInfo.InvariantCulture).ToString("F3", CultureInfo.InvariantCulture),
                DIFOTCode = difotReasonCode,
                SalesUOM = delivery.material_uom
            };


            return disc;
        }

        /// <summary>
        /// Only a `Model.Delivery` is accepted. The payload is fully built by awaiting
        /// `CreateInternal` before the transaction is returned.
        /// </summary>
        public static async Task<PODDSendDeliveryTransaction> Create(string path, Object data)
        {
            if (data is Model.Delivery)
            {
                var t = new PODDSendDeliveryTransaction(path);
                await t.CreateInternal(data as Model.Delivery);
                return t;
            }
            else
            {
                // A null `data` also reaches this branch, and `data.GetType()` then throws a
                // `NullReferenceException` before the message is built.
                throw new InvalidOperationException("Invalid data type for Delivery Transaction generation! Expected Model.Delivery, given " + data.GetType());
            }
        }

        /// <summary>
        /// Rebuilds a transaction from a stored file through `Deserialize`; `CreateInternal` is not
        /// run, so no lookups or sequence numbers are involved.
        /// </summary>
        public static PODDSendDeliveryTransaction Load(string path, string fileName)
        {
            var t = new PODDSendDeliveryTransaction(path);
            t.Deserialize(path, fileName);
            return t;
        }

        /// <summary>
        /// Creates a delivery transaction for the specified delivery.
        /// </summary>
        /// <param name="d">The deliver objects for which the transaction has to be generated.</param>
        private async Task CreateInternal(Delivery d)
        {
            // The sequence number must be assigned before `TSN` is read on the next line, since
            // `SequenceNumber` combines the device ID with that value.
            ID = d.id.ToString();
            await SetTransactionSequenceNumber("2124", ID);
            SequenceNumber = ConfigurationManager.Instance.DeviceID + this.TSN;
            UserDecriptor user = ConfigurationManager.Instance.CurrentUser;
            DataAccessManager _daManager = new DataAccessManager();
            //Get the material Code for the each record and update to OBJ
            #region Fetch Material Code

            foreach (DeliveryItemActual item in d.DeliveryItemActual)
            {
                // This pass must run before the main loop, because `material_number` drives the
                // batch and volume lookups, the gas code null check, the questionnaire lookup and
                // the discrepancy matching below. An item with `material_id` 0 gets "" instead of
                // a lookup.
                if (item.material_id != 0)
                {
                    var product = string.Empty;
                    // The NIPP backend uses the product code as the material number; other
                    // backends use the material record's `material_number`.
                    if (ConfigurationManager.Instance.ConfiguredBackendType.IsNIPP)
                    {
                        product = (await Draravo.LiMA_NG.Business.DataObjects.Product.GetProductById(item.material_id)).Code;
                    }
                    else 
                    {
                        product = (await Draravo.LiMA_NG.DataAccess.DataAccessManager.GetMaterialByIDAsync(item.material_id)).material_number;
                    }
                    item.material_number = product;
                }
                else
                {
                    item.material_number = "";
                }
            }

            #endregion


            // Running totals of `quantity_actual` decide whether the ships and returns sections
            // get their quantity and item lists; a section whose total stays 0 is still attached,
            // but without them.
            float totalQsForShips = 0;
            float totalQtyForReturns = 0;

            // Ships and returns each keep separate serialised and non-serialised lists. The "l"
            // and "s" containers split into a plant side (ships) and a customer side (returns),
            // and their inner lists stay null until the first matching item.
            var r = new SingleDeliver();
            var delShips = new SingleDeliverShips();
            List<SingleDeliverShipsItem> serialsDelShips = new List<SingleDeliverShipsItem>();
            List<SingleDeliverShipsNonSerialsItem> nonSerialsDelShips = new List<SingleDeliverShipsNonSerialsItem>();
            var delReturns = new SingleDeliverReturns();
            List<SingleDeliverShipsItem> serialsDelReturns = new List<SingleDeliverShipsItem>();
            List<SingleDeliverShipsNonSerialsItem> nonSerialsDelReturns = new List<SingleDeliverShipsNonSerialsItem>();
            DeliverLDB ldbPlantItem = new DeliverLDB();
            DeliverLDB ldbCustomerItem = new DeliverLDB();
            DeliverConcentrator concentratorPlantItem = new DeliverConcentrator();
            DeliverConcentrator concentratorCustomerItem = new DeliverConcentrator();
            DeliverQuestionnaire questionnaireItem = new DeliverQuestionnaire();
            List<SingleDeliverQuantityDiscrepencies> quantityDiscrepanciesList = new List<SingleDeliverQuantityDiscrepencies>();

            // Every actual item is handled in this order: a type "i" item becomes a serial entry
            // and stops there. Any other item first goes through the non-serialised path, then may
            // also be added to the "l", "s" or questionnaire group.
            foreach (DeliveryItemActual singleDeliveryItem in d.DeliveryItemActual)
            {
                DeliveryItemPlanned plannedItemDelivery = null;
                if (d.DeliveryItemPlanned != null)
                {
                    // The planned line is matched by delivery ID and by
                    // `planned_delivery_item_id`; with no match, or with no planned list, it stays
                    // null, and the builders fall back as described in them.
                    plannedItemDelivery = d.DeliveryItemPlanned.Where(
                        (td) =>
                        {
                            return (td.delivery_id == singleDeliveryItem.delivery_id &&
                                    singleDeliveryItem.planned_delivery_item_id == td.id);
                        }).FirstOrDefault<DeliveryItemPlanned>();
                }
                #region Serialized Items

                if (singleDeliveryItem.material_type == "i")
                {
                    var ship = await ConstructICCItem(singleDeliveryItem, plannedItemDelivery);
                    if (singleDeliveryItem.is_return == 1)
                    {
                        serialsDelReturns.Add(ship);
                        // `Convert.ToSingle` of a null string yields 0, while an empty or
                        // non-numeric string throws a `FormatException` here.
                        totalQtyForReturns = totalQtyForReturns + Convert.ToSingle(singleDeliveryItem.quantity_actual, CultureInfo.InvariantCulture);
                        continue;
                    }
                    serialsDelShips.Add(ship);
                    totalQsForShips = totalQsForShips + Convert.ToSingle(singleDeliveryItem.quantity_actual, CultureInfo.InvariantCulture);

                    continue;
                }
               
                #endregion

                #region Non Serialized Items

                // Non-serialised ships can be split by variable volume or by batch; returns, and
                // ships with neither split, take the single-entry path with gas-code merging.
                DeliveryItemActual detailAfterPrep = null;
                string batchNumbers = string.Empty;
                string variableNumbers = string.Empty;
                // The split data is fetched only for ship items, so a return always lands in the
                // final else branch.
                if (singleDeliveryItem.is_return == 0)
                {
                    BatchManagementDA dataManagerBatch = new BatchManagementDA();
                    batchNumbers = dataManagerBatch.GetBatchNumberForNICC(singleDeliveryItem.material_id, singleDeliveryItem.delivery_id);
                    variableNumbers = dataManagerBatch.GetVariableVolumeForNICC(singleDeliveryItem.material_id, singleDeliveryItem.delivery_id);
                }

                // When both lookups return data, the variable-volume split wins and batch data is
                // ignored for this item.
                if (singleDeliveryItem.is_return == 0 && !string.IsNullOrEmpty(variableNumbers))
                {
                    List<string> volumeDetailsList = variableNumbers.Split(';').ToList<string>();
                    if (volumeDetailsList.Count > 0)
                    {
                        // The loop stops one short of `Count`, so the last segment after the final
                        // ';' is not processed. For example, "1.5,2;2.0,3;" splits into "1.5,2",
                        // "2.0,3" and "", and only the first two become entries, adding 2 + 3 = 5
                        // to the ship total.
                        for (int i = 0; i < volumeDetailsList.Count - 1; i++)
                        {
                            detailAfterPrep = new DeliveryItemActual();
                            // Each slice becomes its own `NonSerials` entry; unlike the
                            // single-entry path below, slices with the same gas code are not
                            // merged.
                            detailAfterPrep = this.PrepareDataForBatch(Convert.ToString(volumeDetailsList[i]), singleDeliveryItem, false);
                            SingleDeliverShipsNonSerialsItem nonSerialItem = await ConstructNICCItem(detailAfterPrep, plannedItemDelivery);
                            if (nonSerialItem != null)
                            {
                                nonSerialsDelShips.Add(nonSerialItem);
                                totalQsForShips = totalQsForShips + Convert.ToSingle(detailAfterPrep.quantity_actual, CultureInfo.InvariantCulture);
                            }
                        }
                    }
                }
                else if (singleDeliveryItem.is_return == 0 && !string.IsNullOrEmpty(batchNumbers))
                {
                    // Same slicing as the volume path, but field 0 is kept as the batch number;
                    // the last segment is again left out.
                    List<string> batchDetailsList = batchNumbers.Split(';').ToList<string>();
                    if (batchDetailsList.Count > 0)
                    {
                        for (int i = 0; i < batchDetailsList.Count - 1; i++)
                        {
                            detailAfterPrep = new DeliveryItemActual();
                            detailAfterPrep = this.PrepareDataForBatch(Convert.ToString(batchDetailsList[i]), singleDeliveryItem);
                            SingleDeliverShipsNonSerialsItem nonSerialItem = await ConstructNICCItem(detailAfterPrep, plannedItemDelivery);
                            if (nonSerialItem != null)
                            {
                                nonSerialsDelShips.Add(nonSerialItem);
                                totalQsForShips = totalQsForShips + Convert.ToSingle(detailAfterPrep.quantity_actual, CultureInfo.InvariantCulture);
                            }
                        }
                    }
                }
                else
                {
                    // Entries are merged by gas code within returns and within ships. Items with a
                    // null gas code match each other too, so they are merged into one entry.
                    SingleDeliverShipsNonSerialsItem deliverShipsNonSerialsItem = await ConstructNICCItem(singleDeliveryItem, plannedItemDelivery);
                    if (singleDeliveryItem.is_return == 1)
                    {
                        //check if nonSerialsDelReturns contains an item with the same gascode then only update the qty else add a new record
                        if (nonSerialsDelReturns.FirstOrDefault(x => { return x.GasCode == deliverShipsNonSerialsItem.GasCode; }) != null)
                        {
                            // The merged quantity is written with the default float format, not
                            // "F3": an existing "2.000" plus "1.500" becomes "3.5".
                            float presentQty = Convert.ToSingle(nonSerialsDelReturns.FirstOrDefault(x => { return x.GasCode == deliverShipsNonSerialsItem.GasCode; }).Qty, CultureInfo.InvariantCulture);
                            nonSerialsDelReturns.FirstOrDefault(x => { return x.GasCode == deliverShipsNonSerialsItem.GasCode; }).Qty = (presentQty + Convert.ToSingle(deliverShipsNonSerialsItem.Qty, CultureInfo.InvariantCulture)).ToString(CultureInfo.InvariantCulture);
                        }
                        else
                        {
                            //add as new item
                            nonSerialsDelReturns.Add(deliverShipsNonSerialsItem);
                        }
                        // The return total uses the item's raw `quantity_actual` even when its
                        // entry was merged into an earlier one.
                        totalQtyForReturns = totalQtyForReturns + Convert.ToSingle(singleDeliveryItem.quantity_actual, CultureInfo.InvariantCulture);
                    }
                    else
                    {
                        //check if nonSerialsDelShips contains an item with the same gascode then only update the qty else add a new record
                        if (nonSerialsDelShips.FirstOrDefault(x => { return x.GasCode == deliverShipsNonSerialsItem.GasCode; }) != null)
                        {
                            float presentQty = Convert.ToSingle(nonSerialsDelShips.FirstOrDefault(x => { return x.GasCode == deliverShipsNonSerialsItem.GasCode; }).Qty, CultureInfo.InvariantCulture);
                            nonSerialsDelShips.FirstOrDefault(x => { return x.GasCode == deliverShipsNonSerialsItem.GasCode; }).Qty = (presentQty + Convert.ToSingle(deliverShipsNonSerialsItem.Qty, CultureInfo.InvariantCulture)).ToString(CultureInfo.InvariantCulture);
                        }
                        else
                        {
                            //add as new item
                            nonSerialsDelShips.Add(deliverShipsNonSerialsItem);
                        }

                        // The ship total is likewise added per item, whether or not its entry was
                        // merged.
                        totalQsForShips = totalQsForShips + Convert.ToSingle(singleDeliveryItem.quantity_actual, CultureInfo.InvariantCulture);
                    }
                }

                #endregion
                // An "l" item has already been added to a non-serialised list above, so it appears
                // both there and in the LDB group, plant side for ships and customer side for
                // returns.
                if (singleDeliveryItem.material_type == "l")
                {
                    var ldbItem = await ConstructLDBItem(singleDeliveryItem, plannedItemDelivery);
                    if (singleDeliveryItem.is_return == 1)
                    {
                        // The customer number and list are created on the first matching item
                        // only; later items just append.
                        if (ldbCustomerItem.LDB_Item == null)
                        {
                            ldbCustomerItem.CustomerNumber = d.customerInfo.number;
                            ldbCustomerItem.LDB_Item = new List<LDBItem>();
                        }
                        ldbCustomerItem.LDB_Item.Add(ldbItem);
                        continue;
                    }
                    if (ldbPlantItem.LDB_Item == null)
                    {
                        ldbPlantItem.CustomerNumber = d.customerInfo.number;
                        ldbPlantItem.LDB_Item = new List<LDBItem>();
                    }
                    ldbPlantItem.LDB_Item.Add(ldbItem);
                    continue;
                }
                // Questionnaire items of type "s" skip the concentrator entry and fall through to
                // the questionnaire block.
                if (singleDeliveryItem.material_type == "s" && singleDeliveryItem.isquestionnaire == false)
                {
                    var concentratorItem = await ConstructConcentratorItem(singleDeliveryItem, plannedItemDelivery);

                    if (singleDeliveryItem.is_return == 1)
                    {
                        if (concentratorCustomerItem.Concentrator == null)
                        {
                            concentratorCustomerItem.CustomerNumber = d.customerInfo.number;
                            concentratorCustomerItem.Concentrator = new List<ConcentratorItem>();
                        }
                        concentratorCustomerItem.Concentrator.Add(concentratorItem);
                        continue;
                    }
                    if (concentratorPlantItem.Concentrator == null)
                    {
                        concentratorPlantItem.CustomerNumber = d.customerInfo.number;
                        concentratorPlantItem.Concentrator = new List<ConcentratorItem>();
                    }
                    concentratorPlantItem.Concentrator.Add(concentratorItem);
                    continue;
                }
                // Questionnaires are collected for ships and returns alike, but only the ships
                // section attaches them below.
                if (singleDeliveryItem.isquestionnaire == true)
                {

                    if (questionnaireItem.Questionnaire == null)
                    {
                        questionnaireItem.CustomerNumber = d.customerInfo.number;
                        questionnaireItem.Questionnaire = new List<QuestionnaireItem>();
                    }
                    // The responses are looked up by the rewritten `material_number` and the
                    // delivery ID; an empty result would make `ConstructQuestionnarieItem` fail on
                    // index 0.
                    List<ConfigurableFormResponse> configResponse = _daManager.GetConfigFormResponseByMaterialNumber(singleDeliveryItem.material_number, singleDeliveryItem.delivery_id);
                    QuestionnaireItem questionnaireConstruction = ConstructQuestionnarieItem(configResponse, singleDeliveryItem);
                    questionnaireItem.Questionnaire.Add(questionnaireConstruction);
                }
            }

            // The header takes plant and user from the current user and the sequence from
            // `CreateInternal`, and fixes the automatic-load and scanned-delivery-number flags to
            // "N".
            r.Version = CommonBase.VersionNumber;
            r.Plant = user.plantId;
            r.AutoLU = "N";
            r.Typeid = Type;
            r.DelNbrScanned = "N";
            r.UserId = user.userId;
            r.DeliveryNbr = d.delivery_number;
            r.Sequence = SequenceNumber;
            // A missing purchase order number is sent as an empty string rather than omitted.
            if (d.purchase_order_number != null)
            {
                r.CustomerPONumber = d.purchase_order_number;
            }
            else
            {
                r.CustomerPONumber = string.Empty;
            }

            //Actually Shipped Details
            if (totalQsForShips > 0)
            {
                // The ship quantity and lists, plus the plant-side "l", "s" and questionnaire
                // groups, are attached only when shipped quantities sum above zero; otherwise the
                // groups collected in the loop are not sent.
                delShips.Qty = totalQsForShips.ToString("F3", CultureInfo.InvariantCulture);
                delShips.Serials = serialsDelShips;
                delShips.NonSerials = nonSerialsDelShips;
                if (ldbPlantItem.LDB_Item != null)
                {
                    delShips.LDBMaterials = ldbPlantItem;
                }
                if (concentratorPlantItem.Concentrator != null)
                {
                    delShips.Concentrators = concentratorPlantItem;
                }
                if (questionnaireItem.Questionnaire != null)
                {
                    delShips.ServiceAudits = questionnaireItem;
                }
            }
            // `Ships` is always assigned, so an empty ships object is sent when nothing was
            // shipped and the delivery is not cancelled.
            r.Ships = delShips;

            // Returns Count
            if (totalQtyForReturns > 0)
            {
                // The returns section mirrors the ships section but has no questionnaire group.
                delReturns.Qty = totalQtyForReturns.ToString("F3", CultureInfo.InvariantCulture);
                delReturns.NonSerials = nonSerialsDelReturns;
                delReturns.Serials = serialsDelReturns;
                if (ldbCustomerItem.LDB_Item != null)
                {
                    delReturns.LDBMaterials = ldbCustomerItem;
                }
                if (concentratorCustomerItem.Concentrator != null)
                {
                    delReturns.Concentrators = concentratorCustomerItem;
                }
            }
            // `Returns` is likewise always assigned, even when no return quantity was recorded.
            r.Returns = delReturns;

            //Quantity not Delivered
            //For Delivery Cancellation
            if (d.is_canceled == 1)
            {
                // A cancellation appends the marker entry to whatever non-serialised ships were
                // collected, and sets the ship quantity to "0.000" even if items were shipped.
                nonSerialsDelShips.Add(this.TripDeliveryCancelConstructNICCItem());
                delShips.NonSerials = nonSerialsDelShips;
                delShips.Qty= Convert.ToSingle(0, CultureInfo.InvariantCulture).ToString("F3", CultureInfo.InvariantCulture);
                r.Ships = delShips;
                if (d.DeliveryItemPlanned != null)
                {
                    foreach (var item in d.DeliveryItemPlanned)
                    {
                        if (item.is_return != 1)
                        {
                            // Every planned non-return line is reported with its full planned
                            // quantity, and the delivery status string is used as the DIFOT code
                            // instead of a looked-up reason.
                            quantityDiscrepanciesList.Add(this.ConstructQuantityDiscrepenciesItem(item, d.delivery_status));
                        }
                    }
                }

                r.QuantityDiscrepencies = quantityDiscrepanciesList;
            }
            else
            {
                if (d.DeliveryItemPlanned != null)
                {
                    if (d.is_canceled != 1)
                    { 
                        // For a normal delivery, each planned line's delivered amount is the sum
                        // of `quantity_actual` over actual items with the same material number and
                        // return flag, or 0 when none match. Matching is not done by planned item
                        // ID, so two planned lines of the same material see the same sum.
                        foreach (var item in d.DeliveryItemPlanned)
                        {
                            // This particular material doesn't have an actual delivered amount, so just take the actual as 0
                            float actualDeliveredAmount = d.DeliveryItemActual.FirstOrDefault(
                                (x) =>
                                {
                                    return (
                                               x.material_number == item.material_number &&
                                               x.is_return == item.is_return
                                           );
                                }) == null? 
                                0
                                : 
                                Convert.ToSingle(d.DeliveryItemActual.Where((x) =>
                                                                   {
                                                                       return x.material_number ==
                                                                              item.material_number &&
                                                                              x.is_return == item.is_return;
                                                                   }).Sum(
                                                                           (x) =>
                                                                           {
                                                                               return Convert.ToSingle(x.quantity_actual, CultureInfo.InvariantCulture);
                                                                           }));

                            // Only planned lines with a DIFOT reason produce a discrepancy entry;
                            // lines with `difot_reason_code_id` 0 or less are skipped even when
                            // short.
                            if (item.difot_reason_code_id > 0)
                            {
                                // The planned item's `quantity` is overwritten with the remaining
                                // amount, so planned 10 and delivered 7 leave 3 on the object,
                                // reported as "3.000".
                                item.quantity = item.quantity - actualDeliveredAmount;

                                quantityDiscrepanciesList.Add(ConstructQuantityDiscrepenciesItem(item, _daManager.GetReasonCodeById(item.difot_reason_code_id)));
                            }
                        }
                        r.QuantityDiscrepencies = quantityDiscrepanciesList;
                    }
                }
            }

            // The finished message is serialised only after all sections are set, so nothing after
            // this line changes the stored payload.
            XMLPayload = ConstructXML<SingleDeliver>(r, null);
        }
    }
}
