/*
 * Bulk-upserts dangerous goods rows from any IEnumerable with InsertOrReplaceAll on the shared Db
 * connection, run inside Task.Run so callers can await it.
 */
using System.Threading.Tasks;
using Draravo.LiMA_NG.Model;
using Serilog;
using System.Collections.Generic;

namespace Draravo.LiMA_NG.DataAccess
{
    public class DangerousGoodsDAGenFive: DataAccessBase
    {
       
       public static Task UpsertDangerousGoodsData(IEnumerable<Model.DangerousGood> dangerousGoodsModel)
        {
            return Task.Run(() => Db.InsertOrReplaceAll(dangerousGoodsModel));  
        }
    }
}
