using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Collections;
using Newtonsoft.Json;
using Draravo.LiMA_NG.Model;
using System.Globalization;
using Draravo.LiMA_NG.Common;
using Draravo.LiMA_NG.DataAccess;
using Draravo.LiMA_NG.Business.DataObjects;
using Serilog;
using Draravo.LiMA_NG.Common.LiMA_NGExceptions;
using Product = Draravo.LiMA_NG.Business.DataObjects.Product;

namespace Draravo.LiMA_NG.Business.Delivery
{
    /// <summary>
    /// The container for delivery entities. Also, it takes care of delivery serialization.
    /// </summary>
    public class Delivery
    {
        /// <summary>
        /// Getter for the delivery object as stored in the database 
        /// </summary>
        public Model.Delivery RawDeliveryData { get; private set; }

        override public string ToString()
        {
            if (RawDeliveryData == null)
                return "Null / not loaded / uninitialized delivery";

            return string.Format("Delivery id = {0} num = {1} refnum = {2}", 
                RawDeliveryData.id, RawDeliveryData.delivery_number, RawDeliveryData.reference_number);
        }

        /// <summary>
        /// Instantiate a delivery from the given database object.
        /// </summary>
        protected Delivery(Model.Delivery d)
        {
            RawDeliveryData = d;
        }

        /// <summary>
        /// True if delivery is finished
        /// </summary>
        public bool IsFinished
        {
            get
            {
                return RawDeliveryData.delivery_status == "D";
            }
        }

        /// <summary>
        /// True if delivery is cancelled
        /// </summary>
        public bool IsCancelled
        {
            get
            {
                return RawDeliveryData.delivery_status == "C";
            }
        }

        /// <summary>
        /// True if delivery contains unresolved ICCs
        /// </summary>
        public bool HasUnresolvedICC
        {
            get
            {
                // Both "UNKNOWN" and "000000" mark a line whose product could not be resolved.
                return RawDeliveryData.DeliveryItemActual.Find(a => a.material_number == "UNKNOWN" || a.material_number == "000000") != null;
            }
        }


        /// <summary>
        /// True if user made at least one scan on the delivery
        /// </summary>
        public bool InProgress
        {
            get
            {
                return RawDeliveryData.DeliveryItemActual.Count > 0;
            }
        }


        /// <summary>
        /// Easy getter for RawDeliveryData.delivery_number 
        /// </summary>
        public string DeliveryNumber
        {
            get { return RawDeliveryData.delivery_number; }
        }

        /// <summary>
        /// Easy getter for RawDeliveryData.reference_number; 
        /// </summary>
        public string ReferenceNumber
        {
            get { return RawDeliveryData.reference_number; }
        }

        /// <summary>
        /// Easy getter / setter for expected return quantity
        /// </summary>
        public double ReturnQuantityPlanned
        {
            set { RawDeliveryData.planned_quantity_return = value; }
            get { return RawDeliveryData.planned_quantity_return; }
        }

        /// <summary>
        /// Easy getter / setter for expected supply quantity
        /// </summary>
        public double SupplyQuantityPlanned
        {
            set { RawDeliveryData.planned_quantity_supply = value; }
            get { return RawDeliveryData.planned_quantity_supply; }
        }

        /// <summary>
        /// The number of actual supplies entered. If the entry is ICC, the number is based on ICCs not quantity
        /// </summary>
        public double SupplyQuantityActual
        {
            get
            {
                // Every quantity getter walks all actual lines again, so reading several of them
                // repeats the full pass each time.
                int retICC = 0, supICC = 0;
                double retNonICC = 0d, supNonICC = 0d;

                CalculateActualQuantity(out retICC, out retNonICC, out supICC, out supNonICC);
                return (supICC + supNonICC);
            }
        }

