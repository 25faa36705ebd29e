namespace Draravo.LiMA_NG.Model
{
    /// <summary>
    /// Starts at 1; a default value of 0 means no stock type.
    /// </summary>
    public enum StockType
    {
        Full = 1,

        Empty = 2,
		
        Complaint= 3,

        // The stock types the screens offer besides the ones above; None is no type chosen yet.
        None = 0,

        Used = 4
    }
}
