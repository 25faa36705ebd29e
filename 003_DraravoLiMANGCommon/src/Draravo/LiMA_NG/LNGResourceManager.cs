/*
 * Abstract string lookup whose shared Instance only a derived class can assign.
 */
namespace Draravo.LiMA_NG
{
	public abstract class LNGResourceManager
	{
		public abstract string GetString (string name);
		public abstract string [] GetStringArray (string name);

		public static LNGResourceManager Instance { get; protected set;}

		protected LNGResourceManager ()
		{
		}
	}
}
