/*
 * Validates material numbers and quantities entered during a delivery, and drives the download of
 * a delivery from the backend. Each validator looks the number up with Product.GetProductByNumber,
 * the local material table or process.ValidateProduct. It then returns an LNGControllerResult
 * whose ResultCode and output dictionary (ErrorMsg, MaterialId, MaterialDescription, MaterialType,
 * BatchEnalbled) tell the caller what to show and which field failed. The path taken depends on
 * ConfigurationManager keys and on whether the configured backend is Impress or Intouch.
 * ProcessDownloadDelivery dispatches an integer action code to the download, ADR-printing and
 * flow-handover steps. The download path sets the shared deliveryNumber field and
 * SingleDeliveryInfo.Instance.DeliveryNumber, which the later ADR check and print steps read.
 */
using System;
using System.Collections.Generic;
using Draravo.LiMA_NG.Business;
using Draravo.LiMA_NG.Business.DataObjects;
using Draravo.LiMA_NG.Common;
using Draravo.LiMA_NG.DataAccess;
using Draravo.LiMA_NG.Model;
using Draravo.LiMA_NG.Business.Process;
using System.Linq;
using Integration = Draravo.LiMA_NG.Integration;
using System.Threading.Tasks;
using Material = Draravo.LiMA_NG.Model.Material;
using System.Net.NetworkInformation;
using Draravo.LiMA_NG.Business.Others;
using Product = Draravo.LiMA_NG.Business.DataObjects.Product;

