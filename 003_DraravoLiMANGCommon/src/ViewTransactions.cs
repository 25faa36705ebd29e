/*
 * Plain data row for a transaction list: an integer Id plus string fields, even Printed, with no
 * validation or conversion.
 */
using System;

namespace Draravo.LiMA_NG.Common
{
    public class ViewTransactions
    {
        public int Id { get; set; }
        public String SequenceNumber { get; set; }
        public String TransactionType { get; set; }
        public String Printed { get; set; }
        public String Status { get; set; }
        public String TSN { get; set; }
        public String DeliveryNumber { get; set; }

    }
}
