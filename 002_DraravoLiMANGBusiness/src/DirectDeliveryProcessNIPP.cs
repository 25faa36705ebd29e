using System.Threading.Tasks;
using Draravo.LiMA_NG.Business.Process;
using Draravo.LiMA_NG.Model;

namespace Draravo.LiMA_NG.Business
{
    /// <summary>
    /// Direct delivery steps of the NIPP backends.
    /// </summary>
    public partial class DirectDeliveryProcessNIPP : BusinessBase
    {
        /// <summary>
        /// The receipt print model of a delivery, as the single delivery process builds it. A
        /// deliveryId other than 0 picks that delivery among those of the number.
        /// </summary>
        public Task<DeliveryPrintReportModel> GetDeliveryPrintModel(string deliveryNumber, int deliveryId = 0)
        {
            return Task.Run(() => new SingleDeliveryProcess().GetDeliveryPrintModel(deliveryNumber, deliveryId));
        }
    }
}
