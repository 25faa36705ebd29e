/*
 * Maps the Recall table: each row links a delivery id to a material code and a barcode, with
 * recall_status held as an integer.
 */
using System;
using SQLite;

namespace Draravo.LiMA_NG.Model
{
    [Table("Recall")]
    public class Recall
    {
        [PrimaryKey, Column("id")]
        public int id { get; set; }

        [Column("delivery_id")]
        public int delivery_id { get; set; }

        [Column("material_code")]
        public String material_code { get; set; }

        [Column("barcode")]
        public String barcode { get; set; }

        [Column("recall_status")]
        public int recall_status { get; set; }
    }
}
