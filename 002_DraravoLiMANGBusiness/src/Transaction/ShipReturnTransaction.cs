/*
 * Builds the XML payload for a ship-and-return transaction from a Delivery model, or rebuilds an
 * instance from a stored payload through Load. CreateInternal loads reason codes into
 * ListReasonCode and takes a sequence number. It then fills material numbers and splits the actual
 * items into ship or return lists and serial or non-serial lists, summing quantities as it goes.
 * Depending on delivery status, cancel flag and backend type, it fills Ships, Returns and quantity
 * discrepancies on a Deliver object and serializes it with ConstructXML. The item builders read
 * ListReasonCode, so they rely on CreateInternal having set it first.
 */
using Draravo.LiMA_NG.Common;
using Draravo.LiMA_NG.DataAccess;
using Draravo.LiMA_NG.Model;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;

namespace Draravo.LiMA_NG.Business.Transaction
{
    /// <summary>
    /// Instances come only from Create or Load because the constructor is private, and both pass
    /// the storage path on to TransactionBase.
    /// </summary>
    public class ShipReturnTransaction : TransactionBase
    {
        /// <summary>
        /// Written into Deliver.Typeid; CreateInternal passes the same literal directly to
        /// SetTransactionSequenceNumber, so the two must stay in step.
        /// </summary>
        protected override string Type
        {
            get
            {
                return "2122";
            }
        }

        /// <summary>
        /// Reason code rows loaded once at the start of CreateInternal; ConstructICCItem and
        /// ConstructNICCItem look up reason_code here by id, so it stays unset on instances built
        /// by Load.
        /// </summary>
        private List<ReasonCode> ListReasonCode { get; set; }

        /// <summary>
        /// Asynchronosuly create a transaction instance. Reserved for internal use.
        /// </summary>
        /// <param name="path">Path to store XMLPayload.</param>
        /// <param name="data">Delivery object containing the required information to construct the transaction.</param>
        /// <returns>New ShipReturn transaction instance</returns>
        public static async Task<ShipReturnTransaction> Create(string path, object data)
        {
            // Only a Delivery model is accepted; any other type ends in InvalidOperationException
            // naming the type that was given.
            if (data is Draravo.LiMA_NG.Model.Delivery)
            {
                ShipReturnTransaction param = new ShipReturnTransaction(path);
                await param.CreateInternal(data as Draravo.LiMA_NG.Model.Delivery);
                return param;
            }
            else
            {
                throw new InvalidOperationException("Invalid data type for ShipReturn Transaction generation! Expected Model.Delivery, given " + data.GetType().ToString());
            }
        }

        /// <summary>
        /// Fills a new instance by deserializing the named file under path, without loading reason
        /// codes or building a Deliver object.
        /// </summary>
        public static async Task<ShipReturnTransaction> Load(string path, string fileName)
        {
            ShipReturnTransaction payloadException = new ShipReturnTransaction(path);
            payloadException.Deserialize(path, fileName);
            return payloadException;
        }

        private ShipReturnTransaction(string path)
            : base(path)
        {

        }