namespace Draravo.LiMA_NG
{
    public partial class SingleDeliveryController : LNGControllerBase
    {
        /// <summary>
        /// This method is used for Validate Nicc Material.
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        private LNGControllerResult ValidateNICCMaterial(Dictionary<string, object> data)
        {
            // Declared here and filled fresh in each branch that returns data, so no branch can
            // see keys added by another.
            Dictionary<string, object> outputData;
            Product productDetails = null;
            // Maximum product code length as a string; it is used only when product codes are
            // fixed, and is converted to an int and also inserted into the error text there.
            string kycProdCodeSize = ConfigurationManager.Instance.GetKeyAsString("EnterCylinder\\ProdCodeSize");
            // When this flag is on, a number not found as a product is offered to the user through
            // a ShowPopup result instead of being rejected.
            bool IsUnknownProdCode = ConfigurationManager.Instance.checkByKeyInSection("DeliverCylinder", "AllowUnknownProdCodes", "Yes");
            bool IsProductsFixed = ConfigurationManager.Instance.checkByKeyInSection("EnterCylinder", "ProdCodeFixed", "Yes");

            // With SubmitValidation present, only the entered fields are checked and no product
            // lookup happens. The order is empty number, bad characters, zero quantity, then
            // out-of-range quantity, and the first failure returns, naming materialEntry or
            // qntyEntry.
            if (data.ContainsKey("SubmitValidation"))
            {
                string materialNumber = data["MaterialNumber"] as string;
                // An empty or whitespace quantity, or one that is not a string, becomes 0 and
                // fails the zero check below. A non-empty text that is not a number makes
                // Convert.ToSingle throw instead.
                float qty = string.IsNullOrWhiteSpace(data["Quantity"] as string) ? 0f : Convert.ToSingle(data["Quantity"]);
                if (string.IsNullOrWhiteSpace(materialNumber))
                {
                    // The error sound is played before the error result is built; the
                    // invalid-character branch below returns without it.
                    CommonBase.playRumble(CommonBase.Sound.Error);
                    outputData = new Dictionary<string, object>();
                    outputData.Add("ErrorMsg", LNGResourceManager.Instance.GetString("errMandTitle"));
                    return GetControllerResult(LNGControllerResult.ResultCode.ShowError, "materialEntry", outputData);
                }
                if (!new ValidateController().IsLetterOrDigit(Convert.ToString(data["MaterialNumber"])))
                {
                    return GetControllerResult(LNGControllerResult.ResultCode.ShowError, "materialEntry", new Dictionary<string, object>()
                    {
                        { "ErrorMsg", LNGResourceManager.Instance.GetString("InvalidCharacter") }
                    });
                }
                // An empty field and typed values such as "0" or "0.0" all reach exactly 0f, so
                // the exact comparison catches each of them.
                if (qty == 0f)
                {
                    CommonBase.playRumble(CommonBase.Sound.Error);
                    outputData = new Dictionary<string, object>();
                    outputData.Add("ErrorMsg", LNGResourceManager.Instance.GetString("AddMaterialQuantityErrorMessage"));
                    return GetControllerResult(LNGControllerResult.ResultCode.ShowError, "qntyEntry", outputData);
                }
                // The accepted range is above 0 up to 99999 inclusive. For example, 99999 passes,
                // while -1 and 100000 fail with InvalidQuantity.
                if (qty < 0f || qty > 99999f)
                {
                    CommonBase.playRumble(CommonBase.Sound.Error);
                    outputData = new Dictionary<string, object>();
                    outputData.Add("ErrorMsg", LNGResourceManager.Instance.GetString("InvalidQuantity"));
                    return GetControllerResult(LNGControllerResult.ResultCode.ShowError, "qntyEntry", outputData);
                }
                // The number was already checked as non-empty above, so a submit that gets this
                // far returns OkResult.
                if (!string.IsNullOrWhiteSpace(materialNumber))
                {
                    return LNGControllerResult.OkResult;
                }
                else
                {
                    return GetControllerResult(LNGControllerResult.ResultCode.Ok, null, null); ;
                }
            }
             
            // With fixed product codes, only the length is checked. For example, a configured size
            // of "8" rejects a 9-character number, and the size is formatted into the message.
            // Otherwise, the number must be non-empty and pass IsLetterOrDigit.
            if (IsProductsFixed)
            {
                if (Convert.ToString(data["MaterialNumber"]).Length > Convert.ToInt32(kycProdCodeSize))
                {
                    return GetControllerResult(LNGControllerResult.ResultCode.ShowError, null, new Dictionary<string, object>()
                        {
                            { "ErrorMsg",string.Format(LNGResourceManager.Instance.GetString("InvalidProductCodeSize"), kycProdCodeSize)} 
                        });
                }
            }
            else
            {
                if (string.IsNullOrEmpty(Convert.ToString(data["MaterialNumber"])) ||
                    !new ValidateController().IsLetterOrDigit(Convert.ToString(data["MaterialNumber"])))
                {
                    return GetControllerResult(LNGControllerResult.ResultCode.ShowError, null, new Dictionary<string, object>()
                        {
                            { "ErrorMsg",LNGResourceManager.Instance.GetString("InvalidCharacter")} 
                        });
                }
            }
            // The async lookup runs on a thread-pool task and the caller blocks on Wait, so this
            // method stays synchronous; an exception from the lookup comes out of Wait wrapped in
            // an AggregateException.
            Task.Run(async () =>
            {
                productDetails = await Product.GetProductByNumber(Convert.ToString(data["MaterialNumber"]));
            }).Wait();
            // A null product or an Id of 0 or below counts as not found and goes to the
            // unknown-material handling.
            if (productDetails != null && productDetails.Id > 0)
            {

                // IsReturn must be present in data; Convert.ToBoolean takes a bool or a
                // "True"/"False" string.
                bool isReturn = Convert.ToBoolean(data["IsReturn"]);
                
                // Products with IndoFollowUp 1 are rejected by this check. The one exception is a
                // return on an Impress backend, where such a product is accepted like any other.
                if (productDetails.IndoFollowUp == 1 && !(ConfigurationManager.Instance.ConfiguredBackendType.IsImpress && isReturn))
                {
                    outputData = new Dictionary<string, object>();
                    outputData.Add("ErrorMsg", LNGResourceManager.Instance.GetString("InvalidNiccMatNum"));
                    return GetControllerResult(LNGControllerResult.ResultCode.ShowError, null, outputData);
                }
                else
                {

                    // The numeric value 0 is cast to ResultCode and returned together with the
                    // product's id and description.
                    int isAllow = 0;
                    
                    outputData = new Dictionary<string, object>();
                    outputData.Add("MaterialId", productDetails.Id);
                    outputData.Add("MaterialDescription", productDetails.Description);

                    return GetControllerResult((LNGControllerResult.ResultCode)isAllow, null, outputData);
                }
            }
            else if (IsUnknownProdCode)
            {
                // For an unknown but allowed number, the data carries the number as typed, an
                // empty description and the AcceptUnknownMaterial prompt for the user to confirm.
                string materialNumber = data["MaterialNumber"] as string;
                int expandedGroup = Convert.ToInt32(data["ExpandedGroup"]);
                string message = LNGResourceManager.Instance.GetString("AcceptUnknownMaterial");
                int isAllow = (int)LNGControllerResult.ResultCode.ShowPopup;
                outputData = new Dictionary<string, object>();
                outputData.Add("MaterialNumber", materialNumber);
                outputData.Add("MaterialDescription", String.Empty);
                outputData.Add("message", message);
                return GetControllerResult((LNGControllerResult.ResultCode)isAllow, null, outputData);
            }
            else
            {
                // Reached when the product is not found and unknown codes are not allowed by
                // configuration.
                outputData = new Dictionary<string, object>();
                outputData.Add("ErrorMsg", LNGResourceManager.Instance.GetString("invalidMatNo"));
                return GetControllerResult(LNGControllerResult.ResultCode.ShowError, null, outputData);
            }


        }

