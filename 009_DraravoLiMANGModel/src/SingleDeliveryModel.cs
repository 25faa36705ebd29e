/*
 * In-memory row that joins one delivery line's planned and actual values, such as the item ids,
 * material, quantities, batch and pallet data. It has no XML or table attributes, only plain
 * get/set properties.
 */
namespace Draravo.LiMA_NG.Model
{
    public class SingleDeliveryModel
    {
        /// <summary>
        /// Does nothing, so ints start at 0, bools at false, and strings and nullables at null.
        /// </summary>
        public SingleDeliveryModel()
        {
        }

        //Delivery Item Planned
        public int plannedItemId { get; set; }

        //Delivery Item Actual
        public int actualitemId { get; set; }
        public string material_number { get; set; }
        public string barcode { get; set; }
        public string material_description { get; set; }
        public string quantityActual { get; set; }

        /// <summary>
        /// Planned quantity is a nullable float while quantityActual is a string, so comparing them
        /// needs parsing first.
        /// </summary>
        public float? quantityPlanned { get; set; }

        public string uom { get; set; }
        public int reasoncode_id { get; set; }
        public bool dangerousGoodFlag { get; set; }
        public bool isConfirmed { get; set; }
        /// <summary>
        /// materialNumberconverted returns this value unchanged, null included.
        /// </summary>
        public int? is_return { get; set; }
        /// <summary>
        /// is_return as the processing rows of a handling unit compare it.
        /// </summary>
        public int? materialNumberconverted { get { return is_return; } }
        public string material_type { get; set; }


        public int is_manual { get; set; }
        public string batch_Number { get; set; }
        public string vendor_Batch { get; set; }
        public int is_palletized { get; set; }
        public string pallet_serial_number { get; set; }
        public string time_stamp { get; set; }
        public int updateADR { get; set; }
        public int delivery_item_number { get; set; }
    }
}