        /// <summary>
        /// The number of actual ICC supplies entered.
        /// </summary>
        public int SupplyICCQuantityActual
        {
            get
            {
                int retICC = 0, supICC = 0;
                double retNonICC = 0d, supNonICC = 0d;

                CalculateActualQuantity(out retICC, out retNonICC, out supICC, out supNonICC);
                return supICC;
            }
        }

        public static Model.Resource LoadResource(int deliveryId)
        {
            var res = (new DataAccess.DataAccessManager()).GetResourceByID(deliveryId, "Image");
            // The lookup asks for resources of type "Image" under the delivery id.
            if (res == null)
                throw new KeyNotFoundException(string.Format("Resource with delivery id  {0} not found in the database", deliveryId));

            return res;
        }

        /// <summary>
        /// The number of actual non ICC supplies entered. 
        /// </summary>
        public double SupplyNonICCQuantityActual
        {
            get
            {
                int retICC = 0, supICC = 0;
                double retNonICC = 0d, supNonICC = 0d;

                CalculateActualQuantity(out retICC, out retNonICC, out supICC, out supNonICC);
                return supNonICC;
            }
        }

        /// <summary>
        /// The number of actual returns entered. If the entry is ICC, the number is based on ICCs not quantity
        /// </summary>
        public double ReturnQuantityActual
        {
            get
            {
                int retICC = 0, supICC = 0;
                double retNonICC = 0d, supNonICC = 0d;

                CalculateActualQuantity(out retICC, out retNonICC, out supICC, out supNonICC);
                return (retICC + retNonICC);
            }
        }

        /// <summary>
        /// The number of actual ICC returns entered. 
        /// </summary>
        public int ReturnICCQuantityActual
        {
            get
            {
                int retICC = 0, supICC = 0;
                double retNonICC = 0d, supNonICC = 0d;

                CalculateActualQuantity(out retICC, out retNonICC, out supICC, out supNonICC);
                return retICC;
            }
        }

        /// <summary>
        /// The number of actual non ICC returns entered. 
        /// </summary>
        public double ReturnNonICCQuantityActual
        {
            get
            {
                int retICC = 0, supICC = 0;
                double retNonICC = 0d, supNonICC = 0d;

                CalculateActualQuantity(out retICC, out retNonICC, out supICC, out supNonICC);
                return retNonICC;
            }
        }

        /// <summary>
        /// Calculates the actual quantities for the delivery
        /// </summary>
        /// <param name="retICC"></param>
        /// <param name="retNonICC"></param>
        /// <param name="supICC"></param>
        /// <param name="supNonICC"></param>
        private void CalculateActualQuantity(out int retICC, out double retNonICC, out int supICC, out double supNonICC)
        {
            retICC = 0;
            retNonICC = 0;
            supICC = 0;
            supNonICC = 0;

            // ICC lines carry a barcode and each counts as one unit; other lines add their parsed
            // quantity, and an unparsable quantity adds nothing.
            foreach (var ln in RawDeliveryData.DeliveryItemActual)
            {
                if (!string.IsNullOrEmpty(ln.barcode))
                {
                    if (ln.is_return == 1)
                        retICC++;
                    else
                        supICC++;               
                }
                else
                {
                    double qty = 0d;
                    // This parse uses the current culture, as AdjustQuantity does, so the same text
                    // is read the same way.
                    if (double.TryParse(ln.quantity_actual, out qty))
                    {
                        if (ln.is_return == 1)
                            retNonICC += qty;
                        else
                            supNonICC += qty;                       
                    }
                }
            }
        }

        /// <summary>
        /// Returns a list of entries with a certain barcode.
        /// </summary>
        /// <param name="barcode"></param>
        /// <returns></returns>
        public List<Model.DeliveryItemActual> ScannedBarcode(string barcode)
        {
            return RawDeliveryData.DeliveryItemActual.Where(a => a.barcode == barcode).ToList();
        }

        /// <summary>
        /// Returns true if the delivery already contains the specificed barcode
        /// </summary>
        /// <param name="barcode"></param>
        /// <returns></returns>
        public bool OwnsICC(string barcode)
        {
            return RawDeliveryData.DeliveryItemActual.Find(a => a.barcode == barcode) != null;
        }

