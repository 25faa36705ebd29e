namespace Draravo.LiMA_NG.Droid.Common
{
    /// <summary>
    /// Controller context slots the screens fill for the flow they finish into.
    /// </summary>
    public static class LNGDataConstants
    {
        /// <summary>
        /// Names the receipt layout the next flow prints (the sub-flow value slot, as the signature
        /// pad uses it).
        /// </summary>
        public const int CONTEXT_KEY_DISPLATERECEIPTDELIVERY = Draravo.LiMA_NG.Common.ContextID.SubFlowValue;
    }
}
