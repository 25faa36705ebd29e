using System;
using System.IO;
using System.Linq;
using Xunit;

namespace LiMANG.Tests.Jobs
{
    /// <summary>
    /// Issue 14's cross dock job, driven at the launcher from the home menu of a plant operator
    /// logged in on a new device.
    /// </summary>
    public sealed class CrossDockTests : IDisposable
    {
        private readonly JobsHost host = new JobsHost();

        public void Dispose()
        {
            host.Dispose();
        }

        // Scanned cylinders are loaded on the cross-dock delivery in the local database, a barcode
        // of the wrong length shows the app's message, and the synchronisation with SAP ends the
        // scanning.
        [Fact]
        public void ScannedCylindersAreLoadedOnTheCrossDockDelivery()
        {
            var login = JobsHost.LogIn("PLANTOP1", "Filling!7", "1000");
            var screens = host.Launch(login.Concat(new[] {
                "tap Cross dock", "scan HA000101", "scan HA000102", "scan XX999", "tap btnContinue", "press Yes" }).ToArray()).Skip(login.Length + 1).ToArray();

            Assert.Contains("Loaded items: 2", screens[2]);
            Assert.Contains("toast: The barcode must have 8 or 10 characters.", screens[3]);
            Assert.Contains("Do you want to get the TDG information from SAP?", screens[4]);
            Assert.DoesNotContain("btnScan", screens[5]);
            using var db = new SQLite.SQLiteConnection(Path.Combine(host.AppFiles, "DB", "ng_global.db"));
            Assert.Equal("HA000101,HA000102", db.ExecuteScalar<string>(
                "SELECT group_concat(barcode) FROM (SELECT a.barcode FROM DeliveryItemActual a JOIN Delivery d ON d.id = a.delivery_id WHERE d.delivery_number = 'CROSS_DOCK' ORDER BY a.barcode)"));
        }
    }
}
