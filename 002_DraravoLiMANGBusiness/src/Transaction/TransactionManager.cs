/*
 * Keeps one process-wide TransactionManager that owns the directory of stored transactions and
 * maps transaction types to the classes that build and load them. GenerateTransaction creates a
 * transaction of the requested type from caller data and writes it to the directory straight away.
 * GetUnsentTransactions, GetAllTransactions and GetTransaction list that directory and read each
 * file's type from the text before its first underscore. They then load each file through
 * DeserializeTransaction. The receipt-image and questionnaire lists come from DataAccessManager
 * rather than from files. Initialize must run before Instance is used, since Instance is null
 * until then.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Draravo.LiMA_NG.Common;
using Draravo.LiMA_NG.DataAccess;

namespace Draravo.LiMA_NG.Business.Transaction
{
    public sealed class TransactionManager
    {
        /// <summary>
        /// For most members the number equals the type prefix of the stored file names. The three
        /// unnumbered members after EndShift take 3003, 3004 and 3005. Each alias shares the value
        /// of the member it names, so a switch on an alias lands in that member's case.
        /// </summary>
        public enum TransactionType
        {
            ShipReturn          = 2122,
            SendDelivery        = 2123,
            SendMemo            = 2125,
            ConfigForm          = 2126,
            MaterialMovement    = 100,
            PlantInventory      = 50,
            CustomerInventory   = 54,
            LoadCylinderAdd     = 80,
            LoadCylinderRemove  = 82,
            UnLoadCylinderAdd   = 81,
            UnLoadCylinderRemove = 83,
            CustomerInventoryNipp = 51,
            StartOdometer       = 2127,
            EndOdometer         = 2128,
            GoodsReceipt        =2129,
            StreetFilling       =2132,
            SendDeliveryAudit   =4244,
            PODDSendDelivery    =2124,
            StartShift =3001,
            EndShift =3002,
            MOBEEL_TRIP,
            TripShortageAtPR,
            VSLMConfiguration,
            // the names other callers use for the members above
            CustomerBlindAudit = CustomerInventory,
            CustomerBlindAuditNIPP = CustomerInventoryNipp,
            PaperlessDelivery = PODDSendDelivery,
            MaterialMovementTransaction = MaterialMovement,
            PLANT_INVENTORY_OFFLINE = PlantInventory,
            ShipmentInventoryLoadAdd = LoadCylinderAdd,
            ShipmentInventoryLoadRemove = LoadCylinderRemove,
            ShipmentInventoryUnLoadAdd = UnLoadCylinderAdd,
            ShipmentInventoryUnLoadRemove = UnLoadCylinderRemove,
            StreetFillingReceipt = StreetFilling,
            DirectDelivery = ShipReturn,
            DELIVERY_RECORD = SendDelivery,
            DELIVERY_CONFIRM = SendDelivery,
            StartOfTransaction = StartShift,
            // A paperless (RSP) trip's begin and end odometer readings: the odometer upload, which
            // carries the truck id for RSP trips only.
            TripOnTime = StartOdometer,
            TripLate = EndOdometer
        }

        /// <summary>
        /// The directory path where transactions are persisted
        /// </summary>
        private readonly string transactionStoragePath;

        /// <summary>
        /// Private because it is a singleton class, instance is available using Instance for the public
        /// </summary>
        /// <param name="path">the path where transactions are stored in this app</param>
        private TransactionManager(String path)
        {
            transactionStoragePath = path;
        }

        /// <summary>
        /// Null until Initialize runs; calling Initialize again replaces the instance and its
        /// storage path.
        /// </summary>
        public static TransactionManager Instance { get; private set; }

        /// <summary>
        /// Create the TransactionManager object to be used in the app, only one instance of this object should be present per App Life Cycle
        /// </summary>
        /// <param name="transactionStoragePath">the path to transactions</param>
        public static void Initialize(String transactionStoragePath)
        {
            Instance = new TransactionManager(transactionStoragePath);
        }

        /// <summary>
        /// data must be what the chosen class expects; StreetFillingTransaction, for one, throws
        /// unless it receives a List&lt;DeliveryItemActual&gt;.
        /// </summary>
        public async Task<ITransaction> GenerateTransaction(TransactionType type, Object data)
        {

            ITransaction transaction = null;
            // Each case builds the transaction through its class's Create. Values without a case,
            // such as MOBEEL_TRIP, TripShortageAtPR and VSLMConfiguration, throw
            // InvalidOperationException before anything is written.
            switch (type)
            {
                case TransactionType.ShipReturn:
                    transaction = await ShipReturnTransaction.Create(transactionStoragePath, data);
                    break;

                case TransactionType.SendDelivery:
                    transaction = await SendDeliveryTransaction.Create(transactionStoragePath, data);
                    break;

                case TransactionType.SendMemo:
                    transaction = await MemoTransaction.Create(transactionStoragePath, data);
                    break;

                case TransactionType.ConfigForm:
                    transaction = await ConfigFormTransaction.Create(transactionStoragePath, data);
                    break;

                case TransactionType.MaterialMovement:
                    transaction = await MaterialMovementTransaction.Create(transactionStoragePath, data);
                    break;

                case TransactionType.PlantInventory:
                    transaction = await PlantInventoryTransaction.Create(transactionStoragePath, data);
                    break;

                case TransactionType.CustomerInventory:
                case TransactionType.CustomerInventoryNipp:
                    transaction = await CustomerInventoryTransaction.Create(transactionStoragePath, data);
                    break;

                // All four load and unload cylinder types are built by
                // ShipmentInspectionTransaction, while DeserializeTransaction loads each of them
                // through its own class.
                case TransactionType.LoadCylinderAdd:
                    transaction = await ShipmentInspectionTransaction.Create(transactionStoragePath, data);
                    break;
                case TransactionType.LoadCylinderRemove:
                    transaction = await ShipmentInspectionTransaction.Create(transactionStoragePath, data);
                    break;
                case TransactionType.UnLoadCylinderAdd:
                    transaction = await ShipmentInspectionTransaction.Create(transactionStoragePath, data);
                    break;
                case TransactionType.UnLoadCylinderRemove:
                    transaction = await ShipmentInspectionTransaction.Create(transactionStoragePath, data);
                    break;
                // The type strings passed here, "2129" for start and "2130" for end, differ from
                // the enum values 2127 and 2128. TransactionTypeFromFileName maps the prefixes
                // "2129" and "2130" back to StartOdometer and EndOdometer.
                case TransactionType.StartOdometer:
                    transaction = await OdometerTransaction.Create(transactionStoragePath, "2129", data);
                    break;
                case TransactionType.EndOdometer:
                    transaction = await OdometerTransaction.Create(transactionStoragePath, "2130", data);
                    break;
                case TransactionType.GoodsReceipt:
                    transaction = await SendGoodsReceiptTransaction.Create(transactionStoragePath, data);
                    break;
                case TransactionType.StreetFilling:
                    transaction = await StreetFillingTransaction.Create(transactionStoragePath, data);
                    break;
                case TransactionType.SendDeliveryAudit:
                    transaction = await SendDeliveryAuditTransaction.Create(transactionStoragePath, data);
                    break;
                case TransactionType.PODDSendDelivery:
                  transaction = await PODDSendDeliveryTransaction.Create(transactionStoragePath, data);
                  break;
                case TransactionType.StartShift:
                    transaction = await ShiftTransaction.Create(transactionStoragePath, "3001", data);
                    break;
                case TransactionType.EndShift:
                    transaction = await ShiftTransaction.Create(transactionStoragePath, "3002", data);
                    break;

                default:
                    throw new InvalidOperationException("Unknown transaction type: " + type);
            }
            // Each new transaction is on disk before it is returned, so it stays queued whatever
            // the caller does next; a file of the same name is overwritten.
            transaction.Serialize();
            return transaction;
        }

        public async Task<List<ITransaction>> GetUnsentTransactions()
        {
            var result = new List<ITransaction>();

            var root = new Java.IO.File(transactionStoragePath);

            Java.IO.File[] files = root.ListFiles();

            // Every listed file must carry a recognised type prefix, otherwise
            // TransactionTypeFromFileName throws and the whole listing fails.
            foreach (Java.IO.File f in files)
            {
                // Parked files, whose names end in ".ONHOLD", are left out of the unsent list.
                if (!f.Name.EndsWith(".ONHOLD"))
                {
                    result.Add(await DeserializeTransaction(TransactionTypeFromFileName(f.Name), f.Name));
                }
            }
            return result;
        }
        public async Task<List<ITransaction>> GetAllTransactions()
        {
            var result = new List<ITransaction>();

            // Unlike GetUnsentTransactions, parked .ONHOLD files are included. They load because
            // decoding uses only the part of the name before the first dot.
            Java.IO.File[] files = new Java.IO.File(transactionStoragePath).ListFiles();

            foreach (Java.IO.File f in files)
            {
                result.Add(await DeserializeTransaction(TransactionTypeFromFileName(f.Name), f.Name));
            }
            return result;
        }
        public List<IReceiptImage> GetUnsentReceiptImages()
        {
            List<IReceiptImage> unsentReceiptImages = new List<IReceiptImage>();

            var allReceiptImage = DataAccessManager.GetAllReceiptImages();
            if (allReceiptImage != null)
            {
                foreach (var receipt in allReceiptImage)
                {
                    // A receipt stored under the placeholder delivery number "SIGNPADDUMMYDEL"
                    // takes its number from signpad_delnum before it is wrapped. A null list from
                    // DataAccessManager gives an empty result.
                    if (receipt.delivery_number == "SIGNPADDUMMYDEL" )
                    {
                        receipt.delivery_number = receipt.signpad_delnum;
                    }
                    unsentReceiptImages.Add(new ReceiptImage(receipt));
                }
            }
            return unsentReceiptImages;
        }

        public List<IQuestionnaireImage> GetUnsentQuestionnaireImages()
        {
            List<IQuestionnaireImage> unsentQuestionnire = new List<IQuestionnaireImage>();
            var allQuestionnaireImage = DataAccessManager.GetAllQuestionnaires();
            
            // Each stored questionnaire becomes one QuestionnaireImage, in the order
            // DataAccessManager returns them.
            foreach (var quest in allQuestionnaireImage)
            {
                unsentQuestionnire.Add(new QuestionnaireImage(quest));

            }
            return unsentQuestionnire;
        }
        /// <summary>
        /// Loads one stored file through the Load method of its type's class. That method gets the
        /// storage path and file name, plus the type string for odometer and shift files. Types
        /// without a case throw InvalidOperationException.
        /// </summary>
        private async Task<ITransaction> DeserializeTransaction(TransactionType type, String fileName)
        {
            ITransaction transaction = null;
            switch (type)
            {
                case TransactionType.ShipReturn:
                    transaction = await ShipReturnTransaction.Load(transactionStoragePath, fileName);
                    break;

                case TransactionType.SendDelivery:
                    transaction = await SendDeliveryTransaction.Load(transactionStoragePath, fileName);
                    break;

                case TransactionType.SendMemo:
                    transaction = await MemoTransaction.Load(transactionStoragePath, fileName);
                    break;

                case TransactionType.ConfigForm:
                    transaction = await ConfigFormTransaction.Load(transactionStoragePath, fileName);
                    break;

                case TransactionType.MaterialMovement:
                    transaction = await MaterialMovementTransaction.Load(transactionStoragePath, fileName);
                    break;

                case TransactionType.PlantInventory:
                    transaction = await PlantInventoryTransaction.Load(transactionStoragePath, fileName);
                    break;

                case TransactionType.CustomerInventory:
                case TransactionType.CustomerInventoryNipp:
                    transaction = await CustomerInventoryTransaction.Load(transactionStoragePath, fileName);
                    break;

                // Unlike GenerateTransaction, each of the four cylinder types is loaded by its own
                // class here.
                case TransactionType.LoadCylinderAdd:
                    transaction = await LoadCylinderAddTransaction.Load(transactionStoragePath, fileName);
                    break;
                case TransactionType.LoadCylinderRemove:
                    transaction = await LoadCylinderRemoveTransaction.Load(transactionStoragePath, fileName);
                    break;
                case TransactionType.UnLoadCylinderAdd:
                    transaction = await UnLoadCylinderAddTransaction.Load(transactionStoragePath, fileName);
                    break;
                case TransactionType.UnLoadCylinderRemove:
                    transaction = await UnLoadCylinderRemoveTransaction.Load(transactionStoragePath, fileName);
                    break;
                case TransactionType.StartOdometer:
                    transaction = await OdometerTransaction.Load(transactionStoragePath, "2129", fileName);
                    break;
                case TransactionType.EndOdometer:
                    transaction = await OdometerTransaction.Load(transactionStoragePath, "2130", fileName);
                    break;
                case TransactionType.StreetFilling:
                    transaction = await StreetFillingTransaction.Load(transactionStoragePath, fileName);
                    break;
                case TransactionType.SendDeliveryAudit:
                    transaction = SendDeliveryAuditTransaction.Load(transactionStoragePath, fileName);
                    break;
                case TransactionType.PODDSendDelivery:
                   transaction = PODDSendDeliveryTransaction.Load(transactionStoragePath, fileName);
                   break;
                case TransactionType.GoodsReceipt:
                    transaction = SendGoodsReceiptTransaction.Load(transactionStoragePath, fileName);
                    break;
                case TransactionType.StartShift:
                    transaction = await ShiftTransaction.Load(transactionStoragePath, "3001", fileName);
                    break;
                case TransactionType.EndShift:
                    transaction = await ShiftTransaction.Load(transactionStoragePath, "3002", fileName);
                    break;

                default:
                    throw new InvalidOperationException("Unknown transaction type: " + type);
            }
            return transaction;
        }

        /// <summary>
        /// Retrieves the transaction type by name
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        private TransactionType TransactionTypeFromFileName(string name)
        {
            // The type is the text before the first underscore, so "2132_ABC123045_789.XML" gives
            // "2132" and thus StreetFilling. A name without an underscore fails in Substring.
            var t = name.Substring(0, name.IndexOf('_'));
            if (t == "2122")
            {
                return TransactionType.ShipReturn;
            }
            if (t == "2123")
            {
                return TransactionType.SendDelivery;
            }
            if (t == "2125")
            {
                return TransactionType.SendMemo;
            }
            if (t == "2126")
            {
                return TransactionType.ConfigForm;
            }
            if (t == "100")
            {
                return TransactionType.MaterialMovement;
            }
            if (t == "50")
            {
                return TransactionType.PlantInventory;
            }
            if (t == "54")
            {
                return TransactionType.CustomerInventory;
            }
            if (t == "80")
            {
                return TransactionType.LoadCylinderAdd;
            }
            if (t == "82")
            {
                return TransactionType.LoadCylinderRemove;
            }
            if (t == "81")
            {
                return TransactionType.UnLoadCylinderAdd;
            }
            if (t == "83")
            {
                return TransactionType.UnLoadCylinderRemove;
            }
            if (t == "51")
            {
                return TransactionType.CustomerInventoryNipp;
            }
            if (t == "2129")
            {
                return TransactionType.StartOdometer;
            }
            if (t == "2130")
            {
                return TransactionType.EndOdometer;
            }
            if (t == "2132")
            {
                return TransactionType.StreetFilling;
            }
            if (t == "4244")
            {
                return TransactionType.SendDeliveryAudit;
            }
            if (t == "2124")
            {
              return TransactionType.PODDSendDelivery;
            }
            // File prefix "2131" is mapped to GoodsReceipt, whose enum value is 2129, so prefixes
            // and enum numbers do not always agree.
            if (t == "2131")
            {
                return TransactionType.GoodsReceipt;
            }
            if (t == "3001")
            {
                return TransactionType.StartShift;
            }
            if (t == "3002")
            {
                return TransactionType.EndShift;
            }
            // Any prefix not listed above, including those of the three unnumbered enum members,
            // ends in InvalidCastException.
            throw new InvalidCastException("Failed to detect transaction type! File " + name);
        }

        /// <summary>
        /// SetTransactionSequenceNumber uses this lookup to find an earlier stored transaction with
        /// the same type string and identifier.
        /// </summary>
        public async Task<ITransaction> GetTransaction(String transactionType, String transactionIdentifer)
        {
            ITransaction transaction = null;

            Java.IO.File[] files = new Java.IO.File(transactionStoragePath).ListFiles();

            foreach (Java.IO.File f in files)
            {
                // Each name is split as DecodeTransactionFileName splits it: the part before the
                // first dot is cut at underscores, and element 2 is the identifier.
                String[] splits = f.Name.Split('.');
                String[] elements = splits[0].Split('_');
                String identifer = elements[2];

                // A match needs the name to start with the type string and the identifier to be
                // equal, and parked .ONHOLD files match too. The loop does not stop at a hit, so
                // with several matches the last one listed is returned; with none, the result is
                // null.
                if (splits[0].StartsWith(transactionType) && identifer.Equals(transactionIdentifer))
                {
                    transaction = await DeserializeTransaction(TransactionTypeFromFileName(f.Name), f.Name);
                }
            }

            return transaction;
        }
    }
}
