/*
 * Produces the audit transaction that lists the deliveries downloaded for a trip. Create accepts
 * only a List<Delivery>. CreateInternal takes the transaction ID from the first delivery's trip,
 * sets the sequence numbers and serializes one DownloadedDelivery entry per delivery into
 * XMLPayload. Load rebuilds a saved transaction from a file instead.
 */
using Draravo.LiMA_NG.Model;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Draravo.LiMA_NG.Common;
using Draravo.LiMA_NG.DataAccess;

namespace Draravo.LiMA_NG.Business.Transaction
{
    using Delivery = Draravo.LiMA_NG.Model.Delivery;
    public class SendDeliveryAuditTransaction : TransactionBase
    {
               
        private SendDeliveryAuditTransaction(string path)
            : base(path)
        {
        }

        protected override string Type
        {
            get { return "4244"; }
        }

        public static async Task<SendDeliveryAuditTransaction> Create(string path, object data)
        {
            if (data is List<Delivery>)
            {
                var t = new SendDeliveryAuditTransaction(path);
                await t.CreateInternal(data as List<Delivery>);
                return t;
            }
            else
            {
                // Any data that is not a List<Delivery> is rejected here with
                // InvalidOperationException.
                throw new InvalidOperationException("Invalid data type for Delivery Transaction generation! Expected Model.Delivery, given " + data.GetType().ToString());
            }
        }

        public static SendDeliveryAuditTransaction Load(string path, string fileName)
        {
            var t = new SendDeliveryAuditTransaction(path);
            t.Deserialize(path, fileName);
            return t;
        }

        private async Task CreateInternal(List<Delivery> deliveryList)
        {
            // The list must be non-empty, since an empty one throws ArgumentOutOfRangeException
            // here; only the first delivery's trip id is used.
            ID = deliveryList[0].trip_id.ToString();
            await SetTransactionSequenceNumber("4244", ID);
            SequenceNumber = ConfigurationManager.Instance.DeviceID + TSN;

            // Date and time are read once and shared by every entry; "HHmmssff" turns 14:05:09.37
            // into "14050937".
            var dateOfEvent = DateTime.Now.ToString(CommonBase.Date);
            var timeOfEvent = DateTime.Now.ToString("HHmmssff");

            var auditInfo = new DownloadedDeliveries();
            var list = new List<Model.DownloadedDelivery>();
            foreach (var t in deliveryList)
            {
                list.Add( new Model.DownloadedDelivery() { DeliveryNumber = t.delivery_number, CustomerNumber = t.customerInfo.number, DateOfEvent = dateOfEvent, TimeOfEvent = timeOfEvent });
            }

            auditInfo.DownloadedDelivery = list;
            XMLPayload = ConstructXML<DownloadedDeliveries>(auditInfo);
        }
    }
}
