// Stand-in for the LiMA NG backend server: the registers (master data) in the shapes the app's
// register readers take: RegisterMediator (LiMA), Register/RegisterNipp (NIPP), the streamed
// material registers, printer layouts, languages and the JSON registers of the NIPP backend.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml.Linq;

namespace LiMANG.StubServer
{
    public sealed class Registers
    {
        /// <summary>
        /// Separates the layout index from the layout definitions in a printer layout answer.
        /// </summary>
        public const string LayoutSeparator = "#@£$@£$@£$@$#";

        private readonly ServerData data;

        private readonly UploadStore store;

        public Registers(ServerData data, UploadStore store)
        {
            this.data = data;
            this.store = store;
        }

        private static string Stamp(DateTime time)
        {
            return time.ToString("yyyyMMdd HH:mm:ss");
        }

        /// <summary>
        /// A register set goes out when the request names it and its data changed after the
        /// request's last-sync stamp (an empty stamp asks for everything).
        /// </summary>
        private static bool Wanted(RequestParameters request, DateTime changed, params string[] names)
        {
            foreach (string name in names)
            {
                if (request.Has(name))
                {
                    return changed > ServerData.ParseSyncStamp(request.Get(name));
                }
            }
            return false;
        }

        /// <summary>
        /// &lt;NAME Timestamp=".."&gt;&lt;Del&gt;keys&lt;/Del&gt;&lt;RS&gt;rows&lt;/RS&gt;&lt;/NAME&gt;: RS carries whole records;
        /// Del, where given, the keys of the same records in the form its reader deletes by, so a
        /// set sent again stands once (Sent adds the keys sent before that the data no longer holds, and
        /// keeps only those for the sets updated in place).
        /// </summary>
        private static XElement Set(string name, DateTime changed, IEnumerable<XElement> rows, IEnumerable<XElement> keys = null)
        {
            return new XElement(name, new XAttribute("Timestamp", Stamp(changed)), keys == null ? null : new XElement("Del", keys), new XElement("RS", rows));
        }

        /// <summary>
        /// The sets whose readers update a row in place by its key: a Del of a key sent with the
        /// rows would delete the row and insert it under a new id, so their Del carries only the
        /// keys the data no longer holds.
        /// </summary>
        private static readonly string[] UpdatedInPlace = { "Configuration", "ReasonCode", "ComplaintReason", "Product", "ConfigFormMetaData", "SurchargeLabel", "MemoPhrase", "MemoSubject" };

        /// <summary>
        /// Adds to each Del the keys the device (the request's did) was sent for that set before
        /// and the data no longer holds, so a row removed or whose key changed goes from the
        /// device too; the keys sent now are kept in the store for the next sync.
        /// </summary>
        private XElement Sent(RequestParameters request, XElement root)
        {
            foreach (XElement del in root.Descendants("Del").ToList())
            {
                var keys = del.Elements().Select(key => key.ToString(SaveOptions.DisableFormatting)).ToList();
                string set = string.Join(".", del.Ancestors().Reverse().Select(element => element.Name.LocalName));
                if (del.Ancestors().Any(element => UpdatedInPlace.Contains(element.Name.LocalName)))
                {
                    del.RemoveNodes();
                }
                del.Add(store.SwapSentKeys(request.Get("did"), set, keys).Except(keys).Select(XElement.Parse));
            }
            return root;
        }

        /// <summary>
        /// One record per Row, its fields joined by "~|" in one attribute.
        /// </summary>
        private static IEnumerable<XElement> Records(Table table, Func<string[], IEnumerable<string>> fields)
        {
            return table.Rows.Select(row => new XElement("Row", new XAttribute("Data", string.Join("~|", fields(row)))));
        }

        private static IEnumerable<XElement> Records(Table table)
        {
            return Records(table, row => row);
        }

        private List<User> UsersOfPlant(string plant)
        {
            return data.Users().Where(user => user.IsAssignedTo(plant)).ToList();
        }

