/*
 * Backs the amend-load screen of a trip and dispatches schedule-trip requests. GetAmendLoad reads
 * the stored LoadItem rows, turns each into an AmendLoadData through CreateAmendLoadLst, and
 * returns the list with per-category totals in a dictionary. The view hands that same list back to
 * AddLoadItem, AmendLoadDelete, AmendLoadSubmit and ToolBarNavigationAmendLoad, which change it in
 * place, write the change through dataAccessManager and, for added or edited rows, report it via
 * tripDeliveryProcess.LogVehicleLoad. State is shared through the TripDeliveryInfo.Instance
 * singleton (trip id, shipment number, current delivery). ProcessSchduleTrip routes each request
 * code to its handler and returns null for codes it does not match.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Draravo.LiMA_NG.Common;
using Draravo.LiMA_NG.Business;
using Business = Draravo.LiMA_NG.Business.DataObjects;
using Draravo.LiMA_NG.DataAccess;
using Draravo.LiMA_NG.Integration;
using Draravo.LiMA_NG.Model;
using Draravo.LiMA_NG.Business.Process;
using Draravo.LiMA_NG.Business.DataObjects;
using Draravo.LiMA_NG.HardwareAbstraction;
using System.Threading.Tasks;
using Serilog;

namespace Draravo.LiMA_NG
{
    public partial class TripDeliveryController : LNGControllerBase
    {
        /// <summary>
        /// Persists a new load row for the chosen product, appends its display row to the caller's
        /// list and returns that same list under "amendLoadDataLst". The database insert happens
        /// before the list is touched, so the screen only shows rows that were stored.
        /// </summary>
        private Dictionary<string, object> AddLoadItem(string materialEntry, string qntyEntry, List<AmendLoadData> amendLoadDataLst,
                                                      Business.DataObjects.Product objProduct)
        {
            var dic = new Dictionary<string, object> ();

            // The new row gets the next primary key and the current trip, and qntyEntry is parsed
            // there.
            var newItem = CreateLoadItemEntry (objProduct.Id, qntyEntry);
            dataAccessManager.InsertAmendLoadData (newItem);
            NGLog.Logger ("AddLoadItem").Information (
                String.Format (LNGResourceManager.Instance.GetString ("AmmendLoadAddMaterial"),materialEntry.ToUpper()));
            // Adds to amendLoadDataLst in place. The caller's list and the one in the returned
            // dictionary are the same object.
            CreateAmendLoadLst (newItem, amendLoadDataLst, objProduct);
            dic.Add ("amendLoadDataLst", amendLoadDataLst);

            // Matches by material id, so earlier rows of the same material are reported again
            // together with the new one.
            var amendLoadEditedItems =
                amendLoadDataLst.Where (t => t.MaterialId == newItem.material_id).ToList ();
            if (amendLoadEditedItems.Count () > 0)
            {
                //call log vehicle load ws
                tripDeliveryProcess.LogVehicleLoad (amendLoadEditedItems, TripDeliveryInfo.Instance.shipmentNumber, false);
            }

            return dic;
        }

        /// <summary>
        /// Maps a load row plus its already loaded product to a display row. Rows whose material_id
        /// is -1 get an empty AmendLoadData that is returned but not added to the list.
        /// </summary>
        public AmendLoadData CreateAmendLoadLst(LoadItem item, List<AmendLoadData> amendLoadDataLst, Business.DataObjects.Product objProduct)
        {
            var objAmendLoadData = new AmendLoadData ();

            if (item.material_id != -1)
            {
                objAmendLoadData.MaterialId = item.material_id;
                objAmendLoadData.MaterialNumber = objProduct.Code;
                objAmendLoadData.Uom = objProduct.UOM;
                objAmendLoadData.LoadQuantity = item.quantity;
                objAmendLoadData.MaterialDescription = objProduct.Description;

                // The category letter is chosen in a fixed order. IndoFollowUp equal to 1 gives
                // "i" even when IsLDB is set. Otherwise IsLDB gives "l", material type "01" gives
                // "n", and anything else gives "h". The totals below group rows by these letters.
                objAmendLoadData.MaterialType = objProduct.IndoFollowUp.Equals(1) ? "i" : objProduct.IsLDB ? "l" : objProduct.MaterialType.Equals("01") ? "n" : "h";

                amendLoadDataLst.Add (objAmendLoadData);
            }
            return objAmendLoadData;
        }

        /// <summary>
        /// Builds, but does not store, a LoadItem for the current user's plant and the current
        /// trip.
        /// </summary>
        private LoadItem CreateLoadItemEntry(int materialId, string qntyEntry)
        {
            var newItem = new LoadItem ();
            newItem.plant_id = dataAccessManager.GetPlantId (ConfigurationController.CurrentUser.plantId);
            newItem.trip_id = TripDeliveryInfo.Instance.TripId;
            // Convert.ToSingle parses with the current culture, so "1,5" and "1.5" can read
            // differently, and non-numeric text throws FormatException before anything is written.
            newItem.quantity = Convert.ToSingle (qntyEntry);
            newItem.material_id = materialId;
            // The id is the current key value plus one, e.g. 41 gives 42. The key is read here,
            // not reserved, so the row must be inserted before another row is created.
            newItem.id = dataAccessManager.GetPrimaryKeyValue ("LoadItem") + 1;
            return newItem;
        }

        /// <summary>
        /// Ends the current step with the refresh action code, so the flow reopens the amend-load
        /// view and its data is read again.
        /// </summary>
        private LNGControllerResult RefreshAmendLoad()
        {            
            return GetControllerResult (LNGControllerResult.ResultCode.FinishWithResult, "RefreshAmendLoad",
                                 ProcessFlowConstants.actionResultCode.TripAmendLoadRefreshActionResult);
        }

        /// <summary>
        /// Expects a dictionary with "selectLoadItems" (material numbers) and "amendLoadDataLst". A
        /// missing key throws KeyNotFoundException. Deleted rows are not removed; their quantity
        /// becomes zero so they stay on screen.
        /// </summary>
        private LNGControllerResult AmendLoadDelete(object data)
        {
            var dicData = data as Dictionary<string, object>;
            var selectedItems = dicData ["selectLoadItems"] as List<string>;
            var amendLoadDataLst = dicData ["amendLoadDataLst"] as List<AmendLoadData>;
            float loadedItemWeight = 0;
            float loadedItemCount = 0.0f;
           
            //Delete selected items from AmendLoad (set quantity=0)
            dataAccessManager.UpdateLoadQuantity (selectedItems);  
            foreach (var items in selectedItems)
            {
                foreach (var amd in amendLoadDataLst.Where(t => t.MaterialNumber == items).ToList())
                {
                    amd.LoadQuantity = 0;
                }
               
            }   
            var listDataHeader = new List<string> ();
            listDataHeader.Add (LNGResourceManager.Instance.GetString ("lblICCText"));
            listDataHeader.Add (LNGResourceManager.Instance.GetString ("lblNONICCText"));       

            // The ICC total covers only "i" rows here. Each quantity is rounded with
            // Convert.ToInt32, which rounds halves to even (2.5 gives 2, 3.5 gives 4), before
            // summing.
            var iccLoadItemTotalCount =
                Convert.ToString (
                amendLoadDataLst.Where (x => x.MaterialType == "i").Sum (s => Convert.ToInt32 (s.LoadQuantity)));
            // The non-ICC total adds "n" and "h" rows as floats. "l" rows fall in neither total in
            // this method.
            var niccLoadItemTotalCount =
                Convert.ToString (
                amendLoadDataLst.Where (x => x.MaterialType == "n" || x.MaterialType == "h")
                .Sum (s => Convert.ToSingle (s.LoadQuantity)));  
            
            // Count the items to be enabled for submit (For notification purpose)
            if (amendLoadDataLst != null && amendLoadDataLst.Count > 0)
            { 
                // A row counts if its rounded quantity is above zero, but its raw quantity is what
                // gets summed. Quantities 3, 0.4 and 2.5 give 3 + 2.5 = 5.5, because 0.4 rounds to
                // 0 and is left out.
                loadedItemCount = 
                    amendLoadDataLst.ToList().Where (n => Convert.ToInt32 (n.LoadQuantity) > 0).Sum (n => n.LoadQuantity);
                // The weight comes from the stored data, not from the in-memory list.
                loadedItemWeight = dataAccessManager.getTotalweight ();
            }


            var dic = new Dictionary<string, object> {
                {"listDataHeader", listDataHeader},
                {"iccLoadItemTotalCount", Convert.ToString(iccLoadItemTotalCount)},
                {"niccLoadItemTotalCount", Convert.ToString(niccLoadItemTotalCount)},
                {"amendLoadDataLst", amendLoadDataLst},
                {"loadedItemCount", loadedItemCount},
                {"loadedItemWeight", loadedItemWeight}
            };
            return GetControllerResult (LNGControllerResult.ResultCode.Ok, "AmendLoadDelete", dic);
        }

        /// <summary>
        /// Writes every row back, then reports only the rows flagged LoadQuantityEdited. Navigation
        /// then follows the unchanged-data path of the back handler.
        /// </summary>
        private LNGControllerResult AmendLoadSubmit(List<AmendLoadData> amendLoadDataLst)
        {              
            dataAccessManager.UpdateLoadItem(amendLoadDataLst);
            var amendLoadEditedItems =
                amendLoadDataLst.Where(t => t.LoadQuantityEdited == true).ToList();
            if (amendLoadEditedItems.Count() > 0)
            {
                //call log vehicle load ws
                tripDeliveryProcess.LogVehicleLoad(amendLoadEditedItems, TripDeliveryInfo.Instance.shipmentNumber, false);
            }

            // Passing false means no confirmation message. The result carries only the target
            // screen code and maybe an empty list entry.
            var result = AmendLoadOnBackPressed(false);
            var data = result.Data as Dictionary<string, object>;
            // The back handler never adds "isDataChanged" on this path, so Add does not collide.
            data.Add ("isDataChanged", false);
            // The manual-delivery branch of the back handler leaves this key out. Adding an empty
            // string here gives the view the key on every path.
            if (!data.ContainsKey ("amendLoadDataLst")) {
                data.Add ("amendLoadDataLst", "");
            }

            return GetControllerResult(result.Result, result.Owner, data);
            
        }

        /// <summary>
        /// Only true asks for confirmation with the reset message. Null or false navigate directly.
        /// </summary>
        private LNGControllerResult AmendLoadOnBackPressed(bool? isDataChanged)
        {
            var dic = new Dictionary<string, object>();
            if (isDataChanged == true)
            {
                dic.Add("Message", LNGResourceManager.Instance.GetString("ResetLoadQuantity"));
                dic.Add("screenCode", (int) ProcessFlowConstants.screenCode.TripDeliveryMainView);
                return GetControllerResult (LNGControllerResult.ResultCode.ShowMessage, "OnBackPressed", dic);
            }
            else
            {
                int screenCode = -1;
                // Manually added deliveries return to the add-materials screen. Other deliveries
                // return to the main view with the list cleared to an empty string.
                if (CommonBase.IsManuallyAddedDelivery)
                {
                    screenCode = (int) ProcessFlowConstants.screenCode.ManuallyAddMaterials;
                } else {
                    screenCode = (int) ProcessFlowConstants.screenCode.TripDeliveryMainView;
                    dic.Add ("amendLoadDataLst", "");
                }

                dic.Add("screenCode", screenCode);
                return GetControllerResult (LNGControllerResult.ResultCode.Ok, "OnBackPressed", dic);
            }
        }

        /// <summary>
        /// Only the linear view extension gets recomputed headers and totals. Any other Visibility
        /// value, including null, returns Default with "CallToBase" so the base toolbar handling
        /// takes over.
        /// </summary>
        private LNGControllerResult ToolBarNavigationAmendLoad(object data)
        {
            var dic = data as Dictionary<string, object>;
            var visibility = dic ["Visibility"] as int?;
            var amendLoadDataLst = dic ["amendLoadDataLst"] as List<AmendLoadData>;

            if (visibility == (int?)ProcessFlowConstants.viewExtension.linear) {
                var listDataHeader = new List<string> ();
                listDataHeader.Add (LNGResourceManager.Instance.GetString ("lblICCText"));
                listDataHeader.Add (LNGResourceManager.Instance.GetString ("lblNONICCText"));

                // As in the delete path, the ICC total here sums only "i" rows, each rounded with
                // Convert.ToInt32.
                var iccLoadItemTotalCount =
                    Convert.ToString (
                    amendLoadDataLst.Where (x => x.MaterialType == "i").Sum (
                        s => Convert.ToInt32 (s.LoadQuantity)));
                var niccLoadItemTotalCount =
                    Convert.ToString (
                    amendLoadDataLst.Where (x => x.MaterialType == "n" || x.MaterialType == "h")
                    .Sum (s => Convert.ToSingle (s.LoadQuantity)));
                var viewParams = new Dictionary<string, object> () {
                    { "listDataHeader", listDataHeader },
                    { "iccLoadItemTotalCount", Convert.ToString (iccLoadItemTotalCount) },
                    { "niccLoadItemTotalCount", Convert.ToString (niccLoadItemTotalCount) }
                };
                return GetControllerResult (LNGControllerResult.ResultCode.Ok, "ToolBarNavigation", viewParams);
            } else {
                return GetControllerResult (LNGControllerResult.ResultCode.Default, "ToolBarNavigation", new Dictionary<string, object>{{ "CallToBase", "T"}});
            }
        }

        /// <summary>
        /// Builds the screen's initial data from the stored load rows. Totals, count and weight are
        /// all derived from that one read.
        /// </summary>
        private LNGControllerResult GetAmendLoad()
        {
            var loadedItemCount = string.Empty;
            var amendLoadDataLst = new List<AmendLoadData>();
            var loadItemLst = dataAccessManager.GetLoadItemdata ();
            float loadedItemWeight = 0;
            
            // Count the items to be enabled for submit (For notification purpose)
            if (loadItemLst != null && loadItemLst.Count > 0)
            { 
                // Appending to an empty string yields the sum as text. Quantities 2 and 3.5 give
                // "5.5". Rows with material_id -1 are left out of the count.
                loadedItemCount +=
                    loadItemLst.ToList ().Where (item => item.material_id != -1).Sum (c => c.quantity).ToString (); 
            }

            // Every stored row is added, including -1 rows, which become blank AmendLoadData
            // entries because this overload returns them without filtering.
            foreach (var item in loadItemLst)
            {
                amendLoadDataLst.Add(CreateAmendLoadLst(item));
            }
            // On the NIPP backend no weight is read and loadedItemWeight stays 0.
            if (loadItemLst != null && loadItemLst.Count > 0 && !ConfigurationManager.Instance.ConfiguredBackendType.IsNIPP)
            {
                loadedItemWeight = dataAccessManager.getTotalweight ();
            }
            var listDataHeader = new List<string> ();
            listDataHeader.Add (LNGResourceManager.Instance.GetString ("lblICCText"));
            listDataHeader.Add (LNGResourceManager.Instance.GetString ("lblNONICCText"));

            // Unlike the delete and toolbar paths, this ICC total also includes "l" rows.
            var iccLoadItemTotalCount =
                Convert.ToString (
                amendLoadDataLst.Where (x => x.MaterialType == "i" || x.MaterialType == "l")
                .Sum (s => Convert.ToInt32 (s.LoadQuantity)));
            var niccLoadItemTotalCount =
                Convert.ToString (
                amendLoadDataLst.Where (x => x.MaterialType == "n" || x.MaterialType == "h")
                .Sum (s => Convert.ToSingle (s.LoadQuantity)));
            var dic = new Dictionary<string, object> {
                {"listDataHeader", listDataHeader},
                {"iccLoadItemTotalCount", Convert.ToString(iccLoadItemTotalCount)},
                {"niccLoadItemTotalCount", Convert.ToString(niccLoadItemTotalCount)},
                {"loadedItemCount", loadedItemCount},
                {"loadedItemWeight", loadedItemWeight},
                {"amendLoadDataLst", amendLoadDataLst},
            };

            return GetControllerResult (LNGControllerResult.ResultCode.Ok, "GetAmendLoad", dic);
        }

        /// <summary>
        /// Loads the product for the row itself. .Result blocks the calling thread until the lookup
        /// finishes. The category letters follow the same order as the other overload.
        /// </summary>
        private AmendLoadData CreateAmendLoadLst(LoadItem item)
        {      
            var objAmendLoadData = new AmendLoadData ();
            if (item.material_id != -1) {
                var product = Business.DataObjects.Product.GetProductById (item.material_id).Result;
                var materialDescription = product.Description;

                objAmendLoadData.MaterialId = item.material_id;
                objAmendLoadData.MaterialNumber = Convert.ToString (product.Code);
                objAmendLoadData.Uom = product.UOM;
                objAmendLoadData.LoadQuantity = item.quantity;
                objAmendLoadData.MaterialDescription = materialDescription;
                objAmendLoadData.MaterialType = product.IndoFollowUp.Equals (1) ? "i" : product.IsLDB ? "l" : product.MaterialType.Equals ("01") ? "n" : "h";
            }
            return objAmendLoadData;
        }

                /// <summary>
                /// Dispatches on the request code in what. data is cast per branch to the shape
                /// that branch expects. A code that matches no branch, or a TripDetail with no
                /// delivery found, returns null.
                /// </summary>
                private async Task<LNGControllerResult> ProcessSchduleTrip(int what, object data)
                {
                        if (what == (int)ProcessFlowConstants.requestContextData.AuxillaryMenu) {
                                return await GetMenuItems ();
                        } else if (what == (int)ProcessFlowConstants.requestContextData.TripDetail) {
                                var dic = data as Dictionary<string, object>;
                                var delivery = dataAccessManager.GetDeliveryDataByNumber (Convert.ToString (dic ["DeliveryNumber"]));
                                if (delivery != null) {
                                        // For "ts" deliveries the menu labels are filtered. Any
                                        // other delivery type returns null data.
                                        if (string.Equals (delivery.delivery_type, "ts", StringComparison.OrdinalIgnoreCase)) {
                                                var genericResult = new List<string> ();
                                                foreach (var item in (dic ["MenuItems"] as AuxillaryMenuAuxillaryMenuItem[])) {
                                                        // The five flows are compared case-insensitively by
                                                        // Flow, and only the labels of the remaining items
                                                        // are returned.
                                                        if (!(string.Equals (item.Flow, "TripMemoFlowCtrl", StringComparison.OrdinalIgnoreCase)) && !(string.Equals (item.Flow, "ConfigFormFlowCtrl", StringComparison.OrdinalIgnoreCase)) && !(string.Equals (item.Flow, "AdditionalPaymentFlowCtrl", StringComparison.OrdinalIgnoreCase)) && !(string.Equals (item.Flow, "CustomerInventoryFlowCtrl", StringComparison.OrdinalIgnoreCase)) && !(string.Equals (item.Flow, "MemoCreateReplyFlowCtrl", StringComparison.OrdinalIgnoreCase))) {
                                                                genericResult.Add (item.Label);
                                                        }
                                                }
                                                return GetControllerResult (LNGControllerResult.ResultCode.Ok, TripOwner.AuxillaryMenu.ToString (), genericResult);
                                        } else {
                                                return GetControllerResult (LNGControllerResult.ResultCode.Ok, TripOwner.AuxillaryMenu.ToString (), null);  
                                        }
                                }

                        } else if (what == (int)ProcessFlowConstants.requestContextData.BurgerMenu) {
                                var dic = data as Dictionary<string, object>;
                                // DeliveredItems is passed on as null when absent or of another
                                // type. The other values go through Convert, which turns null into
                                // empty string, 0 or false.
                                return await HandleBurgerMenu (Convert.ToString (dic ["MenuFlow"]),
                                                                            Convert.ToInt32 (dic ["Count"]),
                                                                            Convert.ToString (dic ["DeliveryNumber"]),
                                                                            Convert.ToString (dic ["TripNumber"]), 
                                                                            (dic ["DeliveredItems"]) != null ? (dic ["DeliveredItems"]) as List<ItemModel> : null,
                                                                            Convert.ToBoolean (dic ["IsPaperLessDelivery"]));
                        } else if (what == (int)ProcessFlowConstants.requestContextData.Restore) {
                                var dic = data as Dictionary<string, object>;
                                // The reason code and canceled flag are sent back with the
                                // restored lists so the view can show them.
                                var restoreResult = CancelRestoredItem ((dic ["TripDeliveryDetails"] as List<Model.Delivery>),
                                        (dic ["DeliveryData"] as List<ItemModel>),
                                        Convert.ToBoolean (dic ["IsCanceled"]),
                                        Convert.ToString (dic ["ReasonCode"]), Convert.ToString (dic ["DeliveryNumber"]));
                                // Only a cancel makes this delivery the current one in
                                // TripDeliveryInfo.
                                if (Convert.ToBoolean (dic ["IsCanceled"])) {
                                        TripDeliveryInfo.Instance.DeliveryNumber = Convert.ToString (dic ["DeliveryNumber"]);
                                }
                                return GetControllerResult (LNGControllerResult.ResultCode.Ok, "Restore", new Tuple<List<Model.Delivery>, List<ItemModel>, string, bool> 
                                        (restoreResult.Item1, restoreResult.Item2, Convert.ToString (dic ["ReasonCode"]), Convert.ToBoolean (dic ["IsCanceled"])));
                        } else if (what == (int)ProcessFlowConstants.requestContextData.UploadTrip) {
                                return await UploadTrip (data as List<ItemModel>);
                        } else if (what == (int)ProcessFlowConstants.requestContextData.PrintDelivery) {
                                return await PrintDelivery(data as Dictionary<string, object>);
                        } else if (what == (int)ProcessFlowConstants.requestContextData.CheckConnectivity) {
                                // Connectivity is checked only on the NIPP backend. The result is
                                // stored in the context and then read back as the returned data.
                                // Other backends get DoNothing.
                                if (ConfigurationManager.Instance.ConfiguredBackendType.IsNIPP) {
                                        
                                        SetContext ((int)ProcessFlowConstants.requestContextData.CheckConnectivity, integrationManager.CheckForConnectivity ());
                                        return GetControllerResult (LNGControllerResult.ResultCode.Ok, null,  GetContext ((int)ProcessFlowConstants.requestContextData.CheckConnectivity));
                                } else {
                                        return GetControllerResult (LNGControllerResult.ResultCode.DoNothing, null,  null);
                                }
                        } else if (what == (int)ProcessFlowConstants.requestContextData.TripOverview) {
                                var dic = data as Dictionary<string, object>;
                                // The current delivery is set and per-delivery flags are reset
                                // before branching, so a home-care flag from a previous delivery
                                // is not carried over.
                                var deliveryDetails = dataAccessManager.GetDeliveryDataByNumber(Convert.ToString(dic["DeliveryNumber"]), Convert.ToBoolean(dic["IsPaperLessDelivery"]));
                            TripDeliveryInfo.Instance.DeliveryId = deliveryDetails.id;
                            TripDeliveryInfo.Instance.CustomerId = deliveryDetails.customer_id;
                            TripDeliveryInfo.Instance.tempBarcodeCount = 0;
                            TripDeliveryInfo.Instance.IsHomeCareTrip = false;
                            
                            // On the Impress backend the delivery number, the trip's handling
                            // units and whether this delivery has any are also recorded.
                            if(ConfigurationManager.Instance.ConfiguredBackendType.IsImpress)
                            {
                                TripDeliveryInfo.Instance.DeliveryNumber = deliveryDetails.delivery_number;
                                TripDeliveryInfo.Instance.handlingUnits = this.GetTripHandlingUnits(TripDeliveryInfo.Instance.shipmentNumber);
                                TripDeliveryInfo.Instance.DeliveryHasPalletInfo = dataAccessManager.HasHandlingUnits(deliveryDetails.delivery_number);
                            }

                            // The checks run in order: paperless first, then customers with
                            // patient data (home care), else the home-care order list.
                            if (Convert.ToBoolean(dic["IsPaperLessDelivery"]))
                            {
                                SetDataForPaperLessDelivery(deliveryDetails);
                                return GetControllerResult(LNGControllerResult.ResultCode.FinishWithResult, "StartDelivery",
                                                                 ProcessFlowConstants.actionResultCode.StartDeliveryActionResultPaperLess);
                            }
                           
                            if (dataAccessManager.HasPatientData(deliveryDetails.customer_id))
                            {
                                TripDeliveryInfo.Instance.CustomerId = deliveryDetails.customer_id;
                                TripDeliveryInfo.Instance.IsHomeCareTrip = true;
                                TripDeliveryInfo.Instance.DeliveryNumber = deliveryDetails.delivery_number;
                                return GetControllerResult(LNGControllerResult.ResultCode.FinishWithResult, "StartDelivery",
                                                                 ProcessFlowConstants.actionResultCode.StartDeliveryActionResultHomeCare);
                            }
                            
                            return GetControllerResult(LNGControllerResult.ResultCode.FinishWithResult, "StartDelivery",
                                                            ProcessFlowConstants.actionResultCode.ActionResultHomeCareOrderList);

                       }
                        else if(what == (int)ProcessFlowConstants.requestContextData.FinalizeTrip){
                                return await FinalizeTrip(data);
                        } 
                        else if (what == (int)ProcessFlowConstants.requestContextData.DeliveryListLoadScreen) {
                                // Selects the delivery and marks that the detail view was not
                                // opened from the trip preview.
                                var dic = data as Dictionary<string, object>;
                                var deliveryDetails = dataAccessManager.GetDeliveryDataByNumber (Convert.ToString (dic ["DeliveryNumber"]), Convert.ToBoolean (dic ["IsPaperLessDelivery"]));
                                TripDeliveryInfo.Instance.DeliveryId = deliveryDetails.id;
                                TripDeliveryInfo.Instance.IsFromTripPreview = false;
                                return GetControllerResult (LNGControllerResult.ResultCode.FinishWithResult, string.Empty, ProcessFlowConstants.actionResultCode.ActionResultDeliveryDetail);
                        } 
                        else if(what == (int)ProcessFlowConstants.requestContextData.CustomerInstructions){
                                var delivery = data as Model.Delivery;
                                // The instruction data is expected as a string dictionary. Any
                                // other type becomes null.
                                var cit = GetCustomerInstruction (delivery).Data as Dictionary<string, string>;
                                return GetControllerResult (LNGControllerResult.ResultCode.Ok, string.Empty, cit);                
                        }
                        else if (what == (int)ProcessFlowConstants.requestContextData.PrintTripADR)
                        {
                                // These report requests arrive as a string dictionary, unlike the
                                // object dictionaries above. The progress text is cleared once the
                                // report returns.
                                FireProgressUpdate (LNGResourceManager.Instance.GetString ("Processing"));
                                var dic = data as Dictionary<string, string>;
                                // An empty delivery number asks for the trip-level report.
                                var result = await PrintADRReport (dic ["TripNumber"], string.Empty);
                                // Owner is overwritten so the caller can tell a trip report from a
                                // delivery report.
                                result.Owner = "PrintTripADR";
                                FireProgressUpdate (null);
                                return result;
                        }
                        else if (what == (int)ProcessFlowConstants.requestContextData.DeliveryADRForm)
                        {
                                FireProgressUpdate (LNGResourceManager.Instance.GetString ("Processing"));
                                var dic = data as Dictionary<string, string>;
                                // An empty trip number asks for the report of a single delivery.
                                var result = await PrintADRReport (string.Empty, dic ["DeliveryNumber"]);
                                result.Owner = "PrintADRFlowCtrl";
                                FireProgressUpdate (null);
                                return result;
                        }
                        else if (what == (int)ProcessFlowConstants.requestContextData.DeliveryWithoutScan)
                        {
                                return ProcessDeliveryWithoutScan (data);
                        }
                        return null;
                }
    }
}
