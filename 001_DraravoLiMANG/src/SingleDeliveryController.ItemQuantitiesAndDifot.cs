/*
 * Maintains the planned and actual quantities of one delivery, all driven by a shared input
 * dictionary. ProcessUpdateMaterial checks whether a material already has supply and/or return
 * rows in CurrentItems. It then either adds the quantity to an existing planned row through
 * UpdatePlannedItemQty or hands off to ProcessDeliveryItemPlanned, and merges each result back
 * into the same dictionary through ProcessPlannedItemResult. Because IsReturn and Quantity in that
 * dictionary are overwritten before each call, the order of the steps decides which row a call
 * affects. CreatePlannedItem and CreateActualItem build rows whose type and batch fields depend on
 * the configured backend, ProcessDeliveryQuantityCount totals quantities by type and direction,
 * and ProcessDIFOTSummery routes the DIFOT dialog actions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Draravo.LiMA_NG.Business;
using Draravo.LiMA_NG.Business.DataObjects;
using Draravo.LiMA_NG.Business.Process;
using Draravo.LiMA_NG.Common;
using Draravo.LiMA_NG.DataAccess;
using Draravo.LiMA_NG.HardwareAbstraction;
using Draravo.LiMA_NG.Integration;
using Draravo.LiMA_NG.Model;
using System.Threading.Tasks;
using Product = Draravo.LiMA_NG.Business.DataObjects.Product;

namespace Draravo.LiMA_NG
{
    public partial class SingleDeliveryController: LNGControllerBase
    {
        /// <summary>
        /// Branches first on which rows exist for the exact material number: supply (is_return 0),
        /// return (is_return 1) or both. It then branches on Section, which is "Supply", "Return"
        /// or "Both". It returns Ok with the mutated input dictionary; ExpandedGroup is added only
        /// when at least one current item matched.
        /// </summary>
        private async Task<LNGControllerResult> ProcessUpdateMaterial(Dictionary<string, object> input)
        {
            var materialNumber = input["MaterialNumber"] as string;
            // The return counterpart is looked up from the uppercased material number; if no
            // material exists for that counterpart, the supply material number itself is used for
            // the return side.
            var returnMaterialNumber = this.process.GetEmptyCylinderNumberForReturn(materialNumber.ToUpper());
            if (process.GetMaterial(returnMaterialNumber) == null)
            {
                returnMaterialNumber = materialNumber;
            }
            var lstDeliveryProcessingData = input["CurrentItems"] as List<SingleDeliveryModel>;
            // Matching here is case-sensitive, while the return-side lookups further down compare
            // uppercased numbers.
            var currentItems = lstDeliveryProcessingData.Where(x =>
            {
            return x.material_number.Equals(materialNumber);
            }).ToList();
            // When no current item matches, no quantity is touched and the input goes back without
            // ExpandedGroup.
            if (currentItems != null && currentItems.Any())
            {
                // Section must be present and non-null whenever a branch below calls Equals on it,
                // or a NullReferenceException is thrown.
                var type = input["Section"] as string;
                var supplyQuantity = input["SupplyQuantity"] as string;
                var returnQuantity = input["ReturnQuantity"] as string;
                var isScanned = Convert.ToInt32(input["IsScanned"]);
                // Stays 0 in the branches that only create new planned rows; it is set to 0 for
                // type "i" and 1 for any other type only where shown.
                var expandedGroup = default(int);

                var supplyItem = currentItems.FirstOrDefault(x => x.is_return == 0);
                var returnItem = currentItems.FirstOrDefault(x => x.is_return == 1);

                // With both rows present, Section is not consulted: each non-empty quantity is
                // added to its own existing row, supply first, then return.
                if (supplyItem != null && returnItem != null)
                {
                    //case1: supply present as well as return
                    if (!string.IsNullOrEmpty(supplyQuantity))
                    {
                        //update supply
                        input["IsReturn"] = 0;
                        this.ProcessPlannedItemResult(this.UpdatePlannedItemQty(supplyQuantity, materialNumber, input), ref input);
                    }
                    if (!string.IsNullOrEmpty(returnQuantity))
                    {
                        //update return
                        input["IsReturn"] = 1;
                        this.ProcessPlannedItemResult(this.UpdatePlannedItemQty(returnQuantity, materialNumber, input), ref input);
                    }
                    // Example: a supply row of type "n" or "h" gives 1, type "i" gives 0.
                    expandedGroup = supplyItem.material_type == "i" ? 0 : 1;
                }
                else if (supplyItem != null)
                {
                    // Only a supply row exists, so supply quantities can be added to it, while
                    // return quantities need an existing return row for the counterpart or a new
                    // planned row.
                    if (type.Equals("Supply"))
                    {
                        input["IsReturn"] = 0;
                        // If supplyQuantity is null, Convert.ToSingle in UpdatePlannedItemQty
                        // turns it into 0 for the in-memory lists.
                        this.ProcessPlannedItemResult(this.UpdatePlannedItemQty(supplyQuantity, materialNumber, input), ref input);

                        expandedGroup = supplyItem.material_type == "i" ? 0 : 1;
                    }
                    else if (type.Equals("Return"))
                    {
                        input["IsReturn"] = 1;
                        if (string.IsNullOrEmpty(returnMaterialNumber))
                        {
                            //create new planned item for scanned
                            CheckandUpdateQuantity(input, returnQuantity);
                            // Quantity and IsReturn are written into input just before this call,
                            // so it sees the return quantity with IsReturn 1.
                            var response = await this.ProcessDeliveryItemPlanned(input);
                            this.ProcessPlannedItemResult(response, ref input);
                        }
                        else
                        {
                            // Looks through all delivery rows, not only the matched ones, for a
                            // return row of the counterpart number, comparing uppercased numbers
                            // so case differences still match.
                            if (lstDeliveryProcessingData.FirstOrDefault(x => x.material_number.ToUpper().Equals(returnMaterialNumber.ToUpper()) && x.is_return == 1) != null)
                            {
                                //update return
                                this.ProcessPlannedItemResult(this.UpdatePlannedItemQty(returnQuantity, returnMaterialNumber, input), ref input);
                                // Only this update path sets ExpandedGroup here; the create paths
                                // in this section leave it 0.
                                expandedGroup = supplyItem.material_type == "i" ? 0 : 1;
                            }
                            else
                            {
                                //create new planned item
                                CheckandUpdateQuantity(input, returnQuantity);
                                var response = await this.ProcessDeliveryItemPlanned(input);
                                this.ProcessPlannedItemResult(response, ref input);
                            }
                        }
                    }
                    else if (type.Equals("Both"))
                    {
                        // Supply is updated on the existing row first; the return side then
                        // follows the same lookup as the Return section.
                        input["IsReturn"] = 0;
                        this.ProcessPlannedItemResult(this.UpdatePlannedItemQty(supplyQuantity, materialNumber, input), ref input);

                        if (string.IsNullOrEmpty(returnMaterialNumber))
                        {
                            //create new planned item
                            input["IsReturn"] = 1;
                            CheckandUpdateQuantity(input, returnQuantity);
                            var response = await this.ProcessDeliveryItemPlanned(input);
                            this.ProcessPlannedItemResult(response, ref input);
                        }
                        else
                        {
                            // IsReturn must be 1 before UpdatePlannedItemQty, which reads it to
                            // pick return rows.
                            input["IsReturn"] = 1;
                            if (lstDeliveryProcessingData.FirstOrDefault(x => x.material_number.ToUpper().Equals(returnMaterialNumber.ToUpper()) && x.is_return == 1) != null)
                            {
                                //update return
                                this.ProcessPlannedItemResult(this.UpdatePlannedItemQty(returnQuantity, returnMaterialNumber, input), ref input);
                            }
                            else
                            {
                                //create new planned item
                                CheckandUpdateQuantity(input, returnQuantity);
                                var response = await this.ProcessDeliveryItemPlanned(input);
                                this.ProcessPlannedItemResult(response, ref input);
                            }
                        }
                        // Taken from the supply row even though the return side may have been
                        // created or updated.
                        expandedGroup = supplyItem.material_type == "i" ? 0 : 1;
                    }
                }
                else if (returnItem != null)
                {
                    // Only a return row exists, so any supply quantity needs a new planned row
                    // rather than an update.
                    if (type.Equals("Supply"))
                    {
                        //create new planned item
                        input["IsReturn"] = 0;

                        // Quantity is overwritten with the supply value; a later return step
                        // overwrites it again.
                        CheckandUpdateQuantity(input, supplyQuantity);
                        var response = await this.ProcessDeliveryItemPlanned(input);
                        this.ProcessPlannedItemResult(response, ref input);
                    }
                    else if (type.Equals("Return"))
                    {
                        input["IsReturn"] = 1;
                        if (string.IsNullOrEmpty(returnMaterialNumber))
                        {
                            //create new planned item for scanned
                            CheckandUpdateQuantity(input, returnQuantity);
                            var response = await this.ProcessDeliveryItemPlanned(input);
                            this.ProcessPlannedItemResult(response, ref input);
                        }
                        else
                        {
                            if (lstDeliveryProcessingData.FirstOrDefault(x => x.material_number.ToUpper().Equals(returnMaterialNumber.ToUpper()) && x.is_return == 1) != null)
                            {
                                //update return
                                this.ProcessPlannedItemResult(this.UpdatePlannedItemQty(returnQuantity, returnMaterialNumber, input), ref input);
                                expandedGroup = returnItem.material_type == "i" ? 0 : 1;
                            }
                            else
                            {
                                //create new planned item
                                CheckandUpdateQuantity(input, returnQuantity);
                                var response = await this.ProcessDeliveryItemPlanned(input);
                                this.ProcessPlannedItemResult(response, ref input);
                            }
                        }
                    }
                    else if (type.Equals("Both"))
                    {
                        // Creates the supply row first, with IsReturn 0, before switching input to
                        // the return side.
                        input["IsReturn"] = 0;
                        CheckandUpdateQuantity(input, supplyQuantity);
                        var response = await this.ProcessDeliveryItemPlanned(input);
                        this.ProcessPlannedItemResult(response, ref input);
                        if (string.IsNullOrEmpty(returnMaterialNumber))
                        {
                            //create new planned item
                            input["IsReturn"] = 1;
                            CheckandUpdateQuantity(input, returnQuantity);
                            // Reuses the response variable; each result is merged into input
                            // before the next call.
                            response = await this.ProcessDeliveryItemPlanned(input);
                            this.ProcessPlannedItemResult(response, ref input);
                        }
                        else
                        {
                            input["IsReturn"] = 1;
                            if (lstDeliveryProcessingData.FirstOrDefault(x => x.material_number.ToUpper().Equals(returnMaterialNumber.ToUpper()) && x.is_return == 1) != null)
                            {
                                //update return
                                this.ProcessPlannedItemResult(this.UpdatePlannedItemQty(returnQuantity, returnMaterialNumber, input), ref input);
                            }
                            else
                            {
                                //create new planned item
                                CheckandUpdateQuantity(input, returnQuantity);
                                response = await this.ProcessDeliveryItemPlanned(input);
                                this.ProcessPlannedItemResult(response, ref input);
                            }
                        }
                        // Taken from the existing return row, since no supply row existed when the
                        // method started.
                        expandedGroup = returnItem.material_type == "i" ? 0 : 1;
                    }
                }
                // Add throws if the caller already put ExpandedGroup into input, so callers must
                // not pass it in.
                input.Add("ExpandedGroup", expandedGroup);
            }
            return GetControllerResult(LNGControllerResult.ResultCode.Ok, data: input);
        }

        /// <summary>
        /// Stores the quantity string that CreatePlannedItem later parses with Convert.ToSingle,
        /// whether or not the key existed.
        /// </summary>
        private static void CheckandUpdateQuantity(Dictionary<string, object> input, string quantity)
        {
            if (input.ContainsKey("Quantity"))
            {
                input["Quantity"] = quantity;
            }
            else
            {
                input.Add("Quantity", quantity);
            }
        }

        /// <summary>
        /// On Ok, copies the three lists and four float totals from the response into input; any
        /// other result leaves input unchanged. The response data must contain all seven keys,
        /// because a missing key throws KeyNotFoundException.
        /// </summary>
        private void ProcessActualItemResult(LNGControllerResult response, ref Dictionary<string, object> input)
        {
            if (response.Result == LNGControllerResult.ResultCode.Ok)
            {
                var data = response.Data as Dictionary<string, object>;
                input["CurrentItems"] = data["CurrentItems"] as List<SingleDeliveryModel>;
                input["ActualItems"] = data["ActualItems"] as List<DeliveryItemActual>;
                input["PlannedItems"] = data["PlannedItems"] as List<DeliveryItemPlanned>;
                input["ActualSupplyICC"] = Convert.ToSingle(data["ActualSupplyICC"]);
                input["ActualReturnICC"] = Convert.ToSingle(data["ActualReturnICC"]);
                input["ActualSupply"] = Convert.ToSingle(data["ActualSupply"]);
                input["ActualReturn"] = Convert.ToSingle(data["ActualReturn"]);
            }
        }

        /// <summary>
        /// On Ok, only CurrentItems and PlannedItems are refreshed. After UpdatePlannedItemQty
        /// these are the same list instances it already changed in place.
        /// </summary>
        private void ProcessPlannedItemResult(LNGControllerResult response, ref Dictionary<string, object> input)
        {
            if (response.Result == LNGControllerResult.ResultCode.Ok)
            {
                var data = response.Data as Dictionary<string, object>;
                input["CurrentItems"] = data["CurrentItems"];
                input["PlannedItems"] = data["PlannedItems"];
            }
        }

        /// <summary>
        /// Each actual row stands for a single unit, since quantity_actual is "1". The id is the
        /// current primary key plus one and is only reserved in memory; nothing here stores the
        /// row.
        /// </summary>
        private DeliveryItemActual CreateActualItem(int isReturn, int deliveryId, int materialId, int plannedItemId, int reasonCodeId, string materialNumber, string materialDesc,string materialUom, string materialType, string barcode, int isScanned ,string batchNumber = null, int delivery_Item_number = 0)
        {
            // Type "n" rows get an empty barcode. With a NIPP backend, supply rows get reason code
            // 0 and return rows keep reasonCodeId; other backends always keep reasonCodeId.
            var deliveryItemActual = new DeliveryItemActual
            {
                id = process.GetPrimaryKeyValue("DeliveryItemActual") + 1,
                material_id = materialId,
                material_type = materialType,
                barcode = materialType == "n" ? string.Empty : barcode,
                delivery_id = deliveryId,
                planned_delivery_item_id = plannedItemId,
                quantity_actual = "1",
                is_scanned = isScanned,
                is_return = isReturn,
                variable_volume = 0,
                material_number = materialNumber,
                material_description = materialDesc,
                time_stamp = DateTime.Now.ToString(),
                material_uom = materialUom,
                delivery_item_number = delivery_Item_number.ToString(),
                reason_code_id = ConfigurationController.ConfiguredBackendType.IsNIPP ? (isReturn == 0 ? 0 : reasonCodeId) : reasonCodeId
            };

            // Non-NIPP backends put the batch into vendor_batch for vendor-batch-managed materials
            // and otherwise into batch_number, even when it is null. NIPP backends set
            // batch_number only for Impress with a non-empty batch.
            if (ConfigurationController.ConfiguredBackendType.IsNIPP == false)
            {
                if (batchController.ValidateVendorBatchManagement(materialNumber))
                {
                    deliveryItemActual.vendor_batch = batchNumber;
                }
                else
                {
                    deliveryItemActual.batch_number = batchNumber;
                }
            }
            else if (ConfigurationController.ConfiguredBackendType.IsImpress && !string.IsNullOrEmpty(batchNumber))
            {
                deliveryItemActual.batch_number = batchNumber;
            }

            // Bumps the shared singleton counter for every "i" row built, even if the caller later
            // drops the row.
            if (materialType == "i")
            {
                SingleDeliveryInfo.Instance.ScannedBarcodeCount += 1;
            }
            return deliveryItemActual;
        }

        /// <summary>
        /// Reads MaterialNumber, IsScanned, ExpandedGroup, IsReturn, DeliveryId and Quantity from
        /// input through the indexer, so each key must exist. It persists the row through
        /// UpsertDeliveryItemPlanned before returning it.
        /// </summary>
        private async Task<DeliveryItemPlanned> CreatePlannedItem(Dictionary<string, object> input)
        {
            var materialId = 0;
            var materialNumber = input["MaterialNumber"] as string;
            var isScanned = Convert.ToInt32(input["IsScanned"]);
            var oldUom = default(string);
            string materialType;
            // A null product result would throw on the next line when Id is read.
            var materialInfo = await Product.GetProductByNumber(materialNumber, true, false, null, false);
            materialId = materialInfo.Id;
            oldUom = materialInfo.UOM;
            var batchNbr = string.Empty;
            // Read through the indexer, so ExpandedGroup has to be in input before this runs.
            var expandedGroup = Convert.ToInt32(input["ExpandedGroup"]);

            if (input.ContainsKey("BatchNbr")==true)
            {
                batchNbr = input["BatchNbr"] as string;
            }
            if (ConfigurationController.ConfiguredBackendType.IsNIPP==true)
            {
                // Since && binds tighter than ?:, Impress with IsReturn 1 and expandedGroup 1
                // gives "n" whatever the product says. Otherwise IndoFollowUp 1 gives "i" and any
                // other value "n".
                materialType = ConfigurationController.ConfiguredBackendType.IsImpress == true && 
                    Convert.ToInt32(input["IsReturn"]) == 1 && expandedGroup == 1 ? "n":  
                    materialInfo.IndoFollowUp == 1 ? "i" : "n";
            }
            else
            {
                // Example: an ICC product gives "i"; a non-ICC product with MaterialType "02"
                // gives "h"; anything else gives "n".
                materialType = materialInfo.IsICC ? "i" : materialInfo.MaterialType == "02" ? "h" : "n";
            }

            // is_manually_entered is the inverse of IsScanned: 1 gives 0, any other value gives 1.
            // A null Quantity string parses to 0.
            var deliveryItemPlanned = new DeliveryItemPlanned
            {
                id = this.process.GetPrimaryKeyValue("DeliveryItemPlanned") + 1,
                delivery_id = Convert.ToInt32(input["DeliveryId"]),
                material_id = materialId,
                plant_id = Convert.ToInt32(this.dataAccess.GetPlantId(ConfigurationController.CurrentUser.plantId)),
                is_manually_entered = isScanned == 1 ? 0 : 1,
                is_return = Convert.ToInt32(input["IsReturn"]),
                quantity = Convert.ToSingle(input["Quantity"] as string),
                material_number = materialNumber,
                reason_code_id = -1,
                type = materialType,
                material_type = materialType,
                material_uom = oldUom,
                batchnumber = batchNbr
            };
            this.process.UpsertDeliveryItemPlanned(deliveryItemPlanned);
            return deliveryItemPlanned;
        }

        /// <summary>
        /// Action codes: 0 stores the items and flags and finishes with Ok, 42 resets the items and
        /// finishes with Cancel, and 43 updates reason codes. Any other code returns null, which
        /// callers must handle.
        /// </summary>
        private LNGControllerResult ProcessDIFOTSummery(int what, object data)
        {
            if (what == 0)
            {
                var siDialogInfo = SingleDeliveryInfo.Instance;
                // Hides the DIFOT view and marks signature and selection as ready before the items
                // are stored.
                siDialogInfo.ShowDifot = false;
                siDialogInfo.DifotDoneShowSignature = true;
                siDialogInfo.IsDifotItemSelected = true;
                siDialogInfo.DifotItems = data as List<DifotItem>;
                return GetControllerResult(LNGControllerResult.ResultCode.FinishWithResult, string.Empty, ProcessFlowConstants.actionResultCode.Ok);
            }
            else if (what == 42)
            {
                var difotProcessgenFive = new DifotProcessGenFive();
                difotProcessgenFive.ResetDifotItems(data as List<DifotItem>);

                return GetControllerResult(LNGControllerResult.ResultCode.FinishWithResult, string.Empty, ProcessFlowConstants.actionResultCode.Cancel);
            }
            else if (what == 43)
            {
                return UpdateReasonCodeForAllItems(data as Dictionary<string, object>);
            }
            return null;
        }

        /// <summary>
        /// Changes the DifotItem objects in place and returns the same list. A missing or non-bool
        /// applyForAll counts as false, and a non-int lastSelectedRow becomes 0, so row 0 is then
        /// updated.
        /// </summary>
        private LNGControllerResult UpdateReasonCodeForAllItems(Dictionary<string, object> data)
        {
            var selctdCode = data["selctdCode"] as string;
            var applyForAll = data["applyForAll"] as bool? ?? default(bool);
            var ind = data["lastSelectedRow"] as int? ?? default(int);
            var difotItemsList = data["difotItemsList"] as List<DifotItem>;
            var dataModel = data["dataModel"] as List<ReasonCodeModel>;

            if (applyForAll)
            {
                foreach (var item in difotItemsList)
                {
                    item.ReasonCode = selctdCode;
                    // If no ReasonCodeModel has the selected code, FirstOrDefault returns null and
                    // reading ID throws.
                    item.ReasonCodeId = dataModel.FirstOrDefault(x => x.reasonCode == selctdCode).ID;
                }
            }
            else
            {
                // ind must be a valid index into difotItemsList, or ArgumentOutOfRangeException is
                // thrown.
                difotItemsList[ind].ReasonCode = selctdCode;
                difotItemsList[ind].ReasonCodeId = dataModel.FirstOrDefault(x => x.reasonCode == selctdCode).ID;
            }

            return GetControllerResult(LNGControllerResult.ResultCode.Ok, data: difotItemsList);
        }

        /// <summary>
        /// Treats quantity as an increment, not a replacement: a planned 5 plus "3" becomes 8. It
        /// persists the change, then mirrors it into the in-memory lists so the UI sees it without
        /// a reload.
        /// </summary>
        private LNGControllerResult UpdatePlannedItemQty(string quantity, string materialNumber, Dictionary<string, object> input)
        {
            var isReturn = Convert.ToInt32(input["IsReturn"]);
            this.process.UpdateDeliveryItemPlannedQuantity(quantity, materialNumber, isReturn);

            var currentItems = input["CurrentItems"] as List<SingleDeliveryModel>;
            foreach (var item in currentItems)
            {
                // Only current rows with actualitemId -1, which have no actual item linked,
                // receive the added quantity; matching is case-sensitive.
                if (item.material_number.Equals(materialNumber) && item.is_return == isReturn && item.actualitemId == -1)
                {
                    item.quantityPlanned = item.quantityPlanned + Convert.ToSingle(quantity);
                }
            }

            var plannedItems = input["PlannedItems"] as List<DeliveryItemPlanned>;
            foreach (var plannedItem in plannedItems)
            {
                // Unlike the current rows above, every planned row with the same number and
                // direction receives the increment.
                if (plannedItem.material_number.Equals(materialNumber) && plannedItem.is_return == isReturn)
                {
                    plannedItem.quantity = plannedItem.quantity + Convert.ToSingle(quantity);
                }
            }

            // Wraps the same list objects held in input, so ProcessPlannedItemResult reassigns
            // unchanged references.
            var updatedItems = new Dictionary<string, object>()
            {
                { "CurrentItems", currentItems },
                { "PlannedItems", plannedItems },
            };
            return GetControllerResult(LNGControllerResult.ResultCode.Ok, data: updatedItems);
        }

        /// <summary>
        /// Sums planned and actual quantities into twelve totals. Type "h" counts with "n" as
        /// non-ICC, and types other than "i", "n" and "h" are left out. An empty list gives all
        /// zeros.
        /// </summary>
        private LNGControllerResult ProcessDeliveryQuantityCount(List<SingleDeliveryModel> items)
        {
            // Actual ICC counts only rows with a non-blank barcode, while actual non-ICC below
            // counts only confirmed rows.
            var actualICCOut =
                items.Where(
                    x =>
                        x.material_type == "i" &&
                        x.is_return == 0 &&
                        !string.IsNullOrWhiteSpace(x.barcode))
                    .Sum(s => Convert.ToSingle(s.quantityActual));
            var actualICCIn =
                items.Where(
                    x =>
                        x.material_type == "i" &&
                        x.is_return == 1 &&
                        !string.IsNullOrWhiteSpace(x.barcode))
                    .Sum(s => Convert.ToSingle(s.quantityActual));
            var actualNICCOut =
                items.Where(x => (x.material_type == "n" || x.material_type == "h") && x.is_return == 0 &&
                                 x.isConfirmed == true).Sum(s => Convert.ToSingle(s.quantityActual));
            var actualNICCIn =
                items.Where(x => (x.material_type == "n" || x.material_type == "h") && x.is_return == 1 &&
                                 x.isConfirmed == true).Sum(s => Convert.ToSingle(s.quantityActual));
            // Planned totals include every row of the type, with no barcode or confirmation
            // filter.
            var plannedICCOut =
                items.Where(x => x.material_type == "i" && x.is_return == 0).Sum(s => Convert.ToSingle(s.quantityPlanned));
            var plannedICCIn =
                items.Where(x => x.material_type == "i" && x.is_return == 1).Sum(s => Convert.ToSingle(s.quantityPlanned));
            var plannedNICCOut =
                items.Where(x => (x.material_type == "n" || x.material_type == "h") && x.is_return == 0).Sum(s => Convert.ToSingle(s.quantityPlanned));
            var plannedNICCIn =
                items.Where(x => (x.material_type == "n" || x.material_type == "h") && x.is_return == 1).Sum(s => Convert.ToSingle(s.quantityPlanned));

            // Example: planned ICC supply 4 and non-ICC supply 6 give PlannedSupply 10; three
            // barcoded ICC rows of 1 and a confirmed "n" row of 2 give ActualSupply 5.
            var plannedSupplyGrandtotal = plannedICCOut + plannedNICCOut;
            var plannedReturnGrandtotal = plannedICCIn + plannedNICCIn;

            var actualSupplyGrandtotal = actualNICCOut + actualICCOut;
            var actualReturnGrandtotal = actualNICCIn + actualICCIn;
            var deliveryQuantity = new Dictionary<string, object>()
            {
                {"ActualSupplyICC", actualICCOut},
                {"ActualReturnICC", actualICCIn},
                { "PlannedSupplyICC", plannedICCOut },
                { "PlannedReturnICC", plannedICCIn },
                {"ActualSupplyNICC", actualNICCOut},
                {"ActualReturnNICC", actualNICCIn},
                {"PlannedSupplyNICC", plannedNICCOut},
                {"PlannedReturnNICC", plannedNICCIn},
                {"ActualSupply", actualSupplyGrandtotal},
                {"PlannedSupply", plannedSupplyGrandtotal},
                {"ActualReturn", actualReturnGrandtotal},
                {"PlannedReturn", plannedReturnGrandtotal},
            };
            return GetControllerResult(LNGControllerResult.ResultCode.Ok, data: deliveryQuantity);
        }
    }
}
