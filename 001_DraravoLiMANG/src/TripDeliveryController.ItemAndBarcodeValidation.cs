/*
 * Validates barcodes and material numbers entered during a trip delivery and records confirmed
 * delivery items. ValidateDeliveryProcessing and ValidateAddICCItemManually feed input into
 * ValidateBarcode, which uses the temp-tag helpers and ValidateLDBBarcode. Every check is driven
 * by configuration keys, mostly in the "EnterCylinder" and "DeliverCylinder" sections, and by
 * prefix lists read through dataAccessManager. Results come back as LNGControllerResult values
 * whose code, owner string and data tell the caller which error or next step to show.
 * CreateDeliveryItem marks the matching planned item confirmed, then builds a DeliveryItemActual
 * and stores it both in memory and through tripDeliveryProcess. UpdateBarcodedMaterialDetails and
 * ValidateAddMaterialForIcc handle batch numbers and material lookups for the ICC flow.
 */
using Draravo.LiMA_NG.Business;
using Draravo.LiMA_NG.Business.DataObjects;
using Draravo.LiMA_NG.Business.Process;
using Draravo.LiMA_NG.Common;
using static Draravo.LiMA_NG.LNGControllerResult;
using Draravo.LiMA_NG.DataAccess;
using Draravo.LiMA_NG.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using static Draravo.LiMA_NG.Common.CommonBase;
using Product = Draravo.LiMA_NG.Business.DataObjects.Product;

namespace Draravo.LiMA_NG
{
    public partial class TripDeliveryController : LNGControllerBase
    {
        /// <summary>
        /// Builds and stores one actual delivery item for objData.MaterialNumber. The planned item
        /// is looked up first so its batch number and reason code can be copied onto the new item.
        /// The product lookup is awaited by blocking on .Result, so it runs synchronously, and a
        /// null product makes the Id access throw.
        /// </summary>
        private DeliveryItemActual CreateDeliveryItem(TripDeliveryProcessingDto objData, string materialType)
        {
            DeliveryItemActual deliveryItem = new DeliveryItemActual();
            // Stays empty unless a matched planned item carries a batch number.
            string batchNumber = string.Empty;

            //Returns a material id from the Material's -> master data table -> based on the scanned material
            Task<Product> productDetails = Product.GetProductByNumber(objData.MaterialNumber);

            //Returns a id of the information that is obtained from the deliveryItemPlanned
            //This data is obtained to validate whetehr the entered over delivery quantity is acceptable or not
            int plannedItemId = dataAccessManager.GetDeliveryItemPlannedIdByMaterialID(productDetails.Result.Id, objData.TripDelivery.id, objData.Return, materialType);

            //If the plannedItemId is found, the planned item is marked as confirmed
            if (plannedItemId != -1)
            {
                // A plannedItemId other than -1 is expected to exist in the in-memory planned
                // list; if it is absent, dataUpdate is null and the next line throws.
                DeliveryItemPlanned dataUpdate = objData.TripDelivery.DeliveryItemPlanned.Where(val => val.id == plannedItemId).FirstOrDefault();
                dataUpdate.is_quantity_confirmed = 1;

                if (!string.IsNullOrEmpty(dataUpdate.batchnumber))
                {
                    batchNumber = dataUpdate.batchnumber;
                }
                this.dataAccessManager.UpdateDeliveryItemPlannedConfirmation(plannedItemId, true);
                
            }

            // The new key is one above the value GetPrimaryKeyValue returns for the table. For
            // example, 41 gives an id of 42.
            int deliveryitemid = GetPrimaryKeyValue("DeliveryItemActual");
            deliveryitemid = deliveryitemid + 1;

            deliveryItem.id = deliveryitemid;

            deliveryItem.material_id = productDetails.Result.Id;
            deliveryItem.material_type = materialType;
            // The item is recorded with no barcode and is_scanned 0, so it is a material-number
            // entry rather than a scanned cylinder.
            deliveryItem.barcode = string.Empty;
            deliveryItem.delivery_id = objData.TripDelivery.id;
            // This holds -1 when no planned item matched, which marks the item as unplanned.
            deliveryItem.planned_delivery_item_id = plannedItemId;
            deliveryItem.quantity_actual = objData.ActualQuantity;
            deliveryItem.is_scanned = 0;
            deliveryItem.is_return = objData.Return;
            deliveryItem.is_confirmed = 1;
            deliveryItem.variable_volume = 0;
            deliveryItem.material_number = objData.MaterialNumber;
            deliveryItem.material_description = productDetails.Result.Description;
            // Uses local time in the current culture's default date format.
            deliveryItem.time_stamp = DateTime.Now.ToString();

            // Otherwise batch_number keeps whatever default DeliveryItemActual gives it.
            if (!string.IsNullOrEmpty(batchNumber))
            {
                deliveryItem.batch_number = batchNumber;
            }

            // This lookup is stricter than the first one: material_type and is_return must also
            // match. A planned item found by id but with another type or return flag therefore
            // leaves reason_code_id at -1.
            DeliveryItemPlanned deliveryItemPlan = objData.TripDelivery.DeliveryItemPlanned.FirstOrDefault(s => s.id == plannedItemId && s.material_type == deliveryItem.material_type && s.is_return == objData.Return);
            deliveryItem.reason_code_id = deliveryItemPlan is null ? -1 : deliveryItemPlan.reason_code_id;
            // The item is added to the trip's in-memory list and also persisted, so later checks
            // in this session can see it.
            objData.TripDelivery.DeliveryItemActual.Add(deliveryItem);
            tripDeliveryProcess.CreateDeliveryItemActual(deliveryItem);

            return deliveryItem;
        }

