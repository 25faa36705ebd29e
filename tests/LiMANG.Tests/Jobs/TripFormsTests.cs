/*
 * Drives the app through a JobsHost from a login to a trip's schedule or its first delivery, then
 * checks the screens shown and what was stored or sent. Each test builds its own host with a
 * callback that receives the data folder and rewrites files in it (configuration.json, the
 * registers' ConfigFormMetaData.csv), then replays one command list through Launch. The screens
 * are indexed after a skipped prefix, and the results are read back from the SQLite database under
 * AppFiles, the Bluetooth print file under DeviceFolder, and the transactions and images under
 * StoreFolder.
 */
using System;
using System.IO;
using System.Linq;
using SQLite;
using Xunit;

namespace LiMANG.Tests.Jobs
{
    /// <summary>
    /// The forms within a trip, driven at the launcher: trip 8001 of the server's data is
    /// downloaded and started, and its first delivery (a prescription text, PrescriptionInformation
    /// on) opened for processing.
    /// </summary>
    public sealed class TripFormsTests : IDisposable
    {
        /// <summary>
        /// Not readonly because each test assigns its own host with its own data callback; it is
        /// null until then.
        /// </summary>
        private JobsHost host;

        public void Dispose()
        {
            // The null-conditional call covers a test that throws before its host is assigned, for
            // example when the JobsHost constructor itself fails.
            host?.Dispose();
        }

        // The trip's DIFOT capture is left out here: these forms come at finalising, before it.
        private static void WithoutDifot(string data)
        {
            var configuration = Path.Combine(data, "configuration.json");
            // Only the quoted key text is replaced, so "CaptureDifot" becomes "CaptureDifotOff";
            // if the quoted text is absent, the file is written back unchanged.
            File.WriteAllText(configuration, File.ReadAllText(configuration).Replace("\"CaptureDifot\"", "\"CaptureDifotOff\""));
        }

        /// <summary>
        /// The common prefix, ending with the first delivery opened. Tests skip its length plus one
        /// screen, so screens[0] is the screen after the first appended command.
        /// </summary>
        private static string[] ToFirstDelivery()
        {
            return JobsHost.LogIn().Concat(new[]
            {
                "pick Gridview 0", "pick myGrid 1", "type txtTripNumber 8001", "tap btnContinue",
                "pick listTrips 0", "tap btnContinue", "tap btnTripPreviewContinue", "press Yes",
                "tap btnVehicleSubmit", "type edtBarometer 2000", "type edtReconfirmOdometer 2000", "tap btnPageSubmit", "tap startDelivery"
            }).ToArray();
        }

        // Finalising the delivery opens the health care form; its answers are stored as the
        // delivery's header texts and the delivery goes on to its finalising.
        [Fact]
        public void TheHealthCareFormOfAPrescribedDeliveryIsStoredWithItsTexts()
        {
            host = new JobsHost(WithoutDifot);
            // With that skip, index 4 is the screen after the fifth appended command, "tap
            // btnSubmit", which returns to the delivery's processing; index 5 follows the second
            // Finalize.
            var screens = host.Launch(ToFirstDelivery().Concat(new[]
            {
                "tap btnFinalize", "tap cbPrescribedSettingYes", "type etEquipmentFlowCheckValue 2 l/min", "type etPatientRelationship Daughter", "tap btnSubmit", "tap btnFinalize"
            }).ToArray()).Skip(ToFirstDelivery().Length + 1).ToArray();

            Assert.Contains("== UshealthCareActivity ==", screens[0]);
            Assert.Contains("== TripDeliveryProcessing ==", screens[4]);
            Assert.Contains("trip_signaturePad", screens[5]);

            using var db = new SQLiteConnection(Path.Combine(host.AppFiles, "DB", "ng_global.db"));
            // sqlite-net maps the text_line column onto the Text property of the same name.
            // Contains checks membership only, so the order of the lines and any extra lines under
            // 00010 do not matter.
            var texts = db.Query<Text>("select text_line from DeliveryText where line_number = '00010' order by id").Select(t => t.text_line).ToList();
            Assert.Contains("Prescribed setting Yes", texts);
            Assert.Contains("Equipment flow check 2 l/min", texts);
            Assert.Contains("Patient relationship Daughter", texts);
        }

