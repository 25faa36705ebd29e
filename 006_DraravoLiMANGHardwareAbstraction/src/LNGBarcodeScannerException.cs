using System;

namespace Draravo.LiMA_NG.HardwareAbstraction
{
	/// <summary>
	/// Represents an exception of the barcode scanner.
	/// </summary>
	public class LNGBarcodeScannerException : Exception
	{
		#region Constructors
		/// <summary>
		///  Initializes a new instance of the LNGBarcodeScannerException class.
		/// </summary>
		/// <param name="msg">Exception message</param>
		public LNGBarcodeScannerException(string msg) : base(msg) { }

		/// <summary>
		/// Initializes a new instance of the LNGBarcodeScannerException class.
		/// </summary>
		/// <param name="msg">Exception message</param>
		/// <param name="e">Inner exception</param>
		public LNGBarcodeScannerException(string msg, Exception e) : base(msg, e) { }
		#endregion
	}
}
