/*
 * Holds one shared MenuGenFive model: Create stores it on the single Instance and returns that
 * Instance, so each call replaces what earlier callers saw through menuDescriptorModel.
 */
using Draravo.LiMA_NG.Model;

namespace Draravo.LiMA_NG.Common
{
    public class MenuDescriptorHelper
    {
        public static readonly MenuDescriptorHelper Instance = new MenuDescriptorHelper();
        #region Properties

        private MenuGenFive _menuDescriptorModel;
        #endregion

        private MenuDescriptorHelper()
        {
        }

        #region Create

        /// <summary>
        /// Returns the shared Instance, never a new object.
        /// </summary>
        public MenuDescriptorHelper Create(MenuGenFive menuDescriptorData )
        {
            _menuDescriptorModel = menuDescriptorData;
            return Instance;
        }

        #endregion

        #region Properties

        public MenuGenFive menuDescriptorModel { get { return _menuDescriptorModel; } }
        #endregion
    }
}
