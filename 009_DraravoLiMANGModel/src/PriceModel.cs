/*
 * Carries price and surcharge data tied to a delivery, customer and material, plus PriceTextModel
 * for a language-specific description of a price; neither class has table attributes.
 */
namespace Draravo.LiMA_NG.Model
{
    public class PriceModel
    {
        public PriceModel() { }

        public int ID { get; set; }

        public int DeliveryID { get; set; }

        public int CustomerID { get; set; }

        public int MaterialID { get; set; }

        public int? SurchargeID { get; set; }
        public string SurchargeCode { get; set; }
        /// <summary>
        /// The is-prefixed flags are int? rather than bool, so null, 0 and any other number are
        /// three distinct states; SurchargeAmount and price are strings with no parsing here.
        /// </summary>
        public int? isTax { get; set; }
        public string SurchargeAmount { get; set; }
        public int? isEditable { get; set; }

        public int? isMaterial { get; set; }

        public string price { get; set; }

        public int? isAmended { get; set; }

        public string priceUOM { get; set; }

        public string OprFlag { get; set; }
    }

    public class PriceTextModel
    {
        public PriceTextModel() { }
        public string OprFlag { get; set; }
        public int id { get; set; }
        public int price_id { get; set; }
        public string language_code { get; set; }
        public string description { get; set; }
    }
}
