/*
 * Runs the signature pad screens: a reference-number view whose typed or scanned delivery number
 * is checked against configured format and length rules, and a main view whose OK finalizes the
 * delivery and stores a receipt image carrying the captured signature. ProcessUserEvent routes
 * first by view ("who") and then by event ("what"). On OK, MainView_ProcessOKEvent loads the
 * delivery named by the DeliveryID context value, marks it "D" and hands it to
 * GeneratePrintReceipt, which renders the "SignaturePadReceiptNG" layout to PNG and upserts it as
 * a resource. Back on the main view writes the ActionResultData and SubFlowValue context entries
 * before finishing with a sub-flow result.
 */
using Draravo.LiMA_NG.Business;
using Draravo.LiMA_NG.Business.Delivery;
using Draravo.LiMA_NG.Common;
using Draravo.LiMA_NG.DataAccess;
using Draravo.LiMA_NG.HardwareAbstraction;
using Draravo.LiMA_NG.Model;
using Serilog;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;

namespace Draravo.LiMA_NG.Controllers
{
    #region Result Containers
    /// <summary>
    /// Carries what the main view hands over; this controller reads only SignerName and Signature,
    /// while Points is stored but never read here.
    /// </summary>
    public class SignaturePadMainResultContainer
    {
        public SignaturePadMainResultContainer(string sn, Android.Graphics.Bitmap s, PointF[] p)
        {
            SignerName = sn;
            Signature = s;
            Points = p;
        }

        public string SignerName { get; private set; }
        public Android.Graphics.Bitmap Signature { get; private set; }
        public PointF[] Points { get; private set; }
    }
    #endregion

    public class SignaturePadController : LNGControllerBase
    {
        /// <summary>
        /// The signature pad views ("who").
        /// </summary>
        public static class ControllerUserEventTarget
        {
            public enum Target
            {
                EnterRefNum = Constants.SignaturePadViews.EnterRefNum,
                Main = Constants.SignaturePadViews.Main
            }
        }

        /// <summary>
        /// What the main view reports ("what"): its OK (Lde) button or back.
        /// </summary>
        public static class MainView
        {
            public enum TargetID
            {
                Lde = Constants.SignaturePadEvents.OK,
                /// <summary>
                /// Both views define Back from the same expression, so they share one value; this
                /// does not clash because events are first split by view in ProcessUserEvent.
                /// </summary>
                Back = Constants.SignaturePadEvents.SelectPrintLayout + 1
            }
        }

        /// <summary>
        /// What the enter reference number view reports ("what").
        /// </summary>
        public static class EnterReferenceNumberView
        {
            public enum TargetID
            {
                BarcodeScan = Constants.SignaturePadEvents.BarcodeScan,
                Back = Constants.SignaturePadEvents.SelectPrintLayout + 1
            }
        }

        /// <summary>
        /// Where the screen goes next: on to the next screen, finishing this one with its result.
        /// </summary>
        public static class ControllerNavigationOrder
        {
            public enum Get
            {
                /// <summary>
                /// Next is FinishWithResult, so a valid scan finishes this screen and returns the
                /// barcode as its result data.
                /// </summary>
                Next = LNGControllerResult.ResultCode.FinishWithResult
            }
        }

        /// <summary>
        /// Events from any view other than the two listed fall through to the base class default
        /// handling.
        /// </summary>
        public override async Task<LNGControllerResult> ProcessUserEvent(int who, int what, object data)
        {
            if (who == (int)ControllerUserEventTarget.Target.EnterRefNum)
                return ProcessEnterRefNumViewEvent(what, data);
            else if (who == (int)ControllerUserEventTarget.Target.Main)
                return await ProcessMainViewEvent(what, data);

            return ProcessUserEventDefault(who, what, data);
        }

        public static ILNGController CreateInstance()
        {
            // Assigns the static instance field, so each call replaces the controller held there.
            instance = new SignaturePadController();
            return instance;
        }

