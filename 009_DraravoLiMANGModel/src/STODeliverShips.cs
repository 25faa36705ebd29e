/*
 * Maps the Ships child of Deliver with the same shape as STODeliverReturns. It holds a Serials
 * wrapper of STODeliverShipsItem entries, a NonSerials wrapper of STODeliverShipsNonSerialsItem
 * entries, a Qty attribute, and a Text array for loose text. The lists start as null and are
 * filled only when assigned, and no member checks or converts its value.
 */
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;

namespace Draravo.LiMA_NG.Model
{
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public class STODeliverShips
    {

        private List<STODeliverShipsItem> serialsField;

        private List<STODeliverShipsNonSerialsItem> nonSerialsField;

        private string[] textField;

        private string qtyField;

        /// <summary>
        /// Entries in both lists are Item elements; the surrounding Serials or NonSerials wrapper
        /// is what tells the serializer which item class to build.
        /// </summary>
        [System.Xml.Serialization.XmlArrayItemAttribute("Item", IsNullable = false)]
        public List<STODeliverShipsItem> Serials
        {
            get
            {
                return this.serialsField;
            }
            set
            {
                this.serialsField = value;
            }
        }

        [System.Xml.Serialization.XmlArrayItemAttribute("Item", IsNullable = false)]
        public List<STODeliverShipsNonSerialsItem> NonSerials
        {
            get
            {
                return this.nonSerialsField;
            }
            set
            {
                this.nonSerialsField = value;
            }
        }

        [System.Xml.Serialization.XmlTextAttribute()]
        public string[] Text
        {
            get
            {
                return this.textField;
            }
            set
            {
                this.textField = value;
            }
        }

        /// <summary>
        /// A count such as "5" stays text here and is never compared with the list sizes.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Qty
        {
            get
            {
                return this.qtyField;
            }
            set
            {
                this.qtyField = value;
            }
        }
    }
}
