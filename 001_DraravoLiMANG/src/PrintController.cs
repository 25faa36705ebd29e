using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using System.Threading.Tasks;
using Android.Graphics;

using Draravo.LiMA_NG.Business;
using Draravo.LiMA_NG.Common;

namespace Draravo.LiMA_NG
{
    /// <summary>
    /// Controller handling all aspects of print management, with some parts usable 
    /// even on devices, which does not have any printer configured.
    /// This includes graphical printer confiugration configuration, preview of printouts, etc.
    /// </summary>
    public class PrintController : ControllerBase
    {
        /// <summary>
        /// What a printer layout is selected for.
        /// </summary>
        public enum TransactionType
        {
            Printing,
            Preview
        }

        /// <summary>
        /// Wraps printer manager failures and the "not configured" case, so callers catch one
        /// exception type.
        /// </summary>
        public class PrintControllerException : Exception
        {
            public PrintControllerException(string message)
                : base(message)
            { }

            public PrintControllerException(string message, Exception innerException)
                : base(message, innerException)
            { }

        }

        /// <summary>
        /// Gets current printer descriptor.
        /// </summary>
        /// <returns>The <see cref="PrinterDescriptor"/>.</returns>
        public static PrinterDescriptor PrinterDescriptor
        {
            get
            {
                return PrintManager.PrinterDescriptor;
            }
        }
        /// <summary>
        /// Gets the implemented printers (for test pages and configuration purposes).
        /// </summary>
        /// <value>The implemented printers.</value>
        public static List<string> ImplementedPrinters
        {
            get
            {
                return PrintManager.ImplementedPrinters;
            }
        }
        /// <summary>
        /// Gets the implemented transports (for tet pages and configuration purposes).
        /// </summary>
        /// <value>The implemented transports.</value>
        public static List<string> ImplementedTransports
        {
            get
            {
                return PrintManager.ImplementedTransports;
            }
        }
        /// <summary>
        /// Nothing in this class reads it; it is static shared state set from elsewhere.
        /// </summary>
        public static string DeliveryType
        {
            get; set;
        }

        /// <summary>
        /// Prints a test page on the printer, which is at given moment configured into 
        /// hardware abstraction. Can be used even if no printer is currently configured,
        /// as PrinterDescriptor is used for the printer instantiation..
        /// </summary>
        /// <returns>The test page.</returns>
        /// <param name="conf">Printer descriptor.</param>
        /// <param name="text">Text to print.</param>
        /// <param name="bitmap">Bitmap to print.</param>
        public static async Task PrintTestPage(PrinterDescriptor conf, string text, Bitmap bitmap)
        {
            await PrintManager.PrintTestPage(conf, text, bitmap);
        }
        /// <summary>
        /// Stores the printer configuration to the local tablet storage.
        /// </summary>
        /// <returns>The printer configuration.</returns>
        /// <param name="desc">Desc.</param>
        public static async Task SavePrinterConfiguration(PrinterDescriptor desc)
        {
            await PrintManager.SavePrinterConfiguration(desc);
        }


        /// <summary>
        /// Prints the data cooking for display purposes of printing preview. Works even if no
        /// printer is configured.
        /// </summary>
        /// <returns>The data cooking.</returns>
        /// <param name="type">Type.</param>
        /// <param name="data">Data.</param>
        /// <param name="languageCode"></param>
        public static ParsedLayout PrintDataCooking(string type, Dictionary<string, object> data, string languageCode = null)
        {
            // A null language falls back to the current user's language, and that lookup needs a
            // signed-in user with a language set; an empty string is passed on as given.
            if (languageCode == null)
            {
                languageCode = ConfigurationManager.Instance.CurrentUser.language.language_code;
            }

            return PrintManager.PrintDataCooking(type, data, languageCode);
        }

        /// <summary>
        /// Prints the BML Layout, which is chosen according to the layout name. All conditionals 
        /// are evaluated according to values in data dictionary.
        /// </summary>
        /// <returns>The data cooking.</returns>
        /// <param name="layouttype">BML layout name.</param>
        /// <param name="data">Data dictionary, which is used during printout for conditionals evaluation and data references.</param>
        public static async Task Print(string layouttype, Dictionary<string, object> data)
        {
            // The descriptor is read once here, so the configuration check and the print use the
            // same one.
            PrinterDescriptor desc = PrinterDescriptor;

            if (desc.IsPrinterConfigured)
            {
                try
                {
                    ParsedLayout pl = PrintDataCooking(layouttype, data);
                    await PrintManager.Print(desc, pl);
                }
                catch (PrintManager.PrinterManagerException ex)
                {
                    throw new PrintControllerException(ex.Message, ex);
                }
            }
            else
            {
                throw new PrintControllerException(LNGResourceManager.Instance.GetString("PrinterNotConfigured"));
            }
        }

        /// <summary>
        /// Prints the BML Layout from preparsed layout. 
        /// </summary>
        /// <returns>The data cooking.</returns>
        public static async Task Print(ParsedLayout pl)
        {
            if (PrinterDescriptor.IsPrinterConfigured)
            {
                try
                {
                    await PrintManager.Print(PrinterDescriptor, pl);
                }
                catch (PrintManager.PrinterManagerException ex)
                {
                    throw new PrintControllerException(ex.Message, ex);
                }
            }
            else
            {
                throw new PrintControllerException(LNGResourceManager.Instance.GetString("PrinterNotConfigured"));
            }
        }


        /// <summary>
        /// Renders a layout to PNG bytes for preview without checking whether a printer is
        /// configured.
        /// </summary>
        public static async Task<byte[]> PrintToPNGImage(ParsedLayout pl, bool mirror)
        {

            try
            {
                return await PrintManager.PrintToPNGImage(pl, mirror);
            }
            catch (PrintManager.PrinterManagerException ex)
            {
                throw new PrintControllerException(ex.Message, ex);
            }
        }
        /// <summary>
        /// Creates <see cref="PrinterDescriptor"/> from current printer settings.
        /// </summary>
        /// <returns>The config to descriptor.</returns>
        /// <param name="type">Type.</param>
        /// <param name="transport">Transport.</param>
        /// <param name="address">Address.</param>
        public static PrinterDescriptor PrinterConfigToDescriptor(string type, string transport, string address)
        {
            return PrintManager.PrinterConfigToDescriptor(type, transport, address);
        }
        /// <summary>
        /// Create current printer settings from <see cref="PrinterDescriptor"/>.
        /// </summary>
        /// <returns>The to printer config.</returns>
        /// <param name="desc">Desc.</param>
        /// <param name="type">Type.</param>
        /// <param name="transport">Transport.</param>
        /// <param name="address">Address.</param>
        public static void DescriptorToPrinterConfig(PrinterDescriptor desc, out string type, out string transport, out string address)
        {
            PrintManager.DescriptorToPrinterConfig(desc, out type, out transport, out address);
        }


        /// <summary>
        /// A fresh PrintManager is created on every call instead of using the static members above.
        /// </summary>
        public string GetLayoutNameForPrint(string layoutType, int isSelected = 0)
        {
            PrintManager printManager = new PrintManager();
            return printManager.GetLayoutNameForPrint(layoutType, isSelected);
        }

    }
}
