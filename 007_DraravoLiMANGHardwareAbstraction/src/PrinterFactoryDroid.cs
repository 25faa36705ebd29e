/*
 * Builds printers, their transports and Bluetooth pairing services for Android, after
 * CreateInstance has registered this factory as the shared instance. The pairing service depends
 * on the manufacturer that PlatformInformationService detected, so that service must be
 * initialized first. CreatePrinter picks a printer class by type. It builds the transport from the
 * same parameters dictionary that it then passes to the printer.
 */
using Draravo.LiMA_NG.HardwareAbstraction.Droid.Printing;
using Draravo.LiMA_NG.HardwareAbstraction.Printing;
using System;
using System.Collections.Generic;

namespace Draravo.LiMA_NG.HardwareAbstraction.Droid
{
    public class PrinterFactoryDroid : PrinterFactory
    {
        public override void CreateInstance()
        {
            Instance = this;
        }

        public override IBluetoothPairingService CreateBluetoothPairingService()
        {
            if (PlatformInformationService.Instance.CurrentDeviceManufacturer == PlatformInformationService.DeviceManufacturer.Zebra)
            {
                return new BluetoothPairingService_Zebra();
            }
            else
            {
                return new BluetoothPairingService();
            }
        }

        public override IPrinter CreatePrinter(PrinterType type, TransportType transport, Dictionary<string, object> parameters)
        {
            if (type == PrinterType.ToshibaBEP)
            {
                // Adds a fixed PIN to the caller's dictionary, so CreateTransport hands it to the
                // Bluetooth transport; a dictionary that already holds "PIN" makes Add throw.
                parameters.Add("PIN", "1234");
                return new ToshibaBEPPrinter(CreateTransport(transport, parameters), parameters);
            }
            else if (type == PrinterType.ZebraZQ)
            {
                return new ZebraZQPrinter(CreateTransport(transport, parameters), parameters);
            }
            else if (type == PrinterType.ImageFilePrinter)
            {
                return new ImageFilePrinter(CreateTransport(transport, parameters), parameters);
            }
            throw new Exception(LNGResourceManager.Instance.GetString("UnsupportedPrinterType") + type.ToString());
        }

        protected override ITransport CreateTransport(TransportType transport, Dictionary<string, object> parameters)
        {
            if (transport == TransportType.BluetoothRFCOMM)
            {
                string pin = null;
                // PIN is optional and stays null when absent, whereas a missing "btaddress" throws
                // KeyNotFoundException.
                try { pin = parameters["PIN"].ToString(); } catch { }

                return new BluetoothTransportDroid(parameters["btaddress"].ToString(), pin);
            }
            if (transport == TransportType.Dummy)
            {
                return new DummyTransport();
            }
            throw new Exception(String.Format(LNGResourceManager.Instance.GetString("UnsupportedPrinterTransportType"), transport.ToString()));
        }
    }
}
