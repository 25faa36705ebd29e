namespace Draravo.LiMA_NG.Business.DataObjects
{
    /// <summary>
    /// The integer flags of the material and product tables: 0 no, 1 yes, and for Intouch
    /// products' indo_follow_up flag 2, batch managed.
    /// </summary>
    public enum LNGBooleanEnum
    {
        FALSE = 0,
        TRUE = 1,
        BATCH = 2
    }
}
