namespace Draravo.LiMA_NG.Model
{
	/// <summary>
	/// A pair of integer bounds. Whether EndRange is inclusive is not fixed here.
	/// </summary>
	public class DeliveryRange 
	{
		public int StartRange { get; set; }

		public int EndRange { get; set; }
	}

}
