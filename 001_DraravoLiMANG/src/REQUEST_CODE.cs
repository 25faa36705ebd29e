using Draravo.LiMA_NG.Common;

namespace Draravo.LiMA_NG
{
    /// <summary>
    /// Request codes under which the trip delivery, plant inventory and street filling flows show
    /// their screens; each is the screen's code in ProcessFlowConstants, so a result comes back
    /// under the code the state waits for.
    /// </summary>
    public enum REQUEST_CODE
    {
        CAPTURE_SHIFT_DATETIME = ProcessFlowConstants.screenCodeTripDelivery.shiftDateTime,
        CONFIG_FORM_MASTERCARD = ProcessFlowConstants.screenCodeTripDelivery.configform,
        QUESTIONNAIRES_FORM = ProcessFlowConstants.screenCodeTripDelivery.questionnaireForm,
        SEARCH_LOCATION_INVENTORY = ProcessFlowConstants.screenCodePlantInventory.searchLocation,
        VENDOR_NUMBER_INVENTORY = ProcessFlowConstants.screenCodePlantInventory.vendorNo,
        ENTER_QUANTITY = ProcessFlowConstants.screenCodePlantInventory.enterQuantity,
        PLANT_INVENTORY = ProcessFlowConstants.screenCodePlantInventory.plantInventory,
        DELIVERY_NUMBER = ProcessFlowConstants.ScreenCodeStreetFilling.DeliveryNumberCapture,
        PROCESSING = ProcessFlowConstants.ScreenCodeStreetFilling.ProcessingScreen
    }
}
