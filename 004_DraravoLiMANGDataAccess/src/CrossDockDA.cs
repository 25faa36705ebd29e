/*
 * Creates and edits cross-dock deliveries, their actual items and unknown materials. New Delivery,
 * DeliveryItemActual and Material rows take the value from GetPrimaryKeyValue for their table plus
 * one as their id before insert-or-replace. The create methods then return that id so callers can
 * attach items to it. Reading a delivery's items fills in material number, unit, volume and
 * description from material lookups. Updates and deletes are scoped by delivery id, barcode or row
 * id.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using SQLite.Net;
using Draravo.LiMA_NG.Model;

namespace Draravo.LiMA_NG.DataAccess
{
    /// <summary>
    /// Builds on DataAccessManager, which supplies the key and material lookup helpers used here.
    /// </summary>
    public class CrossDockDA : DataAccessManager
    {
        public CrossDockDA()
        {
        }

        public int CreateCrossDockDelivery(Delivery item)
        {
            // The new delivery takes the next id, as the items below do; the key is not filled in by the insert.
            item.id = GetPrimaryKeyValue("Delivery") + 1;
            Db.InsertOrReplace(item);
            // Callers get the assigned id, which they need to scope later item calls to this
            // delivery.
            return item.id;
        }

        public int CreateDeliveryItemActual(DeliveryItemActual item)
        {
            item.id = GetPrimaryKeyValue("DeliveryItemActual") + 1;
            if (!string.IsNullOrEmpty(item.material_number))
            {
                // material_id is resolved from material_number only when a number is given.
                // Otherwise the id already set on the item is kept.
                item.material_id = GetMaterialIDByNumber(item.material_number);
            }
            Db.InsertOrReplace(item);
            return item.id;
        }

        public void InsertUnknownMaterial(Material item)
        {
            item.id = GetPrimaryKeyValue("Material") + 1;
            Db.InsertOrReplace(item);
        }

        public List<DeliveryItemActual> GetCrossDockDeliveryItems(int crossDockDeliveryId,string languageCode = "EN")
        {
            // An item whose material_id is 0 is returned without material details or description.
            var deliveryItems = Db.Table<DeliveryItemActual>().Where(x=>x.delivery_id == crossDockDeliveryId).ToList();
            foreach (var deliveryItem in deliveryItems)
            {
                if (deliveryItem.material_id != 0)
                {
                    // Get material details and assign to deliveryItem
                    var material = GetMaterialByID(deliveryItem.material_id);
                    if (material != null)
                    {
                        deliveryItem.material_number = material.material_number;
                        deliveryItem.material_uom = material.sales_uom;
                        // When f_e_id is "0", the volume is the material's empty_weight. Otherwise
                        // it is the full_weight.
                        deliveryItem.volume = material.f_e_id == "0"?material.empty_weight:material.full_weight;
                    }
                    // Get material description and assign to deliveryItem
                    var materialDescription = GetMaterialDescrption(deliveryItem.material_id);
                    if (materialDescription != null)
                    {
                        deliveryItem.material_description = materialDescription.description;
                    }
                }
            }
            return deliveryItems;
        }

        public Material GetMaterialByNumberOrGTIN(string materialNumber)
        {
            // Loads all materials and compares the input with material_number or gtin, ignoring
            // case. For example, "abc123" matches a material numbered "ABC123". The first match
            // wins, and null is returned when nothing matches.
            var material = Db.Table<Material>().AsEnumerable().FirstOrDefault(x => (x.material_number != null && x.material_number.Equals(materialNumber, StringComparison.OrdinalIgnoreCase))
                || (x.gtin != null && x.gtin.Equals(materialNumber, StringComparison.OrdinalIgnoreCase)));
            if (material == null)
            {
                return null;
            }
            else
            {
                return material;
            }
        }

        public void UpdateDeliveryItemQuantity(int inventoryItemId, float quantity)
        {
            // The quantity is bound as a parameter, and the item id is formatted into the text.
            Db.Execute(string.Format("UPDATE DeliveryItemActual SET quantity_actual=? WHERE id={0}", inventoryItemId), quantity);
        }

        public void DeleteCrossDockDeliveryItems(int deliveryId)
        {
            Db.Execute(string.Format("DELETE FROM DeliveryItemActual WHERE delivery_id = '{0}'", deliveryId));
        }

        public void UpdateDeliveryItemMaterial(string barcode, int materialId, int deliveryId)
        {
            Db.Execute(string.Format("UPDATE DeliveryItemActual SET material_id={0} WHERE barcode=? AND delivery_id={1}", materialId, deliveryId), barcode);
        }
        public void DeleteDeliveryItemBarcodes(List<string> barcodesList, int deliveryId)
        {
            foreach (var barcode in barcodesList)
            {
                // For each barcode, only the first matching row in the delivery is deleted. If two
                // rows share barcode X, one call removes only one of them.
                var deleteItems = Db.Table<DeliveryItemActual>().ToList().Where(item => item.delivery_id == deliveryId && item.barcode == barcode);
                if (deleteItems.Count() != 0)
                {
                    Db.Execute(string.Format("DELETE FROM DeliveryItemActual WHERE id = '{0}'", deleteItems.First().id));
                }
            }
        }

        public void DeleteDeliveryItemMaterials(List<int> materialsList, int deliveryId)
        {
            foreach(int materialId in materialsList)
            {
                // Each list value is matched against the row id column, together with the delivery
                // id.
                Db.Execute(string.Format("DELETE FROM DeliveryItemActual WHERE id = '{0}' AND delivery_id={1}", materialId, deliveryId));
            }
        }
    }
}
