/*
 * Turns an ADR report print model passed in a data dictionary into a serialized string for
 * printing. Process checks that the dictionary's "dataobject" entry is an ADRReportPrintModel.
 * GetADRReportJson maps it and hands the result to the inherited SerializeObject.
 * MapADRPrintDataCooking builds a fresh copy stamped with the current date and time and wraps it
 * in an ADRReportDataCookingModel.
 */
using Draravo.LiMA_NG.DataAccess;
using Draravo.LiMA_NG.Model;
using System;
using System.Collections.Generic;

namespace Draravo.LiMA_NG.Business
{
    public class ADRReportPrintDataCooking : PrintDataCooking, IPrintDataCooking
    {

        public string Process(Dictionary<string, object> data)
        {
            string SerializedData = string.Empty;
            // A null dictionary or a dataobject of another type yields an empty string, while a
            // dictionary without the "dataobject" key throws KeyNotFoundException from the
            // indexer.
            if ((data != null) && (data["dataobject"] is ADRReportPrintModel))
            {
                SerializedData = GetADRReportJson(data);
            }
            return SerializedData;
        }
        
        public string GetADRReportJson(Dictionary<string, object> data)
        {
            ADRReportDataCookingModel objADRReportData = MapADRPrintDataCooking(data["dataobject"] as ADRReportPrintModel);
            return SerializeObject(objADRReportData);
        }

        public ADRReportDataCookingModel MapADRPrintDataCooking(Model.ADRReportPrintModel item)
        {
            // Date and time come from the Common\DateFormat and Common\TimeFormat settings,
            // falling back to dd.MM.yyyy and hh:mm. The totals are copied as given and are not
            // recomputed from the items.
            ADRReportPrintModel objADReportItem = new ADRReportPrintModel()
            {
                CurrentDate = DateTime.Now.ToString(ConfigurationManager.Instance.GetKeyAsStringOrDefault(@"Common\DateFormat", "dd.MM.yyyy")),
                CurrentTime = DateTime.Now.ToString(ConfigurationManager.Instance.GetKeyAsStringOrDefault(@"Common\TimeFormat", "hh:mm")),
                Items = new List<Model.ADRItemModel>(),
                DeliveryNbr = item.DeliveryNbr,
                TotalAdrQty = item.TotalAdrQty,
                TotalGrossWeight = item.TotalGrossWeight,
                TotalNetWeight = item.TotalNetWeight
            };
            // Each item is copied with the unit appended to its content, e.g. Content "20" with
            // Unit "kg" prints "20kg"; the caller's item stays as it was.
            foreach (ADRItemModel itm in item.Items)
            {
                objADReportItem.Items.Add(new ADRItemModel
                {
                    ProductCode = itm.ProductCode,
                    UnNO = itm.UnNO,
                    UnDescription = itm.UnDescription,
                    NOS = itm.NOS,
                    NosDesc = itm.NosDesc,
                    AdrLabel = itm.AdrLabel,
                    Content = itm.Content + itm.Unit,
                    ADRQuantity = itm.ADRQuantity,
                    GrossWeight = itm.GrossWeight,
                    NetWeight = itm.NetWeight,
                    Unit = itm.Unit
                });
            }
            ADRReportDataCookingModel objADRReportData = new ADRReportDataCookingModel
            {
                ADRReport = objADReportItem
            };
            return objADRReportData;
        }
    }
}
