using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Draravo.LiMA_NG.Common;

namespace Draravo.LiMA_NG.HardwareAbstraction.Printing
{
    /// <summary>
    /// Base of the printer drivers. Print connects the transport, waits for the printer, then
    /// hands each block of the parsed layout, in order, to the driver's step for its type, between
    /// BeginPrintJob and EndPrintJob.
    /// </summary>
    public abstract class Printer : IPrinter
    {
        /// <summary>
        /// Milliseconds the printer has to become ready before a job.
        /// </summary>
        protected const int PrinterReadyTimeout = 30000;

        protected Printer(ITransport transport, Dictionary<string, object> parameters)
        {
            Transport = transport;
            Parameters = parameters ?? new Dictionary<string, object>();
        }

        /// <summary>
        /// The link to the printer.
        /// </summary>
        protected ITransport Transport { get; private set; }

        /// <summary>
        /// Driver settings given by the caller (e.g. "btaddress", "printmode", "PIN").
        /// </summary>
        protected Dictionary<string, object> Parameters { get; private set; }

        public abstract string Descriptor { get; }

        /// <summary>
        /// The printer's last reported status, as text for error messages.
        /// </summary>
        protected abstract string LastPrinterStatusAsString { get; }

        /// <summary>
        /// A printer that renders no image gives null.
        /// </summary>
        public virtual byte[] GetPrintedImageStream()
        {
            return null;
        }

        /// <summary>
        /// Prints the layout. Block types without a step of their own (e.g. "line") are skipped.
        /// Any failure reaches the caller as a PrinterException; the transport is disconnected
        /// in every case.
        /// </summary>
        public virtual async Task Print(ParsedLayout pl)
        {
            try
            {
                if (!Transport.IsConnected)
                {
                    await Transport.Connect();
                }
                await WaitUntilPrinterIsReady(PrinterReadyTimeout);
                await BeginPrintJob(pl);

                foreach (Dictionary<string, object> block in pl)
                {
                    object type;
                    block.TryGetValue("type", out type);
                    switch (type as string)
                    {
                        case "text":
                            object text;
                            block.TryGetValue("data", out text);
                            await PrintText(text as string ?? string.Empty);
                            break;
                        case "image":
                            await PrintImage(block);
                            break;
                        case "barcode":
                            await PrintBarcode(block);
                            break;
                        case "binary":
                            await PrintBinary(block);
                            break;
                        case "font":
                            await SetFont(block);
                            break;
                        case "page":
                            await SetPage(block);
                            break;
                    }
                }

                await EndPrintJob();
            }
            catch (PrinterException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw new PrinterException("Printing on " + Descriptor + " failed. " + LastPrinterStatusAsString, ex);
            }
            finally
            {
                Transport.Disconnect();
            }
        }

        protected abstract Task WaitUntilPrinterIsReady(int timeout);

        protected abstract Task BeginPrintJob(ParsedLayout pl);

        protected abstract Task EndPrintJob();

        protected abstract Task PrintText(string text);

        protected abstract Task PrintImage(Dictionary<string, object> image);

        protected abstract Task PrintBarcode(Dictionary<string, object> barcode);

        protected abstract Task PrintBinary(Dictionary<string, object> binary);

        protected abstract Task SetFont(Dictionary<string, object> font);

        protected abstract Task SetPage(Dictionary<string, object> page);
    }
}
