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
            // Any other object type, or a null dictionary, yields an empty string instead of JSON.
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

        /// <summary>
        /// Copies the header totals into a fresh print model stamped with the current date and time
        /// in the configured formats.
        /// </summary>
        public ADRReportDataCookingModel MapADRPrintDataCooking(Model.ADRReportPrintModel item)
        {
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
            // Each item is added by reference, so the appended unit also changes the caller's
            // item; e.g. Content "20" with Unit "kg" becomes "20kg", and a second run would give
            // "20kgkg".
            foreach (ADRItemModel itm in item.Items)
            {
                itm.Content = itm.Content + itm.Unit;
                objADReportItem.Items.Add(itm);
            }
            ADRReportDataCookingModel objADRReportData = new ADRReportDataCookingModel
            {
                ADRReport = objADReportItem
            };
            return objADRReportData;
        }
    }
}
