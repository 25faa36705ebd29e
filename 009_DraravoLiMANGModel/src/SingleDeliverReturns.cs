/*
 * Maps the Returns child of the SingleDeliver root. It holds Serials and NonSerials wrappers of
 * Item entries read into SingleDeliverShipsItem and SingleDeliverShipsNonSerialsItem, single
 * LDBMaterials and Concentrators child elements, a Qty attribute and any loose text. It matches
 * SingleDeliverShips except that it has no ServiceAudits member. All members are plain field
 * accessors with no checks.
 */
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;

namespace Draravo.LiMA_NG.Model
{
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public class SingleDeliverReturns
    {

        private List<SingleDeliverShipsItem> serialsField;

        private List<SingleDeliverShipsNonSerialsItem> nonSerialsField;

        private DeliverLDB ldbSerialsField;

        private DeliverConcentrator concentratorSerialsField;

        private string[] textField;

        private string qtyField;

        /// <summary>
        /// Both lists use Item for their entries, so the Serials or NonSerials wrapper alone
        /// decides which item class is built.
        /// </summary>
        [System.Xml.Serialization.XmlArrayItemAttribute("Item", IsNullable = false)]
        public List<SingleDeliverShipsItem> Serials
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
        public List<SingleDeliverShipsNonSerialsItem> NonSerials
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

        /// <summary>
        /// XmlElement with no name maps this to one child element called LDBMaterials holding a
        /// single DeliverLDB, not a list; a null value omits the element.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute]
        public DeliverLDB LDBMaterials
        {
            get
            {
                return this.ldbSerialsField;
            }
            set
            {
                this.ldbSerialsField = value;
            }
        }

        /// <summary>
        /// This likewise becomes a single Concentrators child element of type DeliverConcentrator,
        /// omitted when null.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute]
        public DeliverConcentrator Concentrators
        {
            get
            {
                return this.concentratorSerialsField;
            }
            set
            {
                this.concentratorSerialsField = value;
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
        /// Qty is free text, not kept equal to the number of list entries.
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
