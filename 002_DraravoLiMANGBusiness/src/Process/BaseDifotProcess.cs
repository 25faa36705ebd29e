/*
 * Holds the shared parts of the DIFOT checks for a delivery. Its virtual decision methods all
 * answer no here, returning false, an empty item list or nothing. Its protected helpers read
 * yes/no switches from the "LiMATrip" configuration section and match planned delivery items
 * against actual ones by material and return flag. Other helpers build DifotItem records from
 * those matches and store a reason code for a planned item. The DeliveryType set on the instance
 * decides whether the returns switch is consulted. Reason codes reach storage through the
 * DataAccessManager created in the constructor.
 */
using System;
using System.Collections.Generic;
using Draravo.LiMA_NG.Common;
using Draravo.LiMA_NG.DataAccess;
using Draravo.LiMA_NG.Model;

namespace Draravo.LiMA_NG.Business.Process
{
    using Delivery = Draravo.LiMA_NG.Model.Delivery;
    public class BaseDifotProcess
    {
        /// <summary>
        /// Backing field shared by DeliveryType and DeliveryType1, so setting either property
        /// changes what both return.
        /// </summary>
        private CommonBase.DeliveryType deliveryType;

        public CommonBase.DeliveryType DeliveryType
        {
            get { return DeliveryType1; }
            set { DeliveryType1 = value; }
        }
        private DataAccessManager dataAccessManager;

        /// <summary>
        /// Reads and writes deliveryType directly; DeliveryType forwards every get and set to this
        /// property.
        /// </summary>
        public CommonBase.DeliveryType DeliveryType1 { get => deliveryType; set => deliveryType = value; }

        public BaseDifotProcess()
        {
            dataAccessManager = new DataAccessManager();
        }

        /// <summary>
        /// Default answer: no DIFOT is needed, whatever the delivery type or planned items. The
        /// next five virtual methods likewise return false, an empty list or do nothing.
        /// </summary>
        public virtual bool IsDifotNeeded(CommonBase.DeliveryType deliveryType, List<DeliveryItemPlanned> plannedItems = null)
        {
            return false;
        }

        public virtual bool IsDateDifotNeeded(Delivery delivery)
        {
            return false;
        }

        public virtual bool IsQtyDifotNeeded(Delivery delivery)
        {
            return false;
        }

        public virtual List<DifotItem> GetDifotItems(Delivery delivery)
        {
            return new List<DifotItem>();
        }

        public virtual void ResetDifotItems(List<DifotItem> difotItems)
        {
        }

        public virtual bool IsQuantityFulfilled(float actualQty, float? plannedQty, int? isDifotNeeded)
        {
            return false;
        }

        /// <summary>
        /// Returns the raw configured text of CaptureDifot rather than a yes/no answer, so
        /// interpreting the value is left to the caller.
        /// </summary>
        protected string CaptureDifot()
        {
            return ConfigurationManager.Instance.checkByKeyInSection("LiMATrip", "CaptureDifot");
        }

        protected bool IsDifotForCustReturnDel()
        {
            // The three-argument overload yields a bool, used here as a yes/no switch tested
            // against "Yes".
            return ConfigurationManager.Instance.checkByKeyInSection("LiMATrip", "DifotForCustReturnDel", "Yes");
        }

        protected Boolean IsDifotEnabledForReturns()
        {

            // Only a CustomerDeliveryReturn delivery depends on the DifotEnabledForReturns switch;
            // every other delivery type counts as enabled without reading configuration.
            return DeliveryType == CommonBase.DeliveryType.CustomerDeliveryReturn ? ConfigurationManager.Instance.checkByKeyInSection("LiMATrip",
            "DifotEnabledForReturns", "Yes") : true;
        }

        protected Boolean IsDifotEnabledForOverPlan()
        {
            return ConfigurationManager.Instance.checkByKeyInSection("LiMATrip", "DifotEnabledForOverPlan", "Yes");
        }

        protected bool IsItemDelivered(DeliveryItemPlanned plannedItem, List<DeliveryItemActual> actualItems)
        {
            // A planned item counts as delivered when any actual item has the same material and
            // the same return flag. A supplied item therefore never satisfies a planned return of
            // that material. Quantities are not compared.
            foreach (var actualItem in actualItems)
            {
                if (plannedItem.material_id == actualItem.material_id && plannedItem.is_return == actualItem.is_return)
                {
                    return true;
                }
            }
            return false;
        }

        protected bool IsDeliveryOnTime(DateTime actualDeliveryDate, DateTime plannedDeliveryDate)
        {
            // Only calendar dates are compared, so time of day never makes a delivery late.
            // Planned for 08:00 and delivered at 23:00 the same day is on time; delivered at 00:10
            // the next day is not.
            if (actualDeliveryDate.Date.CompareTo(plannedDeliveryDate.Date) > 0)
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        protected DeliveryItemActual GetActualItem(DeliveryItemPlanned plannedItem, List<DeliveryItemActual> actualItems, out float totalQty)
        {
            // Returns the first actual line matching material and return flag, while totalQty sums
            // every matching line. For example, matching lines of 4 and 6 give back the first line
            // with totalQty 10. No match gives null and 0.
            DeliveryItemActual foundItem = null;
            totalQty = 0;
            foreach (var actualItem in actualItems)
            {
                if (actualItem.material_id == plannedItem.material_id && actualItem.is_return == plannedItem.is_return)
                {
                    if (foundItem == null)
                    {
                        foundItem = actualItem;
                    }
                    totalQty = totalQty + Convert.ToSingle(actualItem.quantity_actual);
                }
            }
            return foundItem;
        }

        protected DifotItem CreateDifotItem(DeliveryItemPlanned plannedItem, int reasonCodeId)
        {
            // ActualItemId -1 and ActualQuantity 0 describe a planned item for which no actual
            // line exists.
            return new DifotItem()
            {
                ActualItemId = -1,
                PlannedItemId = plannedItem.id,
                ActualQuantity = 0,
                PlannedQuantity = Convert.ToSingle(plannedItem.quantity),
                MaterialNumber = plannedItem.material_number,
                ReasonCodeId = reasonCodeId,
                IsReturn = plannedItem.is_return
            };
        }

        protected DifotItem CreateDifotItem(DeliveryItemActual actualItem, DeliveryItemPlanned plannedItem, int reasonCodeId)
        {
            return new DifotItem()
            {
                ActualItemId = actualItem.id,
                PlannedItemId = plannedItem.id,
                ActualQuantity = Convert.ToSingle(actualItem.quantity_actual),
                PlannedQuantity = Convert.ToSingle(plannedItem.quantity),
                MaterialNumber = plannedItem.material_number,
                ReasonCodeId = reasonCodeId,
                IsReturn = plannedItem.is_return
            };
        }
        /// <summary>
        /// Writes the reason code for the planned item straight to storage through the
        /// DataAccessManager made in the constructor.
        /// </summary>
        protected void UpdateDifotReasonCode(int reasonCodeId, int plannedItemId)
        {
            dataAccessManager.UpdateDifotForPlannedItem(reasonCodeId, plannedItemId);
        }
    }
}
