/*
 * Maps the MaterialMovement table: a row id, a separate material_movement_id, a sequence number
 * and a record state held as text.
 */
using System;
using SQLite;

namespace Draravo.LiMA_NG.Model
{
    [Table("MaterialMovement")]
    public class MaterialMovement
    {
        [PrimaryKey, Column("id")]
        public int id { get; set; }

        [Column("material_movement_id")]
        public int material_movement_id { get; set; }

        [Column("sequence_number")]
        public int sequence_number { get; set; }

        [Column("record_state")]
        public String record_state { get; set; }
    }
}
