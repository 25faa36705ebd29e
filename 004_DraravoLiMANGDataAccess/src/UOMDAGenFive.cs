namespace Draravo.LiMA_NG.DataAccess
{
    using Draravo.LiMA_NG.Model;
    using System.Collections.Generic;

    public class UOMDAGenFive : UOMDA
    {
        /// <summary>
        /// Writes the units of measure to the main database; like UOMDA it always returns true.
        /// </summary>
        public bool UpsertUOMData(List<UOMModel> uomModel)
        {
            return UpsertUOMData(null, uomModel);
        }
    }
}
