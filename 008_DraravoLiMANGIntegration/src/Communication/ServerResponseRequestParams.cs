/*
 * Groups the user, plant and device identifiers shared by several server calls into a base pack.
 * Two subclasses add fields for trip requests and for online container checks. Both derive from
 * ServerResponseRequestParamPack, so either can be passed to SendServerResponseRequest or
 * SendTripDownloadRequestNipp. An implementation must cast to reach the extra fields. Setters are
 * private, so values are set only in the constructors.
 */
namespace Draravo.LiMA_NG.Integration.Communication
{
    public class ServerResponseRequestParamPack
    {
        public ServerResponseRequestParamPack(
            string userID,
            string plantID,
            string did
        )
        {
            UserID = userID;
            PlantID = plantID;
            DID = did;
        }

        public string UserID { get; private set; }

        public string PlantID { get; private set; }

        public string DID { get; private set; }
    }

    public class TripRequestParams : ServerResponseRequestParamPack
    {
        /// <summary>
        /// Hands the three shared identifiers to the base constructor, then stores the
        /// trip-specific strings as given.
        /// </summary>
        public TripRequestParams(
            string userID,
            string plantID,
            string did,
            string tripNumber,
            string tripDate,
            string viewType,
            string protocol
        ) : base(userID, plantID, did)
        {
            TripNumber = tripNumber;
            TripDate = tripDate;
            ViewType = viewType;
            Protocol = protocol;
        }

        public string Condition { get; private set; }

        public string TripNumber { get; private set; }

        public string TripDate { get; private set; }

        public string ViewType { get; private set; }

        public string Protocol { get; private set; }
    }

    public class OnlineContainerCheckParams : ServerResponseRequestParamPack
    {
        /// <summary>
        /// Date, time and UTC offset are kept as separate strings exactly as passed, with no
        /// parsing or combining.
        /// </summary>
        public OnlineContainerCheckParams(
            string userID,
            string plantID,
            string did,
            string barcode,
            string scanContext,
            string materialCode,
            string onlineCheckType,
            string fillStatus,
            string transactionDate,
            string transactionTime,
            string utcoffset,
            int stockType
        ) : base(userID, plantID, did)
        {
            Barcode = barcode;
            ScanContext = scanContext;
            MaterialCode = materialCode;
            OnlineCheckType = onlineCheckType;
            FillStatus = fillStatus;
            TransactionDate = transactionDate;
            TransactionTime = transactionTime;
            UTCOffset = utcoffset;
            StockType = stockType;
        }

        public string Barcode { get; private set; }

        public string ScanContext { get; private set; }

        public string MaterialCode { get; private set; }

        public string OnlineCheckType { get; private set; }

        public string FillStatus { get; private set; }

        public string TransactionDate { get; private set; }

        public string TransactionTime { get; private set; }

        public string UTCOffset { get; private set; }

        /// <summary>
        /// The only integer among these packs; every other value is a string.
        /// </summary>
        public int StockType { get; private set; }
    }
}
