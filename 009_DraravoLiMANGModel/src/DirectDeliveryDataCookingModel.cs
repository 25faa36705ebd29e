/*
 * Builds the object graph for one direct delivery record. DirectDeliveryDataCookingModel wraps one
 * DirectDeliveryCooking, which holds header strings plus lists of supplied items, returned items
 * and complaint reasons. The constructors create empty lists, so callers can add entries without
 * null checks. The wrapper's DirectDelivery property itself starts null. ComplaintReasons and
 * Serials are typed as lists of object, so ComplaintReason is not enforced as their element type.
 */
using System.Collections.Generic;

namespace Draravo.LiMA_NG.Model
{
    public class DirectDeliveryDataCookingModel
    {
        public DirectDeliveryCooking DirectDelivery { get; set; }
    }


    public class DirectDeliveryCooking
    {
        public DirectDeliveryCooking()
        {
            SuppliedItems = new List<SuppliedItem>();
            ReturnedItems = new List<ReturnedItem>();
            ComplaintReasons = new List<object>();
        }      

        /// <summary>
        /// Date, time and every quantity are kept as strings, so no format or numeric range is
        /// checked here.
        /// </summary>
        public string CurrentDate { get; set; }
        public string CurrentTime { get; set; }
        public string DeliveryNo { get; set; }
        public List<SuppliedItem> SuppliedItems { get; set; }
        public List<ReturnedItem> ReturnedItems { get; set; }
        public List<object> ComplaintReasons { get; set; }
        public string CustName { get; set; }
        public string DriverName { get; set; }
        public string UserId { get; set; }
        public string CustomerSignature { get; set; }
    }

    public class SuppliedItem
    {
        public SuppliedItem()
        {
            Serials = new List<object>();
        }
        public string MaterialNo { get; set; }
        public string Quantity { get; set; }
        public string UnitOfMeasure { get; set; }
        public string MaterialDesc { get; set; }
        public List<object> Serials { get; set;}
    }

    public class ReturnedItem
    {
        public ReturnedItem()
        {
            Serials = new List<object>();
        }
        public string MaterialNo { get; set; }
        public string Quantity { get; set; }
        public string MaterialDesc { get; set; }
        public string UnitOfMeasure { get; set; }
        public List<object> Serials { get; set; }
    }

    public class ComplaintReason
    {

        public string Reason { get; set; }
    }
}