        /// <summary>
        /// Returns true if the delivery already contains the barcode and the isReturn flag is fit
        /// </summary>
        /// <param name="barcode"></param>
        /// <param name="isReturn"></param>
        /// <returns></returns>
        public bool OwnsICC(string barcode, int isReturn)
        {
            return RawDeliveryData.DeliveryItemActual.Find(a =>
                a.barcode == barcode &&
                a.is_return == isReturn) != null;
        }

        /// <summary>
        /// Sets the delivery as finished or cancelled (D or C).
        /// </summary>
        public async Task MarkAs(string status, bool serialize = true)
        {
            // The serialize argument is ignored; the delivery is always written.
            RawDeliveryData.delivery_status = status;
            await Serialize();
        }

        /// <summary>
        /// Factory method to load by delivery number. 
        /// </summary>
        public static async Task<Delivery> LoadByNumber(string deliveryNumber)
        {
            var rawDeliveryData = DataAccessManager.GetDeliveryByNumber(deliveryNumber);
            if (rawDeliveryData == null)
                throw new KeyNotFoundException("Delivery with number " + deliveryNumber + " not found in the database");

            await InflateDelivery(rawDeliveryData);
            return new Delivery(rawDeliveryData);
        }

        /// <summary>
        /// Factory method to load delivery by reference number.
        /// </summary>
        public static async Task<Delivery> LoadByReference(string referenceNumber)
        {
            var rawDeliveryData = await DataAccessManager.GetDeliveryByReference(referenceNumber);
            if (rawDeliveryData == null)
                throw new KeyNotFoundException("Delivery with reference " + referenceNumber + " not found in the database");

            await InflateDelivery(rawDeliveryData);
            return new Delivery(rawDeliveryData);
        }

        /// <summary>
        /// Takes care of additional data for actual items
        /// </summary>
        /// <param name="d"></param>
        /// <returns></returns>
        static private async Task InflateDelivery(Model.Delivery d)
        {
            if (d != null && d.DeliveryItemActual != null)
                foreach (var item in d.DeliveryItemActual)
                {
                    try
                    {
                        var prod = await Product.GetProductById(item.material_id);
                        // Code "000000" is stored as "UNKNOWN" so the unresolved checks match it;
                        // a missing product only logs a warning and leaves the line as it was.
                        item.material_number = prod.Code == "000000" ? "UNKNOWN" : prod.Code;
                        item.material_description = prod.Description;
                        item.material_uom = prod.UOM;
                        item.gascode_type = prod.GasCodeType;
                    }
                    catch (MaterialNotFoundException)
                    {
                        NGLog.Logger().Warning(string.Format("Data inconsistency! Product with material id {0} could not be found!", item.material_id));
                    }
                }
        }

        /// <summary>
        /// Returns a new delivery object.
        /// Get an id from the database, if serialized the new delivery id is 
        /// set.
        /// </summary>
        public static async Task<Delivery> CreateNew(
            string deliveryNumber, string referenceNumber, int deliveryTypeID, int isManual)
        {
            var rawDelivery = await DataAccessManager.CreateNewDelivery(deliveryNumber, referenceNumber, deliveryTypeID, isManual);
            return new Delivery(rawDelivery);
        }

        /// <summary>
        /// Seralizes the delivery object into the database. 
        /// </summary>
        /// <returns></returns>
        public async Task Serialize()
        {
            await DataAccessManager.WriteDelivery(RawDeliveryData);
        }

