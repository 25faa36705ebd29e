/*
 * Hands out one shared Load, created on the first read of Instance.
 */
namespace Draravo.LiMA_NG.Business.Delivery
{
    public class Load
    {
        private static Load instance;

        /// <summary>
        /// Private, so code outside the class must go through Instance.
        /// </summary>
        private Load()
        {
        }

        public static Load Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new Load();
                }
                return instance;
            }
        }
    }
}
