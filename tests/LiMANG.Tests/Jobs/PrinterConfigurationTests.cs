using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Draravo.LiMA_NG.Droid;
using Xunit;

namespace LiMANG.Tests.Jobs
{
    /// <summary>
    /// The set-up jobs from the home screen's drawer of a driver logged in on a new device:
    /// the printer configuration and the ADR language selection.
    /// </summary>
    public sealed class PrinterConfigurationTests : IDisposable
    {
        private readonly JobsHost host = new JobsHost();

        public void Dispose()
        {
            host.Dispose();
        }

        private string Text(string name)
        {
            return XDocument.Load(Path.Combine(host.AppResources, "values", "strings.xml")).Root.Elements("string").Single(e => (string)e.Attribute("name") == name).Value;
        }

        private string[] AtHome(params string[] commands)
        {
            var screens = host.Launch(JobsHost.LogIn().Concat(commands).ToArray());
            Assert.Contains("== HomeActivity ==", screens[JobsHost.LogIn().Length]);
            return screens.Skip(JobsHost.LogIn().Length + 1).ToArray();
        }

        // A wrong address shows the app's message; the image-file printer's test page is an image
        // on the device, the Bluetooth printer's goes to its address, and the saved printer is
        // the one the screen shows again.
        [Fact]
        public void TestPagesPrintAndTheSavedPrinterIsKept()
        {
            var screens = AtHome("tap navigation_menu_settings", "pick spPrinterType 2", "type etPrinterAddress 00:11:22", "tap btnPrinterTest",
                "type etPrinterAddress 00:11:22:33:44:0A", "tap btnPrinterTest", "pick spPrinterType 0", "type etPrinterAddress 00:11:22:33:44:0B", "tap btnPrinterTest",
                "tap btnPrinterSave", "tap navigation_menu_settings");

            Assert.Contains(Text(nameof(Resource.String.PrinterAddressInvalid)), screens[3]);
            Assert.Single(Directory.GetFiles(Path.Combine(host.AppFiles, "Prints"), "*.png"));
            var bluetooth = Path.Combine(Path.GetDirectoryName(host.StoreFolder), "device", "bluetooth");
            Assert.Contains(Text(nameof(Resource.String.PrinterTestPageText)), File.ReadAllText(Path.Combine(bluetooth, "00-11-22-33-44-0B.bin")));
            Assert.Contains("== HomeActivity ==", screens[9]);
            Assert.Contains("spPrinterType: Spinner \"Toshiba B-EP\"", screens[10]);
            Assert.Contains("etPrinterAddress: EditText \"00:11:22:33:44:0B\"", screens[10]);
        }

        // Submit with no language shows the app's message; the language chosen is the ADR
        // report's layout marked selected in the local database.
        [Fact]
        public void ChosenAdrLanguageIsStored()
        {
            var screens = AtHome("tap navigation_menu_adr_languages", "tap btnSubmit", "pick adr_recycler_view 1", "tap btnSubmit");

            Assert.Contains(Text(nameof(Resource.String.select_language_error)), screens[1]);
            Assert.Contains("== HomeActivity ==", screens[3]);
            using var database = new SQLite.SQLiteConnection(Path.Combine(host.AppFiles, "DB", "ng_global.db"));
            Assert.Equal("DE", database.ExecuteScalar<string>("select language_code from PrinterLayout where layout_type = ? and is_selected = 1", "ADRReportNG"));
        }
    }
}
