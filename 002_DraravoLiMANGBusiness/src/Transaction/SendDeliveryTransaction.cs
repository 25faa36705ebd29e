/*
 * Builds a delivery transaction from a Model.Delivery and serializes it as a SingleDeliver XML
 * payload. CreateInternal first fills in material numbers on the actual items. It then sorts each
 * item into shipped or returned and serial or non-serial entries, splitting non-return non-serial
 * items into one line per stored batch or variable-volume record. Finally it totals the
 * quantities, adds quantity discrepancies against the planned items, and hands the whole structure
 * to ConstructXML. Create drives that path for new data, while Load rebuilds an instance from a
 * stored file through Deserialize.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Draravo.LiMA_NG.Business.DataObjects;
using Draravo.LiMA_NG.Common;
using Draravo.LiMA_NG.DataAccess;
using Draravo.LiMA_NG.Model;
using System.Threading.Tasks;
using System.Globalization;
using Product = Draravo.LiMA_NG.Business.DataObjects.Product;

namespace Draravo.LiMA_NG.Business.Transaction
{
    using Delivery = Draravo.LiMA_NG.Model.Delivery;
    /// <summary>
    /// Transaction for a single delivery; instances come only from the static Create and Load
    /// methods because the constructor is private.
    /// </summary>
    public class SendDeliveryTransaction : TransactionBase
    {
        private SendDeliveryTransaction(string path) : base(path)
        {
           
        }

        #region Static Methods

        /// <summary>
        /// Transaction type code, written into the payload as Typeid and passed to
        /// SetTransactionSequenceNumber with the delivery ID.
        /// </summary>
        protected override string Type
        {
            get
            {
                return "2123";
            }
        }

        /// <summary>
        /// Accepts only a Model.Delivery and throws InvalidOperationException for any other type;
        /// the returned instance already has its XMLPayload built by CreateInternal.
        /// </summary>
        public static async Task<SendDeliveryTransaction> Create(string path, object data)
        {
            if (data is Delivery)
            {
                SendDeliveryTransaction t = new SendDeliveryTransaction(path);
                await t.CreateInternal(data as Delivery);
                return t;
            }

            else
                throw new InvalidOperationException("Invalid data type for Delivery Transaction generation! Expected Model.Delivery, given " + data.GetType());
        }

        /// <summary>
        /// Restores a transaction from fileName under path, with no payload building; Deserialize
        /// runs synchronously inside this async method.
        /// </summary>
        public static async Task<SendDeliveryTransaction> Load(string path, string fileName)
        {
            SendDeliveryTransaction b = new SendDeliveryTransaction(path);
            b.Deserialize(path, fileName);
            return b;
        }

        #endregion

        #region Internal Methods

        /// <summary>
        /// Fills ID, SequenceNumber and XMLPayload from the delivery; the steps run in order
        /// because the XML needs the sequence and the item lists need resolved material numbers.
        /// </summary>
        async Task CreateInternal(Delivery d)
        {
            // The transaction ID is the delivery's id as text, and the sequence call below
            // receives it together with Type.
            this.ID = d.id.ToString();
            await this.SetTransactionSequenceNumber(this.Type, this.ID);
            // The sequence number joins the configured device ID with TSN, so it runs only after
            // the sequence call above has been awaited.
            this.SequenceNumber = ConfigurationManager.Instance.DeviceID + this.TSN;
            var user = ConfigurationManager.Instance.CurrentUser;
            DataAccessManager dm = new DataAccessManager();
            // Resolves each actual item's material number before any entry is built, because
            // ConstructICCItem, ConstructNICCItem and the discrepancy matching below all read
            // material_number.
            foreach (var item in d.DeliveryItemActual)
            {
                // A material_id of 0 means no material, and such items get an empty material
                // number instead of a lookup.
                if (item.material_id != 0)
                {
                    var gasCode = string.Empty;

                    // NIPP backends read the code from the product table; other backends read
                    // material_number from the materials data.
                    if (ConfigurationManager.Instance.ConfiguredBackendType.IsNIPP)
                    {
                        gasCode = (await Product.GetProductById(item.material_id)).Code;
                    }
                    else
                    {
                        gasCode = (await DataAccessManager.GetMaterialByIDAsync(item.material_id)).material_number;
                    }

                    item.material_number = gasCode;
                }
                else
                    item.material_number = "";
            }

            // serialTotal sums every shipped quantity, serial or not, and nonSerialTotal sums
            // every returned quantity; they decide whether Ships and Returns appear at all.
            double serialTotal = 0;
            double nonSerialTotal = 0;
            SingleDeliver delivery = new SingleDeliver();
            SingleDeliverShips ships = new SingleDeliverShips();
            List<SingleDeliverShipsItem> serialItems = new List<SingleDeliverShipsItem>();
            List<SingleDeliverShipsNonSerialsItem> nonSerialItems = new List<SingleDeliverShipsNonSerialsItem>();

            SingleDeliverReturns returns = new SingleDeliverReturns();
            List<SingleDeliverShipsItem> serialsInReturns = new List<SingleDeliverShipsItem>();
            List<SingleDeliverShipsNonSerialsItem> nonSerialsInReturns = new List<SingleDeliverShipsNonSerialsItem>();

            List<SingleDeliverQuantityDiscrepencies> quantityDiscrepancies = new List<SingleDeliverQuantityDiscrepencies>();

            // Each actual item becomes one entry, or one entry per batch record for non-return
            // non-serial items, in the shipped or returned lists.
            foreach (DeliveryItemActual singleDeliveryItem in d.DeliveryItemActual)
            {
                DeliveryItemPlanned plannedItemDelivery = null;

                if (d.DeliveryItemPlanned != null)
                {
                    // Links the actual item to its planned line by delivery_id and
                    // planned_delivery_item_id; the result stays null when there is no match or no
                    // planned list, and the Construct methods then fall back accordingly.
                    plannedItemDelivery = d.DeliveryItemPlanned.Where(td => td.delivery_id == singleDeliveryItem.delivery_id && singleDeliveryItem.planned_delivery_item_id == td.id).FirstOrDefault();
                }

                // Material type "i" items are serialized (ICC) entries; every other type goes to
                // the non-serial branch.
                if (singleDeliveryItem.material_type == "i")
                {
                    SingleDeliverShipsItem siDeliverItem = await this.ConstructICCItem(singleDeliveryItem, plannedItemDelivery);

                    // Returned serial items go to the returns list and count toward
                    // nonSerialTotal, the returns total, not serialTotal.
                    if (singleDeliveryItem.is_return == 1)
                    {
                        serialsInReturns.Add(siDeliverItem);
                        nonSerialTotal = nonSerialTotal + Convert.ToDouble(singleDeliveryItem.quantity_actual, CultureInfo.InvariantCulture);
                    }
                    else
                    {
                        serialItems.Add(siDeliverItem);
                        serialTotal = serialTotal + Convert.ToDouble(singleDeliveryItem.quantity_actual, CultureInfo.InvariantCulture);
                    }
                }
                else
                {
                    DeliveryItemActual batchItemData = null;

                    string batchNumber = string.Empty;
                    string variableVolume = string.Empty;

                    // Batch and variable-volume records are only looked up for shipped items;
                    // returns always take the single-entry branch at the end.
                    if (singleDeliveryItem.is_return == 0)
                    {
                        BatchManagementDA daVariableVolume = new BatchManagementDA();
                        batchNumber = daVariableVolume.GetBatchNumberForNICC(singleDeliveryItem.material_id, singleDeliveryItem.delivery_id);
                        variableVolume = daVariableVolume.GetVariableVolumeForNICC(singleDeliveryItem.material_id, singleDeliveryItem.delivery_id);
                    }

                    // Variable-volume records take priority over batch numbers, so when both exist
                    // only the volume records are sent.
                    if (singleDeliveryItem.is_return == 0 && !string.IsNullOrEmpty(variableVolume))
                    {
                        // The stored string is a ';'-separated list of "value,quantity" pairs; for
                        // example "40.5,2;38,1;" yields two entries.
                        var listofBatches = variableVolume.Split(';').ToList();
                        if (listofBatches.Count > 0)
                        {
                            // The loop stops before the last split element, so with "40.5,2;38,1;"
                            // it handles "40.5,2" and "38,1" and skips the empty tail.
                            for (int l = 0; l < listofBatches.Count - 1; l++)
                            {
                                batchItemData = new DeliveryItemActual();
                                // With isBatchData false, the first value of each pair becomes the
                                // variable volume and the batch number stays null.
                                batchItemData = PrepareDataForBatch(Convert.ToString(listofBatches[l]), singleDeliveryItem, false);

                                SingleDeliverShipsNonSerialsItem nsDeliverItem = await this.ConstructNICCItem(batchItemData, plannedItemDelivery);
                                if (nsDeliverItem != null)
                                {
                                    nonSerialItems.Add(nsDeliverItem);
                                    // Each batch line adds its own quantity, so the shipped total
                                    // is the sum of the batch quantities, not the item's
                                    // quantity_actual.
                                    serialTotal = serialTotal + Convert.ToDouble(batchItemData.quantity_actual, CultureInfo.InvariantCulture);
                                }
                            }
                        }
                        listofBatches = null;
                    }
                    else if (singleDeliveryItem.is_return == 0 && !string.IsNullOrEmpty(batchNumber))
                    {
                        // Same pair format as above, but the first value is the batch number; for
                        // example "B17,3;" yields one line with batch B17 and quantity 3.
                        List<string> listofbatches = batchNumber.Split(';').ToList();
                        if (listofbatches.Count > 0)
                        {
                            for (int m = 0; m < listofbatches.Count - 1; m++)
                            {
                                batchItemData = new DeliveryItemActual();
                                batchItemData = PrepareDataForBatch(Convert.ToString(listofbatches[m]), singleDeliveryItem);
                                SingleDeliverShipsNonSerialsItem nsDeliverItem = await this.ConstructNICCItem(batchItemData, plannedItemDelivery);
                                if (nsDeliverItem != null)
                                {
                                    nonSerialItems.Add(nsDeliverItem);
                                    serialTotal = serialTotal + Convert.ToDouble(batchItemData.quantity_actual, CultureInfo.InvariantCulture);
                                }
                            }
                        }
                    }
                    else
                    {
                        // Items without batch records, and all returns, become one entry carrying
                        // the item's own quantity.
                        SingleDeliverShipsNonSerialsItem nsDeliverItem = await this.ConstructNICCItem(singleDeliveryItem, plannedItemDelivery);

                        if (singleDeliveryItem.is_return == 1)
                        {
                            nonSerialsInReturns.Add(nsDeliverItem);
                            nonSerialTotal = nonSerialTotal + Convert.ToDouble(singleDeliveryItem.quantity_actual, CultureInfo.InvariantCulture);
                        }
                        else
                        {
                            nonSerialItems.Add(nsDeliverItem);
                            serialTotal = serialTotal + Convert.ToDouble(singleDeliveryItem.quantity_actual, CultureInfo.InvariantCulture);
                        }
                    }
                    batchItemData = null;
                }
            }
            // Header fields come from the current user, the delivery and this transaction; AutoLU
            // and DelNbrScanned are always "N".
            delivery.Version = CommonBase.VersionNumber;
            delivery.Plant = user.plantId;
            delivery.AutoLU = "N";
            delivery.Typeid = this.Type;
            delivery.DelNbrScanned = "N";
            delivery.UserId = user.userId;
            delivery.DeliveryNbr = d.delivery_number;
            delivery.Sequence = this.SequenceNumber;
            // A missing purchase order number is sent as an empty string rather than being left
            // null.
            if(d.purchase_order_number!=null)
            {
                delivery.CustomerPONumber = d.purchase_order_number;
            }
            else
                delivery.CustomerPONumber = string.Empty;

            // Ships is only attached when something positive was shipped, so an all-zero delivery
            // sends no Ships element unless it is cancelled.
            if (0 < serialTotal)
            {
                ships.Qty = serialTotal.ToString("F3", CultureInfo.InvariantCulture);
                ships.Serials = serialItems;
                ships.NonSerials = nonSerialItems;
                delivery.Ships = ships;
            }
            // Returns carries the returned serial and non-serial entries and is attached only when
            // their total is positive.
            if (0 < nonSerialTotal)
            {
                returns.Qty = nonSerialTotal.ToString("F3", CultureInfo.InvariantCulture);
                returns.NonSerials = nonSerialsInReturns;
                returns.Serials = serialsInReturns;
                delivery.Returns = returns;
            }

            // A cancelled delivery sets DIFOTCode to the delivery status and always sends Ships,
            // even if nothing was shipped.
            if (d.is_canceled == 1)
            {
                delivery.DIFOTCode = d.delivery_status;
                // The cancel marker is added to whatever shipped non-serial entries were already
                // collected, and Qty is then forced to "0.000".
                nonSerialItems.Add(this.TripDeliveryCancelConstructNICCItem());
                ships.NonSerials = nonSerialItems;
                ships.Qty = Convert.ToDouble(0).ToString("F3", CultureInfo.InvariantCulture);
                delivery.Ships = ships;

                // Every non-return planned line is reported as not delivered with the delivery
                // status as its code; a delivery without planned items reports none.
                foreach (DeliveryItemPlanned singleDeliveryItemPlanned in d.DeliveryItemPlanned ?? new List<DeliveryItemPlanned>())
                {
                    if (singleDeliveryItemPlanned.is_return != 1)
                    {
                        quantityDiscrepancies.Add(this.ConstructQuantityDiscrepenciesItem(singleDeliveryItemPlanned, d.delivery_status));
                    }
                }
                delivery.QuantityDiscrepencies = quantityDiscrepancies;
            }
            else if (d.DeliveryItemPlanned != null && d.is_canceled != 1)
            {
                // For a delivery that is not cancelled, only planned lines with a positive
                // difot_reason_code_id produce a discrepancy.
                foreach (DeliveryItemPlanned item in d.DeliveryItemPlanned)
                {
                    // The planned items are loaded without their material number; it is read as the
                    // first loop reads the actual items'.
                    if (string.IsNullOrEmpty(item.material_number) && item.material_id != 0)
                        item.material_number = ConfigurationManager.Instance.ConfiguredBackendType.IsNIPP ? (await Product.GetProductById(item.material_id)).Code : (await DataAccessManager.GetMaterialByIDAsync(item.material_id)).material_number;
                    // Sums the actual quantities with the same material number and return flag;
                    // for example, planned 10 with actuals 4 and 3 gives a sum of 7, and no
                    // matching actual gives 0.
                    float sum = d.DeliveryItemActual.Where(x => x.material_number == item.material_number && x.is_return == item.is_return).FirstOrDefault() == null ? (float)0 : Convert.ToSingle(d.DeliveryItemActual.Where(x => x.material_number == item.material_number && x.is_return == item.is_return).Sum(x => Convert.ToSingle(x.quantity_actual, CultureInfo.InvariantCulture)));
                    if (item.difot_reason_code_id > 0)
                    {
                        // The planned item's quantity is overwritten with the undelivered
                        // remainder, so 10 planned minus 7 delivered reports 3; a negative result
                        // is later sent as "0.000".
                        item.quantity = item.quantity - sum;
                        // The reason code id is turned into its code text through the data access
                        // manager before it goes into the discrepancy.
                        quantityDiscrepancies.Add(this.ConstructQuantityDiscrepenciesItem(item, dm.GetReasonCodeById(item.difot_reason_code_id)));
                    }
                }
                delivery.QuantityDiscrepencies = quantityDiscrepancies;
            }

            // Serializes the assembled SingleDeliver as the payload; fields that stayed null, such
            // as Ships, are passed to ConstructXML as they are.
            this.XMLPayload = this.ConstructXML<SingleDeliver>(delivery, null);
        }

        /// <summary>
        /// Builds one non-serial entry from an actual item or a batch copy of one; it is virtual,
        /// so derived transactions can change the mapping.
        /// </summary>
        protected virtual async Task<SingleDeliverShipsNonSerialsItem> ConstructNICCItem(DeliveryItemActual ddItem, DeliveryItemPlanned plannedItemDelivery)
        {
            string convertedDateofEvent = string.Empty;
            string convertedTimeofEvent = string.Empty;
            string variablevolume = string.Empty;
            SingleDeliverShipsNonSerialsItem deliverShipsNonSerialsItem = new SingleDeliverShipsNonSerialsItem();

            // The product record supplies the gas code whatever backend is configured.
            var material = await Product.GetProductById(ddItem.material_id);

            deliverShipsNonSerialsItem.UTC = CommonBase.LocalUTCOffset;
            double qty;
            // An empty quantity_actual leaves Qty unset; otherwise the value is read with the
            // invariant culture and sent with three decimals, for example "2" becomes "2.000".
            if (!string.IsNullOrEmpty(ddItem.quantity_actual))
            {
                qty = Convert.ToDouble(ddItem.quantity_actual, CultureInfo.InvariantCulture);
                deliverShipsNonSerialsItem.Qty = qty.ToString("F3", CultureInfo.InvariantCulture);
            }

            // Empty is "N" for shipped items and "Y" for returns.
            if (ddItem.is_return == 0)
            {
                deliverShipsNonSerialsItem.Empty = "N";
            }
            else
            {
                deliverShipsNonSerialsItem.Empty = "Y";
            }

            // The gas code is sent only when the item has a material number, which the resolving
            // loop leaves empty for material_id 0.
            deliverShipsNonSerialsItem.GasCode = string.IsNullOrEmpty(ddItem.material_number) ? null : material.Code;
            convertedDateofEvent = Convert.ToDateTime(ddItem.time_stamp).ToString(CommonBase.Date);
            deliverShipsNonSerialsItem.Dateofevent = convertedDateofEvent;
            // The time is eight digits with hundredths; for example 14:05:09.37 becomes
            // "14050937".
            convertedTimeofEvent = Convert.ToDateTime(ddItem.time_stamp).ToString("HHmmssff");
            deliverShipsNonSerialsItem.Timeofevent = convertedTimeofEvent;
            // Scanned items report Manualentered "N", and any other is_scanned value reports "Y".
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

            // A null variable volume is sent as null; otherwise it is reformatted with three
            // decimals, for example 40.5 becomes "40.500".
            if (ddItem.variable_volume == null)
            {
                deliverShipsNonSerialsItem.VariableVolume = null;
            }
            else
            {
                variablevolume = Convert.ToSingle(ddItem.variable_volume, CultureInfo.InvariantCulture).ToString("F3", CultureInfo.InvariantCulture);
                deliverShipsNonSerialsItem.VariableVolume = variablevolume;
            }

            // The item's own delivery item number wins; otherwise the linked planned line supplies
            // it, and with neither it stays null.
            if (string.IsNullOrEmpty(ddItem.delivery_item_number))
            {
                if (plannedItemDelivery != null)
                {
                    deliverShipsNonSerialsItem.DeliveryItemNumber = plannedItemDelivery.delivery_item_number.ToString();
                }
                else
                    deliverShipsNonSerialsItem.DeliveryItemNumber = null;
            }
            else
            {
                deliverShipsNonSerialsItem.DeliveryItemNumber = (ddItem.delivery_item_number).ToString();
            }

            // Only returns carry a complaint reason, looked up from the item's reason_code_id.
            if (ddItem.is_return == 1)
            {

                string item = new DataAccessManager().GetReasonCodeById(ddItem.reason_code_id);
                deliverShipsNonSerialsItem.ComplaintReason = Convert.ToString(item);
            }

            return deliverShipsNonSerialsItem;
        }

        /// <summary>
        /// Builds one serialized entry; its batch and volume come from the stored batch data keyed
        /// by material number and barcode, not from the item itself.
        /// </summary>
        private async Task<SingleDeliverShipsItem> ConstructICCItem(DeliveryItemActual item, DeliveryItemPlanned plannedItemDelivery)
        {
            string convertedDateofEvent = string.Empty;
            string convertedTimeofEvent = string.Empty;
            BatchManagementDA daBatchManagement = new BatchManagementDA();

            SingleDeliverShipsItem deliverShipsItem = new SingleDeliverShipsItem();

            var material = await Product.GetProductById(item.material_id);

            // The barcode is sent as the serial number, and every caller in this class passes only
            // type "i" items.
            if (item.material_type == "i")
            {
                deliverShipsItem.Serial = item.barcode;
            }

            deliverShipsItem.UTC = CommonBase.LocalUTCOffset;
            convertedTimeofEvent = Convert.ToDateTime(item.time_stamp).ToString("HHmmssff");
            deliverShipsItem.Timeofevent = convertedTimeofEvent;
            if (item.is_return == 0)
            {
                deliverShipsItem.Empty = "N";
            }
            else
            {
                deliverShipsItem.Empty = "Y";
            }

            // The gas code is included only when the Common\TransactionSendGasCode setting is
            // true, and the setting defaults to false.
            if (ConfigurationManager.Instance.GetKeyAsBoolOrDefault(string.Format("{0}\\{1}", "Common", "TransactionSendGasCode"), false))
            {

                deliverShipsItem.GasCode = string.IsNullOrEmpty(material.Code) ? null : material.Code;
            }

            convertedDateofEvent = Convert.ToDateTime(item.time_stamp).ToString(CommonBase.Date);

            deliverShipsItem.Dateofevent = convertedDateofEvent;
            deliverShipsItem.Manualentered = item.is_scanned == 1 ? "N" : "Y";
            deliverShipsItem.Owner = null;
            // This lookup needs the material_number set by the first loop of CreateInternal
            // together with the barcode.
            string batchNumber = daBatchManagement.GetBatchDetailForMaterialWithBarcode(item.material_number, item.barcode);
            if (string.IsNullOrEmpty(batchNumber))
            {
                deliverShipsItem.BatchNumber = null;
            }
            else
            {
                deliverShipsItem.BatchNumber = batchNumber;
            }

            string variablevolume = daBatchManagement.GetVariableVolumeDetailForMaterialWithBarcode(item.material_number, item.barcode);
            if (string.IsNullOrEmpty(variablevolume))
            {
                deliverShipsItem.VariableVolume = null;
            }
            else
            {
                // The stored volume is read and sent with the invariant culture, as on the
                // non-serial path, e.g. "40.5" becomes "40.500".
                deliverShipsItem.VariableVolume = Convert.ToSingle(variablevolume, CultureInfo.InvariantCulture).ToString("F3", CultureInfo.InvariantCulture);
            }

            // Follows the same order as the non-serial entry: the item's number, then the planned
            // line's, then null.
            if (string.IsNullOrEmpty(item.delivery_item_number))
            {
                if(plannedItemDelivery!=null)
                {
                    deliverShipsItem.DeliveryItemNumber = plannedItemDelivery.delivery_item_number.ToString();
                }
                else
                    deliverShipsItem.DeliveryItemNumber = null;
            }
            else
            {
                deliverShipsItem.DeliveryItemNumber = (item.delivery_item_number).ToString();
            }

            // As on the non-serial path, only returns get a complaint reason code.
            if (item.is_return == 1)
            {

                string complaintCode = new DataAccessManager().GetReasonCodeById(item.reason_code_id);
                deliverShipsItem.ComplaintReason = Convert.ToString(complaintCode);
            }

            return deliverShipsItem;
        }

        /// <summary>
        /// Copies an actual item into a new one for a single "value,quantity" pair, replacing its
        /// quantity with the pair's quantity.
        /// </summary>
        private DeliveryItemActual PrepareDataForBatch(string batchDetails, DeliveryItemActual deliveryItem, bool isBatchData = true)
        {

            DeliveryItemActual prepareBatchItem = new DeliveryItemActual();
            try
            {
                // A pair with fewer than two comma-separated parts makes the index reads below
                // throw, and the catch rethrows that exception.
                List<string> batchAndVolume = batchDetails.Split(',').ToList();

                prepareBatchItem.delivery_id = deliveryItem.delivery_id;
                prepareBatchItem.barcode = deliveryItem.barcode;
                // With isBatchData true the first value is the batch number and the original
                // variable volume is kept; with false the first value is the volume and the batch
                // number stays null.
                if (isBatchData)
                {
                    prepareBatchItem.batch_number = Convert.ToString(batchAndVolume[0]);
                }
                else
                    prepareBatchItem.batch_number = null;
                // The pair's quantity fills both batchQty and quantity_actual, and quantity_actual
                // is the value that ConstructNICCItem and the totals read.
                prepareBatchItem.batchQty = Convert.ToString(batchAndVolume[1]);
                prepareBatchItem.complaintReasonCode = deliveryItem.complaintReasonCode;
                prepareBatchItem.delivery_item_number = deliveryItem.delivery_item_number;
                prepareBatchItem.difot_reason_code_id = deliveryItem.difot_reason_code_id;
                prepareBatchItem.id = deliveryItem.id;
                prepareBatchItem.is_confirmed = deliveryItem.is_confirmed;
                prepareBatchItem.is_return = deliveryItem.is_return;
                prepareBatchItem.is_empty = deliveryItem.is_empty;
                prepareBatchItem.is_scanned = deliveryItem.is_scanned;
                prepareBatchItem.material_description = deliveryItem.material_description;
                prepareBatchItem.material_id = deliveryItem.material_id;
                prepareBatchItem.material_number = deliveryItem.material_number;
                prepareBatchItem.material_type = deliveryItem.material_type;
                prepareBatchItem.material_uom = deliveryItem.material_uom;
                prepareBatchItem.planned_delivery_item_id = deliveryItem.planned_delivery_item_id;
                prepareBatchItem.quantity_actual = Convert.ToString(batchAndVolume[1]);
                prepareBatchItem.quantity_planned = deliveryItem.quantity_planned;
                prepareBatchItem.reason_code_id = deliveryItem.reason_code_id;
                prepareBatchItem.time_stamp = deliveryItem.time_stamp;
                if (isBatchData)
                {
                    prepareBatchItem.variable_volume = deliveryItem.variable_volume;
                }
                else
                    prepareBatchItem.variable_volume = Convert.ToSingle(Convert.ToString(batchAndVolume[0]), CultureInfo.InvariantCulture);
                prepareBatchItem.volume = deliveryItem.volume;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return prepareBatchItem;
        }

        /// <summary>
        /// Builds the marker entry for a cancelled delivery, with zero quantity, the current local
        /// date and time, and the fixed gas code text "DELIVERY CANCELLED".
        /// </summary>
        private SingleDeliverShipsNonSerialsItem TripDeliveryCancelConstructNICCItem()
        {
            string convertedDateofEvent = string.Empty;
            string convertedTimeofEvent = string.Empty;

            SingleDeliverShipsNonSerialsItem deliverShipsNonSerialsItem = new SingleDeliverShipsNonSerialsItem();
            deliverShipsNonSerialsItem.Qty = Convert.ToDouble(0, CultureInfo.InvariantCulture).ToString("F3", CultureInfo.InvariantCulture);
            convertedDateofEvent = DateTime.Now.ToString(CommonBase.Date);
            deliverShipsNonSerialsItem.Dateofevent = convertedDateofEvent;
            convertedTimeofEvent = DateTime.Now.ToString("HHmmssff");
            deliverShipsNonSerialsItem.Timeofevent = convertedTimeofEvent;
            deliverShipsNonSerialsItem.UTC = CommonBase.LocalUTCOffset;
            deliverShipsNonSerialsItem.GasCode = "DELIVERY CANCELLED";

            return deliverShipsNonSerialsItem;
        }

        /// <summary>
        /// Maps a planned line to a discrepancy with the given code text, where the caller supplies
        /// either the reason code or the cancelled delivery's status.
        /// </summary>
        private SingleDeliverQuantityDiscrepencies ConstructQuantityDiscrepenciesItem(DeliveryItemPlanned delivery, string difotReasonCode)
        {
            SingleDeliverQuantityDiscrepencies quantityDiscrepenciesItem = new SingleDeliverQuantityDiscrepencies();
            quantityDiscrepenciesItem.DeliveryItemNumber = delivery.delivery_item_number;
            quantityDiscrepenciesItem.DIFOTCode = difotReasonCode;
            // Negative remainders are clamped to zero; for example -2 is sent as "0.000" and 3 as
            // "3.000".
            quantityDiscrepenciesItem.QuantityNotDelivered = Convert.ToDouble(delivery.quantity < 0 ? 0 : delivery.quantity, CultureInfo.InvariantCulture).ToString("F3", CultureInfo.InvariantCulture);
            quantityDiscrepenciesItem.SalesUOM = delivery.material_uom;

            return quantityDiscrepenciesItem;
        }
        #endregion
    }
}