        /// <summary>
        /// The literal 0 selects the delivery-number string and 1 selects the main view's result
        /// container; any other value throws.
        /// </summary>
        public override LNGControllerResult ValidateUserInput(int who, object what)
        {
            if (who == 0)
            {
                // A non-string input becomes null, which ValidateDeliveryNum rejects with the
                // generic invalid-number message.
                string dn = what as string, message = string.Empty;

                if (!ValidateDeliveryNum(dn, out message))
                {
                    return new LNGControllerResult()
                    {
                        Result = LNGControllerResult.ResultCode.ShowError,
                        Data = message
                    };
                }
            }
            else if (who == 1)
            {
                SignaturePadMainResultContainer rc = what as SignaturePadMainResultContainer;

                if (string.IsNullOrEmpty(rc.SignerName))
                {
                    return new LNGControllerResult()
                    {
                        Result = LNGControllerResult.ResultCode.ShowError,
                        Data = LNGResourceManager.Instance.GetString("recNameErr")
                    };
                }

                // The name is checked first, so when both name and signature are missing only the
                // name error is shown.
                if (rc.Signature == null)
                    return new LNGControllerResult()
                    {
                        Result = LNGControllerResult.ResultCode.ShowError,
                        Data = LNGResourceManager.Instance.GetString("SignatureNotEntered")
                    };
            }
            else
                throw new InvalidOperationException(string.Format("Unexpected user input validation request: who={0} what={1}", who, what));

            return LNGControllerResult.OkResult;
        }

        protected override string GetName()
        {
            return "SignaturePadController";
        }

        async Task<LNGControllerResult> ProcessMainViewEvent(int what, object data)
        {
            switch (what)
            {
                case (int)MainView.TargetID.Lde:
                    return await MainView_ProcessOKEvent(data);

                // Back does not cancel; it records the sub-flow to run and the action data, then
                // finishes with the SubFlow action code.
                case (int)MainView.TargetID.Back:
                    SetContext(
                      Draravo.LiMA_NG.Common.ContextID.ActionResultData,
                      "DirectDeliveyFinalize");

                    SetContext(Draravo.LiMA_NG.Common.ContextID.SubFlowValue, "SignaturePadReceiptNG");

                    return GetControllerResult(LNGControllerResult.ResultCode.FinishWithResult, null, Draravo.LiMA_NG.Common.ProcessFlowConstants.actionResultCode.SubFlow);

                default:
                    throw new InvalidOperationException(string.Format("Main: Unexpected user event '{0}'", what));
            }
        }

        /// <summary>
        /// The progress message is cleared in finally, so it is also cleared on the early layout
        /// error, on a failed receipt and on exceptions, which still propagate to the caller.
        /// </summary>
        async Task<LNGControllerResult> MainView_ProcessOKEvent(object data)
        {
            try
            {
                FireProgressUpdate(LNGResourceManager.Instance.GetString("FinalizingDelivery"));
                SignaturePadMainResultContainer rc = data as SignaturePadMainResultContainer;

                DataAccessManager dBAL = new DataAccessManager();
                // Only Intouch backends need a selected receipt layout, and this check runs before
                // the delivery is loaded or its status changed.
                if (ConfigurationManager.Instance.ConfiguredBackendType.IsIntouch && string.IsNullOrWhiteSpace(dBAL.GetSelectedLayoutNameByType("SignaturePadReceiptNG")))
                {
                    return new LNGControllerResult()
                    {
                        Result = LNGControllerResult.ResultCode.ShowError,
                        Data = LNGResourceManager.Instance.GetString("DeliveryLanguageNotConfigured")
                    };
                }
                Business.Delivery.Delivery delivery = await Business.Delivery.Delivery.GetSignaturePadDelivery(GetContext(Draravo.LiMA_NG.Common.ContextID.DeliveryID) as string);

                // The status is written before the receipt is generated, so a failed receipt
                // returns an error while the delivery is already marked "D".
                dBAL.UpdateDeliverStatus(delivery.RawDeliveryData.id, "D");

                var result = await GeneratePrintReceipt(rc, delivery);

                if (result.Result != LNGControllerResult.ResultCode.OK)
                    return result;
            }
            finally
            {
                FireProgressUpdate(null);
            }
            return LNGControllerResult.OkResult;
        }

