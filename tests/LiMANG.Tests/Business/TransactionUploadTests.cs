/*
 * Sends a start shift transaction that the backend refuses, and checks that the transaction is
 * kept for a later upload. A new transaction folder is created first, and then a transaction is
 * generated under DRIVER2. The upload result is fed back to the manager through
 * ProcessTransactionUploadResult. The file is then still in that folder and TransactionManager
 * still lists it as unsent.
 */
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Draravo.LiMA_NG.Business;
using Draravo.LiMA_NG.Business.Others;
using Draravo.LiMA_NG.Business.Transaction;
using Xunit;

namespace LiMANG.Tests.Business
{
    // A transaction that the backend stand-in refuses stays in the folder the transaction manager
    // was initialised with, for the next upload.
    [Collection(BusinessCollection.Name)]
    public class TransactionUploadTests
    {
        /// <summary>
        /// Kept so the test can ask the shared device for a new transaction folder.
        /// </summary>
        private readonly BusinessDevice device;

        public TransactionUploadTests(BusinessDevice device)
        {
            this.device = device;
            device.LogIn("DRIVER1", "1000");
        }

        [Fact]
        public async Task TransactionTheServerRefusesStaysForTheNextUpload()
        {
            // The folder is made before the second login and before the transaction is generated,
            // so the transaction file is written into this folder.
            string folder = device.NewTransactionFolder();
            device.LogIn("DRIVER2", "1000");
            // The start shift transaction is generated with null as its data.
            await TransactionManager.Instance.GenerateTransaction(TransactionManager.TransactionType.StartShift, null);

            IServerManager manager = ServerManagerFactory.Instance.Manager;
            TransactionsUploadResult result = await manager.UploadTransactions();
            // Handing the result back is the step that decides what happens to each file; the file
            // checks below depend on it having run.
            await manager.ProcessTransactionUploadResult(result);

            // Exactly one transaction failed, and it failed for a server error.
            var failure = Assert.Single(result.FailedTransactions);
            Assert.Equal(TransactionsUploadResult.FailureReason.ServerError, failure.Reason);
            Assert.Single(Directory.GetFiles(folder));
            Assert.Single(await TransactionManager.Instance.GetUnsentTransactions());
        }
    }
}
