/*
 * Uploads pending unplanned complaint deliveries. UploadUnplannedComplaintTransaction initializes
 * database access and has GenerateXMLData turn every delivery awaiting sync into a delivery XML
 * document with a header and return items. It then posts each document separately to the
 * send-transaction URL. Local data for a delivery is deleted only after its own post returns a
 * success status, so a failed post leaves that delivery to be picked up on a later run.
 * UnplannedComplaintUploadData carries each document with its delivery ID, type and sequence
 * number between the two steps.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

using Draravo.LiMA_NG.Common;
using Draravo.LiMA_NG.Model;
using Draravo.LiMA_NG.DataAccess;
using System.Xml.Serialization;

namespace Draravo.LiMA_NG.Business
{
    public class UnplannedComplaintTransactionManager : CoreDeliveryProcess
    {
        private UnplannedComplaintDA dataAccess;

        public UnplannedComplaintTransactionManager()
        {
            dataAccess = new UnplannedComplaintDA();
        }

        public async Task UploadUnplannedComplaintTransaction()
        {
            asyncDBAccessInit();

            List<UnplannedComplaintUploadData> lstOfData = new List<UnplannedComplaintUploadData>();
            lstOfData = GenerateXMLData();

            // Entries are posted one after another, each awaited before the next starts.
            foreach (UnplannedComplaintUploadData item in lstOfData)
            {
                HttpClient httpClient = new HttpClient();
                HttpContent httpContent = GenerateXmlPostData(item.UnplannedComplaintUploadXMLData,item.TypeId,item.SeqNum);

                string urlToUse = makeSendTransactionURL();

                HttpResponseMessage response = await httpClient.PostAsync(urlToUse, httpContent);

                // A non-success status leaves the delivery in place and raises nothing. A network
                // failure in PostAsync, however, propagates and stops the remaining uploads.
                if (response.IsSuccessStatusCode == true)
                {
                    dataAccess.DeleteUnPlannedComplaintDataAfterSync(item.deliveryID);
                }
            }
        }

        /// <summary>
        /// Builds one upload entry per delivery returned for sync, in that order; with none, an
        /// empty list is returned.
        /// </summary>
        private List<UnplannedComplaintUploadData> GenerateXMLData()
        {
            List<UnplannedComplaintUploadData> lstOfRequest = new List<UnplannedComplaintUploadData>();
            UserDecriptor userData = ConfigurationManager.Instance.CurrentUser;

            List<Model.Delivery> lstDeliveryData = dataAccess.GetUnplannedComplaintDeliveryDataForSync();

            if (lstDeliveryData != null && lstDeliveryData.Count != 0)
            {
                foreach (Model.Delivery deliveryItem in lstDeliveryData)
                {
                    Customer customerData = dataAccess.GetCustomerById(Convert.ToInt32(deliveryItem.customer_id));

                    UnplannedComplaintDataXML xmlData = new UnplannedComplaintDataXML()
                    {
                        UserId = userData.userId.ToUpper(),
                        PlantCode = userData.plantId,
                        DeviceSoftwareVersion = CommonBase.VersionNumber,
                        ShipmentNumber = "",
                    };

                    xmlData.ShipmentNumber = dataAccess.GetShipmentNumber(deliveryItem.customer_id);

                    // sequenceNumber stays empty, so DeliverySequenceNumber equals the device ID
                    // alone and each entry carries an empty SeqNum.
                    string sequenceNumber = string.Empty;

                    ShipmentHeaderDeliveryHeaders shipmentHeader = new ShipmentHeaderDeliveryHeaders();
                    ShipmentHeaderDeliveryHeadersDeliveryHeader deliveryHeader = new ShipmentHeaderDeliveryHeadersDeliveryHeader();
                    List<ShipmentHeaderDeliveryHeadersDeliveryHeaderDeliveryItem> deliveryItemList = new List<ShipmentHeaderDeliveryHeadersDeliveryHeaderDeliveryItem>();

                    deliveryHeader.DeliverySequenceNumber = (ConfigurationManager.Instance.DeviceID) + sequenceNumber;
                    // Shipment number and delivery number are both looked up by the delivery's
                    // customer_id, not by its own id.
                    deliveryHeader.DeliveryNumber = dataAccess.GetDeliveryNumberByID(deliveryItem.customer_id);
                    deliveryHeader.CustomerNo = customerData.number;
                    deliveryHeader.CustomerPurchaseOrderNo = "0";
                    deliveryHeader.OrderType = "2123";
                    deliveryHeader.SalesOrganisation = "";
                    deliveryHeader.ContactPerson = deliveryItem.contact_name;
                    deliveryHeader.ContactPhone = deliveryItem.contact_phone;
                    deliveryHeader.TotalShipped = (float)Convert.ToDouble(0);
                    // TotalReturned keeps this value only when the delivery has no complaint
                    // items; otherwise the sum computed below replaces it.
                    deliveryHeader.TotalReturned = (float)Convert.ToDouble(4);

                    //to add delivery item section
                    List<UnplannedComplaintDeliveryItem> unplannedComplaintDeliveryData = dataAccess.GetUnplannedComplaintDeliveryDataForPrint(deliveryItem.id, "EN");

                    if (unplannedComplaintDeliveryData != null && unplannedComplaintDeliveryData.Count != 0)
                    {
                        float totalReturnQty = 0;

                        // Every complaint item becomes a return line, but only lines without a
                        // barcode count toward TotalReturned; e.g. barcode-less quantities 2 and 3
                        // plus a barcoded 1 give 5.
                        foreach (UnplannedComplaintDeliveryItem complaintItem in unplannedComplaintDeliveryData)
                        {
                            ShipmentHeaderDeliveryHeadersDeliveryHeaderDeliveryItem deliveryItemToAdd = new ShipmentHeaderDeliveryHeadersDeliveryHeaderDeliveryItem();

                            deliveryItemToAdd.DeliveryItemNumber = "0";
                            deliveryItemToAdd.UTCOffset = CommonBase.LocalUTCOffset;
                            deliveryItemToAdd.IsReturn = "true";
                            deliveryItemToAdd.IsFull = "true";
                            deliveryItemToAdd.MaterialCode = complaintItem.material_number;
                            deliveryItemToAdd.Volume = (float)Convert.ToDouble(0);
                            deliveryItemToAdd.VolumeUoM = complaintItem.uom;
                            deliveryItemToAdd.WasMaterialCodeScanned = "false";
                            deliveryItemToAdd.TransactionDate = Convert.ToDateTime(complaintItem.time_stamp).ToString(CommonBase.Date);
                            deliveryItemToAdd.TransactionTime = Convert.ToDateTime(complaintItem.time_stamp).ToString("HHmmssff");
                            deliveryItemToAdd.ComplaintReason = complaintItem.reason_code;
                            deliveryItemToAdd.WasBarodeScanned = "true";
                            deliveryItemToAdd.BatchNumber = "";
                            deliveryItemToAdd.VendorBatchNumber = "";
                            // quantity_planned is reported as the returned quantity, while Volume
                            // is always 0.
                            deliveryItemToAdd.Quantity = (float)Convert.ToDouble(complaintItem.quantity_planned);

                            if (!string.IsNullOrWhiteSpace(complaintItem.barcode))
                            {
                                deliveryItemToAdd.BarcodeNo = complaintItem.barcode;
                            }

                            deliveryItemList.Add(deliveryItemToAdd);

                            if (string.IsNullOrWhiteSpace(complaintItem.barcode))
                            {
                                totalReturnQty = totalReturnQty + (float)Convert.ToDouble(complaintItem.quantity_planned);
                            }
                        }

                        deliveryHeader.TotalReturned = totalReturnQty;
                    }

                    deliveryHeader.DeliveryItems = deliveryItemList;

                    shipmentHeader.DeliveryHeader = deliveryHeader;
                    xmlData.DeliveryHeaders = shipmentHeader;

                    XmlAttributeOverrides xmlOver = new XmlAttributeOverrides();
                    // Empty overrides mean the XML uses the types' own serialization attributes.
                    // Every entry gets type "2123", matching OrderType above.
                    lstOfRequest.Add(new UnplannedComplaintUploadData(ConstructDeliveryXML(xmlData, xmlOver), deliveryItem.id,"2123",sequenceNumber));
                }

                return lstOfRequest;
            }
            return lstOfRequest;
        }

        /// <summary>
        /// Inserts a colon after every two characters of an input longer than six, e.g. "12345678"
        /// becomes "12:34:56:78". Inputs of six or fewer characters yield an empty string. The
        /// catch only rethrows.
        /// </summary>
        private string ConvertToTimeFormat(string time)
        {
            try
            {
                string timeData = string.Empty;
                string colon = ":";

                if (time.Length > 6)
                {
                    timeData = time.Insert(2, colon).Insert(5, colon).Insert(8, colon);

                    if (timeData.Length > 11)
                        timeData.Remove(8, 3);
                }

                return timeData;
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Splits an input longer than six characters into dash-separated groups of four, two and
        /// the rest, e.g. "12345678" becomes "1234-56-78". Shorter inputs yield an empty string.
        /// </summary>
        private string ConvertToDateFormat(string date)
        {
            try
            {
                string timeData = string.Empty;
                string dash = "-";

                if (date.Length > 6)
                {
                    timeData = date.Insert(4, dash).Insert(7, dash);
                }

                return timeData;
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// A read-only carrier for one upload: the XML text, the delivery ID used for deletion
        /// after a successful post, the type and the sequence number.
        /// </summary>
        public struct UnplannedComplaintUploadData
        {
            /// <summary>
            /// Chaining to this() zero-initializes the struct first, which C# requires before
            /// auto-property setters may be called in a struct constructor.
            /// </summary>
            public UnplannedComplaintUploadData(string unplannedComplaintUploadXMLData, int deliveryId, string typeId,string seqnum)
                : this()
            {
                UnplannedComplaintUploadXMLData = unplannedComplaintUploadXMLData;
                deliveryID = deliveryId;
                TypeId = typeId;
                SeqNum = seqnum;
            }

            public string UnplannedComplaintUploadXMLData { get; private set; }
            public int deliveryID { get; private set; }
            public string TypeId { get; private set; }
            public string SeqNum { get; private set; }
        }
    }
}
