using Draravo.LiMA_NG.Business.Inventory;
using Draravo.LiMA_NG.Common;
using Draravo.LiMA_NG.Model;
using System.Collections.Generic;

namespace Draravo.LiMA_NG
{
    /// <summary>
    /// Thin facade over one VarVolBusinessManager; every call is forwarded to the same instance.
    /// </summary>
    public class VarVolController
    {
        private VarVolBusinessManager manager;

        public VarVolController()
        {
            manager = new VarVolBusinessManager();
        }
        /// <summary> Handles the VarVol quanity</summary>
        public bool ValidateVariableVolume(string varVolQuantity, float typicalVolume, float varInPercent)
        {
            return manager.ValidateVariableVolume(varVolQuantity, typicalVolume, varInPercent);
        }

        public float GetTypicalVolume(string materialNumber)
        {
            return manager.GetTypicalVolume(materialNumber);
        }

        /// <summary>
        /// check whether quantity is null or greate than zero and actual quantity greater than zero
        /// checks whether actual quanity(scanned) is less than typicalVolume
        /// check quantity is null or empty if actual quantity less than typical volume
        /// </summary>
        /// <param name="varVol"></param>
        /// <param name="materialNumber"></param>
        /// <returns></returns>
        public Dictionary<CommonBase.ValidationType, string> IsValidInput(string varVol, string materialNumber)
        {
            return manager.IsValidInput(varVol, materialNumber);
        }

        ///Handles the VarVolInput Submit                  
        public Dictionary<CommonBase.ValidationType, string> ProcessVarVolOnSubmit(List<VarVolNiccItem> varVolList, string actualQuantity, Android.OS.Bundle arguments)
        {
            return manager.ProcessVarVolOnSubmit(varVolList, actualQuantity, arguments);
        }

        /// <summary>
        /// The ICC submit takes a single quantity string, while the NICC submit takes a list of
        /// items and an actual quantity.
        /// </summary>
        public Dictionary<CommonBase.ValidationType, string> ProcessVarVolIccOnSubmit(string varVolQuantity, Android.OS.Bundle arguments)
        {
            return manager.ProcessVarVolIccOnSubmit(varVolQuantity, arguments);
        }

        /// <summary>
        /// For ICC Material
        /// </summary>
        /// <param name="materialId"></param>
        /// <param name="deliveryId"></param>
        /// <param name="barcode"></param>
        /// <returns></returns>
        public float GetVariableVolume(string materialId, string deliveryId, string barcode)
        {
            return manager.GetVariableVolume(materialId, deliveryId, barcode);
        }
        /// <summary>
        /// For Variable Volume for the Material
        /// </summary>
        /// <param name="materialId"></param>
        /// <param name="deliveryId"></param>
        /// <returns></returns>
        public List<DeliveryItemActual> GetVariableVolumeForMaterial(string materialId, string deliveryId)
        {
            return manager.GetVariableVolumeForMaterial(materialId, deliveryId);
        }
    }
}