        /// <summary>
        /// Get the signature pad delivery. It has to be stored in the database right away to be
        /// recognized by the receipt printing mechanism.
        /// This will not change the delivery id.
        /// </summary>
        /// <returns></returns>
        public static async Task<Delivery> GetSignaturePadDelivery(string deliveryNumber)
        {
            var res = DataAccessManager.GetDeliveryByNumber(deliveryNumber);
            if(res == null)
            {
                // The signature pad delivery is created with fixed reference "SIGNPADDEL", type 12
                // and the manual flag set, and is only created once per number.
                res = await DataAccessManager.CreateNewDelivery(deliveryNumber, "SIGNPADDEL", 12, 1);
            }
            return new Delivery(res);
        }

        /// <summary>
        /// Sets the print out flag for the delivery
        /// </summary>
        /// <param name="flag"></param>
        /// <returns></returns>
        public async Task SetReceiptPrintedOut(bool flag)
        {
            RawDeliveryData.is_printed = flag == true ? 1 : 0;
            await DataAccessManager.SetReceiptPrintedOut(RawDeliveryData.id, flag);
        }

        /// <summary>
        /// Adds an additional item to the list of items in a delivery
        /// Note that the new item is instantly persisted in the database
        /// </summary>
        /// <param name="i"></param>
        public void AddItem(DeliveryItemActual i, bool isPaperLessDelivery)
        {
            // The line is linked to this delivery and written to the store before the start event
            // is run on a background task.
            RawDeliveryData.DeliveryItemActual.Add(i);
            i.delivery_id = RawDeliveryData.id;
            DataAccessManager.Add<DeliveryItemActual>(i);

            //paragon event for delivery start
            Task.Run(() => CaptureDeliveryStartEvent(i, isPaperLessDelivery));

            if (isPaperLessDelivery)
            {
                // Any scan on a paperless delivery sets its status to "P".
                new DataAccessManager().UpdateStatus(Convert.ToInt32(RawDeliveryData.id), "P");
                NGLog.Logger().Information("Updated Delivery with DeliveryNumber " + RawDeliveryData.delivery_number + " Status to P");
            }
        }

        /// <summary>
        /// Paragon event capturing for the first barcode scan in Paperless delivery
        /// </summary>
        /// <param name="i"></param>
        /// <param name="isPaperLessDelivery"></param>
        public void CaptureDeliveryStartEvent(DeliveryItemActual i, bool isPaperLessDelivery)
        {
            bool eventConfigFlag = ConfigurationManager.Instance.checkByKeyInSection("Common", "ParagonEventCapturing", "Yes");
            if (isPaperLessDelivery && eventConfigFlag)
            {
                // The stored flag lets the delivery start event fire only once per delivery,
                // however many scans follow.
                if (!(new DataAccessManager()).IsDeliveryStartParagonEventCaptured(i.delivery_id))
                {
                    (new DataAccessManager()).UpdateDeliveryStartEvent(i.delivery_id);
                    ParagonEventHandler.ParagonEventManager.Instance.GenerateEvent(EventType.DeliveryStart, RawDeliveryData.delivery_number);
                }
            }
        }

        /// <summary>
        /// Adds an entry to the set of planned items. The item is instantly persisted in the database if the primary key is empty.
        /// </summary>
        /// <param name="plannedItems"></param>
        /// <returns></returns>
        public async Task AddOrUpdateItem(DeliveryItemPlanned plannedItems)
        {
            // The item is always appended to the in-memory list, even when it is an update of a
            // line already held there.
            RawDeliveryData.DeliveryItemPlanned.Add(plannedItems);
            plannedItems.delivery_id = RawDeliveryData.id;

            await DataAccessManager.AddOrUpdate<DeliveryItemPlanned>(plannedItems);
        }

