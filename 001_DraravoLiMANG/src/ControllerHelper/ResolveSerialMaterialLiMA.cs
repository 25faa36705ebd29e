/*
 * Turns a serial-material response into a controller result for the UI; the manager picks this
 * resolver when the backend is LiMA5. A response marked SAP-synchronized is checked for an error
 * return code and for usable barcodes. The barcode materials are then resolved into loading
 * contexts on the delivery, the delivery's sync value is set to 1, and the UI is asked to reload.
 * Any other response is logged and returned as a GetSerial result carrying a formatted failure
 * reason.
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
    public class ResolveSerialMaterialLiMA : ISerialMaterialResolver
    {
        public async Task<LNGControllerResult> ResolveGetSerialMaterialCallAsync(object data, Delivery deliveryData)
        {
            var serialMaterialResponse = data as SerialMaterialResponse;
            if (serialMaterialResponse.IsSAPSynchronized)
            {
                // The return code is compared as the string "4". On a match, processing stops and
                // the SAP message text is put into the localized error template, so nothing is
                // resolved or stored.
                if (serialMaterialResponse.Response.ResponseDetails.ReturnCode == "4")
                {
                    return new LNGControllerResult
                    {
                        Result = LNGControllerResult.ResultCode.ShowError,
                        Data = string.Format(LNGResourceManager.Instance.GetString("msgSAPResponseError"),
                            serialMaterialResponse.Response.ResponseDetails.ReturnDetails.MessageText)
                    };
                }
                var bcodematerials = serialMaterialResponse.Response.BarcodeMaterials;
                // Only the first barcode is checked for a "?". A null list, an empty list or such
                // a barcode all give the same serial-number failure message.
                if (bcodematerials == null || !bcodematerials.Any() || bcodematerials[0].BarcodeNo.Contains("?"))
                {
                    return new LNGControllerResult
                    {
                        Result = LNGControllerResult.ResultCode.ShowError,
                        Data = LNGResourceManager.Instance.GetString("msgSAPSerialNumberFailed")
                    };
                }
                // The sync value below is written only after this await completes.
                var loadingContexts = await deliveryData.ResolveBarcodeMaterials(bcodematerials);


                var dam = new DataAccess.DataAccessManager();
                // UpdateSerialMaterialSync is given this delivery's id and 1, and the in-memory
                // raw delivery is set to the same value.
                dam.UpdateSerialMaterialSync(deliveryData.RawDeliveryData.id, 1);
                deliveryData.RawDeliveryData.should_be_synchronized = 1;

                // The loading contexts travel as Data, with the owner tag GetSerialMaterialTrip.
                return new LNGControllerResult
                {
                    Result = LNGControllerResult.ResultCode.ReloadUI,
                    Owner = "GetSerialMaterialTrip",
                    Data = loadingContexts
                };
            }
            else
            {
                // Only this path logs. It returns the fixed message inserted into the
                // FailedDownloadingReason template.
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
