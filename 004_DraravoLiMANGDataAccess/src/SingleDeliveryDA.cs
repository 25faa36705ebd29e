using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Draravo.LiMA_NG.Model;

namespace Draravo.LiMA_NG.DataAccess
{
    /// <summary>
    /// Data access for single deliveries (the deliveries of a shipment handled one by one) and
    /// their ADR (dangerous goods) information, kept per delivery and product in ProductBarcode.
    /// </summary>
    public class SingleDeliveryDA : DataAccessNIPP
    {
        /// <summary>
        /// Status of a delivered delivery.
        /// </summary>
        private const string DeliveredStatus = "D";

        /// <summary>
        /// Status of a delivery still to be delivered.
        /// </summary>
        private const string ToBeDeliveredStatus = "U";

        public SingleDeliveryDA()
        {
        }

        /// <summary>
        /// The deliveries of the shipment (every delivery when no shipment number is given).
        /// With withItems their planned and actual items are attached.
        /// </summary>
        public List<Delivery> GetDeliveryItems(string shipmentNumber, bool withItems)
        {
            List<Delivery> deliveries;
            if (string.IsNullOrEmpty(shipmentNumber))
            {
                deliveries = Db.Table<Delivery>().ToList();
            }
            else
            {
                deliveries = Db.Query<Delivery>("SELECT * FROM Delivery WHERE multiple_delivery_id IN (SELECT id FROM MultipleDelivery WHERE shipment_number = ?)", shipmentNumber);
            }

            if (withItems)
            {
                foreach (Delivery delivery in deliveries)
                {
                    delivery.DeliveryItemPlanned = GetPlannedItemsforDelivery(delivery.id);
                    delivery.DeliveryItemActual = GetDeliveryActualItems(delivery.id);
                }
            }
            return deliveries;
        }

        public Customer GetCustomerData(int customerId)
        {
            return GetCustomerById(customerId);
        }

        /// <summary>
        /// Every delivery that is not delivered yet.
        /// </summary>
        public List<Delivery> GetDeliveryDataExceptForDelivered()
        {
            return Db.Query<Delivery>("SELECT * FROM Delivery WHERE delivery_status IS NULL OR delivery_status <> ?", DeliveredStatus);
        }

        public List<DeliveryItemPlanned> GetPlannedItemsforDelivery(int deliveryId)
        {
            return GetDeliveryPlannedItems(deliveryId);
        }

