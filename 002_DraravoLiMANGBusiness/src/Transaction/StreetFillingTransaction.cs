/*
 * Builds the street-filling transaction (type "2132") from a delivery's actual items, or reloads a
 * stored one. Create checks the data type, then CreateInternal takes the delivery id from the
 * first item and obtains a sequence number through the base class. It then turns each item into
 * one non-serial line of an XML payload. TransactionManager writes that payload out with
 * Serialize, and Load rebuilds the transaction from its file name and content.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Threading.Tasks;
using Draravo.LiMA_NG.DataAccess;
using Draravo.LiMA_NG.Model;
using Draravo.LiMA_NG.Common;

namespace Draravo.LiMA_NG.Business.Transaction
{
    public class StreetFillingTransaction : TransactionBase
    {
        private StreetFillingTransaction(string path) : base(path) { }

        /// <summary>
        /// Type also starts the stored file name, where TransactionManager maps the prefix "2132"
        /// back to StreetFilling.
        /// </summary>
        protected override String Type => "2132";

        public static async Task<StreetFillingTransaction> Create(String path, Object data)
        {
            // Anything other than a list of actual items is refused with an
            // InvalidOperationException.
            if (data is List<DeliveryItemActual>)
            {
                var t = new StreetFillingTransaction(path);
                await t.CreateInternal(data as List<DeliveryItemActual>);
                return t;
            }
            else
            {
                throw new InvalidOperationException("Invalid data type for Street filling Transaction generation! " +
                    $"Expected Model.StreetFillingPrintModel, given {data.GetType()}");
            }
        }

        /// <summary>
        /// Reads no delivery data: Deserialize restores SequenceNumber, TSN and ID from the file
        /// name and the XML from the file, and throws if the file is missing.
        /// </summary>
        public static async Task<StreetFillingTransaction> Load(String path, String fileName)
        {
            var transaction = new StreetFillingTransaction(path);
            transaction.Deserialize(path, fileName);
            return transaction;
        }

        private async Task CreateInternal(List<DeliveryItemActual> deliveryItems)
        {
            var da = new StreetFillingDA();
            // The list needs at least one item; the first item's delivery_id identifies the whole
            // transaction and becomes its ID.
            var deliveryId = deliveryItems.FirstOrDefault().delivery_id;
            ID = deliveryId.ToString();
            // The TSN must be set before SequenceNumber, which is the device id followed by the
            // TSN.
            await SetTransactionSequenceNumber(Type, ID);
            SequenceNumber = ConfigurationManager.Instance.DeviceID + TSN;
            var user = ConfigurationManager.Instance.CurrentUser;
            StreetFillingDataXML model = new StreetFillingDataXML
            {
                Version = CommonBase.VersionNumber,
                Plant = user.plantId,
                AutoLU = "N",
                Typeid = Type,
                DelNbrScanned = "N",
                UserId = user.userId.ToUpper(),
                DeliveryNbr = da.GetDeliveryNumberById(deliveryId),
                Sequence = SequenceNumber,
                Reference = "",
                Ships = new ShipedQty()
            };

            ShipedQty ship = new ShipedQty
            {
                Qty = "0",
                NonSerials = new List<StreetFillingNonSerial>()
            };

            if (deliveryItems.Count > 0)
            {

                foreach (var nonSerial in deliveryItems)
                {
                    // Each actual item becomes one line. An is_scanned value of 1 marks it "N" for
                    // manual entry, and any other value marks it "Y". The time is written as
                    // hours, minutes, seconds and hundredths, so 14:05:09.27 becomes "14050927".
                    StreetFillingNonSerial itemModel = new StreetFillingNonSerial
                    {
                        UTC = CommonBase.LocalUTCOffset,
                        Qty = nonSerial.quantity_actual,
                        Manualentered = nonSerial.is_scanned == 1 ? "N" : "Y",
                        Dateofevent = Convert.ToDateTime(nonSerial.time_stamp).ToString(CommonBase.Date),
                        Empty = "N",
                        Timeofevent = Convert.ToDateTime(nonSerial.time_stamp).ToString("HHmmssff"),
                        GasCode = nonSerial.material_number,
                        VariableVolume = "0.000",
                        TankId = nonSerial.tankid,
                    };
                    ship.NonSerials.Add(itemModel);
                }
            }
            // Qty counts the lines, not their summed quantities: three items of 5 each give "3".
            ship.Qty = ship.NonSerials.Count.ToString();
            model.Ships = ship;
            XMLPayload = ConstructXML(model);
        }
    }
}