        /// <summary>
        /// This method is used for Validate AddMaterial for Icc/NICC.
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        private LNGControllerResult ValidateAddMaterialForIcc(Dictionary<string, object> data)
        {

            // Created up front because the not-found and rejected branches add ErrorMsg to this
            // same instance.
            Dictionary<string, object> outputData = new Dictionary<string, object>();
            Product productDetails = null;
            // This uses the same blocking Task.Run lookup as the check above.
            Task.Run(async () =>
            {
                productDetails = await Product.GetProductByNumber(Convert.ToString(data["MaterialNumber"]));
            }).Wait();

            if (productDetails != null && productDetails.Id > 0)
            {
                // MaterialType sent back is 1 only when IndoFollowUp is exactly 1, and 0 for any
                // other value.
                int isAllow = productDetails.IndoFollowUp == 1 ? 1 : 0;
                // This is the inverse of the check above: IndoFollowUp 0 is rejected here, and any
                // nonzero value is accepted.
                if (productDetails.IndoFollowUp == 0)
                {
                    outputData.Add("ErrorMsg", LNGResourceManager.Instance.GetString("InvalidIccMatNum"));
                    return GetControllerResult(LNGControllerResult.ResultCode.ShowError, null, outputData);
                }
                else
                {



                    int shouldHideQuantity = 0;
                    // This replaces the dictionary created at the top, which is still empty on
                    // this branch.
                    outputData = new Dictionary<string, object>();
                    outputData.Add("MaterialId", productDetails.Id);
                    outputData.Add("MaterialDescription", productDetails.Description);
                    outputData.Add("MaterialType", isAllow);
                    // True only for a batch-managed product when IsReturn is false. For example, a
                    // batch-managed product on a return yields false.
                    outputData.Add("BatchEnalbled", !Convert.ToBoolean(data["IsReturn"]) && productDetails.IsBatchManaged);
                    // Disable of batch number for NICC return
                    return GetControllerResult((LNGControllerResult.ResultCode)shouldHideQuantity, null, outputData);
                }
            }
            else
            {
                outputData.Add("ErrorMsg", LNGResourceManager.Instance.GetString("invalidMatNo"));
                return GetControllerResult(LNGControllerResult.ResultCode.ShowError, null, outputData);
            }

        }

        /// <summary>
        /// This method is used for store data in DB for todays delivery.
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public LNGControllerResult UpdateBarcodedMaterialDetails(Dictionary<string, object> data)
        {
            // Holds the error message when the batch number is empty; the success path returns no
            // data.
            Dictionary<string, object> outputData = new Dictionary<string, object>();
                
            // Only an exactly empty batch number is rejected. The text notBatchmanaged is the
            // value that marks material without batches.
            if ((data["BatchNbr"] as string) == string.Empty)
            {
                outputData.Add("ErrorMsg", LNGResourceManager.Instance.GetString("BatchNumberEmpty"));
                return GetControllerResult(LNGControllerResult.ResultCode.ShowError, null, outputData);
            }

            // For batch-managed material, each barcode entry's text before its first comma is
            // written to the cylinder master with the batch and material number. For example,
            // "RF123,2" stores RF123.
            if (Convert.ToString(data["BatchNbr"]) != "notBatchmanaged")
            {
                // barcodeList must be a List<string>; any other type makes the as-cast null, and
                // the foreach then throws NullReferenceException.
                foreach (string rfid in data["barcodeList"] as List<string>)
                {
                    dataAccessManager.InsertorUpdateCylinderMasterTable(Convert.ToString(data["BatchNbr"]), Convert.ToString(data["MaterialNumber"]), rfid.Split(',')[0]);
                }
            }
            // Delivery actuals are updated on every call that passes the empty-batch check,
            // batch-managed or not. The call gets the full barcode list, and IsReturn is converted
            // to an int.
            dataAccessManager.UpdateDeliveryActualForIcc(Convert.ToString(data["BatchNbr"]), Convert.ToString(data["MaterialNumber"]), (data["barcodeList"] as List<string>), Convert.ToInt32(data["IsReturn"]));
            return GetControllerResult(LNGControllerResult.ResultCode.Ok, null, null);
        }


