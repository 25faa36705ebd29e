/*
 * Holds one unit of measure: an id, the UOM text, a UOMComm value and a language code.
 */
namespace Draravo.LiMA_NG.Model
{
    public class UOMModel
    {
        public UOMModel()
        {

        }

        public int UOMId { get; set; }
        public string UOM { get; set; }
        public string UOMComm { get; set; }
        public string Language_Code { get; set; }
    }
}
