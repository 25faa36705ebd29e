/*
 * Holds user, plant, version, time, device and printer settings as plain properties. All are
 * strings except IsBatchDbDownloaded, which is false until set. No serialization or table
 * attributes are applied, so any mapping uses the property names as they stand.
 */
namespace Draravo.LiMA_NG.Model
{
    public class PersistDataModel
    {
        public string userid { get; set; }

        public string plant { get; set; }

        public string version { get; set; }

        public string seqnum { get; set; }

        public string handheldtype { get; set; }

        public string businesslineid { get; set; }

        public string salesorgid { get; set; }

        public string UTC { get; set; }

        public string Date { get; set; }

        public string Time { get; set; }

        public string LocalUTC { get; set; }

        public string Region { get; set; }

        public bool IsBatchDbDownloaded { get; set; }

        public string PrinterType { get; set; }

        public string TransportType { get; set; }

        public string BTAddress { get; set; }

    }
}