        /// <summary>
        /// This method is used for Validate material details.
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        private LNGControllerResult ValidateAddMaterial(Dictionary<string, object> data)
        {
            // Mode is compared with the DeliveryUserEvent names to pick one of three validations;
            // any other mode returns DoNothingResult.
            string mode = data["Mode"] as string;
            Dictionary<string, object> outputData = new Dictionary<string, object>();
            if (mode == DeliveryUserEvent.OnFocuschangeMaterial.ToString())
            {
                // This flag matters only on the non-Impress branch below; the Impress branch never
                // offers unknown materials.
                bool IsUnknownProdCode = ConfigurationManager.Instance.checkByKeyInSection("DeliverCylinder", "AllowUnknownProdCodes", "Yes");
                // On Impress, MaterialType is 1 when IndoFollowUp is 1 and 0 otherwise. Batch
                // entry is enabled only for type 0 products that are batch-managed; type 1 always
                // gets BatchEnalbled false.
                if (ConfigurationManager.Instance.ConfiguredBackendType.IsImpress)
                {
                    // .Result blocks the caller on the async lookup directly, without the Task.Run
                    // wrapper the other validators use.
                    var productDetails = Product.GetProductByNumber(data["MaterialNumber"] as string).Result;
                    if (productDetails != null && productDetails.Id > 0)
                    {
                        int isAllow = productDetails.IndoFollowUp == 1 ? 1 : 0;
                        if (isAllow == 0)
                        {

                            int shouldHideQuantity1 = 0;
                            outputData = new Dictionary<string, object>();
                            outputData.Add("MaterialId", productDetails.Id);
                            outputData.Add("MaterialDescription", productDetails.Description);
                            outputData.Add("MaterialType", isAllow);
                            outputData.Add("BatchEnalbled", productDetails.IsBatchManaged);
                            return GetControllerResult((LNGControllerResult.ResultCode)shouldHideQuantity1, null, outputData);
                        }
                        else
                        {
                            int shouldHideQuantity = 0;
                            outputData = new Dictionary<string, object>();
                            outputData.Add("MaterialId", productDetails.Id);
                            outputData.Add("MaterialDescription", productDetails.Description);
                            outputData.Add("MaterialType", isAllow);
                            outputData.Add("BatchEnalbled", false);

                            return GetControllerResult((LNGControllerResult.ResultCode)shouldHideQuantity, null, outputData);
                        }
                    }
                    else
                    {
                        // An unknown number that is empty gets InvalidCharacter, and any other
                        // unknown number gets invalidMatNo.
                        if (string.IsNullOrEmpty(Convert.ToString(data["MaterialNumber"])))
                        {
                            return GetControllerResult(LNGControllerResult.ResultCode.ShowError, null, new Dictionary<string, object>()
                        {
                            { "ErrorMsg",LNGResourceManager.Instance.GetString("InvalidCharacter")}
                        });
                        }
                        outputData.Add("ErrorMsg", LNGResourceManager.Instance.GetString("invalidMatNo"));
                        return GetControllerResult(LNGControllerResult.ResultCode.ShowError, null, outputData);
                    }

                }
                else
                {
                    // Other backends look the number up in the local material table through the
                    // DataAccessManager cast of dataAccess.
                    Material material = ((DataAccessManager)dataAccess).GetMaterial(data["MaterialNumber"] as string);
                    if (material != null && material.id > 0)
                    {

                        // A material already among the current delivery's planned items is
                        // rejected as a duplicate. The numbers are compared ignoring case, so
                        // "ab12" matches "AB12".
                        var fDeliveryItemPlanned = AddMaterialInfo.Instance.Delivery.DeliveryItemPlanned;
                        if (fDeliveryItemPlanned != null && fDeliveryItemPlanned.Count > 0 && fDeliveryItemPlanned.Where(x => (x.material_number.Equals(material.material_number, StringComparison.OrdinalIgnoreCase))).Count() > 0)
                        {
                            return GetControllerResult(LNGControllerResult.ResultCode.ShowError, null, new Dictionary<string, object>()
                            {
                                { "ErrorMsg",LNGResourceManager.Instance.GetString("MaterailExist")}
                            });
                        }


                        // For example, material_type "01" with icc_container 0 gives 1, while "01"
                        // with icc_container 1, or type "03", gives 2.
                        int isAllow = ((material.material_type == "01" || material.material_type == "02") && material.icc_container == 0) ? 1 : 2;
                        int shouldHideQuantity = 0;
                        outputData = new Dictionary<string, object>();
                        outputData.Add("MaterialId", material.id);
                        outputData.Add("MaterialDescription", material.description);
                        outputData.Add("MaterialType", isAllow);

                        return GetControllerResult((LNGControllerResult.ResultCode)shouldHideQuantity, null, outputData);
                    }
                    else if (IsUnknownProdCode)
                    {
                        // Unlike the NICC check, this popup also returns ExpandedGroup as
                        // MaterialType, so the caller keeps the group the user had open.
                        string materialNumber = data["MaterialNumber"] as string;
                        int expandedGroup = Convert.ToInt32(data["ExpandedGroup"]);
                        string message = LNGResourceManager.Instance.GetString("AcceptUnknownMaterial");
                        int isAllow = (int)LNGControllerResult.ResultCode.ShowPopup;
                        outputData = new Dictionary<string, object>();
                        outputData.Add("MaterialNumber", materialNumber);
                        outputData.Add("MaterialDescription", String.Empty);
                        outputData.Add("MaterialType", expandedGroup);
                        outputData.Add("message", message);
                        return GetControllerResult((LNGControllerResult.ResultCode)isAllow, null, outputData);
                    }
                    else
                    {
                        outputData = new Dictionary<string, object>();
                        outputData.Add("ErrorMsg", LNGResourceManager.Instance.GetString("invalidMatNo"));
                        return GetControllerResult(LNGControllerResult.ResultCode.ShowError, null, outputData);
                    }
                }
            }
            else if (mode == DeliveryUserEvent.Submit.ToString())
            {
                // On submit, the order is material number, batch number, characters, the quantity
                // pair, each quantity's range, and then product validation. The text passed with
                // each error names the field that failed.
                string matnumber = data["MaterialNumber"] as string;
                string batchno = data["BatchNbr"] as string;
                // An empty supply or return quantity counts as 0; a non-numeric one makes
                // Convert.ToSingle throw.
                float fsupplyQty = string.IsNullOrWhiteSpace(data["SupplyQty"] as string) ? 0f : Convert.ToSingle(data["SupplyQty"]);
                float freturnQty = string.IsNullOrWhiteSpace(data["ReturnQty"] as string) ? 0f : Convert.ToSingle(data["ReturnQty"]);
                if (string.IsNullOrWhiteSpace(matnumber))
                {
                    CommonBase.playRumble(CommonBase.Sound.Error);
                    outputData = new Dictionary<string, object>();
                    outputData.Add("ErrorMsg", LNGResourceManager.Instance.GetString("errMandTitle"));
                    return GetControllerResult(LNGControllerResult.ResultCode.ShowError, "MaterialNumber", outputData);
                }
                // Only an exactly empty batch number is rejected; this check plays no sound,
                // unlike the ones around it.
                if (batchno == string.Empty)
                {
                    outputData.Add("ErrorMsg", LNGResourceManager.Instance.GetString("BatchNumberEmpty"));
                    return GetControllerResult(LNGControllerResult.ResultCode.ShowError, null, outputData);
                }
                if (!new ValidateController().IsLetterOrDigit(Convert.ToString(data["MaterialNumber"])))
                {
                    return GetControllerResult(LNGControllerResult.ResultCode.ShowError, "MaterialNumber", new Dictionary<string, object>()
                        {
                            { "ErrorMsg",LNGResourceManager.Instance.GetString("InvalidCharacter")}
                        });
                }
                // At least one of the two quantities must be nonzero. For example, supply 0 with
                // return 3 passes, while 0 with 0 fails, naming ReturnQty.
                if (fsupplyQty == 0f && freturnQty == 0f)
                {

                    CommonBase.playRumble(CommonBase.Sound.Error);
                    outputData = new Dictionary<string, object>();
                    outputData.Add("ErrorMsg", LNGResourceManager.Instance.GetString("AddMaterialQuantityErrorMessage"));
                    return GetControllerResult(LNGControllerResult.ResultCode.ShowError, "ReturnQty", outputData);
                }
                // Each quantity must lie between 0 and 99999 inclusive. Together with the check
                // above, this allows one of them to be 0.
                if (fsupplyQty < 0f || fsupplyQty > 99999f)
                {
                    CommonBase.playRumble(CommonBase.Sound.Error);
                    outputData = new Dictionary<string, object>();
                    outputData.Add("ErrorMsg", LNGResourceManager.Instance.GetString("InvalidSupplyQuantity"));
                    return GetControllerResult(LNGControllerResult.ResultCode.ShowError, "SupplyQty", outputData);
                }

                if (freturnQty < 0f || freturnQty > 99999f)
                {
                    CommonBase.playRumble(CommonBase.Sound.Error);
                    outputData = new Dictionary<string, object>();
                    outputData.Add("ErrorMsg", LNGResourceManager.Instance.GetString("InvalidReturnQuantity"));
                    return GetControllerResult(LNGControllerResult.ResultCode.ShowError, "ReturnQty", outputData);
                }
               
                if (!string.IsNullOrWhiteSpace(matnumber))
                {
                    // Impress accepts here after the field checks alone, with no product
                    // validation.
                    if (ConfigurationManager.Instance.ConfiguredBackendType.IsImpress)
                    {
                        return LNGControllerResult.OkResult;
                    }
                    // ValidateProduct returns a code and a text; the call blocks on .Result. On
                    // failure the text becomes ErrorMsg, and on success it is returned as
                    // ValidMaterial.
                    var validationResult = process.ValidateProduct(matnumber, Convert.ToInt32(data["ExpandedGroup"])).Result;

                    if (validationResult.Item1 != CommonBase.MaterialValidationResultCodes.Ok)
                    {
                        CommonBase.playRumble(CommonBase.Sound.Error);
                        outputData.Add("ErrorMsg", validationResult.Item2);
                        return GetControllerResult(LNGControllerResult.ResultCode.ShowError, "InvalidMaterial", outputData);
                    }

                    outputData.Add("ValidMaterial", validationResult.Item2);
                    return GetControllerResult(LNGControllerResult.ResultCode.Ok, "ValidMaterial", outputData);
                }
                return GetControllerResult(LNGControllerResult.ResultCode.Ok, null, null);
            }
            else if (mode == DeliveryUserEvent.OnFocuschangeQuantity.ToString())
            {
                // When focus leaves a quantity field, more than three digits after the first dot
                // is rejected. For example, "1.2345" fails, while "1.234" and "12" pass; IsSupply
                // picks the supply or return message.
                string quantityValue = data["Quantity"] as string;
                // An empty value gives an empty array, which passes the length check below.
                string[] quntity = (!string.IsNullOrEmpty(quantityValue)) ? quantityValue.Split('.') : new string[0];
                if (quntity.Length > 1 && quntity[1].Length > 3)
                {
                    if (Convert.ToBoolean(data["IsSupply"]))
                    {
                        outputData.Add("ErrorMsg", LNGResourceManager.Instance.GetString("InvalidHGSupplyQuantity"));

                    }
                    else
                    {
                        outputData.Add("ErrorMsg", LNGResourceManager.Instance.GetString("InvalidHGReturnQuantity"));
                    }

                    return GetControllerResult(LNGControllerResult.ResultCode.ShowError, null, outputData);

                }
                return LNGControllerResult.OkResult;

            }
            return LNGControllerResult.DoNothingResult;

        }

