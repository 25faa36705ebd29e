/*
 * Wraps one ConfigFormCooking value under a single ConfigForm property.
 */
namespace Draravo.LiMA_NG.Model
{
    public class ConfigFormsCookingModel
    {
        public ConfigFormCooking ConfigForm { get; set; }
    }
}
