/*
 * Bundles the outcome of one sync run: a transactions upload result and a registers sync result.
 * Both start as fresh default objects, so neither is null unless a caller registers null. Each
 * Register call replaces the previous object.
 */
namespace Draravo.LiMA_NG.Business.Others
{
    public sealed class SyncResult
    {
        #region Constructors

        public SyncResult()
        {
            TransactionsUploadResult = new TransactionsUploadResult();
            RegistersSyncResult = new RegistersSyncResult();
        }

        #endregion

        #region Public interface

        public void RegisterTransactionUploadResult(TransactionsUploadResult tur)
        {
            TransactionsUploadResult = tur;
        }

        public void RegisterRegistersSyncResult(RegistersSyncResult rsr)
        {
            RegistersSyncResult = rsr;
        }

        public TransactionsUploadResult TransactionsUploadResult { get; private set; }

        public RegistersSyncResult RegistersSyncResult { get; private set; }

        #endregion
    }
}
