/*
 * Builds start or end odometer transactions for a trip and reloads saved ones from disk. Create
 * checks that the payload is a Trip and constructs the object with its odometer type.
 * CreateInternal then fills an OdometerUploadModel, setting either its start-side or its end-side
 * fields according to that type, and serializes it into XMLPayload. Load instead rebuilds an
 * instance from a file through Deserialize.
 */
using Draravo.LiMA_NG.Common;
using Draravo.LiMA_NG.DataAccess;
using Draravo.LiMA_NG.Model;
using System;
using System.Threading.Tasks;

namespace Draravo.LiMA_NG.Business.Transaction
{
    class OdometerTransaction : TransactionBase
    {
        /// <summary>
        /// Holds "2129" or "2130" when set by the two-argument constructor; the one-argument
        /// constructor leaves it null, so Type returns null.
        /// </summary>
        private string _odometerType;

        public OdometerTransaction(string path)
            : base(path)
        {
        }
        public OdometerTransaction(string path, string odomterType)
            : base(path)
        {
            // Any value other than "2129" is stored as "2130", so "9999" yields an end-odometer
            // transaction.
            if (odomterType.Equals("2129"))
            {
                _odometerType = "2129";

            }
            else
            {
                _odometerType = "2130";

            }
            
        }

        protected override string Type
        {
            get { return _odometerType; }
        }

        /// <summary>
        /// Throws InvalidOperationException for any data that is not a Trip.
        /// </summary>
        public static async Task<OdometerTransaction> Create(string path, string odometerType, object data)
        {
            if (data is Trip)
            {
                var t = new OdometerTransaction(path, odometerType);
                await t.CreateInternal(data as Trip);
                return t;
            }
            else
            {
                throw new InvalidOperationException("Invalid data type for Memo Transaction generation! Expected Model.Memo, given " + data.GetType().ToString());
            }
        }
        /// <summary>
        /// create vehicle start/end odometer transaction
        /// </summary>
        private async Task CreateInternal(Trip trip)
        {
            // "2129" fills only the start reading, start stamps and start UTC offset, leaving the
            // end fields at 0 or null; "2130" does the reverse.
            bool isStartOdometer = Type.Equals("2129");

            var od = new OdometerUploadModel();
            ID = trip.id.ToString();
            // Awaited before TSN is read on the next line, keyed by this transaction's type and
            // the trip id.
            await SetTransactionSequenceNumber(Type, ID);
            SequenceNumber = ConfigurationManager.Instance.DeviceID + TSN;
            var a = ConfigurationManager.Instance.CurrentUser;
            od.StartUTC = isStartOdometer ? CommonBase.LocalUTCOffset : null;
            od.EndUTC = isStartOdometer ? null : CommonBase.LocalUTCOffset;

            od.Plant = a.plantId;
            od.UserId = a.userId;

            od.Typeid = Type;
            od.Sequence = SequenceNumber;

            od.OdometerStart = isStartOdometer ? Convert.ToInt32(trip.odometer_start) : 0;
            od.OdometerEnd = isStartOdometer ? 0 : Convert.ToInt32(trip.odometer_end);
            // A null timestamp leaves date and time null; otherwise a time of 14:05:09 becomes
            // "140509" via HHmmss.
            od.StartDate = isStartOdometer ? trip.odometer_start_time_stamp != null ? Convert.ToDateTime(trip.odometer_start_time_stamp).ToString(Common.CommonBase.Date) : null : null;
            od.EndDate = isStartOdometer ? null : trip.odometer_end_time_stamp != null ? Convert.ToDateTime(trip.odometer_end_time_stamp).ToString(Common.CommonBase.Date) : null;
            od.StartTime = isStartOdometer ? trip.odometer_start_time_stamp != null ? Convert.ToDateTime(trip.odometer_start_time_stamp).ToString("HHmmss") : null : null;
            od.EndTime = isStartOdometer ? null : trip.odometer_end_time_stamp != null ? Convert.ToDateTime(trip.odometer_end_time_stamp).ToString("HHmmss") : null;

            od.ShipmentNumber = trip.shipment_number;

            // The truck is sent only for RSP trips, and an empty vehicle code is sent as null.
            if (CommonBase.isRspTrip)
            {
                od.TruckId = String.IsNullOrEmpty(TripDeliveryInfo.Instance.LastSelectedVehicleCode) ? null : TripDeliveryInfo.Instance.LastSelectedVehicleCode;
            }

            XMLPayload = ConstructXML<OdometerUploadModel>(od);
        }

   

        /// <summary>
        /// The type passes through the constructor rule, so anything but "2129" loads as "2130".
        /// </summary>
        public static async Task<OdometerTransaction> Load(string path, string type, string fileName)
        {
            var t = new OdometerTransaction(path, type);
            t.Deserialize(path, fileName);
            return t;
        }

    }
}