        private async Task CreateInternal(Draravo.LiMA_NG.Model.Delivery d)
        {
            Deliver deliver;
            List<DeliverSerialsItem> serialsItems;
            List<DeliverNonSerialsItem> nonSerialsItems;
            List<SingleDeliverQuantityDiscrepencies> quantityDiscrepenciesItem = new List<SingleDeliverQuantityDiscrepencies>();
            double qty;
            List<DeliverSerialsItem> returnSerialsItems;
            List<DeliverNonSerialsItem> returnNonSerialsItems;
            double qtyReturn;
            string autocreateLU;
            UserDecriptor user;

            // Must run before any item is constructed, since both item builders query this list
            // for complaint codes.
            ListReasonCode = new DataAccessManager().getReasonCodeData();

            ID = d.id.ToString();
            // Awaited before the next line because SequenceNumber is the device ID joined with
            // TSN, which this call sets.
            await SetTransactionSequenceNumber("2122", d.id.ToString());
            SequenceNumber = ConfigurationManager.Instance.DeviceID + TSN;
            user = ConfigurationManager.Instance.CurrentUser;
            // Read here and used for Deliver.AutoLU, where only "NO" in any letter case gives N
            // and every other value gives Y.
            autocreateLU = ConfigurationManager.Instance.checkByKeyInSection("DeliverCylinder", "AutoCreateLU");

            // Fills material_number from the product catalog for items with a positive
            // material_id, so later batch and volume lookups by material number can match. When no
            // product is found the existing value is kept, and items without an id get an empty
            // number.
            foreach (DeliveryItemActual item in d.DeliveryItemActual)
            {
                if (item.material_id > 0)
                {
                    var mat = await Draravo.LiMA_NG.Business.DataObjects.Product.GetProductById(item.material_id);
                    if (mat != null)
                    {
                        item.material_number = mat.Code;
                    }
                }
                else
                {
                    item.material_number = "";
                }
            }

            qty = 0;
            qtyReturn = 0;

            deliver = new Deliver();
            DeliverShips ships = new DeliverShips();
            serialsItems = new List<DeliverSerialsItem>();
            nonSerialsItems = new List<DeliverNonSerialsItem>();
            DeliverReturns returns = new DeliverReturns();
            returnSerialsItems = new List<DeliverSerialsItem>();
            returnNonSerialsItems = new List<DeliverNonSerialsItem>();
            quantityDiscrepenciesItem = new List<SingleDeliverQuantityDiscrepencies>();

            // Status "D" routes each actual item by barcode (serial vs non-serial) and by
            // is_return (returns vs ships). Example: shipped items of 2 and 3 plus one returned
            // item of 1 give qty 5 and qtyReturn 1. Quantities are parsed with the invariant
            // culture, so "1.5" reads as 1.5.
            if (d.delivery_status == "D")
            {
                foreach (DeliveryItemActual item in d.DeliveryItemActual)
                {
                    var mat = await Draravo.LiMA_NG.Business.DataObjects.Product.GetProductById(item.material_id);
                    if (!string.IsNullOrEmpty(item.barcode))
                    {
                        DeliverSerialsItem serialitem = ConstructICCItem(item, mat);

                        if (item.is_return == 1)
                        {
                            returnSerialsItems.Add(serialitem);
                            qtyReturn = qtyReturn + Convert.ToDouble(item.quantity_actual, CultureInfo.InvariantCulture);
                        }
                        else
                        {
                            serialsItems.Add(serialitem);
                            qty = qty + Convert.ToDouble(item.quantity_actual, CultureInfo.InvariantCulture);
                        }
                    }
                    else
                    {
                        DeliverNonSerialsItem nonserialitem = ConstructNICCItem(item, d.delivery_status, mat);
                        if (item.is_return == 1)
                        {
                            returnNonSerialsItems.Add(nonserialitem);
                            qtyReturn = qtyReturn + Convert.ToDouble(item.quantity_actual, CultureInfo.InvariantCulture);
                        }
                        else
                        {
                            nonSerialsItems.Add(nonserialitem);
                            qty = qty + Convert.ToDouble(item.quantity_actual, CultureInfo.InvariantCulture);
                        }
                    }
                }
            }
            else if (ConfigurationManager.Instance.ConfiguredBackendType.IsImpress)
            {
                // On an Impress backend any status other than "D" yields a single placeholder line
                // with zero quantity, stamped with the current time.
                DeliverNonSerialsItem item = TripDeliveryCancelConstructNICCItem();
                nonSerialsItems.Add(item);
                qty = qty + Convert.ToDouble("0", CultureInfo.InvariantCulture);
            }
            else
            {
                // Other backends build a synthetic item marked "DELIVERY CANCELLED" with quantity
                // 0 and material_id left unset. delivery_date is passed so that a "C" status still
                // gets a date and time on the line.
                DeliveryItemActual deliveryItemActual = new DeliveryItemActual();
                deliveryItemActual.material_number = "DELIVERY CANCELLED";
                deliveryItemActual.quantity_actual = "0";
                deliveryItemActual.is_return = 0;
                deliveryItemActual.is_scanned = 0;

                var mat = await Draravo.LiMA_NG.Business.DataObjects.Product.GetProductById(deliveryItemActual.material_id);
                DeliverNonSerialsItem item = ConstructNICCItem(deliveryItemActual, d.delivery_status, mat, Convert.ToDateTime(d.delivery_date));
                nonSerialsItems.Add(item);
                qty = qty + Convert.ToDouble(deliveryItemActual.quantity_actual, CultureInfo.InvariantCulture);
            }


            // Header fields are set the same way on every path.
            deliver.Sequence = SequenceNumber;
            deliver.AutoLU = autocreateLU.ToUpper() == "NO" ? "N" : "Y";
            // Only a scanned number (flag 0) gives Y; a typed one (1) or none (null) gives N.
            deliver.DelNbrScanned = d.is_manually_entered == 0 ? "Y" : "N";
            // Missing delivery and reference numbers become empty strings rather than null.
            deliver.DeliveryNbr = string.IsNullOrEmpty(d.delivery_number) ? string.Empty : d.delivery_number;
            deliver.Plant = user.plantId;
            deliver.Reference = string.IsNullOrEmpty(d.reference_number) ? string.Empty : d.reference_number;
            deliver.Typeid = Type;
            deliver.UserId = user.userId;
            deliver.Version = CommonBase.VersionNumber;

            // A cancelled delivery sends its status as the DIFOT code and only non-serial ship
            // lines, with no Ships.Qty. On non-Impress backends each non-return planned line also
            // becomes a discrepancy coded with that status.
            if (d.delivery_status == "C" || (ConfigurationManager.Instance.ConfiguredBackendType.IsImpress && d.is_canceled == 1))
            {
                deliver.DIFOTCode = d.delivery_status;
                ships.NonSerials = nonSerialsItems.ToArray();
                deliver.Ships = ships;
                if (d.DeliveryItemPlanned != null && !ConfigurationManager.Instance.ConfiguredBackendType.IsImpress)
                {
                    foreach (DeliveryItemPlanned item in d.DeliveryItemPlanned)
                    {
                        if (item.is_return != 1)
                        {
                            quantityDiscrepenciesItem.Add(ConstructQuantityDiscrepenciesItem(item, d.delivery_status));
                        }
                    }
                    deliver.QuantityDiscrepencies = quantityDiscrepenciesItem;
                }
            }
            else if (qty > 0)
            {
                // Formatted with three decimals, e.g. a total of 5 becomes "5.000".
                ships.Qty = qty.ToString("0.000", CultureInfo.InvariantCulture);
                ships.Serials = serialsItems.ToArray();
                ships.NonSerials = nonSerialsItems.ToArray();
                deliver.Ships = ships;
            }
            else
            {
                // Ships is attached even when nothing was shipped, so every path leaves Ships
                // non-null; Returns below follows the same rule.
                deliver.Ships = ships;
            }

            if (qtyReturn > 0)
            {
                returns.Qty = qtyReturn.ToString("0.000", CultureInfo.InvariantCulture);
                returns.NonSerials = returnNonSerialsItems.ToArray();
                returns.Serials = returnSerialsItems.ToArray();
                deliver.Returns = returns;
            }
            else
            {
                deliver.Returns = returns;
            }
            // Empty arrays are turned into null so that an empty list is not serialized as an
            // empty array; lists never assigned stay as the new objects left them.
            if (deliver?.Ships?.Serials?.Length == 0 )
            {
                deliver.Ships.Serials = null;
            }

            if (deliver?.Ships?.NonSerials?.Length == 0)
            {
                deliver.Ships.NonSerials = null;
            }

            if (deliver?.Returns?.Serials?.Length == 0)
            {
                deliver.Returns.Serials = null;
            }

            if (deliver?.Returns?.NonSerials?.Length == 0)
            {
                deliver.Returns.NonSerials = null;
            }

            // Runs for every delivery not flagged cancelled, including status "C". In that case it
            // adds to the same list filled at 186, so both sets of discrepancies end up in the
            // payload.
            if (d.DeliveryItemPlanned != null && d.is_canceled != 1)
            {
                DataAccessManager dataAccess = new DataAccessManager();
                foreach (DeliveryItemPlanned item in d.DeliveryItemPlanned)
                {
                    // Sums the actual quantities already recorded for this planned line, matching
                    // on material_id against the planned material_id and on the same return
                    // flag. Example: planned 10, actuals 4 and 3 give sum 7. Without a match the
                    // sum stays 0.
                    float sum = d.DeliveryItemActual.FirstOrDefault(x => x.material_id.ToString() == item.material_id.ToString() && x.is_return == item.is_return) == null ? 0 : Convert.ToSingle(d.DeliveryItemActual.Where(x => x.material_id.ToString() == item.material_id.ToString() && x.is_return == item.is_return).Sum(x => Convert.ToSingle(x.quantity_actual)));
                    // Only planned lines carrying a DIFOT reason produce a discrepancy here.
                    if (item.difot_reason_code_id > 0)
                    {
                        // Overwrites the planned quantity with the undelivered remainder, clamped
                        // at zero. Example: planned 10 with sum 7 gives 3, while sum 12 gives 0.
                        item.quantity = (item.quantity - sum <= 0f) ? 0f : (item.quantity - sum);
                        // Here the DIFOT code is the text returned for the reason id, not the
                        // delivery status used at 186.
                        quantityDiscrepenciesItem.Add(ConstructQuantityDiscrepenciesItem(item, dataAccess.GetReasonCodeById(item.difot_reason_code_id)));
                    }
                }
                deliver.QuantityDiscrepencies = quantityDiscrepenciesItem;
            }

            // The finished Deliver object is serialized into XMLPayload, which is what the
            // transaction carries.
            XMLPayload = ConstructXML(deliver);
        }

