/*
 * Builds the JSON for a printed trip delivery report from a Delivery record and optional customer
 * and driver signature bitmaps. Process checks the input and passes it to GetTripDeliveryJson.
 * That method has MapTripDeliveryPrintDataCooking run a fixed chain of mappers over one
 * TripDeliveryCooking object, then adds the signatures and cryo batch details and serializes the
 * result with SerializeObject from the base class. Most header and item values come from the tag
 * switch in GetItemValue. Lookups go through the shared da field, settings come from
 * ConfigurationManager.Instance, and the return temp barcode count and the lifeline delivery id
 * come from the TripDeliveryInfo singleton. The footer totals read the supplied and returned item
 * lists, so the item mappers must run before the footer mapper.
 */
using Draravo.LiMA_NG.Business.PrintAndDataCooking;
using Draravo.LiMA_NG.DataAccess;
using Draravo.LiMA_NG.Model;
using System.Collections.Generic;
using System.Linq;
using System;
using System.Text;
using System.Globalization;
using System.IO;
using Draravo.LiMA_NG.Common;

namespace Draravo.LiMA_NG.Business.PrintAndDataCooking
{
    using Delivery = Draravo.LiMA_NG.Model.Delivery;
    /// <summary>
    /// Implements IPrintDataCooking by turning a delivery dictionary into print JSON, and keeps one
    /// DataAccessManager for all lookups made while building a report.
    /// </summary>
    public class TripDeliveryPrintDataCooking : PrintDataCooking, IPrintDataCooking
    {
        /// <summary>
        /// Shared by every lookup in this class and bound to a fixed database file path on device
        /// storage; HasCryoBatchMateials builds its own manager with the parameterless constructor
        /// instead.
        /// </summary>
        DataAccessManager da = new DataAccessManager("/storage/emulated/0/LiMA-NG/DB/ng_global.db");

        /// <summary>
        /// Expects the dictionary to hold the delivery under "dataobject" and, optionally, Android
        /// bitmaps under "signature" and "DriverSignature". Returns an empty string when data is
        /// null or the "dataobject" value is not a Delivery, so other object types produce no JSON
        /// rather than an error.
        /// </summary>
        public string Process(Dictionary<string, object> data)
        {
            string json = string.Empty;

            // The dictionary indexer throws KeyNotFoundException when the "dataobject" key is
            // absent, so the key must exist even when its value is not a Delivery; the is-check
            // also rejects a null value.
            if (data != null && (data["dataobject"] is Delivery))
            {
               json = GetTripDeliveryJson(data);
            }
            return json;
        }
        /// <summary>
        /// this method will convert json to object and construct object to json
        /// </summary>
        /// <param name="data"> taking object which containts information of the delivery and signature details</param>
        /// <returns>Json data for the trip delivery report for print</returns>
        private string GetTripDeliveryJson(Dictionary<string, object> data)
        {
            string json = string.Empty;
            // Mapping runs first so that tripmodel.TripDelivery exists before the signature and
            // cryo batch fields below are written onto it.
            TripDataCookingModel tripmodel = MapTripDeliveryPrintDataCooking(data["dataobject"] as Delivery);

            // ContainsKey guards the indexer, so the customer signature is optional; the value
            // must be an Android Bitmap for the cast to give an object to compress.
            if (data.ContainsKey("signature") && data["signature"] != null)
            {
                using (var imgMemoryStream = new MemoryStream())
                {
                    (data["signature"] as Android.Graphics.Bitmap).Compress(Android.Graphics.Bitmap.CompressFormat.Png, 0, imgMemoryStream);
                    // The bitmap is written as PNG into memory and stored as a Base64 string, so
                    // the image travels inside the JSON text; PNG is lossless, so the quality
                    // argument of 0 does not degrade it.
                    tripmodel.TripDelivery.CustomerSignature = System.Convert.ToBase64String(imgMemoryStream.ToArray());
                }
            }

            // Cryo batch details are added only when a configured cryo material is planned on the
            // delivery; otherwise the expiry and number fields keep their defaults.
            if (HasCryoBatchMateials())
            {
                BatchManagementDA datamanagement = new BatchManagementDA();
                // Looks up the batch stored under the fixed name "CryoBatch"; a null result leaves
                // both cryo fields unset rather than failing.
                Batch cryobatch = datamanagement.GetBatchDetais("CryoBatch");
                if (cryobatch != null)
                {
                    tripmodel.TripDelivery.CryoBatchExpiry = cryobatch.batch_expiry_date;
                    tripmodel.TripDelivery.CryoBatchNumber = cryobatch.batch_number;
                }
            }

            //Adding driver sign image in Json
            if (data.ContainsKey("DriverSignature") && data["DriverSignature"] != null)
            {
                using (var imgMemoryStream = new MemoryStream())
                {
                    (data["DriverSignature"] as Android.Graphics.Bitmap).Compress(Android.Graphics.Bitmap.CompressFormat.Png, 0, imgMemoryStream);
                    // The driver signature goes through the same PNG-to-Base64 path as the
                    // customer signature and is likewise optional.
                    tripmodel.TripDelivery.DriverSignature = System.Convert.ToBase64String(imgMemoryStream.ToArray());
                }
            }
            // Serialization happens last so that the late additions, signatures and cryo batch,
            // are included in the output.
            json = SerializeObject(tripmodel);
            return json;
        }

        /// <summary>
        /// Method checks if the delivery contains cryo batch or not
        /// </summary>
        /// <returns> true if it has and false if it has'nt</returns>
        private bool HasCryoBatchMateials()
        {
            // Reads the cryo material setting from the key "LiMATrip\CyroBatchMaterial", built by
            // joining the two parts with a backslash; a missing key yields an empty string.
            string productIntouch = ConfigurationManager.Instance.GetKeyAsStringOrDefault(string.Join("\\", new string[] { "LiMATrip", "CyroBatchMaterial" }), string.Empty);
            DataAccessManager dataAccess = new DataAccessManager();
            // The static GetProductIntouch turns the configured text into the list of material ids
            // to look for.
            List<int> materialIds = DataAccessManager.GetProductIntouch(productIntouch);
            // The Count check short-circuits, so no planned-item query is made when no cryo
            // material ids are configured; otherwise the result is whether the planned items match
            // those ids.
            return materialIds.Count > 0 && dataAccess.GetPlannedItemByMaterialID(materialIds);
        }
        /// <summary>
        /// method will convert object to modal to be used for print data cooking.
        /// It will convert general information, material item information, return item information and footer information
        /// </summary>
        /// <param name="objTripDelivery"> object containing information related to delivery like header information,deliver item information etc</param>
        /// <returns> delivery model which will be used in print data cooking</returns>
        private TripDataCookingModel MapTripDeliveryPrintDataCooking(Delivery objTripDelivery)
        {   
            // The returned model wraps a single TripDeliveryCooking, which each mapper below
            // receives, fills and hands back.
            TripDataCookingModel tripboj = new TripDataCookingModel();
            // Mapper order matters: the footer sums SuppliedItems and ReturnedItems, which only
            // the supply and return mappers fill, so those two must run before
            // GetMappedDeliveryFooter.
            TripDeliveryCooking objTripDeliveryCooking = new TripDeliveryCooking();
            //Header information
            objTripDeliveryCooking = GetMappedDeliveryHeader(objTripDeliveryCooking, objTripDelivery);
            //Supply item
            objTripDeliveryCooking = GetMappedSupplyItem(objTripDeliveryCooking, objTripDelivery);
            //Return item
            objTripDeliveryCooking = GetMappedReturnItem(objTripDeliveryCooking, objTripDelivery);
            //Footer information
            objTripDeliveryCooking = GetMappedDeliveryFooter(objTripDeliveryCooking, objTripDelivery);
            //method to get data for UK Lifeline
            objTripDeliveryCooking = GetMappedUkLifeLine(objTripDeliveryCooking, objTripDelivery);
            //method to get the complaint reasons
            objTripDeliveryCooking = GetMappedComplaintReason(objTripDeliveryCooking, objTripDelivery);
            //Method to get consignor details
            objTripDeliveryCooking = GetMappedConsignorDetails(objTripDeliveryCooking, objTripDelivery);

            //Billto and prescription information
            List<DeliveryText> lstDeliveryText = da.GetDeliveryText(objTripDelivery.id);
            // Delivery texts are read once by delivery id and shared by the bill-to and
            // prescription mappers, each of which skips its field when the list is null or empty.
            objTripDeliveryCooking = GetBillToDetails(objTripDeliveryCooking, objTripDelivery, lstDeliveryText);
            objTripDeliveryCooking = GetPrescriptionInformation(objTripDeliveryCooking, objTripDelivery, lstDeliveryText);
            tripboj.TripDelivery = objTripDeliveryCooking;

            return tripboj;
        }

