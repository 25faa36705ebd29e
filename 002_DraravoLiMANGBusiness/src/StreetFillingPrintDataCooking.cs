/*
 * Turns a street filling print model into a serialized inventory for printing. Process checks that
 * the dictionary's "dataobject" is a StreetFillingPrintModel. The mapping step then stamps the
 * model with the current date and time, driver and customer name before the inherited
 * SerializeObject runs.
 */
using Draravo.LiMA_NG.Common;
using Draravo.LiMA_NG.DataAccess;
using Draravo.LiMA_NG.Model;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace Draravo.LiMA_NG.Business
{
    public class StreetFillingPrintDataCooking : PrintDataCooking, IPrintDataCooking
    {
        public string Process(Dictionary<string, object> data)
        {
            string SerializedData = string.Empty;
            if ((data != null) && (data["dataobject"] is StreetFillingPrintModel))
            {
                SerializedData = GetCustomerInventoryJson(data["dataobject"] as StreetFillingPrintModel);
            }
            return SerializedData;
        }

        private string GetCustomerInventoryJson(StreetFillingPrintModel inputModel)
        {
            StreetFillingCookingModel objCustomerInventoryData = MapCustomerInventoryPrintDataCooking(inputModel);

            return SerializeObject(objCustomerInventoryData);
        }

        private StreetFillingCookingModel MapCustomerInventoryPrintDataCooking(StreetFillingPrintModel inputModel)
        {
            UserDecriptor objUser = ConfigurationManager.Instance.CurrentUser;
            StreetFillingPrintModel objCustomerInventory = new StreetFillingPrintModel()
            {
                SFItems = new List<StreetFillingItem>(),
                DeliveryNbr = inputModel.DeliveryNbr,
                CurrentDate = DateTime.Now.ToString(ConfigurationManager.Instance.GetKeyAsStringOrDefault(@"Common\DateFormat", "dd.MM.yyyy")),
                CurrentTime = DateTime.Now.ToString(ConfigurationManager.Instance.GetKeyAsStringOrDefault(@"Common\TimeFormat", "hh:mm")),
            };

            // This replaces the new empty list, so the output refers to the caller's own item list
            // rather than a copy.
            objCustomerInventory.SFItems = inputModel.SFItems;
            // TotalQty counts list entries, not quantities, so three items give 3.
            objCustomerInventory.TotalQty = inputModel.SFItems.Count;
            // Reads the first ReceiverName of signModel, so that list must hold at least one entry
            // here.
            objCustomerInventory.CustName = signModel.ReceiverName[0];
            // The driver name is filled with the current user's userId.
            objCustomerInventory.DriverName = objUser.userId;


            StreetFillingCookingModel objCustomerInventoryCooking = new StreetFillingCookingModel
            {
                StreetFillingInventory = objCustomerInventory
            };
            return objCustomerInventoryCooking;
        }
    }
}
