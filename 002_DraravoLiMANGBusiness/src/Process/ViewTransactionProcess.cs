/*
 * Gathers data for the transaction viewer. It returns a direct delivery with material details
 * filled in, customer blind audit data and print status, and a combined list of transactions from
 * six sources. GetViewTransactionDetails maps each source into the shared ViewTransactions shape
 * with a type label, drops rows without a sequence number and sorts the rest. The constructor
 * creates the dataAccessManager and customerBlindAuditDA used by the other methods. Delivery print
 * models and most transaction sources come from new process or data access objects created on each
 * call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Draravo.LiMA_NG.Common;
using Draravo.LiMA_NG.Model;
using Draravo.LiMA_NG.DataAccess;
using Draravo.LiMA_NG.Business.Inventory;
using System.Threading.Tasks;

namespace Draravo.LiMA_NG.Business.Process
{
    using Delivery = Draravo.LiMA_NG.Model.Delivery;
    /// <summary>
    /// Encapsulates the business logic of Reports process
    /// </summary>
    public class ViewTransactionProcess : BusinessBase
    {
        /// <summary>
        /// Data access object for blind audit reads and print status updates; the transaction list
        /// creates its own instance instead.
        /// </summary>
        private CustomerBlindAuditDA customerBlindAuditDA;
        public ViewTransactionProcess()
        {
            dataAccessManager = new DataAccessManager();
            customerBlindAuditDA = new CustomerBlindAuditDA();
        }

        /// <summary>
        /// Gets the Direct Delivery data based on the delivery Id.
        /// </summary>
        /// <param name="deliveryId">Delivery id</param>
        /// <returns></returns>
        public Delivery GetDirectDeliveryData(int deliveryId)
        {
            // Get the delivery data based on the delivery id.
            var deliveries = dataAccessManager.GetDirectDelivery(deliveryId);
            // Material details are filled only on a LiMA backend and only when a delivery was
            // found; other backends get the items as loaded.
            if (ConfigurationManager.Instance.ConfiguredBackendType.IsLiMA && deliveries != null)
            {
                foreach (DeliveryItemActual i_data in deliveries.DeliveryItemActual)
                {
                    // material_id 0 marks an item with no material, shown as "UNKNOWN" with an
                    // empty description. Otherwise the number and description are looked up, and
                    // the description is empty when there is no text row.
                    if (i_data.material_id != 0)
                    {
                        i_data.material_number = dataAccessManager.GetMaterialByID(i_data.material_id).material_number;
                        if (dataAccessManager.GetMaterialDescrption(i_data.material_id) != null)
                            i_data.material_description = dataAccessManager.GetMaterialDescrption(i_data.material_id).description;
                        else
                            i_data.material_description = string.Empty;
                    }
                    else
                    {
                        i_data.material_number = "UNKNOWN";
                        i_data.material_description = "";
                    }
                }
            }
           
            return deliveries;
        }

        /// <summary>
        /// Get blind audit data
        /// </summary>
        /// <param name="customerInventoryId"></param>
        /// <returns></returns>
        public CustomerInventoryPrintModel GetCustomerBlindAuditData(int customerInventoryId)
        {
            return customerBlindAuditDA.GetCustomerBlindAuditData(customerInventoryId);
        }

        /// <summary>
        /// To get the transaction data from all tables
        /// </summary>
        /// <returns></returns>
        public List<ViewTransactions> GetViewTransactionDetails()
        {
            try
            {
                var transactionDetails = new List<ViewTransactions>();

                // Each source is mapped with a fixed TransactionType label. SequenceNumber and TSN
                // carry the same value, and a missing delivery number shows the localized "Na"
                // text.
                var deliveryTransaction = new CoreDirectDelvieryProcess()
                .GetTransactionDetails()
                .Select(d => new ViewTransactions
                {
                    Id = d.id,
                    TransactionType = "DirectDelivery",
                    SequenceNumber = d.sequence_number.ToString(),
                    Printed = d.is_printed.ToString(),
                    Status = d.delivery_status,
                    TSN = d.sequence_number.ToString(),
                    DeliveryNumber = string.IsNullOrEmpty(d.delivery_number) ? LNGResourceManager.Instance.GetString("Na") : d.delivery_number
                });

                transactionDetails.AddRange(deliveryTransaction);

                var shipmentControlTransactions = new ShipmentControlManager()
                .GetSCTransactionDetails()
                .Select(s => new ViewTransactions
                {
                    Id = s.id,
                    TransactionType = "ShipmentControl",
                    SequenceNumber = s.sequence_number,
                    Printed = string.Empty,
                    Status = s.record_state,
                    TSN = s.sequence_number,
                    DeliveryNumber = LNGResourceManager.Instance.GetString("Na")
                });

                transactionDetails.AddRange(shipmentControlTransactions);

                // Plant inventory reports is_approved as its Status. Only direct delivery and
                // customer inventory fill Printed; the other sources leave it empty.
                var plantInventoryTransaction = dataAccessManager.GetPlantInventoryData()
                .Select(p => new ViewTransactions
                {
                    Id = p.id,
                    TransactionType = "PlantInventory",
                    SequenceNumber = p.sequence_number,
                    Printed = string.Empty,
                    Status = p.is_approved.ToString(),
                    TSN = p.sequence_number,
                    DeliveryNumber = LNGResourceManager.Instance.GetString("Na")
                });

                transactionDetails.AddRange(plantInventoryTransaction);

                var materialMovementTransaction = new DataAccess.MaterialMovementDA().GetMaterialMovementData()
                .Select(m => new ViewTransactions
                {
                    Id = m.id,
                    TransactionType = "MaterialMovement",
                    SequenceNumber = m.sequence_number.ToString(),
                    Printed = string.Empty,
                    Status = m.record_state,
                    TSN = m.sequence_number.ToString(),
                    DeliveryNumber = LNGResourceManager.Instance.GetString("Na")
                });

                transactionDetails.AddRange(materialMovementTransaction);

                var customerInventoryTransaction = new CustomerBlindAuditDA().GetCustomerInventoryData()
                .Select(c => new ViewTransactions
                {
                    Id = c.id,
                    TransactionType = "CustomerInventory",
                    SequenceNumber = c.sequence_number,
                    Printed = c.is_printed.ToString(),
                    Status = c.record_state,
                    TSN = c.sequence_number,
                    DeliveryNumber = LNGResourceManager.Instance.GetString("Na")
                });

                transactionDetails.AddRange(customerInventoryTransaction);

                var singleDeliveryTransaction = new SingleDeliveryProcess().GetSingleDelivery()
                .Select(s => new ViewTransactions
                {
                    Id = s.id,
                    TransactionType = "SingleDelivery",
                    SequenceNumber = s.sequence_number.ToString(),
                    Printed = String.Empty,
                    Status = s.delivery_status,
                    TSN = s.sequence_number.ToString(),
                    DeliveryNumber = string.IsNullOrEmpty(s.delivery_number) ? LNGResourceManager.Instance.GetString("Na") : s.delivery_number
                });

                transactionDetails.AddRange(singleDeliveryTransaction);

                // Rows with a null or empty sequence number are dropped. The sort compares
                // sequence numbers as strings, so "10" comes before "9".
                var result = transactionDetails.Where(s => s.SequenceNumber != null && s.SequenceNumber != string.Empty).OrderBy(t => t.SequenceNumber).ToList();

                return result;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public void UpdateCustomerBindAuditPrintStatus(int id, int printStatus)
        {
            // Writes the print status through the shared customerBlindAuditDA.
            customerBlindAuditDA.UpdateCustomerBindAuditPrintStatus(id, printStatus);
        }

        public bool GetConfiguration(string groupCode)
        {
            // Returns false only when checkByKeyInSection reports that AllowChgAfterReceipt in the
            // groupCode section is "No"; any other result gives true.
            return !ConfigurationManager.Instance.checkByKeyInSection(groupCode, "AllowChgAfterReceipt", "No");
        }

        public async Task<DeliveryPrintReportModel> GetDeliveryPrintModel(string deliveryNumber)
        {
            // A new DirectDeliveryProcessNIPP is created on each call, and its awaited result is
            // returned unchanged.
            return await new DirectDeliveryProcessNIPP().GetDeliveryPrintModel(deliveryNumber);
        }

    }
}