        /// <summary>
        /// Fills the header through GetItemValue tags. The date comes from the device clock and the
        /// time from the stored delivery time. House number and region are copied straight from
        /// customerInfo, which must therefore be non-null.
        /// </summary>
        private TripDeliveryCooking GetMappedDeliveryHeader(TripDeliveryCooking objTripDeliveryCooking, Delivery objTripDelivery)
        {
            objTripDeliveryCooking.CurrentDate = GetItemValue("$CURRENTDATE", objTripDelivery);
            objTripDeliveryCooking.CurrentTime = GetItemValue("$CURRENTTIME", objTripDelivery);
            objTripDeliveryCooking.DeliveryNo = GetItemValue("$DELIVERYNO", objTripDelivery);
            objTripDeliveryCooking.SalesOrderNo = GetItemValue("$SALESORDERNO", objTripDelivery);
            objTripDeliveryCooking.PurchaseOrderId = GetItemValue("$PURCHASEORDERID", objTripDelivery);
            objTripDeliveryCooking.HeaderCallOff = GetItemValue("$HEADERCALLOFF", objTripDelivery);
            objTripDeliveryCooking.Customer = GetItemValue("$CUSTOMER", objTripDelivery);
            objTripDeliveryCooking.CompName = GetItemValue("$COMPNAME1", objTripDelivery);
            objTripDeliveryCooking.CompName2 = GetItemValue("$COMPNAME2", objTripDelivery);
            objTripDeliveryCooking.CompStreet = GetItemValue("$COMPSTREET1", objTripDelivery);
            objTripDeliveryCooking.CompStreet2 = GetItemValue("$COMPSTREET2", objTripDelivery);
            objTripDeliveryCooking.CompStreet3 = GetItemValue("$COMPSTREET3", objTripDelivery);
            objTripDeliveryCooking.CompStreet4 = GetItemValue("$COMPSTREET4", objTripDelivery);
            objTripDeliveryCooking.CompCity = GetItemValue("$COMPCITY", objTripDelivery);
            objTripDeliveryCooking.CompDistrict = GetItemValue("$COMPDISTRICT", objTripDelivery);
            objTripDeliveryCooking.CompPostalCode = GetItemValue("$COMPPOSTALCODE", objTripDelivery);

            objTripDeliveryCooking.UserId = GetItemValue("$USERID", objTripDelivery);

            objTripDeliveryCooking.SoldToParty = GetItemValue("$SOLDTOPARTY", objTripDelivery);
            objTripDeliveryCooking.ShipToParty = GetItemValue("$SHIPTOPARTY", objTripDelivery);
            // These two fields bypass GetItemValue, so a null value in customerInfo passes through
            // as null instead of becoming an empty string.
            objTripDeliveryCooking.CompHouseNumber = objTripDelivery.customerInfo.house_number;
            objTripDeliveryCooking.CompRegion = objTripDelivery.customerInfo.region;
            return objTripDeliveryCooking;
        }

        private TripDeliveryCooking GetMappedSupplyItem(TripDeliveryCooking objTripDeliveryCooking, Delivery objTripDelivery)
        {

            // Each pass below appends to this same list through GetSupplyMappedDetails, which
            // returns the list it was given.
            List<TripSuppliedItem> lstSuppliedItems = new List<TripSuppliedItem>();

            //these are items that contain normal liquids or items
            List<DeliveryItemActual> supplyItemList = objTripDelivery.DeliveryItemActual.Where(s => s.is_return == 0 && (s.material_type == "i" || s.material_type == "l")).ToList();
            // Items are grouped in three passes, so the printed list shows normal items and
            // liquids first, then dual gas and cylinders, then loan items; rows with any other
            // material_type, or with is_return set, are left out.
            lstSuppliedItems = GetSupplyMappedDetails(lstSuppliedItems, supplyItemList, objTripDelivery);

            //these are items that contain dualgas or cylinders
            supplyItemList = objTripDelivery.DeliveryItemActual.Where(s => s.is_return == 0 && (s.material_type == "n" || s.material_type == "h" || s.material_type == "c")).ToList();
            // Each call removes duplicate material ids only within its own list, so a material
            // whose rows carry types from two groups can appear once per group.
            lstSuppliedItems = GetSupplyMappedDetails(lstSuppliedItems, supplyItemList, objTripDelivery);

            //these are items that are loan items
            supplyItemList = objTripDelivery.DeliveryItemActual.Where(s => s.is_return == 0 && s.material_type == "s").ToList();
            lstSuppliedItems = GetSupplyMappedDetails(lstSuppliedItems, supplyItemList, objTripDelivery);

            // SuppliedItems is replaced only when at least one item was mapped; with none, the
            // property keeps whatever the model starts with, and the footer then sums that.
            if (lstSuppliedItems != null && lstSuppliedItems.Count > 0)
            {
                objTripDeliveryCooking.SuppliedItems = lstSuppliedItems;
            }
            return objTripDeliveryCooking;
        }

        /// <summary>
        /// Mirrors GetMappedSupplyItem for rows whose is_return equals 1, using the same three type
        /// groups in the same order, and fills ReturnedItems only when something was mapped.
        /// </summary>
        private TripDeliveryCooking GetMappedReturnItem(TripDeliveryCooking objTripDeliveryCooking, Delivery objTripDelivery)
        {
            List<TripReturnedItem> lstReturnItems = new List<TripReturnedItem>();

            //these are items that contain normal liquids or items
            List<DeliveryItemActual> deliveryItemActual = objTripDelivery.DeliveryItemActual.Where(s => s.is_return == 1 && (s.material_type == "i" || s.material_type == "l")).ToList();
            // Like the supply side, each call returns the list it was given with the newly mapped
            // returned items appended.
            lstReturnItems = GetReturnMappedDetails(lstReturnItems, deliveryItemActual, objTripDelivery);

            //these are items that contain dualgas or cylinders
            deliveryItemActual = objTripDelivery.DeliveryItemActual.Where(s => s.is_return == 1 && (s.material_type == "n" || s.material_type == "h" || s.material_type == "c")).ToList();
            lstReturnItems = GetReturnMappedDetails(lstReturnItems, deliveryItemActual, objTripDelivery);

            //these are items that are loan items
            deliveryItemActual = objTripDelivery.DeliveryItemActual.Where(s => s.is_return == 1 && s.material_type == "s").ToList();
            lstReturnItems = GetReturnMappedDetails(lstReturnItems, deliveryItemActual, objTripDelivery);

            if (lstReturnItems != null && lstReturnItems.Count > 0)
            {
                objTripDeliveryCooking.ReturnedItems = lstReturnItems;
            }
            return objTripDeliveryCooking;
        }

