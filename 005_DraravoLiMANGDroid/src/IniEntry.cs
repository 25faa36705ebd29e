namespace Draravo.LiMA_NG.Droid
{
    /// <summary>
    /// Sections of the backend configuration the screens read settings from.
    /// </summary>
    public static class IniEntry
    {
        public const string EnterCylinder = "EnterCylinder";

        public const string DeliverCylinder = "DeliverCylinder";
    }
}