        /// <summary>
        /// The menus (or auxillary menus) of the requesting user, or of every user of the plant
        /// when the request names no user.
        /// </summary>
        private XElement Menus(string elementName, RequestParameters request, string plant, Func<User, int> menuId)
        {
            User user = data.FindUser(request.Get("userId", "UserId"));
            var ids = (user != null ? new List<User> { user } : UsersOfPlant(plant)).Select(menuId).Distinct().ToList();
            var menus = data.Xml("menus.xml").Elements(elementName).Where(menu => ids.Contains((int)menu.Attribute("Id")));
            return new XElement(elementName, new XAttribute("Timestamp", Stamp(data.Changed("menus.xml"))), menus);
        }

        private XElement ConfigurationSet()
        {
            var set = new XElement("Configuration", new XAttribute("Timestamp", Stamp(data.Changed("configuration.json"))));
            foreach (var group in data.Configuration())
            {
                set.Add(new XElement(group.Key, new XElement("Del", group.Value.Select(entry => new XElement("Cfg", new XAttribute("KeyCode", entry.Key)))), new XElement("RS",
                    group.Value.Select(entry => new XElement("Cfg", new XAttribute("KeyCode", entry.Key), new XAttribute("Cfg", entry.Value))))));
            }
            return set;
        }

        private XElement UserSet(string plant)
        {
            return Set("HHC_User", data.Changed("users.json"), UsersOfPlant(plant).Select(user => new XElement("User",
                new XAttribute("username", user.userName),
                new XAttribute("firstName", user.firstName),
                new XAttribute("lastName", user.lastName),
                new XAttribute("languageid", user.languageId),
                new XAttribute("menu_id", user.menuId),
                new XAttribute("auxillarymenu_id", user.auxillaryMenuId),
                new XAttribute("MustChangePassword", user.mustChangePassword ? "Y" : "N"))));
        }

        private XElement StockSet()
        {
            Table stock = data.Register("Stock");
            var locations = stock.Rows.Select(row => new XElement("Location",
                new XAttribute("locationtype", stock.Value(row, "locationtype")),
                new XAttribute("locationtypedesc", stock.Value(row, "locationtypedesc")))).ToList();
            return Set("Stock", stock.Changed, locations, locations);
        }

        /// <summary>
        /// The LiMA registers (RegisterMediator), one child per set the request names.
        /// </summary>
        public Answer RegisterMediator(RequestParameters request)
        {
            string plant = request.Get("currentplant", "CurrentPlant") ?? string.Empty;
            var root = new XElement("RegisterMediator", new XAttribute("Timestamp", Stamp(DateTime.Now)));

            if (Wanted(request, data.Changed("plants.json"), "Plant"))
            {
                var plants = data.Plants().Select(p => new XElement("Row", new XAttribute("Code", p.code))).ToList();
                root.Add(Set("Plant", data.Changed("plants.json"), plants, plants));
            }
            if (Wanted(request, data.Changed("users.json"), "HHC_User", "HHC_Users"))
            {
                root.Add(UserSet(plant));
            }
            if (Wanted(request, data.Changed("users.json"), "UserPlant"))
            {
                var userPlants = UsersOfPlant(plant).SelectMany(user => user.plants.Select(p =>
                    new XElement("Row", new XAttribute("user_id", user.userName), new XAttribute("plant_id", p)))).ToList();
                root.Add(Set("UserPlant", data.Changed("users.json"), userPlants, userPlants));
            }
            if (Wanted(request, data.Changed("menus.xml"), "Menu"))
            {
                root.Add(Menus("Menu", request, plant, user => user.menuId));
            }
            if (Wanted(request, data.Changed("menus.xml"), "AuxillaryMenu"))
            {
                root.Add(Menus("AuxillaryMenu", request, plant, user => user.auxillaryMenuId));
            }
            if (Wanted(request, data.Changed("configuration.json"), "Configuration"))
            {
                root.Add(ConfigurationSet());
            }
            // The Del keys: a record's first field (its id or code), a barcode's whole record.
            var keys = new Dictionary<string, Func<string[], IEnumerable<string>>> { { "Barcode", row => row } };
            foreach (string name in new[] { "ReasonCode", "ConfigFormMetaData", "VehicleCapacity", "Surcharge", "SurchargeLabel", "Barcode", "MemoPhrase", "MemoSubject" })
            {
                Table table = data.Register(name);
                if (Wanted(request, table.Changed, name))
                {
                    root.Add(Set(name, table.Changed, Records(table), Records(table, keys.ContainsKey(name) ? keys[name] : row => row.Take(1))));
                }
            }
            if (Wanted(request, data.Register("Stock").Changed, "Stock"))
            {
                root.Add(StockSet());
            }
            return Answer.Xml(Sent(request, root));
        }