        /// <summary>
        /// Only who 0 is accepted; the scanned content goes through the same rules as a typed
        /// number.
        /// </summary>
        LNGControllerResult ValidateBarcode(int who, object data)
        {
            if (who == 0)
            {
                LNGBarcode bar = data as LNGBarcode;
                string val = bar.Content, error = string.Empty;

                if (!ValidateDeliveryNum(val, out error))
                {
                    return new LNGControllerResult()
                    {
                        Result = LNGControllerResult.ResultCode.ShowError,
                        Data = error
                    };
                }
            }
            else
                throw new InvalidOperationException("Unexpected barcode for validation!");

            return LNGControllerResult.OkResult;
        }

        /// <summary>
        /// Returns false for null or empty input with the generic message preset above. With
        /// DeliveryNbrType "Num" (any case) the value must parse as a long, so "00123" passes and
        /// "12A" fails; otherwise only ASCII letters and digits are allowed. The length check then
        /// runs unless DeliveryNbrFixed is set to something other than "Yes", and an absent key
        /// counts as "Yes".
        /// </summary>
        bool ValidateDeliveryNum(string deliveryNumber, out string message)
        {
            message = LNGResourceManager.Instance.GetString("InvalidDeliveryNumber");
            if (!string.IsNullOrEmpty(deliveryNumber))
            {
                if (ConfigurationManager.Instance.GetKeyAsStringOrDefault(
                  string.Join("\\", "DeliverCylinder", "DeliveryNbrType"), "")
                  .Equals("Num", StringComparison.OrdinalIgnoreCase))
                {
                    long l;
                    if (!long.TryParse(deliveryNumber, out l))
                    {
                        message = LNGResourceManager.Instance.GetString("InvalidDeliveryNumberNumeric");
                        return false;
                    }
                }
                else
                {
                    if (!Regex.IsMatch(deliveryNumber, @"^[a-zA-Z0-9]*$"))
                    {
                        message = LNGResourceManager.Instance.GetString("InvalidDeliveryNumber");
                        return false;
                    }
                }

                if (ConfigurationManager.Instance.GetKeyAsStringOrDefault(
                  string.Join("\\", "DeliverCylinder", "DeliveryNbrFixed"), "Yes")
                  .Equals("Yes", StringComparison.OrdinalIgnoreCase))
                {
                    // DeliveryNbrSize holds allowed lengths separated by ';', e.g. "8;10": a
                    // 9-character number fails and the message lists "8,10", while 8 or 10
                    // characters pass.
                    List<string> sizedefined = ConfigurationManager.Instance.checkByKeyInSection("DeliverCylinder", "DeliveryNbrSize")
                                                              .Split(new char[] { ';' })
                                                              .ToList();
                    int presentsize = deliveryNumber.Length;
                    if (sizedefined != null && !sizedefined.Contains(presentsize.ToString()))
                    {
                        message = string.Format(LNGResourceManager.Instance.GetString("InvalidDeliveryNumberLength"), string.Join(",", sizedefined));
                        return false;
                    }
                    return true;
                }
                else
                {
                    return true;
                }
            }

            return false;
        }

        LNGControllerResult ProcessEnterRefNumViewEvent(int what, object data)
        {
            switch (what)
            {
                case (int)EnterReferenceNumberView.TargetID.BarcodeScan:
                    // The literal 0 selects the barcode branch of ValidateBarcode, the only one it
                    // accepts.
                    LNGControllerResult validationResult = ValidateBarcode(0, data);

                    if (validationResult.Result == LNGControllerResult.ResultCode.OK)
                    {
                        return new LNGControllerResult()
                        {
                            Result = (LNGControllerResult.ResultCode)ControllerNavigationOrder.Get.Next,
                            Data = data
                        };
                    }
                    return validationResult;

                // Back here ends the screen with the Cancelled action code instead of a sub-flow.
                case (int)EnterReferenceNumberView.TargetID.Back:
                    return new LNGControllerResult()
                    {
                        Result = LNGControllerResult.ResultCode.FinishWithResult,
                        Data = ProcessFlowConstants.actionResultCode.Cancelled
                    };

                default:
                    throw new InvalidOperationException(string.Format("EnterRefNum: Unexpected user event '{0}'", what));
            }
        }