        // With a lifeline form in the registers, finalising opens it: submitting the page unfilled
        // shows the app's message, filled it is stored with its answers and the comment.
        [Fact]
        public void TheLifelineFormAtFinalisingIsStoredWithItsAnswers()
        {
            // The form page is stored base64-encoded in the appended register row, so the HTML
            // needs no escaping inside the CSV.
            var page = Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes("<html><body>Lifeline audit</body></html>"));
            // The row ends with a newline so it stands as a complete line; it is appended after
            // WithoutDifot has rewritten the configuration.
            host = new JobsHost(data => { WithoutDifot(data); File.AppendAllText(Path.Combine(data, "registers", "ConfigFormMetaData.csv"), "4,4,Lifeline audit," + page + ",0,0,1,0,0\n"); });
            // The first submit is unfilled and raises the dialog at screens[1]. Typing into
            // ukLifeline_html supplies the answers as JSON, and the last submit is the sixth
            // command, hence screens[5].
            var screens = host.Launch(ToFirstDelivery().Concat(new[]
            {
                "tap btnFinalize", "tap ukLifeLine_submit", "press OK",
                "type ukLifeline_html [[{\"question\":\"Alarm tested\",\"answer\":\"Yes\",\"print_label\":\"Alarm\",\"print_value\":\"tested\"}]]",
                "type commentUkLifeLine alarm at the bed", "tap ukLifeLine_submit"
            }).ToArray()).Skip(ToFirstDelivery().Length + 1).ToArray();

            Assert.Contains("== UkLifeLineActivity ==", screens[0]);
            Assert.Contains("-- dialog --", screens[1]);
            Assert.Contains("== TripDeliveryProcessing ==", screens[5]);

            using var db = new SQLiteConnection(Path.Combine(host.AppFiles, "DB", "ng_global.db"));
            Assert.Equal(1, db.ExecuteScalar<int>("select count(*) from ConfigurableForm where configurable_form_type_id = 4 and comment = 'alarm at the bed'"));
            // The response row carries the question, answer and print_label exactly as given in
            // the typed JSON.
            Assert.Equal(1, db.ExecuteScalar<int>("select count(*) from ConfigurableFormResponse where question = 'Alarm tested' and answer = 'Yes' and print_label = 'Alarm'"));
        }

