using Draravo.LiMA_NG.Model;
using System.Collections.Generic;

namespace Draravo.LiMA_NG.Business
{
    /// <summary>
    /// Print data of a delivery receipt (the NIPP direct delivery receipt and the signature pad
    /// receipt): the report model (or, for the signature pad on other backends, the delivery) under
    /// "dataobject" becomes {"DeliveryReport": ...}.
    /// </summary>
    public class DeliveryReportCooking : PrintDataCooking, IPrintDataCooking
    {
        public string Process(Dictionary<string, object> data)
        {
            string serializedData = string.Empty;
            // Any other object type, or a null dictionary, yields an empty string instead of JSON.
            if ((data != null) && (data["dataobject"] is DeliveryPrintReportModel))
            {
                serializedData = SerializeObject(new DeliveryReportCookingModel
                {
                    DeliveryReport = data["dataobject"] as DeliveryPrintReportModel
                });
            }
            else if ((data != null) && (data["dataobject"] is Model.Delivery))
            {
                // The signature pad receipt on the other backends prints the delivery's own fields.
                serializedData = SerializeObject(new Dictionary<string, object> { { "DeliveryReport", data["dataobject"] } });
            }
            return serializedData;
        }
    }
}
