/*
 * Builds a serialized dangerous-goods report model for printing. The type of the incoming
 * "dataobject" value picks the variant: a trip report or a cross-dock delivery report. For a trip,
 * rows are read from the local database and empty-receptacle rows may be merged into one. The rows
 * then feed three mapping steps in order: header, detail items, and a per-UN-class transport
 * summary. The cross-dock variant reads rows by delivery id and fills the same report shape in one
 * method. Both variants format fields through GetItemValue, a key-driven switch that also rewrites
 * some numeric fields of each row in place, so steps run after the detail items see the rewritten
 * values.
 */
using Draravo.LiMA_NG.DataAccess;
using Draravo.LiMA_NG.Model;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Draravo.LiMA_NG.Business.PrintAndDataCooking
{
    /// <summary>
    /// Holds no fields; each step creates its own DataAccessManager on the same database path, so a
    /// call depends only on its arguments, the ConfigurationManager singleton and that database.
    /// </summary>
    public class TDGReportPrintDataCooking : PrintDataCooking, IPrintDataCooking
    {
        /// <summary>
        /// Processes the print data
        /// </summary>
        /// <param name="data"></param>
        /// <returns>processeddata in string</returns>
        public string Process(Dictionary<string, object> data)
        {
            // The empty string is returned for null data and for a "dataobject" that is neither an
            // int nor a TDGReportCooking.
            string tdgReportJsonString = string.Empty;
            if (data != null)
            {
                // The dictionary indexer throws KeyNotFoundException when "dataobject" is absent,
                // so a non-null dictionary must carry that key. A boxed int selects the trip
                // report and is used as the trip id.
                if (data["dataobject"] is int)
                {
                    tdgReportJsonString = GetTdgReportJson(Convert.ToInt32(data["dataobject"]));

                }
                else if (data["dataobject"] is TDGReportCooking)
                {
                    // "deliveryId" is read only on this branch, so trip callers need not supply
                    // it; here it must be present and convertible to int.
                    tdgReportJsonString = GetGrossDockTDGReportJson(data["dataobject"] as TDGReportCooking, Convert.ToInt32(data["deliveryId"]));
                }
            }

            return tdgReportJsonString;
        }

        /// <summary>
        /// Make Data For TDGReport
        /// </summary>
        /// <param name="tripId"></param>
        /// <returns></returns>
        private string GetTdgReportJson(int tripId)
        {
            // The serialized string built here is exactly what Process returns for a trip.
            TDGReportDataCookingModel printTdgReport = MapTdgReportPrintDataCooking(tripId);
            return SerializeObject(printTdgReport);
        }

        /// <summary>
        /// Maps the Data
        /// </summary>
        /// <param name="tripId"></param>
        /// <returns></returns>
        private TDGReportDataCookingModel MapTdgReportPrintDataCooking(int tripId)
        {
            // The row queries below take only a language code; tripId reaches only the consignor
            // lookup in the header. Header, details and summary are filled in that order on one
            // shared row list. Moving the summary before the details would change its numbers,
            // because the detail step truncates TransportUnits and Quantity on those same row
            // objects.
            TDGReportDataCookingModel objTDGReportDataCooking = new TDGReportDataCookingModel();
            TDGReportCooking objTDGReportCooking = new TDGReportCooking();
            List<TdgReportModel> lstTdgReportModel = new List<TdgReportModel>();

            DataAccessManager objDataAccess = new DataAccessManager("/storage/emulated/0/LiMA-NG/DB/ng_global.db");
            // Get Report Details
            if (ConfigurationManager.Instance.checkByKeyInSection(Common.Constants.GroupCode.ContextLiMATrip,
                                                       Common.Constants.KeyCode.TDGTreatEmpties,
                                                       Common.Constants.ConfigValue.Yes))
            {
                // When the TDGTreatEmpties setting equals Yes, the rows are used exactly as the
                // query returns them, with no merging of empties.
                lstTdgReportModel = objDataAccess.GetTdgReportDetails("EN");
            }
            else
            {
                // Otherwise the empties query is used, and every row whose ProperShippingName is
                // "EMPTY_RECEPTACLE" is collapsed into one synthetic row placed ahead of the
                // remaining rows.
                lstTdgReportModel = objDataAccess.GetTdgEmptiesReportDetails("EN");
                List<TdgReportModel> filteredTdgReportModel = new List<TdgReportModel>();
                // The non-empty rows keep their query order.
                filteredTdgReportModel = lstTdgReportModel.Where(item => item.ProperShippingName != "EMPTY_RECEPTACLE").ToList<TdgReportModel>();

                // Seggregate EMPTY RECEPTACLE items and sum up
                List<TdgReportModel> sumAndSeggregateTdgReportModel = new List<TdgReportModel>();
                // With no empty-receptacle rows, the final list holds only the filtered rows.
                if (lstTdgReportModel.Where(item => item.ProperShippingName == "EMPTY_RECEPTACLE").Count() > 0)
                {
                    // Class, category, trip, vehicle, tunnel code and weight of the merged row are
                    // copied from the first empty-receptacle row only.
                    TdgReportModel groupmaterial = lstTdgReportModel.Where(item => item.ProperShippingName == "EMPTY_RECEPTACLE").FirstOrDefault();
                    TdgReportModel obj = new TdgReportModel();
                    obj.ProperShippingName = "EMPTY RECEPTACLE";
                    // Quantities are summed as decimals, with blank values counted as zero. For
                    // example, "3", "" and "2.5" give 5.5, stored as the string "5.5". A
                    // non-numeric quantity makes Convert.ToDecimal throw.
                    obj.Quantity = Convert.ToString(lstTdgReportModel.Where(item => item.ProperShippingName == "EMPTY_RECEPTACLE").Sum(item => string.IsNullOrWhiteSpace(item.Quantity) ? 0 : Convert.ToDecimal(item.Quantity)));
                    obj.UnClass = groupmaterial.UnClass;
                    obj.UnCategory = groupmaterial.UnCategory;
                    // Zero transport units make the merged row add nothing to its class in the
                    // summary, since 0 times any quantity is 0.
                    obj.TransportUnits = "0";
                    obj.TotalTransportUnits = "0";
                    // Null ids become empty strings. When the merged row exists it is the first
                    // row, and the header reads trip and vehicle from the first row.
                    obj.TripId = string.IsNullOrEmpty(groupmaterial.TripId) ? "" : groupmaterial.TripId;
                    obj.VehicleId = string.IsNullOrEmpty(groupmaterial.VehicleId) ? "" : groupmaterial.VehicleId;
                    obj.TunnelCode = groupmaterial.TunnelCode;
                    obj.TotalRukWeight = groupmaterial.TotalRukWeight;
                    sumAndSeggregateTdgReportModel.Add(obj);
                }

                // The merged row goes first, ahead of the filtered rows.
                sumAndSeggregateTdgReportModel.AddRange(filteredTdgReportModel);
                lstTdgReportModel = sumAndSeggregateTdgReportModel;
                // End of Seggergation for EMPTY RECEPTACLE and sum up
            }
            // end of Report details

            objTDGReportCooking = GetMappedTdgReportHeader(objTDGReportCooking, tripId, lstTdgReportModel);

            // Get Detail view
            objTDGReportCooking = GetMappedTdgReportDetailView(objTDGReportCooking, lstTdgReportModel);
            // End of Detail view

            // Get Transaport Summary view
            objTDGReportCooking = GetMappedTdgReportTransaportSummary(objTDGReportCooking, lstTdgReportModel);
            // End of transport summary view

            objTDGReportDataCooking.TdgReport = objTDGReportCooking;
            return objTDGReportDataCooking;
        }

        /// <summary>
        /// Gets the Mapped Tdg Report Header
        /// </summary>
        /// <param name="objTDGReportCooking"></param>
        /// <returns></returns>
        private TDGReportCooking GetMappedTdgReportHeader(TDGReportCooking objTDGReportCooking, int tripId, List<TdgReportModel> lstTdgReportModel)
        {
            // The consignor is looked up by trip id. If that lookup yields null, GetItemValue
            // turns every consignor field into an empty string.
            DataAccessManager objDataAccess = new DataAccessManager("/storage/emulated/0/LiMA-NG/DB/ng_global.db");
            ShippingPoint objCosignor = objDataAccess.GetCosignorDetails(tripId);

            objTDGReportCooking.CurrentDate = GetItemValue("$CURRENTDATE", null, null);
            objTDGReportCooking.CurrentTime = GetItemValue("$CURRENTTIME", null, null);
            // The label is fixed text rather than a database value.
            objTDGReportCooking.ConsignorAddressLabel = GetItemValue("$CONSIGNORADDRESSLABEL", null, null);
            objTDGReportCooking.ConsignorName = GetItemValue("$CONSIGNORNAME", null, objCosignor);
            objTDGReportCooking.ConsignorStreet = GetItemValue("$CONSIGNORSTREET", null, objCosignor);
            objTDGReportCooking.ConsignorCity = GetItemValue("$CONSIGNORCITY", null, objCosignor);
            objTDGReportCooking.ConsignorDistrict = GetItemValue("$CONSIGNORDISTRICT", null, objCosignor);
            objTDGReportCooking.ConsignorPostalCode = GetItemValue("$CONSIGNORPOSTALCODE", null, objCosignor);
            objTDGReportCooking.ConsignorPhoneNumber = GetItemValue("$CONSIGNORPHONENUMBER", null, objCosignor);
            // The driver name always comes from the logged-in user in ConfigurationManager, not
            // from the rows.
            objTDGReportCooking.DriverName = GetItemValue("$DRIVERNAME", null, null);
            // Tunnel code, vehicle and trip number come from the first row only. With no rows,
            // these three fields stay unset.
            if (lstTdgReportModel != null && lstTdgReportModel.Count > 0)
            {
                objTDGReportCooking.TunnelCode = GetItemValue("$TUNNELCODE", lstTdgReportModel[0], null);
                objTDGReportCooking.VehicleID = GetItemValue("$VEHICLEID", lstTdgReportModel[0], null);
                objTDGReportCooking.TripNum = GetItemValue("$TRIPNUM", lstTdgReportModel[0], null);
            }
            // Total weight comes from getTotalweight on the data access object rather than from
            // the rows. Convert.ToString formats it with the current culture.
            objTDGReportCooking.TotalRukWeight = Convert.ToString(objDataAccess.getTotalweight());
            return objTDGReportCooking;
        }

        /// <summary>
        /// Gets the Mapped Tdg Report Detail View
        /// </summary>
        /// <param name="objTDGReportCooking"></param>
        /// <param name="lstTdgReportModel"></param>
        /// <returns></returns>
        private TDGReportCooking GetMappedTdgReportDetailView(TDGReportCooking objTDGReportCooking, List<TdgReportModel> lstTdgReportModel)
        {
            // With a null or empty list, Items, EnvHazardousExists and TotalQuantity are left
            // unchanged.
            if (lstTdgReportModel != null && lstTdgReportModel.Count > 0)
            {
                List<TdgItems> lstTdgItems = new List<TdgItems>();
                TdgItems objTdgItems;
                // One TdgItems is produced per row, in list order.
                foreach (TdgReportModel objTdgReportModel in lstTdgReportModel)
                {
                    objTdgItems = new TdgItems();
                    objTdgItems.MUnNumber = GetItemValue("$MUNNUMBER", objTdgReportModel, null);
                    objTdgItems.MPropShippingName = GetItemValue("$MPROPSHIPPINGNAME", objTdgReportModel, null);
                    objTdgItems.MNosDesc = GetItemValue("$MNOSDESC", objTdgReportModel, null);
                    objTdgItems.MUnClass = GetItemValue("$MUNCLASS", objTdgReportModel, null);
                    objTdgItems.MSubClass = GetItemValue("$MSUBCLASS", objTdgReportModel, null);
                    objTdgItems.MPackingGroup = GetItemValue("$MPACKINGGROUP", objTdgReportModel, null);
                    objTdgItems.MUnCat = GetItemValue("$MUNCAT", objTdgReportModel, null);
                    // The MUnits and MQuantity lookups also cut the row's TransportUnits and
                    // Quantity at the decimal point and store the result back into the row. The
                    // summary step later reads those stored values.
                    objTdgItems.MUnits = GetItemValue("$MUNITS", objTdgReportModel, null);
                    objTdgItems.MMixedUnits = GetItemValue("$MMIXEDUNITS", objTdgReportModel, null);
                    objTdgItems.MQuantity = GetItemValue("$MQUANTITY", objTdgReportModel, null);
                    objTdgItems.MMaterialNum = GetItemValue("$MMATERIALNUM", objTdgReportModel, null);
                    objTdgItems.MUnNumber = GetItemValue("$MUNNUMBER", objTdgReportModel, null);
                    objTdgItems.MShippingName = GetItemValue("$MSHIPPINGNAME", objTdgReportModel, null);
                    // The mixed-case key still matches "$UNITOFMEASURE" because GetItemValue
                    // upper-cases every key.
                    objTdgItems.UnitOfMeasure = GetItemValue("$UnitOfMeasure", objTdgReportModel, null);
                    lstTdgItems.Add(objTdgItems);
                }
                objTDGReportCooking.Items = lstTdgItems;
                // Only an exact "1" counts as hazardous here, whereas the UN-number prefix marks
                // any EnvHazard that parses to a non-zero integer.
                objTDGReportCooking.EnvHazardousExists = lstTdgReportModel.Where(item => item.EnvHazard == "1").Count() > 0 ? "1" : string.Empty;
                // The total adds the already-truncated item quantities. For example, rows "5.000"
                // and "2.5" display as "5" and "2" and total 7.
                objTDGReportCooking.TotalQuantity = Convert.ToString(lstTdgItems.Sum(item => Convert.ToDouble(item.MQuantity)));
            }
            return objTDGReportCooking;
        }

        /// <summary>
        /// Gets the Mapped Tdg Report Transaport Summary
        /// </summary>
        /// <param name="objTDGReportCooking"></param>
        /// <param name="lstTdgReportModel"></param>
        /// <returns></returns>
        private TDGReportCooking GetMappedTdgReportTransaportSummary(TDGReportCooking objTDGReportCooking, List<TdgReportModel> lstTdgReportModel)
        {
            if (lstTdgReportModel != null && lstTdgReportModel.Count > 0)
            {
                List<TdgSummaryItem> lstSummaryItems = new List<TdgSummaryItem>();
                // Rows are grouped by UnClass, with category and class taken from each group's
                // first row. Units are the sum of TransportUnits times Quantity. Mixed units are
                // the plain sum of TotalTransportUnits. For example, two class rows with units 2 ×
                // quantity 5 and units 1 × quantity 4 give "14".
                var seggergatedResult = lstTdgReportModel.GroupBy(l => l.UnClass).Select(cl => new TdgReportModel
                {
                    UnCategory = cl.First().UnCategory,
                    UnClass = cl.First().UnClass,
                    TransportUnits = cl.Sum(c => Convert.ToDouble(c.TransportUnits) * Convert.ToDouble(c.Quantity)).ToString(),
                    TotalTransportUnits = cl.Sum(c => Convert.ToDouble(c.TotalTransportUnits)).ToString()
                }).ToList();

                TdgSummaryItem objTdgSummaryItem;
                foreach (TdgReportModel objTdgReportModel in seggergatedResult)
                {
                    objTdgSummaryItem = new TdgSummaryItem();
                    objTdgSummaryItem.CUnCat = GetItemValue("$CUNCAT", objTdgReportModel, null);
                    objTdgSummaryItem.CUnClass = GetItemValue("$CUNCLASS", objTdgReportModel, null);
                    objTdgSummaryItem.CUnits = GetItemValue("$CUNITS", objTdgReportModel, null);
                    objTdgSummaryItem.CMixedUnits = GetItemValue("$CMIXEDUNITS", objTdgReportModel, null);
                    lstSummaryItems.Add(objTdgSummaryItem);
                }

                if (lstSummaryItems != null && lstSummaryItems.Count > 0)
                {
                    // Summary lines are sorted by category parsed as an integer, with an empty
                    // category ranked as 0. A non-numeric category makes Convert.ToInt32 throw.
                    objTDGReportCooking.SummaryItem = lstSummaryItems.OrderBy(item => Convert.ToInt32((item.CUnCat == "" ? "0" : item.CUnCat))).ToList<TdgSummaryItem>();
                }
                // The totals read the unsorted list, which gives the same sum as the sorted one.
                objTDGReportCooking.TotalUnits = Convert.ToString(lstSummaryItems.Sum(item => Convert.ToDouble(item.CUnits)));
                objTDGReportCooking.TotalMixedUnits = Convert.ToString(lstSummaryItems.Sum(item => Convert.ToDouble(item.CMixedUnits)));
            }
            return objTDGReportCooking;
        }

        /// <summary>
        /// Gets the Item Value
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        private string GetItemValue(string item, TdgReportModel objTdgReportModel, ShippingPoint objCosignor)
        {
            // Keys are matched case-insensitively after carriage returns are stripped, and an
            // unknown key yields an empty string. Row-based keys dereference objTdgReportModel
            // directly, so they need a non-null row. Consignor keys tolerate a null consignor.
            int IndexValueNew = 0;
            DataAccessManager objDataAccess = new DataAccessManager("/storage/emulated/0/LiMA-NG/DB/ng_global.db");
            item = item.Replace("\r", "");

            switch (item.ToUpper())
            {
                // Date and time patterns come from configuration, falling back to "dd.MM.yyyy" and
                // "HH:mm" when the key is absent.
                case "$CURRENTDATE":
                    return DateTime.Now.ToString(ConfigurationManager.Instance.
                                                    GetKeyAsStringOrDefault("Common\\DateFormat", 
                                                                            "dd.MM.yyyy"));
                case "$CURRENTTIME":
                    return DateTime.Now.ToString(ConfigurationManager.Instance.
                                                    GetKeyAsStringOrDefault("Common\\TimeFormat", 
                                                                            "HH:mm"));
                case "$CONSIGNORADDRESSLABEL":
                    return "Consignor Address";
                case "$CONSIGNORNAME":
                    if (objCosignor == null)
                    {
                        return string.Empty;
                    }
                    return objCosignor.name1;
                case "$CONSIGNORSTREET":
                    if (objCosignor == null)
                    {
                        return string.Empty;
                    }
                    return objCosignor.street;
                case "$CONSIGNORCITY":
                    if (objCosignor == null)
                    {
                        return string.Empty;
                    }
                    return objCosignor.city;
                case "$CONSIGNORDISTRICT":
                    if (objCosignor == null)
                    {
                        return string.Empty;
                    }
                    return objCosignor.district;
                case "$CONSIGNORPOSTALCODE":
                    if (objCosignor == null)
                    {
                        return string.Empty;
                    }
                    return objCosignor.postal_code;
                case "$CONSIGNORPHONENUMBER":
                    if (objCosignor == null)
                    {
                        return string.Empty;
                    }
                    return objCosignor.phone;
                case "$DRIVERNAME":
                    return ConfigurationManager.Instance.CurrentUser.FullUserName;
                // Trip-level keys read straight from the row passed in, which the header takes
                // from the first row of the list.
                case "$VEHICLEID":
                    return objTdgReportModel.VehicleId;
                case "$TUNNELCODE":
                    return objTdgReportModel.TunnelCode;
                case "$TRIPNUM":
                    return objTdgReportModel.TripId;
                case "$MUNNUMBER":
                    return UNNumberWithEnvHazard(objTdgReportModel);
                case "$MPROPSHIPPINGNAME":
                    return objTdgReportModel.ProperShippingName;
                case "$MNOSDESC":
                    // The description appears only when both parts are non-blank, formatted as
                    // "(first / second)". If either part is blank, the result is empty.
                    if (string.IsNullOrWhiteSpace(objTdgReportModel.ShippingDescription1) || string.IsNullOrWhiteSpace(objTdgReportModel.ShippingDescription2))
                    {
                        return string.Empty;
                    }
                    return "(" + objTdgReportModel.ShippingDescription1 + " / " + objTdgReportModel.ShippingDescription2 + ")";
                case "$MUNCLASS":
                    return objTdgReportModel.UnClass;
                case "$MSUBCLASS":
                    return SubsidaryClass(objTdgReportModel);
                case "$MPACKINGGROUP":
                    return objTdgReportModel.PackingGroup;
                case "$MUNCAT":
                    return objTdgReportModel.UnCategory;
                case "$MUNITS":
                    // Example: "012.50" has its dot at index 3. The row's TransportUnits becomes
                    // "012" and the returned text is "12". A value such as "0.0" is stored as "0"
                    // but returned as an empty string after the leading zeros are trimmed.
                    IndexValueNew = objTdgReportModel.TransportUnits.IndexOf('.', 0);
                    if (IndexValueNew >= 0)
                    {
                        objTdgReportModel.TransportUnits = !string.IsNullOrWhiteSpace(objTdgReportModel.TransportUnits) ? objTdgReportModel.TransportUnits.Substring(0, IndexValueNew) : "0";
                    }
                    objTdgReportModel.TransportUnits = objTdgReportModel.TransportUnits.Length > 0 ? objTdgReportModel.TransportUnits : "0";
                    return objTdgReportModel.TransportUnits.TrimStart(new char[] { '0' });
                case "$MMIXEDUNITS":
                    // A null TotalTransportUnits yields an empty string and the row stays null.
                    // Otherwise "4.0" becomes "4", both in the row and in the returned text.
                    if (objTdgReportModel.TotalTransportUnits != null)
                    {
                        IndexValueNew = objTdgReportModel.TotalTransportUnits.IndexOf('.', 0);
                        if (IndexValueNew >= 0)
                        {
                            objTdgReportModel.TotalTransportUnits = objTdgReportModel.TotalTransportUnits.Substring(0, IndexValueNew);
                        }
                        return objTdgReportModel.TotalTransportUnits;
                    }
                    return string.Empty;
                case "$MQUANTITY":
                    // Quantity is truncated, not rounded: "7.9" becomes "7" and is written back
                    // into the row.
                    IndexValueNew = objTdgReportModel.Quantity.IndexOf('.', 0);
                    if (IndexValueNew >= 0)
                    {
                        objTdgReportModel.Quantity = objTdgReportModel.Quantity.Substring(0, IndexValueNew);
                    }
                    return objTdgReportModel.Quantity;
                case "$MMATERIALNUM":
                    return objTdgReportModel.MaterialNumber;
                case "$MSHIPPINGNAME":
                    return objTdgReportModel.ShippingName;
                case "$ENVHAZARDOUSEXISTS":
                    return objTdgReportModel.EnvHazard;
                case "$CUNCAT":
                    return objTdgReportModel.UnCategory;
                case "$CUNCLASS":
                    return objTdgReportModel.UnClass;
                case "$CUNITS":
                    // The summary keys return the values already computed by the class grouping,
                    // without further formatting.
                    return objTdgReportModel.TransportUnits;
                case "$CMIXEDUNITS":
                    return objTdgReportModel.TotalTransportUnits;
                case "$UNITOFMEASURE":
                    return objTdgReportModel.SalesUom;
                default: return string.Empty;
            }
        }

        /// <summary>
        /// Subsidiary classes are wrapped in parentheses: both present gives "(first, second)",
        /// only one present gives "(value)", and neither gives an empty string. Blank-only values
        /// count as absent.
        /// </summary>
        public string SubsidaryClass(TdgReportModel objTdgReportModel)
        {
            if (!string.IsNullOrWhiteSpace(objTdgReportModel.SubsidiaryClass) && !string.IsNullOrWhiteSpace(objTdgReportModel.SecondSubsidiaryClass))
            {
                return "(" + objTdgReportModel.SubsidiaryClass + ", " + objTdgReportModel.SecondSubsidiaryClass + ")";
            }
            else if (!string.IsNullOrWhiteSpace(objTdgReportModel.SubsidiaryClass))
            {
                return "(" + objTdgReportModel.SubsidiaryClass + ")";
            }
            else if (!string.IsNullOrWhiteSpace(objTdgReportModel.SecondSubsidiaryClass))
            {
                return "(" + objTdgReportModel.SecondSubsidiaryClass + ")";
            }
            return string.Empty;
        }

        /// <summary>
        /// EnvHazard is trimmed and parsed as an integer. A non-zero value gives "*UN" plus the
        /// number, and zero gives "UN" plus the number. An empty EnvHazard or an empty UnNumber
        /// gives an empty string. A non-numeric EnvHazard makes Convert.ToInt32 throw.
        /// </summary>
        public string UNNumberWithEnvHazard(TdgReportModel objTdgReportModel)
        {
            if (!(string.IsNullOrEmpty(objTdgReportModel.EnvHazard) || Convert.ToInt32(objTdgReportModel.EnvHazard.Trim()) == 0))
            {
                if (!string.IsNullOrEmpty(objTdgReportModel.UnNumber))
                {
                    return "*" + "UN" + objTdgReportModel.UnNumber;
                }
            }
            else if (!string.IsNullOrEmpty(objTdgReportModel.EnvHazard) && Convert.ToInt32(objTdgReportModel.EnvHazard.Trim()) == 0 && !string.IsNullOrEmpty(objTdgReportModel.UnNumber))
            {
                return "" + "UN" + objTdgReportModel.UnNumber;
            }
            return string.Empty;
        }

        #region CROSSDOCK - TDG PRINT

        /// <summary>
        /// The input model contributes only TotalRukWeight, which the mapper below replaces with a
        /// sum over the delivery's rows.
        /// </summary>
        private string GetGrossDockTDGReportJson(TDGReportCooking inputModel, int deliveryId)
        {
            // This calls the overload that takes a TDGReportCooking and a delivery id, not the
            // trip overload.
            TDGReportDataCookingModel printTdgReport = MapTdgReportPrintDataCooking(inputModel, deliveryId);
            return SerializeObject(printTdgReport);
        }

        private TDGReportDataCookingModel MapTdgReportPrintDataCooking(TDGReportCooking dataInputModel, int deliveryId)
        {
            // The cross-dock header carries no consignor, vehicle, trip number or tunnel code.
            // These are blanked or left unset, and only date, time and driver are filled.
            DataAccessManager objDataAccess = new DataAccessManager("/storage/emulated/0/LiMA-NG/DB/ng_global.db");
            TDGReportCooking objTDGReportCooking = new TDGReportCooking();
            objTDGReportCooking.CurrentDate = DateTime.Now.ToString(ConfigurationManager.Instance.GetKeyAsStringOrDefault("Common\\DateFormat", "dd.MM.yyyy"));
            objTDGReportCooking.CurrentTime = DateTime.Now.ToString(ConfigurationManager.Instance.GetKeyAsStringOrDefault("Common\\TimeFormat", "HH:mm"));
            objTDGReportCooking.ConsignorAddressLabel = string.Empty;
            objTDGReportCooking.ConsignorName = string.Empty;
            objTDGReportCooking.ConsignorStreet = string.Empty;
            objTDGReportCooking.ConsignorCity = string.Empty;
            objTDGReportCooking.ConsignorDistrict = string.Empty;
            objTDGReportCooking.ConsignorPostalCode = string.Empty;
            objTDGReportCooking.ConsignorPhoneNumber = string.Empty;
            objTDGReportCooking.DriverName = ConfigurationManager.Instance.CurrentUser.FullUserName;
            objTDGReportCooking.VehicleID = string.Empty;
            objTDGReportCooking.TripNum = string.Empty;
            // This value is overwritten after the rows are read, so the final weight comes from
            // the delivery rows.
            objTDGReportCooking.TotalRukWeight = dataInputModel.TotalRukWeight;
            objTDGReportCooking.Items = new List<TdgItems>();
            TdgItems objTdgItems;

            // Rows are selected by delivery id. The loop and sums below read this list directly.
            List<TdgReportModel> lstTdgReportModel = objDataAccess.GetCrossDockTDGMaterialDetails("EN", deliveryId);

            foreach (TdgReportModel objTdgReportModel in lstTdgReportModel)
            {
                objTdgItems = new TdgItems();
                objTdgItems.MUnNumber = GetItemValue("$MUNNUMBER", objTdgReportModel, null);
                objTdgItems.MPropShippingName = GetItemValue("$MPROPSHIPPINGNAME", objTdgReportModel, null);
                objTdgItems.MNosDesc = GetItemValue("$MNOSDESC", objTdgReportModel, null);
                objTdgItems.MUnClass = GetItemValue("$MUNCLASS", objTdgReportModel, null);
                objTdgItems.MSubClass = GetItemValue("$MSUBCLASS", objTdgReportModel, null);
                objTdgItems.MPackingGroup = GetItemValue("$MPACKINGGROUP", objTdgReportModel, null);
                objTdgItems.MUnCat = GetItemValue("$MUNCAT", objTdgReportModel, null);
                // As in the trip variant, these lookups truncate TransportUnits and Quantity in
                // the rows themselves, so the totals and class summary below use the truncated
                // values.
                objTdgItems.MUnits = GetItemValue("$MUNITS", objTdgReportModel, null);
                objTdgItems.MMixedUnits = GetItemValue("$MMIXEDUNITS", objTdgReportModel, null);
                objTdgItems.MQuantity = GetItemValue("$MQUANTITY", objTdgReportModel, null);
                objTdgItems.MMaterialNum = GetItemValue("$MMATERIALNUM", objTdgReportModel, null);
                objTdgItems.MShippingName = GetItemValue("$MSHIPPINGNAME", objTdgReportModel, null);
                objTdgItems.UnitOfMeasure = GetItemValue("$UnitOfMeasure", objTdgReportModel, null);
                objTDGReportCooking.Items.Add(objTdgItems);
            }
            // Only an exact "1" marks the report as containing environmental hazards.
            objTDGReportCooking.EnvHazardousExists = lstTdgReportModel.Where(item => item.EnvHazard == "1").Count() > 0 ? "1" : string.Empty;
            // Unlike the trip variant, the total is summed from the rows' Quantity fields. By this
            // point those fields hold the truncated values written by the loop.
            objTDGReportCooking.TotalQuantity = Convert.ToString(lstTdgReportModel.Sum(item => Convert.ToDouble(item.Quantity)));
            // Total weight is the sum of the row weights, with blank weights counted as zero. It
            // replaces the weight copied from the input model.
            objTDGReportCooking.TotalRukWeight = Convert.ToString(lstTdgReportModel.Sum(item => !string.IsNullOrWhiteSpace(item.TotalRukWeight)
                                                    ? Convert.ToDouble(item.TotalRukWeight)
                                                    : 0)); // CROSS DOCK - v10.0.4-3885

            if (lstTdgReportModel != null && lstTdgReportModel.Count > 0)
            {
                // The grouping matches the trip summary: per UnClass, units are TransportUnits
                // times Quantity summed, and mixed units are TotalTransportUnits summed.
                var seggergatedResult = lstTdgReportModel.GroupBy(l => l.UnClass).Select(cl => new TdgReportModel
                {
                    UnCategory = cl.First().UnCategory,
                    UnClass = cl.First().UnClass,
                    TransportUnits = cl.Sum(c => Convert.ToDouble(c.TransportUnits) * Convert.ToDouble(c.Quantity)).ToString(),
                    TotalTransportUnits = cl.Sum(c => Convert.ToDouble(c.TotalTransportUnits)).ToString()
                }).ToList();
                List<TdgSummaryItem> lstSummaryItems = new List<TdgSummaryItem>();
                foreach (TdgReportModel objTdgReportModel in seggergatedResult)
                {
                    lstSummaryItems.Add(new TdgSummaryItem
                    {
                        CUnCat = GetItemValue("$CUNCAT", objTdgReportModel, null),
                        CUnClass = GetItemValue("$CUNCLASS", objTdgReportModel, null),
                        CUnits = GetItemValue("$CUNITS", objTdgReportModel, null),
                        CMixedUnits = GetItemValue("$CMIXEDUNITS", objTdgReportModel, null)
                    });
                }
                if (lstSummaryItems != null && lstSummaryItems.Count > 0)
                {
                    // Empty categories sort as 0. A non-numeric category makes Convert.ToInt32
                    // throw.
                    objTDGReportCooking.SummaryItem = lstSummaryItems.OrderBy(item => Convert.ToInt32((item.CUnCat == "" ? "0" : item.CUnCat))).ToList<TdgSummaryItem>();
                }
                objTDGReportCooking.TotalUnits = Convert.ToString(lstSummaryItems.Sum(item => Convert.ToDouble(item.CUnits)));
                objTDGReportCooking.TotalMixedUnits = Convert.ToString(lstSummaryItems.Sum(item => Convert.ToDouble(item.CMixedUnits)));
            }

            // The report is wrapped in the same container type the trip variant returns, so both
            // serialize to the same shape.
            return new TDGReportDataCookingModel { TdgReport = objTDGReportCooking };
        }

        #endregion
    }
}
