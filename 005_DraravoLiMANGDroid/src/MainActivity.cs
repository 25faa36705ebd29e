/*
 * Starts the app and brings it to a running state. OnCreate checks runtime permissions first. Once
 * they are granted, either at once in OnCreate or later through OnRequestPermissionsResult,
 * ContinueInitializationAfterPermissionCheck sets up the platform services, scanner, printer,
 * working folders, logging, configuration files, hardware abstraction, UI managers and local
 * databases in a fixed order, then hands control to a MainFlow. Every later activity result is
 * forwarded to that flow, and a result can end the process or schedule a restart. OnDestroy
 * releases the databases, scanner, location service and log, each step guarded on its own.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Threading.Tasks;
using Android;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Widget;
using Draravo.LiMA_NG.Business;
using Draravo.LiMA_NG.Business.Transaction;
using Draravo.LiMA_NG.Common;
using Draravo.LiMA_NG.Database;
using Draravo.LiMA_NG.Droid;
using Draravo.LiMA_NG.HardwareAbstraction;
using Draravo.LiMA_NG.HardwareAbstraction.Droid;
using Draravo.LiMA_NG.HardwareAbstraction.Printing;
using Draravo.LiMA_NG.Droid.Common;
using Draravo.LiMA_NG.Droid.Common.LNGFolderMigration;
using HardwareAbstractionManager_Droid = Draravo.LiMA_NG.HardwareAbstraction.Droid.HardwareAbstractionManager_Droid;
using Xamarin.Essentials;

namespace Draravo.LiMA_NG.Droid
{
    /// <summary>
    /// Because ScreenSize and Orientation changes are declared as handled, a rotation does not
    /// recreate the activity and does not rerun OnCreate's initialization. Intents with the custom
    /// action and the default category resolve to this activity.
    /// </summary>
    [Activity(
        Name = "com.draravo.limang.mainactivity",
        Label = "LiMA NG",
        Icon = "@drawable/icon",
        MainLauncher = true,
        ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation,
        ScreenOrientation = ScreenOrientation.Portrait)]
    [IntentFilter(new[] { "com.limang.datawedge.xamarin.ACTION" }, Categories = new[] { "android.intent.category.DEFAULT" })]
    public class MainActivity : LNGActivity
    {
        // Stays null until StartMainFlow succeeds. If a result arrives before then, the
        // dereference in OnActivityResult throws, and the catch there logs it.
        private MainFlow mainFlow;
        private TextView infoTextView;

        // Receives the answer to the RequestPermissions calls made in CheckAppPermissions. As an
        // async void override, it reaches the base call only after
        // ContinueInitializationAfterPermissionCheck has finished or has yielded at its first
        // incomplete await.
        public override async void OnRequestPermissionsResult(int requestCode, string[] permissions,
            [GeneratedEnum] Permission[] grantResults)
        {
            // 4711 is the request code used by CheckAppPermissions. Every result entry is
            // checked, so initialization continues only when all requested permissions were
            // granted.
            if (requestCode == 4711)
            {
                // An empty result array counts as a denial; Android delivers one when the request
                // is interrupted.
                if (grantResults.Length > 0 && grantResults.All(r => r == Permission.Granted))
                {
                    await ContinueInitializationAfterPermissionCheck();
                }
                else
                {
                    // The popup's OK removes the task, so the app never runs with only part of the
                    // permission set.
                    ShowMessageAndLeave(Resource.String.msg001_NotAllAppPemissionsGranted);
                }
            }

            base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
        }

        // CheckAppPermissions returns true only when nothing needs requesting. Otherwise it
        // returns false, and initialization resumes later in OnRequestPermissionsResult.
        protected override async void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            // setup global exception handling
            AppDomain.CurrentDomain.UnhandledException += CurrentDomainOnUnhandledException;
            // Both global handlers only log the exception as fatal; they neither rethrow nor
            // recover.
            TaskScheduler.UnobservedTaskException += TaskSchedulerOnUnobservedTaskException;

            this.SetContentView(Resource.Layout.activity_main);
            var textView_Version = this.FindViewById<TextView>(Resource.Id.textView_Version);
            infoTextView = this.FindViewById<TextView>(Resource.Id.textView_Copyright);
            // Stored in CommonBase before any other step so later code can read it. For example, a
            // VersionName of 2.4 is shown as "LiMA NG V.2.4".
            CommonBase.VersionNumber =
                Application.Context.ApplicationContext.PackageManager.GetPackageInfo(Application.Context.ApplicationContext.PackageName, 0)
                    .VersionName;
            textView_Version.Text = "LiMA NG V." + CommonBase.VersionNumber;
            infoTextView.Text = "Checking permissions...";

            // Storage, phone state, Bluetooth and location permissions are all required; the
            // message resource is the rationale shown before a repeated request.
            if (CheckAppPermissions(new[]
            {
                Manifest.Permission.WriteExternalStorage,
                    Manifest.Permission.ReadExternalStorage,
                    Manifest.Permission.ReadPhoneState,
                    Manifest.Permission.Bluetooth,
                    Manifest.Permission.BluetoothAdmin,
                    Manifest.Permission.AccessFineLocation,
                    Manifest.Permission.AccessCoarseLocation
            },
                Resource.String.msg129_MissingAppPemissions))
            {
                await ContinueInitializationAfterPermissionCheck();
            }

            // Because OnCreate is async void, this subscription runs only after the awaited
            // initialization completes or first yields. It happens whether or not the permissions
            // were granted.
            Connectivity.ConnectivityChanged += Connectivity_ConnectivityChanged;

        }

        // Fires on every connectivity change. Push registration is repeated only when internet
        // access is available and the configured backend type reports IsImpress.
        private void Connectivity_ConnectivityChanged(object sender, ConnectivityChangedEventArgs e)
        {
            // Change in connectivity (switch to other network configuration -> register push
            if((Connectivity.NetworkAccess == NetworkAccess.Internet) && ConfigurationManager.Instance.ConfiguredBackendType.IsImpress)
            {
                // The call is marshalled to the UI thread, and the handler returns without waiting
                // for the registration to finish.
                this.RunOnUiThread(async () => { await ServerManagerFactory.Instance.Manager.RegisterDeviceForCylinderStatusPush(true); });
            }
        }

        // Each resource is released in its own try block, so one failure is logged and the
        // remaining releases still run. The log is closed last so every earlier step can still
        // write to it.
        protected override void OnDestroy()
        {
            base.OnDestroy();

            try
            {
                DatabaseManager.CloseBatchCylinderLocalDatabase();
                NGLog.Logger().Information("Batch cylinder database closed");
            }
            catch (Exception e)
            {
                NGLog.Logger().Error(e, "Failed to close batch cylinder database!");
            }

            try
            {
                DatabaseManager.CloseProductLocalDatabase();
                NGLog.Logger().Information("Product database closed");
            }
            catch (Exception e)
            {
                NGLog.Logger().Error(e, "Failed to close product database!");
            }

            try
            {
                DatabaseManager.CloseMainLocalDatabase();
                NGLog.Logger().Information("Main local database closed");
            }
            catch (Exception e)
            {
                NGLog.Logger().Error(e, "Failed to close main local database!");
            }

            try
            {
                LNGBarcodeScanner.Instance.ShutDown();
                NGLog.Logger().Information("Barcode scanner released");
                // The location service is stopped only when its static flag says tracking started.
                // Both static flags are cleared and the controller factory is reset together with
                // the stop.
                if (LNGLocationService.isLocationTrackingStarted)
                {
                    NGLog.Logger().Information("Service stopped");
                    LNGLocationService.isLocationTrackingStarted = false;
                    LNGLocationService.startCapturingGeoLocation = false;
                    StopService(new Intent(this.ApplicationContext, typeof(LNGLocationService)));
                    LNGControllerFactory.Instance.Reset();
                }
            }
            catch (Exception e)
            {
                NGLog.Logger().Error(e, "Failed to shut down the barcode scanner service!");
            }

            try
            {
                // Released regardless of the device manufacturer; any exception is only logged.
                ZebraEMDKManager.Instance.Release();
                NGLog.Logger().Information("Zebra EMDK manager released");
            }
            catch (Exception e)
            {
                NGLog.Logger().Error(e, "Failed to release Zebra EMDK manager!");
            }

            NGLog.Logger().Information("==> App terminating - close log file");
            // Nothing may log after this point because the log file is closed.
            NGLog.Close();

            // The activity finishes with the terminate result code defined in
            // ProcessFlowConstants.
            this.Finish(ProcessFlowConstants.actionResultCode.ACTION_RESULT_LNG_TERMINATE, null);
        }

        // Every result from a child activity reaches the main flow first. Afterwards, the
        // terminate and restart result codes are handled here.
        protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
            NGLog.Logger().Information(string.Format("OnActivityResult requestCode={0} resultCode={1}", requestCode,
                (int)resultCode));

            base.OnActivityResult(requestCode, resultCode, data);

            try
            {
                // When the returned intent is null, the flow receives null extras instead of an
                // exception.
                this.mainFlow.DispatchEvent(requestCode, resultCode, data?.Extras);

                if (resultCode == (Result)ProcessFlowConstants.actionResultCode.ACTION_RESULT_LNG_TERMINATE)
                {
                    // The task is removed from recents first. A background task then kills the
                    // process 500 ms later, which gives the finish time to proceed before the
                    // process dies.
                    FinishAndRemoveTask();
                    var newTask = new Task(async () =>
                    {
                        await Task.Delay(500);
                        var myPid = Android.OS.Process.MyPid();
                        Android.OS.Process.KillProcess(myPid);
                    });
                    newTask.Start();
                }

                // Restart schedules this activity to be relaunched about 100 ms after the process
                // exits, with ClearTask/NewTask so it becomes the sole root of a fresh task;
                // Exit(0) means nothing after this line runs. The home screen's Reset App asks for it
                // with DeleteAppSettingsComplete once the data is deleted.
                if (resultCode == (Result)ProcessFlowConstants.actionResultCode.ACTION_RESULT_RESTART ||
                    resultCode == (Result)ProcessFlowConstants.actionResultCode.DeleteAppSettingsComplete)
                {
                    var intent = new Intent(this, GetType());
                    intent.AddFlags(ActivityFlags.ClearTop |
                                    ActivityFlags.ClearTask | ActivityFlags.NewTask);
                    // Serves as the PendingIntent request code. CancelCurrent replaces any earlier
                    // pending intent with the same code, so only the latest restart alarm remains.
                    var pendingId = 123456;
                    var cd = PendingIntent.GetActivity(this, pendingId, intent, PendingIntentFlags.CancelCurrent);
                    var mgr = (AlarmManager)GetSystemService(AlarmService);
                    // An Rtc alarm uses wall-clock time, so the relaunch is due 100 ms after the
                    // current time.
                    mgr.Set(AlarmType.Rtc, Java.Lang.JavaSystem.CurrentTimeMillis() + 100, cd);
                    Java.Lang.JavaSystem.Exit(0);
                }
            }
            catch (Exception exc)
            {
                NGLog.Logger().Error(exc,
                    string.Format(
                        "Exception while dispatching / processing of Activity Result: requestCode={0}, resultCode={1}",
                        requestCode,
                        resultCode));
            }
        }

        // The order matters: the file manager must exist before folders are created, folders
        // before logging (the log goes to Logs), logging before the configuration install that
        // logs, and the configuration files before FinishInitialization reads them. Most failures
        // show a popup and return. A printer failure shows the popup but does not stop the
        // sequence. Exceptions from the database setup are not caught here.
        private async Task ContinueInitializationAfterPermissionCheck()
        {
            // first step: base functionality needed
            infoTextView.Text = "Initialize managers...";

            try
            {
                // this is needed for the combined upload / download; this has to be called always for starting a new activity
                LNGActivityResultBundleDroid.Initialize();

                new CryptographyAndroid().Initialize();

                PlatformInformationServiceDroid platformInformationService = new PlatformInformationServiceDroid();
                platformInformationService.Initialize();

                LNGFileManagerDroid.Initialize(this);

                // Only devices reported as this manufacturer initialize ZebraEMDKManager. Its
                // failure is caught by the inner block, so the user sees the scanner-library
                // message instead of the device-not-supported one.
                if (platformInformationService.CurrentDeviceManufacturer == PlatformInformationService.DeviceManufacturer.Zebra)
                {
                    try
                    {
                        await ZebraEMDKManager.Instance.Initialize(true);
                    }
                    catch (Exception exc)
                    {
                        ShowMessageAndLeave(Resource.String.msg271_FailedToLoadZebraScannerLibrary);
                        return;
                    }
                }
            }
            catch (Exception exc)
            {
                // failure
                ShowMessageAndLeave(Resource.String.msg064_DeviceNotSupported);
                return;
            }

            // initialize barcode scanner
            try
            {
                // A scanner is created only when none exists, so a process that survived in the
                // background keeps its current scanner. The build manufacturer and device name are
                // passed to CreateInstance.
                if (LNGBarcodeScanner.Instance == null)
                {
                    new LNGBarcodeScannerDroid().CreateInstance(Build.Manufacturer, Build.Device);
                }
            }
            catch (Exception exc)
            {
                ShowMessageAndLeave(Resource.String.msg522_CouldNotCreateBarcodeScanner);
                return;
            }

            try
            {
                // There is no return after this popup, so initialization keeps going while the
                // popup is shown. Its OK still removes the task.
                new PrinterFactoryDroid().CreateInstance();
            }
            catch (Exception exc)
            {
                ShowMessageAndLeave(Resource.String.msg855_PrinterCreationError);
            }

            // checks e.g. for the legacy / old folder structure, to ensure that this new LIMA-NG app can be started
            try
            {
                // Migration runs before the working folder tree is created, so the tree is built
                // at the migrated location.
                new MigrateFolder().MigrateFolderToNewPath(this);

                // The null-forgiving operator relies on LNGFileManagerDroid.Initialize having
                // succeeded earlier in this method.
                LNGFileManager.Instance!.CreateAppWorkingFolderTree();
            }
            catch (Exception exc)
            {
                // failure
                ShowMessageAndLeave(Resource.String.msg806_FolderLocationError);
                return;
            }

            // initialize logging
            try
            {
                // Skipped when the log is already initialized, for example when a surviving
                // process recreates this activity. The log goes to the Logs folder and is tagged
                // with the ID from GetDeviceID.
                if (!NGLog.Initialized)
                {
                    NGLog.Init(LNGFileManager.Instance.GetDirectoryPath("Logs").AbsolutePath, GetDeviceID());
                }
            }
            catch (Exception exc)
            {
                ShowMessageAndLeave(Resource.String.msg809_LoggingInitializationError);
                return;
            }

            // The version is read again from the package info rather than taken from CommonBase.
            NGLog.Logger().Information(string.Format("==> Starting LiMA NG v.{0} on {1} {2}",
                Application.Context.ApplicationContext.PackageManager.GetPackageInfo(Application.Context.ApplicationContext.PackageName, 0)
                    .VersionName,
                Build.Manufacturer,
                Build.Device));

            // second step: check configuration availability, hardware abstraction manager etc.

            // ensure that the configuration folder exists (may provide different backend configuration files for test)
            try
            {
                await InstallConfigFiles();
            }
            catch (Exception exc)
            {
                NGLog.Logger().Fatal(exc, "Failed to install the configuration files");
                ShowMessageAndLeave(Resource.String.msg584_FailedInstallBackendConfigFile);
                return;
            }

            try
            {
                // Only an InvalidOperationException is treated as "already initialized" and logged
                // as a warning. Any other exception type propagates out of this method.
                HardwareAbstractionManager_Droid.Initialize(this, GetDeviceID());
                NGLog.Logger().Information("Hardware abstraction manager initialized successfully");
            }
            catch (System.InvalidOperationException exc)
            {
                // workaround when activity is still alive because of background processes (e.g. due to scanner worker service)
                NGLog.Logger().Warning(
                    "Hardware abstraction manager already initialized - seems that backgrounded LiMA NG process is being activated");
            }

            // third step: completion of initialization
            LNGResourceManagerDroid.Initialize(this);

            // Both the resource and UI managers are bound to this activity instance.
            LNGUIManagerDroid.Initialize(this);

            // Four databases are opened in the DB folder with empty options; only the product
            // database is given a language, "EN". The main local database that OnDestroy closes is
            // not opened here.
            var databaseFolder = LNGFileManager.Instance?.GetDirectoryPath("DB").AbsolutePath;
            DatabaseManager.InitializeProductLocalDatabase(databaseFolder + "/product.db", "EN", DatabaseManager.InitializationOptions.Empty);
            DatabaseManager.InitializeBatchCylinderLocalDatabase(databaseFolder + "/CylBatch.db", DatabaseManager.InitializationOptions.Empty);
            DatabaseManager.InitializeConfigGasesLocalDatabase(databaseFolder + "/ConfigGas.db", DatabaseManager.InitializationOptions.Empty);
            DatabaseManager.InitializeUNDescriptionsLocalDatabase(databaseFolder + "/unDescription.db", DatabaseManager.InitializationOptions.Empty);

            // 2. Perform all other initializations after the manager instances are ready
            if (await FinishInitialization())
            {
                // launch the program flow
                StartMainFlow();
            }
        }

        // Constructs the flow around this activity and starts it. A failure is logged and then
        // shown through the leave popup.
        private void StartMainFlow()
        {
            infoTextView.Text = "Starting main flow...";

            try
            {
                this.mainFlow = new MainFlow(this);
                this.mainFlow.Start();
            }
            catch (Exception exc)
            {
                NGLog.Logger().Error(exc, "Failed to start main flow");
                ShowMessageAndLeave(Resource.String.msg634_MainFlowInitializationError);
            }
            infoTextView.Text = "LiMA NG is running";
        }

        // Shows the popup and returns at once without blocking. Callers that must stop therefore
        // return themselves. The user's OK finishes the activity and removes its task.
        private void ShowMessageAndLeave(int id)
        {
            this.ShowPopupOk(id, (s, ee) =>
            {
                FinishAndRemoveTask();
            });
        }

        // Ensures the configuration folder holds the backend configuration bundled in the APK
        // assets, unless device-specific configuration turns the check off. An existing file is
        // replaced only when its MD5 differs from the asset's; MD5 serves purely to detect a
        // change. For example, a locally edited LiMA-NG-Config.xml hashes differently and is
        // overwritten, while an identical one is left untouched.
        private async Task InstallConfigFiles()
        {
            // NOTE: on the Honeywell device the configuration location is /storage/emulated/0/Draravo/LiMA NG/Configuration
            var configFolder = LNGFileManager.Instance?.GetDirectoryPath("Configuration");

            bool skipBackendConfigCheck = false;
            try
            {
                // if a device specific configuration is available with the flag SkipServerConfigCheck set to true, the whole check of the backend configuration version can be skipped
                string deviceSpecificConfigXmlFile = configFolder.AbsolutePath + "/DeviceSpecificConfig.xml";
                // The file name comparison is exact and case-sensitive. A failure while reading is
                // logged, and the check is then not skipped.
                if (configFolder.ListFiles().Any(x => x.Name.Equals("DeviceSpecificConfig.xml")))
                {
                    string xmlContent = LNGFileManager.Instance.ReadFile(deviceSpecificConfigXmlFile);
                    // This is a plain substring test. Only the exact text with the value 1 and no
                    // inner whitespace skips the check; for instance, "<SkipServerConfigCheck> 1
                    // </SkipServerConfigCheck>" does not.
                    skipBackendConfigCheck = xmlContent.Contains("<SkipServerConfigCheck>1</SkipServerConfigCheck>");
                }
            }
            catch (Exception exc)
            {
                NGLog.Logger().Error(exc, "Failed to check device specific configuration");
            }

            if(skipBackendConfigCheck)
            {
                return;
            }

            // LiMA NG backend configuration
            string xmlTargetPath = configFolder + @"/LiMA-NG-Config.xml";
            byte[] apkFileHashBytes = null;
            byte[] lastInstalledFileHashBytes = null;
            if (File.Exists(xmlTargetPath))
            {
                // if there is a newer configuration file in the APK, it needs to be reinstalled
                // compute MD5 hash of the file in APK and of the last installed file
                using (var alg = MD5.Create())
                {
                    using (var stream = File.OpenRead(xmlTargetPath))
                    {
                        lastInstalledFileHashBytes = alg.ComputeHash(stream);
                    }
                }

                using (var alg = MD5.Create())
                {
                    using (var stream = Assets.Open("LiMA-NG-Config.xml"))
                    {
                        apkFileHashBytes = alg.ComputeHash(stream);
                    }
                }

                // Both arrays are MD5 digests of 16 bytes each. The first differing byte triggers
                // one reinstall and ends the loop, and equal digests install nothing.
                for (var index = 0; index < apkFileHashBytes.Length; index++)
                {
                    if (apkFileHashBytes[index] != lastInstalledFileHashBytes[index])
                    {
                        NGLog.Logger().Warning(
                            "Different version of the backend configuration file found -> replaced with APK original copy");
                        InstallFile("LiMA-NG-Config.xml", xmlTargetPath);
                        break;
                    }
                }
            }
            else
            {
                NGLog.Logger().Information("Backend configuration file not found -> installed");
                InstallFile("LiMA-NG-Config.xml", xmlTargetPath);
            }
        }

        // File.Create truncates an existing target, so the asset copy replaces the old content
        // completely. Both streams are disposed when the copy ends.
        private void InstallFile(string configFileName, string xmlTargetPath)
        {
            using (var configFileStream = Assets.Open(configFileName))
            {
                using (var fileStream = System.IO.File.Create(xmlTargetPath))
                {
                    configFileStream.CopyTo(fileStream);
                }
            }
        }

        // Returns true only when the configuration loaded; the caller then starts the main flow.
        // On failure it has already logged the error and shown the leave popup.
        private async Task<bool> FinishInitialization()
        {
            try
            {
                var configFolder = LNGFileManager.Instance?.GetDirectoryPath("Configuration");
                var deviceSpecificConfigFileName = string.Format("{0}/DeviceSpecificConfig.xml", configFolder);

                // The base configuration is loaded from the folder first, so that the
                // device-specific file added afterwards can override it.
                await ConfigurationController.Initialize(
                        configFolder?.AbsolutePath,
                        new TransactionSequenceNumberProvider());

                // if specified add the device specific configuration (overloaded backend configuration)
                if (configFolder.ListFiles().Any(x => x.Name.Equals("DeviceSpecificConfig.xml")))
                {

                    await ConfigurationController.AddDeviceSpecificConfig(deviceSpecificConfigFileName);
                }
            }
            catch(Exception exc)
            {
                NGLog.Logger().Fatal(exc, "LiMA NG App configuration initialization failure");
                NGLog.Logger().Error(exc, "LiMA NG App configuration initialization failure");
                ShowMessageAndLeave(Resource.String.msg586_FailedRefreshBackendConfig);
                return false;
            }

            // This runs outside the try block, so a failure here propagates to the caller instead
            // of showing a popup.
            TransactionManager.Initialize(LNGFileManager.Instance!.GetDirectoryPath("Transactions").AbsolutePath);

            return true;
        }

        // Before API 23 (M), permissions are granted at install time, so the method returns true.
        // It also returns true when every listed permission is already granted. Otherwise it
        // requests all denied permissions with code 4711 and returns false. The loop decides on
        // the first denied permission alone: if Android asks for a rationale, the message popup
        // comes first and its OK sends the request. For example, with ReadPhoneState and Bluetooth
        // denied and a rationale due for ReadPhoneState, the popup appears and then both are
        // requested together.
        private bool CheckAppPermissions(string[] permissionsToCheck, int messageToShow)
        {
            if (Android.OS.Build.VERSION.SdkInt >= BuildVersionCodes.M)
            {
                var deniedPermission = new List<string>();

                foreach (var permissionNeeded in permissionsToCheck)
                {
                    if (this.CheckSelfPermission(permissionNeeded) != Permission.Granted)
                    {
                        deniedPermission.Add(permissionNeeded);
                    }
                }

                if (deniedPermission.Count > 0)
                {
                    foreach (var permission in deniedPermission)
                    {
                        if (this.ShouldShowRequestPermissionRationale(permission))
                        {
                            // The variable is declared before the call so the OK handler's closure
                            // can dismiss the dialog once it is assigned.
                            Android.App.AlertDialog alert = null;
                            alert = this.ShowPopupOk(messageToShow, (s, e) =>
                               {

                                   alert.Dismiss();
                                   this.RequestPermissions(deniedPermission.ToArray(), 4711);
                               });
                            return false;
                        }

                        this.RequestPermissions(deniedPermission.ToArray(), 4711);
                        return false;
                    }
                }
            }

            return true;
        }

        private void TaskSchedulerOnUnobservedTaskException(object sender,
            UnobservedTaskExceptionEventArgs unobservedTaskExceptionEventArgs)
        {
            NGLog.Logger().Fatal(unobservedTaskExceptionEventArgs.Exception, "Unobserved task exception!");
        }

        private void
            CurrentDomainOnUnhandledException(object sender, UnhandledExceptionEventArgs unhandledExceptionEventArgs)
        {
            NGLog.Logger().Fatal(unhandledExceptionEventArgs.ExceptionObject as Exception, "Unhandled exception!");
        }

        // The result tags the log and initializes the hardware abstraction manager. From API 29
        // upward, ANDROID_ID is used directly.
        private string GetDeviceID()
        {
            if ((int)Build.VERSION.SdkInt > 28)
            {
                return Android.Provider.Settings.Secure.GetString(ContentResolver, Android.Provider.Settings.Secure.AndroidId);
            }
            else
            {
                // Before API 29 the ID comes from the telephony device ID, parsed as a decimal
                // long and rendered in hex; an ID that is missing or cannot be parsed as a decimal
                // long falls back to ANDROID_ID.
                var telephonyDeviceId = (GetSystemService(TelephonyService) as Android.Telephony.TelephonyManager)?.DeviceId;
                if (long.TryParse(telephonyDeviceId, out var numericDeviceId))
                {
                    // Formatting uses uppercase hex without leading zeros; for example, a parsed
                    // value of 255 yields "FF".
                    return numericDeviceId.ToString("X");
                }

                return Android.Provider.Settings.Secure.GetString(ContentResolver, Android.Provider.Settings.Secure.AndroidId);

            }

        }
    }
}
