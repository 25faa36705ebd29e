namespace Draravo.LiMA_NG.Droid
{
    /// <summary>
    /// Keys of the configuration sections in IniEntry, and the fields a barcode check names as the
    /// owner of its result.
    /// </summary>
    public static class IniKey
    {
        public static class EnterCylinder
        {
            public const string ProdCodeType = "ProdCodeType";

            public const string ValidSerialChar = "ValidSerialChar";
        }

        public static class DeliverCylinder
        {
            public const string AskForProductCode = "AskForProductCode";

            public const string ConfirmKeyedSerial = "ConfirmKeyedSerial";
        }

        public enum Barcode
        {
            Barcode,
            ConfirmBarcode
        }
    }
}
