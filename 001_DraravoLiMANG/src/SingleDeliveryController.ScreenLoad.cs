/*
 * Builds the screen data for a single delivery in two steps. The processing load reads the
 * delivery from the configured backend and flattens its planned and actual items into one list of
 * SingleDeliveryModel rows. Once the DIFOT step is done, it also writes DIFOT reason codes back to
 * the matching items. Both loads total actual and planned quantities per material class (type "i"
 * versus types "n" and "h") and per supply or return, and return everything in a string-keyed
 * dictionary. The finalise load takes the "Items" list from such a dictionary, formats each row as
 * a comma-separated line, and recomputes the totals with looser filters. Shared state lives in the
 * SingleDeliveryInfo singleton and in the class's process and dataAccessManager members.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Draravo.LiMA_NG.Business;
using Draravo.LiMA_NG.Model;
using Draravo.LiMA_NG.Business.Process;
using Draravo.LiMA_NG.Common;
using System.Globalization;
using Draravo.LiMA_NG.DataAccess;

namespace Draravo.LiMA_NG
{
    public partial class SingleDeliveryController : LNGControllerBase
    {
        /// <summary>
        /// Returns the rows and totals for the processing tab under fixed keys. Callers read values
        /// by key and cast them, so renaming a key or changing a value's type only fails at run
        /// time. Planned and actual items stay separate rows: planned rows carry quantityActual "0"
        /// and actual rows carry quantityPlanned 0. Each sum below therefore only picks up the
        /// quantity its own kind of row holds.
        /// </summary>
        private Dictionary<string, object> GetSingleDeliveryProcessingOnLoad()
        {
            List<SingleDeliveryModel> itemsCollection = new List<SingleDeliveryModel>();
            // Cached for the actual-item mapping below, where only the Impress backend keeps the
            // real actual-item id.
            bool isImpressBackend = ConfigurationManager.Instance.ConfiguredBackendType.IsImpress;

            bool moveToFinaliseTab = false;
            // Impress only: the handling units and their pallet barcodes are stored on the shared
            // SingleDeliveryInfo singleton before the delivery is read. On other backends
            // PalletBarcodeList keeps whatever it held before.
            if (ConfigurationManager.Instance.ConfiguredBackendType.IsImpress)
            {
                SingleDeliveryInfo.Instance.HandlingUnits = process.GetHandlingUnits(deliveryNumber);
                // Leading zeros are stripped from each serial number, e.g. "00012345" becomes
                // "12345".
                SingleDeliveryInfo.Instance.PalletBarcodeList = SingleDeliveryInfo.Instance.HandlingUnits.Select(x => x.serial_number.TrimStart('0')).ToList();
            }

            // The Intouch backend reads the delivery through the NIPP call with an empty second
            // argument; any other backend uses the plain single-delivery read.
            Delivery deliveryInfo = ConfigurationController.ConfiguredBackendType.IsIntouch ? process.GetDeliveryDataforNIPP(deliveryNumber, "") : process.GetSingleDelivery(deliveryNumber);

            // One row per planned item. actualitemId -1 marks these as planned rows, while actual
            // rows below get 0 or a real id, so the two kinds can be told apart in the shared
            // list.
            if (deliveryInfo.DeliveryItemPlanned.Count != 0)
            {
                foreach (DeliveryItemPlanned deliveryItemPlannedInfo in deliveryInfo.DeliveryItemPlanned)
                {
                    // Planned rows start with no barcode and a zero actual quantity. isConfirmed
                    // is true only for a non-null, non-zero is_quantity_confirmed, and a null
                    // is_manually_entered becomes 0.
                    itemsCollection.Add(new SingleDeliveryModel()
                    {
                        plannedItemId = deliveryItemPlannedInfo.id,
                        actualitemId = -1,
                        material_number = deliveryItemPlannedInfo.material_number,
                        barcode = string.Empty,
                        material_description = deliveryItemPlannedInfo.material_description,
                        quantityActual = "0",
                        quantityPlanned = deliveryItemPlannedInfo.quantity,
                        uom = deliveryItemPlannedInfo.material_uom,
                        reasoncode_id = deliveryItemPlannedInfo.reason_code_id,
                        dangerousGoodFlag = process.isDangerousGood(deliveryItemPlannedInfo.material_id),
                        isConfirmed = deliveryItemPlannedInfo.is_quantity_confirmed == 0 ||
                                      deliveryItemPlannedInfo.is_quantity_confirmed == null
                                          ? false
                                          : true,
                        is_return = deliveryItemPlannedInfo.is_return,
                        material_type = deliveryItemPlannedInfo.material_type,
                        is_manual = deliveryItemPlannedInfo.is_manually_entered == null
                                        ? 0
                                        : Convert.ToInt32(deliveryItemPlannedInfo.is_manually_entered)
                    });
                }
            }

            // A null or empty actual list adds no rows; otherwise each actual item becomes one row
            // with quantityPlanned 0.
            if (deliveryInfo.DeliveryItemActual != null && deliveryInfo.DeliveryItemActual.Count != 0)
            {
                foreach (DeliveryItemActual deliveryItemActualInfo in deliveryInfo.DeliveryItemActual)
                {
                    // uom falls back to the item's uom field when material_uom is null or empty.
                    // is_manual inverts is_scanned: 1 or null gives 0, and any other value, such
                    // as 0, gives 1. Batch, pallet and time-stamp fields are filled only on these
                    // rows; planned rows leave them at their defaults.
                    itemsCollection.Add(new SingleDeliveryModel()
                    {
                        plannedItemId = deliveryItemActualInfo.planned_delivery_item_id,
                        actualitemId = isImpressBackend ? deliveryItemActualInfo.id : 0,
                        material_number = deliveryItemActualInfo.material_number,
                        barcode = deliveryItemActualInfo.barcode,
                        material_description = deliveryItemActualInfo.material_description,
                        quantityActual =
                            ToTrimmedString(deliveryItemActualInfo.quantity_actual),
                        quantityPlanned = 0,
                        uom = string.IsNullOrEmpty(deliveryItemActualInfo.material_uom) ? deliveryItemActualInfo.uom : deliveryItemActualInfo.material_uom,
                        reasoncode_id = deliveryItemActualInfo.reason_code_id,
                        dangerousGoodFlag = process.isDangerousGood(deliveryItemActualInfo.material_id),
                        isConfirmed = deliveryItemActualInfo.is_confirmed == 0 ? false : true,
                        is_return = deliveryItemActualInfo.is_return,
                        batch_Number = deliveryItemActualInfo.batch_number,
                        vendor_Batch = deliveryItemActualInfo.vendor_batch,
                        material_type = deliveryItemActualInfo.material_type,
                        is_manual = deliveryItemActualInfo.is_scanned == 1 || deliveryItemActualInfo.is_scanned == null
                                        ? 0
                                        : 1,
                        pallet_serial_number = deliveryItemActualInfo.pallet_serial_number,
                        is_palletized = deliveryItemActualInfo.is_palletised,
                        time_stamp = deliveryItemActualInfo.time_stamp
                    });
                }
            }

            //DIFOT
            if (SingleDeliveryInfo.Instance.DifotDoneShowSignature)
            {
                // Runs only after the DIFOT step has set DifotDoneShowSignature. The rows above
                // were built before this block, so they do not carry the reason codes written
                // here; the writes go to the backend item objects and are saved.
                if (SingleDeliveryInfo.Instance.DifotItems != null)
                {
                    // For each DIFOT entry, every actual item with the same material number and
                    // the planned item with the matching id get the entry's reason code and are
                    // saved. When two entries share a material, both save in turn, so the later
                    // entry's code is written last.
                    foreach (var dif in SingleDeliveryInfo.Instance.DifotItems)
                    {

                        foreach (DeliveryItemActual item in deliveryInfo.DeliveryItemActual)
                        {
                            if (item.material_number == dif.MaterialNumber)
                            {
                                item.difot_reason_code_id = dif.ReasonCodeId;
                                // Actual items are saved through the process layer, while planned
                                // items below are saved directly through dataAccessManager.
                                process.CreateDeliveryItemActual(item);
                            }
                        }

                        foreach (DeliveryItemPlanned item in deliveryInfo.DeliveryItemPlanned)
                        {
                            if (item.id == dif.PlannedItemId)
                            {
                                item.difot_reason_code_id = dif.ReasonCodeId;
                                dataAccessManager.UpsertDeliveryItemPlanned(item);
                            }
                        }

                        // Called once per DIFOT entry, not once per matched item, so an entry that
                        // matches no item still triggers the usage update.
                        dataAccessManager.UpdateDifotUsage(dif.ReasonCode);
                    }
                }

                // The selection flag is cleared and the tab switch is requested whenever the DIFOT
                // step is done, even when DifotItems is null.
                SingleDeliveryInfo.Instance.IsDifotItemSelected = false;
                moveToFinaliseTab = true;
            }

            // ICC actual supply counts only rows of type "i" with a non-blank barcode, which
            // leaves out planned rows and any actual row without a barcode. Quantities are strings
            // parsed with the invariant culture, so "2.5" reads as 2.5 regardless of the device
            // locale; e.g. rows "2.5" and "1" give 3.5. DefaultIfEmpty supplies a single "0", so
            // an empty selection yields 0.
            float actualQuantitySupplyICC =
                itemsCollection.Where(x => x.material_type == "i" && x.is_return == 0 && !string.IsNullOrWhiteSpace(x.barcode))
                               .Select(y => y.quantityActual)
                               .DefaultIfEmpty("0")
                               .Sum(z => Convert.ToSingle(z, CultureInfo.InvariantCulture));
            // Same as above for returns. is_return must be exactly 1 here and exactly 0 for
            // supply, so any other value falls outside both totals.
            float actualQuantityReturnICC =
                itemsCollection.Where(x => x.material_type == "i" && x.is_return == 1 && !string.IsNullOrWhiteSpace(x.barcode))
                               .Select(y => y.quantityActual)
                               .DefaultIfEmpty("0")
                               .Sum(z => Convert.ToSingle(z, CultureInfo.InvariantCulture));

            // Types "n" and "h" are totalled together as NICC. Their rows count toward actual when
            // confirmed rather than by barcode; a confirmed planned row passes the filter but only
            // adds its "0".
            float actualQuantitySupplyNICC =
                itemsCollection.Where(x => (x.material_type == "n" || x.material_type == "h") && x.is_return == 0 && x.isConfirmed)
                               .Select(y => y.quantityActual)
                               .DefaultIfEmpty("0")
                               .Sum(z => Convert.ToSingle(z, CultureInfo.InvariantCulture));
            float actualQuantityReturnNICC =
                itemsCollection.Where(x => (x.material_type == "n" || x.material_type == "h") && x.is_return == 1 && x.isConfirmed)
                               .Select(y => y.quantityActual)
                               .DefaultIfEmpty("0")
                               .Sum(z => Convert.ToSingle(z, CultureInfo.InvariantCulture));

            // Planned totals take every row of the type. Actual rows add their quantityPlanned of
            // 0, so only planned rows contribute; e.g. planned ICC supply rows of 10 and 5 give
            // 15. Material types other than "i", "n" and "h" appear in no total.
            float plannedQuantitySupplyICC =
                itemsCollection.Where(x => x.material_type == "i" && x.is_return == 0)
                               .Select(y => y.quantityPlanned)
                               .DefaultIfEmpty(0)
                               .Sum(z => Convert.ToSingle(z, CultureInfo.InvariantCulture));
            float plannedQuantityReturnICC =
                itemsCollection.Where(x => x.material_type == "i" && x.is_return == 1)
                               .Select(y => y.quantityPlanned)
                               .DefaultIfEmpty(0)
                               .Sum(z => Convert.ToSingle(z, CultureInfo.InvariantCulture));

            float plannedQuantitySupplyNICC =
                itemsCollection.Where(x => (x.material_type == "n" || x.material_type == "h") && x.is_return == 0)
                               .Select(y => y.quantityPlanned)
                               .DefaultIfEmpty(0)
                               .Sum(z => Convert.ToSingle(z, CultureInfo.InvariantCulture));
            float plannedQuantityReturnNICC =
                itemsCollection.Where(x => (x.material_type == "n" || x.material_type == "h") && x.is_return == 1)
                               .Select(y => y.quantityPlanned)
                               .DefaultIfEmpty(0)
                               .Sum(z => Convert.ToSingle(z, CultureInfo.InvariantCulture));

            // Overall figures add ICC and NICC, e.g. 3.5 scanned ICC plus 4 confirmed NICC gives
            // actualSupply 7.5.
            float actualSupply = actualQuantitySupplyICC + actualQuantitySupplyNICC;
            float actualReturn = actualQuantityReturnICC + actualQuantityReturnNICC;
            float plannedSupply = plannedQuantitySupplyICC + plannedQuantitySupplyNICC;
            float plannedReturn = plannedQuantityReturnICC + plannedQuantityReturnNICC;

            // GetSingleDeliveryFinalizeOnLoad reads "Items" from a dictionary of this shape.
            Dictionary<string, object> returnValue = new Dictionary<string, object>();
            returnValue.Add("Items", itemsCollection);
            returnValue.Add("Delivery", deliveryInfo);
            returnValue.Add("ActualSupplyICC", actualQuantitySupplyICC);
            returnValue.Add("ActualReturnICC", actualQuantityReturnICC);
            returnValue.Add("ActualSupplyNICC", actualQuantitySupplyNICC);
            returnValue.Add("ActualReturnNICC", actualQuantityReturnNICC);
            returnValue.Add("PlannedSupplyICC", plannedQuantitySupplyICC);
            returnValue.Add("PlannedReturnICC", plannedQuantityReturnICC);
            returnValue.Add("PlannedSupplyNICC", plannedQuantitySupplyNICC);
            returnValue.Add("PlannedReturnNICC", plannedQuantityReturnNICC);
            returnValue.Add("ActualSupply", actualSupply);
            returnValue.Add("ActualReturn", actualReturn);
            returnValue.Add("PlannedSupply", plannedSupply);
            returnValue.Add("PlannedReturn", plannedReturn);
            // True only when the DIFOT block above ran, telling the caller to switch to the
            // finalise tab.
            returnValue.Add("MoveToFinaliseTab", moveToFinaliseTab);
            return returnValue;
        }

        /// <summary>
        /// Builds the finalise tab data from the "Items" list of an input such as the processing
        /// result. A missing key throws KeyNotFoundException. A value that is not a
        /// List&lt;SingleDeliveryModel&gt; becomes null through the as cast and then fails in the
        /// loop.
        /// </summary>
        private Dictionary<string, object> GetSingleDeliveryFinalizeOnLoad(Dictionary<string, object> input)
        {
            List<string> supplyItems = new List<string>();
            List<string> returnItems = new List<string>();
            List<SingleDeliveryModel> itemsCollection = input["Items"] as List<SingleDeliveryModel>;
            foreach (SingleDeliveryModel item in itemsCollection)
            {
                // Maps the type code to a label: "i" to ICC, "n" to NICC, "h" to HG, and anything
                // else to an empty first field.
                string materialType = item.material_type == "i"
                                          ? "ICC"
                                          : item.material_type == "n"
                                                ? "NICC"
                                                : item.material_type == "h"
                                                      ? "HG"
                                                      : string.Empty;
                // A row with is_return 0 goes to the supply list, and a row with any other value
                // goes to the return list.
                if (item.is_return == 0)
                {
                    // Each line reads "label,number,description,actual,planned", e.g.
                    // "ICC,12345,Gloves,3,0" for an actual supply row. Fields are joined as they
                    // are, with no quoting.
                    supplyItems.Add(string.Format("{0},{1},{2},{3},{4}", materialType, item.material_number,
                                                  item.material_description,
                                                  item.quantityActual, item.quantityPlanned

                                      ));
                }
                else
                {
                    returnItems.Add(string.Format("{0},{1},{2},{3},{4}", materialType, item.material_number,
                                                  item.material_description,
                                                  item.quantityActual, item.quantityPlanned

                                       ));
                }
            }

            // Unlike the processing totals, actual sums here take every row of the type, with no
            // barcode or confirmation filter. A row without a barcode, or an unconfirmed NICC row,
            // still counts, so the same items can give different actual figures on the two tabs.
            float actualQuantitySupplyICC =
                itemsCollection.Where(x => x.material_type == "i" && x.is_return == 0)
                               .Select(y => y.quantityActual)
                               .DefaultIfEmpty("0")
                               .Sum(z => Convert.ToSingle(z, CultureInfo.InvariantCulture));
            float actualQuantityReturnICC =
                itemsCollection.Where(x => x.material_type == "i" && x.is_return == 1)
                               .Select(y => y.quantityActual)
                               .DefaultIfEmpty("0")
                               .Sum(z => Convert.ToSingle(z, CultureInfo.InvariantCulture));

            float actualQuantitySupplyNICC =
                itemsCollection.Where(x => (x.material_type == "n" || x.material_type == "h") && x.is_return == 0)
                               .Select(y => y.quantityActual)
                               .DefaultIfEmpty("0")
                               .Sum(z => Convert.ToSingle(z, CultureInfo.InvariantCulture));
            float actualQuantityReturnNICC =
                itemsCollection.Where(x => (x.material_type == "n" || x.material_type == "h") && x.is_return == 1)
                               .Select(y => y.quantityActual)
                               .DefaultIfEmpty("0")
                               .Sum(z => Convert.ToSingle(z, CultureInfo.InvariantCulture));

            // Planned totals are computed the same way as in the processing load, so only planned
            // rows add a non-zero quantityPlanned.
            float plannedQuantitySupplyICC =
                itemsCollection.Where(x => x.material_type == "i" && x.is_return == 0)
                               .Select(y => y.quantityPlanned)
                               .DefaultIfEmpty(0)
                               .Sum(z => Convert.ToSingle(z, CultureInfo.InvariantCulture));
            float plannedQuantityReturnICC =
                itemsCollection.Where(x => x.material_type == "i" && x.is_return == 1)
                               .Select(y => y.quantityPlanned)
                               .DefaultIfEmpty(0)
                               .Sum(z => Convert.ToSingle(z, CultureInfo.InvariantCulture));

            float plannedQuantitySupplyNICC =
                itemsCollection.Where(x => (x.material_type == "n" || x.material_type == "h") && x.is_return == 0)
                               .Select(y => y.quantityPlanned)
                               .DefaultIfEmpty(0)
                               .Sum(z => Convert.ToSingle(z, CultureInfo.InvariantCulture));
            float plannedQuantityReturnNICC =
                itemsCollection.Where(x => (x.material_type == "n" || x.material_type == "h") && x.is_return == 1)
                               .Select(y => y.quantityPlanned)
                               .DefaultIfEmpty(0)
                               .Sum(z => Convert.ToSingle(z, CultureInfo.InvariantCulture));

            // Returns the input item list together with the formatted lines and the eight
            // per-class totals. The combined supply and return totals and MoveToFinaliseTab are
            // not included.
            Dictionary<string, object> returnValue = new Dictionary<string, object>();
            returnValue.Add("Items", itemsCollection);
            returnValue.Add("SupplyItems", supplyItems);
            returnValue.Add("ReturnItems", returnItems);
            returnValue.Add("ActualSupplyICC", actualQuantitySupplyICC);
            returnValue.Add("ActualReturnICC", actualQuantityReturnICC);
            returnValue.Add("ActualSupplyNICC", actualQuantitySupplyNICC);
            returnValue.Add("ActualReturnNICC", actualQuantityReturnNICC);
            returnValue.Add("PlannedSupplyICC", plannedQuantitySupplyICC);
            returnValue.Add("PlannedReturnICC", plannedQuantityReturnICC);
            returnValue.Add("PlannedSupplyNICC", plannedQuantitySupplyNICC);
            returnValue.Add("PlannedReturnNICC", plannedQuantityReturnNICC);

            return returnValue;
        }

    }
}
