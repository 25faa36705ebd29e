/*
 * Maps a return block with Serials and NonSerials wrappers of Item entries, read into
 * SingleDeliverSerialsNIPP and SingleDeliverNonSerialsNIPP, plus a Qty attribute. Unlike
 * SingleDeliverReturns it has no Text, LDBMaterials or Concentrators members, so such content is
 * not kept when the XML is read through this class.
 */
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;

namespace Draravo.LiMA_NG.Model
{
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class SingleDeliverReturnsNIPP {
        
        private List<SingleDeliverSerialsNIPP> serialsField;
        
        private List<SingleDeliverNonSerialsNIPP> nonSerialsField;
        
        private string qtyField;
        
        /// <summary>
        /// Entries in both wrappers are named Item; the wrapper element picks the item class.
        /// </summary>
        [System.Xml.Serialization.XmlArrayItemAttribute("Item", IsNullable=false)]
        public List<SingleDeliverSerialsNIPP> Serials {
            get {
                return this.serialsField;
            }
            set {
                this.serialsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlArrayItemAttribute("Item", IsNullable=false)]
        public List<SingleDeliverNonSerialsNIPP> NonSerials {
            get {
                return this.nonSerialsField;
            }
            set {
                this.nonSerialsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Qty {
            get {
                return this.qtyField;
            }
            set {
                this.qtyField = value;
            }
        }
    }
}
