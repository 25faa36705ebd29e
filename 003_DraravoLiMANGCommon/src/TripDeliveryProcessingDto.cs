/*
 * Holds, with no logic of its own, the values that pass back and forth while one delivery is
 * processed: the delivery and its rows, the scanned and chosen barcodes, the current material,
 * quantities both as text and as numbers, and planned and actual totals per item group. Every list
 * starts empty, while the other reference values start null and the numbers start at zero until a
 * caller sets them.
 */
using System.Collections.Generic;
using Draravo.LiMA_NG.Model;

namespace Draravo.LiMA_NG.Common
{
    /// <summary>
    /// What the trip delivery processing screen and the trip delivery controller hand each other
    /// for one delivery: the delivery, its processing rows, the material or barcodes the driver
    /// acted on, and the planned and actual counts shown in the screen's headers.
    /// </summary>
    public class TripDeliveryProcessingDto
    {
        public Delivery TripDelivery { get; set; }
        /// <summary>
        /// Each list is created along with the object, so a new instance has no null list; only
        /// assigning null through a setter can put one there.
        /// </summary>
        public List<TripDeliveryProcessingData> lstDeliveryProcessingData { get; set; } = new List<TripDeliveryProcessingData>();
        public List<string> lstDataHeader { get; set; } = new List<string>();
        public List<string> lstBarcodes { get; set; } = new List<string>();
        public List<string> lstServiceBarcodes { get; set; } = new List<string>();
        public List<TripDeliveryProcessingData> lstHUBarcodes { get; set; } = new List<TripDeliveryProcessingData>();
        public List<string> lstBatchNiccItems { get; set; } = new List<string>();
        /// <summary>
        /// Unlike the lists, ReasonCodes, DeliveryItemActual and TripDelivery are not created here
        /// and stay null until assigned.
        /// </summary>
        public Dictionary<int, string> ReasonCodes { get; set; }
        public DeliveryItemActual DeliveryItemActual { get; set; }

        public string MaterialNumber { get; set; }
        public string MaterialDescription { get; set; }
        public string MaterialType { get; set; }
        public int MaterialId { get; set; }
        public int MaterialCount { get; set; }
        public int ItemsCount { get; set; }
        public string Uom { get; set; }
        public string Barcode { get; set; }
        public string batchNumber { get; set; }
        public string BatchDeliveryNumber { get; set; }
        public string expireDate { get; set; }
        public string meterReading { get; set; }
        public string ReasonCodeText { get; set; }
        public string Message { get; set; }
        public string SelectedHU { get; set; }
        public string SelectedIccMaterial { get; set; }
        public string SelectedServiceMaterial { get; set; }
        public string LastAddedBarcodeMaterialNumber { get; set; }
        public string LastAddedConcentratorBarcodeMaterialNumber { get; set; }

        /// <summary>
        /// Quantities exist twice: these strings and the floats below. Nothing here converts one
        /// into the other, so callers must keep them consistent.
        /// </summary>
        public string ActualQuantity { get; set; }
        public string SupplyQuantity { get; set; }
        public string ReturnQuantity { get; set; }
        public float Quantity { get; set; }
        public float PreviousQuantity { get; set; }
        public float ActualSupplyQuantity { get; set; }
        public float ActualReturnQuantity { get; set; }

        /// <summary>
        /// These totals are never computed here; whoever fills the object sets each Icc, Nicc and
        /// Service planned and actual figure.
        /// </summary>
        public float IccPlanedTotalCount { get; set; }
        public float IccActualTotalCount { get; set; }
        public float IccReturnActualTotalCount { get; set; }
        public float NiccPlanedTotalCount { get; set; }
        public float NiccReturnPlanedTotalCount { get; set; }
        public float NiccActualTotalCount { get; set; }
        public float NiccReturnActualTotalCount { get; set; }
        public float ServicePlannedTotalCount { get; set; }
        public float ServiceActualTotalCount { get; set; }
        public float ServiceReturnActualTotalCount { get; set; }

        /// <summary>
        /// 1 for a return item, 0 for a supply item, as the delivery tables store it.
        /// </summary>
        public int Return { get; set; }
        /// <summary>
        /// IsReturn is a flag separate from Return; setting either one leaves the other unchanged.
        /// </summary>
        public bool IsReturn { get; set; }
        public int IsScanned { get; set; }
        /// <summary>
        /// Being nullable, this can hold null, which marks a value that was never set, unlike the
        /// int IsScanned.
        /// </summary>
        public int? ShouldBeSyncronised { get; set; }
        public bool IsConfirmed { get; set; }
        public bool IsHeaderChecked { get; set; }
        public bool IsFromAddMaterial { get; set; }
        public bool IsBatchItem { get; set; }
        public bool IsBatchManaged { get; set; }
        public bool IsTempBarcode { get; set; }
        public bool IsDialogOpen { get; set; }
        public bool IsAccuracyCheck { get; set; }
        public bool DeleteActualItem { get; set; }
        public bool isManualAddedItem { get; set; }
        public bool skipCylinderDateExpiry { get; set; }
    }
}
