namespace Draravo.LiMA_NG.Droid
{
    /// <summary>
    /// The trip menu flows of the entries every trip menu has, whatever the configured menu holds.
    /// </summary>
    public static class ConstantString
    {
        public const string ABOUT = "AboutFlowCtrl";

        public const string CONFIGURAEPRINTER = "ConfigurePrinterFlowCtrl";
    }
}
