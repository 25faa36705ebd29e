namespace Draravo.LiMA_NG.DataAccess
{
    using System.Threading.Tasks;
    using Draravo.LiMA_NG.Model;
    using System.Collections.Generic;

    public class MaterialDAGenFive : DataAccessBase
    {
        /// <summary>
        /// Writes all materials on a worker thread, inserting or replacing rows by key.
        /// </summary>
        public static Task UpsertMaterialData(IEnumerable<Material> materialModel)
        {
            return Task.Run(() => Db.InsertOrReplaceAll(materialModel));
        }
    }
}