        /// <summary>
        /// Builds one serial (barcoded) line from an actual item. Date and time come from
        /// time_stamp, using CommonBase.Date and "HHmmss".
        /// </summary>
        private DeliverSerialsItem ConstructICCItem(DeliveryItemActual ddItem, Business.DataObjects.Product product)
        {
            DeliverSerialsItem deliverSingleItem = new DeliverSerialsItem();
            deliverSingleItem.Dateofevent = Convert.ToDateTime(ddItem.time_stamp).ToString(CommonBase.Date);
            deliverSingleItem.Timeofevent = Convert.ToDateTime(ddItem.time_stamp).ToString("HHmmss");

            if (ddItem.is_empty == 0)
                deliverSingleItem.Empty = "N";
            else
                deliverSingleItem.Empty = "Y";

            string askproductcode = ConfigurationManager.Instance.checkByKeyInSection("DeliverCylinder", "AskForProductCode");
            // GasCode is sent only when Common\TransactionSendGasCode is true (default false).
            // With AskForProductCode exactly "Yes", a product with an empty code gets eighteen
            // zeros. Otherwise only a non-empty code is set, and a null product leaves GasCode
            // unset in both cases.
            if (ConfigurationManager.Instance.GetKeyAsBoolOrDefault(string.Format("{0}\\{1}", "Common", "TransactionSendGasCode"), false))
            {
                if (askproductcode == "Yes")
                {
                    if (product != null)
                    {
                        if (string.IsNullOrEmpty(product.Code))
                        {
                            deliverSingleItem.GasCode = string.Empty.PadLeft(18, '0');
                        }
                        else
                        {
                            deliverSingleItem.GasCode = product.Code;
                        }
                    }
                }
                else
                {
                    if (product != null)
                    {
                        if (!string.IsNullOrEmpty(product.Code))
                        {
                            deliverSingleItem.GasCode = product.Code;
                        }
                    }
                }
            }

            // Only is_scanned 1 counts as scanned; any other value marks the line as manually
            // entered.
            deliverSingleItem.Manualentered = ddItem.is_scanned == 1 ? "N" : "Y";

            if (!string.IsNullOrEmpty(ddItem.barcode))
            {
                deliverSingleItem.Serial = ddItem.barcode;
            }

            // The complaint is the reason_code of the row whose id matches; when no row matches,
            // FirstOrDefault yields null and the formatted Complaint is an empty string.
            if (ddItem.reason_code_id > 0)
            {
                string reasoncode = ListReasonCode.Where(rcode => rcode.id.Equals(ddItem.reason_code_id)).Select(rcode => rcode.reason_code).FirstOrDefault();
                deliverSingleItem.Complaint = string.Format("{0:D3}", reasoncode);
            }

            deliverSingleItem.UTC = CommonBase.LocalUTCOffset;

            BatchManagementDA batchManagementDA = new BatchManagementDA();
            if (ddItem.material_type == "i")
            {
                deliverSingleItem.Serial = ddItem.barcode;
            }

            string batchNumber = string.Empty;

            // Impress backends take the batch from the item; others look it up by material number
            // and barcode, which is why material_number was resolved at the start of
            // CreateInternal.
            if (ConfigurationManager.Instance.ConfiguredBackendType.IsImpress)
            {
                batchNumber = ddItem.batch_number;
            }
            else
            {
                batchNumber = batchManagementDA.GetBatchDetailForMaterialWithBarcode(ddItem.material_number, ddItem.barcode);
            }

            if (string.IsNullOrEmpty(batchNumber))
            {
                deliverSingleItem.BatchNumber = string.Empty;
            }
            else
            {
                deliverSingleItem.BatchNumber = batchNumber;

            }

            // Looked up on every backend. A stored value is parsed invariantly and rewritten with
            // three decimals, e.g. "12.5" becomes "12.500"; a missing one becomes an empty string.
            string variableVolume = batchManagementDA.GetVariableVolumeDetailForMaterialWithBarcode(ddItem.material_number, ddItem.barcode);
            if (string.IsNullOrEmpty(variableVolume))
            {
                deliverSingleItem.VariableVolume = string.Empty;
            }
            else
            {
                deliverSingleItem.VariableVolume = Convert.ToSingle(variableVolume, CultureInfo.InvariantCulture).ToString("F3", CultureInfo.InvariantCulture);
            }

            variableVolume = null;
            return deliverSingleItem;
        }