        /// <summary>
        /// Adjust the quantity of an item. If i is null, does nothing.
        /// Updates the DB if i is persisted.
        /// </summary>
        /// <param name="i"></param>
        /// <param name="quantity"></param>
        public void AdjustQuantity(DeliveryItemActual i, double quantity, bool isPaperLessDelivery)
        {
            if (i != null)
            {
                double qty;
                if (double.TryParse(i.quantity_actual, out qty))
                    qty += quantity;
                else
                {
                    // An unparsable stored quantity is replaced with the adjustment itself, or 1
                    // when the adjustment is zero or negative.
                    qty = quantity > 0 ? quantity : 1;
                    NGLog.Logger().Warning(string.Format("Failed to parse quantity of DeliveryItemActual instance for material {0}, instance id {1}, delivery id {2}. The quantity is set to {3}", i.material_number, i.id, i.delivery_id, qty));
                }

                // ToString uses the current culture, as does the parse above, so the stored text
                // is read back the same way.
                i.quantity_actual = qty.ToString();
                DataAccessManager.Update<DeliveryItemActual>(i);

                //paragon event for delivery start
                Task.Run(() => CaptureDeliveryStartEvent(i, isPaperLessDelivery));
            }
        }

        /// <summary>
        /// Set the quantity of an existing item. If i is null, does not nothing.
        /// </summary>
        /// <param name="i"></param>
        /// <param name="quantity"></param>
        public async Task UpdateQuantity(DeliveryItemActual i, double quantity)
        {
            if (i != null)
            {
                i.quantity_actual = quantity.ToString();
                await DataAccessManager.Update<DeliveryItemActual>(i);
            }

        }

        /// <summary>
        /// Returns a list of all unresolved iccs
        /// </summary>
        /// <returns></returns>
        public List<string> GetUnresolvedICC()
        {
            List<string> retVal = new List<string>();

            foreach (var ln in RawDeliveryData.DeliveryItemActual)
            {
                if (!string.IsNullOrEmpty(ln.barcode))
                    if(ln.material_number == "UNKNOWN" || ln.material_number == "000000")
                        retVal.Add(ln.barcode);
            }
            return retVal;
        }

        /// <summary>
        /// Factory method to find an item based on the given parameters. Quantity is not taken into consideration
        /// </summary>
        /// <param name="productCode"></param>
        /// <param name="materialType"></param>
        /// <param name="isReturn"></param>
        /// <param name="reasonCode"></param>
        /// <returns></returns>
        public DeliveryItemActual FindItem(string productCode, string materialType, int isReturn = 0, int? reasonCode = null)
        {
            
            // With a reason code the line must also match that reason; without one, the reason
            // code of the line is ignored.
            return RawDeliveryData.DeliveryItemActual.Find(a =>
                (reasonCode == null &&
            a.material_number == productCode &&
            a.is_return == isReturn &&
            a.material_type.Equals(materialType)) || (reasonCode != null &&
            a.material_number == productCode &&
            a.is_return == isReturn && (a.reason_code_id == reasonCode.Value) &&
            a.material_type.Equals(materialType)));
        }

        /// <summary>
        /// Deletes the delivery
        /// </summary>
        public async Task Delete()
        {
            await new DataAccessManager().DeleteDelivery(RawDeliveryData.id);
            // After deletion the raw data is null, so every member except ToString will throw on
            // this instance.
            RawDeliveryData = null;
        }

        public async Task<Dictionary<string, object>> ResolveBarcodeMaterials(IEnumerable<Model.BarcodeMaterial> bms)
        {
            if (bms == null)
                throw new InvalidOperationException("Invalid data supplied for barcode - material resolution!");

            List<DeliveryItemActual> needToBeUpdated = new List<DeliveryItemActual>();

            foreach (var bm in bms)
            {
                await UpdateBarcode(needToBeUpdated, bm.MaterialCode, bm.BarcodeNo);
            }
                        
            await DataAccessManager.AddOrUpdateAll<DeliveryItemActual>(needToBeUpdated);

            Dictionary<string, object> retVal = new Dictionary<string, object>();
            retVal.Add("UpdateLoadTable", needToBeUpdated);
            return retVal;
        }