        /// <summary>
        /// The quantity of the material scanned into the delivery (the sum of its actual items).
        /// </summary>
        public float GetActualItemsforDelivery(int materialId, int deliveryId)
        {
            return GetDeliveryActualItems(deliveryId)
                .Where(item => item.material_id == materialId)
                .Sum(item => string.IsNullOrEmpty(item.quantity_actual) ? 0 : Convert.ToSingle(item.quantity_actual, CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// The status of the delivery with this number; empty when there is none.
        /// </summary>
        public string GetDeliveryStatus(string deliveryNumber)
        {
            Delivery delivery = FindDelivery(deliveryNumber);
            return delivery != null ? delivery.delivery_status : string.Empty;
        }

        /// <summary>
        /// Sets the delivery back to "to be delivered".
        /// </summary>
        public void ChangeDeliveryStatus(string deliveryNumber)
        {
            Delivery delivery = FindDelivery(deliveryNumber);
            if (delivery != null)
            {
                ChangeDeliveryStatus(delivery.id, ToBeDeliveredStatus);
            }
        }

        /// <summary>
        /// Deletes the delivery with its planned and actual items, ADR information and resources.
        /// </summary>
        public void DeleteDelivery(string deliveryNumber)
        {
            Delivery delivery = FindDelivery(deliveryNumber);
            if (delivery != null)
            {
                Db.Execute("DELETE FROM DeliveryItemPlanned WHERE delivery_id = ?", delivery.id);
                Db.Execute("DELETE FROM ProductBarcode WHERE delivery_id = ?", delivery.id);
                DeleteDelivery(delivery.id).Wait();
            }
        }

        /// <summary>
        /// The ADR information stored for the product in the delivery, or null when the product
        /// carries none there. materialId is the product's id (in Impress its number).
        /// </summary>
        public ProductBarcode GetADRProduct(int materialId, int deliveryId, string languageId, bool isImpress = true)
        {
            string productCode = GetADRProductCode(materialId, languageId, isImpress);
            return Db.Table<ProductBarcode>().Where(s => s.delivery_id == deliveryId && s.product_code == productCode).FirstOrDefault();
        }

        /// <summary>
        /// Inserts or replaces the ADR information by its id.
        /// </summary>
        public void UpsertADRProduct(ProductBarcode product)
        {
            Db.InsertOrReplace(product);
        }

        /// <summary>
        /// True when ADR information is stored for the delivery (for any delivery when no number
        /// is given).
        /// </summary>
        public bool CheckforADRInfo(string deliveryNumber)
        {
            if (string.IsNullOrEmpty(deliveryNumber))
            {
                return Db.ExecuteScalar<int>("SELECT count(*) FROM ProductBarcode") > 0;
            }

            Delivery delivery = FindDelivery(deliveryNumber);
            return delivery != null && Db.ExecuteScalar<int>("SELECT count(*) FROM ProductBarcode WHERE delivery_id = ?", delivery.id) > 0;
        }

        /// <summary>
        /// Removes the ADR information of the delivery (of every delivery when no number is
        /// given); with unUsedPlannedItems only that of their products.
        /// </summary>
        public void DeleteADRInformation(string deliveryNumber, string languageId, bool isImpress, List<DeliveryItemPlanned> unUsedPlannedItems)
        {
            if (string.IsNullOrEmpty(deliveryNumber))
            {
                Db.Execute("DELETE FROM ProductBarcode");
                return;
            }

            Delivery delivery = FindDelivery(deliveryNumber);
            if (delivery == null)
            {
                return;
            }

            if (unUsedPlannedItems == null)
            {
                Db.Execute("DELETE FROM ProductBarcode WHERE delivery_id = ?", delivery.id);
            }
            else
            {
                foreach (DeliveryItemPlanned item in unUsedPlannedItems)
                {
                    Db.Execute("DELETE FROM ProductBarcode WHERE delivery_id = ? AND product_code = ?", delivery.id, GetADRProductCode(item.material_id, languageId, isImpress));
                }
            }
        }

        /// <summary>
        /// The planned items of the delivery of which nothing was scanned (no actual item of the
        /// material in the same direction); with includeShortfall also those scanned less than
        /// planned. The items carry their product number, description and unit.
        /// </summary>
        public List<DeliveryItemPlanned> GetUnUsedPlannedItems(int deliveryId, string languageId, bool isImpress, bool includeShortfall)
        {
            List<DeliveryItemActual> actualItems = GetDeliveryActualItems(deliveryId);
            List<DeliveryItemPlanned> unUsedItems = new List<DeliveryItemPlanned>();
            foreach (DeliveryItemPlanned item in GetDeliveryPlannedItems(deliveryId))
            {
                List<DeliveryItemActual> scanned = actualItems.Where(actual => actual.material_id == item.material_id && actual.is_return == (item.is_return ?? 0)).ToList();
                float scannedQuantity = scanned.Sum(actual => string.IsNullOrEmpty(actual.quantity_actual) ? 0 : Convert.ToSingle(actual.quantity_actual, CultureInfo.InvariantCulture));
                if (scanned.Count == 0 || (includeShortfall && scannedQuantity < (item.quantity ?? 0)))
                {
                    Product product = GetProductByID(item.material_id, languageId, isImpress);
                    if (product != null)
                    {
                        item.material_number = product.product_code;
                        item.material_description = product.product_name;
                        item.material_uom = product.unit;
                    }
                    unUsedItems.Add(item);
                }
            }
            return unUsedItems;
        }

        /// <summary>
        /// The product code under which the ADR information of the product is stored.
        /// </summary>
        private string GetADRProductCode(int materialId, string languageId, bool isImpress)
        {
            Product product = GetProductByID(materialId, languageId, isImpress);
            return product != null ? product.product_code : Convert.ToString(materialId);
        }

        private Delivery FindDelivery(string deliveryNumber)
        {
            return Db.Query<Delivery>("SELECT * FROM Delivery WHERE delivery_number = ?", deliveryNumber).FirstOrDefault();
        }
    }
}
