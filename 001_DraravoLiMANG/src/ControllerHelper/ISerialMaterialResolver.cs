/*
 * Contract for turning a backend's serial-material response into a controller result for one
 * delivery.
 */
using System.Threading.Tasks;
using Draravo.LiMA_NG.Business.Delivery;

namespace Draravo.LiMA_NG.ControllerHelper
{
    public interface ISerialMaterialResolver
    {
        Task<LNGControllerResult> ResolveGetSerialMaterialCallAsync(object data,Delivery deliveryData);
    }
}