        /// <summary>
        /// The NIPP registers (Register.asp, api/RegisterNipp).
        /// </summary>
        public Answer RegisterNipp(RequestParameters request)
        {
            string plant = request.Get("currentplant", "CurrentPlant") ?? string.Empty;
            var root = new XElement("Register", new XAttribute("Timestamp", Stamp(DateTime.Now)));

            if (Wanted(request, data.Changed("plants.json"), "Plant"))
            {
                root.Add(Set("Plant", data.Changed("plants.json"), data.Plants().Select(p => new XElement("Row",
                    new XAttribute("Data", string.Join("~|", p.code, p.configId, p.clusterId, p.languageId))))));
            }
            // The handheld users go out with the Menu too: a NIPP full sync (the login's) names only
            // Plant and Menu, and the users' rows carry the menu id the home screen picks by. The
            // other syncs name Menu with an empty stamp as well, but carry the last-sync stamp in
            // HHC_User: the sets that ride with the Menu go out when they changed after it.
            if (Wanted(request, data.Changed("users.json"), "HHC_User", "Hhc_User", "Menu"))
            {
                root.Add(UserSet(plant));
            }
            if (Wanted(request, data.Changed("menus.xml"), "Menu"))
            {
                root.Add(Menus("Menu", request, plant, user => user.menuId));
            }
            // The auxiliary menu goes out with the Menu too: the app's NIPP request never names it,
            // yet its reader takes it, and the trip schedule's side menu reads the file it writes.
            if (Wanted(request, data.Changed("menus.xml"), "AuxillaryMenu", "AuxMenu", "Menu"))
            {
                root.Add(Menus("AuxillaryMenu", request, plant, user => user.auxillaryMenuId));
            }
            // The configuration goes out with the Menu too: a NIPP full sync does not name it.
            if (Wanted(request, data.Changed("configuration.json"), "Configuration", "Menu"))
            {
                root.Add(ConfigurationSet());
            }
            Table reasons = data.Register("ReasonCode");
            // The reason codes go out with the Menu too: the app's NIPP request does not name
            // ComplaintReason, yet its reader takes them.
            if (Wanted(request, reasons.Changed, "ComplaintReason", "HHC_User", "Menu"))
            {
                root.Add(Set("ComplaintReason", reasons.Changed, Records(reasons), Records(reasons, row => row.Take(1))));
            }
            // The storage locations go out with the Menu too: a NIPP full sync does not name Stock.
            if (Wanted(request, data.Register("Stock").Changed, "Stock", "Menu"))
            {
                root.Add(StockSet());
            }
            Table gascodes = data.Register("Gascode");
            if (Wanted(request, gascodes.Changed, "Gascode"))
            {
                var gascodeRows = gascodes.Rows.Select(row =>
                    new XElement("Gascode", gascodes.Columns.Select((column, i) => new XAttribute(column, row[i])))).ToList();
                root.Add(Set("Gascode", gascodes.Changed, gascodeRows, gascodeRows));
            }
            Table barcodes = data.Register("Barcode");
            if (Wanted(request, barcodes.Changed, "Barcode", "HHC_User", "Menu"))
            {
                var barcodeRows = Records(barcodes, row => new[] { barcodes.Value(row, "valid_barcode") }).ToList();
                root.Add(Set("Barcode", barcodes.Changed, barcodeRows, barcodeRows));
            }
            Table products = data.Register("Product");
            // The product and barcode sets go out with the Menu too; the app's NIPP request names
            // neither, yet its reader takes them.
            if (Wanted(request, products.Changed, "Product", "HHC_User", "Menu"))
            {
                root.Add(Set("Product", products.Changed, Records(products, row => new[] { "productcode", "gascodetype", "tareweightflag", "quickcode", "description", "customerowned", "indfollowup" }
                    .Select(column => products.Value(row, column))), Records(products, row => new[] { products.Value(row, "productcode") })));
            }
            return Answer.Xml(Sent(request, root));
        }

