/*
 * Wraps Zebra's EMDK service as one shared object that hands out cached barcode and scan-and-pair
 * feature managers. Initialize asks EMDK for its manager with this object as the listener, and
 * then waits until the OnOpened callback stores that manager in EMDKEngine. The Get methods need
 * that stored manager, so Initialize must finish successfully before them. Release and OnClosed
 * clear all cached references, so a later Initialize starts over.
 */
using Android.App;
using Draravo.LiMA_NG;
using Serilog;
using Symbol.XamarinEMDK;
using Symbol.XamarinEMDK.Barcode;
using Symbol.XamarinEMDK.ScanAndPair;
using System;
using System.Threading.Tasks;

namespace Draravo.LiMA_NG.HardwareAbstraction.Droid
{
    public class ZebraEMDKManager : Java.Lang.Object, EMDKManager.IEMDKListener
    {
        /// <summary>
        /// The single shared object, created on first read of Instance.
        /// </summary>
        private static ZebraEMDKManager instance = null;

        protected ZebraEMDKManager() : base()
        {
        }

        public static ZebraEMDKManager Instance
        {
            get
            {
                if (instance is null)
                {
                    instance = new ZebraEMDKManager();
                }

                return instance;
            }
        }

        private EMDKManager EMDKEngine { get; set; }
        private BarcodeManager BarcodeEngine { get; set; }
        private ScanAndPairManager ScanAndPairEngine { get; set; }

        public async Task Initialize(bool waitUntilReady = true)
        {
            if (EMDKEngine is null)
            {
                await Task.Run(() =>
                {
                    // Instance is passed as the listener so that OnOpened and OnClosed update this
                    // same object.
                    var result = EMDKManager.GetEMDKManager(Application.Context, Instance);
                    if (result.StatusCode != EMDKResults.STATUS_CODE.Success)
                    {
                        throw new Exception(LNGResourceManager.Instance.GetString("FailedToInitializeEMDKManager"));
                    }

                    // Polls every 300 ms for OnOpened to set EMDKEngine: 15000 / 300 gives at most
                    // 50 checks. If the time runs out, the method still returns without error and
                    // EMDKEngine stays null.
                    var timeLeft = 15000; // Wait up to 15 seconds
                    while (EMDKEngine is null && timeLeft > 0)
                    {
                        timeLeft -= 300;
                        System.Threading.Thread.Sleep(300);
                    }
                });
            }
        }

        public BarcodeManager GetBarcodeEngine()
        {
            if (BarcodeEngine is null)
            {
                try
                {
                    // The manager is fetched once and then reused. If EMDKEngine is still null,
                    // this line throws, and that error is wrapped below as well.
                    BarcodeEngine = (BarcodeManager)EMDKEngine.GetInstance(EMDKManager.FEATURE_TYPE.Barcode);
                }
                catch (Exception ex)
                {
                    throw new Exception(LNGResourceManager.Instance.GetString("BarcodeManagerInitializationFailed"), ex);
                }
            }

            return BarcodeEngine;
        }

        public void ReleaseBarcodeEngine()
        {
            // Calls Release on EMDK only when a barcode manager has been handed out.
            if (!(BarcodeEngine is null))
            {
                EMDKEngine.Release(EMDKManager.FEATURE_TYPE.Barcode);
                BarcodeEngine = null;
            }
        }

        public ScanAndPairManager GetScanAndPairEngine()
        {
            if (ScanAndPairEngine is null)
            {
                try
                {
                    ScanAndPairEngine = (ScanAndPairManager)EMDKEngine.GetInstance(EMDKManager.FEATURE_TYPE.Scanandpair);
                }
                catch (Exception ex)
                {
                    throw new Exception("Failed to initialize Scan-And-Pair manager!", ex);
                }
            }

            return ScanAndPairEngine;
        }

        public void ReleaseScanAndPairEngine()
        {
            EMDKEngine.Release(EMDKManager.FEATURE_TYPE.Scanandpair);
            ScanAndPairEngine = null;
        }

        public void Release()
        {
            if (!(BarcodeEngine is null))
            {
                BarcodeEngine = null;
            }

            if (!(ScanAndPairEngine is null))
            {
                ScanAndPairEngine = null;
            }

            // The feature references are cleared first, and then the whole EMDK manager is
            // released, so the next Initialize requests a new one.
            if (!(EMDKEngine is null))
            {
                EMDKEngine.Release();
                EMDKEngine = null;
            }
        }

        public void OnClosed()
        {
            BarcodeEngine = null;
            ScanAndPairEngine = null;
            EMDKEngine = null;
        }

        public void OnOpened(EMDKManager emdkmanager)
        {
            // Setting this ends the wait loop in Initialize.
            EMDKEngine = emdkmanager;
        }
    }
}
