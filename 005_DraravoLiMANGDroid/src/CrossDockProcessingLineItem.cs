/*
 * Plain data holder for one cross-dock line: id, barcode, material number and description,
 * quantity text and volume.
 */
using System;
namespace Draravo.LiMA_NG.Droid
{
    public class CrossDockProcessingLineItem
    {
        public int Id { get; set; }
        public String Barcode { get; set; }
        public String MaterialNumber { get; set; }
        public String MaterialDesc { get; set; }
        public String Quantity { get; set; }
        public float Volume { get; set; }
    }
}