        /// <summary>
        /// A streamed register (MaterialRegisterDownloadStreaming): pages of PageSize rows, each
        /// page a JSON list of string lists closed by "§". Command GetAll sends every row, Updates
        /// the rows when the register changed after UpdateTime, Deletes the ids of
        /// registers/NAME.deleted.csv. No rows: "[]".
        /// </summary>
        public Answer Streaming(RequestParameters request)
        {
            string register = request.Get("Register") ?? string.Empty;
            string command = request.Get("Command") ?? "GetAll";
            int pageSize;
            if (!int.TryParse(request.Get("PageSize"), out pageSize) || pageSize <= 0)
            {
                pageSize = 1000;
            }

            Table table;
            if (command.Equals("Deletes", StringComparison.OrdinalIgnoreCase))
            {
                table = data.Register(register + ".deleted");
            }
            else
            {
                table = data.Register(register);
            }
            if (table.Columns.Length == 0 && !command.Equals("Deletes", StringComparison.OrdinalIgnoreCase))
            {
                return Answer.Text("Unknown register " + register, 404);
            }

            List<string[]> rows = table.Rows;
            if (!command.Equals("GetAll", StringComparison.OrdinalIgnoreCase)
                && table.Changed <= ServerData.ParseSyncStamp(request.Get("UpdateTime")))
            {
                rows = new List<string[]>();
            }
            if (rows.Count == 0)
            {
                return Answer.Text("[]");
            }

            var body = new StringBuilder();
            for (int start = 0; start < rows.Count; start += pageSize)
            {
                body.Append('[');
                body.Append(string.Join(",", rows.Skip(start).Take(pageSize).Select(row =>
                    "[" + string.Join(",", row.Select(value => "\"" + value.Replace("\"", "&quot;") + "\"")) + "]")));
                body.Append("]§");
            }
            return Answer.Text(body.ToString());
        }

        /// <summary>
        /// The printer layouts of printerlayouts.xml: an index (types and their layouts), the
        /// separator, then each definition as &lt;ID&gt;&lt;lo&gt;...&lt;/lo&gt;&lt;/ID&gt;. A layout marked
        /// backend="NIPP" goes to the NIPP backends only (printerlayout.asp, api/PrinterLayout), in
        /// place of the other layouts of its type: their print data names other fields.
        /// </summary>
        public Answer PrinterLayouts(RequestParameters request, bool nipp)
        {
            var all = data.Xml("printerlayouts.xml").Elements("Layout").ToList();
            var nippTypes = all.Where(layout => (string)layout.Attribute("backend") == "NIPP").Select(layout => (string)layout.Attribute("typeid")).ToList();
            var layouts = all.Where(layout => (string)layout.Attribute("backend") == "NIPP"
                ? nipp : !(nipp && nippTypes.Contains((string)layout.Attribute("typeid")))).ToList();
            var index = new XElement("PrinterLayout", new XAttribute("Timestamp", Stamp(data.Changed("printerlayouts.xml"))));
            foreach (var type in layouts.GroupBy(layout => (string)layout.Attribute("typeid")))
            {
                index.Add(new XElement("LayoutType", new XAttribute("typeid", type.Key), type.Select(layout => new XElement("Layout",
                    new XAttribute("id", (string)layout.Attribute("id")),
                    new XAttribute("name", (string)layout.Attribute("name")),
                    new XAttribute("lang", (string)layout.Attribute("lang"))))));
            }
            var body = new StringBuilder();
            foreach (var layout in layouts)
            {
                string id = (string)layout.Attribute("id");
                body.Append("<" + id + "><lo>" + layout.Value.Trim() + "</lo></" + id + ">");
            }
            return Answer.Text(index.ToString(SaveOptions.DisableFormatting) + LayoutSeparator + body);
        }

