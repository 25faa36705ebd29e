using System;
using System.IO;
using System.Linq;
using Xunit;

namespace LiMANG.Tests.Jobs
{
    /// <summary>
    /// Issue 14's cryo batch job, driven at the launcher from the home menu of a plant operator
    /// logged in on a new device.
    /// </summary>
    public sealed class CryoBatchTests : IDisposable
    {
        private readonly JobsHost host = new JobsHost();

        public void Dispose()
        {
            host.Dispose();
        }

        // Save with no expiry date shows the app's message; the batch confirmed with its expiry
        // date is saved as the one CryoBatch row and the screen returns to the home menu.
        [Fact]
        public void ConfirmedCryoBatchIsSavedWithItsExpiryDate()
        {
            var login = JobsHost.LogIn("PLANTOP1", "Filling!7", "1000");
            var screens = host.Launch(login.Concat(new[] {
                "tap Cryo batch", "type cryOldBatchNo CRY-2027-01", "type cryConfirmBatchNo CRY-2027-01", "tap btnSave", "press OK",
                "tap dateTimePicker", "type datePicker 2027-03-31", "press OK",
                "tap cnfmexpdateTimePicker", "type datePicker 2027-03-31", "press OK", "tap btnSave" }).ToArray()).Skip(login.Length + 1).ToArray();

            Assert.Contains("== CryoBatchActivity ==", screens[0]);
            Assert.Contains("All fields are mandatory.", screens[3]);
            Assert.Contains("== HomeActivity ==", screens[11]);
            Assert.Contains("toast: Data saved successfully.", screens[11]);
            using var db = new SQLite.SQLiteConnection(Path.Combine(host.AppFiles, "DB", "ng_global.db"));
            Assert.Equal("CRY-2027-01|03/31/2027", db.ExecuteScalar<string>("SELECT batch_number || '|' || batch_expiry_date FROM Batch WHERE batch_type = 'CryoBatch'"));
        }
    }
}
