/*
 * Holds a material number and a whole-number quantity, both set by the constructor and read-only
 * outside.
 */
namespace Draravo.LiMA_NG.Droid
{
	public class EnterNonICCResultPack
	{
		public EnterNonICCResultPack(string mn, int q)
		{
			MaterialNumber = mn;
			Quantity = q;
		}

		public string MaterialNumber { get; private set; }
		public int Quantity { get; private set; }
	}
}
