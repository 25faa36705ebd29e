/*
 * Builds a UGC record for a scanned barcode from the current user and plant, the application
 * version, the local date and time and the UTC offset. It serializes the record to XML and uploads
 * it through the active server manager. SendUGCdata is the entry point and returns the upload
 * result.
 */
using Draravo.LiMA_NG.Common;
using Draravo.LiMA_NG.HardwareAbstraction;
using Draravo.LiMA_NG.Model;
using System;
using System.Xml.Serialization;
using System.Threading.Tasks;

namespace Draravo.LiMA_NG.Business.Process
{
    public class UGCProcess:CoreDeliveryProcess
    {
        private string SetUGCXMLData(string barcode)
        {
            UserDecriptor userIDAndPlantCodeFromLicensing = ConfigurationManager.Instance.CurrentUser;
            UGCModel uGCModel = new UGCModel()
            {
                Version = CommonBase.VersionNumber,
                UserId = userIDAndPlantCodeFromLicensing.userId,
                PlantCode = userIDAndPlantCodeFromLicensing.plantId,
                TransactionDate = DateTime.Now.ToString("yyyy-MM-dd"),
                TransactionTime = DateTime.Now.ToString("HH:mm:ss"),
                Barcode = barcode
            };
            uGCModel.UTCOffset = CommonBase.LocalUTCOffset;
            var uGChRootName = new XmlAttributeOverrides();

            // Only a LiMA5 backend renames the XML root to "UGC"; other backends keep the default
            // root for UGCModel.
            if (ConfigurationManager.Instance.ConfiguredBackendType.IsLiMA5)
            {
                uGChRootName.Add(typeof(UGCModel), new XmlAttributes
                {
                    XmlRoot = new XmlRootAttribute { ElementName = "UGC" }
                });
            }

            string listXml = ConstructDeliveryXML(uGCModel, uGChRootName);

            return listXml;
        }

        public async Task<bool> SendUGCdata(string barcode)
        {
            string xmlString = SetUGCXMLData(barcode);
            return await ServerManagerFactory.Instance.Manager.UploadUGC(xmlString);
        }

    }
}
