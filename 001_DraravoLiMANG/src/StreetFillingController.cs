/*
 * Runs the street filling flow: one screen captures a delivery number, and a second screen records
 * filled items against that delivery and then finalizes it. ProcessUserEvent routes each event by
 * the sending screen. Submitting a delivery number creates the delivery if it is new and stores
 * its number in this controller; every later load, save, receipt, print and upload step reads that
 * stored number. Finalizing checks the print layout, renders the receipt image and stores it, may
 * print, then marks the delivery and queues a StreetFillingReceipt transaction. ValidateUserInput
 * checks each screen's input against configuration before the matching event is sent.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Draravo.LiMA_NG.Common;
using Draravo.LiMA_NG.DataAccess;
using Draravo.LiMA_NG.Business;
using Draravo.LiMA_NG.Business.DataObjects;
using Draravo.LiMA_NG.Model;
using Draravo.LiMA_NG.Business.Transaction;
using Product = Draravo.LiMA_NG.Business.DataObjects.Product;

namespace Draravo.LiMA_NG
{
    public class StreetFillingController : LNGControllerBase
    {
        /// <summary>
        /// Used only for the delivery existence and "already delivered" checks; all row reads and
        /// writes go through dataAccess.
        /// </summary>
        private StreetFillingManager business;
        private StreetFillingDA dataAccess = null;

        /// <summary>
        /// Shared state for the whole flow. It is set on delivery number Submit and on
        /// UpdateQuantity, and read by load, save, receipt, print and transaction code. It stays
        /// null until the first Submit, and in that case LoadDataForDeliveryNumber returns an empty
        /// list.
        /// </summary>
        private string DeliveryNumber { get; set; }

        /// <summary>
        /// The members take their values by position, starting at Submit = 0, and the screens send
        /// these integers as "what". Inserting a member anywhere but the end changes the numbers of
        /// every member after it.
        /// </summary>
        public enum UserEvents
        {
            Submit,
            Cancel,
            AnswerYes,
            AnswerNo,
            Load,
            ValidateItem,
            ProcessItem,
            CreateItem,
            DeleteItems,
            FinalizeItem,
            UIValidation,
            Reset,
            GetDeliveryNumber,
            SetDeliveryNumber,
            UpdateQuantity,
            PrinterConfiguration,
            SelectPrintLayout,
            // Events the street filling screens send besides the ones above.
            EnteredInvalidDeliveryNumber
        }

        /// <summary>
        /// Only AddManuallyFragment is used in this class, as the Owner string on manual-add
        /// validation results.
        /// </summary>
        public enum Views
        {
            DeliveryNumberCapture,
            Processing,
            AddManuallyFragment
        }

        /// <summary>
        /// The street filling screens ("who"): the street filling screen addresses the controller by
        /// its process.
        /// </summary>
        public enum Anchor
        {
            /// <summary>
            /// Takes the numeric value of the StreetFilling process type. MaintenanceCtrl and
            /// StandardMaterialCtrl_Speedy follow it as that value plus one and plus two, so the
            /// three "who" values stay tied to the process constant.
            /// </summary>
            StreetFillingCtrl = ProcessFlowConstants.processType.StreetFilling,
            MaintenanceCtrl,
            StandardMaterialCtrl_Speedy
        }

        /// <summary>
        /// Results carry these names as Owner strings through ToString(), so renaming a member
        /// changes the text the screens compare against.
        /// </summary>
        public enum Owner
        {
            Reset,
            Delete,
            GenerateReceipt,
            OkPopUp,
            PrintConfirm,
            PrinterLayout,
            AcceptUnknownMaterial,
            // Owners the street filling screens test for besides the ones above.
            ValidationSuccess,
            Validation,
            AddItemConfirmation,
            AddSFListItem
        }

        public StreetFillingController()
        {
            this.business = new StreetFillingManager();
            this.dataAccess = new StreetFillingDA();
        }

        /// <summary>
        /// Answers only requests from the StreetFillingCtrl screen. GetDeliveryNumber returns the
        /// stored number under "SFDeliveryNumber", and Load returns the item list. Any other
        /// who/what pair gets null. The method has no await, so its task is already complete when
        /// it returns.
        /// </summary>
        public override async Task<Dictionary<string, object>> GetInteractionData(object data, int who = 0, int what = 0)
        {
            if (who == (int)Anchor.StreetFillingCtrl && what == (int)UserEvents.GetDeliveryNumber)
            {
                Dictionary<string, object> formLoadData = new Dictionary<string, object>();

                formLoadData.Add("SFDeliveryNumber", this.DeliveryNumber);
                return formLoadData;

            }
            else if (who == (int)Anchor.StreetFillingCtrl && what == (int)UserEvents.Load)
            {
                return LoadDataForDeliveryNumber();
            }
            return null;
        }

        /// <summary>
        /// Builds the item list for the processing screen. Return rows and rows whose material
        /// number is "UNKNOWN" are left out. The "ListItem" key is always present; its list is
        /// empty when no delivery number is stored.
        /// </summary>
        private Dictionary<string, object> LoadDataForDeliveryNumber()
        {

            List<DeliveryItemActual> deliveryInfo = new List<DeliveryItemActual>();
            if (!String.IsNullOrWhiteSpace(this.DeliveryNumber))
            {
                deliveryInfo = dataAccess.GetDataByDeliveryNumber(this.DeliveryNumber).Where(s => s.is_return == 0 && s.material_number != "UNKNOWN").ToList();
            }
            Dictionary<string, object> loadData = new Dictionary<string, object>();
            loadData.Add("ListItem", deliveryInfo);
            return loadData;
        }

        /// <summary>
        /// MaintenanceCtrl is the delivery number screen and StreetFillingCtrl is the item
        /// processing screen. Events from any other sender go to the base class default handler.
        /// </summary>
        public override async Task<LNGControllerResult> ProcessUserEvent(int who, int what, object data)
        {
            if (who == (int)Anchor.MaintenanceCtrl)
            {
                return await ProcessStreetFillingDeliveryNumber(what, data);
            }
            if (who == (int)Anchor.StreetFillingCtrl)
            {
                return await ProcessStreetFillingDetails(what, data);
            }
            return this.ProcessUserEventDefault(who, what, data);
        }

        /// <summary>
        /// Maps processing screen events to handlers. An event with no branch here returns
        /// DoNothingResult.
        /// </summary>
        private async Task<LNGControllerResult> ProcessStreetFillingDetails(int what, object data)
        {
            if (what == (int)UserEvents.Submit)
            {
                return await SaveStreetFillingData(data);
            }
            else if (what == (int)UserEvents.DeleteItems)
            {
                return this.ProcessDeleteItems(data);
            }
            else if (what == (int)UserEvents.UpdateQuantity)
            {
                return await ProcessUpdateQuantity(data);
            }
            else if (what == (int)UserEvents.FinalizeItem)
            {
                return await ProcessUpdateDeliveryStatus(data);
            }
            else if (what == (int)UserEvents.PrinterConfiguration)
            {
                // Hands control to the printer configuration flow by using
                // "ConfigurePrinterFlowCtrl" as the owner and ConfigurePrinter as the result code.
                return new LNGControllerResult() { Result = LNGControllerResult.ResultCode.FinishWithResult, Owner = "ConfigurePrinterFlowCtrl", Data = ProcessFlowConstants.actionResultCode.ConfigurePrinter };
            }
            else if (what == (int)UserEvents.SelectPrintLayout)
            {
                // The context is set before returning, so the layout selection flow that follows
                // runs with the AdrLanguagePrint code for the "StreetFillingNG" layout.
                SetContext((int)ProcessFlowConstants.actionResultCode.AdrLanguagePrint, "StreetFillingNG");
                return GetControllerResult(LNGControllerResult.ResultCode.FinishWithResult, null, ProcessFlowConstants.actionResultCode.SelectPrintLayout);
            }
            else if (what == (int)UserEvents.AnswerYes)
            {
                return await ProcessFinalizeOnPrintConfirmYes(data);
            }
            else if (what == (int)UserEvents.AnswerNo)
            {
                return await ProcessFinalizeOnPrintConfigNo(data);
            }

            return LNGControllerResult.DoNothingResult;
        }

        /// <summary>
        /// Finalizes with printing, in this order: layout exists, layout selected, receipt stored,
        /// print, then status update and transaction. A failed check or a failed receipt returns
        /// before anything is printed or uploaded.
        /// </summary>
        private async Task<LNGControllerResult> ProcessFinalizeOnPrintConfirmYes(object data)
        {
            try
            {
                try
                {
                    // A null answer from either check stops finalizing with a PrinterLayout error;
                    // the two checks differ only in the message text.
                    if (null == dataAccess.CheckIfPrinterLayoutExist("StreetFillingNG"))
                    {
                        return GetControllerResult(LNGControllerResult.ResultCode.ShowError, StreetFillingController.Owner.PrinterLayout.ToString(), LNGResourceManager.Instance.GetString("LayoutNotConfigured"));
                    }
                    if (null == dataAccess.CheckIfPrinterLayoutSelected("StreetFillingNG"))
                    {
                        return GetControllerResult(LNGControllerResult.ResultCode.ShowError, StreetFillingController.Owner.PrinterLayout.ToString(), LNGResourceManager.Instance.GetString("DeliveryLanguageNotConfigured"));
                    }
                    LNGControllerResult pReceiptResult = await GeneratePrintReceipt();
                    if (LNGControllerResult.ResultCode.Ok != pReceiptResult.Result)
                    {
                        return GetControllerResult(LNGControllerResult.ResultCode.ShowError, StreetFillingController.Owner.GenerateReceipt.ToString(), LNGResourceManager.Instance.GetString("GeneratePrintReceiptFailedMsg"));
                    }

                    // The value is discarded. The lookup still requires data to be a dictionary
                    // holding a "DeliveryNumber" key; otherwise the exception reaches the general
                    // catch below and the user sees the printer failure message.
                    _ = (data as Dictionary<string, object>)["DeliveryNumber"];
                    // Print need to happen here
                    await PrintController.Print(this.GeneratePrintPreviewData());
                    // Runs only after printing succeeds. If printing throws, the receipt image is
                    // already stored, but the delivery status stays unchanged and no transaction
                    // is queued.
                    await GenerateTransaction();
                    return GetControllerResult(LNGControllerResult.ResultCode.FinishWithResult, "Finalize", null);
                }
                catch (PrintController.PrintControllerException ex)
                {
                    // Print errors show their own message in an OK popup instead of the generic
                    // printer failure text.
                    NGLog.Logger().Error(ex, "Print failed!");
                    return GetControllerResult(LNGControllerResult.ResultCode.ShowMessage, StreetFillingController.Owner.OkPopUp.ToString(), ex.Message);
                }
                catch (Exception)
                {
                    // Catches every other failure in the steps above, including a failed
                    // GenerateTransaction, which rethrows. All of them show the same generic
                    // printer failure message.
                    return GetControllerResult(LNGControllerResult.ResultCode.ShowMessage, StreetFillingController.Owner.OkPopUp.ToString(), LNGResourceManager.Instance.GetString("PrinterGeneralFailure"));
                }
            }
            catch (Exception e)
            {
                NGLog.Logger().Error(e, "Exception");
                return GetControllerResult(LNGControllerResult.ResultCode.ShowMessage, StreetFillingController.Owner.OkPopUp.ToString(), e.Message);
            }
        }

        /// <summary>
        /// Marks the delivery and queues its upload. The item rows are passed without the return or
        /// material type filters that loading and printing apply.
        /// </summary>
        private async Task GenerateTransaction()
        {
            try
            {
                // The delivery status is updated before the delivery is read for upload, so the
                // uploaded record already carries it. Any exception here or in the queueing is
                // logged and passed on to the caller.
                dataAccess.UpdateDeliveryStatus(this.DeliveryNumber);
                var da = new DataAccessManager();
                // The delivery is read again after the status update. Its delivery_number is then
                // used to fetch the items, so a null result here throws, is logged and is
                // rethrown.
                Delivery delivery = da.GetDirectDeliveryDetailsForUpload(this.DeliveryNumber, true);
                TransactionManager.TransactionType type = TransactionManager.TransactionType.StreetFillingReceipt;
                // The items as the street filling reader gives them: with their material number, the upload's GasCode.
                await TransactionManager.Instance.GenerateTransaction(type, dataAccess.GetDataByDeliveryNumber(delivery.delivery_number));
            }
            catch (Exception ex)
            {
                NGLog.Logger().Error(ex, "Exception while GenerateTransaction for street filling");
                throw;
            }
        }

        /// <summary>
        /// The model goes under the "dataobject" key, the same key GeneratePrintReceipt uses for
        /// the "StreetFillingNG" layout. DeliveryType is set before the layout is cooked.
        /// </summary>
        private ParsedLayout GeneratePrintPreviewData()
        {
            StreetFillingPrintModel streetFillingModel = GetStreetFillingModelData();

            PrintController.DeliveryType = LNGResourceManager.Instance.GetString("StreetFillingReport");
            Dictionary<string, object> objMapping = new Dictionary<string, object>(1) { { "dataobject", streetFillingModel } };
            ParsedLayout parsedLayout = PrintController.PrintDataCooking("StreetFillingNG", objMapping);

            return parsedLayout;
        }

        /// <summary>
        /// Builds the print model from the stored delivery number. Date and time formats come from
        /// configuration; the defaults are "dd.MM.yyyy" and "hh:mm", and "hh" is a 12-hour clock,
        /// so 14:05 prints as 02:05.
        /// </summary>
        private StreetFillingPrintModel GetStreetFillingModelData()
        {
            List<DeliveryItemActual> streetFillingData = dataAccess.GetDataByDeliveryNumber(DeliveryNumber);
            StreetFillingPrintModel streetFillingModel = new StreetFillingPrintModel();
            streetFillingModel.DeliveryNbr = DeliveryNumber;
            streetFillingModel.SFItems = new List<StreetFillingItem>();
            streetFillingModel.CurrentDate = DateTime.Now.ToString(Business.ConfigurationManager.Instance.GetKeyAsStringOrDefault("Common\\DateFormat", "dd.MM.yyyy"));
            streetFillingModel.CurrentTime = DateTime.Now.ToString(Business.ConfigurationManager.Instance.GetKeyAsStringOrDefault("Common\\TimeFormat", "hh:mm"));
            if (null != streetFillingData)
            {
                // Keeps only non-return rows of material type "n", which is the type
                // SetDeliveryItemData gives every row it builds.
                streetFillingData = streetFillingData.Where(w => (w.is_return == 0 && (w.material_type == "n"))).ToList();
            }
            foreach (var detail in streetFillingData)
            {
                // A null tank id becomes an empty string, and each printed item is marked as not
                // scanned.
                StreetFillingItem item = new StreetFillingItem()
                {
                    ItemId = detail.id,
                    TankId = string.IsNullOrEmpty(detail.tankid) ? string.Empty : detail.tankid,
                    Qty = detail.quantity_actual,
                    MaterialNumber = detail.material_number,
                    is_scanned = 0
                };
                streetFillingModel.SFItems.Add(item);
            }
            return streetFillingModel;
        }

        /// <summary>
        /// The "No" answer to the print question: the same layout and receipt steps as the "Yes"
        /// path, then the transaction, with no print. Any exception plays the error rumble and
        /// shows its message in an OK popup.
        /// </summary>
        private async Task<LNGControllerResult> ProcessFinalizeOnPrintConfigNo(object data)
        {
            try
            {
                if (null == dataAccess.CheckIfPrinterLayoutExist("StreetFillingNG"))
                {
                    return GetControllerResult(LNGControllerResult.ResultCode.ShowError, StreetFillingController.Owner.PrinterLayout.ToString(), LNGResourceManager.Instance.GetString("LayoutNotConfigured"));
                }
                if (null == dataAccess.CheckIfPrinterLayoutSelected("StreetFillingNG"))
                {
                    return GetControllerResult(LNGControllerResult.ResultCode.ShowError, StreetFillingController.Owner.PrinterLayout.ToString(), LNGResourceManager.Instance.GetString("DeliveryLanguageNotConfigured"));
                }

                LNGControllerResult pReceiptResult = await GeneratePrintReceipt();
                if(LNGControllerResult.ResultCode.Ok != pReceiptResult.Result)
                {
                    return GetControllerResult(LNGControllerResult.ResultCode.ShowError, StreetFillingController.Owner.GenerateReceipt.ToString(), "Generate print receipt failed");
                }

                await GenerateTransaction();
                return new LNGControllerResult() { Result = LNGControllerResult.ResultCode.FinishWithResult, Owner = "Finalize", Data = null };
            }
            catch (Exception e)
            {
                NGLog.Logger().Error(e, "Exception");
                CommonBase.playRumble(CommonBase.Sound.Error);
                return GetControllerResult(LNGControllerResult.ResultCode.ShowMessage, StreetFillingController.Owner.OkPopUp.ToString(), e.Message);

            }
        }

        /// <summary>
        /// Finalizes according to the DeliverCylinder\PrintAfter setting. "Never" or "No" stores
        /// the receipt and queues the transaction without printing. "Yes" or "Always" takes the
        /// print path. "Question" asks the user, and the answer returns as AnswerYes or AnswerNo.
        /// Any other value does nothing.
        /// </summary>
        private async Task<LNGControllerResult> ProcessUpdateDeliveryStatus(object data)
        {
            // The number in data is only checked to be non-blank. The receipt and transaction
            // steps use the stored DeliveryNumber field, not this value.
            if (!String.IsNullOrWhiteSpace((data as Dictionary<string, object>)["DeliveryNumber"] as String))
            {
                string printAfter = Business.ConfigurationManager.Instance.checkByKeyInSection("DeliverCylinder", "PrintAfter");
                if (printAfter == "Never"
                        || printAfter == "No")
                {
                    if (null == dataAccess.CheckIfPrinterLayoutExist("StreetFillingNG"))
                    {
                        return GetControllerResult(LNGControllerResult.ResultCode.ShowError, StreetFillingController.Owner.PrinterLayout.ToString(), LNGResourceManager.Instance.GetString("LayoutNotConfigured"));
                    }
                    if (null == dataAccess.CheckIfPrinterLayoutSelected("StreetFillingNG"))
                    {
                        return GetControllerResult(LNGControllerResult.ResultCode.ShowError, StreetFillingController.Owner.PrinterLayout.ToString(), LNGResourceManager.Instance.GetString("DeliveryLanguageNotConfigured"));
                    }

                    LNGControllerResult pReceiptResult = await GeneratePrintReceipt();
                    if (LNGControllerResult.ResultCode.Ok != pReceiptResult.Result)
                    {
                        return GetControllerResult(LNGControllerResult.ResultCode.ShowError, StreetFillingController.Owner.GenerateReceipt.ToString(), "Generate print receipt failed");
                    }

                    // Only the transaction is wrapped here. A failure in it is shown in an OK
                    // popup with the exception message instead of propagating out of the handler.
                    try
                    {
                        await GenerateTransaction();
                    }
                    catch (Exception e)
                    {
                        return GetControllerResult(LNGControllerResult.ResultCode.ShowMessage, StreetFillingController.Owner.OkPopUp.ToString(), e.Message);
                    }
                    return new LNGControllerResult() { Result = LNGControllerResult.ResultCode.FinishWithResult, Owner = "Finalize", Data = null };
                }
                else if (printAfter == "Yes"
                     || printAfter == "Always")
                {
                    // Receipt generation and printing done in the call
                    return await ProcessFinalizeOnPrintConfirmYes(data);
                }
                else if (printAfter == "Question")
                {
                    // The error rumble acts as an audible cue before the PrintConfirm question
                    // appears.
                    CommonBase.playRumble(CommonBase.Sound.Error);
                    return GetControllerResult(LNGControllerResult.ResultCode.ShowMessage, StreetFillingController.Owner.PrintConfirm.ToString(), LNGResourceManager.Instance.GetString("QPrint"));
                }
            }
            return LNGControllerResult.DoNothingResult;
        }

        /// <summary>
        /// Acts only when Mode is "UpdateQuantity". It stores the delivery number sent with the
        /// event and writes the quantity as a string to the row with that item id. Convert.ToInt32
        /// turns a null itemId into 0 and throws on a non-numeric string.
        /// </summary>
        private async Task<LNGControllerResult> ProcessUpdateQuantity(object data)
        {
            Dictionary<string, object> param = data as Dictionary<string, object>;
            if (param["Mode"] as string == UserEvents.UpdateQuantity.ToString())
            {
                this.DeliveryNumber = param["DeliveryNumber"] as string;
                dataAccess.UpdateQuantity(Convert.ToInt32(param["itemId"]), param["Quantity"] as string);
                return new LNGControllerResult() { Result = LNGControllerResult.ResultCode.Ok, Owner = "UpdateQuantity", Data = null };
            }
            return LNGControllerResult.DoNothingResult;
        }

        /// <summary>
        /// Acts only when Mode is "DeleteItems". Items must be a List&lt;string&gt;; any other type
        /// is passed on as null. On success the owner is "DeleteBarcodes".
        /// </summary>
        private LNGControllerResult ProcessDeleteItems(object what)
        {
            Dictionary<string, object> param = what as Dictionary<string, object>;
            if (param["Mode"] as string == UserEvents.DeleteItems.ToString())
            {
                dataAccess.DeleteDeliveryItemData(param["Items"] as List<string>);
                return new LNGControllerResult() { Result = LNGControllerResult.ResultCode.Ok, Owner = "DeleteBarcodes", Data = null };
            }
            return LNGControllerResult.DoNothingResult;
        }

        /// <summary>
        /// Performs the same deletion as ProcessDeleteItems and is also gated on Mode
        /// "DeleteItems", but it reports the owner "Reset".
        /// </summary>
        private LNGControllerResult ProcessResetItems(object what)
        {
            Dictionary<string, object> param = what as Dictionary<string, object>;
            if (param["Mode"] as string == UserEvents.DeleteItems.ToString())
            {
                dataAccess.DeleteDeliveryItemData(param["Items"] as List<string>);
                return new LNGControllerResult() { Result = LNGControllerResult.ResultCode.Ok, Owner = "Reset", Data = null };
            }
            return LNGControllerResult.DoNothingResult;
        }
        /// <summary>
        /// Builds a new item row from the manual-add input and upserts it, returning the row as
        /// result data. Null input does nothing. Any exception, such as a missing key or a failed
        /// lookup, is returned as a ShowError carrying its message.
        /// </summary>
        private async Task<LNGControllerResult> SaveStreetFillingData(object what)
        {
            try
            {
                if (what != null)
                {
                    Dictionary<string, object> param = what as Dictionary<string, object>;

                    // When the input carries an "UNKNOWN" key, the material is looked up with the
                    // extra true argument before the row is built.
                    if (param.ContainsKey("UNKNOWN"))
                    {
                        Product unKnownProduct = await Product.GetProductByNumber(param["Material"] as string, true);
                    }

                    DeliveryItemActual upsertData = await SetDeliveryItemData(what);

                    this.dataAccess.UpsertDeliveryItemActual(upsertData);
                    return GetControllerResult(LNGControllerResult.ResultCode.FinishWithResult, UserEvents.Submit.ToString(), upsertData);
                }
            }

            catch (Exception ex)
            {
                return GetControllerResult(LNGControllerResult.ResultCode.ShowError, UserEvents.Submit.ToString(), ex.Message);
            }
            return LNGControllerResult.DoNothingResult;

        }

        /// <summary>
        /// Reads "TankID", "Material" and "Qty" from the input. A material that is not found gets
        /// material_id 0. The row is tied to the stored delivery number, and its time stamp uses
        /// the current culture's format.
        /// </summary>
        private async Task<DeliveryItemActual> SetDeliveryItemData(object what)
        {
            Dictionary<string, object> param = what as Dictionary<string, object>;

            string TankId = param["TankID"] as string;
            string MaterialNumber = param["Material"] as string;
            string Qty = param["Qty"] as string;
            Product material = await Product.GetProductByNumber(MaterialNumber);

            // The fixed values material_type "n" and is_return 0 let this row pass the filters in
            // LoadDataForDeliveryNumber and GetStreetFillingModelData.
            var deliveryItemActual = new DeliveryItemActual()
            {
                // The new id is the highest id in the local DeliveryItemActual table plus one.
                id = dataAccess.GetPrimaryKeyValue("DeliveryItemActual") + 1,
                material_id = material != null ? material.Id : 0,
                delivery_id = dataAccess.GetDeliveryIdByNumber(DeliveryNumber),
                quantity_actual = Qty,
                time_stamp = DateTime.Now.ToString(),
                tankid = TankId,
                material_number = MaterialNumber,
                material_type = "n",
                is_return = 0,
                reason_code_id = -1
            };
            return deliveryItemActual;

        }

        /// <summary>
        /// Handles the delivery number screen. Cancel returns ShowMessage with the Load code.
        /// Submit creates the delivery when it does not exist yet and exits the screen with
        /// success. A blank number falls through to DoNothingResult.
        /// </summary>
        private async Task<LNGControllerResult> ProcessStreetFillingDeliveryNumber(int what, object data)
        {
            if (what == (int)UserEvents.Cancel)
            {
                return GetControllerResult(LNGControllerResult.ResultCode.ShowMessage, null, ProcessFlowConstants.actionResultCode.Load);
            }
            else if (what == (int)UserEvents.Submit)
            {
                try
                {
                    Dictionary<string, object> param = data as Dictionary<string, object>;
                    // The field is assigned before the blank check, so submitting a blank number
                    // also clears the stored number.
                    DeliveryNumber = param["DeliveryNumber"] as string;
                    // Convert.ToBoolean accepts "True" or "true" as text, and null gives false. An
                    // unscanned number is recorded with is_manually_entered = 1; for example,
                    // IsScanned "False" yields 1.
                    bool isScanned = Convert.ToBoolean(param["IsScanned"]);
                    if (!String.IsNullOrWhiteSpace(DeliveryNumber))
                    {
                        if (!business.CheckIfDeliveryExist(DeliveryNumber))
                        {
                            Delivery delivery = new Delivery
                            {
                                delivery_number = DeliveryNumber,
                                is_manually_entered = isScanned ? 0 : 1
                            };
                            await dataAccess.CreateDelivery(delivery);
                        }
                        return GetControllerResult(LNGControllerResult.ResultCode.EXIT, UserEvents.Submit.ToString(), ProcessFlowConstants.actionResultCode.ACTION_RESULT_TASK_SUCCESS);
                    }
                }
                catch (Exception ex)
                {
                    return GetControllerResult(LNGControllerResult.ResultCode.ShowError, UserEvents.Submit.ToString(), ex.Message);
                }
            }
            return LNGControllerResult.DoNothingResult;
        }

        /// <summary>
        /// Picks the validator by sending screen. The manual-add validator is async and is waited
        /// on synchronously through .Result, so its exceptions arrive wrapped in an
        /// AggregateException. Senders with no branch pass as OkResult.
        /// </summary>
        public override LNGControllerResult ValidateUserInput(int who, object what)
        {
            if (who == (int)Anchor.MaintenanceCtrl)
            {
                return ValidateDeliveryNumberInput(Convert.ToString(what));
            }
            else if (who == (int)Anchor.StandardMaterialCtrl_Speedy)
            {
                return ValidateManuallyAddData(what).Result;
            }
            else if (who == (int)Anchor.StreetFillingCtrl)
            {
                return ValidateProcessingData(what);
            }
            return LNGControllerResult.OkResult;
        }

        /// <summary>
        /// Handles only the Delete owner. With zero selected items it shows a message; otherwise it
        /// returns Ok carrying the delete confirmation text under "ValidateItemForDelete". Both
        /// branches play the error rumble. Any other owner gets DoNothingResult.
        /// </summary>
        private LNGControllerResult ValidateProcessingData(object what)
        {
            Dictionary<string, object> param = what as Dictionary<string, object>;
            if (param["Owner"] as string == Owner.Delete.ToString())
            {
                if (Convert.ToInt32(param["ItemCount"]) == 0)
                {
                    CommonBase.playRumble(CommonBase.Sound.Error);
                    return new LNGControllerResult() { Result = LNGControllerResult.ResultCode.ShowMessage, Data = LNGResourceManager.Instance.GetString("NoBarcodeSelectForDeleteMaterialMovement"), Owner = "ValidateItem" };
                }
                else
                {
                    CommonBase.playRumble(CommonBase.Sound.Error);
                    return new LNGControllerResult() { Result = LNGControllerResult.ResultCode.Ok, Data = LNGResourceManager.Instance.GetString("MaterialMovementDeleteMessage"), Owner = "ValidateItemForDelete" };
                }
            }
            return LNGControllerResult.DoNothingResult;
        }

        /// <summary>
        /// Validates manual-add input in order: tank id, product code length, unknown-material
        /// policy, then quantity format. A blank material number returns DoNothingResult even when
        /// the tank id passed.
        /// </summary>
        private async Task<LNGControllerResult> ValidateManuallyAddData(object what)
        {
            Dictionary<string, object> param = what as Dictionary<string, object>;

            string TankId = param["TankID"] as string;
            string MaterialNumber = param["Material"] as string;
            string Qty = param["Qty"] as string;

            if (!string.IsNullOrWhiteSpace(TankId))
            {

                // When serial numbers have a fixed size, the tank id length must equal one of the
                // ';'-separated sizes. For example, "8;10" accepts lengths 8 and 10, and the
                // message reads "8 or 10".
                if (Business.ConfigurationManager.Instance.checkByKeyInSection("EnterCylinder", "SerialNbrFixed", "Yes"))
                {
                    string serialNbrSize = Business.ConfigurationManager.Instance.checkByKeyInSection("EnterCylinder", "SerialNbrSize");
                    if (!serialNbrSize.ToString().Split(';').ToList<string>().Any(x => x.Equals(TankId.Length.ToString())))
                    {
                        string credentialMessage = string.Format(LNGResourceManager.Instance.GetString("errorBarcodeMustBeOflength"), serialNbrSize.ToString().Replace(";", " or "));
                        return GetControllerResult(LNGControllerResult.ResultCode.ShowError, StreetFillingController.Views.AddManuallyFragment.ToString(), credentialMessage);
                    }
                }
                if (!Business.ConfigurationManager.Instance.checkByKeyInSection("EnterCylinder", "ValidSerialChar", TankId))
                {
                    return GetControllerResult(LNGControllerResult.ResultCode.ShowError, StreetFillingController.Views.AddManuallyFragment.ToString(), LNGResourceManager.Instance.GetString("InvalidTankIdScanned"));
                }

            }

            if (!string.IsNullOrWhiteSpace(MaterialNumber))
            {

                bool isFixed = Business.ConfigurationManager.Instance.checkByKeyInSection("EnterCylinder", "ProdCodeFixed", "Yes");
                string prodSize = Business.ConfigurationManager.Instance.GetKeyAsString("EnterCylinder\\ProdCodeSize");

                // Only codes longer than ProdCodeSize are rejected. With size 6, "1234567" fails
                // and "12345" passes.
                if (isFixed && MaterialNumber.Length > Convert.ToInt32(prodSize))
                {
                    string invalidCylinderProdCodeSize = string.Format(LNGResourceManager.Instance.GetString("InvalidProductCodeSize"), prodSize);
                    return GetControllerResult(LNGControllerResult.ResultCode.ShowError, Views.AddManuallyFragment.ToString(), invalidCylinderProdCodeSize);
                }

                string allowUnkwnProdCodes = Business.ConfigurationManager.Instance.GetKeyAsString("DeliverCylinder\\AllowUnknownProdCodes");
                Product material = await Product.GetProductByNumber(MaterialNumber);

                // The comparisons with "No" and "Yes" are exact and case-sensitive. A missing
                // product or missing material data counts as not unknown, because
                // Convert.ToBoolean(null) is false.
                if (allowUnkwnProdCodes.Equals("No"))
                {
                    if (Convert.ToBoolean(material?.Material?.is_unknown_material))
                    {
                        return GetControllerResult(LNGControllerResult.ResultCode.ShowError, Views.AddManuallyFragment.ToString(), LNGResourceManager.Instance.GetString("invalidMatNo"));
                    }
                }

                // With unknown codes allowed, a product that is not found or one flagged as
                // unknown leads to the AcceptUnknownMaterial question instead of an error.
                if ((material == null && allowUnkwnProdCodes.Equals("Yes")) || (allowUnkwnProdCodes.Equals("Yes") && (Convert.ToBoolean(material?.Material?.is_unknown_material))))
                {
                    return GetControllerResult(LNGControllerResult.ResultCode.ShowQuestion, StreetFillingController.Owner.AcceptUnknownMaterial.ToString(), LNGResourceManager.Instance.GetString("AcceptUnknownMaterial"));
                }

                if (material != null && material.Id != 0)
                {
                    // Material types "01", "03" and "05" need whole quantities: "2.5" is rejected
                    // and "2" passes. Other types accept any quantity text.
                    if (material.MaterialType == "01" || material.MaterialType == "03" || material.MaterialType == "05")
                    {
                        if (Qty.Contains("."))
                        {
                            return GetControllerResult(LNGControllerResult.ResultCode.ShowError, Views.AddManuallyFragment.ToString(), LNGResourceManager.Instance.GetString("PleaseEnterValidQuantityNumber"));
                        }
                    }
                    return GetControllerResult(LNGControllerResult.ResultCode.Ok, Views.AddManuallyFragment.ToString(), "Valid");
                }
                else
                {
                    // Reached when the product was not found or has id 0, and unknown codes are
                    // not allowed.
                    return GetControllerResult(LNGControllerResult.ResultCode.ShowError, Views.AddManuallyFragment.ToString(), LNGResourceManager.Instance.GetString("invalidMatNo"));
                }

            }
            return LNGControllerResult.DoNothingResult;
        }

        /// <summary>
        /// Validates the typed delivery number. DeliveryNbrFixed defaults to "Yes" and is compared
        /// case-insensitively. DeliveryNbrSize lists the allowed lengths separated by ';'. For
        /// example, with "8;10" the input "12345" (length 5) is rejected with "8,10" in the
        /// message.
        /// </summary>
        private LNGControllerResult ValidateDeliveryNumberInput(string delveryNo)
        {
            bool isDeliverNbrFixed = Business.ConfigurationManager.Instance.GetKeyAsStringOrDefault(string.Join("\\", "DeliverCylinder", "DeliveryNbrFixed"), "Yes").Equals("Yes", StringComparison.OrdinalIgnoreCase);

            string deliveryNbrSize = Business.ConfigurationManager.Instance.checkByKeyInSection("DeliverCylinder", "DeliveryNbrSize");
            string versionPolicy = Business.ConfigurationManager.Instance.GetKeyAsStringOrDefault(string.Join("\\", "DeliverCylinder", "AllowChgAfterReceipt"), string.Empty);
            var vehicleList = deliveryNbrSize.Split(';').ToList();
            int vehicleCode = delveryNo.Length;
            string errorMessage = string.Empty;

            // With a fixed size, a blank entry shows the allowed lengths; otherwise it shows the
            // generic "enter code" message.
            if (String.IsNullOrWhiteSpace(delveryNo))
            {
                if (isDeliverNbrFixed && vehicleList != null)
                {
                    errorMessage = string.Format(LNGResourceManager.Instance.GetString("InvalidDeliveryNumberLength"), string.Join(",", vehicleList));
                    return GetControllerResult(LNGControllerResult.ResultCode.ShowError, null, errorMessage);
                }

                return GetControllerResult(LNGControllerResult.ResultCode.ShowError, null, LNGResourceManager.Instance.GetString("EnterVehicleCode"));
            }

            if (!String.IsNullOrWhiteSpace(delveryNo))
            {
                if (isDeliverNbrFixed && vehicleList != null && !vehicleList.Contains(vehicleCode.ToString()))
                {
                    errorMessage = string.Format(LNGResourceManager.Instance.GetString("InvalidDeliveryNumberLength"), string.Join(",", vehicleList));
                    return GetControllerResult(LNGControllerResult.ResultCode.ShowError, null, errorMessage);
                }

                // For an existing delivery, only an AllowChgAfterReceipt value of exactly "No"
                // blocks an already delivered number; the default is empty. In every other case
                // the user is asked whether to continue with the existing delivery.
                if (business.CheckIfDeliveryExist(delveryNo))
                {
                    if (business.CheckifDeliveryisDelivered(delveryNo) && versionPolicy.Equals("No"))
                    {
                        errorMessage = string.Format(LNGResourceManager.Instance.GetString("DeliveryNumberDeliveredMessage"), delveryNo);
                        return GetControllerResult(LNGControllerResult.ResultCode.ShowError, null, errorMessage);
                    }
                    else
                    {
                        return GetControllerResult(LNGControllerResult.ResultCode.ShowQuestion, "DeliveryExists", LNGResourceManager.Instance.GetString("DeliveryNumAlreadyExists"));
                    }
                }

            }

            // A new number that passes every check finishes with the NoError code.
            return GetControllerResult(LNGControllerResult.ResultCode.FinishWithResult, string.Empty, ProcessFlowConstants.actionResultCode.NoError);

        }

        /// <summary>
        /// Hides the base factory and also registers the new controller as the base class's static
        /// instance.
        /// </summary>
        static public new ILNGController CreateInstance()
        {
            StreetFillingController refInstance = new StreetFillingController();

            LNGControllerBase.instance = refInstance;

            return refInstance;
        }

        protected static LNGControllerResult GetControllerResult(LNGControllerResult.ResultCode resultCode, string owner = null, object data = null)
        {
            return new LNGControllerResult { Result = resultCode, Owner = owner, Data = data };
        }

        /// <summary>
        /// Renders the receipt as a PNG and stores it as the "ReceiptImage" resource of the
        /// delivery. The existing resource id is reused, or the highest id plus one is used, so
        /// finalizing again overwrites the same receipt. The signer is the current user's id. All
        /// failures are logged and returned as ShowError, so callers check Result instead of
        /// catching.
        /// </summary>
        private async Task<LNGControllerResult> GeneratePrintReceipt()
        {
            try
            {
                var db = new DataAccessManager();
                Resource resModel = new Resource();

                int delivery_id = dataAccess.GetDeliveryIdByNumber(this.DeliveryNumber);
                NGLog.Logger().Information("Generating Print Receipt for street Filling for deliveryid: " + delivery_id);

                Dictionary<string, object> printData = new Dictionary<string, object>(2);
                printData["dataobject"] = this.GetStreetFillingModelData();

                NGLog.Logger().Information("DataCooking for the template StreetFillingNG in finaliseFragment for " + this.DeliveryNumber + ".");
                ParsedLayout finaliseData = PrintController.PrintDataCooking("StreetFillingNG", printData);
                PrintController.DeliveryType = LNGResourceManager.Instance.GetString("StreetFillingReport");
                byte[] receiptData = await PrintController.PrintToPNGImage(finaliseData, true);

                resModel.id = db.GetResourceKey("Resource", Convert.ToString(delivery_id), "ReceiptImage");
                if (resModel.id <= 0)
                {
                    resModel.id = 1 + db.GetPrimaryKeyValue("Resource");
                }

                UserDecriptor currentUser = Business.ConfigurationManager.Instance.CurrentUser;
                resModel.delivery_id = Convert.ToInt32(delivery_id);
                resModel.signer_name = currentUser.userId;
                resModel.type = "ReceiptImage";
                resModel.resource_object = receiptData;
                db.UpsertResources(resModel);
                NGLog.Logger().Information("Print Receipt generated for Street Filling for delivery Id: " + delivery_id);

                return GetControllerResult(LNGControllerResult.ResultCode.Ok, null, string.Empty);

            }
            catch (Exception ex1)
            {
                NGLog.Logger().Error(ex1.Message, ex1.StackTrace);
                return GetControllerResult(LNGControllerResult.ResultCode.ShowError, StreetFillingController.Owner.GenerateReceipt.ToString(), "Generate print receipt failed");
            }

        }
    }
}
