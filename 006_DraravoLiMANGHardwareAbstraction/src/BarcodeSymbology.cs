/*
 * Names barcode symbologies with fixed integer values from 0 to 48. Because each member is
 * numbered explicitly, an integer cast to this enum maps by its number, so renumbering a member
 * changes what stored or exchanged values mean.
 */
namespace Draravo.LiMA_NG.HardwareAbstraction
{
	public enum BarcodeSymbology
	{
		/// <summary>
		/// Zero is the value of default(BarcodeSymbology), so a field never assigned reads as
		/// unknown.
		/// </summary>
		BC_UNKNOWN = 0,
		BC_Code128 = 1,
		BC_Ean8 = 2,
		BC_Ean13 = 3,
		BC_Interleaved2Of5 = 4,
		BC_AustralianPostal = 5,
		BC_Aztec = 6,
		BC_Bookland = 7,
		BC_CanadianPostal = 8,
		BC_Chinese2of5 = 9,
		BC_Codabar = 10,
		BC_Code11 = 11,
		BC_Code32 = 12,
		BC_Code39 = 13,
		BC_Code93 = 14,
		BC_CompositeAB = 15,
		BC_CompositeC = 16,
		BC_Coupon = 17,
		BC_D2of5 = 18,
		BC_DatabarCoupon = 19,
		BC_Datamatrix = 20,
		BC_DutchPostal = 21,
		BC_GS1Databar = 22,
		BC_GS1DatabarExp = 23,
		BC_GS1DatabarLim = 24,
		BC_Hanxin = 25,
		BC_IATA2of5 = 26,
		BC_ISBT128 = 27,
		BC_JapanesePostal = 28,
		BC_Korean3of5 = 29,
		BC_Mailmark = 30,
		BC_Matrix2of5 = 31,
		BC_Maxicode = 32,
		BC_Micropdf = 33,
		BC_Microqr = 34,
		BC_MSI = 35,
		BC_OCR = 36,
		BC_PDF417 = 37,
		BC_QRCODE = 38,
		BC_Signature = 39,
		BC_TLC39 = 40,
		BC_Trioptic39 = 41,
		BC_UKPostal = 42,
		BC_UPCA = 43,
		BC_UPCE0 = 44,
		BC_UPCE1 = 45,
		BC_US4State = 46,
		BC_US4StateFics = 47,
		BC_USPlanet = 48
	}
}
