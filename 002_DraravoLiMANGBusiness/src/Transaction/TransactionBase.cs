/*
 * Holds the common state and file handling of a queued backend transaction. A derived class fills
 * Type, TSN, SequenceNumber, ID and the XML payload. This base writes the payload to a file named
 * Type_SequenceNumber_ID.XML under Path, reads it back or deletes it, and parks it by appending
 * ".ONHOLD". The file name is where the identifying fields survive a restart, so Deserialize
 * recovers them by splitting it. ConstructXML turns a serializable model into the payload, and
 * SetTransactionSequenceNumber lets a regenerated transaction reuse the TSN of a stored one.
 */
using System;
using System.IO;
using System.Xml;
using System.Text;
using System.Threading.Tasks;
using System.Xml.Serialization;
using Draravo.LiMA_NG.Common;

namespace Draravo.LiMA_NG.Business.Transaction
{
    public abstract class TransactionBase : ITransaction
    {
        /// <summary>
        /// A supplied item (is_return 0) or a returned one (is_return 1).
        /// </summary>
        public enum QuantityTypes
        {
            Supply,
            Return
        }

        /// <summary>
        /// Whether a delivery hands over discrete items (cylinders) or a bulk quantity.
        /// </summary>
        public enum DeliverTypes
        {
            Discrete = (int)CommonBase.DeliveryType.DirectDelivery,
            Bulk = (int)CommonBase.DeliveryType.DirectDeliverySTO
        }

        /// <summary>
        /// Whether a transaction delivers to the customer or picks up from him.
        /// </summary>
        public enum TransactionTypes
        {
            Delivery = (int)CommonBase.DeliveryType.DirectDelivery,
            Pickup = (int)CommonBase.DeliveryType.DirectDeliverySTO
        }

        protected string Path { get; private set; }
        protected string XMLPayload { get; set; }
        protected string TSN { get; set; }
        protected string SequenceNumber { get; set; }
        protected string ID { get; set; }
        protected abstract String Type { get; }

        /// <summary>
        /// Suffix marking a parked transaction; TransactionManager.GetUnsentTransactions skips
        /// files whose names end with it.
        /// </summary>
        private readonly string markONHOLD = ".ONHOLD";

        public TransactionBase(String path)
        {
            Path = path;
        }

        public override String ToString()
        {
            return $"Type=[{Type}] TSN=[{TSN}]";
        }

        /// <summary>
        /// Serialize the transaction as it's XMLPayload to storage (file system)
        /// </summary>
        public virtual void Serialize()
        {
            String fileName = FormatFileName();

            NGLog.Logger().Information($"Serializing transaction xml {fileName}");

            // Nothing is written until a payload exists, so calling Serialize before the payload
            // is built only logs a warning.
            if (String.IsNullOrEmpty(XMLPayload))
            {
                NGLog.Logger().Warning("No transaction XML payload generated yet! Serialization failed!");
                return;
            }

            // An existing file of the same name is replaced, as happens when a transaction is
            // regenerated with the same TSN and ID.
            if (LNGFileManager.Instance.IsFileExits(Path + "/" + fileName))
            {
                NGLog.Logger().Warning($"Transaction file {fileName} already exists and will be overwritten!");
            }
            LNGFileManager.Instance.WriteFile(Path + "/" + fileName, XMLPayload);
        }

        /// <summary>
        /// Deserialize the transaction from persistent storage
        /// </summary>
        /// <param name="path">the path of the XMLPayload</param>
        public virtual void Deserialize(string path, string fileName)
        {
            NGLog.Logger().Information($"Deserializing transaction xml {fileName}");
            // Identity fields are taken from the name first, so they are set even when the file
            // turns out to be missing and the exception follows.
            DecodeTransactionFileName(fileName);
            if (LNGFileManager.Instance.IsFileExits(path + "/" + fileName))
            {
                this.XMLPayload = LNGFileManager.Instance.ReadFile(path + "/" + fileName);
            }
            else
            {
                NGLog.Logger().Error($"Transaction file {fileName} does not exist!");
                throw new Exception($"Transaction deserialization failed -> file {fileName} does not exist!");
            }
        }

        public String GetXML()
        {
            return XMLPayload;
        }

        public String GetTransactionType()
        {
            return Type;
        }

        public String GetTransactionId()
        {
            return ID;
        }

        public String GetSequenceNumber()
        {
            return SequenceNumber;
        }

        public String GetTrasactionSequenceNumber()
        {
            return TSN;
        }