        /// <summary>
        /// Resolves the material of the actual items carrying the given barcode
        /// </summary>
        /// <param name="materialNumber"></param>
        /// <param name="serialNumber"></param>
        /// <param name="contentType"></param>
        /// <param name="needToRemove"></param>
        /// <param name="deletedBarcodeList"></param>
        /// <returns></returns>
        private async Task UpdateBarcode(List<DeliveryItemActual> needToBeUpdated, string materialNumber, string serialNumber, string contentType = null,
            int batchId = 0, string batchNumber = null, bool needToRemove = false, List<string> deletedBarcodeList = null, List<string> unplannedMaterials = null)
        {
            var dataAccess = new DataAccessManager();

            if (!string.IsNullOrEmpty(materialNumber))
            {
                if (ConfigurationManager.Instance.ConfiguredBackendType.IsImpress)
                {
                    // The Impress backend is compared without leading zeros, so both numbers are
                    // trimmed before lookup and matching, e.g. "000123" becomes "123".
                    materialNumber = materialNumber.TrimStart(new char[] { '0' });
                    serialNumber = serialNumber.TrimStart(new char[] { '0' });
                }

                if (!string.IsNullOrEmpty(contentType))
                {
                    // Container type codes map to three units: 01, 04 and 08 give BUN; 02, 05, 06,
                    // 07, 32 and 33 give CYL; any other non-empty code gives PAL.
                    if (contentType == "01" || contentType == "04" || contentType == "08")
                        contentType = "BUN";
                    else if (contentType == "02" || contentType == "05" || contentType == "06" || contentType == "07" ||
                        contentType == "32" || contentType == "33")
                        contentType = "CYL";
                    else
                        contentType = "PAL";                    
                }
                else
                    contentType = string.Empty;

                // The material passed in is used as the template when the product number is not
                // yet known locally, so unknown numbers resolve to an ICC product of type "i".
                var p = await Product.GetProductByNumber(materialNumber, true, true,
                new Material() { icc_container = 1, material_type = "i", f_e_id = string.Empty, sales_uom = string.Empty, volume_uom = string.Empty });

                // FindAll never returns null, so the null check always passes; an unknown barcode
                // yields an empty list and the loop below does nothing.
                var item = RawDeliveryData.DeliveryItemActual.FindAll(a => a.barcode == serialNumber);
                if (item != null && p.IsICC)
                {
                    // Only the first planned supply line for this material is linked; planned
                    // return lines are never used as the link target.
                    var itemToChange = RawDeliveryData.DeliveryItemPlanned.FirstOrDefault(x => x.material_id == p.Id && x.is_return == 0);

                    foreach (var it in item)
                    {
                        // A material counts as unplanned only when no planned supply line exists
                        // and a scanned line for it is a supply; each code is listed once.
                        if (itemToChange == null && unplannedMaterials != null && !unplannedMaterials.Contains(p.Code))
                        {
                            if (it.is_return.Value != 1)
                            {
                                unplannedMaterials.Add(p.Code);
                            }
                        }
                        // Expired supply lines are deleted from the store and skipped, so they are
                        // never given the resolved material; return lines with the same barcode
                        // are still resolved.
                        if (needToRemove)
                        {
                            if (it.is_return.Value != 1)
                            {
                                dataAccess.deleteBarcode(it.delivery_id, it.is_return.Value, it.barcode);
                                continue;
                            }
                        }

                        // A barcode that reaches this point was not deleted, so it is taken off
                        // the expired list that the caller reports.
                        if (deletedBarcodeList != null && deletedBarcodeList.Contains(it.barcode))
                        {
                            deletedBarcodeList.Remove(it.barcode);
                        }

                        if (itemToChange != null)
                        {
                            it.planned_delivery_item_id = itemToChange.id;
                        }
                        it.material_id = p.Id;
                        it.material_description = p.Description;
                        it.material_number = p.Code;
                        it.material_type = "i";
                        it.material_uom = p.UOM;
                        it.uom = contentType;
                        it.batch_id = batchId;
                        it.batch_number = batchNumber;
                        // Each resolved line is added once to the update list.
                        needToBeUpdated.Add(it);
                    }
                }                
            }            
        }

