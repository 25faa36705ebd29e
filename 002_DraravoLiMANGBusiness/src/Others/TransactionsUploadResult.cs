/*
 * Records what happened during an upload of transactions and images. It keeps lists of uploaded
 * transactions, receipt images and questionnaire images, and lists of failures, each paired with a
 * FailureReason. All five lists are created empty in the constructor and have private setters, so
 * callers fill them by adding items rather than replacing the lists.
 */
using System.Collections.Generic;
using Draravo.LiMA_NG.Business.Transaction;

namespace Draravo.LiMA_NG.Business.Others
{
    public class TransactionsUploadResult
    {
        #region Constructors

        public TransactionsUploadResult()
        {
            UploadedTransactions = new List<ITransaction>();
            FailedTransactions = new List<TransactionFailureInfo>();
            UploadedReceiptImages = new List<IReceiptImage>();
            FailedImages = new List<ImageFailureInfo>();
            UploadedQuestionnaireImages = new List<IQuestionnaireImage>();
        }

        #endregion

        #region Enums

        /// <summary>
        /// NoFailure is the first member, so a default FailureReason is NoFailure (value 0).
        /// </summary>
        public enum FailureReason
        {
            NoFailure,
            ServerError,
            CommunicationError,
            OtherException,
        }

        #endregion

        #region Public class

        public class TransactionFailureInfo
        {
            public TransactionFailureInfo(ITransaction t, FailureReason r)
            {
                FailedTransaction = t;
                Reason = r;
            }

            public FailureReason Reason { get; private set; }

            public ITransaction FailedTransaction { get; private set; }
        }

        public class ImageFailureInfo
        {
            /// <summary>
            /// One record covers both image kinds. A questionnaire image failure is passed as the
            /// optional third argument, and nothing here requires the receipt argument to be
            /// non-null.
            /// </summary>
            public ImageFailureInfo(IReceiptImage i, FailureReason r, IQuestionnaireImage q = null)
            {
                Reason = r;
                FailedImage = i;
                FailedQuestionnaireImage = q;
            }

            public FailureReason Reason { get; private set; }

            public IReceiptImage FailedImage { get; private set; }

            public IQuestionnaireImage FailedQuestionnaireImage { get; private set; }
        }

        #endregion

        #region PROPERTIES

        public List<ITransaction> UploadedTransactions { get; private set; }

        public List<TransactionFailureInfo> FailedTransactions { get; private set; }

        public List<IReceiptImage> UploadedReceiptImages { get; private set; }

        public List<ImageFailureInfo> FailedImages { get; private set; }

        public List<IQuestionnaireImage> UploadedQuestionnaireImages { get; private set; }

        #endregion
    }
}