        /// <summary>
        /// Deletes the stored transaction, i.e. after it was successfully sent to backend
        /// </summary>
        public void Delete()
        {
            // The name is rebuilt from the current fields, so only the plain .XML file is removed,
            // not a parked .ONHOLD one.
            string fileName = FormatFileName();
            LNGFileManager.Instance.DeleteFile(Path + "/" + fileName);
            NGLog.Logger().Information($"Transaction deleted {fileName}");
        }

        /// <summary>
        /// Enables the transaction marked as OnHold to be sent to backend
        /// </summary>
        public void SwitchOn()
        {
            SwitchOnOff(true);
        }

        /// <summary>
        /// Sets the transaction to OnHold state so that it's not sent to backend
        /// </summary>
        public void SwitchOff()
        {
            SwitchOnOff(false);
        }

        protected string ConstructXML<T>(T model, Encoding encoding = null)
        {

            // With no explicit encoding, a NIPP backend gets ISO-8859-1 and every other backend
            // gets UTF-8.
            encoding = encoding ?? (ConfigurationManager.Instance.ConfiguredBackendType.IsNIPP
                ? Encoding.GetEncoding("ISO-8859-1") /* Required for NIPP backend */
                : Encoding.UTF8);
            
            using (AnyEncodingStringWriter encodingWriter = new AnyEncodingStringWriter(encoding))
            {
                // Output is indented and has no XML declaration. The namespace list holding only
                // an empty name keeps XmlSerializer from adding its default xmlns declarations.
                using (XmlWriter writer = XmlWriter.Create(encodingWriter, new XmlWriterSettings { Indent = true, OmitXmlDeclaration = true }))
                {
                    XmlSerializer xmlSerializer = new XmlSerializer(typeof(T));
                    xmlSerializer.Serialize(writer, model, new XmlSerializerNamespaces(new[] { XmlQualifiedName.Empty }));
                }
                // The text is read after the XmlWriter's using block ends, because disposing the
                // writer flushes what it buffered.
                String xml = encodingWriter.ToString();
                NGLog.Logger().Information($"Transaction XML constructed: {xml}");
                return xml;
            }
        }


        private void DecodeTransactionFileName(String fileName)
        {
            // Reverses FormatFileName: "2132_ABC123045_789.XML" yields SequenceNumber "ABC123045",
            // TSN "045" (its last three characters) and ID "789". The type part is ignored here,
            // and an ".ONHOLD" ending falls away with the split on the first dot.
            var elements = fileName.Split('.')[0].Split('_');
            SequenceNumber = elements[1];
            TSN = SequenceNumber.Substring(SequenceNumber.Length - 3, 3);
            ID = elements[2];
        }

        private String FormatFileName()
        {
            return $"{Type}_{SequenceNumber}_{ID}.XML";
        }
        private void SwitchOnOff(Boolean switchOn)
        {
            // oldFileName is the name the file should have after the switch, and newFileName is
            // the one it is renamed from. Switching on turns X.XML.ONHOLD into X.XML, and
            // switching off does the reverse. If the target name already exists nothing is
            // renamed; if neither name exists only a warning is logged.
            var switchOnText = switchOn ? "ON" : "OFF";
            string newFileName, oldFileName;
            if (switchOn)
            {
                oldFileName = FormatFileName();
                newFileName = oldFileName + this.markONHOLD;
            }
            else
            {
                newFileName = FormatFileName();
                oldFileName = newFileName + this.markONHOLD;
            }
            if (!LNGFileManager.Instance.IsFileExits(Path + "/" + oldFileName))
            {
                if (LNGFileManager.Instance.IsFileExits(Path + "/" + newFileName))
                {
                    LNGFileManager.Instance.RenameFile(new Java.IO.File(Path + "/" + newFileName), Path + "/" + oldFileName);
                    NGLog.Logger().Information($"Transaction [{ToString()}] switched {switchOnText}");
                }
                else
                {
                    NGLog.Logger().Warning($"Transaction [{ToString()}] serialization is not found!");

                }
            }
            else
            {
                NGLog.Logger().Information($"Transaction [{ToString()}] is alreay {switchOnText}");
            }
        }

        public string GetHumanReadableDescription()
        {
            return ToString();
        }
        protected async Task SetTransactionSequenceNumber(string transactionType, string transactionIdentifier)
        {
            // A stored transaction with the same type and identifier hands down its TSN; otherwise
            // configuration supplies the next number. Where SequenceNumber is built from the TSN,
            // as in StreetFillingTransaction, the regenerated file then gets the stored file's
            // name and Serialize overwrites it.
            var transaction = await TransactionManager.Instance.GetTransaction(transactionType, transactionIdentifier);
            if (transaction != null)
            {
                TSN = transaction.GetTrasactionSequenceNumber();
            }
            else
            {
                TSN = await ConfigurationManager.Instance.NextTransactionSequenceNumber();
            }
        }
    }
}
