/*
 * Hands out one shared controller object per screen kind, so screens reuse the same controller
 * instead of building a new one on each request. The single factory object is reached through
 * Instance, and GetController is the one lookup path: it builds the cache dictionary on demand,
 * returns any controller already stored under the requested enum value, and otherwise creates it,
 * stores it and returns it. Reset drops the whole cache, so the next GetController call starts
 * from an empty dictionary and creates fresh controllers. Enum values that have no case in the
 * switch yield null.
 */
using System.Collections.Generic;
using Draravo.LiMA_NG.Controllers;
using Draravo.LiMA_NG.Controllers.DirectDelivery;


namespace Draravo.LiMA_NG
{
    /// <summary>
    /// Callers reach this class through the static Instance property, and the class is sealed. The
    /// cache lives on that single object, so every caller shares the same controllers.
    /// </summary>
    public sealed class LNGControllerFactory
    {
        /// <summary>
        /// Stays null until Instance is first read, and is never cleared afterwards.
        /// </summary>
        static LNGControllerFactory instance;

        #region Controllers enum

        /// <summary>
        /// Each value is a key into the cache. Undefined, Default and PaperLessDelivery have no
        /// case in GetController, so requesting them returns null.
        /// </summary>
        public enum Controllers
        {
            Undefined,
            Login,
            Home,
            DirectDelivery,
            UGC,
            CustomerInventory,
            TripDelivery,
            SingleDelivery,
            ViewTransactions,
            Country,
            ChangePassword,
            PlantInventory,
            ShipmentControl,
            MaterialMovement,
            BatchManagement,
            PaperLessDelivery,
            SignaturePad,
            GoodsRecepit,
            StreetFilling,
            CryoBatch,
            /// <summary>
            /// What a screen started without a controller id asks for: the same as Undefined.
            /// </summary>
            Default = Undefined
        }

        #endregion

        #region Properties

        /// <summary>
        /// Lazily creates the factory on first read and returns that same object on every later
        /// read. Creating it does not build the cache; that waits for the first GetController call.
        /// </summary>
        public static LNGControllerFactory Instance
        {
            get
            {
                // The null check is what keeps the factory single, since later reads skip the
                // construction.
                if (instance == null)
                {
                    instance = new LNGControllerFactory();
                }
                return instance;
            }
        }

        #endregion

        #region Private Members

        /// <summary>
        /// The local cache that will contain ILNGController objects
        /// </summary>
        Dictionary<LNGControllerFactory.Controllers, ILNGController> cache;

        #endregion


        #region Public Methods

        /// <summary>
        /// Resets the cache.
        /// </summary>
        public void Reset()
        {
            // Calling Reset on a cache that is already null does nothing, so repeated calls are
            // harmless.
            if (cache != null)
            {
                // Only the dictionary reference is dropped. Controllers that callers already hold
                // are untouched, but GetController no longer returns them, because the next call
                // builds a new dictionary and creates new controllers.
                cache = null;
            }
        }

