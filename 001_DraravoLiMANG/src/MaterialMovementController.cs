/*
 * Runs a material movement workflow on two views, where a movement type is picked and then a
 * movement and its barcodes are recorded. GetInteractionData gives the view a fixed list of
 * fourteen translated type entries; Submit on the type view stores the chosen entry in
 * MaterialMovementTypeInfo, which the Details view later reads for Load and for building a new
 * movement record. Details events go through validation of barcodes against configuration, the
 * current list and the data store, create records keyed one past the stored primary key, persist
 * them through MaterialMovementDA, and on finalize mark the movement Approved and generate a
 * transaction whose id and sequence number are written back. The view and the controller exchange
 * data as dictionaries with string keys.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Draravo.LiMA_NG.Business;
using Draravo.LiMA_NG.Business.Transaction;
using Draravo.LiMA_NG.Common;
using Draravo.LiMA_NG.DataAccess;
using Draravo.LiMA_NG.Model;

namespace Draravo.LiMA_NG
{
    public class MaterialMovementController : LNGControllerBase
    {
        public enum Views
        {
            MaterialMovementType,
            Details,
            Batch
        }

        /// <summary>
        /// Sent as the what argument; the int value of each member is its position, so the view and
        /// this enum must agree on order.
        /// </summary>
        public enum UserEvents
        {
            Submit,
            Cancel,
            AnswerYes,
            Load,
            ValidateItem,
            ProcessItem,
            CreateItem,
            DeleteItems,
            FinalizeItem,
            UIValidation
        }

        /// <summary>
        /// Handlers read the mode with (Owner)dict["Mode"], which needs a boxed Owner or int; a
        /// string or long there throws InvalidCastException. Because the aliases share values, a
        /// case on Barcode also catches BARCODE and Manual_Button, and a switch cannot list both
        /// names.
        /// </summary>
        public enum Owner
        {
            Barcode,
            Material,
            Inventory,
            Reset,
            Delete,
            GetMaterialMovementPrimaryKey,
            GetInventoryPrimaryKey,
            // The names the movement screens use for the members above.
            CONFIRM = Delete,
            BARCODE = Barcode,
            Manual_Button = Barcode,
            INSERT = Material,
            INVENTORY = Inventory,
            RESET = Reset,
            CREATE = GetMaterialMovementPrimaryKey,
            TEMPINVENTORY = GetInventoryPrimaryKey,
        }

        public MaterialMovementController()
        {
            dataAccess = new MaterialMovementDA();
        }

        /// <summary>
        /// Set only by Submit on the type view. Load on Details returns null while it is unset, and
        /// CreateItem with GetMaterialMovementPrimaryKey reads its id, so a type must be chosen
        /// first.
        /// </summary>
        private Draravo.LiMA_NG.Model.MaterialMovementType MaterialMovementTypeInfo { get; set; }
        private MaterialMovementDA dataAccess;

        public void FinalizeMaterialMovement(int materialMovementId, string status)
        {
            dataAccess.FinalizeMaterialMovement(materialMovementId, status);
        }

        /// <summary>
        /// Builds the type list in a fixed order with ids 1 to 14, so entry i has id i+1;
        /// label_translation_key receives the already translated text from GetString, not a key.
        /// </summary>
        private List<Draravo.LiMA_NG.Model.MaterialMovementType> CreateHardCodeMaterialMovementTypeData()
        {
            List<Draravo.LiMA_NG.Model.MaterialMovementType> modelItems = new List<Draravo.LiMA_NG.Model.MaterialMovementType>();
            try
            {
                Draravo.LiMA_NG.Model.MaterialMovementType item = new Draravo.LiMA_NG.Model.MaterialMovementType();
                item.id = 1;
                item.label_translation_key = LNGResourceManager.Instance.GetString("MM_ComplantsToFree");
                modelItems.Add(item);

                item = new Draravo.LiMA_NG.Model.MaterialMovementType();
                item.id = 2;
                item.label_translation_key = LNGResourceManager.Instance.GetString("MM_CustomerReserveToFreeUsableFull");
                modelItems.Add(item);

                item = new Draravo.LiMA_NG.Model.MaterialMovementType();
                item.id = 3;
                item.label_translation_key = LNGResourceManager.Instance.GetString("MM_EmptiesToFree");
                modelItems.Add(item);

                item = new Draravo.LiMA_NG.Model.MaterialMovementType();
                item.id = 4;
                item.label_translation_key = LNGResourceManager.Instance.GetString("MM_FreeToComplaints");
                modelItems.Add(item);

                item = new Draravo.LiMA_NG.Model.MaterialMovementType();
                item.id = 5;
                item.label_translation_key = LNGResourceManager.Instance.GetString("MM_FreeToMaintenace");
                modelItems.Add(item);

                item = new Draravo.LiMA_NG.Model.MaterialMovementType();
                item.id = 6;
                item.label_translation_key = LNGResourceManager.Instance.GetString("MM_FreeToStrategic");
                modelItems.Add(item);

                item = new Draravo.LiMA_NG.Model.MaterialMovementType();
                item.id = 7;
                item.label_translation_key = LNGResourceManager.Instance.GetString("MM_FreeUsableToCustomerReserveFull");
                modelItems.Add(item);

                item = new Draravo.LiMA_NG.Model.MaterialMovementType();
                item.id = 8;
                item.label_translation_key = LNGResourceManager.Instance.GetString("MM_FreeUsableToStrategic");
                modelItems.Add(item);

                item = new Draravo.LiMA_NG.Model.MaterialMovementType();
                item.id = 9;
                item.label_translation_key = LNGResourceManager.Instance.GetString("MM_FreeUsableToStrategicEmpty");
                modelItems.Add(item);

                item = new Draravo.LiMA_NG.Model.MaterialMovementType();
                item.id = 10;
                item.label_translation_key = LNGResourceManager.Instance.GetString("MM_SALToStrategic");
                modelItems.Add(item);

                item = new Draravo.LiMA_NG.Model.MaterialMovementType();
                item.id = 11;
                item.label_translation_key = LNGResourceManager.Instance.GetString("MM_StrategicToFree");
                modelItems.Add(item);

                item = new Draravo.LiMA_NG.Model.MaterialMovementType();
                item.id = 12;
                item.label_translation_key = LNGResourceManager.Instance.GetString("MM_StrategicToFreeUsable");
                modelItems.Add(item);

                item = new Draravo.LiMA_NG.Model.MaterialMovementType();
                item.id = 13;
                item.label_translation_key = LNGResourceManager.Instance.GetString("MM_StrategicToFreeUsableEmpty");
                modelItems.Add(item);

                item = new Draravo.LiMA_NG.Model.MaterialMovementType();
                item.id = 14;
                item.label_translation_key = LNGResourceManager.Instance.GetString("MM_StrategicToSAL");
                modelItems.Add(item);

            }
            catch (Exception ex)
            {
                // A failure in a lookup ends the list early; the entries built so far are still
                // returned.
                NGLog.Logger().Error(ex, "Exception");
            }
            return modelItems;
        }

        public void DeleteMaterialMovement(int materialMovementId)
        {
            dataAccess.DeleteMaterialMovement(materialMovementId);
        }

        public override Task<object> GetModel(object key)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Only the MaterialMovementType and Details views are dispatched; any other who value
        /// reaches ProcessUserEventDefault, which throws.
        /// </summary>
        public override async Task<LNGControllerResult> ProcessUserEvent(int who, int what, object data)
        {
            if (who == (int)Views.MaterialMovementType)
            {
                return ProcessMaterialMovementType(what, data);
            }
            if (who == (int)Views.Details)
            {
                return await ProcessMaterialMovementDetails(what, data);
            }
            return ProcessUserEventDefault(who, what, data);
        }

        /// <summary>
        /// Submit needs SelectedItemPos and MaterialMovementTypeObject in the dictionary.
        /// SelectedItemPos indexes whichever list the view sends back: for example -1 shows the
        /// selection message with owner ItemPosition, and 3 with the list from GetInteractionData
        /// picks the entry with id 4. An index past the end throws.
        /// </summary>
        private LNGControllerResult ProcessMaterialMovementType(int what, object data)
        {
            if (what == (int)UserEvents.Submit)
            {
                Dictionary<string, object> dict = (Dictionary<string, object>)data;
                int index = Convert.ToInt32(dict["SelectedItemPos"]);
                if (index < 0)
                {
                    CommonBase.playRumble(CommonBase.Sound.Failure);
                    return new LNGControllerResult
                    {
                        Result = LNGControllerResult.ResultCode.ShowMessage,
                        Data = LNGResourceManager.Instance.GetString("SelectMaterialMovementTypeMessage"),
                        Owner = "ItemPosition"
                    };
                }
                else
                {
                    // If the list is missing or of another type, the branch falls through and,
                    // since Submit is not Cancel, the method returns null.
                    List<Draravo.LiMA_NG.Model.MaterialMovementType> matMovementTypeInfo = dict["MaterialMovementTypeObject"] as List<Draravo.LiMA_NG.Model.MaterialMovementType>;
                    if (matMovementTypeInfo != null)
                    {
                        MaterialMovementTypeInfo = matMovementTypeInfo[index]; //Save the selected info

                        return new LNGControllerResult
                        {
                            Result = LNGControllerResult.ResultCode.FinishWithResult,
                            Data = ProcessFlowConstants.actionResultCode.FORWARD
                        };
                    }
                }
            }

            // At this stage Cancel only asks the quit question; nothing has been stored yet.
            if (what == (int)UserEvents.Cancel)
            {
                return new LNGControllerResult
                {
                    Result = LNGControllerResult.ResultCode.ShowMessage,
                    Data = LNGResourceManager.Instance.GetString("MaterialMovementQuitMessage")
                };
            }
            // Events this view does not handle give a null result.
            return null;
        }

        /// <summary>
        /// Handles every Details event; most branches read a Dictionary&lt;string, object&gt;, but
        /// Cancel and AnswerYes expect a Dictionary&lt;string, int&gt; and throw on the cast
        /// otherwise. Events or modes with no matching branch fall through to the final null.
        /// </summary>
        private async Task<LNGControllerResult> ProcessMaterialMovementDetails(int what, object data)
        {
            if (what == (int)UserEvents.Load)
            {
                // With no type selected, Load falls through to the null at the end.
                if (MaterialMovementTypeInfo != null)
                {
                    return new LNGControllerResult
                    {
                        Result = LNGControllerResult.ResultCode.Ok,
                        Data = MaterialMovementTypeInfo,
                        Owner = "LoadItem"
                    };
                }
            }
            else if (what == (int)UserEvents.FinalizeItem)
            {
                Dictionary<string, object> dict = (Dictionary<string, object>)data;
                // With no scanned items the movement is not finalized and the view stays open with
                // a message.
                if (Convert.ToInt32(dict["TotalItems"]) == 0)
                {
                    CommonBase.playRumble(CommonBase.Sound.Failure);
                    return new LNGControllerResult
                    {
                        Result = LNGControllerResult.ResultCode.ShowMessage,
                        Data = LNGResourceManager.Instance.GetString("NoBarcodeForMaterialMovement"),
                        Owner = "ValidateItem"
                    };
                }
                else
                {
                    int materialMovementId = Convert.ToInt32(dict["MaterialMovementId"]);
                    // The status is written before the record is read back, so the lookup in the
                    // sync list sees the movement after its change to Approved.
                    FinalizeMaterialMovement(materialMovementId, "Approved");
                    Draravo.LiMA_NG.Model.MaterialMovement MaterialMovementInfo = dataAccess.GetMaterialMovementForSync().FirstOrDefault(x => x.id == materialMovementId);                   
                    ITransaction tr = await TransactionManager.Instance.GenerateTransaction(TransactionManager.TransactionType.MaterialMovementTransaction, MaterialMovementInfo);
                    // Stores the transaction's id and sequence number against the movement table,
                    // so the generated transaction must exist before this call.
                    dataAccess.SetSequenceNumber("MaterialMovement", tr.GetTransactionId(), tr.GetSequenceNumber());
                }
                // Reached only after a successful finalize; Data true marks a completed movement,
                // where Cancel on an empty movement finishes with false.
                return new LNGControllerResult
                {
                    Result = LNGControllerResult.ResultCode.FinishWithResult,
                    Data = true,
                    Owner = "Finalize"
                };
            }
            else if (what == (int)UserEvents.DeleteItems)
            {
                Dictionary<string, object> dict = (Dictionary<string, object>)data;
                // Mode "Barcodes" deletes the listed barcodes from the given movement, and "Reset"
                // resets the whole movement; any other mode leaves the switch and the method
                // returns null.
                string mode = dict["Mode"] as string;
                switch(mode)
                {
                    case "Barcodes":
                        dataAccess.DeleteMaterialMovementBarcodes(dict["Items"] as List<string>, Convert.ToInt32(dict["MaterialMovementId"]));
                        return new LNGControllerResult
                        {
                            Result = LNGControllerResult.ResultCode.Ok,
                            Owner = "DeleteBarcodes",
                            Data = null
                        };
                    case "Reset":
                        dataAccess.ResetMaterialMovement(Convert.ToInt32(dict["MaterialMovementId"]));
                        return new LNGControllerResult
                        {
                            Result = LNGControllerResult.ResultCode.Ok,
                            Owner = "Reset",
                            Data = null
                        };
                }
            }
            else if (what == (int)UserEvents.Cancel)
            {
                Dictionary<string, int> dict = (Dictionary<string, int>)data;
                int itemsCount = dict["ItemsCount"];
                int  materialMovementId = dict["MaterialMovementId"];
                // With items present the view gets the quit question and nothing is deleted;
                // answering it arrives as AnswerYes. An empty movement is deleted at once and the
                // flow finishes with false.
                if (itemsCount != 0)
                {
                    CommonBase.playRumble(CommonBase.Sound.Failure);
                    return new LNGControllerResult
                    {
                        Result = LNGControllerResult.ResultCode.ShowMessage,
                        Data = LNGResourceManager.Instance.GetString("MaterialMovementQuitMessage")
                    };
                }
                else
                {
                    DeleteMaterialMovement(materialMovementId);
                    return new LNGControllerResult
                    {
                        Result = LNGControllerResult.ResultCode.FinishWithResult,
                        Data = false
                    };
                }
            }
            else if (what == (int)UserEvents.AnswerYes)
            {
                Dictionary<string, int> dict = (Dictionary<string, int>)data;
                int materialMovementId = (int)dict["MaterialMovementId"]; ;
                // An id of 0 means no movement was created, so nothing is deleted and the method
                // returns null; for example id 42 deletes movement 42 and finishes with true.
                if (materialMovementId != 0)
                {
                    DeleteMaterialMovement(materialMovementId);
                    {
                        return new LNGControllerResult
                        {
                            Result = LNGControllerResult.ResultCode.FinishWithResult,
                            Data = true
                        };

                    }
                }
            }
            else if (what == (int)UserEvents.UIValidation)
            {
                // Checks input on the screen before anything is looked up or stored; each failure
                // names the field in Owner so the view knows which input to flag.
                Dictionary<string, object> dict = (Dictionary<string, object>)data;
                Owner owner = (Owner)dict["Mode"];
                switch (owner)
                {
                    case Owner.Barcode:
                        string barcode = dict["Barcode"] as string;
                        string confBarcode = dict["ConfirmBarcode"] as string;
                        // isReqConf only flags whether the configuration value is "Yes"; its text
                        // is never shown.
                        string isReqConf = ConfigurationManager.Instance.GetKeyAsString("DeliverCylinder\\ConfirmKeyedSerial") == "Yes" ? "confirm required" : string.Empty;
 
                        // The character check runs before the empty check, so a blank barcode gets
                        // whichever result checkByKeyInSection gives for it.
                        if (!ConfigurationManager.Instance.checkByKeyInSection("EnterCylinder","ValidSerialChar", barcode))
                        {
                            return new LNGControllerResult
                            {
                                Result = LNGControllerResult.ResultCode.ShowError,
                                Data = LNGResourceManager.Instance.GetString("InvalidBarcodeScanned"),
                                Owner = "Barcode"
                            };
                        }
					if (string.IsNullOrWhiteSpace(barcode))
                        {
                            return new LNGControllerResult
                            {
                                Result = LNGControllerResult.ResultCode.ShowMessage,
                                Data = LNGResourceManager.Instance.GetString("errMandTitle"),
                                Owner = "Barcode"
                            };
                        }
                        if (!string.IsNullOrEmpty(isReqConf))
                        {
                            if (string.IsNullOrWhiteSpace(confBarcode))
                            {
                                return new LNGControllerResult
                                {
                                    Result = LNGControllerResult.ResultCode.ShowMessage,
                                    Data = LNGResourceManager.Instance.GetString("errMandTitle"),
                                    Owner = "ConfirmBarcode"
                                };
                            } else if (!barcode.Equals(confBarcode))
                            {
                                return new LNGControllerResult
                                {
                                    Result = LNGControllerResult.ResultCode.ShowMessage,
                                    Data = LNGResourceManager.Instance.GetString("BarcodeDoesntMatch"),
                                    Owner = "BarcodeDoesNotMatch"

                                };
                            }
                                return new LNGControllerResult
                                {
                                    Result = LNGControllerResult.ResultCode.Ok,
                                    Data = dict
                                };
                        }
                        else
                        {
                            return new LNGControllerResult
                            {
                                Result = LNGControllerResult.ResultCode.Ok,
                                Data = dict
                            };
                        }
                    case Owner.Reset:
                        int itemsCount = Convert.ToInt32(dict["ListIccCount"]);
                        int listSelected = Convert.ToInt32(dict["SelectionListIcc"]);
                        // If either the list count or the selection count is non-zero, the result
                        // is Ok but carries the reset confirmation text with owner
                        // ValidateItemForReset for the view to ask; with both zero there is
                        // nothing to reset.
                        if (itemsCount != 0 || listSelected != 0)
                        {
                            CommonBase.playRumble(CommonBase.Sound.Failure);
                            return new LNGControllerResult
                            {
                                Result = LNGControllerResult.ResultCode.Ok,
                                Data = LNGResourceManager.Instance.GetString("MaterialMovementResetMessage"),
                                Owner = "ValidateItemForReset"
                            };
                        }
                        else
                        {
                            CommonBase.playRumble(CommonBase.Sound.Failure);
                            return new LNGControllerResult
                            {
                                Result = LNGControllerResult.ResultCode.ShowMessage,
                                Data = LNGResourceManager.Instance.GetString("NoBarcodeForResetMaterialMovement"),
                                Owner = "ValidateItem"
                            };
                        }
                    case Owner.Delete:
                        // A non-zero ItemCount gives Ok with the delete confirmation text and
                        // owner ValidateItemForDelete; zero gives the message that no barcode is
                        // selected. Both paths play the failure sound.
                        if (Convert.ToInt32(dict["ItemCount"]) == 0)
                        {
                            CommonBase.playRumble(CommonBase.Sound.Failure);
                            return new LNGControllerResult
                            {
                                Result = LNGControllerResult.ResultCode.ShowMessage,
                                Data = LNGResourceManager.Instance.GetString("NoBarcodeSelectForDeleteMaterialMovement"),
                                Owner = "ValidateItem"
                            };
                        }
                        else
                        {
                            CommonBase.playRumble(CommonBase.Sound.Failure);
                            return new LNGControllerResult
                            {
                                Result = LNGControllerResult.ResultCode.Ok,
                                Data = LNGResourceManager.Instance.GetString("MaterialMovementDeleteMessage"),
                                Owner = "ValidateItemForDelete"
                            };
                        }
                }
            }
            else if (what == (int)UserEvents.ValidateItem)
            {
                // Checks a scanned barcode in this order: allowed characters, duplicates in the
                // current list, use in the same transaction in the data store, then
                // ValidateController. The first failure is returned; unlike ProcessItem this
                // branch plays no sound.
                Dictionary<string, object> dict = (Dictionary<string, object>)data;
                Owner owner = (Owner)dict["Mode"];
                switch (owner)
                {
                    case Owner.Barcode:
                        string barcode = dict["Barcode"] as string;
                        List<string> currentInventoryItems = dict["CurrentItems"] as List<string>;

                        // Cylinder validation needs to match the validation in the deliver
                        if (!ConfigurationManager.Instance.checkByKeyInSection("EnterCylinder", "ValidSerialChar", barcode))
                        {
                            return new LNGControllerResult
                            {
                                Result = LNGControllerResult.ResultCode.ShowError,
                                Data = LNGResourceManager.Instance.GetString("InvalidBarcodeScanned")
                            };
                        }

                        // Duplicate check
                        if (currentInventoryItems.Any(x => x != null && x.Split(new[] { ',' })[0].Equals(barcode, StringComparison.OrdinalIgnoreCase)))
                        {
                            return new LNGControllerResult
                            {
                                Result = LNGControllerResult.ResultCode.ShowError,
                                Data = LNGResourceManager.Instance.GetString("BarcodeMessage")
                            };
                        }

                        if (!string.IsNullOrWhiteSpace(dataAccess.ValidateBarcodeInSameTransaction(barcode)))
                        {
                            return new LNGControllerResult
                            {
                                Result = LNGControllerResult.ResultCode.ShowError,
                                Data = string.Format(LNGResourceManager.Instance.GetString("BarcodeMessageInSameTransaction"), barcode)
                            };
                        }

                        // ValidateBarcode answers with a string: text containing "Temp" marks a
                        // temporary tag, and the translated invalid-barcode text marks a
                        // rejection; anything else is passed on as Data.
                        string resbarcode = new ValidateController().ValidateBarcode(barcode,true, false, true, false);
                        if (resbarcode.Contains("Temp"))
                        {
                            string TempMessage = string.Empty;
                            TempMessage = LNGResourceManager.Instance.GetString("TempTagMessageMaterialMovementGen5");
                            // Replace swaps every "0" character in the translated text for the
                            // quoted barcode, so a text such as "Tag 0 is temporary" becomes "Tag
                            // 'X1' is temporary".
                            TempMessage = TempMessage.Replace("0", "'" + barcode + "'");
                            return new LNGControllerResult
                            {
                                Result = LNGControllerResult.ResultCode.ShowError,
                                Data = TempMessage,
                                Owner = "ValidateItem"
                            };
                        }

                        if (resbarcode.Equals(LNGResourceManager.Instance.GetString("InvalidBarcodeScanned")))
                        {
                            string barcodeMessage = string.Empty;
                            barcodeMessage = LNGResourceManager.Instance.GetString("InvalidBarcodeScanned");

                            return new LNGControllerResult
                            {
                                Result = LNGControllerResult.ResultCode.ShowError,
                                Data = barcodeMessage,
                                Owner = "ValidateItem"
                            };
                        }
                        return new LNGControllerResult
                        {
                            Result = LNGControllerResult.ResultCode.Ok,
                            Data = resbarcode
                        };
                    case Owner.Material:
                        string material = dict["Material"] as string;
                        // A blank material number gives the mandatory-field message with owner
                        // ValidateMaterial.
                        if (string.IsNullOrWhiteSpace(material))
                        {
                            string noMaterialEntered = LNGResourceManager.Instance.GetString("errMandTitle");
                            return new LNGControllerResult
                            {
                                Result = LNGControllerResult.ResultCode.ShowMessage,
                                Data = noMaterialEntered,
                                Owner = "ValidateMaterial"
                            };
                        }
                        string[] matNos = null; // matNos first for nummber second description
                        if (matNos == null || matNos.Length == 0)
                            return null;
                        if (string.IsNullOrEmpty(matNos[0]) && string.IsNullOrEmpty(matNos[1]))
                        {
                            string noMaterialFound = LNGResourceManager.Instance.GetString("invalidMatNo");
                            return new LNGControllerResult
                            {
                                Result = LNGControllerResult.ResultCode.ShowMessage,
                                Data = noMaterialFound,
                                Owner = "ValidateMaterial"
                            };
                        }
                        else
                        {
                            return new LNGControllerResult
                            {
                                Result = LNGControllerResult.ResultCode.Ok,
                                Data = matNos,
                                Owner = "ValidateMaterial"
                            };
                        }

                }
            }
            else if (what == (int)UserEvents.ProcessItem)
            {
                // Repeats the barcode checks of ValidateItem with the failure sound on each
                // rejection, but asks ValidateBarcode with its third flag set and treats an empty
                // answer as an unrecognized barcode.
                Dictionary<string, object> dict = (Dictionary<string, object>)data;
                Owner owner = (Owner)dict["Mode"];
                switch (owner)
                {
                    case Owner.Barcode:
                        string barcode = dict["Barcode"] as string;
                        List<string> currentInventoryItems = dict["CurrentItems"] as List<string>;

                        // Cylinder validation needs to match the validation in the deliver
                        if (!ConfigurationManager.Instance.checkByKeyInSection("EnterCylinder", "ValidSerialChar", barcode))
                        {
                            CommonBase.playRumble(CommonBase.Sound.Failure);
                            return new LNGControllerResult
                            {
                                Result = LNGControllerResult.ResultCode.ShowError,
                                Data = LNGResourceManager.Instance.GetString("InvalidBarcodeScanned")
                            };
                        }

                        // Duplicate check
                        if (currentInventoryItems.Any(x => x != null && x.Split(new[] { ',' })[0].Equals(barcode, StringComparison.OrdinalIgnoreCase)))
                        {
                            CommonBase.playRumble(CommonBase.Sound.Failure);
                            return new LNGControllerResult
                            {
                                Result = LNGControllerResult.ResultCode.ShowError,
                                Data = LNGResourceManager.Instance.GetString("BarcodeMessage")
                            };
                        }

                        if (!string.IsNullOrWhiteSpace(dataAccess.ValidateBarcodeInSameTransaction(barcode)))
                        {
                            CommonBase.playRumble(CommonBase.Sound.Failure);
                            return new LNGControllerResult
                            {
                                Result = LNGControllerResult.ResultCode.ShowError,
                                Data = string.Format(LNGResourceManager.Instance.GetString("BarcodeMessageInSameTransaction"), barcode)
                            };
                        }

                        string resbarcode = new ValidateController().ValidateBarcode(dict["Barcode"] as string, true, true, true, false);
                        if (string.IsNullOrEmpty(resbarcode))
                        {
                            CommonBase.playRumble(CommonBase.Sound.Failure);
                            string invalidInput = LNGResourceManager.Instance.GetString("MaterialMovementBarcodeNotRecognized");
                            return new LNGControllerResult
                            {
                                Result = LNGControllerResult.ResultCode.ShowError,
                                Data = invalidInput,
                                Owner = "ProcessItem"
                            };
                        }
                        else if (resbarcode.Contains("Temp"))
                        {
                            string TempMessage = string.Empty;
                            TempMessage = LNGResourceManager.Instance.GetString("TempTagMessageMaterialMovementGen5");
                            // The ?. guards only the ToString call; a null barcode puts an empty
                            // name between the quotes.
                            TempMessage = TempMessage.Replace("0", "'" + dict["Barcode"]?.ToString() + "'");
                            CommonBase.playRumble(CommonBase.Sound.Failure);
                            return new LNGControllerResult
                            {
                                Result = LNGControllerResult.ResultCode.ShowError,
                                Data = TempMessage,
                                Owner = "ProcessItem"
                            };
                        }
                        else
                        {
                            return new LNGControllerResult
                            {
                                Result = LNGControllerResult.ResultCode.Ok,
                                Data = resbarcode,
                                Owner = "ProcessItem"
                            };
                        }

                    case Owner.Material:
                        string mNumber = dict["MaterialNumber"] as string;
                        // The id stays -1 when no material number is given; otherwise it comes
                        // from the data store by number.
                        int mId = -1;
                        if(!string.IsNullOrEmpty(mNumber))
                        {
                            mId = dataAccess.GetMaterialIDByNumber(mNumber);
                        }
                        
                        // Only builds the item for the view; nothing is stored here.
                        // Convert.ToInt32 turns null flags into 0, but a missing key throws. The
                        // keys here are IsIcc, MaterialDescription and BatchNumber, while
                        // CreateInventoryItemData reads IsICC, MaterialText and Batch, and
                        // dictionary keys are case-sensitive by default.
                        InventoryItem inventoryItem = new InventoryItem()
                        {
                            barcode = dict["Barcode"] as string,
                            is_icc = Convert.ToInt32(dict["IsIcc"]),
                            quantity = Convert.ToInt32(dict["Quantity"]),
                            is_scanned = Convert.ToInt32(dict["IsScanned"]),
                            is_temp_tag = Convert.ToInt32(dict["IsTempTag"]),
                            material_id = mId,
                            material_number = mNumber,
                            material_text = dict["MaterialDescription"] as string,
                            batch = dict["BatchNumber"] as string
                        };
                        return new LNGControllerResult
                        {
                            Result = LNGControllerResult.ResultCode.Ok,
                            Data = inventoryItem,
                            Owner = "GetMaterialId"
                        };
                }
            }
            else if (what == (int)UserEvents.CreateItem)
            {
                Dictionary<string, object> dict = (Dictionary<string, object>)data;
                Owner owner = (Owner)dict["Mode"];
                switch (owner)
                {
                    // The new id is one past the stored primary key value, for example 41 gives
                    // 42. A negative value leaves the switch and yields null. The record is only
                    // built here and is stored when the view sends it back with Mode Material.
                    case Owner.GetMaterialMovementPrimaryKey:
                        int primaryKey = dataAccess.GetPrimaryKeyValue("MaterialMovement");
                        if (primaryKey >= 0)
                        {
                            Draravo.LiMA_NG.Model.MaterialMovement materialMovement = new Draravo.LiMA_NG.Model.MaterialMovement();
                            materialMovement.id = primaryKey + 1;
                            materialMovement.material_movement_id = MaterialMovementTypeInfo.id;
                            materialMovement.record_state = "Created";
                            return new LNGControllerResult
                            {
                                Result = LNGControllerResult.ResultCode.Ok,
                                Data = materialMovement
                            };
                        }
                        break;
                    case Owner.GetInventoryPrimaryKey:
                        // Same key rule as for the movement: the inventory row gets the stored key
                        // plus one, and a negative value gives null.
                        primaryKey = dataAccess.GetPrimaryKeyValue("InventoryItem");
                        if (primaryKey >= 0)
                        {
                            InventoryItem inventoryData = CreateInventoryItemData(dict, primaryKey);
                            return new LNGControllerResult
                            {
                                Result = LNGControllerResult.ResultCode.Ok,
                                Data = inventoryData
                            };
                        }
                        break;
                    case Owner.Material:
                        // Stores the movement built earlier and returns the data store's int
                        // result as Data.
                        Draravo.LiMA_NG.Model.MaterialMovement matMovementData = (Draravo.LiMA_NG.Model.MaterialMovement)dict["Items"];
                        int result = await UpsertMaterialMovement(matMovementData);
                        return new LNGControllerResult
                        {
                            Result = LNGControllerResult.ResultCode.Ok,
                            Data = result
                        };
                    case Owner.Inventory:
                        InventoryItem _inventoryItem = (InventoryItem)dict["InventoryData"];                        
                        // Writes the inventory row that the view got from GetInventoryPrimaryKey.
                        dataAccess.UpsertMaterialMovementBarcode(_inventoryItem);
                        return new LNGControllerResult
                        {
                            Result = LNGControllerResult.ResultCode.Ok,
                            Data = null,
                            Owner = "Inventory"
                        };
                }
            }
            return null;
        }

        /// <summary>
        /// Links the row only to the material movement; the plant, customer and shipment inventory
        /// ids are set to 0. The timestamp is local time in the current culture's default format.
        /// </summary>
        private InventoryItem CreateInventoryItemData(Dictionary<string, object> input, int primaryKey)
        {
            var InventoryItemData = new InventoryItem()
            {
                id = primaryKey + 1,

                plant_inventory_id = 0,
                customer_inventory_id = 0,
                shipment_inventory_id = 0,
                material_movement_id = Convert.ToInt32(input["MaterialMovementId"]),
                material_id = Convert.ToInt32(input["MaterialId"]),
                is_icc = Convert.ToInt32(input["IsICC"]),
                quantity = Convert.ToInt32(input["Quantity"]),
                barcode = input["Barcode"] as string,
                is_scanned = Convert.ToInt32(input["IsScanned"]),
                is_temp_tag = Convert.ToInt32(input["IsTempTag"]),
                time_stamp = DateTime.Now.ToString(),
                material_number = input["MaterialNumber"] as string,
                material_text = input["MaterialText"] as string,
                batch = input["Batch"] as string
            };
            return InventoryItemData;
        }

        /// <summary>
        /// Ignores its arguments and builds a new type list on every call, under the key
        /// MMTypeList.
        /// </summary>
        public override async Task<Dictionary<string, object>> GetInteractionData(object data, int who = 0, int what = 0)
        {
            List<Draravo.LiMA_NG.Model.MaterialMovementType> matMovementList = CreateHardCodeMaterialMovementTypeData();
            Dictionary<string, object> materialMovementTypes = new Dictionary<string, object>();
            materialMovementTypes.Add("MMTypeList", matMovementList);
            return materialMovementTypes;
        }

        protected override string GetName()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Stores the new controller in the base's shared static slot, replacing any controller put
        /// there before.
        /// </summary>
        public static ILNGController CreateInstance()
        {
            MaterialMovementController controller = new MaterialMovementController();
            instance = controller;
            return controller;
        }

        /// <summary>
        /// Returns null for all input, so the throwing base default never runs for this controller.
        /// </summary>
        public override LNGControllerResult ValidateUserInput(int who, object what)
        {
            return null;
        }

        /// <summary>
        /// Runs synchronously and returns whatever the data store's upsert returns.
        /// </summary>
        public async Task<int> UpsertMaterialMovement(Draravo.LiMA_NG.Model.MaterialMovement materialMovementItem)
        {
            return dataAccess.UpsertMaterialMovement(materialMovementItem);
        }
    }
}
