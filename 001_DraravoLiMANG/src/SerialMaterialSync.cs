using Draravo.LiMA_NG.DataAccess;

namespace Draravo.LiMA_NG
{
    /// <summary>
    /// Whether a delivery's serial materials are resolved with the backend (its
    /// should_be_synchronized column).
    /// </summary>
    public enum SerialMaterialSync
    {
        NotSynced = DataAccessManager.SerialMaterialSyncDefinitions.NOT_DONE,
        Synced = DataAccessManager.SerialMaterialSyncDefinitions.DONE
    }
}
