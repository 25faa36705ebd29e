/*
 * Decides whether a single delivery may be finalized, builds the rows shown in the delivery info
 * view, totals the actual supplied and returned quantities, and renders the print preview.
 * ProcessFinalizeDelivery runs its checks in a fixed order and returns the first result that stops
 * it: cylinder lookup on the Impress backend, a non-zero total quantity, confirmation of "n" and
 * "h" materials, then a pending-order or DIFOT step. The methods share the controller's
 * deliveryNumber, Model.signModel, process and dataAccessManager. ClearCurrentContextInfo resets
 * the delivery number and the first signature entries. Each action reports back through an
 * LNGControllerResult holding a code and an optional payload.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;
using System.Linq;
using Draravo.LiMA_NG.Model;
using Draravo.LiMA_NG.DataAccess;
using System.Data;
using Draravo.LiMA_NG.Business.Process;
using Draravo.LiMA_NG.Common;
using Draravo.LiMA_NG.Business;

using static Draravo.LiMA_NG.Common.CommonBase;
using static Draravo.LiMA_NG.Common.ProcessFlowConstants;
using System.Diagnostics;
using Draravo.LiMA_NG.Business.DataObjects;
using DeliveryType = Draravo.LiMA_NG.Common.CommonBase.DeliveryType;

namespace Draravo.LiMA_NG
{
    public partial class SingleDeliveryController : LNGControllerBase
    {
        #region Private Methods

        /// <summary>
        /// To Process Actual Quantity Count.
        /// </summary>
        /// <param name="items">actualitems</param>

        private LNGControllerResult ProcessActualQuantityCount(List<DeliveryItemActual> items)
        {

            // Sums quantity_actual, parsed with the invariant culture so "2.5" reads the same on
            // any device, over confirmed returns of type "n" or "h". For example, a confirmed "n"
            // return of "2.5", an unconfirmed "h" return of "1" and another return of "3" give 2.5
            // here and 6.5 in ActualReturn. A quantity string that is not a number throws
            // FormatException.
            var ActualReturnNICC = items.Where(x => (x.material_type == "n" || x.material_type == "h") && (x.is_return == 1 && x.is_confirmed == 1)).Sum(s => Convert.ToSingle(s.quantity_actual, CultureInfo.InvariantCulture)); ;
            // Counts every return, whatever its type or confirmation.
            var ActualReturn = items.Where(x => x.is_return == 1).Sum(s => Convert.ToSingle(s.quantity_actual, CultureInfo.InvariantCulture));


            // This is the supply counterpart of the sums above, using is_return == 0. An item
            // whose is_return is neither 0 nor 1 falls into none of the four totals.
            var ActualSupplyNICC = items.Where(x => (x.material_type == "n" || x.material_type == "h") && (x.is_return == 0 && x.is_confirmed == 1)).Sum(s => Convert.ToSingle(s.quantity_actual, CultureInfo.InvariantCulture));
            var ActualSupply = items.Where(x => x.is_return == 0).Sum(s => Convert.ToSingle(s.quantity_actual, CultureInfo.InvariantCulture));


            
            // The four totals go back under their own names. "ActualSupply" and "ActualReturn"
            // match the keys that ProcessFinalizeDelivery reads.
            return GetControllerResult(LNGControllerResult.ResultCode.Ok, null, new Dictionary<string, object> { { "ActualReturnNICC", ActualReturnNICC }, { "ActualReturn", ActualReturn }, { "ActualSupplyNICC", ActualSupplyNICC }, { "ActualSupply", ActualSupply } });

        }

        /// <summary>
        /// To prepare model to show it in Delivery info view.
        /// </summary>
        private async Task<SingleDeliveryModel> AddMaterialToProcessingList(DeliveryItemPlanned deliveryItemPlanned, int isManuallyEnterd = 1, DeliveryItemActual deliveryItemActual = null, int isReturn = 0, bool shouldConfirmNICC = false)
        {
            // With an actual item, the row is built from that item alone and deliveryItemPlanned
            // is ignored. Without one, deliveryItemPlanned must not be null.
            if (deliveryItemActual != null)
            {
                // Get Meterial Description.
                var ListMaterial = await Business.DataObjects.Product.GetProductByNumber(deliveryItemActual.material_number);
                // The description is taken in the configured language of the product looked up by
                // material number.
                var mat_desc = ListMaterial.GetDescription(ConfigurationManager.Instance.LanguageID);

                // The planned id is looked up by product id, the id of the current deliveryNumber
                // and the isReturn argument, not the item's own is_return. quantityPlanned is 0.
                // isConfirmed comes from shouldConfirmNICC, which the finalize check reads for "n"
                // and "h" rows.
                return new SingleDeliveryModel()
                {
                    plannedItemId = dataAccessManager.GetDeliveryItemPlannedIdByMaterialID(ListMaterial.Id, dataAccessManager.GetDeliveryId(deliveryNumber), isReturn, ""),
                    actualitemId = deliveryItemActual.id,
                    barcode = deliveryItemActual.barcode,
                    quantityActual = deliveryItemActual.quantity_actual,
                    quantityPlanned = 0,
                    material_number = deliveryItemActual.material_number,
                    material_description = mat_desc,
                    material_type = deliveryItemActual.material_type,
                    uom = String.IsNullOrEmpty(deliveryItemActual.material_uom) ? deliveryItemActual.uom : deliveryItemActual.material_uom,
                    reasoncode_id = deliveryItemActual.reason_code_id,
                    dangerousGoodFlag = process.isDangerousGood(deliveryItemActual.material_id),
                    isConfirmed = shouldConfirmNICC,
                    is_manual = isManuallyEnterd,
                    is_return = deliveryItemActual.is_return,
                    time_stamp = DateTime.Now.ToString()
                };
            }
            else
            {
                // Get Meterial Description.
                var ListMaterial = await Business.DataObjects.Product.GetProductByNumber(deliveryItemPlanned.material_number);
                // The planned branch uses the same product and description lookup as the actual
                // branch, keyed by the planned material number.
                var mat_desc = ListMaterial.GetDescription(ConfigurationManager.Instance.LanguageID);

                // An actualitemId of -1 and a quantityActual of "0" mark a row that has only a
                // plan and no scanned item yet.
                return new SingleDeliveryModel()
                {
                    plannedItemId = deliveryItemPlanned.id,
                    actualitemId = -1,
                    barcode = String.Empty,
                    quantityActual = "0",
                    quantityPlanned = deliveryItemPlanned.quantity,
                    material_number = deliveryItemPlanned.material_number,
                    material_description = mat_desc,
                    material_type = deliveryItemPlanned.type,
                    uom = deliveryItemPlanned.material_uom,
                    reasoncode_id = deliveryItemPlanned.reason_code_id,
                    dangerousGoodFlag = process.isDangerousGood(deliveryItemPlanned.material_id),
                    isConfirmed = shouldConfirmNICC,
                    is_manual = isManuallyEnterd,
                    is_return = deliveryItemPlanned.is_return,
                    time_stamp = DateTime.Now.ToString()
                };
            }
        }

        /// <summary>
        /// To process Print data and designing the layout.
        /// </summary>
        private LNGControllerResult ProcessPrintPreview()
        {
            ParsedLayout refineLayout = null;
            string templateName = string.Empty;

            // The template name is fixed, so a failed layout always reports "NoLayoutFound" and
            // never "DeliveryLanguageNotConfigured".
            templateName = "TripDeliveryNG";
            var deliveryData = process.GetSingleDelivery(deliveryNumber);

            // The two driver-signed texts are filled in only when the driver signed; otherwise
            // they print as empty.
            deliveryData.CustNotAvailable1 = Model.signModel.HasDriverSigned ? LNGResourceManager.Instance.GetString("DriverSignedForCust1") : string.Empty;
            deliveryData.CustNotAvailable2 = Model.signModel.HasDriverSigned ? LNGResourceManager.Instance.GetString("DriverSignedForCust2") : string.Empty;

            // Only the first signature bitmap is passed, so Bitmap needs at least one entry.
            Dictionary<string, object> data = new Dictionary<string, object> { { "dataobject", deliveryData }, { "signature", Model.signModel.Bitmap[0] } };
            // A null layout means nothing can be rendered, and the method falls through to the
            // message result.
            refineLayout = PrintController.PrintDataCooking(templateName, data, null);

            if (refineLayout != null)
            {
                NGLog.Logger().Information("DataCooking for the template " + templateName + " in SingleDeliveryProcessing for delivery " + deliveryNumber);
                PrintController.DeliveryType = LNGResourceManager.Instance.GetString("SingleDeliveryTitle");
                // The rendered text is stored in the context under openSingleDeliveryDetails. The
                // same code is returned with FinishWithResult so the caller opens that view.
                SetContext((int)actionResultCode.openSingleDeliveryDetails, refineLayout.RenderedText);
                return GetControllerResult(LNGControllerResult.ResultCode.FinishWithResult, null, actionResultCode.openSingleDeliveryDetails);
            }
            return GetControllerResult(LNGControllerResult.ResultCode.ShowMessage, null,
                    templateName == "TripDeliveryNG" ? LNGResourceManager.Instance.GetString("NoLayoutFound")
                    : LNGResourceManager.Instance.GetString("DeliveryLanguageNotConfigured"));

        }

        //To clear the delivery number from current context when delivery is finalized.
        private void ClearCurrentContextInfo()
        {
            // Only index 0 of Sign and ReceiverName is cleared.
            deliveryNumber = null;
            Model.signModel.Sign[0] = null;
            Model.signModel.ReceiverName[0] = null;
        }

        #endregion

        #region Action Methods

        /// <summary>
        /// To Process Finalize Delivery.
        /// </summary>
        private LNGControllerResult ProcessFinalizeDelivery(Dictionary<string, object> data)
        {
            var dataValues = data;
            // The keys "ActualSupply", "ActualReturn" and "Data" must be present, or the indexer
            // throws KeyNotFoundException.
            float actualSupply = Convert.ToSingle(dataValues["ActualSupply"]);
            float actualReturn = Convert.ToSingle(dataValues["ActualReturn"]);
            var materialList = dataValues["Data"] as List<SingleDeliveryModel>;

            if (ConfigurationManager.Instance.ConfiguredBackendType.IsImpress)
            {
                // This blocks on the async lookup. A GetSerial or ShowMessage result is returned
                // at once so the caller handles it before any other check, and any other code lets
                // finalizing continue.
                var lookUpResult = CheckForCylinderLookUp().Result;
                if (lookUpResult.Result.Equals(LNGControllerResult.ResultCode.GetSerial) || lookUpResult.Result.Equals(LNGControllerResult.ResultCode.ShowMessage))
                {
                    return lookUpResult;
                }
            }

            // If supply and return are both 0, the error sound plays and NoMaterialForDelivery is
            // shown.
            if (actualSupply + actualReturn == 0)
            {
                playRumble(Sound.Error);
                return GetControllerResult(LNGControllerResult.ResultCode.ShowMessage, "NoMaterialForDelivery", LNGResourceManager.Instance.GetString("NoMaterialForDelivery"));
            }

            // A single unconfirmed row of type "n" or "h" blocks finalizing.
            if (materialList.Where(s => (s.isConfirmed == false) && (s.material_type == "n" || s.material_type == "h")).Count() != 0)
            {
                playRumble(Sound.Error);
                return GetControllerResult(LNGControllerResult.ResultCode.ShowMessage, "NICCNotConfirmed", LNGResourceManager.Instance.GetString("NICCNotConfirmed"));
            }

            // When coming back from the print preview, the whole pending-order and DIFOT step is
            // skipped.
            if (!CommonBase.IsReturnFromPrintPreview)
            {
                var pendingOrder = String.Empty;
                // Pending items are fetched only on NIPP. Elsewhere pendingOrder stays empty and
                // nothing below runs.
                if (ConfigurationController.ConfiguredBackendType.IsNIPP)
                {
                    pendingOrder = process.GetPendingOrderItems(Convert.ToInt32(dataValues["DeliveryId"]));
                }

                if (!String.IsNullOrEmpty(pendingOrder))
                {
                    // On Impress, pending items lead to the DIFOT step. Other backends get a
                    // confirmation message formatted with the pending order text.
                    if (ConfigurationManager.Instance.ConfiguredBackendType.IsImpress)
                    {
                        // Once DIFOT is done and the signature is due, this step is skipped.
                        if (!SingleDeliveryInfo.Instance.DifotDoneShowSignature)
                        {
                            var difotProcess = new DifotProcessGenFive();
                            var deliveryData = process.GetDeliveryDataforNIPP(deliveryNumber);
                            var materialItems = dataAccessManager.GetDeliveryItemPlannedByDeliveryId(deliveryData.id);
                            if (difotProcess.IsDifotNeeded((DeliveryType)deliveryData.delivery_type_id, materialItems))
                            {
                                // On the first pass with ShowDifot false, the flag is only set to
                                // true and the method returns Ok. A later call collects the DIFOT
                                // items.
                                if (SingleDeliveryInfo.Instance.ShowDifot)
                                {
                                    SingleDeliveryInfo.Instance.DifotItems = difotProcess.GetDifotItems(deliveryData);
                                    // If no DIFOT items are found, the flow falls through to Ok.
                                    if (SingleDeliveryInfo.Instance.DifotItems.Count > 0)
                                    {
                                        // The format keeps the spaces around the hyphens
                                        // literally.
                                        SingleDeliveryInfo.Instance.DeliveryDueDate = Convert.ToDateTime(deliveryData.delivery_date).ToString("yyyy - MM - dd");
                                        // The context holds the delivery date for the DIFOT view,
                                        // and the result carries the prompt text together with the
                                        // openDifot action.
                                        SetContext((int)actionResultCode.openDifot, deliveryData.delivery_date);
                                        return GetControllerResult(LNGControllerResult.ResultCode.ShowMessage, ownerIDShowDifot,
                                            new Tuple<string, Common.ProcessFlowConstants.actionResultCode>(
                                            LNGResourceManager.Instance.GetString("EnterDifot"),
                                            Common.ProcessFlowConstants.actionResultCode.openDifot));
                                    }
                                }
                                else
                                {
                                    SingleDeliveryInfo.Instance.ShowDifot = true;
                                }
                            }
                        }
                    }
                    else
                    {
                        return GetControllerResult(LNGControllerResult.ResultCode.ShowMessage, "ConfirmOveridePendingOrder", String.Format(LNGResourceManager.Instance.GetString("ConfirmOveridePendingOrder"), pendingOrder));
                    }
                }
            }

            // Ok with "FinalizeDelivery" is reached only when no earlier check returned.
            return GetControllerResult(LNGControllerResult.ResultCode.Ok, "FinalizeDelivery");
        }

        /// <summary>
        /// to Process Material Type.
        /// </summary>
        private LNGControllerResult ProcessGetMaterialType(Dictionary<string, object> data)
        {
            var dataValues = data;
            // If "Material" is missing, not a string or empty, the result is Ok with no payload.
            // Otherwise it carries the material type from process.
            return !String.IsNullOrEmpty(dataValues["Material"] as string) ?
             GetControllerResult(LNGControllerResult.ResultCode.Ok, "GetMaterialType", process.GetMaterialType(dataValues["Material"] as string))
             : GetControllerResult(LNGControllerResult.ResultCode.Ok, null);

        }

        #endregion

    }
}
