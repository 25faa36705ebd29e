/*
 * Builds a dictionary of totals, counter texts and a tab-mode string for the current delivery of a
 * trip. It reads the shared `TripDeliveryInfo.Instance` state: `TripId` for reloading,
 * `DeliveryId` to pick the delivery, and the cached `tripDeliveryDetails` list. Planned items are
 * filtered first. Then planned and actual quantities are summed per supply/return side and per
 * material-type group. Finally a homecare flag is looked up through `dataAccessManager`.
 */
namespace Draravo.LiMA_NG
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Common;
    using DataAccess;
    using HardwareAbstraction;
    using Model;

    using Integration;
    using Serilog;

    public partial class TripDeliveryController : LNGControllerBase
    {
        /// <summary>
        /// `data` must be a boxed bool, or the cast throws. True reloads the trip's deliveries
        /// first. False reuses `tripDeliveryDetails`, which must already be set, or the lookup
        /// throws.
        /// </summary>
        private Dictionary<string, object> GetInteractionDataForDeliveryData(object data)
        {
            var defaultDetails = (bool)data;
            var interactionDataResult = new Dictionary<string, object>();
            float tvIccCount = 0, tvNiccCount = 0, plannedSupQty = 0, plannedRetQty = 0;
            int tvIccTotalCount = 0, tvServiceTotalCount = 0;
            int tvIccRTotalCount = 0, tvServiceRTotalCount = 0;
            float tvNiccTotalCount = 0, tvNiccRTotalCount = 0;
            string tvSupplyCounterText, tvReturnCounterText, adapterType;
            var deliveryData = new Delivery();
            if (defaultDetails)
            {
                // Replaces the shared cache, so every later reader of `tripDeliveryDetails` sees
                // the reloaded list.
                TripDeliveryInfo.Instance.tripDeliveryDetails = this.GetTripDelivery((TripDeliveryInfo.Instance.TripId));
            }
            deliveryData = TripDeliveryInfo.Instance.tripDeliveryDetails.Where(item => item.id == TripDeliveryInfo.Instance.DeliveryId).FirstOrDefault();
            if (deliveryData == null)
            {
                // When no delivery matches `DeliveryId`, callers get an empty dictionary, so they
                // must not assume any key exists.
                return interactionDataResult;
            }
            //Remove unknown and manually entered materials
            deliveryData.DeliveryItemPlanned = deliveryData != null ? deliveryData.DeliveryItemPlanned.Where(item => item.material_number != "UNKNOWN" && item.is_manually_entered != 1).ToList() : deliveryData.DeliveryItemPlanned;

            // The filtered list is assigned back onto the delivery object, so all sums below, and
            // anyone later reading this object, see only the remaining items.
            if (deliveryData.DeliveryItemPlanned.Where(x => x.is_return == 0) != null)
            {
                // The sum over an empty selection is 0. For example, planned non-return quantities
                // 5 and 2.5 give 7.5.
                plannedSupQty = deliveryData.DeliveryItemPlanned.Where(x => x.is_return == 0).Sum(s => Convert.ToSingle(s.quantity));
            }
            if (deliveryData.DeliveryItemPlanned.Where(x => x.is_return == 1) != null)
            {
                plannedRetQty = deliveryData.DeliveryItemPlanned.Where(x => x.is_return == 1).Sum(s => Convert.ToSingle(s.quantity));
            }
            // With no actual items, both actual counts stay 0, so the counters read like "0/7.5".
            if (deliveryData.DeliveryItemActual != null && deliveryData.DeliveryItemActual.Count > 0)
            {
                if (deliveryData.DeliveryItemActual.Where(x => x.is_return == 0) != null)
                {
                    tvIccCount = deliveryData.DeliveryItemActual.Where(x => x.is_return == 0).Sum(s => Convert.ToSingle(s.quantity_actual));
                }
                if (deliveryData.DeliveryItemActual.Where(x => x.is_return == 1) != null)
                {
                    tvNiccCount = deliveryData.DeliveryItemActual.Where(x => x.is_return == 1).Sum(s => Convert.ToSingle(s.quantity_actual));
                }
            }

            // Planned items are grouped by `material_type`. "i" and "l" are summed as icc, "n",
            // "h" and "c" as nicc, and "s" as service, each split by `is_return`. The icc and
            // service sums go through `Convert.ToInt32`, the nicc sums through `Convert.ToSingle`.
            if (deliveryData.DeliveryItemPlanned.Where(x => (x.material_type == "i" || x.material_type == "l") && x.is_return == 0) != null)
            {
                tvIccTotalCount = Convert.ToInt32(deliveryData.DeliveryItemPlanned.Where(x => (x.material_type == "i" || x.material_type == "l") && x.is_return == 0).Sum(s => Convert.ToInt32(s.quantity)));
            }
            if (deliveryData.DeliveryItemPlanned.Where(x => (x.material_type == "n" || x.material_type == "h" || x.material_type == "c") && x.is_return == 0) != null)
            {
                tvNiccTotalCount = Convert.ToSingle(deliveryData.DeliveryItemPlanned.Where(x => (x.material_type == "n" || x.material_type == "h" || x.material_type == "c") && x.is_return == 0).Sum(s => Convert.ToSingle(s.quantity)));
            }
            if (deliveryData.DeliveryItemPlanned.Where(x => (x.material_type == "i" || x.material_type == "l") && x.is_return == 1) != null)
            {
                tvIccRTotalCount = Convert.ToInt32(deliveryData.DeliveryItemPlanned.Where(x => (x.material_type == "i" || x.material_type == "l") && x.is_return == 1).Sum(s => Convert.ToInt32(s.quantity)));
            }
            if (deliveryData.DeliveryItemPlanned.Where(x => (x.material_type == "n" || x.material_type == "h") && x.is_return == 1) != null)
            {
                tvNiccRTotalCount = Convert.ToSingle(deliveryData.DeliveryItemPlanned.Where(x => (x.material_type == "n" || x.material_type == "h" || x.material_type == "c") && x.is_return == 1).Sum(s => Convert.ToSingle(s.quantity)));
            }
            if (deliveryData.DeliveryItemPlanned.Where(x => x.material_type == "s" && x.is_return == 0) != null)
            {
                tvServiceTotalCount = Convert.ToInt32(deliveryData.DeliveryItemPlanned.Where(x => x.material_type == "s" && x.is_return == 0).Sum(s => Convert.ToInt32(s.quantity)));
            }
            if (deliveryData.DeliveryItemPlanned.Where(x => x.material_type == "s" && x.is_return == 1) != null)
            {
                tvServiceRTotalCount = Convert.ToInt32(deliveryData.DeliveryItemPlanned.Where(x => x.material_type == "s" && x.is_return == 1).Sum(s => Convert.ToInt32(s.quantity)));
            }

            // Formats as actual/planned. For example, 3 actual against 7.5 planned gives "3/7.5",
            // using the current culture's number format.
            tvSupplyCounterText = tvIccCount.ToString() + "/" + plannedSupQty.ToString();
            tvReturnCounterText = tvNiccCount.ToString() + "/" + plannedRetQty.ToString();

            // STO deliveries of type "ts" get "DisableReturnTab", and any other STO delivery gets
            // "DisableSupplyTab". Non-STO deliveries of type "cr" get "DisableSupplyTab", and all
            // others get "SetAdapter".
            if (deliveryData.IsSTO)
            {
                if (deliveryData.delivery_type == "ts")
                    adapterType = "DisableReturnTab";
                else
                    adapterType = "DisableSupplyTab";
            }
            else
            {
                if (deliveryData.delivery_type == "cr")
                    adapterType = "DisableSupplyTab";
                else
                    adapterType = "SetAdapter";
            }

            // Consumers read these string keys directly, so renaming one breaks lookups. Values
            // are boxed with mixed types: the icc and service totals are int, while the nicc
            // totals and planned quantities are float. Casts on the reading side must match these
            // types.
            interactionDataResult.Add("Delivery", deliveryData);
            interactionDataResult.Add("iccTotalCount", tvIccTotalCount);
            interactionDataResult.Add("niccTotalCount", tvNiccTotalCount);
            interactionDataResult.Add("serviceTotalCount", tvServiceTotalCount);
            interactionDataResult.Add("iccRTotalCount", tvIccRTotalCount);
            interactionDataResult.Add("niccRTotalCount", tvNiccRTotalCount);
            interactionDataResult.Add("serviceRTotalCount", tvServiceRTotalCount);
            interactionDataResult.Add("plannedSupQty", plannedSupQty);
            interactionDataResult.Add("plannedRetQty", plannedRetQty);
            interactionDataResult.Add("tvSupplyCounterText", tvSupplyCounterText);
            interactionDataResult.Add("tvReturnCounterText", tvReturnCounterText);
            interactionDataResult.Add("adapterType", adapterType);
            // Queried on every call from the delivery's `customer_id` rather than cached.
            interactionDataResult.Add("IsHomecareDelivery", dataAccessManager.HasPatientData(deliveryData.customer_id));
            return interactionDataResult;
        }
    }
}
