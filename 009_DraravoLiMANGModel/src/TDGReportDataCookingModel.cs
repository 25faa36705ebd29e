/*
 * Wraps one TDGReportCooking under TdgReport. It is null until assigned, unlike the lists the
 * report creates itself.
 */
namespace Draravo.LiMA_NG.Model
{
    public class TDGReportDataCookingModel
    {
        public TDGReportCooking TdgReport { get; set; }
    }
}
