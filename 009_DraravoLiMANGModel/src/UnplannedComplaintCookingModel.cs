/*
 * Wraps one unplanned complaint print model in a single settable property.
 */
namespace Draravo.LiMA_NG.Model
{
    public class UnplannedComplaintCookingModel
    {
        public UnplannedComplaintPrintModel unplannedComplaintData { get; set; }
    }
}
