/*
 * Holds five string values, with no logic or checks, describing one dangerous-goods entry per
 * language code.
 */
namespace Draravo.LiMA_NG.Model
{
    public class DangerousGoodsDescModelGenFive
    {
        public string DangerousGoodsDescId { get; set; }
        public string DangerousGoodsId { get; set; }
        public string Language_Code { get; set; }
        public string UNProperShippingName { get; set; }
        public string UNNUmber { get; set; }
    }
}
