/*
 * Handles the trip delivery view events for configurable forms, questionnaires, the
 * receiver-signature finalise step and the amend-load list. Each event code and its data
 * dictionary is turned into an LNGControllerResult that tells the view to show an error or a
 * message, or to finish with an action code. Form, response and signature data are written through
 * dataAccessManager. The shared TripDeliveryInfo singleton supplies the customer, delivery and
 * form type code that the form paths read. The finalise step keeps the receiver name, signature
 * points and bitmap in slot 0 of signModel for later preview or print calls, and PrintConfigForm
 * and RedirectForm form the shared tail of the submit and print paths.
 */
namespace Draravo.LiMA_NG
{
    using Android.Graphics;
    using Draravo.LiMA_NG.Business;
    using Draravo.LiMA_NG.Business.DataObjects;
    using Draravo.LiMA_NG.Common;
    using Draravo.LiMA_NG.DataAccess;
    using Draravo.LiMA_NG.Model;
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Linq;
    using System.Threading.Tasks;
    using static Draravo.LiMA_NG.Common.ProcessFlowConstants;
    using Bitmap = Android.Graphics.Bitmap;
    using PointF = System.Drawing.PointF;
    using Product = Draravo.LiMA_NG.Business.DataObjects.Product;

    /// <summary>
    /// Controller class for Trip delivery
    /// </summary>
    public partial class TripDeliveryController : LNGControllerBase
    {
        #region Validators   

       
        /// <summary>
        /// processes the add delivery submit
        /// </summary>
        /// <param name="data">This contains
        /// DownloadType
        /// IsDeliveryTypeCustomer
        /// </param>
        /// <returns>the download result or the selected delivery type</returns>

        private async Task<LNGControllerResult> ProcessAddDeliveryOnSubmit(Dictionary<string, object> data)
        {
            Dictionary<string, object> loResultObject;
            // A true DownloadType flag hands the whole submit to DownloadDelivery. Otherwise the
            // view gets a Warning result carrying the Submit code and the customer flag, so it can
            // go on with the chosen delivery type.
            if (Convert.ToBoolean(data["DownloadType"]))
            {
                return await this.DownloadDelivery();
            }

            else
            {
                // A missing key in data throws from the dictionary indexer before any result is
                // built.
                bool IsDeliveryTypeCustomer = Convert.ToBoolean(data["IsDeliveryTypeCustomer"]);

                loResultObject = new Dictionary<string, object> { { "Data", ProcessFlowConstants.actionResultCode.Submit },{"IsDeliveryTypeCustomer",IsDeliveryTypeCustomer} };
                return GetControllerResult(LNGControllerResult.ResultCode.Warning, null, loResultObject);
            }
        }


        #endregion


