using Draravo.LiMA_NG.DataAccess;

namespace Draravo.LiMA_NG.Business
{
    /// <summary>
    /// Street filling deliveries of the device: whether a delivery number is already taken by a
    /// street filling delivery and whether that delivery was delivered.
    /// </summary>
    public class StreetFillingManager : BusinessBase
    {
        private readonly StreetFillingDA dataAccess = new StreetFillingDA();

        public bool CheckIfDeliveryExist(string deliveryNumber)
        {
            return dataAccess.CheckIfDeliveryExist(deliveryNumber);
        }

        /// <summary>
        /// True when the delivery with this number has status D (delivered).
        /// </summary>
        public bool CheckifDeliveryisDelivered(string deliveryNumber)
        {
            return dataAccess.GetDeliveryStatus(deliveryNumber) == "D";
        }
    }
}
