namespace Draravo.LiMA_NG.Droid
{
    /// <summary>
    /// How a screen asks its controller for its data: to show it, or to edit it.
    /// </summary>
    public static class AppViews
    {
        public enum ViewModes
        {
            View,
            Edit
        }
    }
}