        #region Event handlers
        /// <summary>
        /// processes based on what and data
        /// </summary>
        /// <param name="what">defines the flow</param>
        /// <param name="data">contains receiver name and signature details</param>
        /// <returns></returns>
        async Task<LNGControllerResult> ProcessConfigFormFinalise(int what, object data)
        {

            // Only Submit, Print, PrintPreview and ConfigurePrinter are handled here; any other
            // event code returns null.
            if (what == (int)ViewEvent.ActionEvents.Submit)
            {
                Dictionary<string, object> loData = data as Dictionary<string, object>;

                string lsRecieverName = Convert.ToString(loData["RecieverName"]);
                bool isBlankSign = Convert.ToBoolean(loData["SignIsBlank"]);
                byte[] blob = loData["BitmapData"] as byte[];

                //Check for reciever name
                if (string.IsNullOrEmpty(lsRecieverName) & isBlankSign)
                {
                    // The three incomplete combinations are checked in turn, each with its own
                    // error text against the Submit field. An empty name with a blank signature
                    // reports both as missing, and the next two branches cover the name alone and
                    // the signature alone. Only a present name with a non-blank signature gets
                    // past them.
                    return GetControllerResult(LNGControllerResult.ResultCode.ShowError, TripUIViewHolder.Submit.ToString(), LNGResourceManager.Instance.GetString("NameSignature"));
                }
                else if (string.IsNullOrEmpty(lsRecieverName) && (!isBlankSign))
                {
                    return GetControllerResult(LNGControllerResult.ResultCode.ShowError, TripUIViewHolder.Submit.ToString(), LNGResourceManager.Instance.GetString("RecieverName"));
                }
                else if (!string.IsNullOrEmpty(lsRecieverName) & isBlankSign)
                {
                    return GetControllerResult(LNGControllerResult.ResultCode.ShowError, TripUIViewHolder.Submit.ToString(), LNGResourceManager.Instance.GetString("eSignature"));
                }

                //Save data to signModel
                signModel.ReceiverName[0] = lsRecieverName;
                // Slot 0 of signModel holds the receiver's entry, and the print path reads
                // Bitmap[0] from it. Slot 1 is filled with the driver signature further down.
                signModel.Sign[0] = loData["SignPoints"] as PointF[];
                signModel.Bitmap[0] = loData["Bitmap"] as Bitmap;

                // The raw image bytes are stored only when the view supplied them; without
                // BitmapData the resource table is left untouched.
                if (blob != null)
                {
                    Resource objResource = new Resource();
                    // An existing Image resource for this delivery keeps its key, so the upsert
                    // writes over it. A key of 0 is treated as no resource yet, and a new key is
                    // taken as the value from GetPrimaryKeyValue plus one, so 41 gives 42.
                    objResource.id = GetResourceKey("Resource", Convert.ToString(TripDeliveryInfo.Instance.DeliveryId), "Image");
                    if (objResource.id == 0)
                    {
                        int resourceId = this.GetPrimaryKeyValue("Resource");
                        objResource.id = resourceId + 1;
                    }

                    objResource.delivery_id = TripDeliveryInfo.Instance.DeliveryId;
                    objResource.signer_name = lsRecieverName;
                    objResource.type = "Image";
                    objResource.resource_object = blob;
                    dataAccessManager.UpsertResources(objResource);
                }

                // Printing is considered only when the form type's print setting is 1. PrintAfter
                // then picks finishing without a print for No or Never, a yes/no question for
                // Question, and the Print view for any other value.
                if (dataAccessManager.GetConfigPrint(TripDeliveryInfo.Instance.TypeCode) == 1)
                {
                   string printAfter = ConfigurationManager.Instance.checkByKeyInSection("Common", "PrintAfter");
                    if (printAfter == "No" || printAfter == "Never")
                    {
                        return GetControllerResult(LNGControllerResult.ResultCode.FinishWithResult, string.Empty, actionResultCode.UpdateDelivery);
                    }
                    else if (printAfter == "Question")
                    {
                        return GetControllerResult(LNGControllerResult.ResultCode.ShowMessage, string.Empty, LNGResourceManager.Instance.GetString("QPrint"));
                    }
                    else
                    {
                        return GetControllerResult(LNGControllerResult.ResultCode.Ok, TripUIViewHolder.Print.ToString(), null);
                    }
                }
                // Form types whose print setting is not 1 finish at once with UpdateDelivery.
                return GetControllerResult(LNGControllerResult.ResultCode.FinishWithResult, string.Empty, actionResultCode.UpdateDelivery);


            }

            else if (what == (int)ViewEvent.ActionEvents.Print)
            {
                // Printing from the finalise page passes true, so the receiver signature is
                // included; the form pages pass false.
                return await this.PrintConfigForm(true);
            }
            else if (what == (int)ViewEvent.ActionEvents.PrintPreview)
            {
                // Preview stores the current entries without the Submit checks, so a preview can
                // be built before a name or signature is given.
                Dictionary<string, object> loData = data as Dictionary<string, object>;

                //Save data to signModel
                signModel.ReceiverName[0] = Convert.ToString(loData["RecieverName"]);
                signModel.Sign[0] = loData["SignPoints"] as PointF[];
                signModel.Bitmap[0] = loData["Bitmap"] as Bitmap;
                
                ConfigurableForm frmData = new ConfigurableForm();
                frmData.customer_id = (int)TripDeliveryInfo.Instance.CustomerId;
                // A blank type code maps to form type 0. Otherwise the trimmed code must parse as
                // an integer or Convert.ToInt32 throws.
                frmData.configurable_form_type_id = !string.IsNullOrWhiteSpace(TripDeliveryInfo.Instance.TypeCode) ? Convert.ToInt32(TripDeliveryInfo.Instance.TypeCode.Trim()) : 0;
                Dictionary<string, object> printData = new Dictionary<string, object> { { "dataobject", frmData }, { "signature", signModel.Bitmap[0] } };
                // The driver signature is added only when the setting is exactly ENABLE and a
                // DriverSignImage resource with id -1 is found. In every other case the
                // DriverSignature key is still set, to null.
                if (ConfigurationManager.Instance.GetKeyAsString("LiMATrip\\DriverSignature") == "ENABLE")
                {
                    Resource resource = dataAccessManager.GetResourceByID(-1, "DriverSignImage");
                    if (resource != null)
                    {
                        // The decoded driver bitmap is also kept in slot 1 of signModel.
                        signModel.Bitmap[1] = BitmapFactory.DecodeByteArray(resource.resource_object, 0, resource.resource_object.Length);
                        printData["DriverSignature"] = signModel.Bitmap[1];
                    }
                    else
                    {
                        printData["DriverSignature"] = null;
                    }
                }
                else
                {
                    printData["DriverSignature"] = null;
                }
                NGLog.Logger().Information("DataCooking for the template ConfigFormNG in ConfigFormFinalise in trip " + TripDeliveryInfo.Instance.shipmentNumber + ".");
                // The cooked layout is kept on TripDeliveryInfo. A null layout gives a null
                // rendered text through the ?. operators below rather than an exception.
                TripDeliveryInfo.Instance.ParsedLayout = PrintController.PrintDataCooking("ConfigFormNG", printData);
                PrintController.DeliveryType = LNGResourceManager.Instance.GetString("ConfigForms");
                //Print preview page flow navigation
                TripDeliveryInfo.Instance.isFromConfigForms = true;
                // Marks the shared trip state as coming from configurable forms and not from TDG
                // before the preview opens.
                TripDeliveryInfo.Instance.IsFromTDG = false;
                this.SetContext((int)actionResultCode.OpenPrintPreviewForm,TripDeliveryInfo.Instance.ParsedLayout?.RenderedText);
                // The rendered text goes both to SetContext and into the result tuple, paired with
                // OpenPrintPreviewForm.
                return GetControllerResult(LNGControllerResult.ResultCode.FinishWithResult, TripUIViewHolder.Preview.ToString(), new Tuple<string,actionResultCode>(TripDeliveryInfo.Instance.ParsedLayout?.RenderedText,actionResultCode.OpenPrintPreviewForm));
            }

            else if (what == (int)ViewEvent.ActionEvents.ConfigurePrinter)
            {
                // Printer configuration keeps the same three values in signModel as preview does.
                // It then clears isFromPrintPreview and sets isFromConfigForms before finishing
                // with OpenPrinterConfigurePage.
                Dictionary<string, object> loData = data as Dictionary<string, object>;

                //Save data to signModel
                signModel.ReceiverName[0] = Convert.ToString(loData["RecieverName"]);
                signModel.Sign[0] = loData["SignPoints"] as PointF[];
                signModel.Bitmap[0] = loData["Bitmap"] as Bitmap;

                //Print preview page flow navigation
                TripDeliveryInfo.Instance.isFromPrintPreview = false;
                TripDeliveryInfo.Instance.isFromConfigForms = true;
                return GetControllerResult(LNGControllerResult.ResultCode.FinishWithResult, "ConfigurePrinter", actionResultCode.OpenPrinterConfigurePage);
            }
            return null;
        }

       
        /// <summary>
        /// Handles Submit and Print from the configurable form page. Any other event returns null,
        /// as does a Submit whose response text is blank, whitespace or the word null, in which
        /// case no responses are stored.
        /// </summary>
        async Task<LNGControllerResult> ProcessConfigForm(int what, object data)
        {
            if (what == (int)ViewEvent.ActionEvents.Submit)
            {
                Dictionary<string, object> loData = data as Dictionary<string, object>;

                string lsComment = loData["Comment"] as string;
                string responseData = loData["FormResponse"] as string;
                // The literal text false marks an incomplete form. FormResponse must be a non-null
                // string here, since Equals is called on it.
                if (responseData.Equals("false"))
                {
                    return GetControllerResult(LNGControllerResult.ResultCode.ShowError, string.Empty, LNGResourceManager.Instance.GetString("FillDetails"));
                }
                // An existing form for this customer and type code only gets its comment updated.
                // Otherwise a new form row is written with the current time as text. The type code
                // must parse as an integer.
                int formId = dataAccessManager.GetFormId(TripDeliveryInfo.Instance.CustomerId, Convert.ToInt32(TripDeliveryInfo.Instance.TypeCode), "", 0); ;
                if (formId > 0)
                {
                    dataAccessManager.UpdateConfigurableFormData(formId, lsComment);
                }
                else
                {
                    dataAccessManager.ConfigurableFormData(Convert.ToInt32(TripDeliveryInfo.Instance.TypeCode), TripDeliveryInfo.Instance.CustomerId, lsComment, DateTime.Now.ToString());
                }
                // This id is used for the responses only when formId is 0.
                int configFormId = dataAccessManager.GetConfigurableFormId();
                if (!string.IsNullOrWhiteSpace(responseData) && responseData != "null")
                {
                    // The response text is flattened by removing quotes and bracket markers and
                    // turning one marker into a comma. It is then split into one entry per answer
                    // wherever a closing brace is followed by a comma.
                    List<string> response = responseData.Replace("\"", string.Empty).Replace("]Â§[", ",").Replace("[[", string.Empty).Replace("]]Â§", string.Empty).Replace("[", string.Empty).Split(new string[] { "}," }, StringSplitOptions.None).ToList();
                    List<ConfigurableFormResponse> configurableFormResponses = new List<ConfigurableFormResponse>();
                    for (int i = 0; i < response.Count(); i++)
                    {
                        // Each entry splits on commas into key:value fields, and the second
                        // colon-separated piece is kept. For example,
                        // {question:Size,answer:Large,label:Size,value:L gives question Size,
                        // answer Large, print label Size and print value L.
                        string[] res = response[i].Split(',');
                        ConfigurableFormResponse configurableFormResponse = new ConfigurableFormResponse();
                        configurableFormResponse.question = Convert.ToString(res[0].Split(':')[1]);
                        configurableFormResponse.answer = Convert.ToString(res[1].Split(':')[1]);
                        configurableFormResponse.configurable_form_id = (formId == 0) ? Convert.ToInt32(configFormId) : formId;
                        // Every response is stored with language code EN.
                        configurableFormResponse.language_code = "EN";
                        // Five fields mean the print label held a comma. Fields 2 and 3 are joined
                        // back first, so label:Size and " colour" give the label "Size, colour",
                        // and field 4 is the value. Any other count takes the label and value from
                        // fields 2 and 3.
                        if (res.Length == 5)
                        {
                            string PL = (res[2] + "," + res[3]);
                            configurableFormResponse.print_label = PL.Split(':')[1];

                            configurableFormResponse.print_value = Convert.ToString(res[4].Split(':')[1]);
                        }
                        else
                        {
                            configurableFormResponse.print_label = Convert.ToString(res[2].Split(':')[1]);

                            configurableFormResponse.print_value = Convert.ToString(res[3].Split(':')[1]);
                        }

                        configurableFormResponses.Add(configurableFormResponse);
                    }
                    // New forms get their responses inserted, existing ones have them updated by
                    // form id, and RedirectForm then chooses the print step.
                    if (formId == 0)
                    {
                        dataAccessManager.ConfigFormResponseData(configurableFormResponses);
                    }
                    else
                    {
                        dataAccessManager.UpdateConfigFormResponseData(configurableFormResponses, formId);
                    }
                    return await this.RedirectForm();
                }
            }
            else if (what == (int)ViewEvent.ActionEvents.Print)
            {
                // Printing from the form page leaves out the receiver signature.
                return await this.PrintConfigForm(false);
            }
            return null;
        }