        /// <summary>
        /// Reads "Barcode" and "IsReturn" from diData. A missing key throws and reaches the general
        /// catch. The owner string of each Ok result names the next step: "DataAccuracyCheckForHU",
        /// "TempBarcode", "BatchManagement" or "DataAccuracyCheck".
        /// </summary>
        private LNGControllerResult ValidateDeliveryProcessing(Dictionary<string, object> diData)
        {
            try
            {
                string barcode = Convert.ToString(diData["Barcode"]);
                bool Return = Convert.ToBoolean(diData["IsReturn"]);
                Dictionary<string, string> barcodeData = new Dictionary<string, string>();

                // The result is a text string. When IsImpress is set and the barcode is valid, the
                // string starts with "Valid" followed by the barcode to use.
                string validationresult = validateController.ValidateBarcode(barcode, Return, IsImpress, false, false);
                if (IsImpress && validationresult.StartsWith("Valid")) //in IMPRESS case the material gets added after scanning only
                {
                    // Drops the five characters of "Valid". For example, "ValidAB123" gives
                    // "AB123".
                    string trimmedBarcode = validationresult.Substring(5);
                    barcodeData.Add("Barcode", trimmedBarcode);
                    barcodeData.Add("MaterialType", string.Empty); // IMPRESS has no IND0 Material Type; we just reuse the handling from IND0
                                                                   //if we have a pallet barcode - return a special data accuracy check - or just return Data Acurracy Check
                    if (TripDeliveryInfo.Instance.palletBarcodeList != null && TripDeliveryInfo.Instance.palletBarcodeList.Contains(trimmedBarcode))
                    {
                        // For a pallet barcode the data is the bare barcode string, not the
                        // dictionary built above.
                        return GetControllerResult(ResultCode.Ok, "DataAccuracyCheckForHU", trimmedBarcode);
                    }
                    return GetControllerResult(ResultCode.Ok, "DataAccuracyCheck", barcodeData);
                }
                // Its return value is not used. If it throws, the exception ends the method in one
                // of the catch blocks below.
                tripDeliveryProcess.ValidateAllowMultipleBarcode(barcode, Return);

                //we have to check whether Temp Tags are allowed or not
                bool isTempTagEnabled = ConfigurationManager.Instance.checkByKeyInSection("EnterCylinder", "UseTempTag", "Yes");
                // Temp detection looks for the text "Temp" in the validation result, not in the
                // barcode. Temp barcodes are rejected outright when UseTempTag is not "Yes".
                if (validationresult.Contains("Temp") && !isTempTagEnabled)
                {
                    return GetControllerResult(ResultCode.ShowError, null, LNGResourceManager.Instance.GetString("TempBarcodesAreNotAllowed"));
                }
                else if (validationresult.Contains("Temp"))
                {
                    // Replace swaps every '0' character in the resource text for the quoted
                    // barcode, so the message text must use 0 only as the placeholder.
                    return GetControllerResult(ResultCode.Ok, "TempBarcode", LNGResourceManager.Instance.GetString("TempTagMessage").Replace("0", "\'" + barcode + "\'"));
                }

                bool showbatchmgnt = ConfigurationManager.Instance.checkByKeyInSection("DeliverCylinder", "AskForBatchNbr", "Yes");
                //currently batch management required only for outbound trip (delivery) not for inbound trip (return)
                bool iccdataaccuracy = ConfigurationManager.Instance.checkByKeyInSection("Common", "UseAccuracyCheck", "Yes");
                // Batch entry is asked for here only on a delivery with AskForBatchNbr on and
                // UseAccuracyCheck off. In every other case the flow goes on to the data accuracy
                // check.
                if (showbatchmgnt && !Return && !iccdataaccuracy)
                {
                    return GetControllerResult(ResultCode.Ok, "BatchManagement", null);
                }

                //check LDB code and choose material type accordingly
                string materialType = ValidateLDBBarcode(barcode) ? "l" : "i";
                // MaterialType is "l" when the barcode has an LDB prefix and "i" otherwise.
                barcodeData.Add("Barcode", barcode);
                barcodeData.Add("MaterialType", materialType);

                return GetControllerResult(ResultCode.Ok, "DataAccuracyCheck", barcodeData);
            }
            catch (BarcodeValidationException ex)
            {
                NGLog.Logger().Warning("Barcode validation failed: " + ex.Message);
                // The exception message itself is shown to the user as the error text.
                return GetControllerResult(ResultCode.ShowError, string.Empty, ex.Message);
            }
            catch (Exception ex)
            {
                NGLog.Logger().Error(ex, "Exception");
                return GetControllerResult(ResultCode.ShowError, string.Empty, ex.Message);
            }
        }

