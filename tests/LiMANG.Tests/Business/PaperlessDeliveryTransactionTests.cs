using System;
using System.IO;
using System.Threading.Tasks;
using Draravo.LiMA_NG.Business;
using Draravo.LiMA_NG.Business.Transaction;
using Draravo.LiMA_NG.DataAccess;
using Draravo.LiMA_NG.Model;
using Xunit;

namespace LiMANG.Tests.Business
{
    // The paperless delivery's upload (2124) of a delivery of DRIVER3's trip 7500 from the backend
    // stand-in: a shipped non-ICC item with a batch is shipped as its batch lines.
    [Collection(BusinessCollection.Name)]
    public class PaperlessDeliveryTransactionTests
    {
        private readonly BusinessDevice device;

        public PaperlessDeliveryTransactionTests(BusinessDevice device)
        {
            this.device = device;
            // The fixture is shared across the collection, so this login replaces DRIVER1 and
            // stays in effect for later tests.
            device.LogIn("DRIVER3", "1000");
        }

        [Fact]
        public async Task ShippedBatchItemIsInThePaperlessUpload()
        {
            // A fresh folder means the single 2124 file found below can only be this test's
            // upload.
            string folder = device.NewTransactionFolder();
            await ServerManagerFactory.Instance.Manager.DownloadTrip(TripRequestType.SpecificTrip, "7500", true, true);
            var dataAccess = new DataAccessManager();
            dataAccess.UpsertMaterial(new Material { id = 100050, material_number = "100050", material_type = "01" });
            dataAccess.UpsertDeliveryItemActual(new DeliveryItemActual
            {
                id = dataAccess.GetPrimaryKeyValue(nameof(DeliveryItemActual)) + 1,
                delivery_id = dataAccess.GetDirectDeliveryDetailsForUpload("0080007511").id,
                material_id = 100050,
                material_type = "n",
                barcode = string.Empty,
                batch_number = "B2025-075",
                is_return = 0,
                quantity_actual = "2",
                time_stamp = DateTime.Now.ToString()
            });

            // The delivery is read again here so that the upload includes the item just added.
            await TransactionManager.Instance.GenerateTransaction(TransactionManager.TransactionType.PaperlessDelivery, dataAccess.GetDirectDeliveryDetailsForUpload("0080007511"));

            string upload = File.ReadAllText(Assert.Single(Directory.GetFiles(folder, "2124_*")));
            // (.|\n) lets the match span lines: the Ships total of 2.000 must be followed by a
            // line with Qty 2.000 for material 100050.
            Assert.Matches("<Ships Qty=\"2.000\">(.|\\n)*Qty=\"2.000\" GasCode=\"100050\"", upload);
        }
    }
}
