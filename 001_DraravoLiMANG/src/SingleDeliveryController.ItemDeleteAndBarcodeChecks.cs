/*
 * Removes scanned items from a single delivery and checks barcodes and material numbers typed or
 * scanned on the delivery screen. Each method reads its inputs from a string-keyed dictionary, and
 * most of them branch on a "Mode" entry. Barcode deletion first edits the in-memory processing
 * list and the supply or return counters. It then reloads the delivery from the process layer,
 * deletes the same barcodes there and lowers the scanned count held on
 * SingleDeliveryInfo.Instance. The validation methods hand barcode rules to ValidateController and
 * turn its answers or exception messages into LNGControllerResult codes, most of them naming the
 * screen field to flag.
 */
using System;
using System.Collections.Generic;
using Draravo.LiMA_NG.Business;
using Draravo.LiMA_NG.Business.Process;
using Draravo.LiMA_NG.Model;
using Draravo.LiMA_NG.Common;
using System.Linq;
using System.Text;
using Draravo.LiMA_NG.Business.DataObjects;
using System.Threading.Tasks;
using Product = Draravo.LiMA_NG.Business.DataObjects.Product;

namespace Draravo.LiMA_NG
{
    public partial class SingleDeliveryController : LNGControllerBase
    {
        #region Private Methods
        /// <summary>
        /// Method to  delete the single delivery items
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        private LNGControllerResult DeleteSingleDeliveryItems(Dictionary<string, object> data)
        {
            // A mode other than "Barcode" or "DeleteDeliveryItemActual", including a missing one,
            // falls through to the null result at the end.
            var mode = data["Mode"] as string;
            switch (mode)
            {
                case "Barcode":
                    // IsReturn decides which pair of counters each removed row lowers: the return
                    // counters when true, the supply counters otherwise.
                    var isReturn = Convert.ToBoolean(data["IsReturn"]);
                    var barcodes = data["CurrentItems"] as List<string>;
                    var deliveryProcessingItems = data["DeliveryProcessingItems"] as List<SingleDeliveryModel>;
                    var actualSupply = Convert.ToSingle(data["ActualSupply"]);
                    var actualSupplyICC = Convert.ToSingle(data["ActualSupplyICC"]);
                    var actualReturn = Convert.ToSingle(data["ActualReturn"]);
                    var actualReturnICC = Convert.ToSingle(data["ActualReturnICC"]);

                    var deletedBarcodeLists = new List<string>();
                    //Local variable
                    var deliveryItemsClone = new List<SingleDeliveryModel>(deliveryProcessingItems);
                    // The inner loop enumerates a copy of the list, so rows can be removed from
                    // deliveryProcessingItems while it runs; barcodes match regardless of case.
                    foreach (var word in barcodes)
                    {
                        foreach (var item in deliveryItemsClone.Where(q => string.Equals(q.barcode, word, StringComparison.OrdinalIgnoreCase)))
                        {
                            deliveryProcessingItems.Remove(item);
                            // A barcode is recorded once per matching row, so a barcode shared by
                            // two rows is listed twice and the backend pass below handles it
                            // twice.
                            deletedBarcodeLists.Add(word);



                            // Each removed row lowers both the plain and the ICC counter by one.
                            // For example, ActualSupply 5 and ActualSupplyICC 3 with two matching
                            // supply rows end as 3 and 1. These counters are not held at zero,
                            // unlike the scanned count below.
                            if (isReturn)
                            {
                                actualReturn--;
                                actualReturnICC--;
                            }
                            else
                            {

                                actualSupply--;
                                actualSupplyICC--;

                            }
                        }
                    }
                    deliveryItemsClone.Clear();
                    // The delivery is reloaded through the process field shared with the rest of
                    // the controller. When the configured backend is Intouch, the NIPP query is
                    // used for this.
                    var deliveryDetails = ConfigurationController.ConfiguredBackendType.IsIntouch ? process.GetDeliveryDataforNIPP(deliveryNumber, "") : process.GetSingleDelivery(deliveryNumber);
                    // This is another copy, so items can be removed from
                    // deliveryDetails.DeliveryItemActual during the enumeration.
                    var deliveryActualItems = new List<DeliveryItemActual>(deliveryDetails.DeliveryItemActual);
                    // The backend calls take the return flag as 1 for return and 0 for supply.
                    int mReturn = isReturn == true ? 1 : 0;

                    //For removing the items from DeliveryItemActual
                    //Loop barcodes names
                    foreach (var word in deletedBarcodeLists)
                    {
                        //loop in DeliveryItemActual
                        foreach (var item in deliveryActualItems.Where(q => q.barcode.Equals(word, StringComparison.OrdinalIgnoreCase)))
                        {
                            deliveryDetails.DeliveryItemActual.Remove(item);
                            // Every matching actual item is deleted through the process layer with
                            // the delivery id, the flag and the barcode.
                            process.DeleteBarcode(deliveryDetails.id, mReturn, word);
                            // The scanned count drops once per removed actual item and stops at
                            // zero, so a count of 1 with two removals ends at 0.
                            SingleDeliveryInfo.Instance.ScannedBarcodeCount = SingleDeliveryInfo.Instance.ScannedBarcodeCount > 0 ? SingleDeliveryInfo.Instance.ScannedBarcodeCount - 1 : 0;
                        }
                    }
                    deletedBarcodeLists.Clear();
                    // The result carries the edited processing list and the updated counters,
                    // which are floats because they were read with Convert.ToSingle. It also
                    // carries the reloaded delivery's remaining actual items.
                    var dictionary = new Dictionary<string, object>
                    {
                        { "DeliveryProcessingItems", deliveryProcessingItems },
                        { "ActualSupply", actualSupply },
                        { "ActualSupplyICC", actualSupplyICC },
                        { "ActualReturn", actualReturn },
                        { "ActualReturnICC", actualReturnICC },
                        {"ActualItems",deliveryDetails.DeliveryItemActual }
                    };
                    return GetControllerResult(LNGControllerResult.ResultCode.Ok, "DeleteBarcodes", dictionary);
                case "DeleteDeliveryItemActual":
                    // IsReturn goes through Convert.ToInt32 here, so a boolean true arrives as 1.
                    process.DeleteDeliveryItemActual(Convert.ToInt32(data["DeliveryId"]), Convert.ToInt32(data["MaterialId"]), data["MaterialType"] as string, Convert.ToInt32(data["IsReturn"]));
                    return GetControllerResult(LNGControllerResult.ResultCode.Ok, "DeleteDeliveryItemActual", "DeleteDeliveryItemActual");
            }
            return null;
        }

