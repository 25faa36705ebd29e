/*
 * Checks a scanned handling unit against cylinder status, expiry dates and planned quantities for
 * the current trip delivery, and records accepted ICC and service barcodes.
 * ProcessDataAccuracyCheckForHU finds the selected unit in the shared
 * TripDeliveryInfo.Instance.handlingUnits list and, unless skipped, classifies pallet children or
 * a single cylinder by recall and expiry. It then copies the DTO's counters onto the mapping
 * through MapHuInfo and returns a result whose owner string tells the caller which screen or step
 * follows. ProcessAddSupplyMaterial and ProcessTempBarcode compare actual-plus-one against planned
 * quantities before AddICCBarcodeToDelivery records an item. The DTO passed in is changed in place
 * and handed back, and each recorded ICC barcode bumps
 * TripDeliveryInfo.Instance.ScannedBarcodeCount.
 */
using System;

namespace Draravo.LiMA_NG
{
    public partial class TripDeliveryController : LNGControllerBase
    {
        /// <summary>
        /// Expects data to be a Dictionary&lt;string, object&gt; holding a
        /// TripDeliveryProcessingDto under "SelectedHU" and a bool-convertible value under
        /// "CheckForUnplannedItems". The checks run in a fixed order and the first outcome that
        /// applies returns: recall/expiry blocking, then bundles ("BundleBarcode"), then the
        /// general "PalletBarcode" or "CylinderBarcode" result with its flags.
        /// </summary>
        private LNGControllerResult ProcessDataAccuracyCheckForHU(object data)
        {
            Draravo.LiMA_NG.Common.TripDeliveryProcessingDto processData;
            var inputData = data as System.Collections.Generic.Dictionary<string, object>;
            processData = inputData["SelectedHU"] as Draravo.LiMA_NG.Common.TripDeliveryProcessingDto;
            var handlingUnitsList = Draravo.LiMA_NG.Common.TripDeliveryInfo.Instance.handlingUnits;
            // First throws InvalidOperationException when no entry has the selected internal HU
            // number, so the caller must pass an HU that exists in the trip's handling unit list;
            // later lookups on the same number rely on this.
            Draravo.LiMA_NG.Model.HandlingUnitMapping processingData = System.Linq.Enumerable.First(handlingUnitsList, (Draravo.LiMA_NG.Model.HandlingUnitMapping s) => s.internal_hu_number == processData.SelectedHU);
            System.Collections.Generic.List<string> Recall;
            System.Collections.Generic.List<string> CylinderMaintenanceExpiry;
            System.Collections.Generic.List<string> RecallandExpiry;
            System.Collections.Generic.List<string> Expiry;
            Recall = new System.Collections.Generic.List<string>();
            RecallandExpiry = new System.Collections.Generic.List<string>();
            Expiry = new System.Collections.Generic.List<string>();
            System.Collections.Generic.List<Draravo.LiMA_NG.Model.CylinderMaster> allCylinders = new System.Collections.Generic.List<Draravo.LiMA_NG.Model.CylinderMaster>();
            // Read once and reused by every inspection-date check below; when it is false,
            // next-inspection dates are ignored and only status and expiry dates count.
            System.Boolean isChecked = Draravo.LiMA_NG.Business.ConfigurationManager.Instance.checkByKeyInSection("LiMATrip", "CheckCylinderMaintenanceDate", "Yes");
            System.Collections.Generic.Dictionary<string, object> expiryItemdict;
            // When skipCylinderDateExpiry is set the whole blocking pass is bypassed and
            // allCylinders stays empty, so the second pass further down fetches cylinder data
            // itself.
            if (!processData.skipCylinderDateExpiry)
            {
                CylinderMaintenanceExpiry = new System.Collections.Generic.List<string>();
                // Loaded here so the later flag pass can reuse the same list instead of querying
                // again.
                allCylinders = dataAccessManager.GetCylinderStatusData();
                // "ZPAL" and "ZNIC" units are handled as containers whose child entries are
                // checked together; any other packaging type takes the single-item path in the
                // else branch.
                if ((processingData.packaging_material_type == "ZPAL") || (processingData.packaging_material_type == "ZNIC"))
                {
                    if (!processData.IsReturn)
                    {
                        // Only unbroken containers on a non-return scan collect the four lists;
                        // broken ones and returns fall through without blocking.
                        if ((processingData.is_broken == 0))
                        {
                            // Children are the entries whose higher_level_handling_unit equals the
                            // selected HU number.
                            var palletItems = System.Linq.Enumerable.Where(handlingUnitsList, (Draravo.LiMA_NG.Model.HandlingUnitMapping s) => s.higher_level_handling_unit == processData.SelectedHU);
                            foreach (Draravo.LiMA_NG.Model.HandlingUnitMapping unitMapping in palletItems)
                            {
                                // Children with material_type "i" are matched to cylinder master
                                // records by serial; all other children are judged only by their
                                // own batch expiry date.
                                if ((unitMapping.material_type == "i"))
                                {

                                    foreach (Draravo.LiMA_NG.Model.CylinderMaster cylinderMaster in allCylinders)
                                    {
                                        // Serials are compared with leading zeros stripped, so
                                        // "000123" and "123" match; every matching master record
                                        // is evaluated, so duplicate records can add the same
                                        // serial more than once.
                                        if ((cylinderMaster.serial_number.TrimStart(new char[] {
                                                '0'
                                            }) == unitMapping.serial_number.TrimStart(new char[] {
                                                '0'
                                            })))
                                        {
                                            // A null result means no date applies, which makes
                                            // every expiry test below false for this cylinder.
                                            System.Nullable<System.DateTime> minDateToCheck = FindMinDateForExpiryCheck(cylinderMaster);
                                            // Each match lands in at most one list: status other
                                            // than "01" and due gives RecallandExpiry, status
                                            // other than "01" alone gives Recall, status "01" and
                                            // due gives Expiry, and status "01" with an overdue
                                            // inspection gives CylinderMaintenanceExpiry. For
                                            // example status "05" with a minimum date of yesterday
                                            // goes to RecallandExpiry.
                                            if (cylinderMaster.sub_status_code != "01" && minDateToCheck.HasValue && minDateToCheck.Value <= System.DateTime.Now)
                                            {
                                                RecallandExpiry.Add(unitMapping.serial_number.TrimStart(new char[] {
                                                '0'
                                            }));  
                                            }
                                            else
                                            {
                                                // Reached when the status is "01" or no expiry date
                                                // is due, so a status other than "01" here means
                                                // recall without expiry.
                                                if ((cylinderMaster.sub_status_code != "01"))
                                                {
                                                    Recall.Add(unitMapping.serial_number.TrimStart(new char[] {
                                                    '0'
                                                })); 

                                                }
                                                else
                                                {
                                                    // Check for main cylider content expiry
                                                    if (minDateToCheck.HasValue && minDateToCheck.Value <= System.DateTime.Now)
                                                    {
                                                        // Status is "01" here, so this records a pure
                                                        // content expiry by stripped serial.
                                                        Expiry.Add(unitMapping.serial_number.TrimStart(new char[] {
                                                        '0'
                                                    })); 

                                                    }
                                                    else
                                                    {
                                                        // DVBSDEVTWO-27291 - Condition to check for cylinder inspection date
                                                        if (isChecked && !string.IsNullOrEmpty(cylinderMaster.cylinder_inspection_date_next) && !cylinderMaster.cylinder_inspection_date_next.Contains("0001-01-01") && (Convert.ToDateTime(cylinderMaster.cylinder_inspection_date_next) <= DateTime.Now))
                                                        {
                                                            // Added only when isChecked is true and the next
                                                            // inspection date is non-empty, does not contain the
                                                            // "0001-01-01" default, and parses to a time not
                                                            // after now; Convert.ToDateTime throws
                                                            // FormatException on an unparsable string.
                                                            CylinderMaintenanceExpiry.Add(unitMapping.serial_number.TrimStart(new char[] {
                                                            '0'
                                                        })); 

                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    // Expiry Message: Check for bundle items expiry  
                                    if (!string.IsNullOrEmpty(unitMapping.batch_expiry_date) && !unitMapping.batch_expiry_date.Contains("0001-01-01") && (Convert.ToDateTime(unitMapping.batch_expiry_date) <= DateTime.Now))
                                    {
                                        // Non-cylinder children are recorded by material number
                                        // rather than serial, so the Expiry list can hold a mix of
                                        // serials and material numbers.
                                        Expiry.Add(unitMapping.material_number.TrimStart(new char[] {
                                        '0'
                                    })); 

                                    }
                                }
                            }

                            // Any non-empty list stops processing with "RecallandBlock"; the
                            // payload carries the mapping before MapHuInfo has run, the pallet's
                            // own HU number and all four lists under the key names the receiving
                            // view reads.
                            if ((Recall.Count > 0) || (Expiry.Count > 0) || (RecallandExpiry.Count > 0) || (CylinderMaintenanceExpiry.Count > 0))
                            {
                                System.Collections.Generic.Dictionary<string, object> keyValuePair = new System.Collections.Generic.Dictionary<string, object>();
                                keyValuePair.Add("SelectedHU", processingData);
                                keyValuePair.Add("PalletID", processingData.internal_hu_number);
                                keyValuePair.Add("Recall", Recall);
                                keyValuePair.Add("Expiry", Expiry);
                                keyValuePair.Add("RecallandExpiry", RecallandExpiry);
                                keyValuePair.Add("ExpiredCylinderMaintainenceDate", CylinderMaintenanceExpiry);
                                expiryItemdict = keyValuePair;
                                return GetControllerResult(LNGControllerResult.ResultCode.FinishWithResult, "RecallandBlock", expiryItemdict);
                            }
                        }
                    }

                }
                else
                { //BOTTLE SCANNED
                    // The single-item path runs only for non-return scans whose material_type is
                    // not "n".
                    if (!processData.IsReturn)
                    {
                        if ((processingData.material_type != "n"))
                        {
                            // The first master record whose stripped serial matches decides the
                            // outcome and returns at once; if none matches, processing continues
                            // normally.
                            foreach (Draravo.LiMA_NG.Model.CylinderMaster today in allCylinders)
                            {
                                if (today.serial_number.TrimStart(new char[] {
                                '0'
                            }) == processingData.serial_number.TrimStart(new char[] {
                                '0'
                            }))
                                {
                                    // Recall takes priority: any status other than "01" returns
                                    // "RecallItem" with no payload before any date is looked at.
                                    if ((today.sub_status_code != "01"))
                                    {
                                        return GetControllerResult(LNGControllerResult.ResultCode.FinishWithResult, "RecallItem", null);
                                    }

                                    // DVBSDEVTWO-27621
                                    System.DateTime? minDateToCheck = FindMinDateForExpiryCheck(today);
                                    // A due minimum date returns "ExpiryItem"; otherwise an
                                    // overdue inspection (same rules as the pallet pass) returns
                                    // "CylinderDateExpiryItem" with the original input dictionary
                                    // as payload.
                                    if (minDateToCheck.HasValue && minDateToCheck.Value <= System.DateTime.Now)
                                    {
                                        return GetControllerResult(LNGControllerResult.ResultCode.FinishWithResult, "ExpiryItem", null);
                                    }
                                    else
                                    {
                                        // DVBSDEVTWO-27291 - Condition to check for cylinder inspection date
                                        if (isChecked && !string.IsNullOrEmpty(today.cylinder_inspection_date_next) && !today.cylinder_inspection_date_next.Contains("0001-01-01") && (Convert.ToDateTime(today.cylinder_inspection_date_next) <= DateTime.Now))
                                        {
                                            // CylinderMaintenanceExpiry Message
                                            return GetControllerResult(LNGControllerResult.ResultCode.FinishWithResult, "CylinderDateExpiryItem", data);
                                        }

                                    }
                                }
                            }
                        }
                    }

                }
            }

            // Runs only when no blocking result was returned, so the result dictionaries below
            // carry the DTO's counters and tripdelivery, which the delivery comparison further
            // down depends on.
            processingData = MapHuInfo(processData, processingData);
            // The dictionary indexer throws KeyNotFoundException if the caller left out
            // "CheckForUnplannedItems".
            System.Boolean checkForUnplannedItems = System.Convert.ToBoolean(inputData["CheckForUnplannedItems"]);
            System.String barcodeForExistingPallet;
            // Bundles return here without the delivery lookup or flags; PalletID is the internal
            // number of the first entry whose parent is the selected HU, or null when it has no
            // children.
            if ((processingData.packaging_material_type == "ZBUN"))
            {
                barcodeForExistingPallet = System.Linq.Enumerable.FirstOrDefault(handlingUnitsList, (Draravo.LiMA_NG.Model.HandlingUnitMapping s) => s.higher_level_handling_unit == processData.SelectedHU)?.internal_hu_number;
                System.Collections.Generic.Dictionary<string, object> keyValuePair = new System.Collections.Generic.Dictionary<string, object>();
                keyValuePair.Add("SelectedHU", processingData);
                keyValuePair.Add("PalletID", barcodeForExistingPallet);
                expiryItemdict = keyValuePair;
                return GetControllerResult(LNGControllerResult.ResultCode.FinishWithResult, "BundleBarcode", expiryItemdict);
            }

            // The delivery is looked up by the trip delivery's number; a null
            // force_pallet_individual_scan is reported as 0 under "SpecialInstruction".
            var delivery = Draravo.LiMA_NG.DataAccess.DataAccessManager.GetDeliveryByNumber(processData.TripDelivery.delivery_number);
            // DVBSDEVTWO-28527 - Special Instruction Code from Get Delivery
            System.Int32 specialInstructionkey = delivery.force_pallet_individual_scan.HasValue ? delivery.force_pallet_individual_scan.Value : 0;
            System.String palletID;
            System.Boolean isRecallOrExpiry = false;
            // For unbroken units that are not "ZPAL"/"ZNIC", PalletID is the selected unit's
            // parent and its children are rechecked to set a single RecallandExpiry flag instead
            // of lists; broken units and containers only get their parent in the else branch.
            if (processingData.is_broken != 1 && processingData.packaging_material_type != "ZPAL" && processingData.packaging_material_type != "ZNIC")
            {
                // Uses the same HU number as the First call at the top, so a matching entry exists
                // here and only its parent may be null.
                palletID = System.Linq.Enumerable.FirstOrDefault(handlingUnitsList, (Draravo.LiMA_NG.Model.HandlingUnitMapping s) => s.internal_hu_number == processData.SelectedHU)?.higher_level_handling_unit;
                var childUnits = System.Linq.Enumerable.Where(handlingUnitsList, (Draravo.LiMA_NG.Model.HandlingUnitMapping s) => s.higher_level_handling_unit == processData.SelectedHU);
                foreach (Draravo.LiMA_NG.Model.HandlingUnitMapping huMapping in childUnits)
                {
                    if (huMapping.material_type == "i")
                    {
                        // Fetches cylinder data only when the first pass did not load it (skipped)
                        // or it came back empty.
                        if ((allCylinders.Count <= 0))
                        {
                            allCylinders = dataAccessManager.GetCylinderStatusData();
                        }

                        // The breaks inside this loop leave only the cylinder loop; the outer
                        // child loop keeps running, but isRecallOrExpiry is never reset once true.
                        foreach (Draravo.LiMA_NG.Model.CylinderMaster cylinderMaster in allCylinders)
                        {

                            if ((cylinderMaster.serial_number.TrimStart(new char[] {
                                '0'
                            }) == huMapping.serial_number.TrimStart(new char[] {
                                '0'
                            })))
                            {
                                System.Nullable<System.DateTime> minDateToCheck = FindMinDateForExpiryCheck(cylinderMaster);
                                // Same four-way classification as the blocking pass, collapsed
                                // into one flag: any recall, due date or overdue inspection sets
                                // it.
                                if (cylinderMaster.sub_status_code != "01" && minDateToCheck.HasValue && minDateToCheck.Value <= System.DateTime.Now)
                                {
                                    isRecallOrExpiry = true;
                                    break;
                                }
                                else
                                {
                                    if (cylinderMaster.sub_status_code != "01")
                                    {
                                        isRecallOrExpiry = true;
                                        break;
                                    }
                                    else
                                    {
                                        if (minDateToCheck.HasValue && minDateToCheck.Value <= System.DateTime.Now)
                                        {
                                            isRecallOrExpiry = true;
                                            break;
                                        }
                                        else
                                        {
                                            // DVBSDEVTWO-27291 - Condition to check for cylinder inspection date
                                            if (isChecked && !string.IsNullOrEmpty(cylinderMaster.cylinder_inspection_date_next) && !cylinderMaster.cylinder_inspection_date_next.Contains("0001-01-01") && (Convert.ToDateTime(cylinderMaster.cylinder_inspection_date_next) <= DateTime.Now))
                                            {
                                                isRecallOrExpiry = true;
                                                break;
                                            }

                                        }
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        // Expiry Message: Check for bundle items expiry   
                        if (!string.IsNullOrEmpty(huMapping.batch_expiry_date) && !huMapping.batch_expiry_date.Contains("0001-01-01") && (Convert.ToDateTime(huMapping.batch_expiry_date) <= DateTime.Now))
                        {
                            isRecallOrExpiry = true;
                            break;
                        }
                    }
                }
            }
            else
            {
                // The selected HU number matched an entry at the top of the method, so First finds
                // the same parent as the FirstOrDefault above would.
                System.Collections.Generic.IEnumerable<Draravo.LiMA_NG.Model.HandlingUnitMapping> selectedUnits = System.Linq.Enumerable.Where(handlingUnitsList, (Draravo.LiMA_NG.Model.HandlingUnitMapping s) => s.internal_hu_number == processData.SelectedHU);
                var higherLevelUnits = System.Linq.Enumerable.Select(selectedUnits, (Draravo.LiMA_NG.Model.HandlingUnitMapping s) => s.higher_level_handling_unit);
                palletID = System.Linq.Enumerable.First(higherLevelUnits);
            }

            System.Boolean isFullEmptyExchangeScanned = false;
            System.Boolean isQuantity = false;
            System.Boolean rtnItemAssignedToDiffDelivery = false;
            System.Boolean isRtnItemScanned = false;
            // Without a delivery number on the mapping, HasUnplannedItems, FullEmptyKey,
            // AssignedToDiffDelivery and CheckQuantity all stay false.
            if (!System.String.IsNullOrEmpty(processingData.delivery_number))
            {
                // tripdelivery was set by MapHuInfo, so this flags a unit whose delivery differs
                // from the current delivery and whose stripped number also differs from the
                // stripped shipment number. For example "00045" against delivery "00046" and
                // shipment "45" is not flagged, because "45" equals "45".
                if ((processingData.delivery_number != processingData.tripdelivery.delivery_number && processingData.delivery_number.TrimStart(new char[] {
                        '0'
                    }) != Draravo.LiMA_NG.Common.TripDeliveryInfo.Instance.shipmentNumber.TrimStart(new char[] {
                        '0'
                    })))
                {
                    rtnItemAssignedToDiffDelivery = true;
                }

                System.Collections.Generic.IEnumerable<Draravo.LiMA_NG.Model.HandlingUnitMapping> huMappingsForSelectedPallete = System.Linq.Enumerable.Where(handlingUnitsList, (Draravo.LiMA_NG.Model.HandlingUnitMapping s) => s.internal_hu_number == processData.SelectedHU);
                System.Collections.Generic.IEnumerable<Draravo.LiMA_NG.Model.HandlingUnitMapping> list = System.Linq.Enumerable.Empty<Draravo.LiMA_NG.Model.HandlingUnitMapping>();
                if (System.Linq.Enumerable.Count(huMappingsForSelectedPallete) > 0)
                {
                    // The planned pallet quantity comes from the first entry for the selected HU
                    // and the entered SupplyQuantity is converted to Int32 before comparing.
                    System.Single customerTotal = System.Linq.Enumerable.First(handlingUnitsList, (Draravo.LiMA_NG.Model.HandlingUnitMapping s) => s.internal_hu_number == processData.SelectedHU).pallet_quantity;
                    System.Int32 enteredQuantity = System.Convert.ToInt32(processData.SupplyQuantity);

                    // Check for Quantity Mismatch when not a return
                    if (!processData.IsReturn && customerTotal > enteredQuantity)
                    {
                        isQuantity = true;
                    }

                    // Keeps the selected HU's own entries that have no parent; any such entry
                    // makes HasUnplannedItems true below.
                    list = System.Linq.Enumerable.Where(huMappingsForSelectedPallete, (Draravo.LiMA_NG.Model.HandlingUnitMapping s) => s.higher_level_handling_unit == null);
                }
                else
                {
                    isFullEmptyExchangeScanned = true;
                }

                isRtnItemScanned = (System.Linq.Enumerable.Count(list) > 0) ? true : false;
            }

            // Keys in this dictionary are the names the next step reads, so renaming one breaks
            // the consumer.
            System.Collections.Generic.Dictionary<string, object> resultDict = new System.Collections.Generic.Dictionary<string, object>();
            resultDict.Add("SelectedHU", processingData);
            resultDict.Add("HasUnplannedItems", isRtnItemScanned);
            resultDict.Add("PalletID", palletID);
            resultDict.Add("FullEmptyKey", isFullEmptyExchangeScanned);
            resultDict.Add("IsBroken", processingData.is_broken != 0);
            resultDict.Add("AssignedToDiffDelivery", rtnItemAssignedToDiffDelivery);
            resultDict.Add("SpecialInstruction", specialInstructionkey);
            resultDict.Add("CheckQuantity", isQuantity);
            resultDict.Add("RecallandExpiry", isRecallOrExpiry);
            expiryItemdict = resultDict;
            // "PalletBarcode" is chosen for "ZPAL"/"ZNIC" units or whenever the caller asked to
            // check for unplanned items; otherwise "CylinderBarcode". Both carry the same
            // dictionary.
            var isPalletBarcode = processingData.packaging_material_type == "ZPAL" || processingData.packaging_material_type == "ZNIC" || checkForUnplannedItems;
            return isPalletBarcode ? GetControllerResult(LNGControllerResult.ResultCode.FinishWithResult, "PalletBarcode", expiryItemdict) : GetControllerResult(LNGControllerResult.ResultCode.FinishWithResult, "CylinderBarcode", expiryItemdict);
        }

        /// <summary>
        /// Copies the DTO's scan counters, quantities, processing list and trip delivery onto the
        /// mapping and returns the same argument; IsScanned equal to 1 becomes true and any other
        /// value false.
        /// </summary>
        private Draravo.LiMA_NG.Model.HandlingUnitMapping MapHuInfo(Draravo.LiMA_NG.Common.TripDeliveryProcessingDto processData, Draravo.LiMA_NG.Model.HandlingUnitMapping processingData)
        {
            processingData.isScanned = processData.IsScanned == 1;
            processingData.IccActualTotalCount = processData.IccActualTotalCount;
            processingData.ActualSupplyQuantity = processData.ActualSupplyQuantity;
            processingData.ActualReturnQuantity = processData.ActualReturnQuantity;
            processingData.NiccActualTotalCount = processData.NiccActualTotalCount;
            processingData.NiccPlanedTotalCount = processData.NiccPlanedTotalCount;
            processingData.SupplyQuantity = processData.SupplyQuantity;
            processingData.ReturnQuantity = processData.ReturnQuantity;
            processingData.lstDeliveryProcessingData = processData.lstDeliveryProcessingData;
            processingData.tripdelivery = processData.TripDelivery;
            processingData.IccReturnActualTotalCount = processData.IccReturnActualTotalCount;
            processingData.NiccReturnActualTotalCount = processData.NiccReturnActualTotalCount;
            processingData.NiccReturnPlanedTotalCount = processData.NiccReturnPlanedTotalCount;
            return processingData;
        }

        /// <summary>
        /// On a NIPP backend the product is looked up and its id passed with an empty material
        /// number, waiting on the task through Result; on any other backend the material number is
        /// passed with id 0. ProcessTempBarcode treats a return value of 1 as a matching load.
        /// </summary>
        private System.Int32 CheckForLoadMismatch(System.String materialNumber, System.Single quantity)
        {
            // DVBSDEVTWO-18577 nipp return loading problem
            // DVBSDEVTWO-26953 Cache the MaxQuantity & LoadQty in db to improve checkforloadmisamatch performance
            if (Draravo.LiMA_NG.Business.ConfigurationManager.Instance.ConfiguredBackendType.IsNIPP)
            {
                var productTask = Draravo.LiMA_NG.Business.DataObjects.Product.GetProductByNumber(materialNumber, false, false, null, false);
                System.Int32 matIdForICC = productTask.Result.Id;
                return dataAccessManager.CheckForLoadMismatch(string.Empty, quantity, matIdForICC);
            }
            else
            {
                return dataAccessManager.CheckForLoadMismatch(materialNumber, quantity, 0);
            }
        }

        /// <summary>
        /// Expects a TripDeliveryProcessingDto; a MaterialId of 0 is resolved from MaterialNumber
        /// first, and Quantity is overwritten with the stored load quantity for that material.
        /// </summary>
        private LNGControllerResult ProcessAddSupplyMaterial(object data)
        {
            Draravo.LiMA_NG.Common.TripDeliveryProcessingDto objData = data as Draravo.LiMA_NG.Common.TripDeliveryProcessingDto;
            if (objData.MaterialId == 0)
            {
                objData.MaterialId = dataAccessManager.GetMaterialIDByNumber(objData.MaterialNumber);
            }

            objData.Quantity = dataAccessManager.CheckForLoadQuantity(objData.MaterialId);
            // A load quantity below 1 means the material is not loaded and ends in "LoadMismatch"
            // without recording anything.
            if (objData.Quantity >= 1f)
            {
                // Matches material numbers case-insensitively through ToUpper and an ordinal
                // compare, counting only non-return "i" or "l" rows; the added 1 is the unit about
                // to be recorded.
                var actualItems = System.Linq.Enumerable.Where(objData.lstDeliveryProcessingData, (Draravo.LiMA_NG.Model.TripDeliveryProcessingData s) => (System.String.Compare(s.material_number.ToUpper(), objData.MaterialNumber.ToUpper(), System.StringComparison.Ordinal) == 0 && (s.material_type == "i" || s.material_type == "l") && s.is_return == 0));
                var totalActual = System.Linq.Enumerable.Sum(actualItems, (Draravo.LiMA_NG.Model.TripDeliveryProcessingData s) => System.Convert.ToSingle(s.quantityActual)) + System.Convert.ToSingle(1);
                var plannedItems = System.Linq.Enumerable.Where(objData.lstDeliveryProcessingData, (Draravo.LiMA_NG.Model.TripDeliveryProcessingData s) => (System.String.Compare(s.material_number.ToUpper(), objData.MaterialNumber.ToUpper(), System.StringComparison.Ordinal) == 0 && (s.material_type == "i" || s.material_type == "l") && s.is_return == 0));
                var totalPlanned = System.Linq.Enumerable.Sum(plannedItems, (Draravo.LiMA_NG.Model.TripDeliveryProcessingData s) => System.Convert.ToSingle(s.quantityPlanned));
                // With planned rows summing to 3 and actual rows summing to 3, the total of 4
                // exceeds 3 and shows "QuantityMismatch"; with actual 2 the total of 3 is allowed
                // and the barcode is added.
                if (totalActual > totalPlanned)
                {
                    return GetControllerResult(LNGControllerResult.ResultCode.ShowMessage, "QuantityMismatch", objData);
                }
                else
                {
                    objData = AddBarcode(objData);
                    return GetControllerResult(LNGControllerResult.ResultCode.FinishWithResult, string.Empty, objData);
                }
            }
            else
            {
                // LoadMismatch
                return GetControllerResult(LNGControllerResult.ResultCode.ShowMessage, "LoadMismatch", objData);
            }
        }

        /// <summary>
        /// Setting IsFromAddMaterial makes AddICCBarcodeToDelivery append a processing entry even
        /// when SelectedIccMaterial differs; the load item is then updated by one unit with return
        /// flag 1 or 0.
        /// </summary>
        private Draravo.LiMA_NG.Common.TripDeliveryProcessingDto AddBarcode(Draravo.LiMA_NG.Common.TripDeliveryProcessingDto objData)
        {
            objData.IsFromAddMaterial = true;
            objData = AddICCBarcodeToDelivery(objData);
            UpdateLoadItem(objData.MaterialNumber, 1f, objData.IsReturn ? 1 : 0, false);
            return objData;
        }

        /// <summary>
        /// Asks the batch controller to validate the material in "Batch" mode; an owner of
        /// "BatchRequired" shows the "Batch" message, otherwise an accuracy-check scan goes on to
        /// "AddMaterial" with the material id and any other scan goes on to "DataAccuracyCheck".
        /// </summary>
        private async System.Threading.Tasks.Task<LNGControllerResult> ProcessBatchManagement(object data)
        {
            Draravo.LiMA_NG.Common.TripDeliveryProcessingDto objData = data as Draravo.LiMA_NG.Common.TripDeliveryProcessingDto;
            System.Collections.Generic.Dictionary<string, object> batchData = new System.Collections.Generic.Dictionary<string, object>();
            batchData.Add("Mode", "Batch");
            batchData.Add("MaterialNumber", objData.MaterialNumber);
            LNGControllerResult controllerResult = await batchController.ProcessUserEvent((int)BatchControlUI.BatchManagementView, (int)BatchManagementController.BatchManagementUserEvents.ValidateBatch, batchData);
            if ((controllerResult.Owner == "BatchRequired"))
            {
                return GetControllerResult(LNGControllerResult.ResultCode.ShowMessage, "Batch", objData);
            }
            else
            {
                // DVBSDEVTWO-10117 Data Accuracy check with Batch mgmt
                if (objData.IsAccuracyCheck)
                {
                    var materialId = dataAccessManager.GetMaterialIDByNumber(objData.MaterialNumber);
                    return GetControllerResult(LNGControllerResult.ResultCode.Ok, "AddMaterial", materialId);
                }
                else
                {
                    return GetControllerResult(LNGControllerResult.ResultCode.Ok, "DataAccuracyCheck", null);
                }
            }
        }

        /// <summary>
        /// Expects a TripDeliveryProcessingDto; when the Common section enables UseAccuracyCheck it
        /// returns "DisplayMaterial" straight away, skipping every check and recording nothing.
        /// </summary>
        private LNGControllerResult ProcessTempBarcode(object data)
        {
            Draravo.LiMA_NG.Common.TripDeliveryProcessingDto objData = data as Draravo.LiMA_NG.Common.TripDeliveryProcessingDto;
            if (Draravo.LiMA_NG.Business.ConfigurationManager.Instance.checkByKeyInSection("Common", "UseAccuracyCheck", "Yes")) // DVBSDEVTWO-10117 - Temporary Barcode scanning from popup page.   
            {
                return GetControllerResult(LNGControllerResult.ResultCode.Ok, "DisplayMaterial", null);
            }
            else
            {
                // A temporary barcode must have a selected ICC material; without one the localized
                // "TempTagSelectItemErrorMessage" is returned as an error.
                if (string.IsNullOrEmpty(objData.SelectedIccMaterial))
                {
                    return GetControllerResult(LNGControllerResult.ResultCode.ShowError, string.Empty, LNGResourceManager.Instance.GetString("TempTagSelectItemErrorMessage"));
                }
                else
                {
                    System.String materialNumber = objData.SelectedIccMaterial;
                    if ((objData.IsReturn))
                    {
                        // The existing load item count is taken before the barcode is recorded,
                        // and decides between updating that row by one unit and inserting a new
                        // return row with quantity 1.
                        int existingLoadItemCount = dataAccessManager.CheckMaterialExistsInLoadItem(objData.SelectedIccMaterial.ToUpper());
                        objData = AddICCBarcodeToDelivery(objData);
                        if ((existingLoadItemCount > 0))
                        {
                            UpdateLoadItem(objData.SelectedIccMaterial, 1f, 1, false);
                        }
                        else
                        {
                            dataAccessManager.InsertLoadItemOnReturn(objData.SelectedIccMaterial, 1f);
                        }

                        return GetControllerResult(LNGControllerResult.ResultCode.FinishWithResult, string.Empty, objData);
                    }
                    else
                    {
                        // Supply scans are checked but not recorded here; only a result of 1 goes
                        // on to the quantity comparison, anything else is reported as
                        // "LoadMismatch".
                        int result = CheckForLoadMismatch(objData.SelectedIccMaterial, System.Convert.ToSingle(1));
                        if (result == 1)
                        {
                            // Unlike ProcessAddSupplyMaterial, only "i" rows count here, and the
                            // added 1 is the scanned unit.
                            var actualItems = System.Linq.Enumerable.Where(objData.lstDeliveryProcessingData, (Draravo.LiMA_NG.Model.TripDeliveryProcessingData s) => (System.String.Compare(s.material_number.ToUpper(), materialNumber.ToUpper(), System.StringComparison.Ordinal) == 0 && s.material_type == "i" && s.is_return == 0));
                            float quantityActual = System.Linq.Enumerable.Sum(actualItems, (Draravo.LiMA_NG.Model.TripDeliveryProcessingData s) => System.Convert.ToSingle(s.quantityActual)) + System.Convert.ToSingle(1);
                            var plannedItems = System.Linq.Enumerable.Where(objData.lstDeliveryProcessingData, (Draravo.LiMA_NG.Model.TripDeliveryProcessingData s) => (System.String.Compare(s.material_number.ToUpper(), materialNumber.ToUpper(), System.StringComparison.Ordinal) == 0 && s.material_type == "i" && s.is_return == 0));
                            System.Single totalMaterialRequired = System.Linq.Enumerable.Sum(plannedItems, (Draravo.LiMA_NG.Model.TripDeliveryProcessingData s) => System.Convert.ToSingle(s.quantityPlanned));

                            // Equal totals are allowed: planned 2 with actual 1 gives 2, which
                            // shows "DisplayMaterial"; actual 2 gives 3 and shows
                            // "QuantityExceed".
                            if (quantityActual <= totalMaterialRequired)
                            {
                                return GetControllerResult(LNGControllerResult.ResultCode.Ok, "DisplayMaterial", null); // Not Wrong Loading
                            }
                            else
                            {
                                return GetControllerResult(LNGControllerResult.ResultCode.ShowMessage, "QuantityExceed", LNGResourceManager.Instance.GetString("QuantityMismatch")); // Show message that material loaded exceeds the planned quantity
                            }
                        }
                        else
                        {
                            return GetControllerResult(LNGControllerResult.ResultCode.ShowMessage, "LoadMismatch", LNGResourceManager.Instance.GetString("LoadMismatch")); // Wrong Loading
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Builds one DeliveryItemActual from the DTO, writes it to the supply or return section,
        /// optionally appends a processing entry, and bumps the matching counters by one; the same
        /// DTO instance is returned.
        /// </summary>
        private Draravo.LiMA_NG.Common.TripDeliveryProcessingDto AddICCBarcodeToDelivery(Draravo.LiMA_NG.Common.TripDeliveryProcessingDto objData)
        {
            Draravo.LiMA_NG.Model.DeliveryItemActual deliveryItem = new Draravo.LiMA_NG.Model.DeliveryItemActual();
            deliveryItem.isTempBarcode = objData.IsTempBarcode;
            if (!objData.IsReturn)
            {
                this.AddIccMaterialInSupplySection(objData, deliveryItem);
                // Supply entries are appended only when the selected ICC material equals
                // MaterialNumber ignoring case, or when the call came through AddBarcode;
                // IsFromAddMaterial is cleared afterwards so it affects one call only.
                if (objData.SelectedIccMaterial.ToUpper().Equals(objData.MaterialNumber.ToUpper()) || objData.IsFromAddMaterial)
                {
                    objData.lstDeliveryProcessingData.Add(CreateEntryForActualItemInDeliveryProcessingModel(deliveryItem));
                    objData.IsFromAddMaterial = false;
                }

                // Each call counts exactly one unit in both the ICC total and the overall supply
                // quantity.
                objData.IccActualTotalCount = objData.IccActualTotalCount + 1f;
                objData.ActualSupplyQuantity = objData.ActualSupplyQuantity + 1f;
                objData.LastAddedBarcodeMaterialNumber = objData.MaterialNumber;
            }
            else
            {
                // Return Processing
                this.AddIccBarcodeToReturnSection(objData, deliveryItem);
                // Inside the return branch IsReturn is true, so an entry is appended on every
                // return call.
                if (objData.SelectedIccMaterial.ToUpper().Equals(objData.MaterialNumber.ToUpper()) || objData.IsFromAddMaterial || objData.IsReturn)
                {
                    objData.lstDeliveryProcessingData.Add(CreateEntryForActualItemInDeliveryProcessingModel(deliveryItem));
                    objData.IsFromAddMaterial = false;
                }

                objData.IccReturnActualTotalCount = objData.IccReturnActualTotalCount + 1f;
                objData.ActualReturnQuantity = objData.ActualReturnQuantity + 1f;
                objData.LastAddedBarcodeMaterialNumber = objData.MaterialNumber;
            }

            // Incremented once per recorded ICC barcode in either direction; service barcodes
            // below do not change it.
            Draravo.LiMA_NG.Common.TripDeliveryInfo.Instance.ScannedBarcodeCount = Draravo.LiMA_NG.Common.TripDeliveryInfo.Instance.ScannedBarcodeCount + 1;
            return objData;
        }

        /// <summary>
        /// Looks up the product for MaterialNumber and records the service barcode only when the
        /// existing-row lookup for that product, trip delivery, return flag, type "s" and barcode
        /// returns -1; otherwise the DTO comes back unchanged.
        /// </summary>
        private async System.Threading.Tasks.Task<Draravo.LiMA_NG.Common.TripDeliveryProcessingDto> AddServiceBarcodeToDelivery(Draravo.LiMA_NG.Common.TripDeliveryProcessingDto objData)
        {
            Draravo.LiMA_NG.Model.DeliveryItemActual deliveryItem = new Draravo.LiMA_NG.Model.DeliveryItemActual();
            deliveryItem.isTempBarcode = objData.IsTempBarcode;
            Draravo.LiMA_NG.Business.DataObjects.Product obj = await Draravo.LiMA_NG.Business.DataObjects.Product.GetProductByNumber(objData.MaterialNumber, false, false, null, false);
            if (dataAccessManager.GetDeliveryItemActualIdByMaterialID(obj.Id, objData.TripDelivery.id, objData.IsReturn ? 1 : 0, "s", objData.Barcode) == -1)
            {
                if (!objData.IsReturn)
                {
                    // The third argument is 0 for supply and 1 for return; a processing entry is
                    // appended only when SelectedServiceMaterial equals MaterialNumber ignoring
                    // case.
                    AddServiceBarcodeToActualTable(objData, deliveryItem, 0, obj);
                    if (objData.SelectedServiceMaterial.ToUpper().Equals(objData.MaterialNumber.ToUpper()))
                    {
                        objData.lstDeliveryProcessingData.Add(CreateEntryForActualItemInDeliveryProcessingModel(deliveryItem));
                        objData.IsFromAddMaterial = false;
                    }

                    // Counts one unit in the service total and the overall supply quantity, and
                    // remembers the material under LastAddedConcentratorBarcodeMaterialNumber.
                    objData.ServiceActualTotalCount = objData.ServiceActualTotalCount + 1f;
                    objData.ActualSupplyQuantity = objData.ActualSupplyQuantity + 1f;
                    objData.LastAddedConcentratorBarcodeMaterialNumber = objData.MaterialNumber;
                }
                else
                {
                    AddServiceBarcodeToActualTable(objData, deliveryItem, 1, obj);
                    if (objData.SelectedServiceMaterial.ToUpper().Equals(objData.MaterialNumber.ToUpper()))
                    {
                        objData.lstDeliveryProcessingData.Add(CreateEntryForActualItemInDeliveryProcessingModel(deliveryItem));
                        objData.IsFromAddMaterial = false;
                    }

                    // The return branch mirrors supply, counting the unit in the service return
                    // total and ActualReturnQuantity.
                    objData.ServiceReturnActualTotalCount = objData.ServiceReturnActualTotalCount + 1f;
                    objData.ActualReturnQuantity = objData.ActualReturnQuantity + 1f;
                    objData.LastAddedConcentratorBarcodeMaterialNumber = objData.MaterialNumber;
                }
            }

            return objData;
        }
    }
}
