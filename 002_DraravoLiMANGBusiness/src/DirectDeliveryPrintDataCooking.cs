/*
 * Builds a JSON string from a Delivery model. Process accepts the input only when its "dataobject"
 * entry is a Model.Delivery. The mapper then fills one DirectDeliveryCooking in fixed steps:
 * header tokens, supplied items, returned items and complaint reasons, each step changing and
 * returning the same object. Item lists are grouped per material id, with quantities counted,
 * taken from barcode serials or summed, and serials packed three to a row. An optional signature
 * bitmap is added as a Base64 PNG before the base class serializes the wrapper model with
 * Json.NET.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using System.Linq;
using System.IO;
using Draravo.LiMA_NG.DataAccess;
using Draravo.LiMA_NG.Common;
using System;
using Draravo.LiMA_NG.Model;
using Android.Graphics;
namespace Draravo.LiMA_NG.Business
{
    public class DirectDeliveryPrintDataCooking : PrintDataCooking, IPrintDataCooking
    {


        /// <summary>
        /// Returns an empty string when data is null or its "dataobject" value isn't a
        /// Model.Delivery. A non-null dictionary must contain that key, because the indexer is read
        /// without a ContainsKey check and throws KeyNotFoundException otherwise.
        /// </summary>
        public string Process(Dictionary<string, object> data)
        {
            string json = string.Empty;
             if (data != null && data["dataobject"] is Model.Delivery)
             {
                    json = GetDirectDeliveryJson(data);
             }
            return json;
         }

        private string GetDirectDeliveryJson(Dictionary<string, object> data)
        {
            string result = string.Empty;
           
                // Mapping runs first so the signature below can be written into the DirectDelivery
                // it creates, and serialization runs last so that signature is part of the JSON.
                DirectDeliveryDataCookingModel objDirectDeliveryDataCookingModel = MapDirectDeliveryPrintDataCooking(data["dataobject"] as Model.Delivery);
                // The signature is optional: a missing key or a null value leaves
                // CustomerSignature untouched.
                if (data.ContainsKey("signature") && data["signature"] != null)
                {
                    // PNG is lossless, so Android ignores the quality argument of 0; the encoded
                    // bytes go into the JSON as a Base64 string.
                    using (var memory = new MemoryStream())
                    {
                        (data["signature"] as Bitmap).Compress(Bitmap.CompressFormat.Png, 0, memory);
                        objDirectDeliveryDataCookingModel.DirectDelivery.CustomerSignature = Convert.ToBase64String(memory.ToArray());
                    }
                }
                result = SerializeObject(objDirectDeliveryDataCookingModel);
            
            return result;
        }

        private DirectDeliveryDataCookingModel MapDirectDeliveryPrintDataCooking(Model.Delivery directdelivery)
        {
            DirectDeliveryCooking directDeliveryCooking = new DirectDeliveryCooking();
            DirectDeliveryDataCookingModel directDeliveryDataCookingModel = new DirectDeliveryDataCookingModel();
            // Each helper writes different properties and returns the instance it was given, so
            // these reassignments keep working on one object.
            directDeliveryCooking = GetMappedDeliveryHeader(directDeliveryCooking, directdelivery);
            directDeliveryCooking = GetMappedSupplyItem(directDeliveryCooking, directdelivery);
            directDeliveryCooking = GetMappedReturnItem(directDeliveryCooking, directdelivery);
            directDeliveryCooking = GetMappedComplaintReason(directDeliveryCooking, directdelivery);
            directDeliveryDataCookingModel.DirectDelivery = directDeliveryCooking;
            return directDeliveryDataCookingModel;
        }

        private DirectDeliveryCooking GetMappedDeliveryHeader(DirectDeliveryCooking objDirectdeliveryCooking, Model.Delivery objDeliveryModel)
        {
            // Header tokens don't read the item argument, so null is passed here; date and time
            // come from the device clock at the moment of cooking.
            objDirectdeliveryCooking.CurrentDate = GetItemValue("$CURRENTDATE", objDeliveryModel, null);
            objDirectdeliveryCooking.CurrentTime = GetItemValue("$CURRENTTIME", objDeliveryModel, null);
            objDirectdeliveryCooking.DeliveryNo = GetItemValue("$DELIVERYNO", objDeliveryModel, null);
            objDirectdeliveryCooking.CustName = GetItemValue("$CUSTNAME", objDeliveryModel, null);
            objDirectdeliveryCooking.DriverName = GetItemValue("$DRIVERNAME", objDeliveryModel, null);
            objDirectdeliveryCooking.UserId = GetItemValue("$USERID", objDeliveryModel, null);
            return objDirectdeliveryCooking;
        }


        private DirectDeliveryCooking GetMappedSupplyItem(DirectDeliveryCooking objDirectdeliveryCooking, Model.Delivery objDeliveryModel)
        {
            List<SuppliedItem> lstSuppliedItems = new List<SuppliedItem>();
            // Supplied rows have is_return 0; rows of material type "i" are mapped first, so they
            // come before every other type in the output list.
            List<DeliveryItemActual> supplyItemList = objDeliveryModel.DeliveryItemActual.Where(s => s.is_return == 0 && s.material_type == "i").ToList();
            lstSuppliedItems = GetSupplyMappedDetails(lstSuppliedItems, supplyItemList, objDeliveryModel);

            // This second pass takes every type other than "i", unlike returns, which only take
            // "n" and "h".
            supplyItemList = objDeliveryModel.DeliveryItemActual.Where(s => s.is_return == 0 && s.material_type != "i").ToList();
            lstSuppliedItems = GetSupplyMappedDetails(lstSuppliedItems, supplyItemList, objDeliveryModel);

            // When nothing is supplied, SuppliedItems keeps whatever DirectDeliveryCooking gives
            // it by default, whereas ReturnedItems below is always replaced, even by an empty
            // list.
            if (lstSuppliedItems != null && lstSuppliedItems.Count > 0)
            {
                objDirectdeliveryCooking.SuppliedItems = lstSuppliedItems;
            }
            return objDirectdeliveryCooking;
        }


        private DirectDeliveryCooking GetMappedReturnItem(DirectDeliveryCooking objDirectdeliveryCooking, Model.Delivery objDeliveryModel)
        {
            List<ReturnedItem> lstReturnedItem = new List<ReturnedItem>();
            // Returned rows have is_return 1; type "i" goes first, then "n" and "h", so a returned
            // row of any other type is not listed.
            List<DeliveryItemActual> returnItemList = objDeliveryModel.DeliveryItemActual.Where(s => s.is_return == 1 && s.material_type == "i").ToList();
            lstReturnedItem = GetReturnMappedDetails(lstReturnedItem, returnItemList, objDeliveryModel);

            returnItemList = objDeliveryModel.DeliveryItemActual.Where(s => s.is_return == 1 && (s.material_type == "n" || s.material_type == "h")).ToList();
            lstReturnedItem = GetReturnMappedDetails(lstReturnedItem, returnItemList, objDeliveryModel);

            objDirectdeliveryCooking.ReturnedItems = lstReturnedItem;
            return objDirectdeliveryCooking;
        }

        private DirectDeliveryCooking GetMappedComplaintReason(DirectDeliveryCooking objDirectdeliveryCooking, Model.Delivery objDeliveryModel)
        {
            // Every item row is checked, not only returns. A row adds one Reason entry whenever
            // its reason_code_id resolves in English, so rows sharing a code add the same
            // description more than once.
            List<DeliveryItemActual> complaintReasonList = objDeliveryModel.DeliveryItemActual;
            if (complaintReasonList != null && complaintReasonList.Count > 0)
            {
                DataAccessManager objDataAccessManager = new DataAccessManager("/storage/emulated/0/LiMA-NG/DB/ng_global.db");
                objDataAccessManager.getDifotCodeData();
                foreach (DeliveryItemActual item in complaintReasonList)
                {
                    var reasoncode = objDataAccessManager.GetreasonDataById(item.reason_code_id, "EN");
                    if (reasoncode != null)
                    {
                        // An ExpandoObject with a single Reason member serializes through Json.NET
                        // as an object like {"Reason": description}.
                        dynamic xreasoncode = new System.Dynamic.ExpandoObject();
                        xreasoncode.Reason = reasoncode.description;
                        objDirectdeliveryCooking.ComplaintReasons.Add(xreasoncode as System.Dynamic.ExpandoObject);
                    }
                }
            }
            return objDirectdeliveryCooking;
        }


        #region helper method
        /// <summary>
        /// Resolves a print token to text. Carriage returns are stripped and the token is
        /// upper-cased before matching, so "$deliveryno\r" hits the $DELIVERYNO case, and unknown
        /// tokens give an empty string. Material tokens read materialItem and need it non-null,
        /// while header tokens ignore it.
        /// </summary>
        private string GetItemValue(string item, Model.Delivery directDelivery, DeliveryItemActual materialItem )
        {
            
            DataAccessManager objDataAccessManager = new DataAccessManager("/storage/emulated/0/LiMA-NG/DB/ng_global.db");
            Material materialObj = new Material();
            item = item.Replace("\r", "");
            switch (item.ToUpper())
            {
                case "$CURRENTDATE":
                    // The pattern comes from the Common\DateFormat configuration key and falls
                    // back to dd.MM.yyyy; the time case below works the same way with HH:mm.
                    return DateTime.Now.ToString(ConfigurationManager.Instance.GetKeyAsStringOrDefault("Common\\DateFormat", "dd.MM.yyyy"));
                case "$DELIVERYNO":
                    return directDelivery.delivery_number;
                case "$CURRENTTIME":
                    return DateTime.Now.ToString(ConfigurationManager.Instance.GetKeyAsStringOrDefault("Common\\TimeFormat", "HH:mm"));
                case "$MATERIALNO":
                    return materialItem.material_number;
                case "$QUANTITY":
                    return materialItem.quantity_actual;
                case "$UNITOFMEASURE":
                    // Looks the material up by id through the data access layer and returns its
                    // sales_uom, or an empty string when no material is found.
                    materialObj = objDataAccessManager.GetMaterialByID(materialItem.material_id);
                    if (materialObj == null)
                    {
                        return string.Empty;
                    }
                    else
                        return materialObj.sales_uom;

                case "$UNNUMBER":
                    return string.Empty;
                case "$UNCLASS":
                    return string.Empty;
                case "$UNSUBCLASSES":
                    return string.Empty;
                case "$MATERIALDESC":
                    return materialItem.material_description;

                //Adding Reason code & Description
                case "$REASONCODESEXISTS":
                    return string.Empty;
                case "$REASONCODEDESCRIPTIONS":
                    return string.Empty;
                case "$CUSTNAME":
                    return (!string.IsNullOrEmpty((signModel.ReceiverName)[0]) ? (signModel.ReceiverName)[0] : string.Empty);
                case "$DRIVERNAME":
                    return ConfigurationManager.Instance.CurrentUser.FullUserName;
                case "$USERID":
                    return ConfigurationManager.Instance.CurrentUser.userId;


                case " $COL1LABEL":
                    return string.Empty;

                case "$COL2LABEL":
                    return string.Empty;

                case "$COL3LABEL":
                    return string.Empty;

                case "$COL1DATA":
                    return materialItem.barcode != null ? materialItem.barcode : string.Empty;
                case "$COL2DATA":
                    return string.Empty;

                case "$COL3DATA":
                    return string.Empty;

                default:
                    return string.Empty;
            }
        }

       
        /// <summary>
        /// Adds one SuppliedItem per distinct material_id in supplyItemList to lstSuppliedItems and
        /// returns that same list. Serials and quantities are gathered from every non-return row of
        /// the whole delivery with that id, not only from supplyItemList. The type filter therefore
        /// only decides which ids are listed and in what order.
        /// </summary>
        private List<SuppliedItem> GetSupplyMappedDetails(List<SuppliedItem> lstSuppliedItems, List<DeliveryItemActual> supplyItemList, Model.Delivery objDeliveryModel)
        {
            int counter = 1;
            Dictionary<string, string> dictSupplySerials;
            List<int> lstMaterial = new List<int>();
            if (supplyItemList != null && supplyItemList.Count() > 0)
            {
                foreach (var material in supplyItemList)
                {
                    // lstMaterial keeps only the first row per material id, so later rows with the
                    // same id are skipped and the descriptive fields come from that first row.
                    if (!lstMaterial.Contains(material.material_id))
                    {
                        lstMaterial.Add(material.material_id);
                        SuppliedItem objSuppliedItems = new SuppliedItem();
                        dictSupplySerials = new Dictionary<string, string>();
                        objSuppliedItems.MaterialNo = GetItemValue("$MATERIALNO", objDeliveryModel, material);
                        objSuppliedItems.UnitOfMeasure = GetItemValue("$UNITOFMEASURE", objDeliveryModel, material);
                        objSuppliedItems.MaterialDesc = GetItemValue("$MATERIALDESC", objDeliveryModel, material);

                        if (string.IsNullOrEmpty(objSuppliedItems.MaterialNo))
                        {
                            objSuppliedItems.MaterialNo = material.material_number;
                        }

                        var lstFilteredMaterial = objDeliveryModel.DeliveryItemActual.Where(s => s.material_id == material.material_id && s.is_return == 0);
                        // Keys run Serial1, Serial2 and so on, advancing only for rows with a
                        // non-blank barcode, so each key is unique and Add never meets a
                        // duplicate.
                        counter = 1;
                        foreach (var item in lstFilteredMaterial)
                        {
                            if (!string.IsNullOrWhiteSpace(item.barcode))
                            {
                                dictSupplySerials.Add("Serial" + counter.ToString(), item.barcode);
                                counter++;
                            }

                        }
                        // Quantity is chosen in order. Material id 0 counts its non-return rows;
                        // otherwise a material with barcodes counts them; otherwise
                        // quantity_actual is summed. Example: three id-0 rows give "3", two
                        // barcoded rows give "2", and unbarcoded rows of "2" and "3" sum to 5,
                        // which is then passed to CommonBase.GetFormatedQuantity.
                        if (material.material_id == 0)
                        {
                            objSuppliedItems.Quantity = objDeliveryModel.DeliveryItemActual.Where(item => item.material_id == 0 && item.is_return == 0).Count().ToString();
                        }
                        else if (dictSupplySerials != null && dictSupplySerials.Count > 0)
                        {
                            objSuppliedItems.Quantity = Convert.ToString(dictSupplySerials.Count);
                        }
                        else
                        {
                            var objTotalQuantity = objDeliveryModel.DeliveryItemActual.Where(s => s.material_id == material.material_id && s.is_return == 0).Sum(item => !string.IsNullOrWhiteSpace(item.quantity_actual) ? Convert.ToDouble(item.quantity_actual) : 0).ToString();
                            objSuppliedItems.Quantity = CommonBase.GetFormatedQuantity(objTotalQuantity);
                        }

                        // Serials are packed three per row as Serial1 to Serial3. Example: five
                        // serials give one row with Serial1 to Serial3 and one with Serial1 and
                        // Serial2. Exactly three give one full row plus an empty row from the
                        // final Add, and none give a single empty row.
                        IDictionary<string, object> xSupplies = new System.Dynamic.ExpandoObject();
                        int cnt = 1;
                        foreach (var sl in dictSupplySerials)
                        {
                            xSupplies.Add("Serial" + cnt.ToString(), sl.Value);
                            cnt += 1;
                            if (cnt > 3)
                            {
                                objSuppliedItems.Serials.Add(xSupplies as System.Dynamic.ExpandoObject);
                                xSupplies = new System.Dynamic.ExpandoObject();
                                cnt = 1;
                            }
                        }

                        // The last row is appended whether partly filled or empty, so every item
                        // ends up with at least one serial row.
                        objSuppliedItems.Serials.Add(xSupplies as System.Dynamic.ExpandoObject);
                        lstSuppliedItems.Add(objSuppliedItems);
                    }
                }
            }
            return lstSuppliedItems;
        }


        /// <summary>
        /// Mirrors GetSupplyMappedDetails for is_return 1 rows: one ReturnedItem per distinct
        /// material_id. Serials, quantity and the three-per-row packing are worked out from every
        /// returned row of the delivery with that id.
        /// </summary>
        private List<ReturnedItem> GetReturnMappedDetails(List<ReturnedItem> lstReturnedItem, List<DeliveryItemActual> returnItemList, Model.Delivery objDeliveryModel)
        {
            int counter = 1;
            List<int> lstMaterial = new List<int>();
            if (returnItemList != null && returnItemList.Count() > 0)
            {
                foreach (var material in returnItemList)
                {
                    if (!lstMaterial.Contains(material.material_id))
                    {
                        lstMaterial.Add(material.material_id);
                        ReturnedItem objReturnedItem = new ReturnedItem();
                        Dictionary<string, string> dictReturnSerials = new Dictionary<string, string>();
                        objReturnedItem.MaterialNo = GetItemValue("$MATERIALNO", objDeliveryModel, material);
                        objReturnedItem.UnitOfMeasure = GetItemValue("$UNITOFMEASURE", objDeliveryModel, material);
                        objReturnedItem.MaterialDesc = GetItemValue("$MATERIALDESC", objDeliveryModel, material);

                        if (string.IsNullOrEmpty(objReturnedItem.MaterialNo))
                        {
                            objReturnedItem.MaterialNo = material.material_number;
                        }

                        var lstFilteredMaterial = objDeliveryModel.DeliveryItemActual.Where(s => s.material_id == material.material_id && s.is_return == 1);

                        counter = 1;
                        foreach (var item in lstFilteredMaterial)
                        {
                            if (!string.IsNullOrWhiteSpace(item.barcode))
                            {
                                dictReturnSerials.Add("Serial" + counter.ToString(), item.barcode);
                                counter++;
                            }

                        }
                        // Same quantity rules as supplies: id 0 counts its returned rows, barcoded
                        // materials count their serials, and the rest sum quantity_actual with
                        // blanks as 0.
                        if (material.material_id == 0)
                        {
                            objReturnedItem.Quantity = objDeliveryModel.DeliveryItemActual.Where(item => item.material_id == 0 && item.is_return == 1).Count().ToString();
                        }
                        else
                        {
                            if (dictReturnSerials != null && dictReturnSerials.Count > 0)
                            {
                                objReturnedItem.Quantity = Convert.ToString(dictReturnSerials.Count);
                            }
                            else
                            {
                                var fTotalQuantity = objDeliveryModel.DeliveryItemActual.Where(s => s.material_id == material.material_id && s.is_return == 1).Sum(item => !string.IsNullOrWhiteSpace(item.quantity_actual) ? Convert.ToDouble(item.quantity_actual) : 0).ToString();
                                objReturnedItem.Quantity = CommonBase.GetFormatedQuantity(fTotalQuantity);
                            }
                        }

                        IDictionary<string, object> xReturns = new System.Dynamic.ExpandoObject();
                        int cnt = 1;
                        foreach (var sl in dictReturnSerials)
                        {
                            xReturns.Add("Serial" + cnt.ToString(), sl.Value);
                            cnt += 1;
                            if (cnt > 3)
                            {
                                objReturnedItem.Serials.Add(xReturns as System.Dynamic.ExpandoObject);
                                xReturns = new System.Dynamic.ExpandoObject();
                                cnt = 1;
                            }

                        }
                        // An empty trailing row is added when the serial count is zero or a
                        // multiple of three, just as in the supply mapping.
                        objReturnedItem.Serials.Add(xReturns as System.Dynamic.ExpandoObject);
                        lstReturnedItem.Add(objReturnedItem);
                    }
                }
            }
            return lstReturnedItem;
        }

        #endregion helper method


    }
}
