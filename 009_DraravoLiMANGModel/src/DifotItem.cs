/*
 * Holds one delivery line that pairs a planned item with an actual item for a material, with both
 * quantities, a reason code and its id. Callers set the public fields directly.
 */
using System;

namespace Draravo.LiMA_NG.Model
{
    public class DifotItem
    {
        public string ReasonCode;
        public int ReasonCodeId;
        public string MaterialNumber;
        public double PlannedQuantity;
        public double ActualQuantity;
        public int ActualItemId;
        public int PlannedItemId;
        public int? IsReturn;
        public int Usage;

        /// <summary>
        /// The ids start at -1 to mark them as unassigned, while IsReturn is left null.
        /// </summary>
        public DifotItem()
        {
            ReasonCode = String.Empty;
            ReasonCodeId = -1;
            MaterialNumber = String.Empty;
            PlannedQuantity = 0.0;
            ActualQuantity = 0.0;
            ActualItemId = -1;
            PlannedItemId = -1;
            Usage = 0;
        }

        public void saveReasonCode()
        {
            if (this.PlannedItemId != -1)
                return;

            if (this.ReasonCodeId == -1)
                return;

        }
    }
}