        /// <summary>
        /// Builds one non-serial line. For status "C" the date and time come from
        /// cancelledDateTime; if that is absent too, both stay empty strings.
        /// </summary>
        private DeliverNonSerialsItem ConstructNICCItem(DeliveryItemActual ddItem, string deliveryStatus, Business.DataObjects.Product product, DateTime? cancelledDateTime = null)
        {
            string dateText = string.Empty;
            string timeText = string.Empty;
            DeliverNonSerialsItem deliverSingleItem = new DeliverNonSerialsItem();

            if (deliveryStatus != "C")
            {
                dateText = Convert.ToDateTime(ddItem.time_stamp).ToString(CommonBase.Date);
            }
            else if (cancelledDateTime.HasValue)
            {
                dateText = cancelledDateTime.Value.ToString(CommonBase.Date);
            }
            deliverSingleItem.Dateofevent = dateText;

            if (ddItem.is_empty == 0)
                deliverSingleItem.Empty = "N";
            else
                deliverSingleItem.Empty = "Y";

            string askproductcode = ConfigurationManager.Instance.checkByKeyInSection("DeliverCylinder", "AskForProductCode");
            if (askproductcode == "Yes")
            {
                if (product == null || string.IsNullOrEmpty(product.Code))
                {
                    deliverSingleItem.GasCode = string.Empty.PadLeft(18, '0');
                }
                else
                {
                    deliverSingleItem.GasCode = product.Code;
                }
            }
            else
            {
                if (product != null && !string.IsNullOrEmpty(product.Code))
                {
                    deliverSingleItem.GasCode = product.Code;
                }
            }

            // Cancelled lines carry no Manualentered flag at all.
            if (deliveryStatus != "C")
            {
                deliverSingleItem.Manualentered = ddItem.is_scanned == 1 ? "N" : "Y";
            }

            // Copied as text unchanged, unlike the ship and return totals, which are reformatted
            // to three decimals.
            deliverSingleItem.Qty = ddItem.quantity_actual;

            if (deliveryStatus != "C")
            {
                timeText = Convert.ToDateTime(ddItem.time_stamp).ToString("HHmmss");
            }
            else if (cancelledDateTime.HasValue)
            {
                timeText = cancelledDateTime.Value.ToString("HHmmss");
            }
            deliverSingleItem.Timeofevent = timeText;

            if (ddItem.reason_code_id > 0)
            {
                string reasoncode = ListReasonCode.Where(rcode => rcode.id.Equals(ddItem.reason_code_id)).Select(rcode => rcode.reason_code).FirstOrDefault();
                deliverSingleItem.Complaint = string.Format("{0:D3}", reasoncode);
            }

            // Batch and variable volume are sent only for non-return lines. Unlike the serial
            // path, both come straight from the item rather than from BatchManagementDA.
            if (ddItem.is_return == 0)
            {
                deliverSingleItem.BatchNumber = ddItem.batch_number;
                deliverSingleItem.VariableVolume = Convert.ToSingle(ddItem.variable_volume, CultureInfo.InvariantCulture).ToString("F3", CultureInfo.InvariantCulture);
            }

            if (!string.IsNullOrEmpty(ddItem.tankid))
            {
                deliverSingleItem.TankId = ddItem.tankid;
            }

            deliverSingleItem.UTC = CommonBase.LocalUTCOffset;
            return deliverSingleItem;
        }