        // The trip schedule's Forms item lists the registers' forms; the chosen page's answers and
        // comment are stored, the signed finalising asks for the name and signature first, then
        // keeps the signature and (PrintAfter Question, answered yes) prints the form on the
        // Bluetooth printer chosen at home. A printed form without signature (Regulator handover,
        // so changed in the data) asks the same on its page: answered no, it is stored unprinted.
        [Fact]
        public void AConfigurableFormOfTheTripIsStoredSignedAndPrinted()
        {
            host = new JobsHost(data =>
            {
                var configuration = Path.Combine(data, "configuration.json");
                // Changes PrintAfter from Yes to Question, so the print is offered as a question
                // that the later "press Yes" and "press No" commands answer.
                File.WriteAllText(configuration, File.ReadAllText(configuration).Replace("\"PrintAfter\": \"Yes\"", "\"PrintAfter\": \"Question\""));
                var forms = Path.Combine(data, "registers", "ConfigFormMetaData.csv");
                // Only lines starting with "2,2," that contain the exact substring are changed;
                // every other line is written back as read.
                File.WriteAllLines(forms, File.ReadAllLines(forms).Select(line => line.StartsWith("2,2,") ? line.Replace(",1,0,1,0,300010", ",0,1,1,0,300010") : line));
            });
            // Builds the prefix as login, then the printer choice in settings, then
            // ToFirstDelivery without its login (Skip) and without "tap startDelivery" (SkipLast),
            // so the prefix ends on the trip schedule. This depends on LogIn returning the same
            // commands each call.
            var toSchedule = JobsHost.LogIn().Concat(new[] { "tap navigation_menu_settings", "pick spPrinterType 0", "type etPrinterAddress 00:11:22:33:44:0C", "tap btnPrinterSave" })
                .Concat(ToFirstDelivery().Skip(JobsHost.LogIn().Length).SkipLast(1)).ToArray();
            // No extra screen is skipped here, so screens[0] is the schedule reached by the prefix
            // and screens[n] follows the nth appended command. For example, screens[1] follows
            // "tap Forms" and screens[5] follows "tap btnSubmit".
            var screens = host.Launch(toSchedule.Concat(new[]
            {
                "tap Forms", "pick lstConfigurableFormTypeList 0",
                "type configFormHtml [[{\"question\":\"Valves closed and capped\",\"answer\":\"Yes\",\"print_label\":\"Valves\",\"print_value\":\"closed\"},{\"question\":\"Cylinders secured\",\"answer\":\"Yes\",\"print_label\":\"Secured\",\"print_value\":\"Yes\"}]]",
                "type txtInputComment two cylinders checked", "tap btnSubmit", "tap btnSubmitFinal", "press OK",
                "type txtRecieverName Maria Lindner", "tap signature_pad", "tap btnSubmitFinal", "press Yes",
                "pick lstConfigurableFormTypeList 1", "type configFormHtml [[{\"question\":\"Regulator handed over\",\"answer\":\"Handed\",\"print_label\":\"Regulator\",\"print_value\":\"handed\"}]]",
                "tap btnSubmit", "press No", "back"
            }).ToArray()).Skip(toSchedule.Length).ToArray();

            Assert.Contains("== SchduleTripActivity ==", screens[0]);
            Assert.Contains("== ConfigureFormTypeActivity ==", screens[1]);
            Assert.Contains("txtFormTitle: TextView \"Cylinder condition check\"", screens[2]);
            Assert.Contains("== ConfigFormFinalise ==", screens[5]);
            // The first btnSubmitFinal comes before any name or signature is entered, so it raises
            // a dialog; the second, at index 10, reaches the print question.
            Assert.Contains("-- dialog --", screens[6]);
            Assert.Contains("popupmsg: TextView \"Do you want to print the document?\"", screens[10]);
            Assert.Contains("== ConfigureFormTypeActivity ==", screens[11]);
            Assert.Contains("popupmsg: TextView \"Do you want to print the document?\"", screens[14]);
            Assert.Contains("== ConfigureFormTypeActivity ==", screens[15]);
            Assert.Contains("== SchduleTripActivity ==", screens[16]);

            using var db = new SQLiteConnection(Path.Combine(host.AppFiles, "DB", "ng_global.db"));
            Assert.Equal(1, db.ExecuteScalar<int>("select count(*) from ConfigurableForm where configurable_form_type_id = 1 and comment = 'two cylinders checked'"));
            // Two, because both answers of the first form are Yes; the second form's only answer
            // is Handed.
            Assert.Equal(2, db.ExecuteScalar<int>("select count(*) from ConfigurableFormResponse where answer = 'Yes'"));
            Assert.Equal(1, db.ExecuteScalar<int>("select count(*) from Resource where signer_name = 'Maria Lindner' and type = 'Image'"));
            // The print file is named after the chosen address with hyphens in place of colons.
            var printed = File.ReadAllText(Path.Combine(host.DeviceFolder, "bluetooth", "00-11-22-33-44-0C.bin"));
            Assert.Contains("CONFIGURABLE FORM", printed);
            Assert.Contains("Klinikum Nord Labor", printed);
            Assert.Contains("two cylinders checked", printed);
            Assert.Equal(1, db.ExecuteScalar<int>("select count(*) from ConfigurableFormResponse where question = 'Regulator handed over'"));
            // The file is read once, after all commands, so the missing label shows the second
            // form, answered No, was never printed.
            Assert.DoesNotContain("Regulator", printed);
        }