        public Answer Languages(RequestParameters request)
        {
            return Answer.Xml(new XElement("Languages", data.Languages().Select(language => new XElement("Language",
                new XElement("languageid", language.id),
                new XElement("languagename", language.name),
                new XElement("languagecode", language.code),
                new XElement("defaultlang", language.isDefault ? "1" : "0")))));
        }

        /// <summary>
        /// A CSV register as a JSON list of objects named by the columns; empty when it did not
        /// change after the request's Lastsynctime.
        /// </summary>
        private static List<Dictionary<string, object>> JsonRows(Table table, RequestParameters request, Func<string[], bool> filter = null)
        {
            if (table.Changed <= ServerData.ParseSyncStamp(request.Get("Lastsynctime")))
            {
                return new List<Dictionary<string, object>>();
            }
            return table.Rows.Where(row => filter == null || filter(row)).Select(row =>
            {
                var item = new Dictionary<string, object>();
                for (int i = 0; i < table.Columns.Length; i++)
                {
                    item[table.Columns[i]] = i < row.Length ? row[i] : string.Empty;
                }
                return item;
            }).ToList();
        }

        public Answer ConfigurableGases(RequestParameters request)
        {
            return Answer.Json(JsonRows(data.Register("ConfigurableGases"), request));
        }

        public Answer UnDescriptions(RequestParameters request)
        {
            return Answer.Json(JsonRows(data.Register("UnDescription"), request));
        }

        /// <summary>
        /// The products with their names in every language (ProductName.csv).
        /// </summary>
        public Answer Products(RequestParameters request)
        {
            Table names = data.Register("ProductName");
            var products = JsonRows(data.Register("Product"), request);
            foreach (var product in products)
            {
                product["descriptions"] = names.Rows.Where(row => names.Value(row, "productcode") == (string)product["productcode"])
                    .Select(row => new Dictionary<string, string>
                    {
                        { "productcode", names.Value(row, "productcode") },
                        { "languageid", names.Value(row, "languageid") },
                        { "ProductName", names.Value(row, "ProductName") }
                    }).ToList();
            }
            return Answer.Json(products);
        }

        /// <summary>
        /// The cylinder batches of the requested plant (CylinderBatch.csv).
        /// </summary>
        public Answer Batches(RequestParameters request)
        {
            Table batches = data.Register("CylinderBatch");
            string plant = request.Get("PlantId") ?? string.Empty;
            var rows = JsonRows(batches, request, row => batches.Value(row, "plant") == plant);
            rows.ForEach(row => row.Remove("plant"));
            return Answer.Json(rows);
        }

        /// <summary>
        /// The DeviceSettings group of the configuration.
        /// </summary>
        public Answer DeviceSettings(RequestParameters request)
        {
            Dictionary<string, string> settings;
            data.Configuration().TryGetValue("DeviceSettings", out settings);
            return Answer.Xml(new XElement("DeviceSettings", (settings ?? new Dictionary<string, string>()).Select(setting =>
                new XElement("Setting", new XAttribute("Key", setting.Key), new XAttribute("Value", setting.Value)))));
        }
    }
}
