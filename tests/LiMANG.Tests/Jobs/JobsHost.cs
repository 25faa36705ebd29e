using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using LiMANG.StubServer;
using Xunit;

namespace LiMANG.Tests.Jobs
{
    /// <summary>
    /// A new device with the app started from MainActivity against its own backend stand-in (the
    /// app's backend configuration pointed at it), driven as a person at the launcher drives it:
    /// the launcher runs in a process of its own (the app's state is the process's), reading the
    /// typed commands.
    /// </summary>
    public sealed class JobsHost : IDisposable
    {
        private readonly string folder = Path.Combine(Path.GetTempPath(), "limang-jobs-" + Guid.NewGuid().ToString("N"));
        private RunningServer server;

        /// <summary>A line of Launch's commands that stops the server stand-in once the screen before it is printed.</summary>
        public const string StopServer = "(the server stops)";

        /// <summary>A line of Launch's commands that starts the server stand-in again, on its port, with its store.</summary>
        public const string StartServer = "(the server starts again)";

        /// <param name="changeData">When given, the server stand-in answers from a copy of its data folder that this changes first.</param>
        public JobsHost(Action<string> changeData = null)
        {
            StoreFolder = Path.Combine(folder, "store");
            serverData = Path.Combine(AppContext.BaseDirectory, "data");
            if (changeData != null)
            {
                var copy = Path.Combine(folder, "data");
                foreach (var file in Directory.GetFiles(serverData, "*", SearchOption.AllDirectories))
                {
                    var target = Path.Combine(copy, Path.GetRelativePath(serverData, file));
                    Directory.CreateDirectory(Path.GetDirectoryName(target));
                    File.Copy(file, target);
                }

                changeData(copy);
                serverData = copy;
            }

            server = LiMANG.StubServer.Program.Start(new[] { "--port", "0", "--store", StoreFolder, "--data", serverData });
            port = server.Port;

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
            appFolder = app;
            AppFiles = Path.Combine(folder, "device", "storage", "emulated", "0", "Android", "data", "com.draravo.limang", "files", "LiMA-NG");
        }

        private readonly string appFolder;

        private readonly int port;

        private readonly string serverData;

        /// <summary>The device's folder (its storage, shared preferences and device.properties).</summary>
        public string DeviceFolder => Path.Combine(folder, "device");

        public string StoreFolder { get; }

        /// <summary>The app's resources folder (Resources/values, layout, ...).</summary>
        public string AppResources => Path.Combine(appFolder, "Resources");

        /// <summary>The app's folder on the device (DB, Logs, Transactions, ...).</summary>
        public string AppFiles { get; }

        /// <summary>The commands that choose the country and log in at the first start.</summary>
        public static string[] LogIn(string user = "DRIVER1", string password = "Cylinder#1", string plant = "1000")
        {
            return new[] { "pick country_spinner 1", "tap deviceIdSubmitBtn", "type usernameInput " + user, "type plantidInput " + plant, "pick spinner1 1", "type passwordInput " + password, "tap buttonLogin" };
        }

        /// <summary>
        /// The commands that choose and save the printer in the printer configuration of the home
        /// screen's drawer: the printer type's row (0 Toshiba B-EP, 1 Zebra ZQ, 2 Image) at the
        /// Bluetooth address.
        /// </summary>
        public static string[] ChoosePrinter(int type, string address)
        {
            return new[] { "tap navigation_menu_settings", "pick spPrinterType " + type, "type etPrinterAddress " + address, "tap btnPrinterSave" };
        }

        /// <summary>The bytes a Bluetooth printer of the address received, as text.</summary>
        public string BluetoothPrinted(string address)
        {
            return File.ReadAllText(Path.Combine(folder, "device", "bluetooth", address.Replace(':', '-') + ".bin"));
        }

        /// <summary>
        /// Starts the launcher on the device, types the commands and quits; returns what it printed
        /// at the start and after each command.
        /// </summary>
        public string[] Launch(params string[] commands)
        {
            var start = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "LiMANG.Launcher.dll"))
            {
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                WorkingDirectory = folder
            };
            start.Environment["LIMANG_APP_DIR"] = appFolder;
            start.Environment["LIMANG_DEVICE_DIR"] = Path.Combine(folder, "device");
            using var launcher = Process.Start(start);
            var output = new StringBuilder();
            var reading = Task.Run(() =>
            {
                var buffer = new char[4096];
                for (int count; (count = launcher.StandardOutput.Read(buffer, 0, buffer.Length)) > 0;)
                {
                    lock (output) output.Append(buffer, 0, count);
                }
            });
            var typed = 0;
            foreach (var command in commands.Append("quit"))
            {
                if (command == StopServer || command == StartServer)
                {
                    // The launcher has printed the screen after every command typed so far.
                    var deadline = DateTime.UtcNow.AddMinutes(2);
                    while (Prompts(output) <= typed && DateTime.UtcNow < deadline)
                    {
                        Thread.Sleep(50);
                    }

                    if (command == StopServer)
                    {
                        server.DisposeAsync().AsTask().GetAwaiter().GetResult();
                        server = null;
                    }
                    else
                    {
                        server = LiMANG.StubServer.Program.Start(new[] { "--port", port.ToString(), "--store", StoreFolder, "--data", serverData });
                    }

                    continue;
                }

                launcher.StandardInput.WriteLine(command);
                typed++;
            }

            launcher.StandardInput.Close();
            Assert.True(launcher.WaitForExit(120000), "the launcher did not end");
            reading.Wait();
            return output.ToString().Split("> ");
        }

        private static int Prompts(StringBuilder output)
        {
            lock (output) return output.ToString().Split("> ").Length - 1;
        }

        public void Dispose()
        {
            server?.DisposeAsync().AsTask().GetAwaiter().GetResult();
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
