/*
 * Builds the goods receipt transaction from a scanned delivery passed as a dictionary, and reloads
 * saved ones from disk. CreateInternal takes the next sequence number from ConfigurationManager,
 * fills a Deliver model from the current user, the configuration and the dictionary, and
 * serializes it into XMLPayload.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Draravo.LiMA_NG.Model;
using Draravo.LiMA_NG.Common;
using Draravo.LiMA_NG.DataAccess;

namespace Draravo.LiMA_NG.Business.Transaction
{
    public class SendGoodsReceiptTransaction : TransactionBase
    {
        private SendGoodsReceiptTransaction(string path) : base(path)
        {
        }

        protected override string Type { get { return "2131"; } }

        public static async Task<SendGoodsReceiptTransaction> Create(string path, object data)
        {
            if (data is Dictionary<string, object>)
            {
                var t = new SendGoodsReceiptTransaction(path);
                await t.CreateInternal(data as Dictionary<string, object>);
                return t;
            }
            else
            {
                throw new InvalidOperationException("Invalid data type for Delivery Transaction generation! Expected Model.Delivery, given " + data.GetType().ToString());
            }
        }

        private async Task CreateInternal(Dictionary<string, object> delivery)
        {
            // Unlike the trip-keyed transactions, this draws the next number directly and sets no
            // ID.
            TSN = await ConfigurationManager.Instance.NextTransactionSequenceNumber();
            SequenceNumber = ConfigurationManager.Instance.DeviceID + TSN;

            var a = ConfigurationManager.Instance.CurrentUser;
            var d = new Deliver();

            d.Sequence = SequenceNumber;
            // Only "NO" in any letter case turns automatic LU creation off; any other value, such
            // as "yes" or "", gives "Y".
            var autoCreateLU = ConfigurationManager.Instance.checkByKeyInSection("DeliverCylinder", "AutoCreateLU");
            d.AutoLU = (autoCreateLU.ToUpper()) == "NO" ? "N" : "Y";
            // The dictionary must hold "Barcode" and "IsScanned"; a missing key throws
            // KeyNotFoundException.
            d.DeliveryNbr = delivery["Barcode"].ToString();
            d.DelNbrScanned = delivery["IsScanned"].ToString();
            d.Plant = a.plantId;
            d.Reference = null;
            d.Typeid = Type;
            d.UserId = a.userId;
            d.Version = CommonBase.VersionNumber;
            d.Ships = null;
            d.Returns = null;


            XMLPayload = ConstructXML<Deliver>(d);
        }

        public static SendGoodsReceiptTransaction Load(string path, string fileName)
        {
            var t = new SendGoodsReceiptTransaction(path);
            t.Deserialize(path, fileName);
            return t;
        }
    }
}
