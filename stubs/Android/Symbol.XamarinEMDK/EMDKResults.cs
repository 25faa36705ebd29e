// Stand-in for Symbol EMDK: a device that is not here.
namespace Symbol.XamarinEMDK
{
    public partial class EMDKResults : Java.Lang.Object
    {
        public enum STATUS_CODE
        {
            Success,
            Failure
        }

        public STATUS_CODE StatusCode { get; set; }
    }
}
