/*
 * Turns a configurable-form record into a JSON print document for PDF generation. Process accepts
 * only a dictionary whose "dataobject" entry is a ConfigurableForm. It hands the form to
 * GetConfigFormsJson, which builds the model, optionally adds a signature image, and serializes it
 * with the inherited SerializeObject. The mapping step reads the customer, the stored form row and
 * its response rows from the database at a fixed path. Every printed field is then produced by
 * GetItemValue, which resolves a "$" token against the form, the customer, one response row,
 * configuration, the current user or the static signModel.
 */
using Android.Graphics;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
 
using Draravo.LiMA_NG.Common;
using Draravo.LiMA_NG.DataAccess;

namespace Draravo.LiMA_NG.Business.PrintAndDataCooking
{
    /// <summary>
    /// Business class handling data processing & mapping for Dynamic Form.
    /// Mapping the input data with specific to the layout of the Forms.
    /// </summary>
    public class ConfigFormsPrintDataCooking : PrintDataCooking, IPrintDataCooking
    {
        /// <summary>
        /// Processes the Dynamic Forms print data
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public string Process(System.Collections.Generic.Dictionary<string, object> data)
        {
            string printJson = string.Empty;
            // The indexer throws KeyNotFoundException when a non-null dictionary has no
            // "dataobject" key. Null data, or an object of another type, returns an empty string
            // instead of JSON.
            if (data != null && data["dataobject"] is Model.ConfigurableForm)
            {
                printJson = GetConfigFormsJson(data);
            }
            return printJson;
        }

        //Get mapped configuration form cooking model 
        private string GetConfigFormsJson(System.Collections.Generic.Dictionary<string, object> data)
        {
            // The nested model is built first so the signature step below can write into its
            // ConfigForm.
            Model.ConfigFormsCookingModel printModel = MapConfigFormsPrintDataCooking(data["dataobject"] as Model.ConfigurableForm);
            //Checks for the existence of signature in form to handle PDF Generation
            if (data.ContainsKey("signature") && data["signature"] != null)
            {                
                using (System.IO.MemoryStream msImage = new System.IO.MemoryStream())
                {
                    // The value is expected to be a Bitmap, since Compress is called on the cast
                    // result without a null check.
                    Bitmap bitmapSign = data["signature"] as Bitmap;                    
                    // PNG is lossless and Android ignores the quality argument for it, so 0 does
                    // not degrade the image.
                    bitmapSign.Compress(Bitmap.CompressFormat.Png, 0, msImage);
                    // Base64 lets the image bytes travel as a plain string inside the serialized
                    // JSON.
                    printModel.ConfigForm.CustomerSignature = System.Convert.ToBase64String(msImage.ToArray());
                }
            }
            return SerializeObject(printModel);
        }

        /// <summary>
        /// Gets all mapped values for PDF
        /// </summary>
        /// <param name="objConfigForm">Model object with Configurable Form information</param>
        /// <returns>Model object with Printable Configurable Form data</returns>
        private Model.ConfigFormsCookingModel MapConfigFormsPrintDataCooking(Model.ConfigurableForm objConfigForm)
        {
            // The form fields are wrapped in ConfigFormsCookingModel so the JSON nests them under
            // a ConfigForm property.
            Model.ConfigFormsCookingModel objConfigFormsCookingModel = new Model.ConfigFormsCookingModel();
            Draravo.LiMA_NG.Model.ConfigFormCooking objConfigFormCooking = new Draravo.LiMA_NG.Model.ConfigFormCooking();
            objConfigFormCooking = GetMappedConfigForms(objConfigFormCooking, objConfigForm);
            objConfigFormsCookingModel.ConfigForm = objConfigFormCooking;
            return objConfigFormsCookingModel;
        }