        /// <summary>
        /// Handles Submit and Print from the questionnaire page. Submit hands the raw response to
        /// the business layer, keyed by TripDeliveryInfo.QuestionarieMaterial, and finishes with
        /// UpdateBreak without going through RedirectForm.
        /// </summary>
        async Task<LNGControllerResult> ProcessquestionnaireForm(int what, object data)
        {
            if (what == (int)ViewEvent.ActionEvents.Submit)
            {
                try
                {
                    Dictionary<string, object> loData = data as Dictionary<string, object>;

                    string lsComment = loData["Comment"] as string;
                    string responseData = loData["FormResponse"] as string;
                    string formId = TripDeliveryInfo.Instance.QuestionarieMaterial;
                    // IsReturn is passed on to ProcessQuestioneries as an integer flag.
                    int isReturn = Convert.ToInt32(loData["IsReturn"]);

                    if (responseData.Equals("false"))
                    {
                        return GetControllerResult(LNGControllerResult.ResultCode.ShowError, string.Empty, LNGResourceManager.Instance.GetString("FillDetails"));
                    }

                    await this.business.ProcessQuestioneries(responseData, formId, lsComment, isReturn);

                    // A successful save finishes with UpdateBreak; printing from this page is a
                    // separate Print event.
                    return GetControllerResult(LNGControllerResult.ResultCode.FinishWithResult, string.Empty, actionResultCode.UpdateBreak);
                }
                catch (Exception ex)
                {
                    // Any failure while reading the data or saving, including a missing key, is
                    // logged and shown as an error naming the questionnaire material.
                    NGLog.Logger().Error(ex, "Error occured while saving " + TripDeliveryInfo.Instance.QuestionarieMaterial);
                    return GetControllerResult(LNGControllerResult.ResultCode.ShowError, string.Empty, "Error occured while saving " + TripDeliveryInfo.Instance.QuestionarieMaterial);
                }
            }
            else if (what == (int)ViewEvent.ActionEvents.Print)
            {
                return await this.PrintConfigForm(false);
            }
            return null;
        }


        
        #endregion
       

