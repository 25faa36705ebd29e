using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Draravo.LiMA_NG.Business;
using Draravo.LiMA_NG.Business.Others;
using Draravo.LiMA_NG.Business.Transaction;
using Xunit;

namespace LiMANG.Tests.Business
{
    // A transaction is written to the folder the transaction manager was initialised with and
    // uploaded by the server manager to the backend stand-in.
    [Collection(BusinessCollection.Name)]
    public class TransactionUploadTests
    {
        private readonly BusinessDevice device;

        public TransactionUploadTests(BusinessDevice device)
        {
            this.device = device;
            device.LogIn("DRIVER1", "1000");
        }

        [Fact]
        public async Task WrittenTransactionIsUploadedAndThenRemoved()
        {
            string folder = device.NewTransactionFolder();
            ITransaction shift = await TransactionManager.Instance.GenerateTransaction(TransactionManager.TransactionType.StartShift, null);
            string file = Assert.Single(Directory.GetFiles(folder));

            IServerManager manager = ServerManagerFactory.Instance.Manager;
            TransactionsUploadResult result = await manager.UploadTransactions();
            await manager.ProcessTransactionUploadResult(result);

            Assert.Single(result.UploadedTransactions);
            string stored = Path.Combine(device.Backend.StoreFolder, "transactions",
                string.Format("TESTDEV01_3001_{0}.xml", shift.GetSequenceNumber()));
            Assert.Equal(shift.GetXML(), File.ReadAllText(stored));
            Assert.False(File.Exists(file));
        }

        [Fact]
        public async Task TransactionTheServerRefusesStaysForTheNextUpload()
        {
            string folder = device.NewTransactionFolder();
            device.LogIn("DRIVER2", "1000");
            await TransactionManager.Instance.GenerateTransaction(TransactionManager.TransactionType.StartShift, null);

            IServerManager manager = ServerManagerFactory.Instance.Manager;
            TransactionsUploadResult result = await manager.UploadTransactions();
            await manager.ProcessTransactionUploadResult(result);

            var failure = Assert.Single(result.FailedTransactions);
            Assert.Equal(TransactionsUploadResult.FailureReason.ServerError, failure.Reason);
            Assert.Single(Directory.GetFiles(folder));
            Assert.Single(await TransactionManager.Instance.GetUnsentTransactions());
        }
    }
}
