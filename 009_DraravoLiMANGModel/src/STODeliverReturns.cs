/*
 * Maps the Returns child of Deliver. It holds a Serials wrapper read into STODeliverShipsItem
 * entries, a NonSerials wrapper read into STODeliverShipsNonSerialsItem entries, a Qty attribute
 * and any loose text. It reuses the item classes of STODeliverShips, so returned and shipped
 * entries share one attribute layout; all members are plain field accessors.
 */
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;

namespace Draravo.LiMA_NG.Model
{
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public class STODeliverReturns
    {

        private List<STODeliverShipsItem> serialsField;

        private List<STODeliverShipsNonSerialsItem> nonSerialsField;

        private string[] textField;

        private string qtyField;

        /// <summary>
        /// Both lists name their entries Item, so only the wrapper element, Serials or NonSerials,
        /// decides which item class a given Item becomes.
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
        /// Qty is a free string; nothing here keeps it equal to the number of entries in either
        /// list.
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
