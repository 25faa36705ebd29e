namespace Draravo.LiMA_NG.Model
{
    /// <summary>
    /// Here Approved is 0, while ShipmentStatus uses 1 for Approved, so the two enums cannot be
    /// cast into each other.
    /// </summary>
    public enum CustomerInventoryStatus
    {
        Approved = 0,
        Created = 1,
        // the statuses below are stored by name (record_state)
        Pending,
        Planned,
        Completed,
        Finalized,
        Submitted,
        New
    }
}