        /// <summary>
        /// Any item with ReasonCodeId -1 blocks the summary with the SelectReasonCode message, and
        /// an empty list returns Ok.
        /// </summary>
        private LNGControllerResult ValidateDIFOTSummery(List<DifotItem> difotItems)
        {
            if (difotItems.Where(x => x.ReasonCodeId == -1).Count() > 0)
            {
                return GetControllerResult(LNGControllerResult.ResultCode.ShowMessage, null, LNGResourceManager.Instance.GetString("SelectReasonCode"));
            }
            else
            {
                return GetControllerResult(LNGControllerResult.ResultCode.Ok, null, null);
            }
        }

        /// <summary>
        /// Dispatches on the action code in what; each handled code returns from its own branch,
        /// and a code not handled here returns null.
        /// </summary>
        private async Task<LNGControllerResult> ProcessDownloadDelivery(int what, object data)
        {

            // Code 1 clears the current context info before finishing with
            // DeliveryDownloadCancelled.
            if (what == 1)
            {
                ClearCurrentContextInfo();
                return GetControllerResult(LNGControllerResult.ResultCode.FinishWithResult, null, ProcessFlowConstants.actionResultCode.DeliveryDownloadCancelled);

            }
            if (what == 0)
            {

                // The isSingleDelivery field chooses between single and multiple download, and a
                // single download on an Intouch backend uses the NIPP variant.
                if (isSingleDelivery)
                {
                    if (ConfigurationController.ConfiguredBackendType.IsIntouch)
                    {
                        return await DownloadSingleDeliveryNIPP(data);
                    }
                    else
                    {
                        return await DownloadSingleDelivery(data);
                    }
                }
                else
                {
                    return await DownloadMultipleDelivery(data);
                }
            }
            // Code 5 decides whether to ask about printing the ADR report for the delivery held in
            // deliveryNumber.
            if (what == 5)
            {

                // On Impress, the ADR prompt also needs HasPrintADRIsEnbled; other backends prompt
                // whenever CheckforADRInfo is true.
                if (ConfigurationManager.Instance.ConfiguredBackendType.IsImpress)
                {
                    if (process.CheckforADRInfo(deliveryNumber) && ConfigurationManager.Instance.HasPrintADRIsEnbled)
                    {
                        return GetControllerResult(LNGControllerResult.ResultCode.ShowMessage, null, LNGResourceManager.Instance.GetString("MultipleDeliveryConfirmPrintADR"));
                    }
                    else
                    {
                        return GetControllerResult(LNGControllerResult.ResultCode.FinishWithResult, null, ProcessFlowConstants.actionResultCode.Success);
                    }
                }
                else
                {
                    if (process.CheckforADRInfo(deliveryNumber))
                    {
                        return GetControllerResult(LNGControllerResult.ResultCode.ShowMessage, null, LNGResourceManager.Instance.GetString("MultipleDeliveryConfirmPrintADR"));
                    }
                    else
                    {
                        return GetControllerResult(LNGControllerResult.ResultCode.FinishWithResult, null, ProcessFlowConstants.actionResultCode.Success);
                    }
                }

            }
            if (what == 6)
            {
                // Parent and next-controller names are put into the controller context before the
                // Back result is returned. Codes 6 and 10 differ only in the next flow name,
                // ADRReportNG or TripDeliveryNG.
                SetContext(ControllerContext.ParentController, ProcessFlowConstants.ProcessFlows.Download.ToString());
                SetContext(ControllerContext.NextControllerName, ProcessFlowConstants.ProcessFlows.ADRReportNG.ToString());
                return GetControllerResult(LNGControllerResult.ResultCode.FinishWithResult, null, ProcessFlowConstants.actionResultCode.Back);
            }
            if (what == 10)
            {
                SetContext(ControllerContext.ParentController, ProcessFlowConstants.ProcessFlows.Download.ToString());
                SetContext(ControllerContext.NextControllerName, ProcessFlowConstants.ProcessFlows.TripDeliveryNG.ToString());
                return GetControllerResult(LNGControllerResult.ResultCode.FinishWithResult, null, ProcessFlowConstants.actionResultCode.Back);
            }
            if (what == 8)
            {
                // Code 8 prints the ADR report for the delivery number stored by the download
                // path.
                return await PrintADRReport(deliveryNumber);
            }
            if (what == 4)
            {

                // Code 4 finishes with the CrashReport result code and touches no state.
                return GetControllerResult(LNGControllerResult.ResultCode.FinishWithResult, null, ProcessFlowConstants.actionResultCode.CrashReport);
            }
            return null;
        }

