/*
 * Defines the request and response shapes for looking up materials by barcode.
 * SerialMaterialRequest and SerialBarcodes both carry a barcode list: the first as plain strings,
 * the second as XML with a Barcodes root and one Barcode element per number. LoadResponse is the
 * XML reply, with Status and Message attributes and a BarcodeMaterials element that pairs each
 * barcode with a material code. It also holds a ResponseDetails element whose ReturnDetails carry
 * a message number and text. SerialMaterialResponse bundles a parsed LoadResponse with a boolean
 * flag.
 */
namespace Draravo.LiMA_NG.Model
{
    using System.Xml.Serialization;
    using System.Collections.Generic;

    public class SerialMaterialRequest
    {
        public List<string> Barcodes { get; set; }
    }
    /// <summary>
    /// Has no XML attributes of its own; Response holds an already parsed LoadResponse next to a
    /// flag that the caller sets.
    /// </summary>
    public class SerialMaterialResponse
    {
        public bool IsSAPSynchronized { get; set; }
        public LoadResponse Response { get; set; }
    }


    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    [System.Xml.Serialization.XmlRootAttribute(ElementName = "Barcodes", Namespace = "", IsNullable = false)]
    public class SerialBarcodes
    {
        private List<SerialBarcode> barcodeField;

        /// <summary>
        /// XmlElement on the list writes each SerialBarcode directly under the root with no wrapper
        /// element, so three numbers give three Barcode children.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("Barcode")]
        public List<SerialBarcode> Barcodes
        {
            get
            {
                return this.barcodeField;
            }
            set
            {
                this.barcodeField = value;
            }
        }
    }

    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public class SerialBarcode
    {
        /// <summary>
        /// Each barcode number is written as the BarcodeNo attribute of its own element.
        /// </summary>
        private string barcodeNoField;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string BarcodeNo
        {
            get
            {
                return this.barcodeNoField;
            }
            set
            {
                this.barcodeNoField = value;
            }
        }
    }

    /// <summary>
    /// No ElementName is given, so the root element takes the class name LoadResponse, in no
    /// namespace.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace = "", IsNullable = false)]
    public class LoadResponse
    {
        private BarcodeMaterial[] barcodeMaterialsField;

        private ResponseDetails responseDetailsField;

        private string statusField;

        private string messageField;

        /// <summary>
        /// XmlArrayItem without XmlArray puts the items inside a wrapper element named
        /// BarcodeMaterials, with one BarcodeMaterial child each. Nothing here initializes the
        /// array, so it stays null unless reading the XML or a caller sets it.
        /// </summary>
        [System.Xml.Serialization.XmlArrayItemAttribute("BarcodeMaterial", IsNullable = false)]
        public BarcodeMaterial[] BarcodeMaterials
        {
            get
            {
                return this.barcodeMaterialsField;
            }
            set
            {
                this.barcodeMaterialsField = value;
            }
        }

        /// <summary>
        /// With no attribute, this property is serialized as a child element named ResponseDetails.
        /// </summary>
        public ResponseDetails ResponseDetails
        {
            get
            {
                return this.responseDetailsField;
            }
            set
            {
                this.responseDetailsField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Status
        {
            get
            {
                return this.statusField;
            }
            set
            {
                this.statusField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Message
        {
            get
            {
                return this.messageField;
            }
            set
            {
                this.messageField = value;
            }
        }
    }

    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public class BarcodeMaterial
    {
        private string barcodeNoField;

        private string materialCodeField;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string BarcodeNo
        {
            get
            {
                return this.barcodeNoField;
            }
            set
            {
                this.barcodeNoField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string MaterialCode
        {
            get
            {
                return this.materialCodeField;
            }
            set
            {
                this.materialCodeField = value;
            }
        }
    }

    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public class ResponseDetails
    {
        /// <summary>
        /// ReturnCode is an attribute on ResponseDetails, while ReturnDetails is a nested child
        /// element holding the message number and text.
        /// </summary>
        private string returnCodeField;

        private ReturnDetails returnDetailsField;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string ReturnCode
        {
            get
            {
                return this.returnCodeField;
            }
            set
            {
                this.returnCodeField = value;
            }
        }

        public ReturnDetails ReturnDetails
        {
            get
            {
                return this.returnDetailsField;
            }
            set
            {
                this.returnDetailsField = value;
            }
        }
    }

    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public class ReturnDetails
    {
        /// <summary>
        /// Both values are plain strings read from attributes; nothing here parses them as numbers.
        /// </summary>
        private string messageNumber;

        private string messageText;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string MessageNumber
        {
            get
            {
                return this.messageNumber;
            }
            set
            {
                this.messageNumber = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string MessageText
        {
            get
            {
                return this.messageText;
            }
            set
            {
                this.messageText = value;
            }
        }
    }

}