        private LNGControllerResult ValidateBarcode(Dictionary<string, object> input)
        {
            // "Barcode" mode runs the ValidateController barcode rules, and "AccuracyCheck"
            // resolves the material through PerformAccuracyCheck; any other mode returns null.
            var mode = input["Mode"] as string;

            switch (mode)
            {
                case "Barcode":
                    try
                    {
                        string barcode = input["Barcode"] as string;
                        bool isReturn = Convert.ToBoolean(input["IsReturn"]);
                        string message = new ValidateController().ValidateBarcode(barcode, isReturn);
                        if (!string.IsNullOrEmpty(message))
                        {
                            return GetControllerResult(LNGControllerResult.ResultCode.Ok);
                        }
                        else
                            return GetControllerResult(LNGControllerResult.ResultCode.ShowMessage, "Barcode", message);
                    }
                    catch (Exception error)
                    {
                        // Exceptions from validation become errors. The field named is "Barcode"
                        // when the message contains that word with that exact casing, and
                        // "Material" otherwise.
                        return GetControllerResult(LNGControllerResult.ResultCode.ShowError, error.Message.Contains("Barcode") ? "Barcode" : "Material", error.Message);
                    }
                case "AccuracyCheck":
                    var barcodeAcc = input["Barcode"] as string;
                    var isReturnAcc = Convert.ToBoolean(input["IsReturn"]);
                    var lstDeliveryProcessingData = input["DeliveryProcessingItems"] as List<SingleDeliveryModel>;
                    // The accuracy check runs only when Common/UseAccuracyCheck is "Yes";
                    // otherwise the user gets the TempTagSelectItemErrorMessage text.
                    bool accuracyCheckEnabled = ConfigurationManager.Instance.checkByKeyInSection("Common", "UseAccuracyCheck", "Yes");
                    if(accuracyCheckEnabled)
                    {
                        // The whole input is passed on because the helper reads the barcode from
                        // it again.
                        return PerformAccuracyCheck(input, isReturnAcc, lstDeliveryProcessingData);
                    }
                    else
                    {
                        return GetControllerResult(LNGControllerResult.ResultCode.ShowMessage, "Barcode", LNGResourceManager.Instance.GetString("TempTagSelectItemErrorMessage"));
                    }
            }
            return null;
        }

