/*
 * Runs a barcode popup flow that checks a typed or scanned barcode, may ask for it to be keyed a
 * second time, and then sends it to a server through a UGCProcess. ProcessUserEvent routes each
 * event by view. The validation popup checks that the barcode is present and well formed. The
 * upload popup either asks for reconfirmation or uploads at once. The revalidation popup compares
 * both entries before uploading. Every path returns an LNGControllerResult whose Result code and
 * Owner tell the caller which popup, error or message comes next.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Draravo.LiMA_NG;

using Draravo.LiMA_NG.Model;
using Draravo.LiMA_NG.Integration;
using Draravo.LiMA_NG.Business;
using Draravo.LiMA_NG.Business.Process;
using Draravo.LiMA_NG.Common;
using Serilog;

namespace Draravo.LiMA_NG
{
    public class UGCController : LNGControllerBase
    {
        /// <summary>
        /// One UGCProcess is created per controller and serves both the connectivity check and the
        /// actual send.
        /// </summary>
        UGCProcess ugcProcess;

        public UGCController()
        {
            ugcProcess = new UGCProcess();
        }

        /// <summary>
        /// Stores the new controller in the inherited static instance field, so each call replaces
        /// whatever controller was stored before.
        /// </summary>
        public static ILNGController CreateInstance()
        {
            var result = new UGCController();
            instance = result;
            return result;
        }

        public async Task<bool> SendUGCdata(string barcode)
        {
            return await ugcProcess.SendUGCdata(barcode);           
        }

        /// <summary>
        /// Here `who` is a Views value and `what` a UserEvents value, both cast to int; a view not
        /// listed falls through to the base default handler.
        /// </summary>
        public override async Task<LNGControllerResult> ProcessUserEvent(int who, int what, object data)
        {

            switch (who)
            {
                case (int)Views.ValidationPopup:
                    return ValidateUserInput(what, data);
                case (int)Views.RevalidationPopup:
                    return await RevalidateBarcodeValue(what, data);
                case (int)Views.UploadTransactionPopUp:
                    return await UploadUGCTransaction(what, data);
                default:
                    return ProcessUserEventDefault(who, what, data);
            }
        }

        /// <summary>
        /// Only Submit and Cancel are handled here; any other event goes to the base default
        /// handler.
        /// </summary>
        public override LNGControllerResult ValidateUserInput(int what, object data)
        {
            switch (what)
            {
                case (int)UserEvents.Submit:
                    return ValidateBarcodeValue(what, data);
                case (int)UserEvents.Cancel:
                    return new LNGControllerResult
                    {
                        Result = LNGControllerResult.ResultCode.Cancel,
                        Data = ProcessFlowConstants.actionResultCode.Cancel
                    };
                default:
                    return ValidateUserInputDefault(what, data);
            }
        }

        private async Task<LNGControllerResult> UploadUGCTransaction(int what, object data)
        {
            LNGControllerResult result;

            switch (what)
            {
                case (int)UserEvents.Submit:
                    // The popup data must be a Dictionary<string, string> holding "Barcode" and
                    // "IsScanned"; any other type makes `as` return null, and the indexer then
                    // throws, as it also does for a missing key.
                    var popUpData = data as Dictionary<string, string>;
                    string barcodeValue = popUpData["Barcode"];
                    // Only the exact text "1" counts as scanned; "0", "true" or an empty string
                    // are all treated as keyed by hand.
                    bool isScanned = popUpData["IsScanned"] == "1" ? true : false;
                    // Reconfirmation is requested only for keyed barcodes, and only when this
                    // configuration check on DeliverCylinder/ConfirmKeyedSerial with "Yes" passes;
                    // a scanned barcode always goes straight to upload.
                    if (ConfigurationManager.Instance.checkByKeyInSection("DeliverCylinder","ConfirmKeyedSerial", "Yes") && !isScanned)
                    {
                        // Open a new window to re-confirm the barcode value
                        result = new LNGControllerResult
                        {
                            Result = LNGControllerResult.ResultCode.Ok,
                            Owner = "BarcodeReconfirm"
                        };
                        return result;
                    }
                    else
                    {
                        return await UploadToServer(barcodeValue);
                    }

                default:
                    return ProcessUserEventDefault((int)Views.UploadTransactionPopUp, what, data);
            }
        }

        /// <summary>
        /// Connectivity is checked before sending, so when offline no send is tried and
        /// ConnectionOffline is shown. A false send result shows ErrorCallingServer. A true result
        /// finishes with a dictionary carrying the success message and an OK next screen.
        /// </summary>
        private async Task<LNGControllerResult> UploadToServer(string barcode)
        {
            LNGControllerResult result;
            if (this.CheckForConnectivity())
            {
                var UGCresult = await SendUGCdata(barcode);
                if (UGCresult)
                {
                    result = new LNGControllerResult
                    {
                        Result = LNGControllerResult.ResultCode.FinishWithResult,
                        Data = new Dictionary<string, object>{
                                    { "Msg", LNGResourceManager.Instance.GetString("TransactionsUploaded")},
                                    { "NextScreen", ProcessFlowConstants.actionResultCode.OK }
                            }
                    };
                }
                else
                {
                    result = new LNGControllerResult
                    {
                        Result = LNGControllerResult.ResultCode.ShowMessage,
                        Owner = "NetworkFailureMessage",
                        Data = LNGResourceManager.Instance.GetString("ErrorCallingServer")
                    };
                }
            }
            else
            {
                result = new LNGControllerResult
                {
                    Result = LNGControllerResult.ResultCode.ShowMessage,
                    Owner = "NetworkFailureMessage",
                    Data = LNGResourceManager.Instance.GetString("ConnectionOffline")
                };
            }
            return result;
        }

        private async Task<LNGControllerResult> RevalidateBarcodeValue(int what, object data)
        {
            LNGControllerResult result;

            switch (what)
            {
                case (int)UserEvents.Submit:
                    var popUpData = data as Dictionary<string, string>;
                    string barcodeValue = popUpData["Barcode"];
                    string reconfirmedBarcode = popUpData["BarcodeReConfirm"];
                    // string.Equals here is ordinal and case sensitive, so "ab12" against "AB12"
                    // is a mismatch and the error is attached to the Barcode field.
                    if (!string.Equals(barcodeValue, reconfirmedBarcode))
                    {
                        result = new LNGControllerResult
                        {
                            Result = LNGControllerResult.ResultCode.ShowError,
                            Owner = "Barcode",
                            Data = LNGResourceManager.Instance.GetString("BarcodeDoesntMatch")
                        };
                    }
                    else
                    {
                        // Both entries are equal at this point, so uploading the first one is the
                        // same as uploading the reconfirmed one.
                        return await UploadToServer(popUpData["Barcode"]);
                    }
                    return result;

                default:
                    return ProcessUserEventDefault((int)Views.RevalidationPopup, what, data);
            }
        }

        private LNGControllerResult ValidateBarcodeValue(int what, object data)
        {
            var popUpData = data as Dictionary<string, string>;
            var barcode = popUpData["Barcode"];
            // A null, empty or whitespace-only barcode is rejected as a missing mandatory value
            // before any format check runs.
            if (string.IsNullOrWhiteSpace(barcode))
            {
                return new LNGControllerResult
                {
                    Result = LNGControllerResult.ResultCode.ShowError,
                    Owner = "Barcode",
                    Data = LNGResourceManager.Instance.GetString("errMandTitle")
                };

            }
            else
            {

                // Only whether the returned string is non-empty matters; a non-empty result is
                // taken as valid and leads to the BarcodeConfirm popup, while null or empty gives
                // invalidBarCode.
                var valid = new ValidateController().ValidateBarcode(barcode, false, true, true, false);
                if (!string.IsNullOrEmpty(valid))
                {
                    return new LNGControllerResult
                    {
                        Result = LNGControllerResult.ResultCode.Ok,
                        Owner = "BarcodeConfirm"
                    };
                }
                else
                {
                    return new LNGControllerResult
                    {
                        Result = LNGControllerResult.ResultCode.ShowError,
                        Owner = "Barcode",
                        Data = LNGResourceManager.Instance.GetString("invalidBarCode")
                    };
                }
            }
        }

        private bool CheckForConnectivity()
        {
            return ugcProcess.CheckForConnectivity();
        }

        protected override string GetName()
        {
            return "UGCController";
        }

        /// <summary>
        /// The results in this class set Owner with string literals that spell these same names
        /// rather than using this enum.
        /// </summary>
        public enum Owner
        {
            BarcodeConfirm,
            BarcodeReconfirm,
            NetworkFailureMessage
        }

        /// <summary>
        /// The numbering starts at 0 and is compared, cast to int, against the `who` argument of
        /// ProcessUserEvent.
        /// </summary>
        public enum Views
        {
            ValidationPopup = 0,
            RevalidationPopup,
            UploadTransactionPopUp
        };

        /// <summary>
        /// Submit is handled by every popup here and Cancel only by the validation popup; AnswerYes
        /// and AnswerNo always reach the base default handlers.
        /// </summary>
        public enum UserEvents
        {
            Submit,
            Cancel,
            AnswerYes,
            AnswerNo
        }
    }
}