        /// <summary>
        /// Print ConfigForm details
        /// </summary>
        /// <returns></returns>
        private async Task<LNGControllerResult> PrintConfigForm(bool IsSignature)
        {
            // Builds the ConfigFormNG print data from the current customer and form type.
            // IsSignature adds the receiver bitmap from slot 0 of signModel, which the finalise
            // step fills before it prints.
            ConfigurableForm frmData = new ConfigurableForm();
            frmData.customer_id = (int)TripDeliveryInfo.Instance.CustomerId;
            frmData.configurable_form_type_id = !string.IsNullOrWhiteSpace(TripDeliveryInfo.Instance.TypeCode) ? Convert.ToInt32(TripDeliveryInfo.Instance.TypeCode.Trim()) : 0;
            NGLog.Logger().Information("Started printingTripDeliveryNG for " + TripDeliveryInfo.Instance.shipmentNumber + ".");
            Dictionary<string, object> data = new Dictionary<string, object>
            {
                { "dataobject", frmData }
            };
            if (IsSignature)
            {
                data["signature"] = signModel.Bitmap[0];
            }

            // Uses the same driver signature rule as preview: the DriverSignature key is always
            // present, holding either the decoded bitmap or null.
            if (ConfigurationManager.Instance.GetKeyAsString("LiMATrip\\DriverSignature") == "ENABLE")
            {
                Resource resource = dataAccessManager.GetResourceByID(-1, "DriverSignImage");
                if (resource != null)
                {
                    signModel.Bitmap[1] = BitmapFactory.DecodeByteArray(resource.resource_object, 0, resource.resource_object.Length);
                    data["DriverSignature"] = signModel.Bitmap[1];
                }
                else
                {
                    data["DriverSignature"] = null;
                }
            }
            else
            {
                data["DriverSignature"] = null;
            }

            // Success finishes with UpdateDelivery. Print controller errors and any other
            // exception both surface their message as a ShowError result; they differ only in
            // which catch logs them.
            try
            {
                // ConfigFormNG is the same template the preview cooks, so preview and print use
                // one layout.
                await PrintController.Print("ConfigFormNG", data);
                NGLog.Logger().Information("Printing completed successfully.");
                return GetControllerResult(LNGControllerResult.ResultCode.FinishWithResult, string.Empty, actionResultCode.UpdateDelivery);
            }
            catch (PrintController.PrintControllerException ex)
            {
                NGLog.Logger().Error(ex, "Exception while trying to print");
                return GetControllerResult(LNGControllerResult.ResultCode.ShowError, string.Empty, ex.Message);
            }
            catch (Exception ex)
            {
                NGLog.Logger().Error(ex, "Exception while trying to print");
                return GetControllerResult(LNGControllerResult.ResultCode.ShowError, string.Empty, ex.Message);
            }

        }