        // Trip 6201's delivery has a questionnaire service (620010, material type 07, its form in
        // the registers): picked in the services and added, its form opens; a page its script
        // reports incomplete shows the app's message, answered it is stored and the service
        // delivered; the trip's finalising uploads the delivery with it, the answers as a form and
        // the form's archived image.
        [Fact]
        public void AQuestionnaireServiceIsAnsweredDeliveredAndUploaded()
        {
            host = new JobsHost(WithoutDifot);
            // ChoosePrinter is placed right after login, so the printer is set before the trip is
            // downloaded.
            var toDelivery = JobsHost.LogIn().Concat(JobsHost.ChoosePrinter(0, "00:11:22:33:44:62")).Concat(new[]
            {
                "pick Gridview 0", "pick myGrid 1", "type txtTripNumber 6201", "tap btnContinue",
                "pick listTrips 0", "tap btnContinue", "tap btnTripPreviewContinue", "press Yes",
                "tap btnVehicleSubmit", "type edtBarometer 12345", "type edtReconfirmOdometer 12345", "tap btnPageSubmit", "tap startDelivery"
            }).ToArray();
            // Typing "false" into configFormHtml makes the page report itself incomplete, so the
            // fifth command, the first btnSubmit, shows the message at screens[4]. The filled
            // submit, the ninth command, shows the services header at screens[8]. The trip is then
            // finalised with a new odometer of 12480.
            var screens = host.Launch(toDelivery.Concat(new[]
            {
                "pick expScanList 3", "tap tvIccMaterialNum#2", "tap btnManualAdd", "type configFormHtml false", "tap btnSubmit", "press OK",
                "type configFormHtml [[{\"question\":\"Filter cleaned\",\"answer\":\"Yes\",\"print_label\":\"Filter\",\"answer_print_label\":\"cleaned\"},{\"question\":\"Flow rate checked\",\"answer\":\"No\",\"print_label\":\"Flow rate\",\"answer_print_label\":\"not checked\"}]]",
                "type txtInputComment filter replaced", "tap btnSubmit",
                "pick expScanList 2", "type tv_actualQty 2", "press enter", "tap swToggle",
                "tap btnFinalize", "type driverName Uwe Krause", "tap trip_signaturePad", "tap resubmitBtn", "press No",
                "tap btnFinalize", "press Yes", "type edtBarometer 12480", "type edtReconfirmOdometer 12480", "tap btnPageSubmit"
            }).ToArray()).Skip(toDelivery.Length + 1).ToArray();

            Assert.Contains("txtFormTitle: TextView \"Concentrator service check\"", screens[2]);
            Assert.Contains("popupmsg: TextView \"Please fill in all details.\"", screens[4]);
            Assert.Contains("tvTripDeliveryHeaderTitle: TextView \"Services 1/1\"", screens[8]);

            var transactions = Path.Combine(host.StoreFolder, "transactions");
            // Single requires exactly one transaction file matching the pattern; the service goes
            // up as an item of quantity 1.000 with its material as GasCode.
            Assert.Matches("<Item [^>]*Qty=\"1.000\" GasCode=\"620010\"", File.ReadAllText(Directory.GetFiles(transactions, "*_2123_*.xml").Single()));
            var form = File.ReadAllText(Directory.GetFiles(transactions, "*_2126_*.xml").Single());
            Assert.Contains("Comment=\"filter replaced\"", form);
            // The uploaded line carries the raw answer, No, rather than the answer's print label.
            Assert.Contains("<Line Question=\"Flow rate checked\" Response=\"No\" />", form);
            // Exactly one archived PNG must exist for the delivery and service material named in
            // the pattern.
            Assert.Single(Directory.GetFiles(Path.Combine(host.StoreFolder, "images"), "*_0080620001-620010-62.png"));
        }

        // A comment of two full print lines (53 characters each) is stored and uploaded as well.
        [Fact]
        public void AQuestionnaireWithACommentOfTwoFullLinesIsUploaded()
        {
            host = new JobsHost(WithoutDifot);
            var toDelivery = JobsHost.LogIn().Concat(JobsHost.ChoosePrinter(0, "00:11:22:33:44:62")).Concat(new[]
            {
                "pick Gridview 0", "pick myGrid 1", "type txtTripNumber 6201", "tap btnContinue",
                "pick listTrips 0", "tap btnContinue", "tap btnTripPreviewContinue", "press Yes",
                "tap btnVehicleSubmit", "type edtBarometer 12345", "type edtReconfirmOdometer 12345", "tap btnPageSubmit", "tap startDelivery"
            }).ToArray();
            // The comment is 106 characters, which is 2 × 53, so it exactly fills two print lines.
            const string comment = "filter replaced and tubing cleaned on site while the flow meter was checked against the new reference unit";
            // The screens are not checked here; only the upload is asserted.
            host.Launch(toDelivery.Concat(new[]
            {
                "pick expScanList 3", "tap tvIccMaterialNum#2", "tap btnManualAdd",
                "type configFormHtml [[{\"question\":\"Filter cleaned\",\"answer\":\"Yes\",\"print_label\":\"Filter\",\"answer_print_label\":\"cleaned\"},{\"question\":\"Flow rate checked\",\"answer\":\"No\",\"print_label\":\"Flow rate\",\"answer_print_label\":\"not checked\"}]]",
                "type txtInputComment " + comment, "tap btnSubmit",
                "pick expScanList 2", "type tv_actualQty 2", "press enter", "tap swToggle",
                "tap btnFinalize", "type driverName Uwe Krause", "tap trip_signaturePad", "tap resubmitBtn", "press No",
                "tap btnFinalize", "press Yes", "type edtBarometer 12480", "type edtReconfirmOdometer 12480", "tap btnPageSubmit"
            }).ToArray());

            var transactions = Path.Combine(host.StoreFolder, "transactions");
            // The attribute must hold the whole comment unbroken, so it fails if the comment is
            // cut at 53 characters or split into lines.
            Assert.Contains("Comment=\"" + comment + "\"", File.ReadAllText(Directory.GetFiles(transactions, "*_2126_*.xml").Single()));
        }

        /// <summary>
        /// Query needs a parameterless constructor and a settable property whose name matches the
        /// selected column.
        /// </summary>
        private sealed class Text
        {
            public string text_line { get; set; }
        }
    }
}