        /// <summary>
        /// Works in two modes, chosen by the Submit flag. On submit, fields are checked in a fixed
        /// order and the first failure returns ShowError, with the owner naming the field view from
        /// TripUIViewHolder and "ErrorMsg" holding the text. Without submit, a single barcode is
        /// checked for duplicates and then passed to ValidateBarcode.
        /// </summary>
        private LNGControllerResult ValidateAddICCItemManually(Dictionary<string, object> data)
        {
            if (Convert.ToBoolean(data[TripEvents.Submit.ToString()]))
            {
                string barcode = data["Barcode"] as string;
                string confirmBarcode = data["ConfirmBarcode"] as string;
                string materialNumber = data["MaterialNumber"] as string;
                bool isConfirmRequired = Convert.ToBoolean(data["isConfirmRequired"]);
                string batchnbr = data["BatchNbr"] as string;
                // IsReturn is read as an int here; 0 means a delivery in the batch check below.
                int Return = Convert.ToInt32(data["IsReturn"]);
                Dictionary<string, object> dataToSend = new Dictionary<string, object>();

                if (string.IsNullOrWhiteSpace(barcode))
                {
                    dataToSend.Add("ErrorMsg", LNGResourceManager.Instance.GetString("errMandTitle"));
                    return GetControllerResult(ResultCode.ShowError, TripUIViewHolder.barcode.ToString(), dataToSend);
                }
                else if (!new Regex("^[a-zA-Z0-9 ]*$").IsMatch(barcode))
                {
                    // The pattern allows only ASCII letters, digits and spaces. Blank input never
                    // gets this far, because the check above catches it first.
                    dataToSend.Add("ErrorMsg", LNGResourceManager.Instance.GetString("invalidBarCode"));
                    return GetControllerResult(ResultCode.ShowError, TripUIViewHolder.barcode.ToString(), dataToSend);
                }
                else if (isConfirmRequired && string.IsNullOrWhiteSpace(confirmBarcode))
                {
                    dataToSend.Add("ErrorMsg", LNGResourceManager.Instance.GetString("errMandTitle"));
                    return GetControllerResult(ResultCode.ShowError, TripUIViewHolder.confirmBarcode.ToString(), dataToSend);
                }
                else if (isConfirmRequired && !string.Equals(barcode, confirmBarcode, StringComparison.OrdinalIgnoreCase))
                {
                    // The comparison ignores case, so "ab12" matches "AB12". The error is attached
                    // to the barcode field, not the confirm field.
                    dataToSend.Add("ErrorMsg", LNGResourceManager.Instance.GetString("BarcodeDoesntMatch"));
                    return GetControllerResult(ResultCode.ShowError, TripUIViewHolder.barcode.ToString(), dataToSend);
                }
                else if (string.IsNullOrWhiteSpace(materialNumber))
                {
                    dataToSend.Add("ErrorMsg", LNGResourceManager.Instance.GetString("PleaseEnterMaterialNumber"));
                    return GetControllerResult(ResultCode.ShowError, TripUIViewHolder.materialNumber.ToString(), dataToSend);
                }
                else
                {
                    // Blocks on the lookup so the result can be checked synchronously.
                    var productDetails = Product.GetProductByNumber(materialNumber).Result;
                    if (productDetails == null)
                    {
                        dataToSend.Add("ErrorMsg", LNGResourceManager.Instance.GetString("InvalidIccMaterialNumber"));
                        return GetControllerResult(ResultCode.ShowError, TripUIViewHolder.materialNumber.ToString(), dataToSend);
                    }
                    else if (productDetails != null && productDetails.IndoFollowUp == 0)
                    {
                        // A product whose IndoFollowUp is 0 is rejected even though it exists.
                        dataToSend.Add("ErrorMsg", LNGResourceManager.Instance.GetString("InvalidIccMatNum"));
                        return GetControllerResult(ResultCode.ShowError, TripUIViewHolder.materialNumber.ToString(), dataToSend);
                    }
                    else if (ConfigurationManager.Instance.ConfiguredBackendType.IsImpress && (!string.IsNullOrWhiteSpace(materialNumber) && string.IsNullOrWhiteSpace(batchnbr) && productDetails != null && productDetails.Id > 0 && productDetails.IsBatchManaged && Return == 0))
                    {
                        // The batch number is requested only on an IsImpress backend, for a
                        // delivery (Return == 0) of a batch-managed product with a positive Id,
                        // when no batch number was entered.
                        return GetControllerResult(ResultCode.EnterBatchNumber, null, null);
                    }
                    return LNGControllerResult.OkResult;
                }
            }
            else
            {
                string barcode = data["Barcode"] as string;
                bool isTempTagEnabled = Convert.ToBoolean(data["isTempTagAllowed"]);
                bool isScanned = Convert.ToBoolean(data["IsScanned"]);
                // The value must be a List<string>. Otherwise `as` yields null and the foreach
                // below throws.
                var barcodeList = data["barcodeList"] as List<string>;

                // Palletcheck - if its a IMPRESS scanning hu and its already considered as hu in the barcode validation we can skip any further checks
                if (IsImpress && TripDeliveryInfo.Instance.palletBarcodeList != null && TripDeliveryInfo.Instance.palletBarcodeList.Contains(barcode))
                {
                    // Pallet barcodes skip both the duplicate check and ValidateBarcode.
                    Dictionary<string, object> dict = new Dictionary<string, object>();
                    dict.Add("IsDuplicateBarcode", false);
                    dict.Add("ValidationMsg", LNGResourceManager.Instance.GetString("Valid"));
                    return GetControllerResult(ResultCode.Ok, null, dict);
                }

                foreach (string item in barcodeList)
                {
                    // Empty entries are skipped, and the match ignores case.
                    if (!string.IsNullOrEmpty(item) && item.Equals(barcode, StringComparison.OrdinalIgnoreCase))
                    {
                        Dictionary<string, object> dict = new Dictionary<string, object>();
                        dict.Add("IsDuplicateBarcode", true);
                        return GetControllerResult(ResultCode.Ok, null, dict);
                    }
                }

                // isConcentrator keeps its default of false here, so the concentrator branch is
                // never used from this path.
                LNGControllerResult validationResult = ValidateBarcode(barcode, isTempTagEnabled, isScanned);

                LNGControllerResult.ResultCode Result = validationResult.Result;
                string Owner = validationResult.Owner;

                Dictionary<string, object> data1 = new Dictionary<string, object>();
                data1.Add("IsDuplicateBarcode", false);
                // ValidateBarcode puts its message text in Data. Its result code and owner are
                // passed through unchanged.
                data1.Add("ValidationMsg", validationResult.Data as string);

                return GetControllerResult(Result, Owner, data1);

            }
        }