        /// <summary>
        /// Gets Mapped Configurable Forms with Data from database & other methods
        /// </summary>
        /// <param name="objConfigFormCooking">Model object with Configurable Forms translated key values(dynamic headers)</param>
        /// <param name="objConfigForm">Model object with Configurable Form information</param>
        /// <returns>Model object with Printable Configurable Form data</returns>
        private Draravo.LiMA_NG.Model.ConfigFormCooking GetMappedConfigForms(Model.ConfigFormCooking objConfigFormCooking, Model.ConfigurableForm objConfigForm)
        {
            List<Model.ConfigItems> printFormItems = new List<Model.ConfigItems>();
            Model.ConfigItems objConfigItem;            
            // Opens the database file at a fixed device storage path.
            DataAccessManager dbmanager = new DataAccessManager(@"/storage/emulated/0/LiMA-NG/DB/ng_global.db");
            //Reading customer information from database
            Model.Customer objCustomerInfo = dbmanager.GetCustomerInfoByID(objConfigForm.customer_id);           
            
            // The first stored form matching both the form type and the customer overwrites the
            // incoming id and comment. This mutates the caller's object, and must run before the
            // response query and the $COMMENT token, which read those two fields. With no match,
            // the incoming id and comment are kept.
            List<Model.ConfigurableForm> lstConfigForm = dbmanager.GetConfigurableFormId(objConfigForm.configurable_form_type_id, objConfigForm.customer_id);
            if (lstConfigForm != null && lstConfigForm.Count > 0)
            {
                objConfigForm.id = lstConfigForm[0].id;
                objConfigForm.comment=lstConfigForm[0].comment;
            }
            // Tokens that need no customer or response row pass null for those arguments.
            objConfigFormCooking.CurrentDate = GetItemValue("$CURRENTDATE", objConfigForm, null,null);
            objConfigFormCooking.CurrentTime = GetItemValue("$CURRENTTIME", objConfigForm, null, null);
            objConfigFormCooking.CustomerNumber = GetItemValue("$CUSTOMERNUMBER", objConfigForm, objCustomerInfo, null);
            objConfigFormCooking.CustomerName = GetItemValue("$CUSTOMERNAME", objConfigForm, objCustomerInfo, null);
            objConfigFormCooking.CustomerName2 = GetItemValue("$CUSTOMERNAME2", objConfigForm, objCustomerInfo, null);
            objConfigFormCooking.CustomerStreet = GetItemValue("$CUSTOMERSTREET", objConfigForm, objCustomerInfo, null);
            objConfigFormCooking.CustomerStreet2 = GetItemValue("$CUSTOMERSTREET2", objConfigForm, objCustomerInfo, null);
            objConfigFormCooking.CustomerStreet3 = GetItemValue("$CUSTOMERSTREET3", objConfigForm, objCustomerInfo, null);
            objConfigFormCooking.CustomerStreet4 = GetItemValue("$CUSTOMERSTREET4", objConfigForm, objCustomerInfo, null);
            objConfigFormCooking.CustomerHouseNumber = GetItemValue("$CUSTOMERHOUSENUMBER", objConfigForm, objCustomerInfo, null);
            objConfigFormCooking.CustomerDistrict = GetItemValue("$CUSTOMERDISTRICT", objConfigForm, objCustomerInfo, null);
            objConfigFormCooking.CustomerRegion = GetItemValue("$CUSTOMERREGION", objConfigForm, objCustomerInfo, null);
            objConfigFormCooking.CustomerCity = GetItemValue("$CUSTOMERCITY", objConfigForm, objCustomerInfo, null);
            objConfigFormCooking.CustomerCountry = GetItemValue("$CUSTOMERCOUNTRY", objConfigForm, objCustomerInfo, null);
            objConfigFormCooking.CustomerPostalCode = GetItemValue("$CUSTOMERPOSTALCODE", objConfigForm, objCustomerInfo, null);

            //reading data ffrom configurable form response
            List<Model.ConfigurableFormResponse> lstConfigResp = dbmanager.GetConfigFormResponseData(objConfigForm.id);
            // Each response row becomes one label/value item, kept in query order. With no rows,
            // Items is an empty list rather than null.
            if (lstConfigResp != null && lstConfigResp.Count > 0)
            {
                foreach (Model.ConfigurableFormResponse objResponse in lstConfigResp)
                {
                    objConfigItem = new Model.ConfigItems();
                    objConfigItem.FormKey = GetItemValue("$FORMKEY", objConfigForm, null, objResponse);
                    objConfigItem.FormValue = GetItemValue("$FORMVALUE", objConfigForm, null, objResponse);
                    printFormItems.Add(objConfigItem);
                }
            }

            objConfigFormCooking.Items = printFormItems;
            // Reads the comment taken from the stored form row above, if one was found.
            objConfigFormCooking.Comment = GetItemValue("$COMMENT", objConfigForm, null, null);
            objConfigFormCooking.DriverName = GetItemValue("$DRIVERNAME", objConfigForm, null, null);
            objConfigFormCooking.SignerName = GetItemValue("$SIGNERNAME", objConfigForm, null,null);
            return objConfigFormCooking;
        }

