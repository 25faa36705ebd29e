/*
 * Builds the print data for a disposal document from an unplanned complaint delivery item and
 * serializes it. Process accepts a dictionary whose "dataobject" is an
 * UnplannedComplaintDeliveryItem. MapUnplannedComplaintPrintDataCooking loads the customer record
 * into the customerInfo field, and GetMappedDeliveryData then fills each output field by asking
 * GetItemValue for a placeholder key. Customer name and address fields are read from that shared
 * field, so it must be loaded before the mapping runs. Other values come from the delivery item,
 * the complaint data access, the configuration or the current user.
 */
using Draravo.LiMA_NG.DataAccess;
using Draravo.LiMA_NG.Model;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace Draravo.LiMA_NG.Business
{
    public class DisposalDocumentNGPrintDataCooking : PrintDataCooking, IPrintDataCooking
    {
        /// <summary>
        /// Customer data is read from the global database at this fixed device path.
        /// </summary>
        private DataAccessManager da = new DataAccessManager("/storage/emulated/0/LiMA-NG/DB/ng_global.db");
        private UnplannedComplaintDA dataAccess = new UnplannedComplaintDA();

        /// <summary>
        /// Holds the customer of the delivery being mapped. It is written in
        /// MapUnplannedComplaintPrintDataCooking and read by the customer cases of GetItemValue.
        /// </summary>
        private Customer customerInfo;

        public string Process(Dictionary<string, object> data)
        {
            string SerializedData = string.Empty;
            // Null data or a dataobject of any other type gives an empty string.
            if ((data != null ) && (data["dataobject"] is UnplannedComplaintDeliveryItem))
            {
                SerializedData = GetUnplannedComplaintJson(data);
            }
            return SerializedData;
        }

        private string GetUnplannedComplaintJson(Dictionary<string, object> data)
        {
            string SerializedData = string.Empty;

            // The as-cast cannot give null here because Process has already checked the type.
            DisposalDocumentCookingModel objComplaintData = MapUnplannedComplaintPrintDataCooking(data["dataobject"] as UnplannedComplaintDeliveryItem);

            SerializedData = SerializeObject(objComplaintData);
            return SerializedData;
        }

        private DisposalDocumentCookingModel MapUnplannedComplaintPrintDataCooking(UnplannedComplaintDeliveryItem objDelivery)
        {
            DisposalDocumentCookingModel objDisposalDocumentCooking = new DisposalDocumentCookingModel();
            DisposalDocumentCooking objUnplannedCookingModel = new DisposalDocumentCooking();

            customerInfo = new Customer();
            // Loaded before GetMappedDeliveryData because the $CustName1 through $CustCity lookups
            // read customerInfo rather than querying again.
            customerInfo = da.GetCustomerInfoByID(objDelivery.customer_id);

            objUnplannedCookingModel = GetMappedDeliveryData(objUnplannedCookingModel, objDelivery);

            objDisposalDocumentCooking.DisposalDocumentNG = objUnplannedCookingModel;
            return objDisposalDocumentCooking;
        }
      
        private DisposalDocumentCooking GetMappedDeliveryData(DisposalDocumentCooking objUnplannedCooking, UnplannedComplaintDeliveryItem objDelivery)
        {
            // Keys are written in mixed case here; GetItemValue upper-cases them, so "$CustName1"
            // matches the "$CUSTNAME1" case.
            objUnplannedCooking.CurrentDate = GetItemValue("$CURRENTDATE", objDelivery, null);
            objUnplannedCooking.DeliveryNo = GetItemValue("$DELIVERYNO", objDelivery, null);
            objUnplannedCooking.DriverName = GetItemValue("$DRIVERNAME", objDelivery, null);
            objUnplannedCooking.CustAccountNo = GetItemValue("$CustAccountNo", objDelivery, null);
            objUnplannedCooking.CustName1 = GetItemValue("$CustName1", objDelivery, null);
            objUnplannedCooking.CustName2 = GetItemValue("$CustName2", objDelivery, null);
            objUnplannedCooking.CustStreet1 = GetItemValue("$CustStreet1", objDelivery, null);
            objUnplannedCooking.CustHouseNumber = GetItemValue("$CustHouseNumber", objDelivery, null);
            objUnplannedCooking.CustPostalCode = GetItemValue("$CustPostalCode", objDelivery, null);
            objUnplannedCooking.CustCity = GetItemValue("$CustCity", objDelivery, null);
            objUnplannedCooking.CustContactName = GetItemValue("$CustContactName", objDelivery, null);
            objUnplannedCooking.CustComplaintComments = GetItemValue("$CustComplaintComments", objDelivery, null);
            objUnplannedCooking.CompMaterialNo = GetItemValue("$CompMaterialNo", objDelivery, null);
            objUnplannedCooking.CompMaterialDesc = GetItemValue("$CompMaterialDesc", objDelivery, null);
            objUnplannedCooking.CompMaterialBarcodeSerial = GetItemValue("$CompMaterialBarcodeSerial", objDelivery, null);
            objUnplannedCooking.CompMaterialBatchNo = GetItemValue("$CompMaterialBatchNo", objDelivery, null);
            objUnplannedCooking.CompMaterialReason = GetItemValue("$CompMaterialReason", objDelivery, null);

            return objUnplannedCooking;
           
        }

        private string GetItemValue(string item, UnplannedComplaintDeliveryItem delivery, DeliveryItemActual materialItem)
        {
            // Carriage returns are stripped and the key is upper-cased before matching, so
            // "$custcity\r" resolves like "$CUSTCITY".
            item = item.Replace("\r", "");
            switch (item.ToUpper())
            {
                // The date uses the Common\DateFormat setting and defaults to dd.MM.yyyy. The
                // driver name is the configured current user's full name.
                case "$CURRENTDATE": return DateTime.Now.ToString(ConfigurationManager.Instance.GetKeyAsStringOrDefault(@"Common\DateFormat", "dd.MM.yyyy"));
                case "$DELIVERYNO": return dataAccess.GetDeliveryNumberByID(delivery.customer_id);
                case "$DRIVERNAME": return ConfigurationManager.Instance.CurrentUser.FullUserName;
                case "$CUSTACCOUNTNO": return da.GetCustomerNumber(delivery.customer_id);
                case "$CUSTNAME1": return customerInfo.name1;
                case "$CUSTNAME2": return customerInfo.name2;
                case "$CUSTSTREET1": return customerInfo.street1;
                case "$CUSTHOUSENUMBER": return customerInfo.house_number;
                case "$CUSTPOSTALCODE": return customerInfo.postal_code;
                case "$CUSTCITY": return customerInfo.city;
                case "$CUSTCONTACTNAME": return delivery.contact_name;
                case "$CUSTCOMPLAINTCOMMENTS": return delivery.complaint_text;
                case "$COMPMATERIALNO": return delivery.material_number;
                case "$COMPMATERIALDESC": return delivery.material_text;
                case "$COMPMATERIALBARCODESERIAL": return delivery.barcode;
                case "$COMPMATERIALBATCHNO": return delivery.batch_number;
                case "$COMPMATERIALREASON": return delivery.complaintReasonCode;
            }
                    // Any key without a case maps to an empty string instead of throwing.
                    return string.Empty;           
            }
      
    }

}
