namespace Draravo.LiMA_NG
{
    /// <summary>
    /// What a view reports to its controller about itself ("what" of ProcessUserEvent).
    /// </summary>
    public static class ViewManager
    {
        public enum RESPONSE_CODE
        {
            DATA_LOADED = 1,
            ON_SUBMIT_CLICKED = 2
        }
    }

    /// <summary>
    /// What the Android binding of a view reports to its controller ("what" of ProcessUserEvent);
    /// its codes follow on from ViewManager's, so the two never meet.
    /// </summary>
    public static class AndroidBindingManager
    {
        public enum RESPONSE_CODE
        {
            VIEW_CREATED = 11,
            ITEM_SELECTED = 12,
            BACK_PRESSED = 13,
            MESSAGEBOX_RESULT = 14
        }
    }

    /// <summary>
    /// Sizes the LiMA NG backend fixes.
    /// </summary>
    public static class LiMANGConstants
    {
        /// <summary>
        /// Delivery numbers are compared left-padded with zeros to this length.
        /// </summary>
        public const int DeliveryNumberLength = 10;
    }
}
