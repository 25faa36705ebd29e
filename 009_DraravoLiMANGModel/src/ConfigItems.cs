/*
 * Holds one pair of strings, a key and a value, with no behaviour.
 */
namespace Draravo.LiMA_NG.Model
{
    public class ConfigItems
    {
        public string FormKey { get; set; }
        public string FormValue { get; set; }
    }
}
