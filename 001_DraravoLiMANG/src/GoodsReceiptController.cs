/*
 * Handles the goods receipt screen by checking scanned delivery numbers and by building and
 * uploading goods receipt transactions. The UI calls ProcessUserEvent: "who" picks validation or
 * transaction generation, and validation goes through ValidateUserInput, then
 * ValidateBarcodeValue, then ValidateDeliveryNum. Configuration keys under the DeliverCylinder
 * section set the character rule and the allowed lengths. Results come back as LNGControllerResult
 * values, whose Owner string tells the caller which prompt or field the result is for.
 */
using Draravo.LiMA_NG.Common;
using Draravo.LiMA_NG.Business;
using Draravo.LiMA_NG.Integration;
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Linq;
using Draravo.LiMA_NG.Business.Transaction;

namespace Draravo.LiMA_NG
{
    public class GoodsReceiptController : LNGControllerBase
    {
        /// <summary>
        /// Used only to check for connectivity before uploading.
        /// </summary>
        private IntegrationManager integrationManager = new IntegrationManager();
        #region ILNGController

        /// <summary>
        /// Stores the new controller in the shared base-class instance slot before returning it, so
        /// later calls through that slot reach this controller.
        /// </summary>
        public static new ILNGController CreateInstance()
        {
            var controller = new GoodsReceiptController();
            LNGControllerBase.instance = controller;
            return controller;
        }

        public enum Constants
        {
            Validation,
            GenarateTransaction
        }

        public enum Owner
        {
            BarcodeConfirm,
            NetworkFailureMessage,
            DeliveryNotFound
        }

        public enum UserEvents
        {
            Submit,
            Cancel,
            AnswerYes,
            AnswerNo
        }

        /// <summary>
        /// Values of "who" other than the two Constants members go to the base default handler.
        /// </summary>
        public override async Task<LNGControllerResult> ProcessUserEvent(int who, int what, object data)
        {
            if (who == (int)Constants.Validation)
                return this.ValidateUserInput(what, data);
            else if (who == (int)Constants.GenarateTransaction)
            {
                // The transaction is generated before connectivity is checked, so it is created
                // whether or not the upload then happens.
                var transaction =
                    await TransactionManager.Instance.GenerateTransaction(TransactionManager.
                        TransactionType.GoodsReceipt, data);
                if (integrationManager.CheckForConnectivity())
                {
                    var result = await ServerManagerFactory.Instance.Manager.UploadTransaction(transaction);
                    // The upload result is processed before the success message is returned. The
                    // false argument is passed through as is.
                    await ServerManagerFactory.Instance.Manager.ProcessTransactionUploadResult(result, false);

                    return new LNGControllerResult
                    {
                        Result = LNGControllerResult.ResultCode.FinishWithResult,
                        Data = LNGResourceManager.Instance.GetString("TransactionsUploaded")
                    };
                }
                else
                {
                    return new LNGControllerResult
                    {
                        Result = LNGControllerResult.ResultCode.ShowMessage,
                        Owner = Owner.NetworkFailureMessage.ToString(),
                        Data = LNGResourceManager.Instance.GetString("InternetConnectionErrMsg")
                    };
                }
            }
            return this.ProcessUserEventDefault(who, what, data);
        }

        #endregion

        /// <summary>
        /// Here "what" uses the same Constants values as "who": Validation runs the barcode check,
        /// and GenarateTransaction returns Cancel carrying DataEntityUploaded.
        /// </summary>
        public override LNGControllerResult ValidateUserInput(int what, object data)
        {
            if (what == (int)Constants.Validation)
            {
                return this.ValidateBarcodeValue(what, data);
            }
            else if (what == (int)Constants.GenarateTransaction)
            {
                return new LNGControllerResult
                {
                    Result = LNGControllerResult.ResultCode.Cancel,
                    Data = ProcessFlowConstants.actionResultCode.DataEntityUploaded
                };
            }
            return this.ValidateUserInputDefault(what, data);
        }

