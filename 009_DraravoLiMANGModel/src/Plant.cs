/*
 * Maps rows of the Plant table through SQLite.Net attributes, with id as primary key; OprFlag is
 * marked Ignore and never stored.
 */
using System;

using SQLite.Net.Attributes;

namespace Draravo.LiMA_NG.Model
{
    [Table("Plant")]
    public class Plant
    {
        /// <summary>
        /// The key is int?, so it can be null; config_id, cluster_id and language_code are nullable
        /// too, letting null stand apart from 0, while sales_org_id is a plain int that defaults to
        /// 0.
        /// </summary>
        [PrimaryKey]
        [Column("id")]
        public Nullable<int> id { get; set; }

        [Column("sales_org_id")]
        public int sales_org_id { get; set; }

        [Column("plant_code")]
        public string plant_code { get; set; }

        [Column("config_id")]
        public Nullable<int> config_id { get; set; }

        [Column("cluster_id")]
        public Nullable<int> cluster_id { get; set; }

        [Column("language_code")]
        public Nullable<int> language_code { get; set; }

        [Column("name1")]
        public string name1 { get; set; }

        [Column("name2")]
        public string name2 { get; set; }

        [Column("house_number_street")]
        public string house_number_street { get; set; }

        [Column("postal_code")]
        public string postal_code { get; set; }


        [Ignore]
        public string OprFlag { get; set; }
    }
}
