using System.Collections.Generic;

namespace Draravo.LiMA_NG.HardwareAbstraction.Printing
{
    /// <summary>
    /// Makes printers and pairing services for the platform. The platform subclass publishes
    /// itself through Instance; the static members translate printer and transport types to and
    /// from the names kept in the printer configuration.
    /// </summary>
    public abstract class PrinterFactory
    {
        public enum PrinterType
        {
            /// <summary>
            /// No printer configured.
            /// </summary>
            Virtual,
            ToshibaBEP,
            ZebraZQ,
            /// <summary>
            /// Renders the layout to a PNG image instead of printing it.
            /// </summary>
            ImageFilePrinter
        }

        public enum TransportType
        {
            /// <summary>
            /// No transport configured.
            /// </summary>
            Null,
            BluetoothRFCOMM,
            /// <summary>
            /// No device behind it, for printers that produce their output themselves.
            /// </summary>
            Dummy
        }

        /// <summary>
        /// Configuration names of the printer types; a name not listed reads as Virtual.
        /// </summary>
        private static readonly Dictionary<PrinterType, string> printerTypeNames = new Dictionary<PrinterType, string>
        {
            { PrinterType.Virtual, "Virtual" },
            { PrinterType.ToshibaBEP, "Toshiba B-EP" },
            { PrinterType.ZebraZQ, "Zebra ZQ" },
            { PrinterType.ImageFilePrinter, "Image" }
        };

        /// <summary>
        /// Configuration names of the transport types; a name not listed reads as Null.
        /// </summary>
        private static readonly Dictionary<TransportType, string> transportTypeNames = new Dictionary<TransportType, string>
        {
            { TransportType.Null, "Null" },
            { TransportType.BluetoothRFCOMM, "Bluetooth" },
            { TransportType.Dummy, "Dummy" }
        };

        public static PrinterFactory Instance { get; protected set; }

        /// <summary>
        /// Names of the printers a user can configure.
        /// </summary>
        public static List<string> ImplementedPrinters
        {
            get
            {
                return new List<string> { printerTypeNames[PrinterType.ToshibaBEP], printerTypeNames[PrinterType.ZebraZQ], printerTypeNames[PrinterType.ImageFilePrinter] };
            }
        }

        /// <summary>
        /// Names of the transports a user can configure.
        /// </summary>
        public static List<string> ImplementedTransports
        {
            get
            {
                return new List<string> { transportTypeNames[TransportType.BluetoothRFCOMM] };
            }
        }

        public static PrinterType TranslatePrinterType(string type)
        {
            foreach (var entry in printerTypeNames)
            {
                if (entry.Value == type)
                {
                    return entry.Key;
                }
            }
            return PrinterType.Virtual;
        }

        public static string TranslatePrinterType(PrinterType type)
        {
            return printerTypeNames[type];
        }

        public static TransportType TranslateTransportType(string transport)
        {
            foreach (var entry in transportTypeNames)
            {
                if (entry.Value == transport)
                {
                    return entry.Key;
                }
            }
            return TransportType.Null;
        }

        public static string TranslateTransportType(TransportType transport)
        {
            return transportTypeNames[transport];
        }

        /// <summary>
        /// Makes this factory the Instance.
        /// </summary>
        public abstract void CreateInstance();

        public abstract IBluetoothPairingService CreateBluetoothPairingService();

        public abstract IPrinter CreatePrinter(PrinterType type, TransportType transport, Dictionary<string, object> parameters);

        protected abstract ITransport CreateTransport(TransportType transport, Dictionary<string, object> parameters);
    }
}
