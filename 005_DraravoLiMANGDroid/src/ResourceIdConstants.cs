namespace Draravo.LiMA_NG.Droid
{
    /// <summary>
    /// Names of the texts the screens fetch from the resource manager.
    /// </summary>
    public static class ResourceIdConstants
    {
        public const string ConfirmRequired = "ConfirmRequired";
    }
}
