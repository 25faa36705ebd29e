/*
 * Runs a full sync from the backend, then looks up product 100010 to confirm the synced register
 * reached the local database.
 */
using System.Threading.Tasks;
using Draravo.LiMA_NG.Business;
using Draravo.LiMA_NG.Business.DataObjects;
using Xunit;

namespace LiMANG.Tests.Business
{
    // A full sync downloads the registers of the backend stand-in into the local database.
    [Collection(BusinessCollection.Name)]
    public class RegisterDownloadTests
    {
        public RegisterDownloadTests(BusinessDevice device)
        {
            device.LogIn("DRIVER1", "1000");
        }

        [Fact]
        public async Task FullSyncFillsTheProductDatabase()
        {
            await new ServerManagerGenFive().Sync(true);
            // Product is reset between the sync and the lookup, so GetProductByNumber does not
            // answer from anything Product held before the sync.
            Product.Reset();

            Product oxygen = await Product.GetProductByNumber("100010");

            Assert.Equal("100010", oxygen.Code);
            Assert.Equal("Oxygen industrial 50L 200bar", oxygen.Description);
        }
    }
}
