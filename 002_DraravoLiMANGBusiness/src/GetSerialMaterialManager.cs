/*
 * Sends a list of barcodes to the configured backend's serial material web service and turns the
 * reply into a LoadResponse. InitiateSerialMaterialSAPSync builds a form-encoded body with
 * GenerateXmlPostData. That body embeds the XML from GenerateXMLData, which is serialized by the
 * inherited ConstructDeliveryXML. It then resolves the endpoint with GetSerialMaterialURL and
 * posts through IntegrationManager. The user, device and backend values are read from
 * ConfigurationManager.Instance at call time, so they must be set before a sync starts.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;
using System.Xml.Serialization;
using Draravo.LiMA_NG.Common;
using Draravo.LiMA_NG.Integration;
using Draravo.LiMA_NG.Model;

namespace Draravo.LiMA_NG.Business
{
    public class GetSerialMaterialManager : CoreDeliveryProcess
    {
        public async Task<SerialMaterialResponse> InitiateSerialMaterialSAPSync(
            SerialMaterialRequest serialMaterialRequest)
        {
            // Starts as an empty LoadResponse so that a failed call still returns a non-null
            // Response.
            LoadResponse serialMatResponse = new LoadResponse();
            HttpContent httpContent = GenerateXmlPostData(serialMaterialRequest);
            string syncServerURL = GetSerialMaterialURL();
            HttpResponseMessage httpResponse = await new IntegrationManager().PostUrl(syncServerURL, httpContent);
            // Only a 2xx status leads to deserialization. Any other status returns
            // IsSAPSynchronized false with the empty response. A body that is not valid
            // LoadResponse XML makes Deserialize throw rather than return false.
            if (httpResponse.IsSuccessStatusCode)
            {
                using (TextReader reader = new StringReader(await httpResponse.Content.ReadAsStringAsync()))
                {
                    serialMatResponse = (LoadResponse)new XmlSerializer(typeof(LoadResponse)).Deserialize(reader);
                }

                return new SerialMaterialResponse {Response = serialMatResponse, IsSAPSynchronized = true};
            }
            return new SerialMaterialResponse {Response = serialMatResponse, IsSAPSynchronized = false};
        }

        public string GenerateXMLData(SerialMaterialRequest serialMaterialRequest)
        {
            // The list is always created, so a null request, null Barcodes or an empty list still
            // yields XML for an empty SerialBarcodes rather than null.
            var serialBarcodes = new SerialBarcodes {Barcodes = new List<SerialBarcode>()};
            if (serialMaterialRequest != null && serialMaterialRequest.Barcodes != null &&
                serialMaterialRequest.Barcodes.Count > 0)
            {
                foreach (var barcode in serialMaterialRequest.Barcodes)
                {
                    // Each barcode string is wrapped unchanged and in input order, and duplicates
                    // are kept.
                    serialBarcodes.Barcodes.Add(new SerialBarcode {BarcodeNo = barcode});
                }
            }

            return ConstructDeliveryXML(serialBarcodes);
        }

        private HttpContent GenerateXmlPostData(SerialMaterialRequest serialMaterialRequest)
        {
            var curUser = ConfigurationManager.Instance.CurrentUser;
            // FormUrlEncodedContent percent-encodes every value, so the XML travels as plain text
            // inside the clientXML field. localTime uses 24-hour HHmmss, so 14:05:09 is sent as
            // "140509".
            var toFormUrlEncoded = new FormUrlEncodedContent(new[]
            {
                new KeyValuePair<string, string>("clientXML", GenerateXMLData(serialMaterialRequest)),
                new KeyValuePair<string, string>("version", CommonBase.VersionNumber),
                new KeyValuePair<string, string>("did",
                    ConfigurationManager.Instance.DeviceID),
                new KeyValuePair<string, string>("didpwd", curUser.userpwd),
                new KeyValuePair<string, string>("userId", curUser.userId),
                new KeyValuePair<string, string>("plantId", curUser.plantId),
                new KeyValuePair<string, string>("ReferenceType", "X"),
                new KeyValuePair<string, string>("localDate", DateTime.Now.ToString(CommonBase.Date)),
                new KeyValuePair<string, string>("localTime", DateTime.Now.ToString("HHmmss"))
            });
            return toFormUrlEncoded;
        }

        private string GetSerialMaterialURL()
        {
            try
            {
                var backEnd = ConfigurationManager.Instance.ConfiguredBackend;
                var uriBuilder = new UriBuilder();
                // Any value other than "1" leaves the UriBuilder default scheme, which is http.
                if (backEnd.usehttps == "1")
                {
                    uriBuilder.Scheme = "https";
                }
                uriBuilder.Host = backEnd.host;
                // A non-numeric port string makes Convert.ToInt32 throw FormatException.
                uriBuilder.Port = Convert.ToInt32(backEnd.port);
                uriBuilder.Path = backEnd.path + "/GetSerialMaterial.asmx/RequestSerialMaterial";
                return uriBuilder.Uri.ToString();
            }
            catch (Exception e)
            {
                throw e;
            }
        }
    }
}
