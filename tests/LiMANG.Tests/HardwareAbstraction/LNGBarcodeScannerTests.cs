/*
 * Drives LNGBarcodeScanner with a fake engine to check two things. Subscribing and unsubscribing a
 * screen switches the engine on and off, and engine reads reach only current subscribers, re-sent
 * with the scanner as sender.
 */
using System;
using System.Collections.Generic;
using Draravo.LiMA_NG.HardwareAbstraction;
using Xunit;

namespace LiMANG.Tests.HardwareAbstraction
{
    // Screens subscribe to the scanner, never to an engine: the scanner keeps the device's engine
    // enabled while a screen listens and relays each barcode the engine reads.
    public class LNGBarcodeScannerTests
    {
        /// <summary>
        /// Logs each lifecycle call by name so the test can compare their order. Read raises
        /// OnBarcode without a null check, so the scanner must still be subscribed to the engine
        /// whenever Read is called.
        /// </summary>
        private class FakeEngine : IBarcodeEngine
        {
            public readonly List<string> Calls = new List<string>();
            public event EventHandler<LNGBarcodeAvailableEventArgs> OnBarcode;
            public event EventHandler OnDeviceHardwareButton;
            public bool IsScanning => false;
            public bool HasUI => false;
            public void Initialize() { Calls.Add("Initialize"); }
            public void ShutDown() { Calls.Add("ShutDown"); }
            public void Configure() { Calls.Add("Configure"); }
            public void Enable() { Calls.Add("Enable"); }
            public void Disable() { Calls.Add("Disable"); }
            public void Scan() { Calls.Add("Scan"); }
            public void Continue() { Calls.Add("Continue"); }
            public void Read(string content) { OnBarcode(this, new LNGBarcodeAvailableEventArgs(new LNGBarcode(content, BarcodeSymbology.BC_Ean13))); }
        }

        private class Scanner : LNGBarcodeScanner
        {
            public FakeEngine Engine = new FakeEngine();
            /// <summary>
            /// Hands the fake engine to the base class's Initialize in place of a device-specific
            /// one.
            /// </summary>
            public override void CreateInstance(string deviceManufacturer, string deviceModel) { Initialize(Engine, deviceManufacturer); }
        }

        [Fact]
        public void BarcodesOfTheEngineReachTheSubscribersWhileTheEngineIsEnabledForThem()
        {
            var scanner = new Scanner();
            scanner.CreateInstance("Zebra Technologies", "TC52");
            var received = new List<LNGBarcodeAvailableEventArgs>();
            EventHandler<LNGBarcodeAvailableEventArgs> screen = (sender, e) => { Assert.Same(scanner, sender); received.Add(e); };

            scanner.OnBarcode += screen;
            scanner.Engine.Read("4006381333931");
            scanner.OnBarcode -= screen;
            // No screen is subscribed now, so this read must not reach received.
            scanner.Engine.Read("not delivered");

            Assert.Equal("4006381333931", Assert.Single(received).Barcode.Content);
            Assert.Equal(BarcodeSymbology.BC_Ean13, received[0].Barcode.Symbology);
            // No Scan, Continue or ShutDown is expected: removing the last screen disables the
            // engine without shutting it down.
            Assert.Equal(new[] { "Initialize", "Configure", "Enable", "Disable" }, scanner.Engine.Calls);
        }
    }
}
