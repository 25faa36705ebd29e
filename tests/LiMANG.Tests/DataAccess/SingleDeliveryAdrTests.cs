/*
 * The first test sets up a delivery, products, planned and actual items and ADR rows through
 * SingleDeliveryDA. It then checks which planned items count as unused and which ADR rows
 * DeleteADRInformation removes, first for a given list and then for null. The second test adds ADR
 * data through DataAccessNIPP by an alternate product code and checks that it is stored once,
 * under the main code.
 */
using System.Linq;
using Draravo.LiMA_NG.DataAccess;
using Draravo.LiMA_NG.Model;
using Xunit;

namespace LiMANG.Tests.DataAccess
{
    // ADR (dangerous goods) data is kept per delivery and product; when the driver skips the ADR
    // check, the data of the planned products that were never scanned is removed.
    [Collection(LocalDatabaseCollection.Name)]
    public class SingleDeliveryAdrTests
    {
        [Fact]
        public void AdrDataOfUnscannedPlannedProductsIsRemoved()
        {
            using (new LocalDatabase())
            {
                var singleDelivery = new SingleDeliveryDA();
                singleDelivery.UpsertDelivery(new Delivery { id = 5, delivery_number = "800100", delivery_status = "U" });
                // The products are written straight to the table so that material ids 11 and 12
                // used below match product codes OXY50 and ACE40 on the ADR rows.
                DataAccessBase.Db.InsertOrReplace(new Product { pk_id = 11, product_code = "OXY50" });
                DataAccessBase.Db.InsertOrReplace(new Product { pk_id = 12, product_code = "ACE40" });
                singleDelivery.UpsertDeliveryItemPlanned(new DeliveryItemPlanned { id = 1, delivery_id = 5, material_id = 11, quantity = 2, is_return = 0 });
                singleDelivery.UpsertDeliveryItemPlanned(new DeliveryItemPlanned { id = 2, delivery_id = 5, material_id = 12, quantity = 1, is_return = 0 });
                // Only material 11 gets an actual item. Material 12 stays planned but unscanned.
                singleDelivery.UpsertDeliveryItemActual(new DeliveryItemActual { id = 1, delivery_id = 5, material_id = 11, quantity_actual = "1", is_return = 0 });
                singleDelivery.UpsertADRProduct(new ProductBarcode { id = 1, delivery_id = 5, product_code = "OXY50", un_number = "1072" });
                singleDelivery.UpsertADRProduct(new ProductBarcode { id = 2, delivery_id = 5, product_code = "ACE40", un_number = "1001" });

                Assert.True(singleDelivery.CheckforADRInfo("800100"));
                // With the last flag false, only material 12 comes back because material 11 has an
                // actual item. With the flag true, both planned materials are returned.
                var unused = singleDelivery.GetUnUsedPlannedItems(5, "1", false, false);
                Assert.Equal(new[] { 12 }, unused.Select(item => item.material_id));
                Assert.Equal(new[] { 11, 12 }, singleDelivery.GetUnUsedPlannedItems(5, "1", false, true).Select(item => item.material_id));

                // Passing the unused list removes ADR data only for those items: ACE40 (material
                // 12) goes and OXY50 (material 11) stays.
                singleDelivery.DeleteADRInformation("800100", "1", false, unused);

                Assert.NotNull(singleDelivery.GetADRProduct(11, 5, "1", false));
                Assert.Null(singleDelivery.GetADRProduct(12, 5, "1", false));
                // With null as the list, the remaining OXY50 row is removed as well, so the
                // delivery has no ADR info left.
                singleDelivery.DeleteADRInformation("800100", "1", false, null);
                Assert.False(singleDelivery.CheckforADRInfo("800100"));
            }
        }

        // A planned material given by its alternate code is stored under its main code once.
        [Fact]
        public void AdrDataOfAMaterialGivenByItsAlternateCodeIsAddedOnce()
        {
            using (new LocalDatabase())
            {
                new SingleDeliveryDA().UpsertDelivery(new Delivery { id = 5, delivery_number = "800100", delivery_status = "U" });
                DataAccessBase.Db.InsertOrReplace(new Product { pk_id = 11, product_code = "OXY50", alternate_product_code = "OX50" });
                var nipp = new DataAccessNIPP();
                // The product row maps alternate code OX50 to main code OXY50. The identical
                // second call must not add another row.
                nipp.AddMaterialToProductBarcodeForADR("800100", new[] { "OX50" }.ToList(), "1", false);
                nipp.AddMaterialToProductBarcodeForADR("800100", new[] { "OX50" }.ToList(), "1", false);

                Assert.Equal(new[] { "OXY50" }, nipp.getADRProductsByDeliveryID(5).Select(product => product.product_code));
            }
        }
    }
}
