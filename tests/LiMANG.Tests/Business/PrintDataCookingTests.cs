/*
 * Builds a finished delivery end to end and checks the delivery note rendered from it. The trip is
 * downloaded and the printer layouts loaded first. The cylinder material is added so the recorded
 * items can refer to it. Four scans are stored against the planned delivery and its status is set
 * to "D". The delivery is then read again and handed to PrintManager.PrintDataCooking with the
 * "TripDeliveryNG" layout. The order matters: the layout must be loaded before cooking, and the
 * note is rendered from the delivery read after the status change, not from the planned one.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Draravo.LiMA_NG.Business;
using Draravo.LiMA_NG.Business.Process;
using Draravo.LiMA_NG.Common;
using Draravo.LiMA_NG.DataAccess;
using Draravo.LiMA_NG.Model;
using Xunit;

namespace LiMANG.Tests.Business
{
    // The delivery note of a finished trip delivery: the trip and the printer layouts come from
    // the backend stand-in, the delivered cylinders from the driver's scans.
    [Collection(BusinessCollection.Name)]
    public class PrintDataCookingTests
    {
        /// <summary>
        /// xUnit makes a new instance for each test, so every test in the class starts logged in as
        /// DRIVER1.
        /// </summary>
        public PrintDataCookingTests(BusinessDevice device)
        {
            device.LogIn("DRIVER1", "1000");
        }

        [Fact]
        public async Task FinishedTripDeliveryIsCookedIntoItsDeliveryNote()
        {
            // Trip "4711" is fetched by number; the two false flags are passed as they stand.
            await ServerManagerFactory.Instance.Manager.DownloadTrip(TripRequestType.TripByNumber, "4711", false, false);
            // Loads the printer layouts, which the cooking step below looks up by the name
            // "TripDeliveryNG".
            await new RegisterManagerGenFive().processPrinterLayoutMediator(true);
            var dataAccess = new DataAccessManager();
            dataAccess.UpsertMaterial(new Material { id = 100010, material_number = "100010", material_type = "01", icc_container = 1 });
            // The shipment number is the trip number padded to ten digits: "4711" becomes
            // "0000004711".
            int tripId = dataAccess.GetTripIdByShipmentNumber("0000004711");
            Delivery planned = new TripDeliveryProcess().GetTripDelivery(tripId).Single(d => d.delivery_number == "0080001001");
            // An is_return of 0 is a supplied cylinder and 1 is a returned one. Three 0s and one 1
            // give the "Supplied: 3   Returned: 1" checked at the end.
            foreach (var (serial, isReturn) in new[] { ("HA000101", 0), ("HA000102", 0), ("HA000103", 0), ("HA000109", 1) })
            {
                // GetPrimaryKeyValue is read again on each pass, after the previous insert, so the
                // four rows are given separate ids.
                dataAccess.UpsertDeliveryItemActual(new DeliveryItemActual
                {
                    id = dataAccess.GetPrimaryKeyValue(nameof(DeliveryItemActual)) + 1,
                    delivery_id = planned.id,
                    material_id = 100010,
                    material_type = "i",
                    barcode = serial,
                    is_return = isReturn,
                    quantity_actual = "1"
                });
            }
            // The status change comes before the second read, so the delivery that is cooked
            // carries status "D" and the four actual items.
            dataAccess.ChangeDeliveryStatus(planned.id, "D");
            Delivery finished = new TripDeliveryProcess().GetTripDelivery(tripId).Single(d => d.delivery_number == "0080001001");

            // The delivery reaches the layout under the key "dataobject", and "EN" selects the
            // language of the note.
            ParsedLayout note = PrintManager.PrintDataCooking("TripDeliveryNG", new Dictionary<string, object> { { "dataobject", finished } }, "EN");

            Assert.Contains("Delivery: 0080001001   Sales order: 5000101", note.RenderedText);
            Assert.Contains("Customer: C-10001 ", note.RenderedText);
            Assert.Contains("Supplied: 3   Returned: 1", note.RenderedText);
        }
    }
}
