/*
 * Builds the JSON print document for a customer blind audit from a CustomerInventoryPrintModel.
 * Process accepts only that type and passes it through mapping, then through the inherited
 * SerializeObject. Mapping copies the customer and contact header fields into a fresh model and
 * stamps the current date and time. It then sorts each inventory item into barcoded,
 * unregistered-serial, untracked and non-ICC lists, accumulating totals, and wraps the result in a
 * CustomerInventoryCookingModel.
 */
using System.Collections.Generic;
using System;
using Newtonsoft.Json;
using Draravo.LiMA_NG.Model;
using Draravo.LiMA_NG.DataAccess;

namespace Draravo.LiMA_NG.Business.PrintAndDataCooking
{
    /// <summary>
    /// Handles PDF Generation for Customer Blind Audit
    /// </summary>
    public class CustomerBlindAuditPrintManager : PrintDataCooking, IPrintDataCooking
    {
        #region public method

        public string Process(Dictionary<string, object> data)
        {
            string printJson = string.Empty;
            // Null data or another object type returns an empty string. A non-null dictionary
            // without a "dataobject" key throws at the indexer.
            if (data != null && data["dataobject"] is CustomerInventoryPrintModel)
            {
                printJson = GetCustomerInventoryJson(data["dataobject"] as CustomerInventoryPrintModel);
            }
            return printJson;
        }

        #endregion

        #region private method
        private string GetCustomerInventoryJson(CustomerInventoryPrintModel inputModel)
        {
            var printModel = MapCustomerInventoryPrintDataCooking(inputModel);
            return SerializeObject(printModel);
        }

        private CustomerInventoryCookingModel MapCustomerInventoryPrintDataCooking(CustomerInventoryPrintModel dataInputModel)
        {
            DataAccessManager dbmanager = new DataAccessManager(@"/storage/emulated/0/LiMA-NG/DB/ng_global.db");

            // A new model is filled instead of the input, so the input's own lists are left
            // unchanged. The four lists are created here so the Add calls below never hit null.
            CustomerInventoryPrintModel custInventoryData = new CustomerInventoryPrintModel
            {
                BarcodedItems = new List<Barcodes>(),
                UnregisteredICCCylinders = new List<Serials>(),
                UntrackedICC = new List<Materials>(),
                UntrackedNonICC = new List<Materials>(),
                CustomerNumber = dataInputModel.CustomerNumber,
                CustomerName = dataInputModel.CustomerName,
                CustomerAddress = dataInputModel.CustomerAddress,
                CustomerPostalCode = dataInputModel.CustomerPostalCode,
                ContactName = dataInputModel.ContactName,
                ContactPhone = dataInputModel.ContactPhone,
                CurrentDate = DateTime.Now.ToString(ConfigurationManager.Instance.GetKeyAsStringOrDefault("Common\\DateFormat", "dd.MM.yyyy")),
                CurrentTime = DateTime.Now.ToString(ConfigurationManager.Instance.GetKeyAsStringOrDefault("Common\\TimeFormat", "hh:mm"))
            };

            // Items must not be null. An empty list yields empty lists and zero totals.
            foreach (var inventoryItem in dataInputModel.Items)
            {
                // For is_icc == 1, the null state of barcode and vendor_serial picks exactly one
                // list below. An item with both set, or with is_icc other than 0 or 1, lands in no
                // list.
                if (inventoryItem.is_icc == 1 && inventoryItem.barcode != null && inventoryItem.vendor_serial == null)
                {
                    custInventoryData.BarcodedItems.Add(new Barcodes()
                    {
                        Serial = inventoryItem.barcode
                    });
                }

                if (inventoryItem.is_icc == 1 && inventoryItem.barcode == null && inventoryItem.vendor_serial != null)
                {
                    custInventoryData.UnregisteredICCCylinders.Add(new Serials()
                    {
                        Serial = inventoryItem.vendor_serial,
                        MaterialNumber = inventoryItem.material_number
                    });
                }

                if (inventoryItem.is_icc == 1 && inventoryItem.barcode == null && inventoryItem.vendor_serial == null)
                {
                    custInventoryData.UntrackedICC.Add(new Materials()
                    {
                        MaterialNumber = inventoryItem.material_number,
                        Qty = inventoryItem.quantity.ToString()
                    });
                    // Untracked ICC totals sum quantities, so two entries of quantity 3 and 2 give
                    // 5.
                    custInventoryData.TotalIccUnregQty += inventoryItem.quantity;
                }

                if (inventoryItem.is_icc == 0)
                {
                    custInventoryData.UntrackedNonICC.Add(new Materials()
                    {
                        MaterialNumber = inventoryItem.material_number,
                        Qty = inventoryItem.quantity.ToString()
                    });
                    custInventoryData.TotalNonIccQty += inventoryItem.quantity;
                }
            }

            // The barcoded and serial totals count entries, not quantities. Two barcoded items and
            // one serial-only item give 2 and 1.
            custInventoryData.TotalIccQty = (float)custInventoryData.BarcodedItems.Count;
            custInventoryData.TotalIccNoBarcodeQty = (float)custInventoryData.UnregisteredICCCylinders.Count;

            return new CustomerInventoryCookingModel
            {
                CustomerInventory = custInventoryData
            };
        }

        #endregion
    }
}
