/*
 * Wraps one StreetFillingPrintModel under StreetFillingInventory, which is null until set.
 */
namespace Draravo.LiMA_NG.Model
{
  public  class StreetFillingCookingModel
    {
        public StreetFillingPrintModel StreetFillingInventory { get; set; }
    }
}
