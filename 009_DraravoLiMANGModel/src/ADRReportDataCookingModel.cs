/*
 * Wraps an ADR report print model under a single ADRReport property.
 */
namespace Draravo.LiMA_NG.Model
{
    public class ADRReportDataCookingModel
    {
        public ADRReportPrintModel ADRReport { get; set; }
    }
}
