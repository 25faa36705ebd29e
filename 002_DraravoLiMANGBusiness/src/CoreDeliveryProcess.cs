/*
 * Builds what a device posts to its configured backend: delivery transaction XML, delivery and
 * receipt images, and log files. The URL builders read the configured backend's https flag, host,
 * port and path, and pick an endpoint by backend type. The post-data builders join the device ID,
 * the current user and a payload into form-urlencoded bodies. SetDeliveryXMLData reads deliveries
 * queued for direct upload, turns each item into serial or non-serial lines, totals delivered and
 * returned quantities, serializes the result to ISO-8859-1 XML and pairs it with the delivery's
 * Base64 images. The delivery methods use dataAccessManager, which asyncDBAccessInit assigns.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;

using System.Text;
using System.Threading.Tasks;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Serialization;
using Draravo.LiMA_NG.Common;
using Draravo.LiMA_NG.DataAccess;
using Draravo.LiMA_NG.Model;

#endregion

namespace Draravo.LiMA_NG.Business;

public class CoreDeliveryProcess : BusinessBase
{
    /// <summary>
    /// Created by asyncDBAccessInit together with dataAccessManager.
    /// </summary>
    protected PlantInventoryDA plantInventoryDA;

    protected CustomerBlindAuditDA customerBlindAuditDA;

    /// <summary>
    /// A plain plus sign; cancelled non-serial lines instead carry the literal text %2B0000 in
    /// their UTC field.
    /// </summary>
    public const string UTCPlus = "+";

    protected string TransactionType;

    public CoreDeliveryProcess()
    {
    }

    /// <summary>
    /// Replaces dataAccessManager and both data access fields with new instances each time it is
    /// called; GetAllTrip calls it before it queries.
    /// </summary>
    protected void asyncDBAccessInit()
    {
        dataAccessManager = new DataAccessManager();
        plantInventoryDA = new PlantInventoryDA();
        customerBlindAuditDA = new CustomerBlindAuditDA();
    }

    /// <summary>
    /// Returns the absolute URL that transaction posts go to, built from the configured backend;
    /// NIPP backends get /transaction.asp and all others /SendTransaction.aspx under the configured
    /// path.
    /// </summary>
    public string makeSendTransactionURL()
    {
        try
        {
            system backend = ConfigurationManager.Instance.ConfiguredBackend;
            UriBuilder uriBuilder;

            uriBuilder = new UriBuilder();
            // Any value other than exactly "1" leaves UriBuilder on its default http scheme.
            if (backend.usehttps == "1")
                uriBuilder.Scheme = "https";

            uriBuilder.Host = backend.host;
            // A non-numeric port makes Convert.ToInt32 throw FormatException, which the catch
            // passes on to the caller.
            uriBuilder.Port = Convert.ToInt32(backend.port);

            // For a backend path "/app" this yields "/app/transaction.asp" on NIPP and
            // "/app/SendTransaction.aspx" otherwise.
            if (ConfigurationManager.Instance.ConfiguredBackendType.IsNIPP)
            {
                uriBuilder.Path = backend.path + "/transaction.asp";
            }
            else
            {
                uriBuilder.Path = backend.path + "/SendTransaction.aspx";
            }
            return uriBuilder.Uri.ToString();
        }
        catch (Exception ex)
        {
            throw ex;
        }
    }

    /// <summary>
    /// Same construction as makeSendTransactionURL, but for the image endpoint: a Web API route on
    /// NIPP backends, an .aspx page on the others.
    /// </summary>
    public string makeImageUploadURL()
    {
        try
        {
            system backend = ConfigurationManager.Instance.ConfiguredBackend;
            BackendType backendType = ConfigurationManager.Instance.ConfiguredBackendType;

            UriBuilder uriBuilder;
            uriBuilder = new UriBuilder();
            if (backend.usehttps == "1")
                uriBuilder.Scheme = "https";

            uriBuilder.Host = backend.host;
            uriBuilder.Port = Convert.ToInt32(backend.port);
            if (backendType.IsNIPP)
            {
                uriBuilder.Path = backend.path + "/api/ImageUpload/Upload";
            }
            else
            {
                uriBuilder.Path = backend.path + "/ImageUpload.aspx";
            }
            return uriBuilder.Uri.ToString();
        }
        catch (Exception ex)
        {
            throw ex;
        }
    }

    /// <summary>
    /// Builds the transaction form body from the device ID, the type ID, the current user's ID,
    /// plant and password, the sequence number and the XML. Only the xml value is URL-encoded; the
    /// other values go in as they are.
    /// </summary>
    protected HttpContent GenerateXmlPostData(string deliveryXML, string typeid, string seqnum)
    {
        Encoding isoEncoding = Encoding.GetEncoding("ISO-8859-1");

        UserDecriptor userDecriptor = ConfigurationManager.Instance.CurrentUser;


        StringBuilder sb = new StringBuilder();
        sb.Append(string.Format("{0}={1}&", "did", ConfigurationManager.Instance.DeviceID));
        sb.Append(string.Format("{0}={1}&", "typeid", typeid));
        sb.Append(string.Format("{0}={1}&", "userId", userDecriptor.userId));
        sb.Append(string.Format("{0}={1}&", "plantId", userDecriptor.plantId));
        sb.Append(string.Format("{0}={1}&", "seqnbr", seqnum));
        sb.Append(string.Format("{0}={1}&", "didpwd", userDecriptor.userpwd));

        // The XML becomes ISO-8859-1 bytes before encoding, so 'é' is sent as %E9 rather than the
        // UTF-8 %C3%A9, characters outside Latin-1 become '?', and spaces become '+'. The encoded
        // bytes are plain ASCII, so reading them back as a string gives the percent-encoded text.
        byte[] urlUserData = isoEncoding.GetBytes(deliveryXML);
        byte[] urlEncodedData2 = WebUtility.UrlEncodeToBytes(urlUserData, 0, urlUserData.Length);
        sb.Append(string.Format("{0}={1}&", "xml", isoEncoding.GetString(urlEncodedData2, 0, urlEncodedData2.Length)));

        // The body keeps a trailing '&' after the xml field and declares the ISO-8859-1 charset,
        // matching how the XML was encoded.
        return new StringContent(sb.ToString(), isoEncoding, "application/x-www-form-urlencoded");
    }

    /// <summary>
    /// Builds the image upload form body; resourceType only selects which Base64 string of
    /// imageUploadData goes into the ImageData field.
    /// </summary>
    public HttpContent GenerateImagePostData(ImageUploadData imageUploadData, string resourceType = "Image")
    {
        UserDecriptor userDecriptor = ConfigurationManager.Instance.CurrentUser;

        StringBuilder sb = new StringBuilder();

        sb.Append(string.Format("{0}={1}&", "DeviceId", ConfigurationManager.Instance.DeviceID));
        sb.Append(string.Format("{0}={1}&", "DeliveryNumber", imageUploadData.DeliveryNumber));
        sb.Append(string.Format("{0}={1}&", "userId", userDecriptor.userId));
        sb.Append(string.Format("{0}={1}&", "plantId", userDecriptor.plantId));

        switch (resourceType)
        {
            case "Image":
                // ImageData is Base64 text that is URL encoded, so '+' and '/' characters in it
                // survive form decoding on the server. It is the last field and has no
                // trailing '&'.
                sb.Append(string.Format("{0}={1}", "ImageData", WebUtility.UrlEncode(imageUploadData.ImageData)));
                break;
            // A receipt image is sent under the same ImageData key; only its source differs.
            case "ReceiptImage":
                sb.Append(string.Format("{0}={1}", "ImageData", WebUtility.UrlEncode(imageUploadData.ReceiptImageData)));
                break;
            // Any resourceType other than "ReceiptImage" sends the main delivery image.
            default:
                sb.Append(string.Format("{0}={1}", "ImageData", WebUtility.UrlEncode(imageUploadData.ImageData)));
                break;
        }

      

        // Unlike the transaction body, this one declares UTF-8; its content is already
        // percent-encoded ASCII.
        return new StringContent(sb.ToString(), Encoding.UTF8, "application/x-www-form-urlencoded");
    }

    /// <summary>
    /// Returns one (delivery XML, images) pair for each delivery queued for direct upload, or an
    /// empty list when there are none. A first pass fills in material numbers; a second pass builds
    /// the Deliver document for each delivery.
    /// </summary>
    public virtual List<Tuple<DeliveryUploadData, ImageUploadData>> SetDeliveryXMLData()
    {
        var deliveryData = new List<Tuple<DeliveryUploadData, ImageUploadData>>();

        List<Model.Delivery> deliveries = dataAccessManager.GetDirectDeliveryUpload().ToList();

        if (deliveries.Count == 0)
            return deliveryData;
        else
        {
            foreach (var delivery in deliveries)
            {
                if (delivery.delivery_status == "D")
                {
                    foreach (DeliveryItemActual item in delivery.DeliveryItemActual)
                    {
                        // Items with material_id 0 get an empty material number. A material that
                        // is not found leaves the stored material_number in place.
                        if (item.material_id != 0)
                        {
                            Material material = dataAccessManager.GetMaterialByID(item.material_id);
                            if (material is not null)
                            {
                                item.material_number = material.material_number;
                            }
                        }
                        else
                        {
                            item.material_number = "";
                        }
                    }
                }
            }
        }

        foreach (var delivery in deliveries)
        {
            // The user's plant and ID go into the document header, so a user change between
            // deliveries shows up in later documents.
            UserDecriptor userDecriptor = ConfigurationManager.Instance.CurrentUser;

            // These totals decide whether the Ships and Returns sections carry a Qty and item
            // arrays.
            float deliveredQuantity = 0;
            float receivedQuantity = 0;

            Deliver delivery_root = new Deliver();
            DeliverShips delivery_DDPtr = new DeliverShips();
            var del_item_Ship = new List<DeliverSerialsItem>();
            var del_item_Non_Ship = new List<DeliverNonSerialsItem>();
            DeliverReturns delivery_DRPtr = new DeliverReturns();
            var del_item_SerialReturns = new List<DeliverSerialsItem>();
            var del_item_NonSerialsReturns = new List<DeliverNonSerialsItem>();

            // Any status other than "D" is handled as a cancellation with a single placeholder
            // line. Only "C" is treated as cancelled further down, so another status ends with an
            // empty Ships section, because its total stays 0.
            if (delivery.delivery_status == "D")
            {
                foreach (DeliveryItemActual ddItem in delivery.DeliveryItemActual)
                {
                    // Items of type "i" become serial lines keyed by barcode, and everything else
                    // becomes a non-serial line.
                    if(ddItem.material_type == "i")
                    {
                        DeliverSerialsItem deliverItem = ConstructICCItem(ddItem);
                        if (ddItem.is_return == 1)
                        {
                            del_item_SerialReturns.Add(deliverItem);
                            receivedQuantity += Convert.ToSingle(ddItem.quantity_actual, CultureInfo.InvariantCulture);
                        }
                        else
                        {
                            del_item_Ship.Add(deliverItem);
                            deliveredQuantity += Convert.ToSingle(ddItem.quantity_actual, CultureInfo.InvariantCulture);
                        }

                    }
                    else
                    {
                        // For non-serial items, the batch and variable-volume strings stored for
                        // the material in this delivery can split one item into several lines.
                        DeliveryItemActual itemWithoutBatch = null;
                        string batchNumber = string.Empty;
                        string variableVolume = string.Empty;
                        BatchManagementDA batchManagementDA = new BatchManagementDA();
                        batchNumber = batchManagementDA.GetBatchNumberForNICC(ddItem.material_id, ddItem.delivery_id);
                        variableVolume = batchManagementDA.GetVariableVolumeForNICC(ddItem.material_id, ddItem.delivery_id);
                        // Only delivered items are split. A return always goes out as one line
                        // under Returns.
                        if(ddItem.is_return == 0)
                        {
                            if(!string.IsNullOrEmpty(variableVolume) || !string.IsNullOrEmpty(batchNumber))
                            {
                                if(!string.IsNullOrEmpty(variableVolume))
                                {
                                    // Entries are separated by ';', and the loop stops one short
                                    // of the last element, so a trailing ';' is expected.
                                    // "5.5,2;3.0,1;" splits into three elements, and the first two
                                    // become lines with volumes 5.5 and 3.0 and quantities "2" and
                                    // "1".
                                    var variableVolumeItems = variableVolume.Split(';').ToList();
                                    if (variableVolumeItems.Count > 0)
                                    {
                                        for (var i = 0; i < variableVolumeItems.Count - 1; i++)
                                        {
                                            itemWithoutBatch = new DeliveryItemActual();
                                            itemWithoutBatch = PrepareDataForBatch(Convert.ToString(variableVolumeItems[i]), ddItem, false);
                                            DeliverNonSerialsItem nonSerial = ConstructNICCItem(itemWithoutBatch, delivery.delivery_status);
                                            if (nonSerial is not null)
                                            {
                                                del_item_Non_Ship.Add(nonSerial);
                                                deliveredQuantity += Convert.ToSingle(itemWithoutBatch.quantity_actual, CultureInfo.InvariantCulture);
                                            }
                                        }
                                    }
                                }
                                // Batch entries are handled the same way and add further lines. An
                                // item that has both strings therefore produces lines from each.
                                if (!string.IsNullOrEmpty(batchNumber))
                                {
                                    var batchnumberItems = batchNumber.Split(';').ToList();
                                    if (batchnumberItems.Count > 0)
                                    {
                                        for (var i = 0; i < batchnumberItems.Count - 1; i++)
                                        {
                                            itemWithoutBatch = new DeliveryItemActual();
                                            itemWithoutBatch = PrepareDataForBatch(Convert.ToString(batchnumberItems[i]), ddItem, true);
                                            DeliverNonSerialsItem nonSerial = ConstructNICCItem(itemWithoutBatch, delivery.delivery_status);
                                            if (nonSerial is not null)
                                            {
                                                del_item_Non_Ship.Add(nonSerial);
                                                deliveredQuantity += Convert.ToSingle(itemWithoutBatch.quantity_actual, CultureInfo.InvariantCulture);
                                            }
                                        }
                                    }
                                }
                                // Once either string is present, the split lines replace the item
                                // itself, so the item's own quantity_actual is not added to the
                                // total.
                                continue;
                            }
                        }

                        // Unsplit delivered items and all returns are added whole. Returns count
                        // toward receivedQuantity and the Returns section.
                        DeliverNonSerialsItem deliverItem = ConstructNICCItem(ddItem, delivery.delivery_status);
                        if (ddItem.is_return == 1)
                        {
                            del_item_NonSerialsReturns.Add(deliverItem);
                            receivedQuantity += Convert.ToSingle(ddItem.quantity_actual, CultureInfo.InvariantCulture);
                        }
                        else
                        {
                            del_item_Non_Ship.Add(deliverItem);
                            deliveredQuantity += Convert.ToSingle(ddItem.quantity_actual, CultureInfo.InvariantCulture);
                        }
                    }
                }
            }
            else
            {
                // The placeholder line is "DELIVERY CANCELLED" with quantity "0". Its date and
                // time come from the delivery date that is passed on below.
                DeliveryItemActual ddItem = new DeliveryItemActual();

                ddItem.material_number = "DELIVERY CANCELLED";
                ddItem.quantity_actual = "0";
                ddItem.is_return = 0;
                ddItem.is_scanned = 0;

                DeliverNonSerialsItem deliverItem = ConstructNICCItem(ddItem, delivery.delivery_status, Convert.ToDateTime(delivery.delivery_date));
                del_item_Non_Ship.Add(deliverItem);
                deliveredQuantity += Convert.ToSingle(ddItem.quantity_actual);
            }

            // Header fields other than plant, user, delivery number and sequence are fixed values
            // for this transaction type.
            delivery_root.Version = CommonBase.VersionNumber;
            delivery_root.Plant = userDecriptor.plantId;
            delivery_root.AutoLU = "N";
            delivery_root.Typeid = "2122";
            delivery_root.DelNbrScanned = "N";
            delivery_root.UserId = userDecriptor.userId;
            delivery_root.DeliveryNbr = delivery.delivery_number;

            int seqNbr = delivery.sequence_number;
            // The sequence number is padded to at least three digits (7 → "007", 1234 stays
            // "1234") and appended to the device ID. The padded text also goes on as the upload's
            // sequence number.
            string seqNbrText = seqNbr.ToString().PadLeft(3, '0');
            delivery_root.Sequence = ConfigurationManager.Instance.DeviceID + seqNbrText;

            // A cancelled delivery sends only the placeholder non-serial line, with no Qty.
            if (delivery.delivery_status == "C")
            {
                delivery_DDPtr.NonSerials = del_item_Non_Ship.ToArray();
                delivery_root.Ships = delivery_DDPtr;
            }
            else
            {
                // Quantities use three decimals in invariant culture, so 12.5 becomes "12.500".
                // With no delivered quantity, Ships is still set but stays empty.
                if (deliveredQuantity > 0)
                {
                    delivery_DDPtr.Qty = deliveredQuantity.ToString("F3", CultureInfo.InvariantCulture);
                    delivery_DDPtr.Serials = del_item_Ship.ToArray();
                    delivery_DDPtr.NonSerials = del_item_Non_Ship.ToArray();
                    delivery_root.Ships = delivery_DDPtr;
                }
                else
                {
                    delivery_root.Ships = delivery_DDPtr;
                }
            }

            // Returns follow the same rule: filled only when something was received, otherwise an
            // empty Returns element.
            if (receivedQuantity > 0)
            {
                delivery_DRPtr.Qty = receivedQuantity.ToString("F3", CultureInfo.InvariantCulture);
                delivery_DRPtr.NonSerials = del_item_NonSerialsReturns.ToArray();
                delivery_DRPtr.Serials = del_item_SerialReturns.ToArray();
                delivery_root.Returns = delivery_DRPtr;
            }
            else
            { 
                delivery_root.Returns = delivery_DRPtr;
            }

            // The XML is serialized right away, so later changes to delivery_root do not affect
            // the upload data.
            var deliveryUploadData = new DeliveryUploadData(ConstructDeliveryXML(delivery_root), delivery.id, -1, seqNbrText, delivery.delivery_number);
            // Both images are looked up by the delivery's database id and are empty strings when
            // none is stored.
            deliveryData.Add(new Tuple<DeliveryUploadData, ImageUploadData>(deliveryUploadData, new ImageUploadData(GetImageData(delivery.id), delivery.delivery_number,GetReceiptImage(delivery.id))));
        }

        return deliveryData;
    }

    /// <summary>
    /// Returns the delivery's stored "Image" resource as Base64, or "" when there is none.
    /// </summary>
    public string GetImageData(int id)
    {
        var imageData = "";
        var image = dataAccessManager.GetResourceByID(id, "Image");
        if (image is not null)
        {
            imageData = Convert.ToBase64String(image.resource_object);
        }
        return imageData;
    }

    /// <summary>
    /// Same as GetImageData for the "ReceiptImage" resource.
    /// </summary>
    public string GetReceiptImage(int id)
    {
        var receiptImage = dataAccessManager.GetResourceByID(id, "ReceiptImage");
        if (receiptImage is not null)
        {
            return Convert.ToBase64String(receiptImage.resource_object);
        }
        return string.Empty;
    }

    /// <summary>
    /// Builds a non-serial XML line from an item. For cancelled deliveries the event date and time
    /// come from cancelledDateTime instead of the item's time stamp, and the manual-entry flag is
    /// left unset.
    /// </summary>
    DeliverNonSerialsItem ConstructNICCItem(DeliveryItemActual ddItem, string deliveryStatus, DateTime? cancelledDateTime = null)
    {
        string dateOfEvent = "";
        string timeOfEvent = "";
        DeliverNonSerialsItem deliverItem = new DeliverNonSerialsItem();
        deliverItem.Qty = ddItem.quantity_actual;
        // Returns carry no batch number or variable volume.
        if (ddItem.is_return == 0)
        {
            deliverItem.BatchNumber = ddItem.batch_number;
            // variable_volume is written with three decimals in invariant culture, so 2 becomes
            // "2.000".
            deliverItem.VariableVolume = Convert.ToSingle(ddItem.variable_volume, CultureInfo.InvariantCulture).ToString("F3",
                CultureInfo.InvariantCulture);
        }

        if (ddItem.is_empty == 0)
            deliverItem.Empty = "N";
        else
            deliverItem.Empty = "Y";

        // With AskForProductCode set to "Yes", an item with no material number gets eighteen zeros
        // as its gas code. In both branches an unknown material is left-padded to 18 digits ("123"
        // becomes fifteen zeros then 123), and known materials are sent as they are.
        if (ConfigurationManager.Instance.checkByKeyInSection("DeliverCylinder", "AskForProductCode") == "Yes")
        {
            if (String.IsNullOrEmpty(ddItem.material_number))
            {
                deliverItem.GasCode = string.Empty.PadLeft(18, '0');
            }
            else
            {
                var material = dataAccessManager.GetMaterial(ddItem.material_number);
                deliverItem.GasCode = (material is not null && material.is_unknown_material == 1) ? ddItem.material_number.PadLeft(18, '0') : ddItem.material_number;
            }
        }
        else
        {
            // Without that setting, an item with no material number leaves GasCode unset.
            if (!string.IsNullOrEmpty(ddItem.material_number))
            {
                var material = dataAccessManager.GetMaterial(ddItem.material_number);
                deliverItem.GasCode = (material is not null && material.is_unknown_material == 1) ? ddItem.material_number.PadLeft(18, '0') : ddItem.material_number;
            }
        }

        // A cancelled delivery without a date leaves both the date and the time as empty strings.
        if (deliveryStatus != "C")
            dateOfEvent = Convert.ToDateTime(ddItem.time_stamp).ToString(CommonBase.Date);
        else
        {
            if (cancelledDateTime.HasValue)
                dateOfEvent = cancelledDateTime.Value.ToString(CommonBase.Date);
        }
        deliverItem.Dateofevent = dateOfEvent;

        // The time is hours, minutes, seconds and hundredths, so 14:05:09.37 becomes "14050937".
        if (deliveryStatus != "C")
            timeOfEvent = Convert.ToDateTime(ddItem.time_stamp).ToString("HHmmssff");
        else
        {
            if (cancelledDateTime.HasValue)
                timeOfEvent = cancelledDateTime.Value.ToString("HHmmssff");
        }
        deliverItem.Timeofevent = timeOfEvent;

        // A scanned item is marked "N" for manual entry, and anything else "Y".
        if (deliveryStatus != "C")
            deliverItem.Manualentered = ddItem.is_scanned == 1 ? "N" : "Y";

        // The %2B0000 text is literal here; it is not decoded before serialization.
        if (deliveryStatus != "C")
            deliverItem.UTC = CommonBase.LocalUTCOffset;
        else
            deliverItem.UTC = string.Format("{0}{1}", "%2B", "0000");

        deliverItem.Complaint = ddItem.complaintReasonCode;
        return deliverItem;
    }

    /// <summary>
    /// Builds a serial XML line from a scanned item. Batch and variable volume are looked up by
    /// material number and barcode rather than taken from the item.
    /// </summary>
    DeliverSerialsItem ConstructICCItem(DeliveryItemActual item)
    {
        string dateOfEvent = "";
        string timeOfEvent = "";
        DeliverSerialsItem deliverItem = new();
        BatchManagementDA batchManagementDA = new BatchManagementDA();

        // Callers in this class only pass items of type "i", so the barcode is always set as the
        // serial number.
        if (item.material_type == "i")
        {

            deliverItem.Serial = item.barcode;
        }

        var batchDetail = batchManagementDA.GetBatchDetailForMaterialWithBarcode(item.material_number, item.barcode);
        if (string.IsNullOrEmpty(batchDetail))
            deliverItem.BatchNumber = string.Empty;
        else
            deliverItem.BatchNumber = batchDetail;

        var variableDetail = batchManagementDA.GetVariableVolumeDetailForMaterialWithBarcode(item.material_number, item.barcode);
        // A missing variable volume stays an empty string, and a present one is reformatted to
        // three decimals.
        if (string.IsNullOrEmpty(variableDetail))
            deliverItem.VariableVolume = string.Empty;
        else
            deliverItem.VariableVolume = Convert.ToSingle(variableDetail, CultureInfo.InvariantCulture).ToString("F3",
                CultureInfo.InvariantCulture);

        var isTemperTagToken = Convert.ToDateTime(item.time_stamp);
        timeOfEvent = isTemperTagToken.ToString("HHmmssff");
        deliverItem.Timeofevent = timeOfEvent;

        if (item.is_empty == 0)
            deliverItem.Empty = "N";
        else
            deliverItem.Empty = "Y";

        isTemperTagToken = Convert.ToDateTime(item.time_stamp);
        dateOfEvent = isTemperTagToken.ToString(CommonBase.Date);
        deliverItem.Dateofevent = dateOfEvent;
        deliverItem.Manualentered = item.is_scanned == 1 ? "N" : "Y";
        deliverItem.UTC = CommonBase.LocalUTCOffset;
        deliverItem.Complaint = item.complaintReasonCode;

        // The barcode is lower-cased and tested against each stored temp-tag prefix. A match sets
        // IsTempTag to "Y", and otherwise the field stays unset.
        if (dataAccessManager.GetTempTagDefaultPrefixes().Any(item.barcode.ToLower().StartsWith))
        {
            deliverItem.IsTempTag = "Y";
        }

        string prodCodeSize;
        prodCodeSize = string.Empty;
        // The product code size is only read when ProdCodeFixed is "Yes". int.Parse throws if the
        // configured size is not a number.
        if (ConfigurationManager.Instance.checkByKeyInSection("EnterCylinder", "ProdCodeFixed", "Yes"))
        {
            prodCodeSize = ConfigurationManager.Instance.checkByKeyInSection("EnterCylinder", "ProdCodeSize");
        }

        // An empty material number gives a string of zeros, 18 long when no size is configured. A
        // size of "10" with an unknown material "123" gives "0000000123". Known materials, or any
        // material when no size is set, are sent unpadded.
        if (string.IsNullOrEmpty(item.material_number))
        {
            deliverItem.GasCode = string.Empty.PadLeft(string.IsNullOrEmpty(prodCodeSize) ? 18 : int.Parse(prodCodeSize), '0');
        }
        else
        {
            var material = dataAccessManager.GetMaterial(item.material_number);
            deliverItem.GasCode = (!string.IsNullOrEmpty(prodCodeSize) && material is not null && material.is_unknown_material == 1) ? item.material_number.PadLeft(int.Parse(prodCodeSize), '0') : item.material_number;
        }
        return deliverItem;
     }

    /// <summary>
    /// Serializes an object to indented XML with no declaration through an ISO-8859-1 string
    /// writer. Callers can pass attribute overrides to rename or reshape elements.
    /// </summary>
    protected string ConstructDeliveryXML<T>(T shippmentXML, XmlAttributeOverrides overrides = null)
    {
        XmlSerializer x = new XmlSerializer(typeof(T), overrides);

        using (var sww = new AnyEncodingStringWriter(Encoding.GetEncoding("ISO-8859-1")))
        {
            using (var xw = XmlWriter.Create(sww, new XmlWriterSettings
            {
                Indent = true,
                OmitXmlDeclaration = true
            }))
            {
                // The single empty namespace keeps the serializer from adding xmlns:xsi and
                // xmlns:xsd attributes to the root.
                x.Serialize(xw, shippmentXML, new XmlSerializerNamespaces(new[] { XmlQualifiedName.Empty }));
            }
            return sww.ToString();
        }
    }

    /// <summary>
    /// Serializes a memo object, then reparses it with XDocument so the declaration can be removed.
    /// XDocument.ToString also returns the XML indented.
    /// </summary>
    protected string TripDeliveryConstructMemoXML<T>(T memoXML)
    {
        XmlSerializer x = new XmlSerializer(typeof(T));
        StringWriter sww = new StringWriter();

        XmlSerializerNamespaces ns = new XmlSerializerNamespaces();
        ns.Add("", "");

        x.Serialize(sww, memoXML, ns);

        XDocument doc = XDocument.Parse(sww.ToString());
        doc.Declaration = null;
        return doc.ToString();
    }

    /// <summary>
    /// Builds the log upload form body. The file name and file text are URL-encoded, didpwd is sent
    /// empty, and isReset becomes 1 or 0.
    /// </summary>
    public HttpContent GenerateLogFilePostData(string fileName, string fileText, bool isReset)
    {
        UserDecriptor userDecriptor = ConfigurationManager.Instance.CurrentUser;
        StringBuilder sb = new StringBuilder();

        sb.Append(string.Format("{0}={1}&", "version", CommonBase.VersionNumber));
        sb.Append(string.Format("{0}={1}&", "did", ConfigurationManager.Instance.DeviceID));
        sb.Append(string.Format("{0}={1}&", "didpwd", ""));
        sb.Append(string.Format("{0}={1}&", "userId", userDecriptor.userId));
        sb.Append(string.Format("{0}={1}&", "plantId", userDecriptor.plantId));
        sb.Append(string.Format("{0}={1}&", "fileName", WebUtility.UrlEncode(fileName)));
        sb.Append(string.Format("{0}={1}&", "isReset", Convert.ToInt32(isReset)));
        sb.Append(string.Format("{0}={1}&", "fileData", WebUtility.UrlEncode(fileText)));

        return new StringContent(sb.ToString(), Encoding.UTF8, "application/x-www-form-urlencoded");
    }

    /// <summary>
    /// The log upload endpoint is the same for every backend type.
    /// </summary>
    public string MakeLogFileUploadURL()
    {
        try
        {
            system backend = ConfigurationManager.Instance.ConfiguredBackend;
            UriBuilder uriBuilder;

            uriBuilder = new UriBuilder();
            if (backend.usehttps == "1")
                uriBuilder.Scheme = "https";

            uriBuilder.Host = backend.host;
            uriBuilder.Port = Convert.ToInt32(backend.port);
            uriBuilder.Path = backend.path + "/SendFile.asmx/RequestSendFile";

            return uriBuilder.Uri.ToString();
        }
        catch (Exception ex)
        {
            throw ex;
        }
    }

    /// <summary>
    /// Reinitializes data access before reading, so each call works with fresh data access objects.
    /// </summary>
    public List<Trip> GetAllTrip()
    {
        asyncDBAccessInit();
        return dataAccessManager.GetAllTrip();
    }

    /// <summary>
    /// Delegates to the static DataAccessManager method.
    /// </summary>
    public static async Task DeleteConfigurableFormType()
    {
        await DataAccessManager.DeleteConfigurableFormType();
    }

    /// <summary>
    /// One line of a non-serial item split by batch or variable volume: a copy of the item with
    /// the part's value ("value,quantity") as its batch number (isBatch) or variable volume, and
    /// the part's quantity as actual quantity.
    /// </summary>
    private DeliveryItemActual PrepareDataForBatch(string part, DeliveryItemActual item, bool isBatch)
    {
        // A part with no comma keeps the item's own quantity, so "B7" gives batch "B7" with the
        // original quantity_actual.
        string[] values = part.Split(',');
        // Fields not listed here, such as is_scanned and complaintReasonCode, keep the new
        // object's defaults rather than the item's values.
        var line = new DeliveryItemActual
        {
            pk = item.pk,
            material_id = item.material_id,
            delivery_id = item.delivery_id,
            material_number = item.material_number,
            material_type = item.material_type,
            is_return = item.is_return,
            is_empty = item.is_empty,
            batch_number = item.batch_number,
            variable_volume = item.variable_volume,
            time_stamp = item.time_stamp
        };
        if (isBatch)
        {
            line.batch_number = values[0];
        }
        else
        {
            // A variable volume that is not a number in invariant format makes Convert.ToSingle
            // throw FormatException.
            line.variable_volume = Convert.ToSingle(values[0], CultureInfo.InvariantCulture);
        }
        line.quantity_actual = values.Length > 1 ? values[1] : item.quantity_actual;
        return line;
    }
}
