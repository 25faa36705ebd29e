/*
 * Decides whether a delivery needs DIFOT (delivered in full, on time) confirmation and builds the
 * list of items to confirm. IsDifotNeeded matches the delivery type against the configured capture
 * setting. GetDifotItems filters the delivery's planned and actual lines, pairs each planned line
 * with its actual through base-class helpers, and keeps only lines that are missing, late or off
 * in quantity. IsQuantityFulfilled supplies the quantity test for that filter.
 */
#region

using System;
using System.Collections.Generic;
using System.Linq;
using Draravo.LiMA_NG.DataAccess;
using Draravo.LiMA_NG.Model;

#endregion

namespace Draravo.LiMA_NG.Business.Process
{
    using Delivery = Draravo.LiMA_NG.Model.Delivery;
    public class DifotProcessGenFive : BaseDifotProcess
    {
        #region Fields

        /// <summary>
        /// Created once per instance in the constructor.
        /// </summary>
        private DataAccessManager dataAccessManager;

        #endregion

        #region Constructors

        public DifotProcessGenFive()
        {
            dataAccessManager = new DataAccessManager();
        }

        #endregion

        #region Methods

        /// <summary>
        ///description: this fuctnion validates if difot is needed for the specified delivery
        /// </summary>
        /// <param name="deliveryType"></param>       
        /// <returns></returns>
        public override Boolean IsDifotNeeded(Common.CommonBase.DeliveryType deliveryType, List<DeliveryItemPlanned> plannedItems = null)
        {
            try
            {
                // The type is stored on the inherited DeliveryType property first, so the
                // comparisons below read that property rather than the parameter.
                DeliveryType = deliveryType;
                string difotCapture = CaptureDifot();

                bool isDifotForCustReturnDel = IsDifotForCustReturnDel();

                // Customer returns need both the return-delivery switch and a capture value of All
                // or Customer.
                if ((DeliveryType == Common.CommonBase.DeliveryType.CustomerDeliveryReturn && isDifotForCustReturnDel))
                {
                    if (difotCapture == "All" || difotCapture == "Customer")
                        return true;
                }
                if ((DeliveryType == Common.CommonBase.DeliveryType.StockDeliverySupply
                    || DeliveryType == Common.CommonBase.DeliveryType.StockDeliveryReturn))
                {
                    if (difotCapture == "All" || difotCapture == "Stock")
                        return true;
                }

                if (DeliveryType == Common.CommonBase.DeliveryType.CustomerDelivery)
                {
                    if (difotCapture == "All" || difotCapture == "Customer")
                        return true;
                }

                // Plant deliveries qualify only on an Impress backend, and then for any of the
                // three capture values.
                if (ConfigurationManager.Instance.ConfiguredBackendType.IsImpress
                    && DeliveryType == Common.CommonBase.DeliveryType.PlantDelivery)
                {
                    if (difotCapture == "All" || difotCapture == "Customer" || difotCapture == "Stock")
                        return true;
                }

                // Any other combination, including a capture value outside All, Customer and
                // Stock, yields false.
                return false;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// this function return difot items based on the configurations 
        /// </summary>
        /// <param name="delivery"></param>
        /// <returns></returns>
        public override List<DifotItem> GetDifotItems(Delivery delivery)
        {
            try
            {
                List<DifotItem> difotItems = new List<DifotItem>();

                ///get the delivery items actuals
                List<DeliveryItemActual> deliveryItemActuals = new List<DeliveryItemActual>();
                List<DeliveryItemPlanned> deliveryItemPlanned = new List<DeliveryItemPlanned>();

                // With return DIFOT enabled, return lines stay in both lists; otherwise only lines
                // with is_return 0 are kept. Planned lines whose is_manually_entered is set and
                // non-zero are dropped in both cases.
                if (IsDifotEnabledForReturns())
                {
                    deliveryItemActuals = delivery.DeliveryItemActual;
                    deliveryItemPlanned = delivery.DeliveryItemPlanned.Where(x => (x.is_manually_entered == null || (x.is_manually_entered == 0))).ToList();
                }
                else
                {
                    deliveryItemActuals = delivery.DeliveryItemActual.Where(x => x.is_return == 0).ToList();
                    deliveryItemPlanned = delivery.DeliveryItemPlanned.Where(x => (x.is_return == 0 && (x.is_manually_entered == null || (x.is_manually_entered == 0)))).ToList();

                }

                foreach (var planItem in deliveryItemPlanned)
                {
                    float actualQuantity;
                    if (IsItemDelivered(planItem, deliveryItemActuals))
                    {
                        // actualQuantity comes back through the out parameter and is used below in
                        // place of the item's own quantity when it is non-zero.
                        var actualItem = GetActualItem(planItem, deliveryItemActuals, out actualQuantity);
                        /// Ignore the ZERO difot confirmation, when device recevies zero actual from backend. 
                        if (actualItem != null && planItem.quantity != 0)
                        {
                            // Only the calendar dates are compared. A late delivery skips the
                            // quantity test and is always captured, while an on-time line is
                            // captured only when its quantity is off.
                            if (IsDeliveryOnTime(Convert.ToDateTime(actualItem.time_stamp).Date, Convert.ToDateTime(delivery.delivery_date).Date))
                            {

                                ///check if the delivery item is fulfilled
                                if (!IsQuantityFulfilled(Convert.ToSingle(actualQuantity), planItem.quantity, null))
                                {
                                    // A false result means the actual matched the plan, or
                                    // exceeded it while over-plan DIFOT is disabled, so the line
                                    // needs no confirmation.
                                    continue;/// no need to confirm DIFOT
                                }
                            }
                            var difotItem = CreateDifotItem(actualItem, planItem, planItem.difot_reason_code_id);
                            // A zero out value keeps whatever ActualQuantity CreateDifotItem set.
                            difotItem.ActualQuantity = actualQuantity != 0 ? Convert.ToSingle(actualQuantity) : difotItem.ActualQuantity;///update the actual quantity
                            difotItems.Add(difotItem);
                        }
                    }
                    else
                    {
                        // An undelivered planned line with a non-zero quantity becomes an item
                        // built from the plan alone.
                        if(planItem.quantity != 0)
                        {
                            difotItems.Add(CreateDifotItem(planItem, planItem.difot_reason_code_id));
                        }
                    }
                }
                return difotItems;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// check for the item quantity fulfilled
        /// depening upon the options over delivery and under delivery
        /// </summary>
        /// <param name="actualQty"></param>
        /// <param name="plannedQty"></param>
        /// <returns></returns>
        public override bool IsQuantityFulfilled(float actualQty, float? plannedQty,int? isDifotNeeded)
        {
            // True marks a discrepancy, not a match. With planned 10, actual 8 gives true at the
            // shortfall check, actual 12 gives true only when over-plan DIFOT is enabled, and
            // actual 10 gives false. A null planned quantity fails both null checks, so the result
            // is false.
            if (IsDifotEnabledForOverPlan() && actualQty > plannedQty.GetValueOrDefault() && plannedQty != null)
            {
                return true;
            }
            if (actualQty < plannedQty.GetValueOrDefault() && plannedQty != null)
            {
                return true;
            }
            return false;
        }
        #endregion

    }
}
