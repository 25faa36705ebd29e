using System;
using System.IO;
using System.Linq;
using Xunit;

namespace LiMANG.Tests.Jobs
{
    /// <summary>
    /// Issue 14's customer inventory (customer blind audit) job, driven at the launcher from the
    /// home menu of a plant operator logged in on a new device.
    /// </summary>
    public sealed class CustomerInventoryTests : IDisposable
    {
        private readonly JobsHost host = new JobsHost();

        public void Dispose()
        {
            host.Dispose();
        }

        // No customer number and an unknown barcode show the app's messages; the typed customer's
        // scanned cylinders are counted in the local database and the audit goes on to its
        // finalisation.
        [Fact]
        public void ScannedCylindersOfTheCustomerAreCountedUpToFinalisation()
        {
            var login = JobsHost.LogIn("PLANTOP1", "Filling!7", "1000");
            var screens = host.Launch(login.Concat(new[] {
                "tap Customer inventory", "tap btnContinue",
                "type txtCustomerNumber C-10001", "type txtCustomerName Metallbau Krause GmbH", "type txtCustomerAddress Billstrasse 88", "type txtPostalCode 20539", "tap btnContinue",
                "scan HA000101", "scan HA000102", "scan XX999", "tap imgBtnContinue" }).ToArray()).Skip(login.Length + 1).ToArray();

            Assert.Contains("Please enter the customer number.", screens[1]);
            Assert.Contains("== ProcessingGen5Audit ==", screens[6]);
            Assert.Contains("toast: The barcode must have 8 or 10 characters.", screens[9]);
            Assert.Contains("== FinalizeAudit ==", screens[10]);
            Assert.Contains("txtCustomerNumber: TextView \"C-10001\"", screens[10]);
            using var db = new SQLite.SQLiteConnection(Path.Combine(host.AppFiles, "DB", "ng_global.db"));
            Assert.Equal("HA000101,HA000102", db.ExecuteScalar<string>("SELECT group_concat(barcode) FROM (SELECT barcode FROM InventoryItem ORDER BY barcode)"));
        }
    }
}
