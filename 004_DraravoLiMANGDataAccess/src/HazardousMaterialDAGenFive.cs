/*
 * Writes a batch of hazardous goods with InsertOrReplaceAll on a thread-pool task, replacing rows
 * with the same key; awaiting the returned task waits for the write.
 */
namespace Draravo.LiMA_NG.DataAccess
{
    using System.Threading.Tasks;
    using Draravo.LiMA_NG.Model;
    using System.Collections.Generic;

    public class HazardousMaterialDAGenFive : DataAccessBase
    {
        public static Task UpsertHazardousMaterialData(IEnumerable<HazardousGood> hazardousMaterialModel)
        {
            return Task.Run(() => Db.InsertOrReplaceAll(hazardousMaterialModel));
        }
    }
}
