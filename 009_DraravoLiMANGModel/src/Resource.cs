/*
 * Maps the Resource table, whose rows carry a binary resource_object with delivery, sequence and
 * signer details. It also defines ReceiptImageDescriptor, a small shape with an id and two
 * delivery-number columns.
 */
using System;
using SQLite;

namespace Draravo.LiMA_NG.Model
{
    [Table("Resource")]
    public class Resource
    {
        [PrimaryKey]
        [Column("id")]
        public Nullable<int> ID { get; set; }
        /// <summary>
        /// The lower-case id is excluded from the table and wraps the nullable key: a null ID reads
        /// as 0, and setting id to 5 stores 5 in ID. Because the setter always stores a value, id
        /// cannot put ID back to null.
        /// </summary>
        [Ignore]
        public int id {
			get
			{
				if (ID != null)
				{
					return (int)ID;
				}
				else
				{
					return 0;
				}
			}
			set
			{
				this.ID = value;
			}
		}

        [Column("delivery_id")]
        public int delivery_id { get; set; }

        [Column("sales_org_id")]
        public int sales_org_id { get; set; }

        [Column("type")]
        public string type { get; set; }

        [Column("name")]
        public string name { get; set; }

        [Column("sequence_nbr")]
        public string sequence_nbr { get; set; }

        [Column("signer_name")]
        public string signer_name { get; set; }

        [Column("has_driver_signed")]
        public int has_driver_signed { get; set; }

        [Column("resource_object")]
        public byte[] resource_object { get; set; }
    }

	public class ReceiptImageDescriptor
	{
		[Column("id")]
		public int id { get; set; }

		[Column("delivery_number")]
		public string delivery_number { get; set; }

		[Column("signpad_delnum")]
		public string signpad_delnum { get; set; }
	}

}
