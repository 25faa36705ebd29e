/*
 * Holds the outcome of a trip download: a result code with an optional status code, status message
 * and list of server messages. All values are set once through the constructor. Status and message
 * default to empty strings and messages to null, so callers should check ResponseMessages for null
 * before enumerating it.
 */
using System.Collections.Generic;

namespace Draravo.LiMA_NG.Business.Others
{
    public sealed class TripDownloadResultPack
    {
        #region CONSTRUCTORS

        public TripDownloadResultPack(TripDownloadResult result,
            string status = "", string message = "", IList<string> messages = null)
        {
            Result = result;
            StatusCode = status;
            StatusMessage = message;
            ResponseMessages = messages;
        }

        #endregion

        #region PROPERTIES

        public TripDownloadResult Result { get; private set; }

        public string StatusCode { get; private set; }

        public string StatusMessage { get; private set; }

        public string ResponseReturnCode { get; private set; }

        public IList<string> ResponseMessages { get; private set; }

        #endregion

        #region ENUMS

        public enum TripDownloadResult
        {
            OK,
            StatusNotOK,
            ReturnCodeNotOK,
            EmptyTrip,
            InvalidResponse,
            RequestFailed,
            NoData,
            DownloadedTripIsLocked,
            SapBusyOrUnavailable,
            // the names other callers use for the members above
            Ok = OK,
            DOWNLOAD_SUCCESSFUL = OK,
            StatusNotOk = StatusNotOK,
            ResultCodeNotOk = ReturnCodeNotOK,
            DownloadedResultIsEmpty = EmptyTrip,
            TripNotAvailable = EmptyTrip,
            DataMalformed = InvalidResponse,
            InvalidTrip = InvalidResponse,
            InternetConnectionProblem = RequestFailed
        }

        #endregion

    }
}
