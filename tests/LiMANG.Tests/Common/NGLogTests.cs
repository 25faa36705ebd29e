using System.IO;
using System.Linq;
using Draravo.LiMA_NG.Common;
using Xunit;

namespace LiMANG.Tests.Common
{
    // NGLog writes the app's log through Serilog's rolling file sink: one file per device and day
    // in the folder given, with the caller's place in each line.
    public class NGLogTests
    {
        [Fact]
        public void InitWritesTheDevicesDailyLogFileAtTheChosenLevel()
        {
            string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(folder);

            NGLog.Init(folder, "DEV42", "WARNING");
            NGLog.Logger().Information("not written below the warning level");
            NGLog.Logger().Warning("scanner {Id} lost", 7);
            NGLog.Close();

            string file = Directory.GetFiles(folder).Single();
            Assert.StartsWith("LNG-DEV42-", Path.GetFileName(file));
            string text = File.ReadAllText(file);
            Assert.Contains("[Warning] [NGLogTests.InitWritesTheDevicesDailyLogFileAtTheChosenLevel:", text);
            Assert.Contains("scanner 7 lost", text);
            Assert.DoesNotContain("not written", text);
            NGLog.SwitchLogLevel(Serilog.Events.LogEventLevel.Information);
            Directory.Delete(folder, true);
        }
    }
}
