using System;
using System.IO;
using System.Linq;
using Xunit;

namespace LiMANG.Tests.Jobs
{
    /// <summary>
    /// The single (retail) delivery job, driven at the launcher as a driver does it, against the
    /// backend stand-in's orders.
    /// </summary>
    public sealed class SingleDeliveryTests : IDisposable
    {
        private readonly JobsHost host = new JobsHost();

        public void Dispose()
        {
            host.Dispose();
        }

        // A number of the wrong length is refused with the app's message; the right one is
        // downloaded and stored, previewed with its customer and opened for processing, where an
        // unknown barcode is refused and finalising with nothing delivered is refused.
        [Fact]
        public void ADriverDownloadsADeliveryByNumberAndProcessesIt()
        {
            var screens = host.Launch(JobsHost.LogIn().Concat(new[]
            {
                "tap Single delivery", "type etDownloadNumber 80001001", "tap btnDownload",
                "type etDownloadNumber 0080001001", "tap btnDownload", "tap btnContinue",
                "scan ZZ999999", "press OK", "tap btnFinalize"
            }).ToArray()).Skip(JobsHost.LogIn().Length + 1).ToArray();

            Assert.Contains("== DeliveryDownload ==", screens[0]);
            Assert.Contains("The delivery number must have 10 characters.", screens[2]);
            Assert.Contains("== DeliveryCustomerPreview ==", screens[4]);
            Assert.Contains("Metallbau Krause GmbH", screens[4]);
            Assert.Contains("== SingleDeliveryProcessing ==", screens[5]);
            Assert.Contains("delivery_number: TextView \"0080001001\"", screens[5]);
            Assert.Contains("Invalid barcode.", screens[6]);
            Assert.Contains("There is no material in the delivery.", screens[8]);

            var database = Directory.GetFiles(host.AppFiles, "ng_global.db", SearchOption.AllDirectories).Single();
            using var connection = new SQLite.SQLiteConnection(database);
            Assert.Equal(3, connection.ExecuteScalar<int>("select count(*) from DeliveryItemPlanned i join Delivery d on d.id = i.delivery_id where d.delivery_number = ?", "0080001001"));
        }
    }
}
