using Draravo.LiMA_NG.DataAccess;
using Xunit;
namespace LiMANG.Tests.DataAccess
{
    [Collection(LocalDatabaseCollection.Name)]
    public class ScratchTests
    {
        [Fact]
        public void Creates()
        {
            using (var db = new LocalDatabase(true))
            {
                Assert.NotNull(DataAccessBase.Db);
            }
        }
    }
}