        /// <summary>
        /// Returns the sequential values based on the inputs provided through this method
        /// </summary>
        /// <param name="item">Dynamic header which needs to be filled in the mapped object</param>
        /// <param name="objConfigForm">Model object with Configurable Form information</param>
        /// <param name="objCustomerInfo">Model object with Customer information</param>
        /// <param name="objResponse">Model object with Configurable Form response information</param>
        /// <returns></returns>
        private string GetItemValue(string item, Model.ConfigurableForm objConfigForm, Model.Customer objCustomerInfo,
            Model.ConfigurableFormResponse objResponse)
        {
            DataAccessManager dbmanager = new DataAccessManager(@"/storage/emulated/0/LiMA-NG/DB/ng_global.db");           
            string value = string.Empty;

            //In NG, control characters are getting added at the end - need to remove
            item = item.Replace("\r", "");

            // Upper-casing makes token matching case-insensitive, so "$formkey" resolves like
            // "$FORMKEY".
            switch (item.ToUpper())
            {
                case "$CURRENTDATE":
                    // The format comes from configuration, falling back to day.month.year with
                    // dots when the key is absent.
                    value = DateTime.Now.ToString(ConfigurationManager.Instance.GetKeyAsStringOrDefault
                        ("Common\\DateFormat", "dd.MM.yyyy"));
                    break;
                case "$CURRENTTIME":
                    // The default "HH:mm" is a 24-hour clock, so half past three in the afternoon
                    // prints 15:30.
                    value = DateTime.Now.ToString(ConfigurationManager.Instance.GetKeyAsStringOrDefault
                        ("Common\\TimeFormat", "HH:mm"));
                    break;
                case "$CUSTOMERNUMBER":
                    // The customer cases require a non-null objCustomerInfo. A null field value is
                    // returned as null, not as an empty string.
                    value = objCustomerInfo.number;
                    break;
                case "$CUSTOMERNAME":
                    value = objCustomerInfo.name1;
                    break;
                case "$CUSTOMERNAME2":
                    value = objCustomerInfo.name2;
                    break;
                case "$CUSTOMERSTREET":
                    value = objCustomerInfo.street1;
                    break;
                case "$CUSTOMERSTREET2":
                    value = objCustomerInfo.street2;
                    break;
                case "$CUSTOMERSTREET3":
                    value = objCustomerInfo.street3;
                    break;
                case "$CUSTOMERSTREET4":
                    value = objCustomerInfo.street4;
                    break;
                case "$CUSTOMERHOUSENUMBER":
                    value = objCustomerInfo.house_number;
                    break;
                case "$CUSTOMERDISTRICT":
                    value = objCustomerInfo.district;
                    break;
                case "$CUSTOMERREGION":
                    value = objCustomerInfo.region;
                    break;
                case "$CUSTOMERCITY":
                    value = objCustomerInfo.city;
                    break;
                case "$CUSTOMERCOUNTRY":
                    value = objCustomerInfo.country;
                    break;
                case "$CUSTOMERPOSTALCODE":
                    value = objCustomerInfo.postal_code;
                    break;
                case "$FORMKEY":
                    // The $FORMKEY and $FORMVALUE cases require a non-null objResponse and take
                    // its print label and print value.
                    value = objResponse.print_label;
                    break;
                case "$FORMVALUE":
                    value = objResponse.print_value;
                    break;
                case "$COMMENT":
                    value = objConfigForm.comment; 
                    break;
                case "$DRIVERNAME":
                    // The driver name comes from the current user held by the ConfigurationManager
                    // singleton, not from the form.
                    value = ConfigurationManager.Instance.CurrentUser.FullUserName; 
                    break;
                case "$SIGNERNAME":
                    // Only the first entry of the static ReceiverName list is used, so the list
                    // must hold at least one element. A null or empty first name yields an empty
                    // string.
                    if (!(string.IsNullOrEmpty(Model.signModel.ReceiverName[0])))
                    {
                        value = Model.signModel.ReceiverName[0];
                    }
                    else
                    {
                        value = string.Empty;
                    }
                    break;
                default:
                    // Unknown tokens resolve to an empty string rather than throwing.
                    value = string.Empty;
                    break;
            }
            return value;
        }
    }
}
