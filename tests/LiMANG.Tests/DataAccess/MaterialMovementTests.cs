using System.Collections.Generic;
using System.Linq;
using Draravo.LiMA_NG.DataAccess;
using Draravo.LiMA_NG.Model;
using Xunit;

namespace LiMANG.Tests.DataAccess
{
    // A material movement collects scanned barcodes, is finalized for upload and is deleted once
    // the server has taken it.
    [Collection(LocalDatabaseCollection.Name)]
    public class MaterialMovementTests
    {
        [Fact]
        public void FinalizedMovementIsSyncedWithItsBarcodesAndDeletedAfterUpload()
        {
            using (new LocalDatabase())
            {
                var movements = new MaterialMovementDA();
                int id = movements.UpsertMaterialMovement(new MaterialMovement { id = movements.GetPrimaryKeyValue("MaterialMovement") + 1, material_movement_id = 3, record_state = "Created" });
                movements.UpsertMaterialMovementBarcode(new InventoryItem { id = 1, material_movement_id = id, barcode = "CYL001", quantity = 1 });
                movements.UpsertMaterialMovementBarcode(new InventoryItem { id = 2, material_movement_id = id, barcode = "CYL002", quantity = 1 });

                Assert.Empty(movements.GetMaterialMovementForSync());
                Assert.Equal("CYL001", movements.ValidateBarcodeInSameTransaction("cyl001"));
                Assert.Null(movements.ValidateBarcodeInSameTransaction("CYL003"));

                movements.DeleteMaterialMovementBarcodes(new List<string> { "CYL002" }, id);
                movements.FinalizeMaterialMovement(id, "Approved");

                MaterialMovement synced = Assert.Single(movements.GetMaterialMovementForSync());
                Assert.Equal(new[] { "CYL001" }, movements.GetInventoryItemDataForSync(synced.id).Select(item => item.barcode));

                movements.DeleteMaterialMovementById(id);
                Assert.Empty(movements.GetMaterialMovementData());
                Assert.Null(movements.ValidateBarcodeInSameTransaction("CYL001"));
            }
        }
    }
}
