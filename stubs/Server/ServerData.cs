// Stand-in for the LiMA NG backend server: its data folder (users, plants, registers, trips and
// orders, read anew on every request) and its store folder (what the app uploads).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Xml.Linq;

namespace LiMANG.StubServer
{
    public sealed class Settings
    {
        public int tokenLifetimeSeconds { get; set; } = 3600;
        public int passwordValidityDays { get; set; } = 90;
        public int passwordWarningDays { get; set; } = 7;
        public int autoLogOffHours { get; set; } = 8;
    }

    public sealed class User
    {
        public string userName { get; set; }
        public string password { get; set; }
        public string passwordChanged { get; set; }
        public string firstName { get; set; }
        public string lastName { get; set; }
        public string languageId { get; set; }
        public int menuId { get; set; }
        public int auxillaryMenuId { get; set; }
        public bool mustChangePassword { get; set; }
        public List<string> plants { get; set; } = new List<string>();

        public bool IsAssignedTo(string plant)
        {
            return plants.Contains(plant);
        }
    }

    public sealed class Plant
    {
        public string code { get; set; }
        public string name1 { get; set; }
        public string name2 { get; set; }
        public string street { get; set; }
        public string postalCode { get; set; }
        public int salesOrgId { get; set; }
        public int configId { get; set; }
        public int clusterId { get; set; }
        public int languageId { get; set; }
    }

    public sealed class Language
    {
        public int id { get; set; }
        public string code { get; set; }
        public string name { get; set; }
        public bool isDefault { get; set; }
    }

    public sealed class Customer
    {
        public string number { get; set; }
        public string name1 { get; set; }
        public string name2 { get; set; }
        public string street { get; set; }
        public string postalCode { get; set; }
        public string city { get; set; }
        public string country { get; set; }
        public string telephone { get; set; }
        /// <summary>
        /// Per weekday ("Monday", ...): morning from, morning till, noon from, noon till.
        /// </summary>
        public Dictionary<string, List<string>> openingHours { get; set; } = new Dictionary<string, List<string>>();
        public List<ContactPerson> contacts { get; set; } = new List<ContactPerson>();
        public List<CustomerMemo> memos { get; set; } = new List<CustomerMemo>();
        public Dictionary<string, int> holdings { get; set; } = new Dictionary<string, int>();
        /// <summary>A home-care patient's data (attribute name to value: DateOfBirth, MaskType, ...).</summary>
        public Dictionary<string, string> patient { get; set; }
    }

    public sealed class ContactPerson
    {
        public string number { get; set; }
        public string firstName { get; set; }
        public string surname { get; set; }
        public string telephone { get; set; }
        public string function { get; set; }
        public string department { get; set; }
    }

    public sealed class CustomerMemo
    {
        public string telequeryNumber { get; set; }
        public string subjectCode { get; set; }
        public string description { get; set; }
        public string userId { get; set; }
        public string actionFlag { get; set; }
    }

    public sealed class Trip
    {
        public string number { get; set; }
        public string plant { get; set; }
        public string date { get; set; }
        public string driver { get; set; }
        public string vehicle { get; set; }
        public string shipmentType { get; set; }
        public List<string> deliveries { get; set; } = new List<string>();
    }

    public sealed class Shipment
    {
        public string number { get; set; }
        public string plant { get; set; }
        public string date { get; set; }
        public List<string> deliveries { get; set; } = new List<string>();
    }

    public sealed class Delivery
    {
        public string number { get; set; }
        public string type { get; set; }
        public string plant { get; set; }
        public string date { get; set; }
        public string customer { get; set; }
        public string salesOrder { get; set; }
        public string purchaseOrder { get; set; }
        public string callOff { get; set; }
        public string currency { get; set; }
        public string contactName { get; set; }
        public string contactPhone { get; set; }
        public List<DeliveryItem> items { get; set; } = new List<DeliveryItem>();
        public List<DeliveryTextLine> texts { get; set; } = new List<DeliveryTextLine>();
    }

    /// <summary>A line of a delivery's long texts (its text id and line number say what it holds).</summary>
    public sealed class DeliveryTextLine
    {
        public string textId { get; set; }
        public string lineNumber { get; set; }
        public string tagColumn { get; set; }
        public string language { get; set; }
        public string line { get; set; }
    }

    public sealed class DeliveryItem
    {
        public string material { get; set; }
        public double quantity { get; set; }
        public bool isReturn { get; set; }
        public string batch { get; set; }
    }

    public sealed class Orders
    {
        public List<Trip> trips { get; set; } = new List<Trip>();
        public List<Shipment> shipments { get; set; } = new List<Shipment>();
        public List<Delivery> deliveries { get; set; } = new List<Delivery>();
    }

    /// <summary>
    /// One register table: a CSV file whose first line names the columns. Values hold no commas.
    /// </summary>
    public sealed class Table
    {
        public Table(string[] columns, List<string[]> rows, DateTime changed)
        {
            Columns = columns;
            Rows = rows;
            Changed = changed;
        }

        public string[] Columns { get; private set; }

        public List<string[]> Rows { get; private set; }

