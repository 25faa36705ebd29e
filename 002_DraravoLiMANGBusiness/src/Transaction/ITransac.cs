using System.Threading.Tasks;


namespace Draravo.LiMA_NG.Business.Transaction
{
    /// <summary>
    /// An image captured with a receipt, identified by delivery number and id.
    /// </summary>
    public interface IReceiptImage
    {
        /// <summary>
        /// Delete Physical Image
        /// </summary>
        Task Delete();

        /// <summary>
        /// Get Encoded Stream
        /// </summary>
        /// <returns></returns>
        string GetEncodedStream();

        /// <summary>
        /// Get Deliver Number
        /// </summary>
        /// <returns></returns>
        string GetDeliveryNumber();

        /// <summary>
        /// Get ID
        /// </summary>
        /// <returns></returns>
        int GetID();
    }

    /// <summary>
    /// A questionnaire image, identified by delivery, material, id and type id.
    /// </summary>
    public interface IQuestionnaireImage
    {
        /// <summary>
        /// Delete Physical Image
        /// </summary>
        Task Delete();

        /// <summary>
        /// Get Encoded Stream
        /// </summary>
        /// <returns></returns>
        string GetEncodedStream();

        /// <summary>
        /// Get Deliver Number
        /// </summary>
        /// <returns></returns>
        string GetDeliveryNumber();

        /// <summary>
        /// Get Material Number
        /// </summary>
        /// <returns></returns>
        string GetMaterialNumber();

        /// <summary>
        /// Get ID
        /// </summary>
        /// <returns></returns>
        int GetID();

        /// <summary>
        /// Get Type ID
        /// </summary>
        /// <returns></returns>
        string GetTypeID();
   }

    /// <summary>
    /// A recorded transaction that can be serialised to XML, switched on or off and deleted.
    /// </summary>
    public interface ITransaction
    {
        string GetTransactionType();

        string GetTransactionId();

        string GetSequenceNumber();

        void Serialize();

        void SwitchOn();

        void SwitchOff();

        void Delete();

        string GetXML();

        string GetHumanReadableDescription();

        /// <summary>
        /// Separate from GetSequenceNumber; both are part of the contract.
        /// </summary>
        string GetTrasactionSequenceNumber();
    }
}
