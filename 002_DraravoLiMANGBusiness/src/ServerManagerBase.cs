/*
 * Shared base for the device's backend server managers. It uploads pending transactions, receipt
 * images and questionnaire images over HTTP, downloads and decodes trip and shipment replies,
 * parses CSV master-data buffers into model objects and upserts them, builds backend URIs, and
 * sends log files. Every URI starts from ConfigurationManager.Instance.ConfiguredBackend (scheme,
 * host, port, base path) plus the current user and device ID, so that configuration must be loaded
 * before any of these calls. Uploads happen in two steps: UploadTransactions, which calls
 * UploadTransaction for each item, collects successes and failures in a TransactionsUploadResult,
 * and ProcessTransactionUploadResult then removes the accepted items from local storage. The
 * lazily created httpClient field is shared by the upload methods, while subclasses supply the
 * abstract sync, login and settings operations.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using System.Net;
using System.Linq;
using Serilog;
using Java.IO;
using Draravo.LiMA_NG.Model;
using Draravo.LiMA_NG.Common;
using Draravo.LiMA_NG.DataAccess;
using Draravo.LiMA_NG.Integration.Communication;
using Draravo.SelvoTix.Business.Others;
using Draravo.LiMA_NG.Business.DataObjects;
using Draravo.LiMA_NG.HardwareAbstraction;
using Draravo.LiMA_NG.Business.Transaction;
using Draravo.LiMA_NG.Business.Others;
using Draravo.LiMA_NG.Business.Process;
using Product = Draravo.LiMA_NG.Business.DataObjects.Product;

namespace Draravo.LiMA_NG.Business
{
    /// <summary>
    /// Abstract class that defines the server. It /does not/ implement any NG version specifc.
    /// </summary>
    public abstract class ServerManagerBase : URIGenerator, IServerManager
    {
        /// <summary>
        /// Created on the first upload by UploadTransactions or UploadTransaction and then reused
        /// for every later post by this instance; SendLogFile leaves it alone and uses its own
        /// local client.
        /// </summary>
        protected HttpClient httpClient;

        #region IServerManager
        /// <summary>
        /// The members of this region are left to the concrete server manager; this class only
        /// carries the shared upload, download and parsing logic they can build on.
        /// </summary>
        public abstract Task<SyncResult> Sync(bool fullSync);

        public abstract Task<string> UpdateUserPassword(string newPwd);

        public abstract Task ValidateUser(string userID, string plantID, string pwd);

        public abstract Task<object> GetSerialMaterials(SerialMaterialRequest barcodes);

        public abstract Task<bool> UploadUGC(string payload);

        public abstract Task RegisterDeviceForCylinderStatusPush(bool isDisconnected = false);

        public abstract Task<Dictionary<string, string>> GetDeviceSettings(string userID, string plantID);
        #endregion 


        /// <summary>
        /// Raised through FireProgressUpdate; handlers receive this instance as sender and a
        /// ProgressUpdateEventArgs wrapping whatever data the caller passed.
        /// </summary>
        public event EventHandler OnProgressUpdate;

        /// <summary>
        /// Uploads all unsent transactions
        /// 
        /// No XML is generated here. All transactions are responsable to generate the XML data
        /// before upload.
        /// </summary>
        /// <returns>A result data structure that describes successfully uploaded and failed transactions</returns>
        public virtual async Task<TransactionsUploadResult> UploadTransactions()
        {
            // Collects the results of all three upload passes below; the same instance is returned
            // even when every fetch failed, in which case all of its lists stay empty.
            TransactionsUploadResult ret = new TransactionsUploadResult();

            // Get list of unsent transactions
            List<ITransaction> unsentTransactions = null;

            // Each of the three fetches has its own try block, so a failure reading one kind of
            // pending item is only logged and leaves that list null, and it does not stop the
            // other kinds from being uploaded.
            try
            {
                unsentTransactions = await TransactionManager.Instance.GetUnsentTransactions();
            }
            catch (Exception e)
            {
                NGLog.Logger().Error(e,  "Exception while retriving unsent transactions!");
            }

            List<IReceiptImage> unsentReceiptImages = null;

            try
            {
                unsentReceiptImages = TransactionManager.Instance.GetUnsentReceiptImages();
            }
            catch (Exception e)
            {
                NGLog.Logger().Error(e, "Exception while retriving unsent receipt images");
            }

            List<IQuestionnaireImage> unsentQuestionnaireImages = null;
            try
            {
                unsentQuestionnaireImages = TransactionManager.Instance.GetUnsentQuestionnaireImages();
            }
            catch (Exception e)
            {
                NGLog.Logger().Error(e, "Exception while retriving unsent questionnaire images");
            }

            // If there are any unsent transactions we will send them
            if (unsentTransactions != null && unsentTransactions.Count > 0)
            {
                NGLog.Logger().Information(string.Format("Found {0} transactions to upload", unsentTransactions.Count));
                // Transactions are sent one at a time, in list order. The base UploadTransaction
                // catches its own exceptions and puts the transaction into exactly one of its two
                // lists, so after this loop every fetched transaction appears once in either
                // UploadedTransactions or FailedTransactions. Uploaded transactions are not
                // deleted here; that is done by ProcessTransactionUploadResult.
                foreach (ITransaction t in unsentTransactions)
                {
                    var tuploadResult = await UploadTransaction(t);
                    ret.UploadedTransactions.AddRange(tuploadResult.UploadedTransactions);
                    ret.FailedTransactions.AddRange(tuploadResult.FailedTransactions);
                }

                // After uploading the transactions we delete any product details that 
                // is not a candidate for product catalog. 
                if (ret.UploadedTransactions.Count > 0)
                {
                    // Runs only when at least one transaction got through;
                    // ProcessTransactionUploadResult makes the same two calls under the same
                    // condition.
                    Product.DeleteUnknownProducts();
                    Product.Reset();
                }
            }

            // If there are any recipt images we will proceed and upload them now as well
            if (unsentReceiptImages != null && unsentReceiptImages.Count > 0)
            {
                // The null check creates the shared client only if no earlier upload has done so.
                if (httpClient == null)
                {
                    httpClient = new HttpClient();
                }

                // The URL is computed once per pass and reused for every image in it.
                Uri url = FormatImageUploadURL();
                NGLog.Logger().Information(string.Format("Found {0} receipt images to upload", unsentReceiptImages.Count));

                foreach (IReceiptImage ri in unsentReceiptImages)
                {
                    try
                    {
                        // Any exception from building the content or from the post is caught for
                        // each image on its own, so one bad image only adds an OtherException
                        // failure entry and the loop goes on with the next one.
                        HttpResponseMessage response = await httpClient.PostAsync(url, GenerateImageHTTPContent(ri));

                        if (response.IsSuccessStatusCode)
                        {
                            ret.UploadedReceiptImages.Add(ri);
                            NGLog.Logger().Information("Receipt image uploaded " + ri.ToString());
                            // Unlike transactions, a receipt image row is removed from the
                            // database right after a successful post; the image is also added to
                            // UploadedReceiptImages, for which ProcessTransactionUploadResult
                            // later calls Delete on the image object.
                            await DataAccessManager.DeleteReceiptImage(ri.GetID());
                        }
                        else
                        {
                            // A non-success HTTP status is recorded as ServerError, while a caught
                            // exception is recorded as OtherException, so callers can tell the two
                            // apart.
                            ret.FailedImages.Add(new TransactionsUploadResult.ImageFailureInfo(ri, TransactionsUploadResult.FailureReason.ServerError));
                            NGLog.Logger().Error("HTTP post request failed with message " + response.ReasonPhrase);
                        }
                    }
                    catch (Exception e)
                    {
                        NGLog.Logger().Error(e, "Exception while trying to upload the receipt image " + ri.ToString());
                        ret.FailedImages.Add(new TransactionsUploadResult.ImageFailureInfo(ri, TransactionsUploadResult.FailureReason.OtherException));
                    }
                }
            }

            // If there are any questionnaire images we will proceed and upload them now as well
            if (unsentQuestionnaireImages != null && unsentQuestionnaireImages.Count > 0)
            {
                if (httpClient == null)
                {
                    httpClient = new HttpClient();
                }

                Uri url = FormatImageUploadURL();
                NGLog.Logger().Information(string.Format("Found {0} questinnaiare images to upload", unsentQuestionnaireImages.Count));

                // Same flow as for receipt images: post, then on success record the image and
                // delete its database row.
                foreach (IQuestionnaireImage ri in unsentQuestionnaireImages)
                {
                    try
                    {
                        HttpResponseMessage response = await httpClient.PostAsync(url, GenerateImageHTTPContent(ri));

                        if (response.IsSuccessStatusCode)
                        {
                            ret.UploadedQuestionnaireImages.Add(ri);
                            NGLog.Logger().Information("Questionnaire image uploaded " + ri.ToString());
                            await DataAccessManager.DeleteQuestionnaireImage(ri.GetID());
                        }
                        else
                        {
                            // Failure entries for questionnaire images pass null as the receipt
                            // image and the questionnaire image as the third argument, so
                            // FailedImages holds both kinds in one list.
                            ret.FailedImages.Add(new TransactionsUploadResult.ImageFailureInfo(null, TransactionsUploadResult.FailureReason.ServerError, ri));
                            NGLog.Logger().Error("HTTP post request failed with message " + response.ReasonPhrase);
                        }
                    }
                    catch (Exception e)
                    {
                        NGLog.Logger().Error(e, "Exception while trying to upload the questionnaire image " + ri.ToString());
                        ret.FailedImages.Add(new TransactionsUploadResult.ImageFailureInfo(null, TransactionsUploadResult.FailureReason.OtherException, ri));
                    }
                }
            }

            return ret;
        }

        /// <summary>
        /// Second step after an upload: removes what the backend accepted from local storage.
        /// deleteTrip is only forwarded to DeleteTransactionsFromDB, where it reaches the delivery
        /// deletion calls of the types that use it.
        /// </summary>
        public virtual async Task ProcessTransactionUploadResult(TransactionsUploadResult result, bool deleteTrip = true)
        {
            // This single data access instance serves the receipt image loop below; the
            // transaction deletions create their own instances inside DeleteTransactionsFromDB.
            DataAccessManager dataAccessManager = new DataAccessManager();
            foreach (ITransaction t in result.UploadedTransactions)
            {
                // The transaction object deletes itself first, then its type-specific database
                // records are removed by type code and ID; a type code the switch in
                // DeleteTransactionsFromDB does not list removes nothing more.
                t.Delete();
                DeleteTransactionsFromDB(t.GetTransactionType(), t.GetTransactionId(), deleteTrip);
            }

            foreach (IReceiptImage i in result.UploadedReceiptImages)
            {
                await i.Delete();

                // Deleting signature transaction
                Model.Delivery d = DataAccessManager.GetDeliveryByNumber(i.GetDeliveryNumber());
                // A delivery is removed only if one exists for the image's delivery number and its
                // reference_number equals SIGNPADDEL exactly; every other delivery is kept.
                if (d != null)
                {
                    if (!string.IsNullOrEmpty(d.reference_number) && d.reference_number == "SIGNPADDEL")
                    {
                        dataAccessManager.DeleteDelivery(d);
                    }
                }
            }
            // Questionnaire images need only their own Delete call, with no further lookups.
            foreach (IQuestionnaireImage q in result.UploadedQuestionnaireImages)
            {
                await q.Delete();
            }

            foreach (TransactionsUploadResult.TransactionFailureInfo tr in result.FailedTransactions)
            {
            }

            foreach (TransactionsUploadResult.ImageFailureInfo tr in result.FailedImages)
            {
            }

            // Same product cleanup as at the end of UploadTransactions, run again whenever this
            // result holds any uploaded transaction.
            if (result.UploadedTransactions.Count > 0)
            {
                Product.DeleteUnknownProducts();
                Product.Reset();
            }
        }

        /// <summary>
        /// Uploads a transaction. 
        /// </summary>
        /// <param name="tr">Transaction to be uploaded</param>
        /// <returns></returns>
        public virtual async Task<TransactionsUploadResult> UploadTransaction(ITransaction tr)
        {
            // Holds at most one entry: the transaction lands either in UploadedTransactions or in
            // FailedTransactions, never in both.
            TransactionsUploadResult ret = new TransactionsUploadResult();
                
                try
            {
                if (httpClient == null)
                {
                    httpClient = new HttpClient();
                }
                
                // Create content
                Uri url = FormatTransactionUploadURL();

                // The body comes from GenerateTransactionHTTPContext without a serverEncoding, so
                // the XML is URL-escaped from its UTF-8 form and the body is sent as UTF-8.
                HttpResponseMessage response = await httpClient.PostAsync(url, GenerateTransactionHTTPContext(tr));

                // Only a 2xx status counts as uploaded; the response body is not read.
                if (response.IsSuccessStatusCode == true)
                {
                    ret.UploadedTransactions.Add(tr);
                    NGLog.Logger().Information("Transaction uploaded " + tr.ToString());
                }
                else
                {
                    ret.FailedTransactions.Add(new TransactionsUploadResult.TransactionFailureInfo(tr, TransactionsUploadResult.FailureReason.ServerError));
                    NGLog.Logger().Error("HTTP post request failed with message " + response.ReasonPhrase);
                }
            }
            catch (Exception e)
            {
                // Any exception, whether from URL building, content generation or the network, is
                // logged and turned into an OtherException failure instead of propagating, so
                // UploadTransactions can go on with the next transaction.
                NGLog.Logger().Error(e, "Exception while trying to sent the transaction " + tr.ToString());
                ret.FailedTransactions.Add(new TransactionsUploadResult.TransactionFailureInfo(tr, TransactionsUploadResult.FailureReason.OtherException));
            }

            return ret;
        }
        /// <summary>
        /// Downloads a trip back.
        /// </summary>
        /// <param name="t">Request type</param>
        /// <param name="param">Trip number or specific date, according the request type</param>
        /// <returns>Result containing the downloaded trip</returns>
        /// <exception cref="ServerManagerException">Exception if the request type is invalid</exception>
        public virtual async Task<TripDownloadResultPack> DownloadTrip(TripRequestType t, String param, bool isPaperlessDelivery, bool isDownloadNewDel)
        {
            // A new business process instance is used for each call; it does both the raw download
            // and the saving of the data.
            CoreBusinessProcessGenFive businessProcess = new CoreBusinessProcessGenFive();

            TripDownloadResultPack ret;
            Uri URL = null;
            // The three request types differ only in how the URL is built and which save method
            // runs. Each one decodes the reply with DecodeTripResponse before saving, the save
            // call is awaited whatever result the decoder returned, and only the decoded pack is
            // handed back. Any other request type throws ServerManagerException before anything is
            // downloaded.
            if (t == TripRequestType.TripByDate)
            {
                URL = MakeTripURLbyDate(param);

                var trip = await businessProcess.DownloadTripData(URL);

                ret = DecodeTripResponse(trip);

                await businessProcess.SaveTripData(trip,isPaperlessDelivery,isDownloadNewDel);
            }
            else if (t == TripRequestType.TripByNumber)
            {
                URL = MakeTripURL(param);

                var trip = await businessProcess.DownloadTripData(URL);

                ret = DecodeTripResponse(trip);

                await businessProcess.SaveTripData(trip,isPaperlessDelivery,isDownloadNewDel);
            }
            else if (t == TripRequestType.SingleDelivery)
            {
                URL = MakeSingleDeliveryUrl(param);

                var trip = await businessProcess.DownloadTripData(URL);

                ret = DecodeTripResponse(trip);

                // Single deliveries are saved through SaveSingleDeliveryData with true as its
                // second argument; the paperless and new-delivery flags are used only by the two
                // trip branches.
                await businessProcess.SaveSingleDeliveryData(trip, true);
            }
            else
            {
                throw new ServerManagerException("Invalid parameters for trip request!");
            }
            return ret;
        }

        /// <summary>
        /// Picks the SingleDeliveryProcess download method by shipment type and returns the decoded
        /// string result; any type other than Shipment or Delivery throws ServerManagerException
        /// without sending a request.
        /// </summary>
        public virtual  async Task<ShipmentDownloadResultPack> DownloadShipment(ShipmentRequestType shipmentType, String param, bool isManualEntry)
        {
            SingleDeliveryProcess sdp = new SingleDeliveryProcess();

           string singleDeliveryResponse;

            if (shipmentType == ShipmentRequestType.Shipment)
            {
                singleDeliveryResponse = await sdp.DownloadMultipleDelivery(param,isManualEntry);
                return DecodeShipmentResponse(singleDeliveryResponse);
            }
            else if(shipmentType == ShipmentRequestType.Delivery)
            {
                singleDeliveryResponse = await sdp.DownloadSingleDeliveryforNIPP(param,isManualEntry);
                return DecodeShipmentResponse(singleDeliveryResponse);
            }
            else
            {
                throw new ServerManagerException("Invalid parameters for shipment request!");
            }

        }

        
        /// <summary>
        /// Turns the plain-text shipment reply into a result pack. Null or empty text gives
        /// EmptyResponse, the literal Error gives InvalidResponse, and anything else is split at
        /// '$'.
        /// </summary>
        protected ShipmentDownloadResultPack DecodeShipmentResponse(string result)
        {
            if (string.IsNullOrEmpty(result))
            {
                return new ShipmentDownloadResultPack(ShipmentDownloadResultPack.ShipmentDownloadResult.EmptyResponse, "", "");
            }
            else if (result == "Error")
            {
                return new ShipmentDownloadResultPack(ShipmentDownloadResultPack.ShipmentDownloadResult.InvalidResponse, "", "");
            }
            else
            {
                // The text must contain at least one '$', because res[1] is read in both branches
                // and a split without '$' yields one element, which makes that read throw
                // IndexOutOfRangeException. A non-empty part before the first '$' means
                // duplicates. Example: "A1$B2" gives HasDuplicates with "A1" and "B2"; "$B2" gives
                // OK with an empty first value and "B2". Text after a second '$' is ignored.
                string[] res =  result.Split('$');
                if (!string.IsNullOrEmpty(res[0]))
                {
                    return new ShipmentDownloadResultPack(ShipmentDownloadResultPack.ShipmentDownloadResult.HasDuplicates, res[0], res[1]);
                }
                else
                {
                    
                    return new ShipmentDownloadResultPack(ShipmentDownloadResultPack.ShipmentDownloadResult.OK, String.Empty, res[1]);
                }
            }


        }

        /// <summary>
        /// Validates a trip download reply in stages and maps each outcome to a TripDownloadResult
        /// value. Malformed XML is not caught here: XElement.Parse throws and the exception goes to
        /// the caller.
        /// </summary>
        protected TripDownloadResultPack DecodeTripResponse(String dataString)
        {
            if (String.IsNullOrEmpty(dataString))
            {
                NGLog.Logger().Warning("Empty trip download response");
                return new TripDownloadResultPack(TripDownloadResultPack.TripDownloadResult.InvalidResponse, "", "");
            }

            // Decode the response.
            XElement doc = XElement.Parse(dataString);
            // The root must carry a Status attribute and contain DT_BOCT_GetDelivery_Response with
            // a ResponseDetails child; if any of the three is missing, the reply is
            // InvalidResponse.
            XAttribute statusAttribute = doc.Attribute("Status");
            XElement rootElement = doc.Element("DT_BOCT_GetDelivery_Response");
            XElement respElement = rootElement?.Element("ResponseDetails"); ;

            // Check to see if format was valid
            if (statusAttribute == null || rootElement == null || respElement == null)
            {
                NGLog.Logger().Warning("Invalid trip response format: " + dataString);
                return new TripDownloadResultPack(TripDownloadResultPack.TripDownloadResult.InvalidResponse, "", "");
            }

            // Every child of ResponseDetails is collected as "number:text". For example,
            // MessageNumber 12 and MessageText Done give "12:Done", and a missing attribute leaves
            // its side empty, as in ":Done". The list is passed along with StatusNotOK, EmptyTrip
            // and ReturnCodeNotOK results, but not with OK.
            List<string> message = new List<string>();
            foreach (XElement detail in respElement.Elements())
            {
                message.Add(detail.Attribute("MessageNumber")?.Value + ":" + detail.Attribute("MessageText")?.Value);
                NGLog.Logger().Information("Return details: Message number=" + detail.Attribute("MessageNumber")?.Value + " Message text=\"" + detail.Attribute("MessageText")?.Value + "\"");
            }

            // Check status to see if OK
            if (statusAttribute.Value != "0000")
            {
                NGLog.Logger().Warning("Trip response status not OK! Status=" + statusAttribute.Value + ", back end message=" + doc.Attribute("Message")?.Value);
                return new TripDownloadResultPack(TripDownloadResultPack.TripDownloadResult.StatusNotOK, statusAttribute.Value, doc.Attribute("Message")?.Value, message);
            }

            // After the status check, the ReturnCode of ResponseDetails must be exactly "0". With
            // "0" and no Headers element under the response element the trip is EmptyTrip; with
            // Headers it is OK. Any other code gives ReturnCodeNotOK, and a missing ReturnCode
            // gives InvalidResponse.
            XAttribute returnStatus = respElement.Attribute("ReturnCode");
            if (returnStatus != null)
            {
                // Return status from SAP should be 0 to be OK
                if (returnStatus.Value == "0")
                {
                    // Response OK. Check if trip is empty. If yes then return correct result.
                    if(rootElement.Element("Headers") == null)
                    {
                        return new TripDownloadResultPack(TripDownloadResultPack.TripDownloadResult.EmptyTrip, string.Empty, string.Empty, message);
                    }

                    // If trip is not empty, then all is OK and we can process the response
                    return new TripDownloadResultPack(TripDownloadResultPack.TripDownloadResult.OK, statusAttribute.Value, doc.Attribute("Message")?.Value);
                }
                else
                {
                    NGLog.Logger().Warning("Trip download code is not OK -> " + returnStatus.Value);
                    return new TripDownloadResultPack(TripDownloadResultPack.TripDownloadResult.ReturnCodeNotOK, string.Empty, TripDownloadResultPack.TripDownloadResult.ReturnCodeNotOK.ToString(), message);
                }
            }
            else
            {
                NGLog.Logger().Warning("Invalid trip response format: " + dataString);
                return new TripDownloadResultPack(TripDownloadResultPack.TripDownloadResult.InvalidResponse, "", "");
            }
        }

        /// <summary>
        /// Looser variant of DecodeTripResponse for replies whose root holds GetDelivery_Response.
        /// Only the Status attribute is checked, with no ResponseDetails, ReturnCode or Headers
        /// checks, and the message list passed along with StatusNotOK stays empty.
        /// </summary>
        protected TripDownloadResultPack DecodeNippTripResponse(String dataString)
        {
            if (String.IsNullOrEmpty(dataString))
            {
                NGLog.Logger().Warning("Empty trip download response");
                return new TripDownloadResultPack(TripDownloadResultPack.TripDownloadResult.InvalidResponse, "", "");
            }

            // Decode the response.
            XElement doc = XElement.Parse(dataString);
            XAttribute statusAttribute = doc.Attribute("Status");
            XElement rootElement = doc.Element("GetDelivery_Response");

            List<string> message = new List<string>();
            // Check to see if format was valid
            if (statusAttribute == null || rootElement == null )
            {
                NGLog.Logger().Warning("Invalid trip response format: " + dataString);
                return new TripDownloadResultPack(TripDownloadResultPack.TripDownloadResult.InvalidResponse, "", "");
            }

            // Check status to see if OK
            if (statusAttribute.Value != "0000")
            {
                NGLog.Logger().Warning("Trip response status not OK! Status=" + statusAttribute.Value + ", back end message=" + doc.Attribute("Message")?.Value);
                return new TripDownloadResultPack(TripDownloadResultPack.TripDownloadResult.StatusNotOK, statusAttribute.Value, doc.Attribute("Message")?.Value, message);
            }

           
                return new TripDownloadResultPack(TripDownloadResultPack.TripDownloadResult.OK, statusAttribute.Value, doc.Attribute("Message")?.Value);
               
        }

        /// <summary>
        /// Builds the GetDelivery request for one delivery number with viewtype S. The scheme
        /// becomes https only when usehttps is exactly "1"; otherwise UriBuilder keeps its default
        /// http. The plant is sent as plantId here, while the trip URLs send it as currentplant.
        /// </summary>
        protected Uri MakeSingleDeliveryUrl(string deliveryNumber)
        {
            UserDecriptor user = ConfigurationManager.Instance.CurrentUser;

            Model.system system = ConfigurationManager.Instance.ConfiguredBackend;

            UriBuilder builder = new UriBuilder();

            if (system.usehttps == "1")
                builder.Scheme = "https";

            builder.Host = system.host;
            // Convert.ToInt32 throws FormatException if the configured port is not numeric, and
            // the UriBuilder port setter rejects values below -1 or above 65535.
            builder.Port = Convert.ToInt32(system.port);
            builder.Path = system.path + "/api/GetDelivery";
            builder.Query = "did=" + ConfigurationManager.Instance.DeviceID + "&userId=" + user.userId + "&plantId=" + user.plantId
                                      + "&Type=" + "Trip" 
                                      + "&&tripNumber=" + deliveryNumber
                                      + "&viewtype=" + "S";

            return builder.Uri;
        }
        /// <summary>
        /// Online Check against SAP
        /// </summary>
        /// <param name="barcode"></param>
        /// <param name="materialNumber"></param>
        /// <param name="isReturn"></param>
        /// <param name="isComplaint"></param>
        /// <param name="context"></param>
        /// <param name="stockType"></param>
        /// <returns></returns>
        public virtual async Task<String> OnlineContainerCheck(string barcode, string materialNumber, bool isReturn, bool isComplaint, String context, int stockType)
        {
            // Sends the check as a download through DownloadTripData and returns the raw response
            // text without decoding it.
            CoreBusinessProcessGenFive businessProcess = new CoreBusinessProcessGenFive();

            var result = await businessProcess.DownloadTripData(MakeOnlineContainerCheckURL(barcode ,materialNumber, isReturn, isComplaint, context));

            return result;
        }


        /// <summary>
        /// Every call draws a fresh salt, so hashing the same password twice gives two different
        /// strings.
        /// </summary>
        public string HashAndUriEscapeUserPasword(string pwd)
        {
            // A new random salt for every hash, and its base64 form is sent along inside the result.
            byte[] salt = System.Security.Cryptography.RandomNumberGenerator.GetBytes(16);
            // The result has the form "<iterations>:<base64 salt>:<hash>". The iteration count is
            // 10000 and the hash length is 32. The whole string is URI-escaped so it can be sent
            // as a request parameter.
            return Uri.EscapeUriString(string.Format("{0}:{1}:{2}",10000, Convert.ToBase64String(salt), Cryptography.Instance.HashAndBase64Encode(pwd, salt, 10000, 32)));
        }

        #region URI methods

        /// <summary>
        /// Builds the ServerResponse.aspx query for an online cylinder check. isReturn maps to
        /// fillStatus 1 or 0, and isComplaint to OnlineCheckType complaint or an empty value. The
        /// date uses the CommonBase.Date format and the time uses the pattern HHmmssff, so
        /// 14:05:09.37 becomes 14050937; UTCOffset comes from CommonBase.LocalUTCOffset.
        /// </summary>
        public Uri MakeOnlineContainerCheckURL(String barcode, String matrial_number, bool isReturn, bool isComplaint, String scanContext)
        {
            UserDecriptor user = ConfigurationManager.Instance.CurrentUser;
            Model.system system = ConfigurationManager.Instance.ConfiguredBackend;

            UriBuilder builder = new UriBuilder();

            if (system.usehttps == "1")
                builder.Scheme = "https";

            builder.Host = system.host;
            builder.Port = Convert.ToInt32(system.port);
            builder.Path = system.path + "/ServerResponse.aspx";

            builder.Query = "barCode=" + barcode +
                            "&scanContext=" + scanContext +
                            "&fillStatus=" + (isReturn == true ? "1" : "0") +
                            "&materialCode=" + matrial_number +
                            "&OnlineCheckType=" + (isComplaint == true ? "complaint" : "")+
                            "&TransactionDate=" + DateTime.Now.Date.ToString(CommonBase.Date) +
                            "&TransactionTime=" + DateTime.Now.ToString("HHmmssff") +
                            "&UTCOffset=" + CommonBase.LocalUTCOffset +
                            "&did=" + ConfigurationManager.Instance.DeviceID +
                            "&userId=" + user.userId +
                            "&currentplant=" + user.plantId +
                            "&Type=" + "CylinderCheckFutureCollect" 
                            ;
                        

            return builder.Uri;
        }

        /// <summary>
        /// Trip-by-date request: the date string is passed through exactly as given, with viewtype
        /// D.
        /// </summary>
        protected Uri MakeTripURLbyDate(string tripDate)
        {
            UserDecriptor user = ConfigurationManager.Instance.CurrentUser;

            Model.system system = ConfigurationManager.Instance.ConfiguredBackend;

            UriBuilder builder = new UriBuilder();

            if (system.usehttps == "1")
                builder.Scheme = "https";

            builder.Host = system.host;
            builder.Port = Convert.ToInt32(system.port);
            builder.Path = system.path + "/api/GetDelivery";

            builder.Query = "did=" + ConfigurationManager.Instance.DeviceID + "&userId=" + user.userId + "&currentplant=" + user.plantId
                                      + "&Type=" + "Trip"
                                      + "&tripDate=" + tripDate
                                      + "&viewtype=" + "D";

            return builder.Uri;
        }

        /// <summary>
        /// The padding width always works out to 10, so shorter numbers get leading zeros, for
        /// example "4711" becomes "0000004711", while numbers of 10 or more characters are passed
        /// unchanged. The padded number is sent with viewtype G.
        /// </summary>
        protected Uri MakeTripURL(string tripNumber)
        {
            // We need to pad trip numbers that are less than 10 characters to 10 - we have a low limit here that will be raise presumable afterwards (up to 30 integers)
            string tNbr = tripNumber.PadLeft(tripNumber.Length + (10 - tripNumber.Length), '0');

            UserDecriptor user = ConfigurationManager.Instance.CurrentUser;

            Model.system system = ConfigurationManager.Instance.ConfiguredBackend;

            UriBuilder builder = new UriBuilder();

            if (system.usehttps == "1")
                builder.Scheme = "https";

            builder.Host = system.host;
            builder.Port = Convert.ToInt32(system.port);
            builder.Path = system.path + "/api/GetDelivery";

            builder.Query = "did=" + ConfigurationManager.Instance.DeviceID + "&userId=" + user.userId + "&currentplant=" + user.plantId
                                      + "&Type=" + "Trip"
                                      + "&tripNumber=" + tNbr
                                      + "&viewtype=" + "G";

            return builder.Uri;
        }
        #endregion URI methods

        #region content processing
        /// <summary>
        /// Processes the material master data
        /// </summary>
        /// <param name="dataBuffer">Content of the raw materials. This is expected to be unencoded UTF8 string</param>
        /// <returns>Number of processed materials</returns>
        protected static async Task<int> ProcessMaterials(string dataBuffer)
        {
            // Remove the \n\r and " characters
            var csvTable = CommonBase.RemoveEscapeCharachters(dataBuffer);
            // The query is deferred: rows are split, converted and type-checked only when
            // enumerated, and that happens three times here, once in the upsert and once in each
            // Count call. Each non-empty row needs at least five comma-separated columns, and
            // column 3 is skipped. A non-numeric column 0 throws FormatException and a material
            // type outside CheckMaterialType's list throws, both from inside the enumerating call.
            // Unlike the other parsers, this one has no short-buffer check.
            var materials = from row in csvTable.Select(row => new { row, columns = row.Split(',') })
                            where row.row != string.Empty
                            select new Material
                            {
                                id = Convert.ToInt32(row.columns[0]),
                                description = row.columns[1],
                                material_type = CheckMaterialType(row.columns[2]),
                                material_number = CommonBase.GetTrimmedNumericString(row.columns[4]),
                                sales_uom = "Unit"
                            };

            await DataAccess.MaterialDAGenFive.UpsertMaterialData(materials);
            NGLog.Logger().Information("Processed " + materials.Count<Material>().ToString() + " material records");
            return materials.Count<Material>();
        }

        /// <summary>
        /// Processes the material description data
        /// </summary>
        /// <param name="dataBuffer">Content of the raw materials. This is expected to be unencoded UTF8 string</param>
        /// <returns>Number of processed materials</returns>
        protected static int ProcessMaterialDesc(string dataBuffer)
        {
            // Buffers of two characters or fewer are treated as holding no data and return 0
            // before any parsing; a null buffer throws on the Length read.
            if (dataBuffer.Length <= 2)
            {
                return 0;
            }
            MaterialDescDAGenFive descDA = new MaterialDescDAGenFive();
            var csvTable = CommonBase.RemoveEscapeCharachters(dataBuffer);
            // Needs four columns per row. A blank material number is kept as it is; any other
            // value goes through GetTrimmedNumericString. MaterialID starts as "0" on every row,
            // and UpdateMaterialID is called after the upsert.
            var materialDescs = from row in csvTable.Select(row => new { row, columns = row.Split(',') })
                            where row.row != string.Empty
                            select new MaterialDescriptionModel
                            {
                                MaterialDescriptionId = row.columns[0],
                                MaterialNumber = string.IsNullOrWhiteSpace(row.columns[1]) ? row.columns[1] : CommonBase.GetTrimmedNumericString(row.columns[1]),
                                Language_Code = row.columns[2],
                                Description = row.columns[3],
                                MaterialID = "0"
                            };
            // Count enumerates the deferred query, so parsing errors surface here, before anything
            // is written.
            if (materialDescs.Count() == 0)
            {
                return 0;
            }
            descDA.UpsertMaterialDescData(materialDescs.ToList());
            descDA.UpdateMaterialID();
            NGLog.Logger().Information($"Processed {materialDescs.Count()} material description records");
            return materialDescs.Count();
        }

        /// <summary>
        /// Processes the hazardous materials data
        /// </summary>
        /// <param name="dataBuffer">Content of the raw hazardous materials. This is expected to be unencoded UTF8 string</param>
        /// <returns>Number of processed hazardous materials</returns>
        protected static async Task<int> ProcessHazardousMaterials(string dataBuffer)
        {
            if (dataBuffer.Length <= 2)
            {
                return 0;
            }

            // Remove the \n\r and " characters
            var csvTable = CommonBase.RemoveEscapeCharachters(dataBuffer);

            // Five columns per row. Each flag becomes 1 only when its text equals "true" ignoring
            // case, so "TRUE" gives 1 while "yes" or "1" gives 0.
            var hazardousMaterials = from row in csvTable.Select(row => new { row, columns = row.Split(',') })
                                     where row.row != string.Empty
                                     select new HazardousGood
                                     {
                                         id = row.columns[0],
                                         hazardous_material_number = row.columns[1],
                                         poison_flag = row.columns[2].ToLower() == "true" ? 1 : 0,
                                         inhalation_hazard_flag = row.columns[3].ToLower() == "true" ? 1 : 0,
                                         target_system = row.columns[4]
                                     };

            if (hazardousMaterials.Count() == 0) return 0;
            await DataAccess.HazardousMaterialDAGenFive.UpsertHazardousMaterialData(hazardousMaterials);
            NGLog.Logger().Information("Processed " + hazardousMaterials.Count<HazardousGood>().ToString() + " hazardous material records");
            return hazardousMaterials.Count<HazardousGood>();
        }

        /// <summary>
        /// Processes the hazardous materials descriptions data
        /// </summary>
        /// <param name="dataBuffer">Content of the raw materials. This is expected to be unencoded UTF8 string</param>
        /// <returns>Number of processed materials</returns>
        protected static int ProcessHazardousMaterialDescriptions(string dataBuffer)
        {
            if (dataBuffer.Length <= 2)
            {
                return 0;
            }
            var csvTable = CommonBase.RemoveEscapeCharachters(dataBuffer);

            HazardousMaterialDescDAGenFive haDesc = new HazardousMaterialDescDAGenFive();
            // Six columns per row, and column 0 must be an integer. HazardousGoodID is set to 0 on
            // every row before the upsert, and UpdateHazardousMaterialID is called afterwards.
            var hazardousMaterialDescriptions = from row in csvTable.Select(row => new { row, columns = row.Split(',') })
                                                where row.row != string.Empty
                                                select new HazardousGoodTextModel
                                                {
                                                    HazardousGoodTextID = Convert.ToInt32(row.columns[0]),
                                                    HazardousMaterialNumber = row.columns[1],
                                                    HazardousGoodID = 0,
                                                    Language_Code = row.columns[2],
                                                    NOSDescription1 = row.columns[3],
                                                    NOSDescription2 = row.columns[4],
                                                    PlacardDescription = row.columns[5]
                                                };

            if(hazardousMaterialDescriptions.Count()== 0)
            {
                return 0;
            }
            haDesc.UpsertHazardousMaterialDescData(hazardousMaterialDescriptions.ToList());
            haDesc.UpdateHazardousMaterialID();
            NGLog.Logger().Information($"Processed {hazardousMaterialDescriptions.Count()} hazardous material description records");
            return hazardousMaterialDescriptions.Count();
        }

        /// <summary>
        /// Processes the dangerous materials data
        /// </summary>
        /// <param name="dataBuffer">Content of the raw materials. This is expected to be unencoded UTF8 string</param>
        /// <returns>Number of processed materials</returns>
        protected static async Task<int> ProcessDangerousMaterials(string dataBuffer)
        {
            if (dataBuffer.Length <= 2)
            {
                return 0;
            }

            // This parser uses ConvertRawData instead of RemoveEscapeCharachters and splits on the
            // three-character separator quote, comma, quote rather than on a single comma, so a
            // plain comma inside a value does not start a new column.
            var csvTable = CommonBase.ConvertRawData(dataBuffer);

            // Each row needs twelve columns, 0 to 11. Columns 0 and 9 must convert to integers,
            // and the three flag columns follow the same case-insensitive "true" rule as the
            // hazardous parser.
            var dangerousGoodsMaterials = from row in csvTable.Select(row => new { row, columns = row.Split(new string[] { "\",\"" }, StringSplitOptions.None) })
                                          where row.row != string.Empty
                                          select new DangerousGood
                                          {
                                              id = Convert.ToInt32(row.columns[0]),
                                              un_number = row.columns[1],
                                              un_number_prefix = row.columns[2],
                                              un_class = row.columns[3],
                                              subsidiary_class = row.columns[4],
                                              second_subsidiary_class = row.columns[5],
                                              packing_group = row.columns[6],
                                              un_category = row.columns[7],
                                              environmentally_hazardous_material_flag = row.columns[8].ToLower()=="true" ? 1 : 0,
                                              target_system = Convert.ToInt32(row.columns[9]),
                                              nos_flag = row.columns[10].ToLower()=="true" ? 1 : 0,
                                              chemical_hazardous = row.columns[11].ToLower()=="true" ? 1 : 0
                                          };

            if(dangerousGoodsMaterials.Count() == 0)
            {
                return 0;
            }
            await DataAccess.DangerousGoodsDAGenFive.UpsertDangerousGoodsData(dangerousGoodsMaterials);
            NGLog.Logger().Information($"Processed {dangerousGoodsMaterials.Count()} dangerous materials records");
            return dangerousGoodsMaterials.Count();
        }

        /// <summary>
        /// Processes the dangerous materials descriptions data
        /// </summary>
        /// <param name="dataBuffer">Content of the raw materials. This is expected to be unencoded UTF8 string</param>
        /// <returns>Number of processed materials</returns>
        protected static int ProcessDangerousMaterialDescriptions(string dataBuffer)
        {
            if (dataBuffer.Length <= 2)
            {
                return 0;
            }
            DangerousGoodsDescDAGenFive dgDesc = new DangerousGoodsDescDAGenFive();
            var csvTable = CommonBase.RemoveEscapeCharachters(dataBuffer);

            var dangerousMaterialDescriptions = from row in csvTable.Select(row => new { row, columns = row.Split(',') })
                                                where row.row != string.Empty
                                                select new DangerousGoodTextModel
                                                {
                                                    DangerousGoodsDescId = Convert.ToInt32(row.columns[0]),
                                                    UNNUmber = row.columns[1],
                                                    DangerousGoodsId = 0,
                                                    Language_Code = row.columns[2],
                                                    UNProperShippingName = row.columns[3]
                                                };

            if (dangerousMaterialDescriptions.Count() == 0)
            {
                return 0;
            }
            // Both description calls receive the same literal database file path, and the ID
            // update runs after the upsert.
            dgDesc.UpsertDangerousGoodsDescData("/storage/emulated/0/LiMA-NG/DB/ng_global.db", dangerousMaterialDescriptions.ToList());
            dgDesc.UpdateDangerousGoodsID("/storage/emulated/0/LiMA-NG/DB/ng_global.db");
            NGLog.Logger().Information($"Processed {dangerousMaterialDescriptions.Count()} dangerous material descriptions records");
            return dangerousMaterialDescriptions.Count();
        }

        /// <summary>
        /// Processes the UOM data
        /// </summary>
        /// <param name="dataBuffer">Content of the raw materials. This is expected to be unencoded UTF8 string</param>
        /// <returns>Number of processed materials</returns>
        protected static int ProcessUOM(string dataBuffer)
        {
            // Remove the \n\r and " characters
            if (dataBuffer.Length <= 2)
            {
                return 0;
            }

            var csvTable = CommonBase.RemoveEscapeCharachters(dataBuffer);
            // Four columns per row, and column 0 must be an integer.
            var uomInfo = from row in csvTable.Select(row => new { row, columns = row.Split(',') })
                            where row.row != string.Empty
                            select new UOMModel
                            {
                                UOMId = Convert.ToInt32(row.columns[0]),
                                UOM = row.columns[1],
                                Language_Code = row.columns[2],
                                UOMComm = row.columns[3]
                            };
            if(uomInfo.Count() == 0)
            {
                return 0;
            }
           new UOMDAGenFive().UpsertUOMData(uomInfo.ToList());
            NGLog.Logger().Information("Processed " + uomInfo.Count<UOMModel>().ToString() + " UOM records");
            return uomInfo.Count<UOMModel>();
        }

        /// <summary>
        /// Processes the material barcodes data
        /// </summary>
        /// <param name="dataBuffer">Content of the raw barcodes. This is expected to be unencoded UTF8 string</param>
        /// <returns>Number of processed barcodes</returns>
        protected static async Task<int> ProcessMaterialBarcodes(string dataBuffer)
        {
            // Remove the \n\r and " characters
            var csvTable = CommonBase.RemoveEscapeCharachters(dataBuffer);

            // The short-buffer test reads the raw buffer, after RemoveEscapeCharachters has
            // already run on it.
            if (dataBuffer.Length <= 2)
            {
                return 0;
            }

            // Three columns per row. A barcode longer than five characters loses its last five, so
            // "1234567890" is stored as "12345", while "ABCDE" or anything shorter is kept whole.
            // Both is_trip and is_manual are set to 0.
            var barcodes = from row in csvTable.Select(row => new { row, columns = row.Split(',') })
                           where row.row != string.Empty
                           select new MaterialBarcode
                           {
                               id = Convert.ToInt32(row.columns[0]),
                               material_number = row.columns[1],
                               barcode = row.columns[2].Length > 5 ? row.columns[2].Substring(0, row.columns[2].Length - 5) : row.columns[2],
                               is_trip = 0,
                               is_manual = 0
                           };

            if (barcodes == null || barcodes.Count() == 0)
            {
                return 0;
            }

            await DataAccess.MaterialBarcodeDAGenFive.UpsertMaterialBarcodeData(barcodes);

            NGLog.Logger().Information("Processed " + barcodes.Count<MaterialBarcode>().ToString() + " material barcode records");
            return barcodes.Count<MaterialBarcode>();
        }
        #endregion content processing

        #region post processing
        /// <summary>
        /// Removes the local records of an uploaded transaction by its type code. The ID must be
        /// numeric, because Convert.ToInt32 throws FormatException otherwise. Codes not listed are
        /// ignored, and deleteTrip reaches only the DeleteUploadedDeliveries calls.
        /// </summary>
        protected void DeleteTransactionsFromDB(string transactionType, string transactionId, bool deleteTrip)
        {
            switch (transactionType)
            {
                case "2122":
                    // For code 2122 the deletion depends on the backend type: Impress backends go
                    // through DeleteUploadedDeliveries with deleteTrip, and all others through
                    // DeleteSentDDTransaction.
                    if (ConfigurationManager.Instance.ConfiguredBackendType.IsImpress)
                    {
                        new DataAccessManager().DeleteUploadedDeliveries(Convert.ToInt32(transactionId), deleteTrip);
                    }
                    else
                    {
                        new DataAccessManager().DeleteSentDDTransaction(Convert.ToInt32(transactionId));
                    }
                    break;
                case "2123":
                    new DataAccessManager().DeleteUploadedDeliveries(Convert.ToInt32(transactionId), deleteTrip);
                    break;
                case "2124":
                    new DataAccessManager().DeleteUploadedDeliveries(Convert.ToInt32(transactionId), deleteTrip);
                    break;
                case "2125":
                    new DataAccessManager().DeleteUploadedMemos(Convert.ToInt32(transactionId));
                    break;
                case "2126":
                    new DataAccessManager().DeleteConfigResponse(Convert.ToInt32(transactionId));
                    break;
                case "100":
                    new MaterialMovementDA().DeleteMaterialMovementById(Convert.ToInt32(transactionId));
                    break;
                case "50":
                    new PlantInventoryDA().DeleteUploadedPlanInventories(Convert.ToInt32(transactionId));
                    break;
                // Codes 51 and 54 share one deletion, as do codes 80 through 83 below.
                case "51":
                case "54":
                    new DataAccessManager().DeleteCustomerInventory(Convert.ToInt32(transactionId));
                    break;
                case "80":
                case "81":
                case "82":
                case "83":
                    new ShipmentControlDA().DeleteShipmentControlPostSync(Convert.ToInt32(transactionId));
                    break;
                case "2132":
                    new StreetFillingDA().DeleteStreetFillingDataPostSync(Convert.ToInt32(transactionId));
                    break;
            }
        }

        /// <summary>
        /// Zip and send logfile to the backend.
        /// </summary>
        /// <returns>Result of operation. Empty if all is OK or an error message</returns>
        protected async Task<string> SendLogFile()
        {
            // Empty means either success or that nothing was sent; only a caught exception sets an
            // error text.
            string ret = string.Empty;
            // Tracks whether the logger is currently closed, so the catch block reopens it only
            // when needed.
            bool logClosed = false;

            try
            {
                // A local client, separate from the shared httpClient field.
                HttpClient httpClient = new HttpClient();
                
                // Nothing is sent unless the IsDownload value in the Common section is exactly
                // "True"; any other value returns the empty string.
                if (ConfigurationManager.Instance.checkByKeyInSection("Common", "IsDownload") == "True")
                {
                    DataAccessManager dataAccessManager = new DataAccessManager();
                    CoreDeliveryProcess coreDelProcess = new CoreDeliveryProcess();
                    CoreBusinessProcessGenFive businessProcess = new CoreBusinessProcessGenFive();
                    
                    var files = await businessProcess.GetLogFilePath();
                    // The logger is closed at the start of each iteration, before that file is
                    // read. The status codes of the posts are not checked, so only exceptions
                    // count as failure.
                    foreach ( File f in files )
                    {
                        //Flush and close the log file
                        NGLog.Close();
                        logClosed = true;
                        
                        // Get data of the log file
                        string data = LNGFileManager.Instance.ReadFile(f.AbsolutePath);

                        // Each file is posted with its name and content and false as the third
                        // argument; after the loop, one extra post with empty name and data and
                        // true ends the series.
                        HttpContent content = coreDelProcess.GenerateLogFilePostData(f.Name, data, false);

                        // Generate the URL
                        string URL = coreDelProcess.MakeLogFileUploadURL();
	
                        // Send data
                        var response = await httpClient.PostAsync(URL, content);
                    }
                    // Closing data
                    HttpContent closingData = coreDelProcess.GenerateLogFilePostData(string.Empty, string.Empty, true);

                    // Generate the URL
                    string closingURL = coreDelProcess.MakeLogFileUploadURL();

                    // Send data
                    var closeResponse = await httpClient.PostAsync(closingURL, closingData);

                    //Reopening new log file with new version.
                    NGLog.Init();
                    // Cleared once NGLog.Init has reopened the log, so an exception after this
                    // point does not reopen it a second time.
                    logClosed = false;
                }
            }
            catch (Exception e)
            {
                // NGLog.Init runs before the error is written, so the error goes to the reopened
                // log.
                if (logClosed)
                {
                    NGLog.Init();
                }
                ret = "Error occured while sending log file(s)!";
                NGLog.Logger().Error(e, ret);
            }

            return ret;
        }
        #endregion post processing

        #region HTTP content generation
        /// <summary>
        /// Generates the HTTP stream with all necessary information about the transaction. 
        /// 
        /// By default all charachters in the XML will be escaped.
        /// </summary>
        /// <param name="transaction">Transaction that should be uplaoded</param>
        /// <param name="serverEncoding">Character encoding of the data to be set up in the http stream. When assigned the data will NOT be UrlEscapeStringed</param>
        /// <returns>HTTP stream ready to be uploaded</returns>
        protected HttpContent GenerateTransactionHTTPContext(ITransaction transaction, Encoding serverEncoding = null)
        {
            // Form field order: device ID, transaction type, user, plant, sequence number and an
            // empty didpwd value, then the XML as the last field. Only the XML is URL-encoded.
            UserDecriptor user = ConfigurationManager.Instance.CurrentUser;
            string httpData = "did=" + ConfigurationManager.Instance.DeviceID
                                   + "&typeid=" + transaction.GetTransactionType()
                                   + "&userId=" + user.userId
                                   + "&plantId=" + user.plantId
                                   + "&seqnbr=" + transaction.GetSequenceNumber()
                                   + "&didpwd=";

            // We can converted the data for WM 5.0 to support the LiMA 1.X backend (for pig tests)
            if (serverEncoding != null)
            {
                // Escape the character values
                byte[] ba = serverEncoding.GetBytes(transaction.GetXML());
                // Percent-escapes are made from the bytes of the chosen encoding, so one character
                // can escape differently per encoding: for example, ä becomes %E4 in Latin-1 but
                // %C3%A4 in UTF-8. The escaped bytes are ASCII, so for an ASCII-compatible
                // encoding, turning them back into a string with that encoding leaves them
                // unchanged.
                byte[] encoded = WebUtility.UrlEncodeToBytes(ba, 0, ba.Length);
                httpData += "&xml=" + serverEncoding.GetString(encoded, 0, encoded.Length);
            }
            else
            {
                // Without serverEncoding the XML is escaped from its UTF-8 form.
                httpData += "&xml=" + WebUtility.UrlEncode(transaction.GetXML());
            }

            // A null serverEncoding makes StringContent fall back to UTF-8 for the body.
            return new StringContent(httpData, serverEncoding, "application/x-www-form-urlencoded");
        }

        /// <summary>
        /// Generates HTTP stream ready to be uploaded from an existing receipt image.
        /// </summary>
        /// <param name="image">Image that should be prepared for upload</param>
        /// <returns>HTTP stream with the image and all neccesary info to process by the backend (device id, unser info, etc....)</returns>
        protected HttpContent GenerateImageHTTPContent(IReceiptImage image)
        {
            UserDecriptor user = ConfigurationManager.Instance.CurrentUser;
            // The image data is URL encoded, so '+' and '/' of base 64 survive form decoding.
            string httpData = "DeviceId=" + ConfigurationManager.Instance.DeviceID
                                   + "&DeliveryNumber=" + image.GetDeliveryNumber()
                                   + "&userId=" + user.userId
                                   + "&plantId=" + user.plantId
                                   + "&ImageData=" + WebUtility.UrlEncode(image.GetEncodedStream());

            return new StringContent(httpData, Encoding.UTF8, "application/x-www-form-urlencoded");
        }

        /// <summary>
        /// Questionnaire form body: the same fields as for receipt images, followed by
        /// MaterialNumber and TypeID; only ImageData is URL-encoded.
        /// </summary>
        protected HttpContent GenerateImageHTTPContent(IQuestionnaireImage image)
        {
            UserDecriptor user = ConfigurationManager.Instance.CurrentUser;
            string httpData = "DeviceId=" + ConfigurationManager.Instance.DeviceID
                                   + "&DeliveryNumber=" + image.GetDeliveryNumber()
                                   + "&userId=" + user.userId
                                   + "&plantId=" + user.plantId
                                   + "&ImageData=" + WebUtility.UrlEncode(image.GetEncodedStream())
                                   + "&MaterialNumber=" + image.GetMaterialNumber()
                                   + "&TypeID=" + image.GetTypeID();

            return new StringContent(httpData, Encoding.UTF8, "application/x-www-form-urlencoded");
        }
        #endregion HTTP Content generation

        #region URL format
            /// <summary>
            /// Formats the transaction URL. 
            /// </summary>
            /// <returns>Correct URL useable in HTTPWebConnection</returns>
            protected Uri FormatTransactionUploadURL()
            {
                // The endpoint depends on the backend type: NIPP backends post to transaction.asp,
                // and all others to SendTransaction.aspx, both under the configured base path and
                // with the same https rule as the other builders.
                Model.system system = ConfigurationManager.Instance.ConfiguredBackend;

                UriBuilder builder = new UriBuilder();

                if (system.usehttps == "1")
                    builder.Scheme = "https";

                builder.Host = system.host;
                builder.Port = Convert.ToInt32(system.port);
                if (ConfigurationManager.Instance.ConfiguredBackendType.IsNIPP)
                {
                    builder.Path = system.path + "/transaction.asp";
                }
                else
                {
                builder.Path = system.path + "/SendTransaction.aspx";
            }

                return builder.Uri;
            
         }
        #endregion URL format

        /// <summary>
        /// Uploads the captured paragon events through the backend session of the Communicator and
        /// returns the server's answer.
        /// </summary>
        public virtual async Task<string> UploadEvent(List<ParagonEvent> paragonEventList)
        {
            UserDecriptor user = ConfigurationManager.Instance.CurrentUser;
            // A session is opened on every call, and the user ID and device ID are sent along with
            // the events.
            return await Communicator.Instance.OpenSession().SendParagonEvents(paragonEventList, user.userId, ConfigurationManager.Instance.DeviceID);
        }

        protected void FireProgressUpdate(object data)
        {
            // With no subscribers nothing happens.
            OnProgressUpdate?.Invoke(this, new ProgressUpdateEventArgs(data));
        }

        /// <summary>
        /// Returns the type unchanged if it is one of the eight accepted codes; any other value,
        /// including null or an empty string, throws an Exception whose text is the
        /// WrongMaterialType resource formatted with that value. It is called from the
        /// ProcessMaterials query, so it runs every time that query is enumerated.
        /// </summary>
        private static string CheckMaterialType(string materialType)
        {
            switch (materialType)
            {
                case "01":
                case "02":
                case "03":
                case "07":
                case "08":
                case "09":
                case "10":
                case "05":
                    break;
                default:
                    throw new Exception(string.Format(LNGResourceManager.Instance.GetString("WrongMaterialType"), materialType));
            }

            return materialType;
        }

        /// <summary>
        /// Shared by both image passes in UploadTransactions: NIPP backends use
        /// api/ImageUpload/Upload under the base path, and all others use ImageUpload.aspx.
        /// </summary>
        private Uri FormatImageUploadURL()
        {
            Model.system system = ConfigurationManager.Instance.ConfiguredBackend;
            BackendType type = ConfigurationManager.Instance.ConfiguredBackendType;

            UriBuilder builder = new UriBuilder();

            if (system.usehttps == "1")
                builder.Scheme = "https";

            builder.Host = system.host;
            builder.Port = Convert.ToInt32(system.port);
            if (type.IsNIPP)
            {
                builder.Path = system.path + "/api/ImageUpload/Upload";
            }
            else
            {
                builder.Path = system.path + "/ImageUpload.aspx";
            }
            return builder.Uri;
        }
    }
}