        /// <summary>
        /// Redirects to print on submit of forms
        /// </summary>
        /// <returns></returns>
        private async Task<LNGControllerResult> RedirectForm()
        {
            // Both settings are read before either is tested. A forced value of 1 wins and
            // finishes with UpdateDeliveryAndPrint. Only when it is not 1 do the print-enabled
            // value and PrintAfter decide, with the same outcomes as the finalise submit.
            int isforced = await DataAccessManager.GetConfig(TripDeliveryInfo.Instance.TypeCode);
            int isEnabled = dataAccessManager.GetConfigPrint(TripDeliveryInfo.Instance.TypeCode);
            if (isforced == 1)
            {
                return GetControllerResult(LNGControllerResult.ResultCode.FinishWithResult, string.Empty, actionResultCode.UpdateDeliveryAndPrint);
            }
            else if (isEnabled == 1)
            {
                string printAfter = ConfigurationManager.Instance.checkByKeyInSection("Common", "PrintAfter");
                if (printAfter == "No" ||  printAfter == "Never")
                {
                    return GetControllerResult(LNGControllerResult.ResultCode.FinishWithResult, string.Empty, actionResultCode.UpdateDelivery);
                }
                else if (printAfter == "Question")
                {
                    return GetControllerResult(LNGControllerResult.ResultCode.ShowMessage, string.Empty, LNGResourceManager.Instance.GetString("QPrint"));
                }
                else
                {
                    return GetControllerResult(LNGControllerResult.ResultCode.Ok, TripUIViewHolder.Print.ToString(), null);
                }

            }
            else
            {
                return GetControllerResult(LNGControllerResult.ResultCode.FinishWithResult, string.Empty, actionResultCode.UpdateDelivery);
            }
        }

