using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Xml.Linq;
using Draravo.LiMA_NG.Common;
using Draravo.LiMA_NG.DataAccess;
using Draravo.LiMA_NG.Integration;
using Draravo.LiMA_NG.Model;

namespace Draravo.LiMA_NG.Business
{
    /// <summary>
    /// Base of the business processes: the local database through dataAccessManager, the backend
    /// addresses through URIGenerator, the download of server responses, printer layout checks and
    /// the load data of a trip.
    /// </summary>
    public partial class BusinessBase : URIGenerator
    {
        protected DataAccessManager dataAccessManager;

        public BusinessBase()
        {
            dataAccessManager = new DataAccessManager();
        }

        /// <summary>
        /// True while the device has a network connection.
        /// </summary>
        public static bool IsDeviceOnline
        {
            get { return IntegrationManager.IsDeviceOnline; }
        }

        /// <summary>
        /// True when any transaction table holds a row that was not sent yet.
        /// </summary>
        public static Task<bool> TransactionExist()
        {
            return DataAccessManager.TransactionExist();
        }

        /// <summary>
        /// Deletes the trips, deliveries and other transaction data of the last logged-in user.
        /// </summary>
        public void DeleteTransactions()
        {
            DataAccessManager.DeleteTransactions();
        }

        /// <summary>
        /// The id of the language with the given upper-case code, or null when none matches.
        /// </summary>
        public static Task<string> FindLanguageByCode(string code)
        {
            return DataAccessManager.FindLanguageByCode(code);
        }

        /// <summary>
        /// True when a printer layout of the given type is stored: for NIPP requests the selected
        /// layout of that type, otherwise the one in the current user's language.
        /// </summary>
        public bool CheckforPrinterLayout(string templatetype, bool isNippRequest = false)
        {
            string languageCode = ConfigurationManager.Instance.CurrentUser.language?.language_code;
            return dataAccessManager.GetPrinterLayout(templatetype, languageCode, isNippRequest) != null;
        }

        /// <summary>
        /// True while the device has a network connection.
        /// </summary>
        public bool CheckForConnectivity()
        {
            return new IntegrationManager().CheckForConnectivity();
        }

        public bool IsExistingTrip(string tripNumber)
        {
            return dataAccessManager.IsExistingTrip(tripNumber);
        }

        /// <summary>
        /// Requests the given address and returns the server's answer as text.
        /// </summary>
        public async Task<string> DownloadTripData(Uri targetUrl)
        {
            return await new IntegrationManager().LaunchURLForUpdate(targetUrl);
        }

        /// <summary>
        /// Joins the pairs as key=value separated by '&amp;', with a trailing '&amp;'; nothing is
        /// escaped.
        /// </summary>
        public string makeQueryString(List<KeyValuePair<string, string>> nvc)
        {
            var sb = new StringBuilder();
            foreach (var pair in nvc)
            {
                if (sb.Length > 0)
                {
                    sb.Append("&");
                }
                sb.AppendFormat("{0}={1}", pair.Key, pair.Value);
            }
            sb.Append("&");
            return sb.ToString();
        }

        /// <summary>
        /// The address of the load data of a trip, for the device, user and plant logged in.
        /// </summary>
        public Uri MakeLoadDataURL(string tripNumber)
        {
            UserDecriptor user = ConfigurationManager.Instance.CurrentUser;
            Model.system system = ConfigurationManager.Instance.ConfiguredBackend;

            UriBuilder builder = BackendUriBuilder(system);
            builder.Path = system.path + "/" + CommonBase.ServerResponsePathForLoad;
            builder.Query = makeQueryString(new List<KeyValuePair<string, string>>
            {
                new KeyValuePair<string, string>("did", Uri.EscapeDataString(ConfigurationManager.Instance.DeviceID)),
                new KeyValuePair<string, string>("userId", Uri.EscapeDataString(user.userId)),
                new KeyValuePair<string, string>("currentplant", Uri.EscapeDataString(user.plantId)),
                new KeyValuePair<string, string>("tripNumber", Uri.EscapeDataString(tripNumber.PadLeft(10, '0')))
            });
            return builder.Uri;
        }

        /// <summary>
        /// Stores the load data answer: every element carrying a MaterialNumber attribute becomes
        /// one Load row of the trip (or of the delivery, when one is given) with its quantity,
        /// position and special conditions. Materials not stored locally are skipped.
        /// </summary>
        public async Task SaveLoadData(string dataString, string tripNumber = "", int deliveryId = 0)
        {
            await Task.Run(() =>
            {
                XDocument doc = XDocument.Parse(dataString);
                int tripId = string.IsNullOrEmpty(tripNumber) ? 0 : dataAccessManager.GetTripIdByShipmentNumber(tripNumber.PadLeft(10, '0'));
                foreach (XElement item in doc.Root.Descendants().Where(e => e.Attribute("MaterialNumber") != null))
                {
                    Material material = dataAccessManager.GetMaterial(CommonBase.GetTrimmedNumericString(item.Attribute("MaterialNumber").Value));
                    if (material == null)
                    {
                        NGLog.Logger().Warning("Load data names an unknown material " + item.Attribute("MaterialNumber").Value);
                        continue;
                    }
                    dataAccessManager.UpsertLoad(new Load
                    {
                        id = dataAccessManager.GetPrimaryKeyValue(nameof(Load)) + 1,
                        trip_id = tripId,
                        delivery_id = deliveryId,
                        material_id = material.id,
                        quantity = (int)Convert.ToDouble(item.Attribute("Quantity")?.Value ?? "0", System.Globalization.CultureInfo.InvariantCulture),
                        position = item.Attribute("Position")?.Value,
                        special_conditions = item.Attribute("SpecialConditions")?.Value
                    });
                }
            });
        }

        /// <summary>
        /// Downloads the load data of the trip, stores it and fills the trip's load items from its
        /// planned deliveries. False when the server sent nothing.
        /// </summary>
        public async Task<bool> ProcessLoadData(string tripNumber, int deliveryId)
        {
            string loadData = await DownloadTripData(MakeLoadDataURL(tripNumber));
            if (string.IsNullOrEmpty(loadData))
            {
                return false;
            }
            await SaveLoadData(loadData, tripNumber, deliveryId);
            int tripId = dataAccessManager.GetTripIdByShipmentNumber(tripNumber.PadLeft(10, '0'));
            dataAccessManager.deleteLoadData(tripId);
            dataAccessManager.UpserLoadData(tripId, ConfigurationManager.Instance.ConfiguredBackendType.IsNIPP);
            return true;
        }
    }
}
