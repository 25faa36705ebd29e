#region Using Directives

using System;
using System.Collections.Generic;
using System.Linq;

using System.Threading.Tasks;
using Draravo.LiMA_NG.Common;
using Draravo.LiMA_NG.Model;

#endregion

namespace Draravo.LiMA_NG.DataAccess
{
    /// <summary>
    /// Data access functionality for street filling
    /// </summary>
    public class StreetFillingDA : DataAccessManager
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="StreetFillingDA" /> class.
        /// </summary>
        public StreetFillingDA()
            : base()
        {
        }

        /// <summary>
        /// Created delivery for street filling in database
        /// </summary>
        /// <param name="item">Delivery model for street filing</param>
        /// <returns>newly created Id for delivery model</returns>
        public async Task<int> CreateDelivery(Delivery item)
        {
            item.delivery_date = GetDateInCurrentStringFormat();
            item.sequence_number = GetCurSequenceNum() + 1;
            item.delivery_type_id = GetDeliveryType(CommonBase.DeliveryType.StreetFillingDelivery.ToString());
            // "U" keeps the delivery open for adding items; UpdateDeliveryStatus later sets it to
            // "D".
            item.delivery_status = "U"; // we should update delivery items into this delivery. Status should be u if street fill are not do be copied in htist.
            Db.Insert(item);
            // The id is read back by delivery_number rather than taken from the insert, so it
            // resolves only if that number is unique among street-filling deliveries; the lookup
            // also filters on delivery type.
            return GetDeliveryByNumber(item.delivery_number).id;
        }

        private static string GetDateInCurrentStringFormat()
        {
            DateTime myDateTime = DateTime.Now;
            string sortableDateTimePattern = System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern;
            // Single-digit short patterns are widened to two-digit day and month so every stored
            // date has the same fixed width, e.g. 3/7/2024 becomes 03/07/2024.
            if (sortableDateTimePattern == "M/d/yyyy")
            {
                sortableDateTimePattern = "MM/dd/yyyy";
            }
            if (sortableDateTimePattern == "d/M/yyyy")
            {
                sortableDateTimePattern = "dd/MM/yyyy";
            }

            // Formatting with the invariant culture keeps "/" as the separator even where the
            // current culture uses another date separator.
            string CurDateString = myDateTime.ToString(sortableDateTimePattern, System.Globalization.CultureInfo.InvariantCulture);
            return CurDateString;
        }

        /// <summary>
        /// Check if delivery for street filling exist in database 
        /// </summary>
        /// <param name="deliveryNumber">delivery number</param>
        /// <returns>yes if delivery does exist, no otherwise</returns>
        public bool CheckIfDeliveryExist(string deliveryNumber)
        {
            int deliveryTypeId = GetDeliveryType(CommonBase.DeliveryType.StreetFillingDelivery.ToString());

            // ExecuteScalar yields 0 when no row matches, so 0 means "not found"; this relies on
            // ids being positive.
            int sNos = Db.ExecuteScalar<int>("SELECT id FROM Delivery where delivery_number = ? AND delivery_type_id = ? ", deliveryNumber, deliveryTypeId);

            return sNos > 0 ? true : false;
        }

        /// <summary>
        /// Get delivery id for street filling
        /// </summary>
        /// <param name="deliveryNumber">delivery number</param>
        /// <returns>delivery id</returns>
        public int GetDeliveryIdByNumber(string deliveryNumber)
        {
            int deliveryTypeId = GetDeliveryType(CommonBase.DeliveryType.StreetFillingDelivery.ToString());

            // Returns 0 when no street-filling delivery has this number; callers then match no
            // rows instead of failing.
            return Db.ExecuteScalar<int>("SELECT id FROM Delivery where delivery_number = ? AND delivery_type_id = ?", deliveryNumber, deliveryTypeId);
        }

        /// <summary>
        /// Get delivery type id for a particiluar delivery type
        /// </summary>
        /// <param name="name">Delivery type</param>
        /// <returns>delivery type id</returns>
        public int GetDeliveryType(string name)
        {
            // Only delivery types whose value is "dd" are matched; an unknown name yields 0.
            return Db.ExecuteScalar<int>("SELECT id FROM DeliveryType where name = ? AND value = ? ", name, "dd");
        }

        /// <summary>
        /// get data for street filling by delivery number
        /// </summary>
        /// <param name="deliveryNumber">reference</param>
        /// <returns>Model for Delivery item actual</returns>
        public List<DeliveryItemActual> GetDataByDeliveryNumber(string deliveryNumber)
        {

            int deliveryId = GetDeliveryIdByNumber(deliveryNumber);
            List<DeliveryItemActual> data = Db.Query<DeliveryItemActual>("select * from DeliveryItemActual where delivery_id = ?", deliveryId);

            // One product lookup runs per item; an item whose product is missing gets a null
            // material_number.
            foreach (var deliveryItem in data)
            {
                deliveryItem.material_number = GetProductNumber(deliveryItem.material_id);
            }
            return data;
        }