        /// <summary>
        /// Get the ILNGController object based on Controller requested
        /// </summary>
        public ILNGController GetController(Controllers controller)
        {
            // The cache is built here rather than in a constructor, because Reset can null it at
            // any time. A call after Reset lands here and starts with an empty dictionary.
            if (cache == null)
            {
                cache = new Dictionary<Controllers, ILNGController>();
            }

            // Every case follows the same pattern: return the stored controller if the key exists,
            // otherwise create one, add it under the requested key and return it. For example, the
            // first Home request calls HomeController.CreateInstance and stores the result. A
            // second Home request returns that same object. After Reset, a third request creates a
            // new one.
            switch (controller)
            {
                // ContainsKey runs before Add, so Add never meets a duplicate key. Each enum value
                // keeps at most one controller per cache lifetime.
                case Controllers.Login:
                    if (cache.ContainsKey(controller))
                    {
                        return cache[controller];
                    }
                    else
                    {
                        // The fully qualified name points to the Controllers namespace type, so it
                        // does not clash with the Controllers enum nested in this class.
                        ILNGController loginController = Draravo.LiMA_NG.Controllers.LoginController.CreateInstance();
                        cache.Add(controller, loginController);
                        return loginController;
                    }
                case Controllers.Home:
                    if (cache.ContainsKey(controller))
                    {

                        return cache[controller];
                    }
                    else
                    {
                        ILNGController homeController = HomeController.CreateInstance();
                        cache.Add(controller, homeController);
                        return homeController;
                    }
                case Controllers.Country:
                    if (cache.ContainsKey(controller))
                    {
                        return cache[controller];
                    }
                    else
                    {
                        ILNGController countryController = Draravo.LiMA_NG.Controllers.CountryController.CreateInstance();
                        cache.Add(controller, countryController);
                        return countryController;
                    }

                case Controllers.PlantInventory:
                    if (cache.ContainsKey(controller))
                    {
                        return cache[controller];
                    }
                    else
                    {
                        ILNGController plantInventoryController = PlantInventoryController.CreateInstance();
                        cache.Add(controller, plantInventoryController);
                        return plantInventoryController;
                    }

                // CustomerInventory requests are served by CustomerBlindAuditController, so the
                // enum name and the controller type differ here.
                case Controllers.CustomerInventory:
                    if (cache.ContainsKey(controller))
                    {
                        return cache[controller];
                    }
                    else
                    {
                        // Stored under CustomerInventory, so later CustomerInventory requests get
                        // this same blind-audit controller back.
                        ILNGController customerInventoryController = CustomerBlindAuditController.CreateInstance();
                        cache.Add(controller, customerInventoryController);
                        return customerInventoryController;
                    }
                case Controllers.ShipmentControl:
                    if (cache.ContainsKey(controller))
                    {
                        return cache[controller];
                    }
                    else
                    {
                        ILNGController shipmentControlController = ShipmentControlController.CreateInstance();
                        cache.Add(controller, shipmentControlController);
                        return shipmentControlController;
                    }
                case Controllers.ChangePassword:
                    if (cache.ContainsKey(controller))
                    {
                        return cache[controller];
                    }
                    else
                    {
                        ILNGController changePasswordController = Draravo.LiMA_NG.Controllers.ChangePasswordController.CreateInstance();
                        cache.Add(controller, changePasswordController);
                        return changePasswordController;
                    }
                case Controllers.SingleDelivery:
                    if (cache.ContainsKey(controller))
                    {
                        return cache[controller];
                    }
                    else
                    {
                        ILNGController singleDeliveryController = SingleDeliveryController.CreateInstance();
                        cache.Add(controller, singleDeliveryController);
                        return singleDeliveryController;
                    }
                case Controllers.ViewTransactions:
                    if (cache.ContainsKey(controller))
                    {
                        return cache[controller];
                    }
                    else
                    {
                        ILNGController viewTransactionController = ViewTransactionController.CreateInstance();
                        cache.Add(controller, viewTransactionController);
                        return viewTransactionController;
                    }
                case Controllers.UGC:
                    if(cache.ContainsKey(controller))
                    {
                        return cache[controller];
                    }else
                    {
                        ILNGController ugcController = UGCController.CreateInstance();
                        cache.Add(controller, ugcController);
                        return ugcController;
                    }
                // The enum value is spelled GoodsRecepit, and the controller type is
                // GoodsReceiptController. Callers must pass the enum value exactly as spelled.
                case Controllers.GoodsRecepit:
                    if (cache.ContainsKey(controller))
                    {
                        return cache[controller];
                    }
                    else
                    {
                        ILNGController goodsReceiptController = GoodsReceiptController.CreateInstance();
                        cache.Add(controller, goodsReceiptController);
                        return goodsReceiptController;
                    }
                case Controllers.MaterialMovement:
                    if (cache.ContainsKey(controller))
                    {
                        return cache[controller];
                    }
                    else
                    {
                        ILNGController materialMovementController = MaterialMovementController.CreateInstance();
                        cache.Add(controller, materialMovementController);
                        return materialMovementController;
                    }
                case Controllers.BatchManagement:
                    if (cache.ContainsKey(controller))
                    {
                        return cache[controller];
                    }
                    else
                    {
                        ILNGController batchManagement = BatchManagementController.CreateInstance();
                        cache.Add(controller, batchManagement);
                        return batchManagement;
                    }

                case Controllers.TripDelivery:
                    if (cache.ContainsKey(controller))
                    {
                        return cache[controller];
                    }
                    else
                    {
                        ILNGController tripDeliveryController = TripDeliveryController.CreateInstance();
                        cache.Add(controller, tripDeliveryController);
                        return tripDeliveryController;
                    }
                // DirectDelivery follows the same cache-then-create pattern, but its creation step
                // differs from the other cases.
                case Controllers.DirectDelivery:
                    if (cache.ContainsKey(controller))
                    {
                        return cache[controller];
                    }
                    else
                    {
                        // This controller is built with its constructor rather than a
                        // CreateInstance method. It is still cached, so the constructor runs only
                        // once per cache lifetime.
                        ILNGController directDeliveryController = new Draravo.LiMA_NG.Controllers.DirectDelivery.DirectDeliveryController();
                        cache.Add(controller, directDeliveryController);
                        return directDeliveryController;
                    }
                case Controllers.SignaturePad:
                    if (cache.ContainsKey(controller))
                    {
                        return cache[controller];
                    }
                    else
                    {
                        // The fully qualified name names the Controllers namespace type, as for
                        // Login, Country and ChangePassword.
                        ILNGController signaturePadController = Draravo.LiMA_NG.Controllers.SignaturePadController.CreateInstance();
                        cache.Add(controller, signaturePadController);
                        return signaturePadController;
                    }
				// StreetFilling keeps the same pattern: the controller is created on the first
				// request and reused until Reset.
				case Controllers.StreetFilling:
					if (cache.ContainsKey(controller))
					{
						return cache[controller];
					}
					else
					{
						ILNGController streetFillingController = StreetFillingController.CreateInstance();
						cache.Add(controller, streetFillingController);
						return streetFillingController;
					}
				// CryoBatch is the last enum value with its own case. Its controller is cached
				// under CryoBatch just like the others.
				case Controllers.CryoBatch:
					if (cache.ContainsKey(controller))
					{
						return cache[controller];
					}
					else
					{
						ILNGController cryoBatchController = CryoBatchController.CreateInstance();
						cache.Add(controller, cryoBatchController);
						return cryoBatchController;
					}
				// Undefined, Default (equal to Undefined), PaperLessDelivery and any value cast
				// from an out-of-range integer land here. Nothing is added to the cache, so
				// callers must handle a null result.
				default:
                    return null;
            }
        }

        #endregion
    }
}
