using Draravo.LiMA_NG.DataAccess;
using Draravo.LiMA_NG.Model;
using Xunit;

namespace LiMANG.Tests.DataAccess
{
    // Batches entered during a delivery are checked against the Batch table: a blocked batch is
    // refused and only a usable batch gives its expiry date.
    [Collection(LocalDatabaseCollection.Name)]
    public class BatchManagementTests
    {
        [Fact]
        public void BlockedBatchIsRefusedAndHasNoExpiryDate()
        {
            using (new LocalDatabase())
            {
                var batches = new BatchManagementDA();
                batches.UpsertBatchData(new Batch { id = 1, batch_type = "B", batch_number = "LOT-OK", batch_expiry_date = "20301231", is_blocked = 0 });
                batches.UpsertBatchData(new Batch { id = 2, batch_type = "B", batch_number = "LOT-BLOCKED", batch_expiry_date = "20201231", is_blocked = 1 });

                Assert.False(batches.ValidateBlockedBatchNumber("LOT-OK"));
                Assert.Equal("20301231", batches.GetExpiryDateForBatch("LOT-OK"));

                Assert.True(batches.ValidateBlockedBatchNumber("LOT-BLOCKED"));
                Assert.Equal(string.Empty, batches.GetExpiryDateForBatch("LOT-BLOCKED"));

                Assert.False(batches.ValidateBlockedBatchNumber("LOT-UNKNOWN"));
            }
        }
    }
}