        /// <summary>
        /// When the file last changed: the register's timestamp.
        /// </summary>
        public DateTime Changed { get; private set; }

        public string Value(string[] row, string column)
        {
            int index = Array.IndexOf(Columns, column);
            return index >= 0 && index < row.Length ? row[index] : string.Empty;
        }
    }

    /// <summary>
    /// The data folder. Each call reads its file anew, so edits show on the next request.
    /// </summary>
    public sealed class ServerData
    {
        private static readonly JsonSerializerOptions jsonOptions = new JsonSerializerOptions { PropertyNameCaseInsensitive = true, ReadCommentHandling = JsonCommentHandling.Skip };

        public ServerData(string folder)
        {
            Folder = Path.GetFullPath(folder);
        }

        public string Folder { get; private set; }

        public Settings Settings() { return Read<Settings>("settings.json"); }

        public List<User> Users() { return Read<List<User>>("users.json"); }

        public List<Plant> Plants() { return Read<List<Plant>>("plants.json"); }

        public List<Language> Languages() { return Read<List<Language>>("languages.json"); }

        public List<Customer> Customers() { return Read<List<Customer>>("customers.json"); }

        public Orders Orders() { return Read<Orders>("orders.json"); }

        /// <summary>
        /// Configuration groups: group code to key code to value.
        /// </summary>
        public Dictionary<string, Dictionary<string, string>> Configuration()
        {
            return Read<Dictionary<string, Dictionary<string, string>>>("configuration.json");
        }

        public XElement Xml(string name)
        {
            return XElement.Load(Path.Combine(Folder, name));
        }

        public DateTime Changed(string name)
        {
            return LastWrite(Path.Combine(Folder, name));
        }

        /// <summary>
        /// When the file last changed, to the whole second: the stamps the app sends back have no
        /// fractions, so a file changed in the second of a sync would seem newer than it.
        /// </summary>
        private static DateTime LastWrite(string file)
        {
            DateTime time = File.GetLastWriteTime(file);
            return time.AddTicks(-(time.Ticks % TimeSpan.TicksPerSecond));
        }