        public void GetQuantityExceededMaterials(List<DeliveryItemActual> actualItems, Dictionary<int, string> quantityExceededMaterials, List<string> unplannedMaterials)
        {
            // Only supply lines are checked, once per material id; lines whose material is
            // reported as unplanned are left out.
            foreach (var material in actualItems.Where(x => !unplannedMaterials.Contains(x.material_number) && x.is_return == 0).Select(x => x.material_id).Distinct().ToList())
            {
                // Quantities are summed as float over all supply lines of the delivery, not just
                // the resolved ones; e.g. planned 5 and actual 6 gives the entry "5/6".
                var actual = RawDeliveryData.DeliveryItemActual.Where(x => x.material_id == material && x.is_return == 0).Sum(s => Convert.ToSingle(s.quantity_actual));
                var planned = RawDeliveryData.DeliveryItemPlanned.Where(x => x.material_id == material && x.is_return == 0).Sum(s => Convert.ToSingle(s.quantity));

                if (actual > planned)
                {
                    // Dictionary.Add throws if the caller passes a dictionary that already holds
                    // this material id.
                    quantityExceededMaterials.Add(material, string.Format("{0}/{1}", planned, actual));
                }
            }
        }

        /// <summary>
        /// Finds the minimum of all expiry date for batch expiry date, 
        /// valveExpiryDate1 and valveExpiryDate2.
        /// </summary>
        /// <param name="dataToCheckExpiry"></param>
        public DateTime? FindMinDateForExpiryCheck(Model.DT_CylinderResponseContainer dataToCheckExpiry)
        {
            List<DateTime> date = new List<DateTime>();
            // Values containing "0001-01-01" are DateTime.MinValue placeholders and are ignored so
            // they do not become the minimum.
            if (!string.IsNullOrEmpty(dataToCheckExpiry.BatchExpiryDate)
                && !dataToCheckExpiry.BatchExpiryDate.Contains("0001-01-01"))
            {
                date.Add(Convert.ToDateTime(dataToCheckExpiry.BatchExpiryDate));
            }
            if (!string.IsNullOrEmpty(dataToCheckExpiry.ValveExpiryDate1)
                && !dataToCheckExpiry.ValveExpiryDate1.Contains("0001-01-01"))
            {
                date.Add(Convert.ToDateTime(dataToCheckExpiry.ValveExpiryDate1));
            }
            if (!string.IsNullOrEmpty(dataToCheckExpiry.ValveExpiryDate2)
                && !dataToCheckExpiry.ValveExpiryDate2.Contains("0001-01-01"))
            {
                date.Add(Convert.ToDateTime(dataToCheckExpiry.ValveExpiryDate2));
            }
            if (date.Count > 0)
            {
                // Returns the earliest of the known dates, or null when none of the three is set.
                return (from d in date select d).Min(x => x);
            }
            return null;
        }

