using System;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Xml.Linq;
using Draravo.LiMA_NG.Droid;
using LiMANG.Launcher;
using LiMANG.StubServer;
using Xunit;

namespace LiMANG.Tests.Launcher
{
    /// <summary>
    /// The app on the Android stand-in holds the process's host and app state, so its tests run
    /// alone.
    /// </summary>
    [CollectionDefinition(Name, DisableParallelization = true)]
    public sealed class LauncherCollection
    {
        public const string Name = "Launcher";
    }

    /// <summary>
    /// The app started from MainActivity on a new device, against the backend stand-in, and driven as
    /// a person at the launcher drives it.
    /// </summary>
    [Collection(LauncherCollection.Name)]
    public sealed class StartPathTests : IDisposable
    {
        private readonly string folder = Path.Combine(Path.GetTempPath(), "limang-launcher-" + Guid.NewGuid().ToString("N"));
        private readonly RunningServer server;
        private readonly Driver driver = new Driver();

        public StartPathTests()
        {
            server = LiMANG.StubServer.Program.Start(new[] { "--port", "0", "--store", Path.Combine(folder, "store") });

            // The app's resources and assets, its backend configuration pointed at this server.
            var source = AppFolder();
            var app = Path.Combine(folder, "app");
            foreach (var file in new[] { "Resources", "Assets", "Properties" }.SelectMany(f => Directory.GetFiles(Path.Combine(source, f), "*", SearchOption.AllDirectories)))
            {
                var target = Path.Combine(app, Path.GetRelativePath(source, file));
                Directory.CreateDirectory(Path.GetDirectoryName(target));
                File.Copy(file, target);
            }

            var config = Path.Combine(app, "Assets", "LiMA-NG-Config.xml");
            File.WriteAllText(config, File.ReadAllText(config).Replace("port=\"5080\"", "port=\"" + server.Port + "\""));
            Environment.SetEnvironmentVariable("LIMANG_APP_DIR", app);
            Environment.SetEnvironmentVariable("LIMANG_DEVICE_DIR", Path.Combine(folder, "device"));
        }

        public void Dispose()
        {
            driver.Execute("quit");
            Environment.SetEnvironmentVariable("LIMANG_APP_DIR", null);
            Environment.SetEnvironmentVariable("LIMANG_DEVICE_DIR", null);
            server.DisposeAsync().AsTask().GetAwaiter().GetResult();
        }

        // Country selection, login with a wrong then the right password, the home menu's tiles as
        // the server's menu configuration names them for the user.
        [Fact]
        public void ADriverChoosesTheCountryLogsInAndSeesTheHomeMenu()
        {
            Assert.Contains("== CountrySelectActivity ==", driver.Start(typeof(Resource).Assembly));

            driver.Execute("pick country_spinner 1");
            Assert.Contains("== LoginActivity ==", driver.Execute("tap deviceIdSubmitBtn"));

            driver.Execute("type usernameInput DRIVER1");
            driver.Execute("type plantidInput 1000");
            driver.Execute("pick spinner1 1");
            driver.Execute("type passwordInput Wrong#Pass1");
            var screen = driver.Execute("tap buttonLogin");
            Assert.Contains("== LoginActivity ==", screen);
            Assert.Contains(new Android.Content.Res.Resources().GetString(Resource.String.InvalidUserCredentials), screen);

            driver.Execute("press OK");
            driver.Execute("type passwordInput Cylinder#1");
            screen = driver.Execute("tap buttonLogin");
            Assert.Contains("== HomeActivity ==", screen);
            foreach (var label in MenuLabels("DRIVER1"))
            {
                Assert.Contains("textTitle: TextView \"" + label + "\"", screen);
            }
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

        private static string AppFolder()
        {
            for (var directory = new DirectoryInfo(AppContext.BaseDirectory); directory != null; directory = directory.Parent)
            {
                var candidate = Path.Combine(directory.FullName, "005_DraravoLiMANGDroid");
                if (Directory.Exists(candidate))
                {
                    return candidate;
                }
            }

            throw new DirectoryNotFoundException("005_DraravoLiMANGDroid");
        }
    }
}