        #region ConfigureFormType
        /// <summary>
        /// handles the configurable form type selection
        /// </summary>
        /// <param name="what">defines the flow</param>
        /// <param name="data">contains the selected form type details</param>
        /// <returns></returns>

        LNGControllerResult ProcessConfigureFormType(int what, object data)
        {

            // The splash event returns the configurable form title from tripDeliveryProcess and
            // does not read data.
            if (what == (int)ViewEvent.ActionEvents.shouSPlashScreen)
            {
                return GetControllerResult(LNGControllerResult.ResultCode.Ok, string.Empty, tripDeliveryProcess.GetConfigFormTitle());
            }

            else if (what == (int)ViewEvent.ActionEvents.ConfigFormDeliveryTypeSelected)
            {
                Dictionary<string, object> loData = data as Dictionary<string, object>;
                // The chosen type code and title go into TripDeliveryInfo, where the form, print
                // and redirect paths later read them. TypeCode must parse as an integer for the
                // form lookup.
                TripDeliveryInfo.Instance.TypeCode = Convert.ToString(loData["TypeCode"]);
                TripDeliveryInfo.Instance.Title = Convert.ToString(loData["Title"]);
                int formId = this.dataAccessManager.GetFormId(TripDeliveryInfo.Instance.CustomerId, Convert.ToInt32(loData["TypeCode"]), "", 0);
                // An existing form for this customer and type produces the ConfigUpdate message;
                // otherwise the view goes straight to the form page.
                if (formId > 0)
                {
                   return GetControllerResult(LNGControllerResult.ResultCode.ShowMessage,string.Empty , LNGResourceManager.Instance.GetString("ConfigUpdate"));
                }
                else
                {
                    return GetControllerResult(LNGControllerResult.ResultCode.FinishWithResult, string.Empty, actionResultCode.NavigateConfigFormPage);
                }

            }
            return null;
        }

        #endregion

        /// <summary>
        /// Routes each amend-load event to its handler, and any event not listed returns null.
        /// GetMaterialWeight is awaited, while the unknown-material task is waited on through
        /// Result.
        /// </summary>
        async Task<LNGControllerResult> ProcessAmendLoad(int what, object data)
        {
            if (what == (int)ViewEvent.ActionEvents.Start)
            {
                return GetAmendLoad();
            }
            if (what == (int)ViewEvent.ActionEvents.ReturnValues)
            {
                return await GetMaterialWeight(data);
            }
            if (what == (int)ViewEvent.ActionEvents.AmendLoadAddCylinder)
            {
                return SaveAmendLoad(data);
            }
            if (what == (int)ViewEvent.ActionEvents.MaterialValidate)
            {
                return ValidateMatrial(data);
            }
            if (what == (int)ViewEvent.ActionEvents.MaterialNumberChange)
            {
                return GetMatrialType(data as string);
            }
            if (what == (int)ViewEvent.ActionEvents.ToolBarNavigation)
            {
                return ToolBarNavigationAmendLoad(data);
            }
            if (what == (int)ViewEvent.ActionEvents.Refresh)
            {
                return RefreshAmendLoad();
            }

            if (what == (int)ViewEvent.ActionEvents.NavigateBack)
            {
                return AmendLoadOnBackPressed(data as bool?);
            }

            if (what == (int)ViewEvent.ActionEvents.Submit)
            {
                return AmendLoadSubmit(data as List<AmendLoadData>);
            }

            if (what == (int)ViewEvent.ActionEvents.ChangeSelectedItem)
            {
                // ChangeSelectedItem only echoes the flag back under the IsReadyToDelete owner; a
                // value that is not a bool becomes null.
                return GetControllerResult(LNGControllerResult.ResultCode.Ok, "IsReadyToDelete", data as bool?);
            }

            if (what == (int)ViewEvent.ActionEvents.DeleteAmendLoadItem)
            {
                return AmendLoadDelete(data);
            }
            if (what == (int)ViewEvent.ActionEvents.AddUnknownMaterialToAmendLoad)
            {
                return AddUnknownMaterialToAmmendLoad(data).Result;
            }
            return null;
        }

