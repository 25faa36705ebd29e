using System;
using System.Collections.Generic;
using System.Linq;
using Draravo.LiMA_NG.Model;

namespace Draravo.LiMA_NG.DataAccess
{
    /// <summary>
    /// Data access for material movements (stock moved between storage locations): the movement
    /// row and the scanned barcodes stored as its InventoryItem rows.
    /// </summary>
    public class MaterialMovementDA : DataAccessManager
    {
        /// <summary>
        /// Record state of a finalized movement that waits for upload.
        /// </summary>
        private const string ApprovedState = "Approved";

        public MaterialMovementDA()
        {
        }

        /// <summary>
        /// Inserts or replaces the movement by its id and returns that id.
        /// </summary>
        public int UpsertMaterialMovement(MaterialMovement materialMovement)
        {
            Db.InsertOrReplace(materialMovement);
            return materialMovement.id;
        }

        /// <summary>
        /// Inserts or replaces one scanned barcode of a movement by its id.
        /// </summary>
        public void UpsertMaterialMovementBarcode(InventoryItem inventoryItem)
        {
            Db.InsertOrReplace(inventoryItem);
        }

        /// <summary>
        /// Sets the record state of the movement, e.g. "Approved" when it is finalized.
        /// </summary>
        public void FinalizeMaterialMovement(int materialMovementId, string status)
        {
            Db.Execute("UPDATE MaterialMovement SET record_state = ? WHERE id = ?", status, materialMovementId);
        }

        /// <summary>
        /// Removes the given barcodes from the movement.
        /// </summary>
        public void DeleteMaterialMovementBarcodes(List<string> barcodes, int materialMovementId)
        {
            foreach (string barcode in barcodes)
            {
                Db.Execute("DELETE FROM InventoryItem WHERE material_movement_id = ? AND barcode = ?", materialMovementId, barcode);
            }
        }

        /// <summary>
        /// Removes every barcode of the movement; the movement itself is kept.
        /// </summary>
        public void ResetMaterialMovement(int materialMovementId)
        {
            Db.Table<InventoryItem>().Delete(s => s.material_movement_id == materialMovementId);
        }

        /// <summary>
        /// Deletes the movement with its barcodes.
        /// </summary>
        public void DeleteMaterialMovement(int materialMovementId)
        {
            Db.Table<InventoryItem>().Delete(s => s.material_movement_id == materialMovementId);
            Db.Table<MaterialMovement>().Delete(s => s.id == materialMovementId);
        }

        /// <summary>
        /// Deletes an uploaded movement with its barcodes.
        /// </summary>
        public void DeleteMaterialMovementById(int materialMovementId)
        {
            DeleteMaterialMovement(materialMovementId);
        }

        /// <summary>
        /// The finalized movements that wait for upload.
        /// </summary>
        public List<MaterialMovement> GetMaterialMovementForSync()
        {
            return Db.Table<MaterialMovement>().Where(s => s.record_state == ApprovedState).ToList();
        }

        /// <summary>
        /// Every movement stored on the device, whatever its state.
        /// </summary>
        public List<MaterialMovement> GetMaterialMovementData()
        {
            return Db.Table<MaterialMovement>().ToList();
        }

        /// <summary>
        /// The barcodes of the movement, as they are uploaded.
        /// </summary>
        public List<InventoryItem> GetInventoryItemDataForSync(int materialMovementId)
        {
            return Db.Table<InventoryItem>().Where(s => s.material_movement_id == materialMovementId).ToList();
        }

        /// <summary>
        /// Returns the barcode when it is already scanned into a material movement stored on the
        /// device (one not uploaded yet); otherwise null.
        /// </summary>
        public string ValidateBarcodeInSameTransaction(string barcode)
        {
            return Db.ExecuteScalar<string>(
                "SELECT item.barcode FROM InventoryItem item INNER JOIN MaterialMovement movement ON movement.id = item.material_movement_id WHERE UPPER(item.barcode) = UPPER(?)",
                barcode);
        }
    }
}