        public async Task<Dictionary<string, object>> ResolveBarcodeForCylinderLookUp(Model.DT_CylinderResponseContainer[] barcodeMaterials)
        {
            if (barcodeMaterials == null)
                throw new InvalidOperationException("Invalid data supplied for barcode - material resolution!");

            List<DeliveryItemActual> needToBeUpdated = new List<DeliveryItemActual>();
            List<string> unplannedMaterials = new List<string>();
            Dictionary<int, string> quantityExceededMaterials = new Dictionary<int, string>();
            List<DeliveryItemActual> cylinderDateExpiredMaterials = new List<DeliveryItemActual>();
            List<string> deletedBarcodeList = new List<string>();


            string expiredCylinderBarcodes = string.Empty;
            bool CheckCylinderMaintenanceDate = ConfigurationManager.Instance.checkByKeyInSection("LiMATrip", "CheckCylinderMaintenanceDate", "Yes");
            foreach (var bm in barcodeMaterials)
            {
                //Check if cylinder is expired.
                // Do not updates IsICC to TRUE for expired cylinders.
                bool needToRemove = false;
                if (ConfigurationManager.Instance.ConfiguredBackendType.IsImpress)
                {
                    DateTime? expDate = FindMinDateForExpiryCheck(bm);
                    // Compare below 1 means the earliest expiry is at or before now, so a date
                    // equal to the current instant already counts as expired.
                    if (expDate != null && (DateTime.Compare(Convert.ToDateTime(expDate).ToUniversalTime(), DateTime.Now.ToUniversalTime()) < 1))
                    {
                        needToRemove = true;
                        // The serial is stored trimmed so that it matches the trimmed barcode that
                        // UpdateBarcode later removes from this list.
                        deletedBarcodeList.Add(bm.SerialNumber.TrimStart(new char[] { '0' }));
                    }
                    else if (CheckCylinderMaintenanceDate && !string.IsNullOrEmpty(bm.CylinderInspectionDateNext) && !bm.CylinderInspectionDateNext.Contains("0001-01-01")
                        && (DateTime.Compare(Convert.ToDateTime(bm.CylinderInspectionDateNext).ToUniversalTime(), DateTime.Now.ToUniversalTime()) < 1)
                        && RawDeliveryData.DeliveryItemActual.FirstOrDefault(x => x.barcode == bm.SerialNumber.TrimStart(new char[] { '0' })).is_return == 0)
                    {
                        var prod = await Product.GetProductByNumber(bm.MaterialNumber, true, true,
                        new Material() { icc_container = 1, material_type = "i", f_e_id = string.Empty, sales_uom = string.Empty, volume_uom = string.Empty });
                        DeliveryItemActual di = new DeliveryItemActual()
                        {
                            material_number = bm.MaterialNumber.TrimStart(new char[] { '0' }),
                            barcode = bm.SerialNumber.TrimStart(new char[] { '0' }),
                            batch_id = bm.batch_id,
                            batch_number = bm.BatchNumber,
                            delivery_id = RawDeliveryData.id,
                            material_id = prod.Id
                        };
                        cylinderDateExpiredMaterials.Add(di);
                        // Skipping UpdateBarcode leaves the scanned line unresolved and out of the
                        // update list.
                        continue;
                    }
                }

                await UpdateBarcode(needToBeUpdated, bm.MaterialNumber, bm.SerialNumber, bm.ContainerType,
                    bm.batch_id, bm.BatchNumber, needToRemove, deletedBarcodeList, unplannedMaterials);
            }

            // Nothing is written when no line was resolved.
            if (needToBeUpdated.Count > 0)
            {
                await DataAccessManager.AddOrUpdateAll<DeliveryItemActual>(needToBeUpdated);
            }
            if (deletedBarcodeList.Count > 0)
            {
                expiredCylinderBarcodes = String.Join(",", deletedBarcodeList);
            }
            // This runs after the loop so that unplannedMaterials is complete and unplanned
            // materials are excluded from the exceeded check.
            GetQuantityExceededMaterials(needToBeUpdated, quantityExceededMaterials, unplannedMaterials);
            Dictionary<string, object> retVal = new Dictionary<string, object>();
            retVal.Add("ExpiredCylinderBarcodes", expiredCylinderBarcodes);
            retVal.Add("UpdateLoadTable", needToBeUpdated);
            retVal.Add("UnplannedItems", unplannedMaterials.Count() > 0 ? string.Join(",", unplannedMaterials) : string.Empty);
            retVal.Add("QuantityExceededItems", quantityExceededMaterials);
            retVal.Add("EnableUnplannedMaterialPopup", ConfigurationManager.Instance.GetKeyAsBoolOrDefault(String.Join("\\", "LiMATrip", "EnableUnplannedMaterialPopup"), false));
            retVal.Add("ExpiredCylinderMaintainenceDate", cylinderDateExpiredMaterials);
            return retVal;
        }
    }
}