        /// <summary>
        /// The total is corrected by removing the weight for the old quantity and adding the weight
        /// for the new one, both for the same material. For example, a loaded weight of 100 with 20
        /// for the old quantity and 30 for the new gives 110.
        /// </summary>
        async Task<LNGControllerResult> GetMaterialWeight(object data)
        {
            Dictionary<string, object> loCaseData = data as Dictionary<string, object>;
            string materialNumber = loCaseData["MaterialNumber"] as string;
            float newQuantity = Convert.ToSingle(loCaseData["NewQuantity"]);
            float oldquantity = Convert.ToSingle(loCaseData["OldQuantity"]);
            float totalWeight = Convert.ToSingle(loCaseData["loadedItemWeight"]);
            float newweight = await dataAccessManager.GetMaterialWeight(materialNumber, newQuantity);
            float oldweight = await dataAccessManager.GetMaterialWeight(materialNumber, oldquantity);
            totalWeight -= oldweight;
            totalWeight += newweight;
            return GetControllerResult(LNGControllerResult.ResultCode.Ok, "", totalWeight);
        }

        async Task<LNGControllerResult> AddUnknownMaterialToAmmendLoad(object data)
        {
            // The expected shape matches the Data entry of ValidateMatrial's unknown-material
            // result, and its MaterialNumber is looked up with true. The product found is not
            // used, and the view gets an Ok result with no data.
            var loCaseData = data as Dictionary<string, object>;
            var loData = loCaseData["Data"] as Dictionary<string, object>;
            await Product.GetProductByNumber(Convert.ToString(loData["MaterialNumber"]), true);

            return GetControllerResult(LNGControllerResult.ResultCode.Ok, "", null);
        }


        LNGControllerResult GetMatrialType(string materialNumber)
        {
            var product=Product.GetProductByNumber(materialNumber).Result;
            // A product number that is not found gives a null lookup, and the type is then
            // passed on as null.
            return GetControllerResult(LNGControllerResult.ResultCode.Ok, "GetMatrialType", product?.MaterialType);
        }

        /// <summary>
        /// Checks run in order and the first failure returns: empty number, characters rejected by
        /// IsLetterOrDigit, length over the configured size, unknown product, then a
        /// case-insensitive duplicate. Errors go to the materialEntry owner under errMessage. A new
        /// valid product returns ShowMessage with its description under MaterialDescription.
        /// </summary>
        LNGControllerResult ValidateMatrial(object data)
        {
            Dictionary<string, object> loResult = new Dictionary<string, object>();
            LNGControllerResult.ResultCode resultCode = LNGControllerResult.ResultCode.Ok;
            string lsRef = string.Empty;
            var loCaseData = data as Dictionary<string, object>;
            string materialNumber = loCaseData["MaterialNumber"] as string;
            List<AmendLoadData> amendLoadDataLst = loCaseData["amendLoadDataLst"] as List<AmendLoadData>;
            try
            {
                if (string.IsNullOrWhiteSpace(materialNumber))
                {
                    loResult.Add("errMessage", LNGResourceManager.Instance.GetString("errMandTitle"));
                    return new LNGControllerResult()
                    {
                        Result = LNGControllerResult.ResultCode.ShowError,
                        Owner = "materialEntry",
                        Data = loResult
                    };
                }
                else if (!this.validateController.IsLetterOrDigit(materialNumber))
                {
                    loResult.Add("errMessage", LNGResourceManager.Instance.GetString("InvalidCharacter"));
                    return new LNGControllerResult()
                    {
                        Result = LNGControllerResult.ResultCode.ShowError,
                        Owner = "materialEntry",
                        Data = loResult
                    };
                }

                // The length limit applies only when ProdCodeFixed is Yes. With ProdCodeSize 8, a
                // nine-character number fails and 8 is formatted into the message. A size that
                // does not parse as an integer throws and lands in the catch below.
                bool isSizedefined = ConfigurationManager.Instance.checkByKeyInSection("EnterCylinder", "ProdCodeFixed", "Yes");
                string size = ConfigurationManager.Instance.GetKeyAsString("EnterCylinder\\ProdCodeSize");
                if (isSizedefined)
                {
                    if (materialNumber.Length > Convert.ToInt32(size))
                    {
                        loResult.Add("errMessage", string.Format(LNGResourceManager.Instance.GetString("InvalidProductCodeSize"), size));
                        return new LNGControllerResult()
                        {
                            Result = LNGControllerResult.ResultCode.ShowError,
                            Owner = "materialEntry",
                            Data = loResult
                        };
                    }
                }
                Product product = Product.GetProductByNumber(materialNumber).Result;
                if (product == null)
                {
                    // With AllowUnknownProdCodes set to Yes, an unknown number is a question
                    // rather than an error. The original request data comes back under Data
                    // together with the message text.
                    if (ConfigurationManager.Instance.checkByKeyInSection("DeliverCylinder", "AllowUnknownProdCodes", "Yes"))
                    {
                        string lsQMessageText = LNGResourceManager.Instance.GetString("AcceptUnknownMaterial");
                        return GetControllerResult(LNGControllerResult.ResultCode.ShowMessage, null, new Dictionary<string, object>()
                         {{"Data",data},{ "message", lsQMessageText}}
                       );
                    }
                    loResult.Add("errMessage", LNGResourceManager.Instance.GetString("invalidMatNo"));
                    lsRef = "materialEntry";
                    resultCode = LNGControllerResult.ResultCode.ShowError;
                }

                else if (product != null && product.Id > 0)
                {

                    // Duplicates compare upper-cased material numbers, so abc and ABC count as the
                    // same entry. amendLoadDataLst must be present at this point.
                    var items = amendLoadDataLst.Where(x => x.MaterialNumber.ToUpper().Equals(materialNumber.ToUpper())).ToList();
                    if (items.Count > 0)
                    {
                        loResult.Add("errMessage", LNGResourceManager.Instance.GetString("MaterialNumberExists"));
                        lsRef = "materialEntry";
                        resultCode = LNGControllerResult.ResultCode.ShowError;
                    }
                    else
                    {
                        loResult.Add("MaterialDescription", product.Description);
                        lsRef = "MaterialDescription";
                        resultCode = LNGControllerResult.ResultCode.ShowMessage;
                    }
                }
            }
            catch (Exception)
            {
                // Any exception in the checks, such as a failing lookup or a size that is not
                // numeric, is reported as a material number that does not exist.
                loResult.Add("errMessage", LNGResourceManager.Instance.GetString("MaterialNumberDoestExists"));
                lsRef = "materialEntry";
                resultCode = LNGControllerResult.ResultCode.ShowError;
            }



            return GetControllerResult(resultCode, lsRef, loResult);
        }

