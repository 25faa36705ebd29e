namespace Draravo.LiMA_NG.Model
{
    /// <summary>
    /// Starts at 1; an unset value of 0 is not a defined status.
    /// </summary>
    public enum ShipmentStatus
    {
        Approved = 1,
        Created = 2,
        // the statuses below are stored by name (record_state)
        ShipmentOpen,
        InProcess,
        Saved,
        Calculated,
        Loaded,
        Completed
    }
}
