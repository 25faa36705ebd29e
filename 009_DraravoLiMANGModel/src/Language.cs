/*
 * Maps the Language table, one row per language with its code, display name and country code,
 * keyed by id.
 */
using System;
using SQLite;

namespace Draravo.LiMA_NG.Model
{
    [Table("Language")]
    public class Language
    {
        [PrimaryKey, Column("id")]
        public int id { get; set; }

        [Column("language_code")]
        public String language_code { get; set; }

        [Column("language_name")]
        public String language_name { get; set; }

        [Column("country_code")]
        public String country_code { get; set; }
    }
}