        /// <summary>
        /// Returns true only for a non-empty number that passes both the character rule and the
        /// length rule. For null or empty input it returns false with the generic
        /// InvalidDeliveryNumber message, which is set first and replaced by a more specific
        /// message when a later check fails.
        /// </summary>
        private bool ValidateDeliveryNum(string deliveryNumber, out string message)
        {
            message = LNGResourceManager.Instance.GetString("InvalidDeliveryNumber");
            if (!string.IsNullOrEmpty(deliveryNumber))
            {
                var type = ConfigurationManager.Instance.GetKeyAsStringOrDefault(
                    string.Join(@"\", new string[] { "DeliverCylinder", "DeliveryNbrType" })
                     , "");
                // The comparison ignores case, so "num" also selects the numeric rule. An empty or
                // other setting selects the letters-and-digits rule.
                if (type.Equals("Num", StringComparison.OrdinalIgnoreCase))
                {
                    long number = 0;
                    // long.TryParse with its default style also accepts a leading sign or
                    // surrounding whitespace, and it rejects values outside the long range.
                    if (!long.TryParse(deliveryNumber, out number))
                    {
                        message = LNGResourceManager.Instance.GetString("InvalidDeliveryNumberNumeric");
                        return false;
                    }

                }
                else
                {
                    // Only ASCII letters and digits are allowed. Spaces, dashes and accented
                    // letters fail.
                    if (!Regex.IsMatch(deliveryNumber, "^[a-zA-Z0-9]*$"))
                    {
                        message = LNGResourceManager.Instance.GetString("InvalidDeliveryNumberAplhaNumeric");
                        return false;
                    }
                }

                // When this key is missing, the default "Yes" makes the length check apply.
                var lengthConfig = ConfigurationManager.Instance.GetKeyAsStringOrDefault(
                    string.Join(@"\", new string[]{"DeliverCylinder", "DeliveryNbrFixed"}), "Yes");

               if (lengthConfig.Equals("Yes", StringComparison.OrdinalIgnoreCase))
                {
                    // The sizes are a semicolon list of exact lengths. For example, with "10;12"
                    // the number "ABC123" has length 6 and fails, and the message lists "10,12".
                    var possibleDigits = ConfigurationManager.Instance.checkByKeyInSection("DeliverCylinder", "DeliveryNbrSize").
                        Split(new char[] { ';' }).ToList();
                    var length = deliveryNumber.Length;

                    if (possibleDigits != null && !possibleDigits.Contains(length.ToString()))
                    {
                        message = string.Format(LNGResourceManager.Instance.GetString("InvalidDeliveryNumberLength"), string.Join(",", possibleDigits.ToArray()));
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

        private LNGControllerResult ValidateBarcodeValue(int what, object data)
        {
            // Expects data to be a string dictionary with a "Barcode" key.
            string deliveryNumber = (data as Dictionary<string, string>)["Barcode"];
            // A whitespace-only value counts as missing and gets the mandatory-field error. Other
            // values are passed on untrimmed.
            if (string.IsNullOrWhiteSpace(deliveryNumber))
            {
                return new LNGControllerResult()
                {
                    Result = LNGControllerResult.ResultCode.ShowError,
                    Owner = "Barcode",
                    Data = LNGResourceManager.Instance.GetString("errMandTitle")
                };
            }
            else
            {
                string message = string.Empty;
                if (ValidateDeliveryNum(deliveryNumber, out message))
                {
                    return new LNGControllerResult()
                    {
                        Result = LNGControllerResult.ResultCode.Ok,
                        Owner = GoodsReceiptController.Owner.BarcodeConfirm.ToString()
                    };
                }
                else
                {
                    return new LNGControllerResult()
                    {
                        Result = LNGControllerResult.ResultCode.ShowError,
                        Owner = "Barcode",
                        Data = message
                    };
                }
            }
        }

        /// <summary>
        /// nameof keeps the returned name in step with the class name if the class is renamed.
        /// </summary>
        protected override string GetName()
        {
            return nameof(GoodsReceiptController);
        }
    }
}