        public User FindUser(string userName)
        {
            if (string.IsNullOrEmpty(userName))
            {
                return null;
            }
            return Users().FirstOrDefault(u => u.userName.Equals(userName, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// registers/NAME.csv; a register without a file has no rows.
        /// </summary>
        public Table Register(string name)
        {
            string file = Path.Combine(Folder, "registers", name + ".csv");
            if (!File.Exists(file))
            {
                return new Table(new string[0], new List<string[]>(), DateTime.MinValue);
            }
            string[] lines = File.ReadAllLines(file).Where(line => line.Trim().Length > 0).ToArray();
            return new Table(lines[0].Split(','), lines.Skip(1).Select(line => line.Split(',')).ToList(), LastWrite(file));
        }

        private T Read<T>(string name)
        {
            return JsonSerializer.Deserialize<T>(File.ReadAllText(Path.Combine(Folder, name)), jsonOptions);
        }

        /// <summary>
        /// The app's last-sync stamps are "yyyyMMdd hh:mm:ss" with a 12-hour clock and no AM/PM:
        /// the earliest reading (the morning's; 12 as 0) is taken, so a set changed since may be
        /// sent again (its Del keys go before its rows, so it stands once) but none is missed.
        /// Unreadable or empty means never synchronised.
        /// </summary>
        public static DateTime ParseSyncStamp(string stamp)
        {
            DateTime value;
            string[] formats = { "yyyyMMdd hh:mm:ss", "yyyyMMdd HH:mm:ss", "yyyyMMdd", "yyyy-MM-dd HH:mm:ss", "yyyy-MM-dd" };
            if (!string.IsNullOrWhiteSpace(stamp)
                && DateTime.TryParseExact(Uri.UnescapeDataString(stamp).Trim(), formats, CultureInfo.InvariantCulture, DateTimeStyles.None, out value))
            {
                return value;
            }
            return DateTime.MinValue;
        }

        /// <summary>
        /// The dates the app sends (yyyyMMdd, dd.MM.yyyy, ...) as a date.
        /// </summary>
        public static DateTime? ParseDate(string text)
        {
            DateTime value;
            string[] formats = { "yyyyMMdd", "yyyy-MM-dd", "dd.MM.yyyy", "dd/MM/yyyy", "MM/dd/yyyy", "yyyyMMdd HH:mm:ss" };
            if (!string.IsNullOrWhiteSpace(text)
                && DateTime.TryParseExact(text.Trim(), formats, CultureInfo.InvariantCulture, DateTimeStyles.None, out value))
            {
                return value.Date;
            }
            return null;
        }
    }

    /// <summary>
    /// The store folder: transactions/, images/, logs/, ugc/, events/, sent/ (the register keys
    /// sent to each device) and passwords.json (the passwords users changed, over those of the data folder).
    /// </summary>
    public sealed class UploadStore
    {
        private readonly object sync = new object();

        private sealed class PasswordRecord
        {
            public string password { get; set; }
            public string changed { get; set; }
            public List<string> history { get; set; } = new List<string>();
        }

        public UploadStore(string folder)
        {
            Folder = Path.GetFullPath(folder);
            Directory.CreateDirectory(Folder);
        }

        public string Folder { get; private set; }

        /// <summary>
        /// Saves the transaction XML as transactions/DEVICE_TYPE_SEQUENCE.xml; a second upload
        /// with the same device, type and sequence number keeps the first.
        /// </summary>
        public string SaveTransaction(string deviceId, string typeId, string sequenceNumber, string userName, string plant, string xml)
        {
            string folder = Path.Combine(Folder, "transactions");
            Directory.CreateDirectory(folder);
            string file = Path.Combine(folder, SafeName(deviceId) + "_" + SafeName(typeId) + "_" + SafeName(sequenceNumber) + ".xml");
            lock (sync)
            {
                if (!File.Exists(file))
                {
                    File.WriteAllText(file, xml);
                    File.AppendAllText(Path.Combine(folder, "index.txt"), string.Join("\t",
                        DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), deviceId, typeId, sequenceNumber, userName, plant, Path.GetFileName(file)) + Environment.NewLine);
                }
            }
            return file;
        }

        public string SaveImage(string deviceId, string deliveryNumber, string materialNumber, string typeId, byte[] bytes)
        {
            string extension = bytes.Length > 3 && bytes[0] == 0x89 && bytes[1] == 0x50 ? ".png"
                : bytes.Length > 2 && bytes[0] == 0xFF && bytes[1] == 0xD8 ? ".jpg" : ".bin";
            string name = string.Join("_", new[] { deliveryNumber, materialNumber, typeId }.Where(part => !string.IsNullOrEmpty(part)));
            return SaveBytes("images", deviceId, name, bytes, extension);
        }

        public string SaveText(string kind, string deviceId, string name, string text, string extension)
        {
            return SaveBytes(kind, deviceId, name, new System.Text.UTF8Encoding(false).GetBytes(text), extension);
        }

        private string SaveBytes(string kind, string deviceId, string name, byte[] bytes, string extension)
        {
            string folder = Path.Combine(Folder, kind);
            Directory.CreateDirectory(folder);
            lock (sync)
            {
                string stem = Path.Combine(folder, DateTime.Now.ToString("yyyyMMdd-HHmmss") + "_" + SafeName(deviceId) + "_" + SafeName(name));
                string file = stem + extension;
                for (int i = 2; File.Exists(file); i++)
                {
                    file = stem + "-" + i + extension;
                }
                File.WriteAllBytes(file, bytes);
                return file;
            }
        }

        public string CurrentPassword(User user)
        {
            PasswordRecord record;
            return Passwords().TryGetValue(user.userName.ToUpperInvariant(), out record) ? record.password : user.password;
        }

        public DateTime PasswordChanged(User user)
        {
            PasswordRecord record;
            string changed = Passwords().TryGetValue(user.userName.ToUpperInvariant(), out record) ? record.changed : user.passwordChanged;
            return ServerData.ParseDate(changed) ?? DateTime.Today;
        }

        /// <summary>
        /// The current password and those used before it.
        /// </summary>
        public List<string> PasswordHistory(User user)
        {
            PasswordRecord record;
            var history = new List<string> { CurrentPassword(user) };
            if (Passwords().TryGetValue(user.userName.ToUpperInvariant(), out record))
            {
                history.AddRange(record.history);
            }
            return history;
        }

        public void ChangePassword(User user, string newPassword)
        {
            lock (sync)
            {
                var passwords = Passwords();
                var history = PasswordHistory(user);
                passwords[user.userName.ToUpperInvariant()] = new PasswordRecord
                {
                    password = newPassword,
                    changed = DateTime.Today.ToString("yyyy-MM-dd"),
                    history = history
                };
                File.WriteAllText(Path.Combine(Folder, "passwords.json"), JsonSerializer.Serialize(passwords, new JsonSerializerOptions { WriteIndented = true }));
            }
        }

        /// <summary>
        /// The register keys last sent to the device for a set (sent/DEVICE/SET.txt, one a line; no
        /// device: sent/none): returns them and keeps the given ones instead.
        /// </summary>
        public string[] SwapSentKeys(string deviceId, string set, List<string> keys)
        {
            string file = Path.Combine(Folder, "sent", SafeName(deviceId), SafeName(set) + ".txt");
            lock (sync)
            {
                string[] sent = File.Exists(file) ? File.ReadAllLines(file) : new string[0];
                Directory.CreateDirectory(Path.GetDirectoryName(file));
                File.WriteAllLines(file, keys);
                return sent;
            }
        }

        private Dictionary<string, PasswordRecord> Passwords()
        {
            string file = Path.Combine(Folder, "passwords.json");
            return File.Exists(file)
                ? JsonSerializer.Deserialize<Dictionary<string, PasswordRecord>>(File.ReadAllText(file))
                : new Dictionary<string, PasswordRecord>();
        }

        private static string SafeName(string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                return "none";
            }
            char[] invalid = Path.GetInvalidFileNameChars();
            return new string(value.Select(c => invalid.Contains(c) || c == '_' ? '-' : c).ToArray());
        }
    }
}