        /// <summary>
        /// Adding a cylinder checks only that material and quantity are filled in, that the product
        /// exists and that it is not already listed. The quantity text is passed to AddLoadItem as
        /// entered.
        /// </summary>
        LNGControllerResult SaveAmendLoad(object data)
        {
            Dictionary<string, object> loResult = new Dictionary<string, object>();
            var loCaseData = data as Dictionary<string, object>;
            string materialEntry = loCaseData["materialEntry"] as string;

            string qntyEntry = loCaseData["qntyEntry"] as string;

            List<AmendLoadData> amendLoadDataLst = loCaseData["amendLoadDataLst"] as List<AmendLoadData>;

            LNGControllerResult.ResultCode resultCode;
            string lsRef = string.Empty;

            // An empty material is reported before an empty quantity, so one error is shown at a
            // time, each against its own field.
            if (string.IsNullOrWhiteSpace(materialEntry))
            {
                loResult.Add("errMessage", LNGResourceManager.Instance.GetString("errMandTitle"));
                lsRef = "materialEntry";
                resultCode = LNGControllerResult.ResultCode.ShowError;
            }
            else if (string.IsNullOrWhiteSpace(qntyEntry))
            {
                loResult.Add("errMessage", LNGResourceManager.Instance.GetString("errMandTitle"));
                lsRef = "qntyEntry";

                resultCode = LNGControllerResult.ResultCode.ShowError;
            }
            else
            {
                var product = Product.GetProductByNumber(materialEntry).Result;
                if (product == null)
                {
                    loResult.Add("errMessage", LNGResourceManager.Instance.GetString("invalidMatNo"));
                    lsRef = "materialEntry";
                    resultCode = LNGControllerResult.ResultCode.ShowError;
                }
                else if (amendLoadDataLst.Where(x => x.MaterialNumber.ToUpper().Equals(materialEntry.ToUpper())).ToList().Count > 0)
                {
                    loResult.Add("errMessage", LNGResourceManager.Instance.GetString("MaterialNumberExists"));
                    lsRef = "materialEntry";
                    resultCode = LNGControllerResult.ResultCode.ShowError;
                }
                else
                {
                    // Success is signalled with the Warning code and the SaveAmendLoad owner
                    // rather than Ok. It carries the dictionary built by AddLoadItem in place of
                    // the empty one.
                    loResult = AddLoadItem(materialEntry, qntyEntry, amendLoadDataLst, product);
                    lsRef = "SaveAmendLoad";
                    resultCode = LNGControllerResult.ResultCode.Warning;

                }
            }
            return GetControllerResult(resultCode, lsRef, loResult);
        }
    }
}
