/*
 * Keeps one process-wide set of add-material values (material number, single-delivery and return
 * flags, a Delivery and a hide-quantity flag) in a singleton built on the first read of Instance.
 * Any caller can set or read them, so values left by one screen are seen by the next until
 * overwritten or ClearInfo runs.
 */
using Draravo.LiMA_NG.Model;

namespace Draravo.LiMA_NG.Common
{
	public sealed class AddMaterialInfo
	{
		//Lock synchronization object
        private static readonly object Padlock = new object();

        /// <summary>
        /// Stays null until the first Instance read, after which the same object is returned for
        /// the rest of the process.
        /// </summary>
        private static AddMaterialInfo instance = null;

        private string materailNumber;

        private bool isSingleDelivery;

        private Delivery deliveryModel;

        private bool isReturn;

		private bool hideQuantityField;

        /// <summary>
        /// Private, so Instance is the only way to get an object; isReturn and hideQuantityField
        /// start false by default.
        /// </summary>
        private AddMaterialInfo()
        {
            materailNumber = string.Empty;
            isSingleDelivery = false;
            deliveryModel = new Delivery();
        }

        /// <summary>
        /// Singleton used to hold the add material data.
        /// </summary>
        public static AddMaterialInfo Instance
        {
            get
            {
                // Locking around the null check keeps two threads from each building an instance.
                lock (Padlock)
                {
                    if (instance == null)
                    {
                        instance = new AddMaterialInfo();
                    }
                    return instance;
                }
            }
        }

        public string MaterialNumber
        {
            get
            {
                return materailNumber;
            }
            set
            {
                materailNumber = value;
            }
        }

        public bool IsSingleDelivery
        {
            get
            {
                return isSingleDelivery;
            }
            set
            {
                isSingleDelivery = value;
            }
        }

        public Delivery Delivery
        {
            get
            {
                return deliveryModel;
            }
            set
            {
                deliveryModel = value;
            }
        }

        public bool IsReturn
        {
            get
            {
                return isReturn;
            }
            set
            {
                isReturn = value;
            }
        }

		public bool HideQuantityField
		{
			get
			{
				return hideQuantityField;
			}
			set
			{
				hideQuantityField = value;
			}
		}

        /// <summary>
        /// Resets only three fields, and sets Delivery to null rather than to a new Delivery, so
        /// Delivery reads null until reassigned; IsReturn and HideQuantityField keep their values.
        /// </summary>
        public void ClearInfo()
        {
            materailNumber = string.Empty;
            isSingleDelivery = false;
            deliveryModel = null;
        }
	}
}