        /// <summary>
        /// Builds the shipped and returned totals and the footer names. Example: a supplied type i
        /// item with quantity 4 and one n row of 6 give supplySum 10 and nonSerialItemCountSupply
        /// 6, so the serial count excluding temp barcodes is 4 and QtyTotalShp is 4 + 0 + 6 = 10.
        /// The supply temp barcode count is always 0 here, so QtyTotalTTShp prints "0".
        /// </summary>
        private TripDeliveryCooking GetMappedDeliveryFooter(TripDeliveryCooking objTripDeliveryCooking, Delivery objTripDelivery)
        {
            //this supply summation will supplied item sums
            double supplySum = objTripDeliveryCooking.SuppliedItems.Sum(item => Convert.ToDouble(item.Quantity));
            //temporary barcode count for supplied items
            double tempBarcodeCount = 0;
            //variable non serials item count for supply item
            double nonSerialItemCountSupply = objTripDelivery.DeliveryItemActual.Where(s => s.is_return == 0 && (s.material_type == "n" || s.material_type == "h" || s.material_type == "c")).Sum(item => Convert.ToDouble(item.quantity_actual));
            //this is supply summation for items other then non serials that is serialsexcTT
            double serialExcTTSuppliedDetails = supplySum - nonSerialItemCountSupply;
            // The return temp barcode count comes from the shared TripDeliveryInfo instance, not
            // from the delivery rows, so it must already reflect this delivery when printing.
            TripDeliveryInfo tripDeliveryInfo = TripDeliveryInfo.Instance;
            //this return summation will return item summation
            double returnSum = objTripDeliveryCooking.ReturnedItems.Sum(item => Convert.ToDouble(item.Quantity));
            //variable which will keep track of temporary barcodes count
            double returnTempBarcodeCount = tripDeliveryInfo.tempBarcodeCount;
            //variable to keep track of non serial incoming
            double nonSerialsIncomingCount = objTripDelivery.DeliveryItemActual.Where(s => s.is_return == 1 && (s.material_type == "n" || s.material_type == "h" || s.material_type == "c")).Sum(item => Convert.ToDouble(item.quantity_actual));
            //this is return summation for items other then non serials and temporary barcodes that is serialsexcTT
            double serialExcTTReturnedDetails = returnSum - nonSerialsIncomingCount - returnTempBarcodeCount;


            // Totals are printed with double.ToString, which uses the current culture for any
            // decimal separator.
            objTripDeliveryCooking.QtyTotalSerialExTTShp = serialExcTTSuppliedDetails.ToString();
            objTripDeliveryCooking.QtyTotalTTShp = tempBarcodeCount.ToString();
            objTripDeliveryCooking.QtyTotalNonSerialsShp = nonSerialItemCountSupply.ToString();
            //total outgoing count for temp barcode, non serials and serial materials other then temp barcodes are added.
            objTripDeliveryCooking.QtyTotalShp = Convert.ToString(serialExcTTSuppliedDetails + tempBarcodeCount + nonSerialItemCountSupply);


            // The returned serial count prints as "0" when the subtraction gives zero or less.
            // Example: returnSum 5, non-serial 2 and temp barcodes 1 give "2", while returnSum 3,
            // non-serial 3 and temp barcodes 1 give -1, which prints "0".
            if (serialExcTTReturnedDetails > 0)
            {
                objTripDeliveryCooking.QtyTotalSerialExTTRet = serialExcTTReturnedDetails.ToString();
            }
            else
            {
                objTripDeliveryCooking.QtyTotalSerialExTTRet = "0";
            }

            objTripDeliveryCooking.QtyTotalTTRet = returnTempBarcodeCount.ToString();
            objTripDeliveryCooking.QtyTotalNonSerialsRet = nonSerialsIncomingCount.ToString();
            //total incoming count for temp barcode, non serials and serial materials other then temp barcodes are added.
            objTripDeliveryCooking.QtyTotalRet = Convert.ToString(serialExcTTReturnedDetails + returnTempBarcodeCount + nonSerialsIncomingCount);
            //summation ends here            

            objTripDeliveryCooking.NextDueDeliveryDate = GetItemValue("$NEXTDUEDELIVERYDATE", objTripDelivery);
            // The signer name comes from stored sign data with a fallback, and the driver name
            // comes from the logged-in user in configuration.
            objTripDeliveryCooking.CustName = GetItemValue("$CUSTNAME", objTripDelivery);
            objTripDeliveryCooking.DriverName = GetItemValue("$DRIVERNAME", objTripDelivery);

            // Missing not-available texts print as empty strings rather than null.
            objTripDeliveryCooking.CustNotAvailable1 = GetItemValue("$CUSTNOTAVAILABLE1", objTripDelivery);
            objTripDeliveryCooking.CustNotAvailable2 = GetItemValue("$CUSTNOTAVAILABLE2", objTripDelivery);
            return objTripDeliveryCooking;
        }
        /// <summary>
        /// Method will return the Complaint reasons linked for the Delivery Id
        /// </summary>
        /// <param name="objTripDeliveryCooking"></param>
        /// <param name="objTripDelivery"></param>
        /// <returns></returns>
        private TripDeliveryCooking GetMappedComplaintReason(TripDeliveryCooking objTripDeliveryCooking, Delivery objTripDelivery)
        {
            // Collects one printed reason per distinct reason description across all actual items,
            // supplied and returned alike.
            List<DeliveryItemActual> lstActualItems = objTripDelivery.DeliveryItemActual;
            List<string> reasonDescriptions = new List<string>();
            if (lstActualItems != null && lstActualItems.Count > 0)
            {
                // Called once before the loop; its return value is not used here.
                da.getDifotCodeData();
                foreach (DeliveryItemActual item in lstActualItems)
                {
                    // Each item's reason_code_id is resolved to reason text, and items whose code
                    // yields null are skipped.
                    ReasonCodeText codeText =  da.GetReasonCodeData(item.reason_code_id);
                    // Duplicates are removed by description only, so two items with different
                    // codes but the same description print once, with the first item's code.
                    if (codeText != null && !reasonDescriptions.Contains(codeText.description))
                    {
                        reasonDescriptions.Add(codeText.description);
                        dynamic expandoObj = new System.Dynamic.ExpandoObject();
                        // On an Intouch backend the line reads as the item's complaint reason
                        // code, a dash and the description; other backends print the description
                        // alone. The ExpandoObject gives each serialized entry a single Reason
                        // property.
                        expandoObj.Reason = ConfigurationManager.Instance.ConfiguredBackendType.IsIntouch ? $"{item.complaintReasonCode} - {codeText.description}" : codeText.description;
                        objTripDeliveryCooking.ComplaintReasons.Add(expandoObj as System.Dynamic.ExpandoObject);
                    }
                }
            }
            return objTripDeliveryCooking;
        }
        /// <summary>
        /// this method will map the correct value to json.Find the Item to the passed value, and using switch case will call the individual method to get the value
        /// </summary>
        /// <param name="item">Tag for the value to be retrived</param>
        /// <param name="delivery">Delivery object</param>
        /// <param name="materialItem">delivery items fetch using DeliveryId</param>
        /// <returns>Value that has to be printed for the tag.</returns>
        string GetItemValue(string item, Delivery delivery, DeliveryItemActual materialItem = null)
        {
            //declare a variable of type material,delivery and dangerous good
            Material material = new Material();
            // Carriage returns are removed and the tag is upper-cased before matching, so
            // "$deliveryno\r" resolves like "$DELIVERYNO"; any unknown tag falls through to an
            // empty string.
            item = item.Replace("\r", "");
            switch (item.ToUpper())
            {
                case "$CURRENTDATE":
                    // The format comes from the "Common\DateFormat" setting, which defaults to
                    // two-digit day, two-digit month and four-digit year separated by dots, and is
                    // applied to the current device time, not a stored delivery date.
                    string dateFormat = ConfigurationManager.Instance.GetKeyAsStringOrDefault("Common\\DateFormat", "dd.MM.yyyy");
                    return DateTime.Now.ToString(dateFormat);
                case "$DELIVERYNO":
                    return delivery.delivery_number;
                case "$CURRENTTIME":
                    // The time comes from the stored delivery time through GetDeliveryDateTime,
                    // and from the clock only when that stored value cannot be parsed.
                    return GetDeliveryDateTime(delivery.id);
                case "$SALESORDERNO":
                    return delivery.sales_order_number;
                case "$CUSTOMER":
                    // Customer tags read customerInfo directly, so the delivery must carry
                    // customer info.
                    return delivery.customerInfo.number;
                case "$COMPNAME1":
                    return delivery.customerInfo.name1;
                case "$COMPNAME2":
                    return delivery.customerInfo.name2;
                case "$COMPSTREET1":
                    return delivery.customerInfo.street1;
                case "$COMPSTREET2":
                    return delivery.customerInfo.street2;
                case "$COMPSTREET3":
                    return delivery.customerInfo.street3;
                case "$COMPSTREET4":
                    return delivery.customerInfo.street4;
                case "$COMPCITY":
                    return delivery.customerInfo.city;
                case "$COMPDISTRICT":
                    return delivery.customerInfo.district;
                case "$COMPPOSTALCODE":
                    return delivery.customerInfo.postal_code;
                case "$PURCHASEORDERID":
                    return delivery.purchase_order_number;
                case "$HEADERCALLOFF":
                    return delivery.header_call_off;
                case "$MATERIALNO":
                    // Material tags read the materialItem argument; header-level callers leave it
                    // null and must not ask for these tags.
                    return materialItem.material_number;
                case "$QUANTITY":
                    // Converting through double normalises the quantity text, so a quantity of
                    // 2.000 prints as "2".
                    return  Convert.ToDouble( materialItem.quantity_actual).ToString();
                case "$UNITOFMEASURE":
                    // The unit is the material's sales unit from the database; an unknown material
                    // id gives an empty string.
                    material = da.GetMaterialByID(materialItem.material_id);
                    if (material == null)
                    {
                        return string.Empty;
                    }
                    return material.sales_uom;
                case "$MATERIALDESC":
                    return materialItem.material_description;
                case "$CUSTOMERMATNUM":
                    return CustomerMatNum(materialItem);
                case "$SPECIALINSTRUCTIONS":
                    return GetSpecialInstructions(delivery);
                case "$CUSTNAME":
                    return GetSignerName(delivery.id);
                case "$DRIVERNAME":
                    return ConfigurationManager.Instance.CurrentUser.FullUserName;
                case "$USERID":
                    return ConfigurationManager.Instance.CurrentUser.userId;
                case "$COL1DATA":
                    // A null barcode becomes an empty string, so the column never prints null.
                    if (materialItem.barcode == null) { return string.Empty; }
                    return materialItem.barcode;
                case "$NEXTDUEDELIVERYDATE":
                    return GetNextDeliveryDueDate(delivery);
                case "$BATCH":
                    return materialItem.batch_number;
                case "$EXPIRATION":
                    // Expiry dates that are empty, or that contain "0001-01-01", the date part of
                    // DateTime.MinValue, print blank.
                    if ((!string.IsNullOrEmpty(materialItem.expiry_date)) && (!(materialItem.expiry_date.Contains("0001-01-01"))))
                    {
                        return materialItem.expiry_date;
                    }
                    return string.Empty;
                case "$SOLDTOPARTY":
                    // The party fields fall back to an empty string when null.
                    return delivery.sold_to_party ?? string.Empty;
                case "$SHIPTOPARTY":
                    return delivery.ship_to_party ?? string.Empty;
                case "$CUSTNOTAVAILABLE1":
                    return delivery.CustNotAvailable1 ?? string.Empty;
                case "$CUSTNOTAVAILABLE2":
                    return delivery.CustNotAvailable2 ?? string.Empty;
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// this method will return the special instruction text (DEIT) of the planned delivery items
        /// </summary>
        /// <param name="delivery">delivery object from which it will fetch delivery text</param>
        /// <returns>return special information </returns>
        private string GetSpecialInstructions(Delivery delivery)
        {
            List<DeliveryText> deliveryText = delivery.deliveryText;
            List<DeliveryItemPlanned> deliveryItemPlanned = delivery.DeliveryItemPlanned;
            // With no delivery texts on the delivery the result is an empty string.
            if (deliveryText != null)
            {

                // Keeps only DEIT texts marked "*" in tag_column whose item number matches a
                // planned item, where both the text and that planned item belong to this
                // delivery's id.
                IEnumerable<DeliveryText> lstDeliveryText = deliveryText.Where(text => deliveryItemPlanned.Any(x => x.delivery_item_number == text.delivery_item_number && text.delivery_id == delivery.id && x.delivery_id == delivery.id && text.icc_text_id == "DEIT" && text.tag_column == "*"));
                if (lstDeliveryText.ToList().Count > 0)
                {
                    // The loop returns on its first pass, so only the first matching text is used:
                    // its line if not blank, otherwise an empty string, even when later matches
                    // have content.
                    foreach (DeliveryText item in lstDeliveryText)
                    {
                        
                        if (!string.IsNullOrWhiteSpace(item.text_line))
                        {
                            return item.text_line;
                        }
                        return string.Empty;
                    }
                }
            }
            return string.Empty;
        }
        /// <summary>
        /// Method used to split the string into required length
        /// </summary>
        /// <param name="s"> string s</param>
        /// <param name="length">length to be split</param>
        /// <returns></returns>
        static IEnumerable<string> SplitByLength(string s, int length)
        {
            for (int i = 0; i < s.Length; i += length)
            {
                if (i + length <= s.Length)
                {
                    yield return s.Substring(i, length);
                }
                else
                {
                    yield return s.Substring(i);
                }
            }
        }
        /// <summary>
        /// method will pass object to TripSuppliedItem. This method contains internal methods to get values for batch, expiration,material description, 
        /// actual quantity, delivery number, current date, current time, customer number, special instructions,serial data,customer material number,
        /// material number etc.
        /// </summary>
        /// <param name="lstSuppliedItems">list the supplied items are added to</param>
        /// <param name="supplyItemList">supplied delivery items to be mapped</param>
        /// <param name="objTripDelivery">delivery object</param>
        /// <returns>list of the supplied items</returns>
        private List<TripSuppliedItem> GetSupplyMappedDetails(List<TripSuppliedItem> lstSuppliedItems, List<DeliveryItemActual> supplyItemList, Delivery objTripDelivery)
        {
            //create a list of integer for holding the material ids
            List<int> lstMaterialIds = new List<int>();
            // A null or empty list leaves lstSuppliedItems unchanged.
            if (supplyItemList != null && supplyItemList.Count() > 0)
            {
                foreach (DeliveryItemActual material in supplyItemList)
                {
                    // Only the first row of each material_id builds an item, and its header values
                    // such as description, batch and expiry come from that row; later rows of the
                    // same material add only serials and flags.
                    if (!lstMaterialIds.Contains(material.material_id))
                    {
                        lstMaterialIds.Add(material.material_id);
                        var totalSerials = new TripSuppliedItem();
                        Dictionary<string, string> serialData = new Dictionary<string, string>();
                        totalSerials.MaterialNo = GetItemValue("$MATERIALNO", objTripDelivery, material);
                        totalSerials.Quantity = GetItemValue("$QUANTITY", objTripDelivery, material);
                        totalSerials.UnitOfMeasure = GetItemValue("$UNITOFMEASURE", objTripDelivery, material);
                        totalSerials.MaterialDesc = GetItemValue("$MATERIALDESC", objTripDelivery, material);
                        totalSerials.CustomerMatNum = GetItemValue("$CUSTOMERMATNUM", objTripDelivery, material);
                        totalSerials.SpecialInstructions = GetItemValue("$SPECIALINSTRUCTIONS", objTripDelivery, material);
                        totalSerials.Batch = GetItemValue("$BATCH", objTripDelivery, material);
                        // HasBatch is a string flag set to "1"; when there is no batch it stays
                        // unset rather than "0".
                        if(!string.IsNullOrEmpty(totalSerials.Batch)) { totalSerials.HasBatch = "1"; }
                        totalSerials.Expiration = GetItemValue("$EXPIRATION", objTripDelivery, material);

                        //generate serial for all items
                        //for each material item find corresponding serial numbers
                        IEnumerable<DeliveryItemActual> serialData1 = objTripDelivery.DeliveryItemActual.Where(s => s.material_id == material.material_id && s.is_return == 0);
                        // Serial rows are gathered from the whole delivery, not just this group's
                        // list, so every non-return row with this material_id adds a serial
                        // whatever its type.
                        foreach (DeliveryItemActual serial in serialData1)
                        {
                            // A batch_number without a comma is a single batch; converting through
                            // object turns a null batch into an empty string, so Contains does not
                            // fail.
                            if (!System.Convert.ToString((object)serial.batch_number).Contains(","))
                            {
                            TripSerial serialModel = new TripSerial();
                            serialModel.Serial = serial.barcode;
                            int reasoncode = serial.reason_code_id;
                            serialModel.Batch = serial.batch_number;
                            // Expiry is printed only for rows that have a barcode.
                            if (string.IsNullOrEmpty(serial.barcode))
                                serialModel.Expiration = string.Empty;
                            else
                                serialModel.Expiration = serial.expiry_date;
                            if(!string.IsNullOrEmpty(serialModel.Batch)) { totalSerials.HasBatch = "1"; }
                            serialModel.BatchQty = serial.batchQty;
                            // Variable volume prints only when it is non-zero: a zero volume
                            // converts to "0" and becomes blank, and any non-blank volume marks
                            // the item with HasVolume.
                            serialModel.VariableVolume = System.Convert.ToSingle(serial.variable_volume).ToString() == "0" ? string.Empty : System.Convert.ToSingle(serial.variable_volume).ToString();
                            if (!string.IsNullOrEmpty(serialModel.VariableVolume)) { totalSerials.HasVolume = "1"; }

                            //Adding serial model
                            totalSerials.Serials.Add(serialModel);
                        }
                        else
                        {
                                //This logic avoids changes event of QR shared when a single materail has different batch entries
                                if (serial.isVariableVolume)
                                {
                                    // This branch handles a comma-separated batch_number, which
                                    // holds several entries on one row. For variable-volume rows
                                    // the entries are volumes, otherwise batch numbers, and the
                                    // matching flag is set once for the row.
                                    totalSerials.HasVolume = "1";
                                }
                                else
                                {
                                    totalSerials.HasBatch = "1";
                                }
                                
                        // Entries pair by position with the comma-separated batchQty, so batchQty
                        // needs at least as many entries. Example: batch_number "B1,B2" with
                        // batchQty "3,5" gives two serials, B1 with quantity 3 and B2 with
                        // quantity 5, both with the row's barcode.
                        List<string> batchList = serial.batch_number.Split(',').ToList();
                                string[] batchQtyList = serial.batchQty.Split(',');
                                for (int index = 0; index < batchList.Count; index++)
                                {
                                    TripSerial serialModel = new TripSerial();
                                    serialModel.Serial = serial.barcode;
                                    int reasoncode = serial.reason_code_id;
                                    serialModel.BatchQty = batchQtyList[index];
                                    
                                    if (serial.isVariableVolume)
                                    {
                                        // For volume rows each entry is parsed as a float and
                                        // printed with three decimals, so "1.5" becomes "1.500"
                                        // under a culture that uses a dot as the decimal
                                        // separator.
                                        serialModel.VariableVolume = System.Convert.ToSingle(batchList[index]).ToString("F3");
                                    }
                                    else
                                    {
                                        serialModel.Batch = batchList[index];
                                    }
                                    //Adding serial model
                                    totalSerials.Serials.Add(serialModel);
                                }
                                // After a multi-entry row the break ends the serial loop, so any
                                // further rows of the same material add no serials.
                                break;
                            }
                        }

                        //adding complaintsflag to identify if any serial have complaints
                        if (objTripDelivery.DeliveryItemActual.Where(s => s.material_id == material.material_id && s.is_return == 0 && !string.IsNullOrEmpty(Convert.ToString(s.reason_code_id)) && s.reason_code_id != -1).Count() != 0)
                        {
                            // HasComplaints is set when any non-return row of this material has a
                            // reason_code_id other than -1.
                            totalSerials.HasComplaints = "1";
                        }

                        //Adding a flag for check if any records in serialList having batch qty value
                        if (objTripDelivery.DeliveryItemActual.Where(s => s.material_id == material.material_id && s.is_return == 0 && !string.IsNullOrEmpty(s.batchQty)).Count() != 0)
                        {
                            // HasBatchQty marks materials where at least one non-return row has a
                            // batchQty value.
                            totalSerials.HasBatchQty = "1";
                        }
                        
                        //Adding a flag for DGS
                        if (objTripDelivery.DeliveryItemActual.Where(s => s.material_id == material.material_id && s.is_return == 0 && !string.IsNullOrEmpty(s.barcode)).Count() != 0)
                        {
                            // HasSerial and HasNoSerial exclude each other: exactly one is set,
                            // depending on whether any non-return row of the material has a
                            // barcode.
                            totalSerials.HasSerial = "1";
                        }
                        else
                        {
                            totalSerials.HasNoSerial = "1";
                        }
                        // On the Impress backend the quantity is the sum of quantity_actual over
                        // all non-return rows of the material, so rows of 2 and 3 give "5".
                        if (ConfigurationManager.Instance.ConfiguredBackendType.IsImpress)
                        {
                            totalSerials.Quantity = objTripDelivery.DeliveryItemActual.Where(s => s.material_id == material.material_id && s.is_return == 0).Sum(x => Convert.ToDouble(x.quantity_actual)).ToString();
                        }
                        else
                        {
                            // Otherwise, for types i and l, and for s when it is not a
                            // questionnaire, the quantity is the number of rows, one per serial,
                            // so three scanned rows give "3"; other types keep the first row's
                            // quantity_actual from $QUANTITY.
                            totalSerials.Quantity = (material.material_type == "i" || material.material_type == "l" || (material.material_type == "s" && !material.isquestionnaire)) ? serialData1.Count().ToString() : totalSerials.Quantity;
                        }

                        //add the model to list
                        lstSuppliedItems.Add(totalSerials);

                    }
                }
            }
            return lstSuppliedItems;
        }

        /// <summary>
        /// Method to get mapped return mapped details
        /// </summary>
        /// <param name="lstReturnItems"></param>
        /// <param name="returnItemList"></param>
        /// <param name="objTripDelivery"></param>
        /// <returns></returns>
        private List<TripReturnedItem> GetReturnMappedDetails(List<TripReturnedItem> lstReturnItems, List<DeliveryItemActual> returnItemList, Delivery objTripDelivery)
        {
            //create a list of integer for holding the material ids
            List<int> lstMaterialIds = new List<int>();
            // Same shape as the supply mapper but for returned rows; a null or empty list leaves
            // lstReturnItems unchanged.
            if (returnItemList != null && returnItemList.Count() > 0)
            {
                foreach (DeliveryItemActual material in returnItemList)
                {
                    // The first row of each material_id supplies the item's header values, and
                    // later rows of that material add only serials.
                    if (!lstMaterialIds.Contains(material.material_id))
                    {
                        lstMaterialIds.Add(material.material_id);
                        var totalSerials = new TripReturnedItem();
                        Dictionary<string, string> serialData = new Dictionary<string, string>();
                        totalSerials.MaterialNo = GetItemValue("$MATERIALNO", objTripDelivery, material);
                        totalSerials.Quantity = GetItemValue("$QUANTITY", objTripDelivery, material);
                        totalSerials.UnitOfMeasure = GetItemValue("$UNITOFMEASURE", objTripDelivery, material);
                        totalSerials.MaterialDesc = GetItemValue("$MATERIALDESC", objTripDelivery, material);
                        totalSerials.CustomerMatNum = GetItemValue("$CUSTOMERMATNUM", objTripDelivery, material);
                        totalSerials.SpecialInstructions = GetItemValue("$SPECIALINSTRUCTIONS", objTripDelivery, material);
                        totalSerials.Batch = GetItemValue("$BATCH", objTripDelivery, material);
                        if (!string.IsNullOrEmpty(totalSerials.Batch)) { totalSerials.HasBatch = "1"; }

                        totalSerials.Expiration = GetItemValue("$EXPIRATION", objTripDelivery, material);


                        //generate serial for all items

                        //for each material item find corresponding serial numbers
                        IEnumerable<DeliveryItemActual> serialData1 = objTripDelivery.DeliveryItemActual.Where(s => s.material_id == material.material_id && s.is_return == 1 && s.material_type == material.material_type);
                        // Unlike the supply side, serial rows here must also match the first row's
                        // material_type, and every matching row gives one serial, with no batch
                        // splitting and no early break.
                        foreach (DeliveryItemActual serial in serialData1)
                        {
                            TripSerial serialModel = new TripSerial();
                            if (!string.IsNullOrWhiteSpace(serial.barcode))
                            {
                                // Temporary barcodes print with a trailing "*", and rows with a
                                // blank barcode leave Serial unset.
                                if (serial.isTempBarcode)
                                {
                                    serialModel.Serial = serial.barcode + "*";
                                }
                                else
                                {
                                    serialModel.Serial = serial.barcode;
                                }
                            }
                            int reasoncode = serial.reason_code_id;
                            // Each serial gets its complaint text from the database by reason
                            // code, including rows without a barcode.
                            serialModel.Complaint = da.GetComplaint(reasoncode);

                            //Adding serial model
                            totalSerials.Serials.Add(serialModel);
                        }

                        //adding complaintsflag to identify if any serial have complaints
                        if (serialData1.Where(s => !string.IsNullOrEmpty(Convert.ToString(s.reason_code_id)) && s.reason_code_id != -1).Count() != 0)
                        {
                            // HasComplaints is set when any matched row has a reason_code_id other
                            // than -1, counting only rows of the same type.
                            totalSerials.HasComplaints = "1";
                        }

                        //Adding a flag for DGS
                        if (serialData1.Where(s => !string.IsNullOrEmpty(s.barcode)).Count() != 0)
                        {
                            // Exactly one of HasSerial and HasNoSerial is set, depending on
                            // whether any matched row has a barcode; the unplanned complaint rule
                            // below reads HasSerial.
                            totalSerials.HasSerial = "1";
                        }
                        else
                        {
                            totalSerials.HasNoSerial = "1";
                            
                        }
                        // For types i and l, and for s when it is not a questionnaire, the
                        // quantity is the count of matched rows; other types keep the first row's
                        // quantity.
                        totalSerials.Quantity = (material.material_type == "i" || material.material_type == "l" || (material.material_type == "s" && !material.isquestionnaire)) ? serialData1.Count().ToString() : totalSerials.Quantity;
                        // For an unplanned complaint return with no serial captured, quantity is
                        // the summed quantity_actual of the material's returned n and c rows.
                        if (objTripDelivery.IsFromUnplannedComplaint && String.IsNullOrEmpty(totalSerials.HasSerial)) 
                        { 
                            //Assigning actual quantity if complaint direct return has cracked or leaking serial with out adding serial information
                            totalSerials.Quantity =  Convert.ToSingle( objTripDelivery.DeliveryItemActual.Where(s => s.material_id == material.material_id && s.is_return == 1 &&
                                        
                                        (s.material_type == "n" ||
                                        s.material_type == "c")).Sum(s => Convert.ToSingle(s.quantity_actual))).ToString(); 
                        
                        }
                        // On Impress the quantity is overwritten last with the summed
                        // quantity_actual of the matched rows, so it wins over both rules above;
                        // rows of 1 and 4 give "5".
                        if (ConfigurationManager.Instance.ConfiguredBackendType.IsImpress)
                        {
                            totalSerials.Quantity = serialData1.Sum(x => Convert.ToDouble(x.quantity_actual)).ToString();
                        }
                        //add the model to list
                        lstReturnItems.Add(totalSerials);
                    }
                }
            }
            return lstReturnItems;
        }

        /// <summary>
        /// method to get the customer material number for the delivery item
        /// </summary>
        /// <returns>returns the customer material number</returns>
        public string CustomerMatNum(DeliveryItemActual materialItem)
        {
            // The material id is looked up again by material_number and comes back as a string;
            // Convert.ToInt32 turns a null string into 0.
            string materialId = da.GetMaterialID(materialItem.material_number);
            // The customer's own material number is fetched only when the material and delivery
            // pair passes the validity check; otherwise the column prints empty.
            if (da.IsValidCustomerMatNum(System.Convert.ToInt32(materialId), materialItem.delivery_id))
            {
                return da.GetCustMatNum(System.Convert.ToInt32(materialId), materialItem.delivery_id);

            }
            return string.Empty;
        }
        /// <summary>
        /// Method to find the Next delivery due date from the customer info table
        /// </summary>
        /// <param name="delivery">Delivery object</param>
        /// <returns></returns>
        public string GetNextDeliveryDueDate(Delivery delivery)
        {
            // The data access call only reports whether a due date applies for the customer id;
            // the date printed is customerInfo.delivery_date, formatted with the
            // "Common\DateFormat" setting.
            bool dateStatus = da.GetNextDeliveryDueDate(Convert.ToInt32(delivery.customerInfo.id));
            string dateFormat = ConfigurationManager.Instance.GetKeyAsStringOrDefault("Common\\DateFormat", "dd.MM.yyyy");
            if (dateStatus)
            {
                
                return Convert.ToDateTime(delivery.customerInfo.delivery_date).ToString(dateFormat);
            }
            return string.Empty;
        }

        /// <summary>
        ///  This method will call the respective da function to get the Signer NAme (From CUSTOMER SIGN) last entry obtained by ID
        /// </summary>
        /// <param name="id">ID of the deliver</param>
        /// <returns>Returns the Signer Name</returns>
        public string GetSignerName(int id)
        {
            // A stored signer name for the delivery wins; a null or empty name falls back to the
            // first entry of signModel.ReceiverName, which must then hold at least one element.
            string name = da.GetSignerName(id);
            if (!string.IsNullOrEmpty(name))
            {
                return name;
            }
            else
            {
                name = Draravo.LiMA_NG.Model.signModel.ReceiverName[0];
                return name;
            }
        }

        /// <summary>
        /// This method will call the respective da function to get the Current DateTime (From TRIP_HEADER SIGN)
        /// </summary>
        /// <returns>Returns the current time</returns>
        public string GetDeliveryDateTime(int id)
        {
            DateTime actualDate;
            // The stored delivery time is expected as day/month/year with 24-hour time and
            // seconds, and is parsed with the invariant culture.
            string dateTime = da.GetDeliveryDateTime(id);
            string timeFormat = ConfigurationManager.Instance.GetKeyAsStringOrDefault("Common\\TimeFormat", "HH:mm");
            // A blank stored value prints an empty time rather than the current time.
            if(string.IsNullOrWhiteSpace(dateTime)) { return string.Empty; }
            if(DateTime.TryParseExact(dateTime, "dd/MM/yyyy HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out actualDate))
            {
                
                // Output uses the "Common\TimeFormat" setting, which defaults to 24-hour hours and
                // minutes, so a stored value with hour 9 and minute 5 prints "09:05"; upper-casing
                // only matters for formats with AM/PM designators.
                return actualDate.ToString(timeFormat).ToUpper();
            
            }
            // A non-blank value in any other pattern falls back to the current device time.
            return DateTime.Now.ToString(timeFormat).ToUpper();
            
        }

        /// <summary>
        /// Method to get the map the UK lifeline data from the API to delivery model.
        /// </summary>
        /// <param name="lstConfigFormResponse">configurable form responses</param>
        private TripLifeLine GetUkLifeLineCylinder(String checkValue, TripLifeLine objTripLifeLine, List<ConfigurableFormResponse> lstConfigFormResponse)
        {
            // Lifeline responses are read by position: index 0 is the supplied-cylinders check, 1
            // to 5 are the general instruction checks and 6 to 11 are the oxygen safety checks, so
            // the stored response order must follow this layout.
            var respObj = GetResponseValue(0, lstConfigFormResponse);
            // A print_value of "true", ignoring case and surrounding spaces, prints the check mark
            // passed in, and anything else prints blank; the label always comes from print_label.
            objTripLifeLine.SuppliedCylsChecked = string.Equals(respObj.print_value.Trim(), "true", StringComparison.OrdinalIgnoreCase) ? checkValue : string.Empty;
            objTripLifeLine.SuppliedCylsCheckedText = respObj.print_label;
            return objTripLifeLine;
        }

        /// <summary>
        /// Method to get the map the UK lifeline data from the API to delivery model.
        /// </summary>
        /// <param name="lstConfigFormResponse">configurable form responses</param>
        private TripLifeLine GetUkLifeLineGeneral(String checkValue, TripLifeLine objTripLifeLine, List<ConfigurableFormResponse> lstConfigFormResponse)
        {
            // Positions 1 to 5 fill the general instruction checks in a fixed order, each tested
            // like the cylinder check.
            var respObj = GetResponseValue(1, lstConfigFormResponse);
            objTripLifeLine.InstructionsGiven = string.Equals(respObj.print_value.Trim(), "true", StringComparison.OrdinalIgnoreCase) ? checkValue : string.Empty;
            objTripLifeLine.InstructionsGivenText = respObj.print_label;

            respObj = GetResponseValue(2, lstConfigFormResponse);
            objTripLifeLine.CustomerAware = string.Equals(respObj.print_value.Trim(), "true", StringComparison.OrdinalIgnoreCase) ? checkValue : string.Empty;
            objTripLifeLine.CustomerAwareText = respObj.print_label;

            respObj = GetResponseValue(3, lstConfigFormResponse);
            objTripLifeLine.DemonstrateComponents = string.Equals(respObj.print_value.Trim(), "true", StringComparison.OrdinalIgnoreCase) ? checkValue : string.Empty;
            objTripLifeLine.DemonstrateComponentsText = respObj.print_label;

            respObj = GetResponseValue(4, lstConfigFormResponse);
            objTripLifeLine.DemonstrateOperation = string.Equals(respObj.print_value.Trim(), "true", StringComparison.OrdinalIgnoreCase) ? checkValue : string.Empty;
            objTripLifeLine.DemonstrateOperationText = respObj.print_label;

            respObj = GetResponseValue(5, lstConfigFormResponse);
            objTripLifeLine.CylIsLoan = string.Equals(respObj.print_value.Trim(), "true", StringComparison.OrdinalIgnoreCase) ? checkValue : string.Empty;
            objTripLifeLine.CylIsLoanText = respObj.print_label;

            return objTripLifeLine;
        }

        /// <summary>
        /// Method to get the map the UK lifeline data from the API to delivery model.
        /// </summary>
        /// <param name="lstConfigFormResponse">configurable form responses</param>
        private TripLifeLine GetUkLifeLineIP(String checkValue, TripLifeLine objTripLifeLine, List<ConfigurableFormResponse> lstConfigFormResponse)
        {
            // Positions 6 to 11 fill the oxygen and hazard information checks in a fixed order,
            // each tested the same way.
            var respObj = GetResponseValue(6, lstConfigFormResponse);
            objTripLifeLine.OxigenInfo = string.Equals(respObj.print_value.Trim(), "true", StringComparison.OrdinalIgnoreCase) ? checkValue : string.Empty;
            objTripLifeLine.OxigenInfoText = respObj.print_label;

            respObj = GetResponseValue(7, lstConfigFormResponse);
            objTripLifeLine.HazardOfIgnition = string.Equals(respObj.print_value.Trim(), "true", StringComparison.OrdinalIgnoreCase) ? checkValue : string.Empty;
            objTripLifeLine.HazardOfIgnitionText = respObj.print_label;

            respObj = GetResponseValue(8, lstConfigFormResponse);
            objTripLifeLine.HazardOfOil = string.Equals(respObj.print_value.Trim(), "true", StringComparison.OrdinalIgnoreCase) ? checkValue : string.Empty;
            objTripLifeLine.HazardOfOilText = respObj.print_label;

            respObj = GetResponseValue(9, lstConfigFormResponse);
            objTripLifeLine.SafeStorage = string.Equals(respObj.print_value.Trim(), "true", StringComparison.OrdinalIgnoreCase) ? checkValue : string.Empty;
            objTripLifeLine.SafeStorageText = respObj.print_label;

            respObj = GetResponseValue(10, lstConfigFormResponse);
            objTripLifeLine.NeedForVentilation = string.Equals(respObj.print_value.Trim(), "true", StringComparison.OrdinalIgnoreCase) ? checkValue : string.Empty;
            objTripLifeLine.NeedForVentilationText = respObj.print_label;

            respObj = GetResponseValue(11, lstConfigFormResponse);
            objTripLifeLine.EmergencyPhoneNumber = string.Equals(respObj.print_value.Trim(), "true", StringComparison.OrdinalIgnoreCase) ? checkValue : string.Empty;
            objTripLifeLine.EmergencyPhoneNumberText = respObj.print_label;

            return objTripLifeLine;
        }

        /// <summary>
        /// Method to check whether the index is within the range and return data at the index or default response obj
        /// </summary>
        /// <param name="index"></param>
        /// <param name="lstConfigFormResponse"></param>
        /// <returns></returns>
        ConfigurableFormResponse GetResponseValue(int index, List<ConfigurableFormResponse> lstConfigFormResponse)
        {
            // Positions past the end of the list give a response with an empty label and value, so
            // a short list prints those checks blank instead of throwing.
            if (index < lstConfigFormResponse.Count)
            {
                return lstConfigFormResponse[index];
            }
            else
            {
                return new ConfigurableFormResponse
                {
                    print_label = string.Empty,
                    print_value = string.Empty
                };
            }
        }

        ///<param name="objTripDeliveryCooking">Json object</param>
        ///<param name="objTripDelivery">DeliveryItems object</param>
        private TripDeliveryCooking GetMappedUkLifeLine(TripDeliveryCooking objTripDeliveryCooking, Delivery objTripDelivery)
        {
            // The lifeline form is looked up with the delivery id held by the TripDeliveryInfo
            // singleton, not objTripDelivery.id, so that shared state must point at the delivery
            // being printed.
            List<ConfigurableForm> lstConfigForm = da.GetConfigurableFormId(Convert.ToInt32(CommonBase.ConfigFormTypeCode.LifelineAudit), TripDeliveryInfo.Instance.DeliveryId);
            if (lstConfigForm != null && lstConfigForm.Count > 0)
            {
                // Only the first form returned is used; its responses and comment fill a single
                // TripLifeLine.
                ConfigurableForm respObj = lstConfigForm[0];
                List<ConfigurableFormResponse> lstConfigFormResponse = da.GetConfigFormResponseData(respObj.id);
                if (lstConfigFormResponse != null && lstConfigFormResponse.Count > 0)
                {
                    // "X" is the mark printed for every checked lifeline item.
                    string checkValue = @"X";
                    TripLifeLine objTripLifeLine = new TripLifeLine();
                    objTripLifeLine = GetUkLifeLineCylinder(checkValue, objTripLifeLine, lstConfigFormResponse);
                    objTripLifeLine = GetUkLifeLineGeneral(checkValue, objTripLifeLine, lstConfigFormResponse);
                    objTripLifeLine = GetUkLifeLineIP(checkValue, objTripLifeLine, lstConfigFormResponse);
                    objTripLifeLine.Comments = respObj.comment;

                    // Nothing is added when there is no form or no responses, so LifeLine stays as
                    // the model created it.
                    objTripDeliveryCooking.LifeLine.Add(objTripLifeLine);
                }
            }
            return objTripDeliveryCooking;
        }

        private TripDeliveryCooking GetMappedConsignorDetails(TripDeliveryCooking objTripDeliveryCooking, Delivery objTripDelivery)
        {
            // The consignor address comes from the shipping point of the delivery's trip; when
            // none is found the consignor fields keep their defaults.
            ShippingPoint shippingPoint = da.GetCosignorDetails(objTripDelivery.trip_id);
            if(shippingPoint != null)
            {
                objTripDeliveryCooking.ConsignorName = shippingPoint.name1;
                objTripDeliveryCooking.ConsignorHouseNumber = shippingPoint.house_number;
                objTripDeliveryCooking.ConsignorStreet = shippingPoint.street;
                objTripDeliveryCooking.ConsignorCity = shippingPoint.city;
                objTripDeliveryCooking.ConsignorRegion = shippingPoint.region;
                objTripDeliveryCooking.ConsignorPostalCode = shippingPoint.postal_code;
                objTripDeliveryCooking.ConsignorPhoneNumber = shippingPoint.phone;

            }
            return objTripDeliveryCooking;
        }

        private TripDeliveryCooking GetBillToDetails(TripDeliveryCooking objTripDeliveryCooking, Delivery objTripDelivery, List<DeliveryText> lstDeliveryText)
        {
            
            if (lstDeliveryText != null && lstDeliveryText.Count > 0)
            {
                // CompNameRE receives the bill-to lines built by the list overload of
                // GetBillToDetails.
                objTripDeliveryCooking.CompNameRE = GetBillToDetails(lstDeliveryText);                
            }
            return objTripDeliveryCooking;
        }

        private TripDeliveryCooking GetPrescriptionInformation(TripDeliveryCooking objTripDeliveryCooking, Delivery objTripDelivery, List<DeliveryText> lstDeliveryText)
        {

            if (lstDeliveryText != null && lstDeliveryText.Count > 0)
            {
                objTripDeliveryCooking.PrescriptionInformation = GetSpecialInstruction(lstDeliveryText);
            }
            return objTripDeliveryCooking;
        }

        private string GetSpecialInstruction(List<DeliveryText> item)
        {
            StringBuilder sb = new StringBuilder();
            int count = 0;

            // Texts are sorted by line_number as strings, and the zero-padded numbers make this
            // match numeric order.
            foreach (var text in item.OrderBy(x => x.line_number))
            {
                if (text.icc_text_id == CommonBase.IccTextId.DEDC.ToString())
                {
                    if (text.line_number == "00010" || text.line_number == "00004")
                    {
                        // A text marked "*" in tag_column starts a new line unless it is first in
                        // the sorted list overall, since count advances for every text, matched or
                        // not; other texts are appended directly. Example: sorted texts 00004 "*"
                        // "Take" and 00010 "*" "Daily" give "Take", a line break, then "Daily".
                        if (text.tag_column == "*" && count != 0)
                        {
                            sb.AppendLine();
                        }
                        sb.Append(string.Format("{0}", text.text_line.Trim()));

                    }
                }
                count++;
            }
            return sb.ToString();
        }

        private string GetBillToDetails(List<DeliveryText> item)
        {
            StringBuilder sb = new StringBuilder();
            int count = 0;

            // Texts are taken in list order, without sorting.
            foreach (var deliveryText in item)
            {
                if (deliveryText.icc_text_id == CommonBase.IccTextId.DEDC.ToString())
                {
                        if (deliveryText.line_number == "00003")
                        {
                            // Each match not at list position 0 starts on a new line, and every
                            // match gets a leading space, without trimming. Example: matches at
                            // positions 0 and 2 with "A" and "B" give " A", a line break, then "
                            // B".
                            if (count != 0)
                            {
                                sb.AppendLine();
                            }
                            sb.Append(string.Format(" {0}" , deliveryText.text_line));
                            
                        }                    
                }
                count++;
            }
            return sb.ToString();
        }
    }
}