        private async Task<LNGControllerResult> DownloadSingleDelivery(object data)
        {
            // data must be a dictionary holding DeliveryNumber. The lookup runs outside the try
            // blocks, so a missing key or other type throws to the caller.
            Dictionary<string, object> input = data as Dictionary<string, object>;
            string delNumber = input["DeliveryNumber"] as string;
            // A blank number is rejected before the connectivity check, so no network call is made
            // for it.
            if (string.IsNullOrWhiteSpace(delNumber))
            {
                return GetControllerResult(LNGControllerResult.ResultCode.ShowError, null, LNGResourceManager.Instance.GetString("SingleDeliveryErrorMessage"));
            }
            else if (new ValidateController().CheckForConnectivity())
            {
                // Holds the popup or error result built in the branches below.
                LNGControllerResult t;
                try
                {
                    // A delivery already stored locally is not downloaded again; it just becomes
                    // the current delivery.
                    if (process.IsExistingDelivery(delNumber))
                    {
                        deliveryNumber = delNumber;
                        SingleDeliveryInfo.Instance.DeliveryNumber = deliveryNumber;
                        // On Impress the result is a ShowMessage popup asking about ADR printing,
                        // with the delivery number formatted in and DisplayStatus true; other
                        // backends finish with Success.
                        if (ConfigurationController.ConfiguredBackendType.IsImpress)
                        {
                            t = new LNGControllerResult();
                            t.Result = LNGControllerResult.ResultCode.ShowMessage;
                            t.Data = new Dictionary<string, object>
                            {
                                { "PopUpMessage", string.Format(LNGResourceManager.Instance.GetString("MultipleDeliveryConfirmPrintADR"), delNumber) },
                                { "DisplayStatus", true }
                            };
                            return t;
                        }
                        else
                        {
                            return new LNGControllerResult()
                            {
                                Result = LNGControllerResult.ResultCode.FinishWithResult,
                                Data = ProcessFlowConstants.actionResultCode.Success
                            };
                        }
                    }
                    else
                    {
                        string responseValidate = string.Empty;
                        // The number is checked before any server call, and the out text from
                        // ValidateDeliveryNum is returned as the error.
                        if (!ValidateDeliveryNum(delNumber, out responseValidate))
                        {
                            return new LNGControllerResult()
                            {
                                Result = LNGControllerResult.ResultCode.ShowError,
                                Data = responseValidate
                            };
                        }
                        try
                        {
                            // Any result other than Ok is logged and turned into a user message by
                            // PickTripDownloadFailureMessage.
                            TripDownloadResultPack response = await ServerManagerFactory.Instance.Manager.DownloadTrip( TripRequestType.SingleDelivery, delNumber, false, false);
                            if (response.Result != TripDownloadResultPack.TripDownloadResult.Ok)
                            {
                                NGLog.Logger("DownloadSingleDelivery", "E:\\DevOps\\LiMABuild\\8\\s\\Draravo.LiMA_NG\\Draravo.LiMA_NG\\Controllers\\SingleDeliveryController.cs", 740).Error("Delivery download failed with result " + response.Result.ToString());
                                return GetControllerResult(LNGControllerResult.ResultCode.ShowError, null, PickTripDownloadFailureMessage(response));
                            }
                            // deliveryNumber is set only after a successful download, so a failed
                            // download keeps the earlier current delivery.
                            deliveryNumber = delNumber;
                            SingleDeliveryInfo.Instance.DeliveryNumber = deliveryNumber;
                            if (ConfigurationController.ConfiguredBackendType.IsImpress)
                            {
                                // The downloaded delivery's planned materials are its ADR products,
                                // which the ADR report asked for next prints.
                                AddMaterialToProductBarcodeForADR(process.GetUnUsedPlannedItems(dataAccessManager.GetDeliveryId(deliveryNumber)).Select(item => item.material_number).ToList());
                                // After the ADR barcodes are added, the same popup as for an
                                // existing delivery is returned.
                                t = new LNGControllerResult();
                                t.Result = LNGControllerResult.ResultCode.ShowMessage;
                                t.Data = new Dictionary<string, object>
                                {
                                    { "PopUpMessage", string.Format(LNGResourceManager.Instance.GetString("MultipleDeliveryConfirmPrintADR"), delNumber) },
                                    { "DisplayStatus", true }
                                };
                                return t;
                            }
                            else
                            {
                                return new LNGControllerResult()
                                {
                                    Result = LNGControllerResult.ResultCode.FinishWithResult,
                                    Data = ProcessFlowConstants.actionResultCode.Success
                                };
                            }
                        }
                        catch (Exception ex3)
                        {
                            // Exceptions thrown by the download or by the later steps in this
                            // block are logged and shown as the generic DeliveryDownloadFailure
                            // message.
                            NGLog.Logger("DownloadSingleDelivery", "E:\\DevOps\\LiMABuild\\8\\s\\Draravo.LiMA_NG\\Draravo.LiMA_NG\\Controllers\\SingleDeliveryController.cs", 752).Error(ex3, "Failed to download delivery " + delNumber);
                            return GetControllerResult(LNGControllerResult.ResultCode.ShowError, null, LNGResourceManager.Instance.GetString("DeliveryDownloadFailure"));
                        }
                    }
                }
                catch (Exception tex)
                {
                    // The outer catch covers failures from IsExistingDelivery and
                    // ValidateDeliveryNum; its message carries the exception type, message and
                    // delivery number.
                    t = new LNGControllerResult();
                    t.Result = LNGControllerResult.ResultCode.ShowError;
                    t.Data = "Exception [" + tex.GetType().ToString() + "] with message[" + tex.Message + "] while processing delivery " + delNumber;
                    return t;
                }
            }
            // Reached only when the connectivity check fails.
            return GetControllerResult(LNGControllerResult.ResultCode.ShowError, null, LNGResourceManager.Instance.GetString("NetworkFailureMessage"));
        }

