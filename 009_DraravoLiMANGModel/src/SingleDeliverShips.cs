/*
 * Maps the Ships child of the SingleDeliver root. It holds Serials and NonSerials wrappers of Item
 * entries, single LDBMaterials, Concentrators and ServiceAudits child elements, a Qty attribute,
 * and a Text array for loose text. ServiceAudits appears only here and not in
 * SingleDeliverReturns. Every member is a plain field accessor, and each reference stays null
 * until assigned.
 */
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;

namespace Draravo.LiMA_NG.Model
{
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public class SingleDeliverShips
    {

        private List<SingleDeliverShipsItem> serialsField;

        private List<SingleDeliverShipsNonSerialsItem> nonSerialsField;

        private DeliverLDB ldbSerialsField;

        private DeliverConcentrator concentratorSerialsField;

        private DeliverQuestionnaire questionnaireField;

        private string[] textField;

        private string qtyField;

        /// <summary>
        /// Both lists name their entries Item, so the surrounding Serials or NonSerials element
        /// decides the item class.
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
        /// Maps to one child element named LDBMaterials holding a single DeliverLDB, omitted when
        /// null.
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
        /// This becomes a single Concentrators element of type DeliverConcentrator, left out when
        /// null.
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

        /// <summary>
        /// The element is named ServiceAudits after the property, though it holds a single
        /// DeliverQuestionnaire; renaming the property renames the element.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute]
        public DeliverQuestionnaire ServiceAudits
        {
            get
            {
                return this.questionnaireField;
            }
            set
            {
                this.questionnaireField = value;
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
        /// A count such as "5" stays a string and is never compared with the list sizes.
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