        private LNGControllerResult PerformAccuracyCheck(Dictionary<string, object> input, bool isReturn, List<SingleDeliveryModel> lstDeliveryProcessingData)
        {
            // The process layer maps the barcode to a material number for the return or supply
            // side.
            string materialNumber = process.GetAccuracyMaterial(input["Barcode"] as string, isReturn);
            if (!string.IsNullOrEmpty(materialNumber))
            {
                bool isMaterialCompare = false;
                // This finds the first processing row whose material matches regardless of case
                // and whose is_return equals the direction, 1 for return and 0 for supply.
                var material = lstDeliveryProcessingData.Where(x => x.material_number.ToUpper().Equals(materialNumber.ToUpper()) && x.is_return == (isReturn ? 1 : 0)).FirstOrDefault();
                if (material != null)
                {
                    // This second comparison is case-sensitive. A row "ab12" against the material
                    // "AB12" passes the search above but leaves isMaterialCompare false, which
                    // leads to the AddMaterial result.
                    if (material.material_number == materialNumber)
                    {
                        isMaterialCompare = true;
                    }
                }
                if (isMaterialCompare)
                    return GetControllerResult(LNGControllerResult.ResultCode.Ok, null, new Dictionary<string, object> { { "MaterialNumber", materialNumber } });
                // When the material is not already listed for this direction, the caller gets
                // FinishWithResult tagged "AddMaterial" with the number and the popup text.
                return GetControllerResult(LNGControllerResult.ResultCode.FinishWithResult, "AddMaterial", new Dictionary<string, object> { { "MaterialNumber", materialNumber }, { "AddMaterialManuallyPopup", LNGResourceManager.Instance.GetString("AddMaterialManuallyPopup") } });
            }
            // This is reached when no material could be determined, so the returned number is null
            // or empty.
            return GetControllerResult(LNGControllerResult.ResultCode.FinishWithResult, "MaterialNumber", new Dictionary<string, object> { { "MaterialNumber", materialNumber }, { "MaterialDeterminationFailedMsg", LNGResourceManager.Instance.GetString("MaterialDeterminationFailedMsg") } });
        }

        /// <summary>
        /// Method to Validate the barcode
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        private LNGControllerResult ValidateBarcodeForNIPP(Dictionary<string, object> input)
        {
            // The "Barcode" mode mirrors ValidateBarcode, except that the empty-message branch
            // reports ShowError instead of ShowMessage; the default case returns null.
            var mode = input["Mode"] as string;

            switch (mode)
            {
                case "Barcode":
                    try
                    {
                        string barcode = input["Barcode"] as string;
                        bool isReturn = Convert.ToBoolean(input["IsReturn"]);
                        var message = new ValidateController().ValidateBarcode(barcode, isReturn);
                        if (!string.IsNullOrEmpty(message))
                        {
                            return GetControllerResult(LNGControllerResult.ResultCode.Ok);
                        }
                        else
                            return GetControllerResult(LNGControllerResult.ResultCode.ShowError, "Barcode", message);

                    }
                    catch (Exception error)
                    {
                        // The exception message chooses between the "Barcode" and "Material"
                        // fields by the same rule as in ValidateBarcode.
                        return GetControllerResult(LNGControllerResult.ResultCode.ShowError, error.Message.Contains("Barcode") ? "Barcode" : "Material", error.Message);
                    }
                default:
                    return null;
            }
        }

