using System;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Xml.Linq;
using LiMANG.Tests.Jobs;
using Xunit;

namespace LiMANG.Tests.Launcher
{
    /// <summary>
    /// The app started from MainActivity on a new device, against the backend stand-in, and driven as
    /// a person at the launcher drives it (the launcher in a process of its own).
    /// </summary>
    public sealed class StartPathTests : IDisposable
    {
        private readonly JobsHost host = new JobsHost();

        public void Dispose()
        {
            host.Dispose();
        }

        // Country selection, login with a wrong then the right password, the home menu's tiles as
        // the server's menu configuration names them for the user; the second start remembers the
        // country. The old app's folder on the device (a folder of files and a plain file) does not
        // stop the start: the folder's files move into the app's folder, the plain file stays.
        [Fact]
        public void ADriverChoosesTheCountryLogsInAndSeesTheHomeMenu()
        {
            var oldFolder = Path.Combine(host.DeviceFolder, "storage", "emulated", "0", "LiMA-NG");
            Directory.CreateDirectory(Path.Combine(oldFolder, "Transactions"));
            File.WriteAllText(Path.Combine(oldFolder, "Transactions", "notes.txt"), "old transactions");
            File.WriteAllText(Path.Combine(oldFolder, "readme.txt"), "old app");
            var screens = host.Launch("pick country_spinner 1", "tap deviceIdSubmitBtn", "type usernameInput DRIVER1", "type plantidInput 1000",
                "pick spinner1 1", "type passwordInput Wrong#Pass1", "tap buttonLogin", "press OK", "type passwordInput Cylinder#1", "tap buttonLogin");

            Assert.Contains("== CountrySelectActivity ==", screens[0]);
            Assert.True(File.Exists(Path.Combine(host.AppFiles, "Transactions", "notes.txt")));
            Assert.True(File.Exists(Path.Combine(oldFolder, "readme.txt")));
            Assert.Contains("== LoginActivity ==", screens[2]);
            Assert.Contains("== LoginActivity ==", screens[7]);
            Assert.Contains(Text("InvalidUserCredentials"), screens[7]);
            Assert.Contains("== HomeActivity ==", screens[10]);
            foreach (var label in MenuLabels("DRIVER1"))
            {
                Assert.Contains("textTitle: TextView \"" + label + "\"", screens[10]);
            }

            Assert.Contains("== LoginActivity ==", host.Launch()[0]);
        }

        private string Text(string name)
        {
            return XDocument.Load(Path.Combine(host.AppResources, "values", "strings.xml")).Root.Elements("string").Single(e => (string)e.Attribute("name") == name).Value;
        }

        /// <summary>The labels of the top items of the user's menu in the server's data.</summary>
        private static string[] MenuLabels(string user)
        {
            var data = Path.Combine(AppContext.BaseDirectory, "data");
            using var users = JsonDocument.Parse(File.ReadAllText(Path.Combine(data, "users.json")));
            var menuId = users.RootElement.EnumerateArray().Single(u => u.GetProperty("userName").GetString() == user).GetProperty("menuId").GetInt32();
            return XDocument.Load(Path.Combine(data, "menus.xml")).Root.Elements("Menu")
                .Single(m => (int)m.Attribute("Id") == menuId)
                .Elements("Item").Select(i => (string)i.Attribute("Label")).ToArray();
        }
    }
}