        private string GetProductNumber(int id)
        {
            // On the LiMA backends the item's material_id is the Material register's id (no Product rows).
            return Db.ExecuteScalar<string>("SELECT product_code FROM Product where id = '" + id + "' ") ?? Db.ExecuteScalar<string>("SELECT material_number FROM Material WHERE id = ?", id);
        }

        /// <summary>
        /// get delivery number by id
        /// </summary>
        /// <param name="id">delivery id</param>
        /// <returns>delivery number</returns>
        public string GetDeliveryNumberById(int id)
        {
            return Db.ExecuteScalar<string>("SELECT delivery_number FROM Delivery where id = '" + id + "' ");
        }

        /// <summary>
        /// Deletes Delivery Item Data.
        /// </summary>
        /// <param name="lstItemIds">item ids</param>
        public void DeleteDeliveryItemData(List<string> lstItemIds)
        {
            // One "?" placeholder per id, e.g. three ids give "?,?,?"; an empty list yields "in
            // ()".
            var result = String.Join(",", lstItemIds.Select(x => "?"));
            string deleteQuery = "DELETE from DeliveryItemActual where id in (" + result + ") ";
            Db.Execute(deleteQuery, lstItemIds.Cast<object>().ToArray());
        }

        /// <summary>
        /// Update delivery item quantity
        /// </summary>
        /// <param name="itemId">item id</param>
        /// <param name="quantity">quantity</param>
        public void UpdateQuantity(int itemId, string quantity)
        {
            Db.Execute("UPDATE DeliveryItemActual SET quantity_actual=? WHERE id=" + itemId + "", quantity);
        }

        /// <summary>
        /// Update delivery status to done, after saving to delivery to live
        /// </summary>
        /// <param name="deliveryNumber">delivery number</param>
        public void UpdateDeliveryStatus(string deliveryNumber)
        {
            int deliveryId = GetDeliveryIdByNumber(deliveryNumber);
            string deleteQuery = "UPDATE Delivery set delivery_status = 'D' where id = '" + deliveryId + "'";
            Db.Execute(deleteQuery);
        }

        /// <summary>
        /// Unlike the other lookups this does not filter on delivery type, so it returns the status
        /// of the first delivery with this number of any type, or an empty string if none exists.
        /// </summary>
        public string GetDeliveryStatus(string deliveryNumber)
        {
            var delivery = (from s in Db.Table<Delivery>()
                            where s.delivery_number == deliveryNumber
                            select s).FirstOrDefault();
            return delivery != null ? delivery.delivery_status : string.Empty;
        }

        /// <summary>
        /// Delete street filling data post sync
        /// </summary>
        /// <param name="deliveryId">delivery id</param>
        public void DeleteStreetFillingDataPostSync(int deliveryId)
        {
            // Items are deleted before their delivery so no DeliveryItemActual row is left
            // pointing at a removed delivery.
            Db.Table<DeliveryItemActual>().Delete(s => s.delivery_id == deliveryId);

            // delete delivery table data
            DeleteDeliveryById(deliveryId);
        }

        private void DeleteDeliveryById(int deliveryId)
        {
            string deleteDeliveryQuery = "DELETE from Delivery where id = " + deliveryId + " ";
            Db.Execute(deleteDeliveryQuery);
        }


        /// <summary>
        /// check if printer layout is selected for particular type
        /// </summary>
        /// <param name="type">type</param>
        /// <returns>printer layout object</returns>
        public PrinterLayout CheckIfPrinterLayoutSelected(string type)
        {
            // Returns null when no layout of this type is selected; if several are flagged, the
            // first one found wins.
            var printerLayout = (from s in Db.Table<PrinterLayout>()
                                 where s.layout_type == type && s.is_selected == 1
                                 select s).FirstOrDefault();
            return printerLayout;
        }

        /// <summary>
        /// checks if printer layout exist for particular type
        /// </summary>
        /// <param name="type">type</param>
        /// <returns>printerlayout</returns>
        public PrinterLayout CheckIfPrinterLayoutExist(string type)
        {
            // Returns null when no layout of this type exists.
            var printerLayout = (from s in Db.Table<PrinterLayout>()
                                 where s.layout_type == type
                                 select s).FirstOrDefault();
            return printerLayout;
        }

        /// <summary>
        /// creates unknown product
        /// </summary>
        /// <param name="productcode">productcpde</param>
        public void CreateUnknownProduct(string productcode)
        {
            // The next id is derived from the current key value plus one, e.g. 41 gives 42; two
            // inserts that read the same value would collide on the id.
            int nextID = GetPrimaryKeyValue("Product") + 1;
            string q = string.Format("Insert into Product (id,product_code) Values('{0}',?)", nextID);
            // Product codes are stored in upper case so later lookups by code match regardless of
            // the case that was entered.
            Db.Execute(q, productcode.ToUpper());
        }
    }
}