        /// <summary>
        /// Method to Validate the barcode
        /// </summary>
        /// <param name="valuesToValidate"></param>
        /// <returns></returns>
        private LNGControllerResult ValidateManualBarcodeFragment(Dictionary<string, object> valuesToValidate)
        {
            // The checks run in a fixed order and stop at the first failure: barcode present,
            // confirmation, material present, barcode characters, duplicates, the
            // ValidateController rules, then the online or product checks.
            var barcode = valuesToValidate["Barcode"] as string;
            if (string.IsNullOrWhiteSpace(barcode))
            {
                return GetControllerResult(LNGControllerResult.ResultCode.ShowError, DeliveryUIVIewHolder.Barcode.ToString(), LNGResourceManager.Instance.GetString("errMandTitle"));
            }

            var confirmBarcode = valuesToValidate["ConfirmBarcode"] as string;
            // A confirmation is required only when DeliverCylinder/ConfirmKeyedSerial is "Yes".
            // The comparison is ordinal and case-sensitive, so "ab1" against "AB1" counts as a
            // mismatch.
            if (ConfigurationManager.Instance.checkByKeyInSection("DeliverCylinder", "ConfirmKeyedSerial", "Yes"))
            {
                if (string.IsNullOrWhiteSpace(confirmBarcode))
                {
                    return GetControllerResult(LNGControllerResult.ResultCode.ShowError, DeliveryUIVIewHolder.ConfirmBarcode.ToString(), LNGResourceManager.Instance.GetString("errMandTitle"));
                }

                if (!string.Equals(barcode, confirmBarcode))
                {
                    return GetControllerResult(LNGControllerResult.ResultCode.ShowError, DeliveryUIVIewHolder.MismatchBarcode.ToString(), LNGResourceManager.Instance.GetString("BarcodeDoesntMatch"));
                }
            }


            var materialNumber = valuesToValidate["MaterialNumber"] as string;
            if (string.IsNullOrEmpty(materialNumber))
            {
                return GetControllerResult(LNGControllerResult.ResultCode.ShowError, DeliveryUIVIewHolder.MaterialNumber.ToString(), LNGResourceManager.Instance.GetString("errMandTitle"));
            }

            // Every character must be a Unicode letter or digit, so "AB-12" is rejected at '-'.
            foreach (var item in barcode)
            {
                if (!(char.IsLetter(item) || char.IsDigit(item)))
                {
                    return GetControllerResult(LNGControllerResult.ResultCode.ShowError, DeliveryUIVIewHolder.Barcode.ToString(), LNGResourceManager.Instance.GetString("invalidBarCode"));
                }
            }

            List<SingleDeliveryModel> deliveryProcessingItems = valuesToValidate["CurrentItems"] as List<SingleDeliveryModel>;
            bool isReturn = Convert.ToBoolean(valuesToValidate["IsReturn"]);

            // The barcode is rejected if any current row already holds it, ignoring case; rows
            // without a barcode are skipped.
            foreach (SingleDeliveryModel item in deliveryProcessingItems)
            {
                if (!string.IsNullOrEmpty(item.barcode) && item.barcode.Equals(barcode, StringComparison.OrdinalIgnoreCase))
                {
                    return GetControllerResult(LNGControllerResult.ResultCode.ShowError, DeliveryUIVIewHolder.Barcode.ToString(), LNGResourceManager.Instance.GetString("BarcodeMessage"));
                }
            }
            string message = string.Empty;
            try
            {
                // An exception from these rules is shown on the barcode field. A returned message
                // containing "Temp" produces the TempTag message built from the barcode.
                message = new ValidateController().ValidateBarcode(barcode, isReturn);
                if (message.Contains("Temp"))
                {
                    return GetControllerResult(LNGControllerResult.ResultCode.ShowMessage, "TempTag", LNGResourceManager.Instance.GetString("TempTagMessage").Replace("0", "'" + barcode + "'"));
                }
            }
            catch (Exception error)
            {
                return GetControllerResult(LNGControllerResult.ResultCode.ShowError, DeliveryUIVIewHolder.Barcode.ToString(), error.Message);
            }
            try
            {
                if (!message.Contains("Temp"))
                {
                    // In online mode, a change in connectivity is reported and the
                    // SwitchedToOnline flag is updated to match. If the connection is still up,
                    // the OnlineContainerCheck message is returned. If it is still down, the
                    // result is FinishWithResult.
                    if (SingleDeliveryInfo.Instance.IsSingleDeliveryOnline)
                    {
                        var isConnected = new CoreBusinessProcessGenFive().CheckForConnectivity();
                        if (SingleDeliveryInfo.Instance.SwitchedToOnline && !isConnected)
                        {
                            SingleDeliveryInfo.Instance.SwitchedToOnline = false;
                            return GetControllerResult(LNGControllerResult.ResultCode.ShowMessage, "SwitchtoOffline");
                        }
                        else if (!SingleDeliveryInfo.Instance.SwitchedToOnline && isConnected)
                        {
                            SingleDeliveryInfo.Instance.SwitchedToOnline = true;
                            return GetControllerResult(LNGControllerResult.ResultCode.ShowMessage, "SwitchtoOnline");
                        }
                        else if (SingleDeliveryInfo.Instance.SwitchedToOnline && isConnected)
                        {
                            return GetControllerResult(LNGControllerResult.ResultCode.ShowMessage, "OnlineContainerCheck");
                        }

                        return GetControllerResult(LNGControllerResult.ResultCode.FinishWithResult);
                    }
                    else
                    {
                        //check for configuration : ProdCodeFixed  and Container prod code size
                        var isfixedprodCodeEnabled = ConfigurationManager.Instance.checkByKeyInSection("EnterCylinder", "ProdCodeFixed", "Yes");
                        // ProdCodeSize is read as text and converted to int only when
                        // ProdCodeFixed is on; a non-numeric value throws and is handled by the
                        // catch below.
                        var prodCodeSize = ConfigurationManager.Instance.GetKeyAsString(@"EnterCylinder\ProdCodeSize");
                        bool allowUnknownProdCodes = ConfigurationManager.Instance.checkByKeyInSection("DeliverCylinder", "AllowUnknownProdCodes", "Yes");
                        // When ProdCodeFixed is on, only the length is limited, so a size of "6"
                        // rejects "1234567". Otherwise the material must pass
                        // ValidateController.IsLetterOrDigit.
                        if (isfixedprodCodeEnabled)
                        {
                            if (Convert.ToString(materialNumber).Length > Convert.ToInt32(prodCodeSize))
                            {
                                return GetControllerResult(LNGControllerResult.ResultCode.ShowError, DeliveryUIVIewHolder.MaterialNumber.ToString(), string.Format(LNGResourceManager.Instance.GetString("InvalidProductCodeSize"), prodCodeSize));
                            }

                        }
                        else if (string.IsNullOrEmpty(Convert.ToString(materialNumber)) || (!new ValidateController().IsLetterOrDigit(Convert.ToString(materialNumber))))
                        {
                            return GetControllerResult(LNGControllerResult.ResultCode.ShowError, DeliveryUIVIewHolder.MaterialNumber.ToString(), LNGResourceManager.Instance.GetString("InvalidCharacter"));
                        }
                        Product productDetails = null;
                        // The asynchronous product lookup runs on the thread pool and is waited
                        // on, so productDetails is set before the checks below read it.
                        Task.Run(async () =>
                        {
                            productDetails = await Product.GetProductByNumber(materialNumber);
                        }).Wait();
                        // A found product, meaning Id above zero, must be ICC. An unknown product
                        // passes only when DeliverCylinder/AllowUnknownProdCodes is "Yes", and
                        // both failures show the same message.
                        if (productDetails != null && productDetails.Id > 0)
                        {
                            if (!productDetails.IsICC)
                            {
                                return GetControllerResult(LNGControllerResult.ResultCode.ShowError, DeliveryUIVIewHolder.MaterialNumber.ToString(), LNGResourceManager.Instance.GetString("InvalidIccMatNum"));
                            }
                        }
                        else if (!allowUnknownProdCodes)
                        {
                            return GetControllerResult(LNGControllerResult.ResultCode.ShowError, DeliveryUIVIewHolder.MaterialNumber.ToString(), LNGResourceManager.Instance.GetString("InvalidIccMatNum"));
                        }
                        return GetControllerResult(LNGControllerResult.ResultCode.FinishWithResult);
                    }

                }
            }
            catch (Exception error)
            {
                // Errors whose message mentions "material" in any casing are flagged on the
                // material field; all other errors are flagged on the barcode field.
                if (error.Message.ToLower().Contains("Material".ToLower()))
                { return GetControllerResult(LNGControllerResult.ResultCode.ShowError, DeliveryUIVIewHolder.MaterialNumber.ToString(), error.Message); }
                else
                    return GetControllerResult(LNGControllerResult.ResultCode.ShowError, DeliveryUIVIewHolder.Barcode.ToString(), error.Message);
            }
            return null;
        }
        #endregion
    }
}