        /// <summary>
        /// This method is used to get handling unit details
        /// </summary>
        /// <param name="shipmentNumber"></param>
        /// <returns></returns>
        public List<HandlingUnitMapping> GetHandlingUnits(string shipmentNumber)
        {
            // Returns the process layer's handling units for the shipment number as they are.
            return process.GetHandlingUnits(shipmentNumber);
        }

        /// <summary>
        /// Picks the message that matches a trip download result.
        /// </summary>
        /// <param name="result"></param>
        /// <returns>The appropriate message as formatted string</returns>
        private object PickTripDownloadFailureMessage(TripDownloadResultPack result)
        {
            // Ok maps to DeliveryDownloadOK, although DownloadSingleDelivery calls this only for
            // results other than Ok. ResultCodeNotOk includes the backend's return code, the busy
            // and trip-not-available results share one message, and InvalidTrip or any other value
            // gets DeliveryDownloadFailure.
            switch (result.Result)
            {

                case TripDownloadResultPack.TripDownloadResult.Ok:
                    return LNGResourceManager.Instance.GetString("DeliveryDownloadOK");


                case TripDownloadResultPack.TripDownloadResult.StatusNotOk:
                    return string.Format(LNGResourceManager.Instance.GetString("DeliveryDownloadStatusNotOK"));

                case TripDownloadResultPack.TripDownloadResult.ResultCodeNotOk:
                    return string.Format(LNGResourceManager.Instance.GetString("DeliveryDownloadResultCodeNotOK"), result.ResponseReturnCode);

                case TripDownloadResultPack.TripDownloadResult.SapBusyOrUnavailable:
                case TripDownloadResultPack.TripDownloadResult.TripNotAvailable:
                    return LNGResourceManager.Instance.GetString("BackendIsRespondingButDataIsNotAValidTrip");
                case TripDownloadResultPack.TripDownloadResult.InvalidTrip:
                default:
                    return LNGResourceManager.Instance.GetString("DeliveryDownloadFailure");
            }
        }

    }

}
