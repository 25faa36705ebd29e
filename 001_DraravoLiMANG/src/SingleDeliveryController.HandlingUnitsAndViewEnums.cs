/*
 * Turns the handling units under a pallet into delivery actual items and processing rows, and
 * declares the enums that name the delivery screens, user events and dialog view holders.
 * AddHuDataToActualItem reads the handling-unit hierarchy from the SingleDeliveryInfo singleton
 * and picks either the single selected unit or the pallet with its children. It writes one actual
 * item for each unit not already recorded on that pallet, and creates or confirms a planned item
 * for non-serialised units. Results build up on the SelectedHU object's actual, planned and
 * processing lists, which are returned to the caller in a dictionary.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Draravo.LiMA_NG.Model;
using Draravo.LiMA_NG.DataAccess;
using Draravo.LiMA_NG.Business.DataObjects;
using Draravo.LiMA_NG.Integration;
using Draravo.LiMA_NG.Common;
using System.Threading.Tasks;
using Product = Draravo.LiMA_NG.Business.DataObjects.Product;


namespace Draravo.LiMA_NG
{
    public partial class SingleDeliveryController : LNGControllerBase
    {
        /// <summary>
        /// Expects data to be a Dictionary with the keys PalletID, SelectedHU, ToBreak, DeliveryId
        /// and IsReturn. A missing key throws KeyNotFoundException, which is caught, logged and
        /// rethrown as a plain Exception. Returns FinishWithResult with the message UNKNOWN when
        /// any serialised unit had no material number that could be resolved; otherwise the message
        /// is empty.
        /// </summary>
        public async Task<LNGControllerResult> AddHuDataToActualItem(object data)
        {
            // Declared outside the try so the catch can report the last material number worked on.
            // It stays empty if the failure comes before the first item is built.
            string materialNumber = string.Empty;
            try
            {
                Dictionary<string, object> input = data as Dictionary<string, object>;
                string palletID = input["PalletID"] as string;
                HandlingUnitMapping selectedHU = input["SelectedHU"] as HandlingUnitMapping;

                // The actual and planned lists start empty on each call.
                // singlelstDeliveryProcessingData is not reset, so processing rows from earlier
                // calls stay and new ones are appended after them.
                selectedHU.singleDeliveryItemActual = new List<DeliveryItemActual>();
                selectedHU.singleDeliveryItemPlanned = new List<DeliveryItemPlanned>();

                var actualItems = SingleDeliveryInfo.Instance.HandlingUnits;
                dataAccessManager.GetHandlingUnitItems();
                // Cylinder master records, matched later by serial number to get the material
                // number, batch and expiry of serialised units.
                var cylinderStatus = dataAccessManager.GetCylinderStatusData();

                // The pallet barcode is the serial number of the pallet's ZPAL record with leading
                // zeros removed, e.g. 000045678 becomes 45678. First throws if PalletID has no
                // ZPAL record. An all-zero serial trims to empty, and the barcode then falls back
                // to PalletID itself.
                string palletbarcode = actualItems.First(x => x.internal_hu_number == palletID && x.packaging_material_type == "ZPAL").serial_number.TrimStart('0');
                if (string.IsNullOrEmpty(palletbarcode))
                {
                    palletbarcode = palletID;
                }
                // The stored broken flag of the pallet record, an int compared with 1 below. It is
                // separate from the caller's ToBreak request.
                int IsHuBroken = actualItems.First(x => x.internal_hu_number == palletID).is_broken;

                bool isHuBroken = Convert.ToBoolean(input["ToBreak"]);
                string deliveryId = input["DeliveryId"] as string;
                int isReturn = Convert.ToInt32(input["IsReturn"]);
                bool unknown = false;
                List<HandlingUnitMapping> selectedHUs = new List<HandlingUnitMapping>();
                // A pallet that is already broken, or one the caller asks to break, is handled one
                // unit at a time, so only the selected unit is processed.
                if (isHuBroken || IsHuBroken == 1)
                {
                    selectedHUs.Add(selectedHU);
                    // On the first break, every direct child of the pallet is flagged broken and
                    // persisted. Later calls then take this branch through the stored flag, even
                    // without ToBreak.
                    if (IsHuBroken != 1)
                    {
                        foreach (var actualItem in actualItems.Where(x => x.higher_level_handling_unit == palletID).ToList())
                        {
                            actualItem.is_broken = 1;
                            dataAccessManager.UpdateHandlingUnitMapping(actualItem);
                        }
                    }

                }
                else
                {
                    // Unbroken pallet: all direct children are taken, then the children of any
                    // nested ZPAL or ZNIC unit one level further down, and last the pallet record
                    // itself. This writes the whole pallet in one call.
                    selectedHUs = actualItems.Where(x => x.higher_level_handling_unit == palletID).ToList();

                    List<HandlingUnitMapping> cylinderlist = new List<HandlingUnitMapping>();
                    foreach (var pal in selectedHUs)
                    {
                        if (pal.packaging_material_type == "ZPAL" || pal.packaging_material_type == "ZNIC")
                        {
                            foreach (var cy in actualItems.Where(x => x.higher_level_handling_unit == pal.internal_hu_number).ToList())
                            {
                                cylinderlist.Add(cy);
                            }
                        }
                    }
                    selectedHUs.AddRange(cylinderlist);
                    selectedHUs.Add(actualItems.First(x => x.internal_hu_number == palletID));
                }

                // When the selected unit is itself a pallet or NIC with a parent, the parent
                // record's own higher_level_handling_unit is cleared, in memory only. First throws
                // if the parent is not in HandlingUnits.
                if (selectedHU.packaging_material_type == "ZPAL" || selectedHU.packaging_material_type == "ZNIC")
                {
                    if (!string.IsNullOrEmpty(selectedHU.higher_level_handling_unit))
                    {
                        actualItems.First(x => x.internal_hu_number == selectedHU.higher_level_handling_unit).higher_level_handling_unit = string.Empty;
                    }
                }

                // Existing actual items are read once, before the loop. Rows upserted inside this
                // loop are therefore not seen by the duplicate check below.
                var items = dataAccessManager.GetDeliveryItemActualsByDeliveryID(dataAccessManager.GetDeliveryId(deliveryId));
                foreach (var huitem in selectedHUs)
                {
                    string ICCMaterialNo = string.Empty;
                    // ZNIC units are set to non-serialised with quantity 1 on the shared in-memory
                    // object. Every later branch then treats them as one non-serialised item.
                    if (huitem.packaging_material_type == "ZNIC")
                    {
                        huitem.material_type = "n";
                        huitem.quantity = 1;
                    }

                    CylinderMaster cylinder = null;
                    // For serialised units the material number comes first from the cylinder
                    // master matched on the zero-trimmed serial, then from the unit's own material
                    // number. A ZPAL with neither is skipped. Any other unit is recorded as
                    // UNKNOWN and flags the result.
                    if (huitem.material_type == "i")
                    {
                        cylinder = cylinderStatus.FirstOrDefault(x => x.serial_number.TrimStart('0') == huitem.serial_number.TrimStart('0'));

                        if (cylinder != null && huitem.packaging_material_type != "ZNIC")
                        {
                            ICCMaterialNo = cylinder.material_number.TrimStart('0');
                        }
                        else if (!string.IsNullOrEmpty(huitem.material_number))
                        {
                            ICCMaterialNo = huitem.material_number.TrimStart('0');
                        }
                        else
                        {
                            if (huitem.packaging_material_type == "ZPAL")
                            {
                                continue;
                            }
                            ICCMaterialNo = "UNKNOWN";
                            unknown = true;
                        }
                    }

                    //when we check for NICC item and not able to find the package, we will use huitem.material_number instead of empty string
                    if (!items.Any(x => x.pallet_serial_number == palletbarcode
                    && (x.barcode == huitem.serial_number.TrimStart('0') || huitem.packaging_material_type == "ZNIC")
                    && (x.material_id.ToString() == huitem.material_number.TrimStart('0') || x.material_id.ToString() == ICCMaterialNo || x.material_id.ToString() == huitem.packaging_material.TrimStart('0'))
                    && (x.material_type == "i" || x.batch_number == huitem.batch_number)
                    ))
                    {
                        // Reached only when no existing row on this pallet matches all of these:
                        // the barcode (any barcode counts for ZNIC), one of the candidate material
                        // numbers, and either a serialised type or the same batch. Serialised
                        // units use the ICC number. ZNIC units, and units without a material
                        // number, use packaging_material, e.g. 000777 gives 777. Other units use
                        // material_number.
                        materialNumber = huitem.material_type == "i" ? ICCMaterialNo : huitem.packaging_material_type == "ZNIC" || string.IsNullOrEmpty(huitem.material_number) ? huitem.packaging_material.TrimStart('0') : huitem.material_number.TrimStart('0');
                        if (huitem.material_type == "n")
                        {
                            var product = await Product.GetProductByNumber(materialNumber, true, true, new Material() { icc_container = 0, material_type = "01" }, false);
                            // The delivery id for the planned-item lookup is resolved from
                            // deliveryNumber, not from the DeliveryId input that the actual item
                            // uses.
                            var dbMaterialID = dataAccessManager.GetDeliveryId(deliveryNumber);
                            var plandItemId = dataAccessManager.GetDeliveryItemPlannedIdByMaterialID(product.Id, dbMaterialID, isReturn, "n");
                            // -1 means no planned item exists for this product, delivery and
                            // direction. One is then created with the unit's quantity and added to
                            // the processing list, and both are recorded on the selected unit.
                            if (plandItemId == -1)
                            {

                                Dictionary<string, object> dic = new Dictionary<string, object>
                                {
                                    { "MaterialNumber", materialNumber },
                                    {"IsScanned",0},
                                    {"DeliveryId",dbMaterialID},
                                    {"IsReturn", isReturn },
                                    {"Quantity", huitem.quantity.ToString()},
                                    {"ExpandedGroup", 1}

                                };
                                var plannedItem = await CreatePlannedItem(dic);
                                var pl = await AddMaterialToProcessingList(plannedItem, 1, null, isReturn, true);

                                selectedHU.singlelstDeliveryProcessingData.Add(pl);
                                selectedHU.singleDeliveryItemPlanned.Add(plannedItem);
                                plandItemId = plannedItem.id;
                                plannedItem = null;
                            }
                            else
                            {
                                // An existing planned item is flagged confirmed on the object that
                                // is returned. The stored flag is written by the update after this
                                // branch.
                                var plan = dataAccessManager.GetDeliveryItemPlannedByMaterialID(product.Id, dbMaterialID, isReturn);
                                plan.is_quantity_confirmed = 1;
                                selectedHU.singleDeliveryItemPlanned.Add(plan);
                                // The processing row for this material and direction is confirmed
                                // when one is present.
                                var processingRow = selectedHU.singlelstDeliveryProcessingData.FirstOrDefault(x => x.material_number != null && x.material_number.TrimStart('0') == materialNumber && x.is_return == isReturn);
                                if (processingRow != null)
                                {
                                    processingRow.isConfirmed = true;
                                }
                            }

                            // Runs for both branches, with either the new or the existing planned
                            // id.
                            dataAccessManager.UpdateDeliveryItemPlannedConfirmation(plandItemId, true);


                        }
                        // The new id is the current key value plus one, e.g. 41 gives 42. It is
                        // also used as the actualitemId of the processing row built below.
                        int maxActualId = this.dataAccessManager.GetPrimaryKeyValue("DeliveryItemActual");
                        int actualId = ++maxActualId;
                        var newActualItem = new DeliveryItemActual();
                        newActualItem.id = actualId;
                        newActualItem.material_number = materialNumber;
                        var materialDetails = new Material() { material_type = huitem.material_type };

                        var _product = await Product.GetProductByNumber(newActualItem.material_number, true, huitem.isScanned, materialDetails, false);
                        newActualItem.material_id = _product.Id;
                        newActualItem.material_type = huitem.material_type;
                        newActualItem.barcode = huitem.material_type == "n" ? string.Empty : huitem.serial_number.TrimStart('0');
                        newActualItem.delivery_id = dataAccessManager.GetDeliveryId(deliveryId);
                        newActualItem.planned_delivery_item_id = -1;

                        // Serialised units and ZNIC units count as one each. Other units keep
                        // their quantity, e.g. a 12-unit carton stays 12.
                        if (huitem.material_type != "i" && huitem.packaging_material_type != "ZNIC")
                        {
                            newActualItem.quantity_actual = huitem.quantity.ToString();
                        }
                        else
                        {
                            newActualItem.quantity_actual = "1";
                        }


                        // Only ZPAL records get PAL. Every other packaging type, ZNIC included,
                        // keeps the unit's qty_uom.
                        if (huitem.packaging_material_type != "ZPAL")
                        {
                            newActualItem.uom = huitem.qty_uom;
                        }
                        else if (huitem.packaging_material_type == "ZNIC")
                        {
                            newActualItem.uom = "NIC";
                        }
                        else
                        {
                            newActualItem.uom = "PAL";
                        }

                        newActualItem.is_scanned = huitem.isScanned ? 1 : 0;

                        newActualItem.is_return = isReturn;
                        newActualItem.variable_volume = 0;
                        newActualItem.material_description = _product != null ? _product.Description : string.Empty;
                        newActualItem.time_stamp = DateTime.Now.ToString();
                        newActualItem.is_palletised = 1;
                        newActualItem.pallet_serial_number = palletbarcode;
                        // Non-serialised items are saved already confirmed, in line with the
                        // planned-item confirmation above.
                        if (huitem.material_type == "n")
                        {
                            newActualItem.is_confirmed = 1;
                        }

                        // Serialised units with a cylinder take its batch and the date from
                        // FindMinDateForExpiryCheck. A null date becomes DateTime.MinValue; the
                        // check catches its formatted date, so expiry_date stays unset. Other
                        // units take their own batch and the part of batch_expiry_date before the
                        // T.
                        if (huitem.material_type == "i" && cylinder != null)
                        {
                            newActualItem.batch_number = string.IsNullOrEmpty(cylinder.batch_number) ? string.Empty : cylinder.batch_number;
                            DateTime date = this.FindMinDateForExpiryCheck(cylinder) ?? DateTime.MinValue;
                            string datestring = date.ToString("yyyy-MM-dd");
                            if (!datestring.Contains("0001-01-01"))
                            {
                                newActualItem.expiry_date = datestring;
                            }
                        }
                        else
                        {
                            newActualItem.batch_number = huitem.batch_number;
                            newActualItem.expiry_date = huitem.batch_expiry_date.Split('T')[0];
                        }

                        dataAccessManager.UpsertDeliveryItemActual(newActualItem);
                        // Each serialised item raises the shared scanned-barcode count on the
                        // singleton and sets the delivery's serial material sync value to 0.
                        if (newActualItem.material_type.Equals("i"))
                        {
                            SingleDeliveryInfo.Instance.ScannedBarcodeCount = ++SingleDeliveryInfo.Instance.ScannedBarcodeCount;
                            dataAccessManager.UpdateSerialMaterialSync(newActualItem.delivery_id, 0);
                        }

                        selectedHU.singleDeliveryItemActual.Add(newActualItem);
                        // The processing row mirrors the saved actual item, with plannedItemId -1,
                        // planned quantity 0 and is_manual set to the inverse of isScanned.
                        SingleDeliveryModel processingItem = new SingleDeliveryModel();

                        processingItem.plannedItemId = -1;
                        processingItem.actualitemId = actualId;
                        processingItem.material_number = materialNumber;
                        processingItem.barcode = huitem.material_type == "n" ? string.Empty : huitem.serial_number.TrimStart('0');

                        processingItem.material_description = _product != null ? _product.Description : string.Empty;
                        if (huitem.material_type != "i" && huitem.packaging_material_type != "ZNIC")
                        {
                            processingItem.quantityActual = huitem.quantity.ToString();
                        }
                        else
                        {
                            processingItem.quantityActual = "1";
                        }

                        processingItem.quantityPlanned = 0;
                        processingItem.reasoncode_id = -1;

                        if (huitem.material_type == "n")
                        {
                            processingItem.isConfirmed = true;
                        }
                        processingItem.is_return = isReturn;

                        if (huitem.packaging_material_type != "ZPAL")
                        {
                            processingItem.uom = huitem.qty_uom;
                        }
                        else if (huitem.packaging_material_type == "ZNIC")
                        {
                            processingItem.uom = "NIC";
                        }
                        else
                        {
                            processingItem.uom = "PAL";
                        }
                        processingItem.material_type = huitem.material_type;

                        processingItem.is_manual = huitem.isScanned ? 0 : 1;
                        processingItem.time_stamp = DateTime.Now.ToString();
                        processingItem.batch_Number = newActualItem.batch_number;
                        processingItem.is_palletized = 1;
                        processingItem.pallet_serial_number = palletbarcode;
                        selectedHU.singlelstDeliveryProcessingData.Add(processingItem);

                        newActualItem = null;
                    }
                }
                // Processing rows whose material number is the string 0 are dropped before the
                // list is returned.
                selectedHU.singlelstDeliveryProcessingData.RemoveAll(x => x.material_number == "0");
                // Called with 0 and P for deliveryNumber once all selected units are written.
                dataAccessManager.UpdateCanceledDeliveryStatus(0, "P", deliveryNumber);
                var result = new Dictionary<string, object>
                {
                    { "CurrentItems", selectedHU.singlelstDeliveryProcessingData }, {"IsReturn", isReturn },
                    { "ActualItems", selectedHU.singleDeliveryItemActual },
                    { "PlannedItems", selectedHU.singleDeliveryItemPlanned }
                };

                return GetControllerResult(LNGControllerResult.ResultCode.FinishWithResult, unknown ? "UNKNOWN" : string.Empty, result);
            }
            catch (Exception ex)
            {
                // The original exception is only logged. The rethrown Exception carries just the
                // last material number as its message and has no inner exception.
                NGLog.Logger().Error(ex, "Exception");
                throw new Exception(materialNumber);
            }
        }

        /// <summary>
        /// Members take implicit values 0 to 12 in declaration order, so inserting one shifts the
        /// numbers of every member after it.
        /// </summary>
        public enum DeliveryView
        {
            Download,
            CustomerPreview,
            CustomerDeliveryDetails,
            Processing,
            DueList,
            AddMaterial,
            SelectMaterial,
            BatchManagement,
            DIFOTSummery,
            AddMaterialForIcc,
            BarcodeResolution,
            ValidateLoadTable,
            ValidateNICCMaterial
        }

        /// <summary>
        /// Implicit values follow declaration order, including the processing-screen modes after
        /// UpDateActualItem. Inserting a member shifts the numbers of all later ones.
        /// </summary>
        public enum DeliveryUserEvent
        {
            Submit,
            Cancel,
            AnswerYes,
            AnswerNo,
            ConfigurePrinter,
            CheckADR,
            SelectADR,
            ProcessADR,
            PrintADR,
            DeleteADR,
            SelectLayoutType,
            CustomerPreview,
            PrintPreview,
            CreateItems,
            ReadItems,
            UpdateItems,
            DeleteItems,
            ValidateItem,
            ProcessItem,
            ValidateAndSaveItem,
            OnlineContainerCheck,
            ValidateBatch,
            FinalizeDelivery,
            OnFocuschangeMaterial,
            OnFocuschangeQuantity,
            CustomerDetails,
            UploadDelivery,
            ChangeDeliveryStatus,
            DeleteDelivery,
            GetDeliveryItemPlanned,
            GetMaterialNumber,
            GetMaterialDescription,
            SaveNICCBatchData,
            UpdateAndGenerateTranscation,
            UpdateDeliveryStatus,
            ProcessDeleteList,
            DeleteHUItem,
            ProcessHUDelete,
            DataAccuracyCheckForHU,
            UpdateHuData,
            IsDeliverySynced,
            GetSerialMaterialCall,
            OnBackPressed,
            Update,
            InsertorUpdateCylinderMaster,
            BreakPalletForBlockAndRecall,
            FillDataForBarcode,
            TriggerGetSerialCall,
            UpDateActualItem,
            // Modes the processing screen passes by name besides the ones above.
            Material,
            Barcode,
            Batch,
            Quantity,
            ActualQuantity,
            ActualItems,
            CheckQuantity,
            AccuracyCheck,
            ValidateDecimal,
            ValidateSubmit,
            SubmitMode,
            Finalize
        }

        /// <summary>
        /// Barcode through MaterialNumber take the values 0 to 3.
        /// </summary>
        public enum DeliveryUIVIewHolder
        {
            Barcode,
            ConfirmBarcode,
            MismatchBarcode,
            MaterialNumber,
            // The names the add barcode dialog uses for the members above.
            BarcodeMismatch = MismatchBarcode,
            Prod = MaterialNumber
        }
    }
}
