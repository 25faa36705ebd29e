namespace Draravo.LiMA_NG.Droid
{
    /// <summary>
    /// Values the configuration settings take.
    /// </summary>
    public static class ApplicationConstants
    {
        public const string Yes = "Yes";

        /// <summary>
        /// ProdCodeType for numeric product codes, which get the number keypad.
        /// </summary>
        public const string ProdCodeType_Num = "Num";
    }
}