        /// <summary>
        /// Builds one discrepancy row. The planned quantity is formatted with three decimals, e.g.
        /// 3 becomes "3.000", and the DIFOT code is whatever the caller passes: either the delivery
        /// status or a reason code.
        /// </summary>
        private SingleDeliverQuantityDiscrepencies ConstructQuantityDiscrepenciesItem(DeliveryItemPlanned delivery, string difotReasonCode)
        {
            return new SingleDeliverQuantityDiscrepencies
            {
                DeliveryItemNumber = delivery.delivery_item_number,
                DIFOTCode = difotReasonCode,
                QuantityNotDelivered = Convert.ToDouble(delivery.quantity, CultureInfo.InvariantCulture).ToString("F3", CultureInfo.InvariantCulture),
                SalesUOM = delivery.material_uom
            };
        }

        /// <summary>
        /// Builds the Impress cancel placeholder with quantity "0.000" and the current local date.
        /// Its time uses "HHmmssff", eight digits including hundredths, where other lines use six.
        /// GasCode carries the cancel marker, and Empty and Manualentered are left unset.
        /// </summary>
        private DeliverNonSerialsItem TripDeliveryCancelConstructNICCItem()
        {
            string dateText = string.Empty;
            string timeText = string.Empty;
            DeliverNonSerialsItem deliverSingleItem = new DeliverNonSerialsItem();

            deliverSingleItem.Qty = Convert.ToDouble("0", CultureInfo.InvariantCulture).ToString("F3", CultureInfo.InvariantCulture);
            dateText = DateTime.Now.ToString(CommonBase.Date);

            deliverSingleItem.Dateofevent = dateText;
            timeText = DateTime.Now.ToString("HHmmssff");

            deliverSingleItem.Timeofevent = timeText;
            deliverSingleItem.UTC = CommonBase.LocalUTCOffset;
            deliverSingleItem.GasCode = "DELIVERY CANCELLED";

            return deliverSingleItem;
        }
    }
}
