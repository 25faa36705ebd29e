/*
 * Builds the customer inventory transaction. CreateInternal assigns the ID and sequence number and
 * looks up the customer, but only on a LiMA5 backend. It then reads the inventory's items, sorts
 * them into serial entries for ICC items and non-serial entries for the rest, totals their
 * quantity and serializes everything into XMLPayload. The transaction type, and with it the Typeid
 * written into the XML, depends on whether the configured backend is NIPP. Load rebuilds a stored
 * transaction from a file instead.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using Draravo.LiMA_NG.Business.DataObjects;
using Draravo.LiMA_NG.Common;
using Draravo.LiMA_NG.DataAccess;
using Draravo.LiMA_NG.Model;
using Product = Draravo.LiMA_NG.Business.DataObjects.Product;

namespace Draravo.LiMA_NG.Business.Transaction
{
    public class CustomerInventoryTransaction : TransactionBase
    {
        /// <summary>
        /// This is evaluated on each access, so the value follows the backend configuration at that
        /// moment: "51" for NIPP, "54" otherwise.
        /// </summary>
        protected override string Type =>
            ConfigurationManager.Instance.ConfiguredBackendType.IsNIPP ? "51" : "54";

        private CustomerInventoryTransaction(string path) : base(path) { }

        /// <summary>
        /// Anything but a CustomerInventory is rejected with InvalidOperationException.
        /// </summary>
        public static async Task<CustomerInventoryTransaction> Create(string path, object data)
        {
            if (data is CustomerInventory)
            {
                var trx = new CustomerInventoryTransaction(path);
                await trx.CreateInternal(data as CustomerInventory);
                return trx;
            }
            throw new InvalidOperationException("Invalid data type for Customer Inventory Transaction generation! Expected Model.CustomerInventory, given " + data.GetType());
        }

        public static async Task<CustomerInventoryTransaction> Load(string path, string fileName)
        {
            var res = new CustomerInventoryTransaction(path);
            res.Deserialize(path, fileName);
            return res;
        }

        private async Task CreateInternal(CustomerInventory c)
        {
            ID = c.id.ToString();

            await SetTransactionSequenceNumber(Type, ID);

            SequenceNumber = ConfigurationManager.Instance.DeviceID + TSN;
            var userData = ConfigurationManager.Instance.CurrentUser;

            var da = new DataAccess.CustomerBlindAuditDA();
            Customer customer = null;
            // On other backends customer stays null, so every customer field below is null and the
            // address collapses to an empty string.
            if (ConfigurationManager.Instance.ConfiguredBackendType.IsLiMA5)
            {
                customer = da.GetCustomerById(Convert.ToInt32(c.customer_id));
            }

            // The address joins house number, street, city, district and country with two spaces
            // each. Null parts become empty, and Trim only removes the outer padding, so gaps
            // inside remain.
            CustomerInventoryXML xmldata = new CustomerInventoryXML()
            {
                Serials = new List<CustomerInventorySerials>(),
                NonSerials = new List<CustomerInventoryNonSerials>(),
                Sequence = SequenceNumber,
                UserId = userData.userId.ToUpper(),
                Typeid = Type,
                Plant = userData.plantId,
                DeviceId = ConfigurationManager.Instance.DeviceID,
                Version = CommonBase.VersionNumber,
                CustomerName = customer?.name1,
                CustomerNumber = customer?.number,
                CustomerAddress = $"{customer?.house_number}  {customer?.street1}  {customer?.city}  {customer?.district}  {customer?.country}".Trim(),
                CustomerPostalCode = customer?.postal_code,
                ContactName = c.contact_name,
                ContactPhone = c.contact_phone
            };

            // Only NIPP receives the raw customer_id as Loccustcode.
            if (ConfigurationManager.Instance.ConfiguredBackendType.IsNIPP)
            {
                xmldata.Loccustcode = c.customer_id;
            }
            var lstCustomerInventoryItem = da.GetInventoryItemsByCustomerInventoryId(c.id, "EN");

            if (lstCustomerInventoryItem != null && lstCustomerInventoryItem.Count > 0)
            {
                // Quantities of serial and non-serial items both add to this total; e.g. an ICC
                // item of 2 and a non-ICC item of 3.5 give Qty "5.5". When there are no items, Qty
                // is never set.
                float itemQuantity = 0;
                foreach (var item in lstCustomerInventoryItem)
                {
                    if (item.is_icc == 1)
                    {
                        itemQuantity = itemQuantity + item.quantity;
                        // Manualentered is the inverse of is_scanned, so a scanned item (1) is
                        // reported as "N".
                        var serialItem = new CustomerInventorySerials()
                        {
                            UTC = CommonBase.LocalUTCOffset,
                            Dateofevent = Convert.ToDateTime(item.time_stamp).ToString(CommonBase.Date),
                            Timeofevent = Convert.ToDateTime(item.time_stamp).ToString("HHmmssff"),
                            GasCode = await GetMaterialNumber(item.material_id),
                            Manualentered = item.is_scanned == 1 ? "N" : "Y",
                        };
                        // The serial is chosen in this order of preference: the scanned barcode;
                        // else the vendor serial, flagged as carrying a registration mark; else no
                        // serial at all, only the quantity, with the mark flagged as absent.
                        if (item.barcode != null)
                            serialItem.Serial = item.barcode;
                        else if (item.vendor_serial != null)
                        {
                            serialItem.Serial = item.vendor_serial;
                            serialItem.RegistrationMarkPresent = "Y";
                            serialItem.MfrSerialNo = item.vendor_serial;
                        }
                        else
                        {
                            serialItem.Qty = item.quantity.ToString();
                            serialItem.RegistrationMarkPresent = "N";
                        }
                        xmldata.Serials.Add(serialItem);
                    }
                    else
                    {
                        itemQuantity = itemQuantity + item.quantity;

                        xmldata.NonSerials.Add(new CustomerInventoryNonSerials()
                        {
                            UTC = CommonBase.LocalUTCOffset,
                            Qty = item.quantity.ToString(),
                            Timeofevent = Convert.ToDateTime(item.time_stamp).ToString("HHmmssff"),
                            Dateofevent = Convert.ToDateTime(item.time_stamp).ToString(CommonBase.Date),
                            GasCode = await GetMaterialNumber(item.material_id),
                            Manualentered = item.is_scanned == 1 ? "N" : "Y"
                        });

                    }
                }
                xmldata.Qty = itemQuantity.ToString();
            }
            XMLPayload = ConstructXML(xmldata, null);
        }

        /// <summary>
        /// Returns null for material ID 0 or when no product is found. Codes of unknown materials
        /// are left-padded with zeros to 18 characters, e.g. "4711" becomes fourteen zeros followed
        /// by "4711"; codes already 18 or longer are unchanged.
        /// </summary>
        private async Task<string> GetMaterialNumber(int materialId)
        {
            if (materialId != 0)
            {
                Product productData = await Product.GetProductById(materialId);

                if (productData != null)
                {
                    if (productData.IsUnknownMaterial)
                    {
                        return productData.Code.PadLeft(18, '0');
                    }
                    else
                    {
                        return productData.Code;
                    }
                }
            }
            return null;
        }
    }
}
