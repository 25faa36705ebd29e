/*
 * Checks the order of steps in Printer.Print, using a fake transport and a recording driver that
 * write into one shared log, so transport and driver calls appear interleaved. The second run
 * reuses the log and the layout, adding an image block whose driver hook throws. It checks how
 * that failure is wrapped and that the link still closes.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Draravo.LiMA_NG.Common;
using Draravo.LiMA_NG.HardwareAbstraction.Printing;
using Xunit;

namespace LiMANG.Tests.HardwareAbstraction
{
    public class PrintingTests
    {
        /// <summary>
        /// Only Connect and Disconnect leave a trace; every write and read succeeds at once and
        /// returns no data.
        /// </summary>
        private class FakeTransport : ITransport
        {
            public List<string> Log;
            public string Descriptor => "fake";
            public bool IsConnected { get; private set; }
            public Task Connect() { Log.Add("connect"); IsConnected = true; return Task.CompletedTask; }
            public void Disconnect() { Log.Add("disconnect"); IsConnected = false; }
            public Task CleanInputBuffer() => Task.CompletedTask;
            public Task Write(byte[] buffer, int length) => Task.CompletedTask;
            public Task<byte[]> WriteAndWaitForResponse(byte[] buffer, int length, int outLength, int timeout) => Task.FromResult(new byte[0]);
            public Task<int> WriteAndWaitForResponse(byte[] buffer, int length, byte[] outBuffer, int outLength, int timeout) => Task.FromResult(0);
            public Task<byte[]> Read(int length) => Task.FromResult(new byte[0]);
            public Task<byte[]> Read(int length, int timeout) => Task.FromResult(new byte[0]);
            public Task<int> Read(byte[] buffer, int length) => Task.FromResult(0);
            public Task<int> Read(byte[] buffer, int length, int timeout) => Task.FromResult(0);
        }

        private class RecordingPrinter : Printer
        {
            private readonly List<string> log;
            /// <summary>
            /// Gives the transport the same list, so connect and disconnect land among the driver's
            /// entries.
            /// </summary>
            public RecordingPrinter(List<string> log) : base(new FakeTransport { Log = log }, null) { this.log = log; }
            public override string Descriptor => "recording";
            /// <summary>
            /// A fixed status text that the failure test expects to find inside the
            /// PrinterException message.
            /// </summary>
            protected override string LastPrinterStatusAsString => "paper out";
            protected override Task WaitUntilPrinterIsReady(int timeout) { log.Add("ready"); return Task.CompletedTask; }
            protected override Task BeginPrintJob(ParsedLayout pl) { log.Add("begin"); return Task.CompletedTask; }
            protected override Task EndPrintJob() { log.Add("end"); return Task.CompletedTask; }
            protected override Task PrintText(string text) { log.Add("text " + text); return Task.CompletedTask; }
            /// <summary>
            /// The one failing hook, used to drive the error path.
            /// </summary>
            protected override Task PrintImage(Dictionary<string, object> image) { throw new InvalidOperationException("no image head"); }
            protected override Task PrintBarcode(Dictionary<string, object> barcode) { log.Add("barcode " + barcode["barcodetype"]); return Task.CompletedTask; }
            protected override Task PrintBinary(Dictionary<string, object> binary) { log.Add("binary"); return Task.CompletedTask; }
            protected override Task SetFont(Dictionary<string, object> font) { log.Add("font " + font["data"]); return Task.CompletedTask; }
            protected override Task SetPage(Dictionary<string, object> page) { log.Add("page"); return Task.CompletedTask; }
        }

        /// <summary>
        /// Builds a block with its type and one extra key, which is enough for the hooks that read
        /// it.
        /// </summary>
        private static Dictionary<string, object> Block(string type, string key, object value)
        {
            return new Dictionary<string, object> { { "type", type }, { key, value } };
        }

        // A print job hands the layout's blocks to the driver in order between begin and end, and
        // a driver failure comes out as a PrinterException with the link closed.
        [Fact]
        public async Task PrintHandsTheBlocksToTheDriverInOrderAndReportsFailuresAsPrinterException()
        {
            var log = new List<string>();
            var layout = new ParsedLayout();
            layout.PushBlock(Block("font", "data", "bold"));
            layout.PushBlock(Block("text", "data", "Delivery 4711"));
            // No hook override handles "line" and the expected log has no entry for it, so this
            // block produces no logged call.
            layout.PushBlock(Block("line", "x1", "10"));
            layout.PushBlock(Block("barcode", "barcodetype", "code128"));

            await new RecordingPrinter(log).Print(layout);

            // Connect comes before the readiness wait, and disconnect comes after EndPrintJob.
            Assert.Equal(new[] { "connect", "ready", "begin", "font bold", "text Delivery 4711", "barcode code128", "end", "disconnect" }, log);

            log.Clear();
            // Appended to the same layout, so the second run prints font, text and barcode again
            // before the image hook throws.
            layout.PushBlock(Block("image", "data", null));
            var error = await Assert.ThrowsAsync<PrinterException>(() => new RecordingPrinter(log).Print(layout));
            // The driver's exception is kept as InnerException rather than replaced.
            Assert.IsType<InvalidOperationException>(error.InnerException);
            Assert.Contains("paper out", error.Message);
            // Disconnect is still the last entry after the failure.
            Assert.Equal("disconnect", log[log.Count - 1]);
        }
    }
}