        /// <summary>
        /// Exceptions from any step are logged and turned into a ShowError result, so the caller
        /// receives an error result instead of an exception.
        /// </summary>
        async Task<LNGControllerResult> GeneratePrintReceipt(SignaturePadMainResultContainer c, Draravo.LiMA_NG.Business.Delivery.Delivery delivery)
        {
            try
            {
                DataAccessManager db = new DataAccessManager();

                PrintController pc = new PrintController();

                // prepare data for layout parser
                Dictionary<string, object> dataForLayoutParser = new Dictionary<string, object>(2);


                // NIPP backends print from a separately fetched report model with number,
                // reference, current date and signer name filled in; other backends print the
                // delivery's raw data.
                if (ConfigurationManager.Instance.ConfiguredBackendType.IsNIPP)
                {
                    DeliveryPrintReportModel printModel = await new DirectDeliveryProcessNIPP().GetDeliveryPrintModel(delivery.DeliveryNumber);
                    printModel.DeliveryNbr = delivery.DeliveryNumber;
                    printModel.Reference = delivery.DeliveryNumber;
                    // The date uses the current culture's short date pattern, so its text depends
                    // on device settings.
                    printModel.CurrentDate = DateTime.Now.ToString(CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern, CultureInfo.CurrentCulture);
                    printModel.CustName = c.SignerName;
                    printModel.CustomerName = c.SignerName;
                    dataForLayoutParser["dataobject"] = printModel;
                }
                else
                {
                    // This changes the delivery's own raw data object in place, not a copy made
                    // here.
                    delivery.RawDeliveryData.delivery_date = DateTime.Now.ToString(CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern, CultureInfo.CurrentCulture);
                    delivery.RawDeliveryData.delivery_number = delivery.DeliveryNumber;
                    dataForLayoutParser["dataobject"] = delivery.RawDeliveryData;
                }

                // The layout data gets two keys, "dataobject" and "signature", matching the
                // capacity given when the dictionary was created.
                dataForLayoutParser["signature"] = c.Signature;

                byte[] result = await PrintController.PrintToPNGImage(PrintController.PrintDataCooking("SignaturePadReceiptNG", dataForLayoutParser), true);


                Resource r = new Resource();
                // An existing image resource is looked up by the trip's current delivery id; 0
                // means none, and a new id is the current key value plus one, so a returned 41
                // gives 42.
                r.id = db.GetResourceKey("Resource", Convert.ToString(LiMA_NG.Common.TripDeliveryInfo.Instance.DeliveryId), "Image");
                if (r.id == 0)
                {
                    int nextid = db.GetPrimaryKeyValue("Resource");
                    r.id = nextid + 1;
                }
                // The stored delivery id comes from the delivery's raw data, not from the trip
                // info used for the lookup above.
                r.delivery_id = Convert.ToInt32(delivery.RawDeliveryData.id);
                r.sequence_nbr = delivery.RawDeliveryData.sequence_number.ToString();
                r.signer_name = c.SignerName;
                r.type = "ReceiptImage";
                r.resource_object = result;
                // Reusing a found id means a later receipt for the same delivery goes through the
                // upsert with that id.
                db.UpsertResources(r);

                return LNGControllerResult.OkResult;
            }
            catch (Exception e)
            {
                NGLog.Logger().Error(e, "Signature pad receipt generation failed!");
                return new LNGControllerResult()
                {
                    Result = LNGControllerResult.ResultCode.ShowError,
                    Data = LNGResourceManager.Instance.GetString("DigitalReceiptGenerationFailed")
                };
            }
        }
    }
}
