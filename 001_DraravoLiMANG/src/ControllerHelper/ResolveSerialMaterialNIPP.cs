/*
 * Turns a cylinder-lookup response into a controller result; the manager picks this resolver for
 * the NIPP backend. It follows the same steps as the LiMA resolver, but has no return-code check
 * and no "?" barcode check. A SAP-synchronized response with containers is resolved into loading
 * contexts on the delivery. The delivery's sync value is then set to 1 in storage and in memory,
 * and a ReloadUI result is returned. A response with no containers gives the serial-number failure
 * message. An unsynchronized response is logged and returned as GetSerial with a failure reason.
 */
using System;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Draravo.LiMA_NG.Business.Delivery;
using Draravo.LiMA_NG.Model;
using Draravo.LiMA_NG.Common;
using Delivery = Draravo.LiMA_NG.Business.Delivery.Delivery;


namespace Draravo.LiMA_NG.ControllerHelper
{
    public class ResolveSerialMaterialNIPP : ISerialMaterialResolver
    {
        public async Task<LNGControllerResult> ResolveGetSerialMaterialCallAsync(object data, Delivery deliveryData)
        {
            var serialMaterialResponse = data as CylinderLookupResponse;
            if (serialMaterialResponse.IsSAPSynchronized)
            {
                var serialMaterials = serialMaterialResponse.Response.Containers;
                // Null and empty container lists are treated alike, and both return before any
                // resolving or storage update happens.
                if (serialMaterials == null || !serialMaterials.Any())
                {
                    return new LNGControllerResult
                    {
                        Result = LNGControllerResult.ResultCode.ShowError,
                        Data = LNGResourceManager.Instance.GetString("msgSAPSerialNumberFailed")
                    };
                }
                // Containers go through the cylinder-lookup resolution on the delivery rather than
                // the barcode-material one.
                var loadingContexts = await deliveryData.ResolveBarcodeForCylinderLookUp(serialMaterials);


                var dam = new DataAccess.DataAccessManager();
                dam.UpdateSerialMaterialSync(deliveryData.RawDeliveryData.id, 1);                
                deliveryData.RawDeliveryData.should_be_synchronized = 1;

                return new LNGControllerResult
                {
                    Result = LNGControllerResult.ResultCode.ReloadUI,
                    Owner = "GetSerialMaterialTrip",
                    Data = loadingContexts
                };
            }
            else
            {
                Common.NGLog.Logger().Error("GetSerialMaterials interface call failed!");
                return new LNGControllerResult
                {
                    Result = LNGControllerResult.ResultCode.GetSerial,
                    Owner = "FailureInSerialMaterial",
                    Data = string.Format(LNGResourceManager.Instance.GetString("FailedDownloadingReason"), @"GetSerialMaterials interface call failed!")
                };
            }
        }
    }
}