        /// <summary>
        /// Returns true only when both flags are set and the lowercased barcode starts with one of
        /// the stored temp-tag prefixes. Prefixes are compared as stored, so only lower-case
        /// prefixes can match. For example, the prefix "tt" matches "TT123". Callers in this file
        /// pass isTempTagAllowed as isReturn.
        /// </summary>
        private bool ValidateTempTagConfigurations(bool isTempTagEnabled, string barcode, bool isReturn)
        {
            if (isTempTagEnabled && isReturn)
            {
                List<string> tempTagDefaultPrefix = dataAccessManager.GetTempTagDefaultPrefixes();
                barcode = barcode.ToLower();
                if (tempTagDefaultPrefix.Any(barcode.StartsWith))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns an empty string when the length is acceptable; otherwise it returns the error
        /// text followed by the allowed sizes. The check applies only when TempTagFixed is "Yes".
        /// </summary>
        private string ValidateTempTagValues(string barcode)
        {
            //Temp barcode is valid, now check for there size as well
            bool tempTagFixed = ConfigurationManager.Instance.checkByKeyInSection("EnterCylinder", "TempTagFixed", "Yes");
            // A TempTagSize value of "10;12" becomes "10 or 12". That text is used both for the
            // check and in the message.
            string tempTagSize = ConfigurationManager.Instance.checkByKeyInSection("EnterCylinder", "TempTagSize").ToString().Replace(";", " or ");
            // The length is matched as text inside the joined size list, so length 12 passes
            // against "10 or 12".
            if (!(tempTagSize.Contains(barcode.Length.ToString())) && tempTagFixed)
            {
                return LNGResourceManager.Instance.GetString("TempBarcodeMustBeOfLength") + tempTagSize;
            }
            return string.Empty;
        }

        /// <summary>
        /// On an IsImpress backend, the result is always Ok with "valid". Otherwise the checks run
        /// in order: temp tag, concentrator, LDB prefix, valid characters, fixed length, prefixes,
        /// then existing barcode. The first failure returns ShowError with a message in Data;
        /// success returns Ok with "ValidTempTag" or "Valid" text.
        /// </summary>
        private LNGControllerResult ValidateBarcode(string barcode, bool isTempTagAllowed, bool isScanned, bool isConcentrator = false)
        {
            try
            {
                if (!ConfigurationManager.Instance.ConfiguredBackendType.IsImpress)
                {
                    string msg = string.Empty;
                    List<string> barcodeDefaultPrefix = new List<string>();
                    #region temp tag code
                    bool useTempTagIsValid = ConfigurationManager.Instance.checkByKeyInSection("EnterCylinder", "UseTempTag", "Yes");
                    bool serialNoValidationIsValid = ConfigurationManager.Instance.checkByKeyInSection("EnterCylinder", "SerialNbrValidation", "Yes");
                    bool tempTagEnabled = false;
                    // All three operands are plain bools, so the non-short-circuit & gives the
                    // same result as &&.
                    if (serialNoValidationIsValid & useTempTagIsValid & isTempTagAllowed) //for Europe
                    {
                        tempTagEnabled = ValidateTempTagConfigurations(useTempTagIsValid, barcode, isTempTagAllowed);
                    }
                    if (tempTagEnabled)
                    {
                        msg = ValidateTempTagValues(barcode);
                        if (!string.IsNullOrEmpty(msg))
                        {
                            return GetControllerResult(ResultCode.ShowError, null, msg);
                        }
                        else
                        {
                            msg = LNGResourceManager.Instance.GetString("ValidTempTag");
                        }
                    }
                    else
                    {
                        //When we have scanned temp barcode means it is in return mode only, isTempTagAllowed is always true. 
                        tempTagEnabled = ValidateTempTagConfigurations(useTempTagIsValid, barcode, isTempTagAllowed);
                        // This repeated check lets a temp tag pass even when SerialNbrValidation
                        // is off, because ValidateTempTagConfigurations depends only on UseTempTag
                        // and isTempTagAllowed.
                        if (tempTagEnabled)
                        {
                            msg = ValidateTempTagValues(barcode);
                            if (!string.IsNullOrEmpty(msg))
                            {
                                return GetControllerResult(ResultCode.ShowError, null, msg);
                            }
                            else
                            {
                                msg = LNGResourceManager.Instance.GetString("ValidTempTag");
                            }
                        }
                        #endregion

                        else
                        {
                            // Concentrator barcodes skip the serial-number rules. When
                            // ConcentratorSerialNbrValidation is on, they are judged only by
                            // ValidateConcentratorBarcode.
                            if (isConcentrator)
                            {
                                if (!ConfigurationManager.Instance.checkByKeyInSection("EnterCylinder", "ConcentratorSerialNbrValidation", "Yes"))
                                {

                                    return GetControllerResult(ResultCode.Ok, null, LNGResourceManager.Instance.GetString("Valid"));
                                }
                                else
                                {
                                    if (ValidateConcentratorBarcode(barcode))
                                    {
                                        return GetControllerResult(ResultCode.Ok, null, LNGResourceManager.Instance.GetString("Valid"));
                                    }
                                    return GetControllerResult(ResultCode.ShowError, null, LNGResourceManager.Instance.GetString("invalidBarCode"));
                                }
                            }
                            else
                            {
                                // LDB barcodes return here, so the length, prefix and
                                // existing-barcode checks below never apply to them.
                                if (ValidateLDBBarcode(barcode))
                                {
                                    bool isLDBValidationEnabled = ConfigurationManager.Instance.checkByKeyInSection("EnterCylinder", "LDBSerialNbrValidation", "Yes");
                                    // The barcode is passed as the value to test against the
                                    // ValidSerialCharLDB key. It only matters when LDB validation
                                    // is enabled.
                                    bool validLDBSerialChar = ConfigurationManager.Instance.checkByKeyInSection("EnterCylinder", "ValidSerialCharLDB", barcode);

                                    //LDB barcodes validation is not required
                                    if (!isLDBValidationEnabled)
                                    {
                                        return GetControllerResult(ResultCode.Ok, null, LNGResourceManager.Instance.GetString("Valid"));
                                    }

                                    if (!validLDBSerialChar)
                                    {
                                        return GetControllerResult(ResultCode.ShowError, null, LNGResourceManager.Instance.GetString("InvalidBarcodeScanned"));
                                    }
                                    return GetControllerResult(ResultCode.Ok, null, LNGResourceManager.Instance.GetString("Valid"));
                                }

                                bool validSerialChar = ConfigurationManager.Instance.checkByKeyInSection("EnterCylinder", "ValidSerialChar", barcode);
                                if (!validSerialChar)
                                {
                                    return GetControllerResult(ResultCode.ShowError, null, LNGResourceManager.Instance.GetString("InvalidBarcodeScanned"));
                                }

                                //check for barcode length is fixed or any length is allowed
                                var barcodeSize = ConfigurationManager.Instance.checkByKeyInSection("EnterCylinder", "SerialNbrSize");
                                bool fixedLength = ConfigurationManager.Instance.checkByKeyInSection("EnterCylinder", "SerialNbrFixed", "Yes");
                                // A SerialNbrSize value of "10;12" splits into "10" and "12", and
                                // the barcode length must equal one of them exactly.
                                List<string> barcodeSizeAsList = barcodeSize.ToString().Split(';').ToList();
                                barcodeDefaultPrefix = dataAccessManager.GetBarcodeDefaultPrefixes();

                                List<string> invalidBarcodePrefixes = new List<string>();
                                invalidBarcodePrefixes = dataAccessManager.GetInvalidBarcodeType();
                                if (fixedLength && !barcodeSizeAsList.Any(x => x.Equals(barcode.Length.ToString())))
                                {
                                    return GetControllerResult(ResultCode.ShowError, null, LNGResourceManager.Instance.GetString("errorBarcodeMustBeOflength") + barcodeSize.Replace(";", " or "));
                                }
                                // With SerialNbrValidation on, an invalid prefix gets the
                                // ErrorTempTagNotAllowed text, and a barcode without a default
                                // prefix is rejected unless AllowSerialNbrNoPrefix is "Yes". With
                                // it off, only invalid prefixes are rejected, with the generic
                                // message. These prefix tests use the barcode as entered, without
                                // the lowercasing the temp-tag and LDB helpers apply.
                                if (serialNoValidationIsValid)
                                {
                                    if (invalidBarcodePrefixes.Any(barcode.StartsWith))
                                    {
                                        return GetControllerResult(ResultCode.ShowError, null, LNGResourceManager.Instance.GetString("ErrorTempTagNotAllowed"));
                                    }
                                    else if (!barcodeDefaultPrefix.Any(barcode.StartsWith))
                                    {
                                        if (!ConfigurationManager.Instance.checkByKeyInSection("EnterCylinder", "AllowSerialNbrNoPrefix", "Yes"))
                                        {
                                            return GetControllerResult(ResultCode.ShowError, null, LNGResourceManager.Instance.GetString("invalidBarCode"));
                                        }
                                    }
                                }
                                else
                                {
                                    if (invalidBarcodePrefixes.Any(barcode.StartsWith))
                                    {
                                        return GetControllerResult(ResultCode.ShowError, null, LNGResourceManager.Instance.GetString("invalidBarCode"));
                                    }

                                }
                                // Barcodes already stored are rejected only when
                                // AllowMultipleDeliver is not "Yes".
                                if (!ConfigurationManager.Instance.checkByKeyInSection("DeliverCylinder", "AllowMultipleDeliver", "Yes"))
                                {
                                    if (dataAccessManager.ValidateBarcodeExists(barcode))
                                    {
                                        isScanned = false;
                                        return GetControllerResult(ResultCode.ShowError, null, LNGResourceManager.Instance.GetString("BarcodeMessage"));
                                    }
                                }
                                msg = LNGResourceManager.Instance.GetString("Valid");
                            }
                        }
                    }
                    // msg holds "ValidTempTag" text from a temp-tag branch or "Valid" text from
                    // the serial-number path.
                    return GetControllerResult(ResultCode.Ok, null, msg);
                }
                else
                {
                    return GetControllerResult(ResultCode.Ok, null, "valid");
                }
            }
            catch (Exception ex)
            {
                // Plays the error sound before returning the exception message as the error text.
                playRumble(Sound.Error);
                return GetControllerResult(ResultCode.ShowError, null, ex.Message);
            }
        }

        /// <summary>
        /// Lowercases the barcode and tests it against the LDB prefixes fetched from
        /// dataAccessManager on every call. ValidateDeliveryProcessing uses the result to pick the
        /// material type, and ValidateBarcode uses it to choose the LDB rules.
        /// </summary>
        private bool ValidateLDBBarcode(string barcode)
        {
            List<string> ldbDefaultPrefix = dataAccessManager.GetLDBDefaultPrefixes();
            barcode = barcode.ToLower();
            if (ldbDefaultPrefix.Any(barcode.StartsWith))
            {
                return true;
            }

            return false;
        }
        //In this method we have to update the string of barcode in the  deliver cylinder table and also the cylinder master table.
        public LNGControllerResult UpdateBarcodedMaterialDetails(Dictionary<string, object> data)
        {
            Dictionary<string, object> errormessage = new Dictionary<string, object>();
            // Only an exact empty string is rejected here. A null or non-string value makes `as`
            // yield null, which is not equal to string.Empty, so it goes on to the else branch.
            if ((data["BatchNbr"] as string) == string.Empty)
            {
                errormessage.Add("ErrorMsg", LNGResourceManager.Instance.GetString("BatchNumberEmpty"));
                return GetControllerResult(ResultCode.ShowError, null, errormessage);
            }
            else
            {
                // The sentinel "notBatchmanaged" skips the cylinder master update, but the
                // delivery actual update below still runs with that text as the batch number.
                if (Convert.ToString(data["BatchNbr"]) != "notBatchmanaged")
                {
                    List<string> barcodesList = data["barcodeList"] as List<string>;
                    foreach (string item in barcodesList)
                    {
                        // Only the text before the first comma of each entry is used as the
                        // barcode. For example, "AB123,x" gives "AB123".
                        dataAccessManager.InsertorUpdateCylinderMasterTable(Convert.ToString(data["BatchNbr"]), Convert.ToString(data["MaterialNumber"]), item.Split(',')[0]);
                    }
                }
                //Update DeliveryActual tabe for future use to get the barcodes for a specific ticket
                dataAccessManager.UpdateDeliveryActualForIcc(Convert.ToString(data["BatchNbr"]), Convert.ToString(data["MaterialNumber"]), data["barcodeList"] as List<string>, Convert.ToInt32(data["IsReturn"]));
            }

            // Returns Ok with no data once the updates have run.
            return GetControllerResult(ResultCode.Ok, null, null);
        }

        /// <summary>
        /// Looks up the product for "MaterialNumber" and, if it exists with a nonzero IndoFollowUp,
        /// returns the fields the caller needs to add the material. Otherwise it returns ShowError
        /// with an "ErrorMsg" entry.
        /// </summary>
        private LNGControllerResult ValidateAddMaterialForIcc(Dictionary<string, object> data)
        {
            Dictionary<string, object> errormessage = new Dictionary<string, object>();
            Product productDetails = null;
            // Blocks until the async lookup finishes. A failure inside it surfaces from Wait as an
            // AggregateException.
            Task.Run(async () => productDetails = await Product.GetProductByNumber(Convert.ToString(data["MaterialNumber"]))).Wait();
            // A null product or an Id of 0 or below counts as an invalid material number.
            if (productDetails != null && productDetails.Id > 0)
            {
                if (productDetails.IndoFollowUp == 0)
                {
                    errormessage.Add("ErrorMsg", LNGResourceManager.Instance.GetString("InvalidIccMatNum"));
                    return GetControllerResult(ResultCode.ShowError, null, errormessage);
                }
                else
                {
                    int materialType = 0;
                    // MaterialType is 1 only when IndoFollowUp is exactly 1; any other nonzero
                    // value, such as 2, gives 0.
                    materialType = productDetails.IndoFollowUp == 1 ? 1 : 0;

                    Dictionary<string, object> dataToSend = new Dictionary<string, object>();
                    dataToSend.Add("MaterialId", productDetails.Id);
                    dataToSend.Add("MaterialDescription", productDetails.Description);
                    dataToSend.Add("MaterialType", materialType);
                    // The key is spelled "BatchEnalbled" as the caller reads it. It is true only
                    // for a delivery, not a return, of a batch-managed product.
                    dataToSend.Add("BatchEnalbled", !Convert.ToBoolean(data["IsReturn"]) && productDetails.IsBatchManaged);
                    return GetControllerResult(ResultCode.Ok, null, dataToSend);
                }
            }
            else
            {
                errormessage.Add("ErrorMsg", LNGResourceManager.Instance.GetString("invalidMatNo"));
                return GetControllerResult(ResultCode.ShowError, null, errormessage);
            }
        }


    }

}
