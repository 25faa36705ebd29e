/*
 * Each test opens a fresh local database, writes deliveries, materials and trips through
 * DataAccessManager or DataAccessNIPP, and checks what the read and lookup methods return. The
 * LocalDatabase collection runs them one at a time, because each LocalDatabase replaces the main
 * database that the data access classes use.
 */
using System.Linq;
using Draravo.LiMA_NG.DataAccess;
using Draravo.LiMA_NG.Model;
using Xunit;

namespace LiMANG.Tests.DataAccess
{
    // Deliveries are written to and read from the main local database through DataAccessManager,
    // as the trip and single-delivery screens do.
    [Collection(LocalDatabaseCollection.Name)]
    public class DeliveryDataAccessTests
    {
        [Fact]
        public void DeliveryWithItsActualItemsIsReadBackWithTheirMaterials()
        {
            using (new LocalDatabase())
            {
                var dataAccess = new DataAccessManager();
                dataAccess.InsertUnknownMaterial(new Material { material_number = "100200", material_type = "01", icc_container = 1, sales_uom = "EA" });
                // The row id is read back by material number, so the actual items below refer to
                // the id the database assigned.
                int materialId = dataAccess.GetMaterialIDByNumber("100200");
                // The returned id becomes the items' delivery_id. Delivery type "ts" is the value
                // the IsSTO assertion below expects to be true.
                int deliveryId = dataAccess.UpsertDelivery(new Delivery { id = 7, delivery_number = "0000012345", delivery_type = "ts", delivery_status = "U" });
                dataAccess.UpsertDeliveryItemActual(new DeliveryItemActual { id = 1, delivery_id = deliveryId, material_id = materialId, barcode = "CYL001", quantity_actual = "1", is_return = 0 });
                // The second item is a return (is_return = 1). Both items must come back, so
                // returns are not filtered out of DeliveryItemActual.
                dataAccess.UpsertDeliveryItemActual(new DeliveryItemActual { id = 2, delivery_id = deliveryId, material_id = materialId, barcode = "CYL002", quantity_actual = "1", is_return = 1 });

                // The short number "12345" finds the stored "0000012345", so this lookup pads the
                // number before matching.
                Delivery delivery = dataAccess.GetSingleDelivery("12345", false, false);

                Assert.Equal(7, delivery.id);
                Assert.True(delivery.IsSTO);
                Assert.Equal(new[] { "CYL001", "CYL002" }, delivery.DeliveryItemActual.Select(item => item.barcode).OrderBy(b => b));
                Assert.All(delivery.DeliveryItemActual, item => Assert.Equal("100200", item.material_number));
                // The material was stored with material_type "01", yet its items read back "i".
                // The test fixes the value that the read yields, not the stored string.
                Assert.All(delivery.DeliveryItemActual, item => Assert.Equal("i", item.material_type));
                // An unknown delivery number gives null, not an empty delivery.
                Assert.Null(dataAccess.GetSingleDelivery("99999", false, false));
            }
        }

        [Fact]
        public void LiMADeliveryNumbersArePaddedOtherNumbersMatchAsGiven()
        {
            using (new LocalDatabase())
            {
                var dataAccess = new DataAccessManager();
                dataAccess.UpsertDelivery(new Delivery { id = 1, delivery_number = "0000012345" });

                Assert.True(dataAccess.IsExistingDelivery("12345"));
                // With the second argument false, "12345" is matched as given and misses the
                // padded stored number. The full ten-digit form still matches.
                Assert.False(dataAccess.IsExistingDelivery("12345", false));
                Assert.True(dataAccess.IsExistingDelivery("0000012345", false));
            }
        }

        [Fact]
        public void StoredTripsAreTransactionsToUploadBeforeAnotherUserLogsIn()
        {
            using (new LocalDatabase())
            {
                // TransactionExist returns a task, and .Result blocks until the query finishes.
                Assert.False(DataAccessManager.TransactionExist().Result);
                new DataAccessManager().UpsertTrips(new Trip { id = 1, shipment_number = "4711" });
                // One stored trip is enough for the database to report transactions to upload.
                Assert.True(DataAccessManager.TransactionExist().Result);

                DataAccessManager.DeleteTransactions();
                Assert.False(DataAccessManager.TransactionExist().Result);
            }
        }

        [Fact]
        public void AShipmentWithNoTripHasNoNippDeliveries()
        {
            using (new LocalDatabase())
            {
                new DataAccessManager().UpsertTrips(new Trip { id = 1, shipment_number = "4711" });
                // Only trip "4711" exists, so a lookup by "4712" gives an empty list rather than
                // null or an exception.
                Assert.Empty(new DataAccessNIPP().GetDeliveryItems("4712"));
            }
        }
    }
}
