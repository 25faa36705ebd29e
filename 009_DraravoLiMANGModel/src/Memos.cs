using System.Collections.Generic;
using System.Xml.Serialization;

/// <remarks/>
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
[System.Xml.Serialization.XmlRootAttribute(Namespace = "", IsNullable = false)]
public partial class Memos
{
    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string Sequence { get; set; }
    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()] 
    public string UTC { get; set; }
    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string Plant { get; set; }
    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string UserId { get; set; }
    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string ShippingPoint { get; set; }
    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string DeliveryDate { get; set; }
    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string TripSequenceNumber { get; set; }

    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute("Item")]
    public List<MemosItem> Item { get; set; }
}

/// <remarks/>
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
public partial class MemosItem
{
    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string UTC { get; set; }
    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string CustomerNumber { get; set; }
    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string SubjectHeader { get; set; }
    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string Message { get; set; }
    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string ActivityNumber { get; set; }
    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string ReplyText { get; set; }
    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string TransactionDate { get; set; }
    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string TransactionTime { get; set; }
    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string IsActioned { get; set; }
}
