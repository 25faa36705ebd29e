/*
 * Carries one delivery item of an unplanned complaint together with its delivery, customer contact
 * and reason code details, as plain settable properties with no logic.
 */
using System;
using System.Collections.Generic;
using Draravo.LiMA_NG.Model.Product_0;

namespace Draravo.LiMA_NG.Model
{
    public class UnplannedComplaintDeliveryItem
    {
        public int id { get; set; }
        public int material_id { get; set; }
        public int delivery_id { get; set; }
        public int planned_delivery_item_id { get; set; }
        public int reason_code_id { get; set; }
        public int difot_reason_code_id { get; set; }
        public string delivery_item_number { get; set; }
        public string material_type { get; set; }
        public string barcode { get; set; }
        /// <summary>
        /// These three flags are nullable, so null means no value set, which is distinct from 0;
        /// is_empty below is a plain int and reads 0 when never set.
        /// </summary>
        public Nullable<int> is_return { get; set; }
        public Nullable<int> is_scanned { get; set; }
        public Nullable<int> is_confirmed { get; set; }
        /// <summary>
        /// Planned and actual quantities are strings, so callers must parse them before comparing
        /// or summing.
        /// </summary>
        public string quantity_planned { get; set; }
        public string quantity_actual { get; set; }
        /// <summary>
        /// Both volumes are nullable floats, so a missing volume is null rather than 0.
        /// </summary>
        public Nullable<float> volume { get; set; }
        public Nullable<float> variable_volume { get; set; }
        public string batch_number { get; set; }
        public string time_stamp { get; set; }
        public int is_empty { get; set; }
        public string material_number { get; set; }
        public string material_description { get; set; }
        public string material_uom { get; set; }
        public string complaintReasonCode { get; set; }
        public string batchQty { get; set; }
        public string uom { get; set; }
        public string material_text { get; set; }
        /// <summary>
        /// DeliveryId is a separate property from delivery_id; nothing here keeps them equal, so
        /// each must be set wherever it is read.
        /// </summary>
        public int DeliveryId { get; set; }
        public int customer_id { get; set; }
        public int delivery_type_id { get; set; }
        public string delivery_type { get; set; }
        public string delivery_status { get; set; }
        public string contact_name { get; set; }
        public string contact_phone { get; set; }
        public string complaint_text { get; set; }
        public string reason_code { get; set; }
        public List<ReasonCodeText> reasonCodeText { get; set; }
    }
}
