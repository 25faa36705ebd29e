/*
 * Maps the Load table, where each row carries trip, delivery and material ids with a whole-number
 * quantity, a position and special conditions, both held as text.
 */
using System;
using SQLite;

namespace Draravo.LiMA_NG.Model
{
    [Table("Load")]
    public class Load
    {
        [PrimaryKey, Column("id")]
        public int id { get; set; }

        [Column("trip_id")]
        public int trip_id { get; set; }

        [Column("delivery_id")]
        public int delivery_id { get; set; }

        [Column("material_id")]
        public int material_id { get; set; }

        [Column("special_conditions")]
        public String special_conditions { get; set; }

        [Column("quantity")]
        public int quantity { get; set; }

        [Column("position")]
        public String position { get; set; }
    }
}
