/*
 * A plain holder for one processing line, not mapped to a table, with Quantity as text alongside a
 * numeric Volume and an integer IsEmpty flag.
 */
using System;
using Draravo.LiMA_NG.Model;

namespace Draravo.LiMA_NG.Model
{
    public class ProcessingLineItem
    {
        public int Id { get; set; }
        public String Barcode { get; set; }
        public String MaterialNumber { get; set; }
        public String MaterialDesc { get; set; }
        public String Quantity { get; set; }
        public Single Volume { get; set; }
        public String ReasonCode { get; set; }
        public int IsEmpty { get; set; }
    }
}
