/*
 * Pairs a variable volume with a quantity, both as floats.
 */
namespace Draravo.LiMA_NG.Model
{
    public class VarVolNiccItem
    {
        public float varVolume { get; set; }
        public float quantity { get; set; }
    }
}
