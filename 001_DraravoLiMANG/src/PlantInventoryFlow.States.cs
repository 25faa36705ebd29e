/*
 * Drives the plant inventory screens as four states of one owning state machine. Each state's
 * Enter opens one Android activity under its own request code with the PlantInventory controller
 * id, passing along arg?.args. Its ProcessEvent acts only on results that carry that request code
 * and hands everything else to SimpleState. Going forward, the order is search location, then
 * vendor number on a LiMA6 backend, then quantity entry when the Inventory/AskForQuantity setting
 * is checked against "Yes", then the main inventory screen, whose success ends the flow. Cancel
 * and back results walk the same chain in reverse, and a cancel on the first screen ends the flow
 * canceled.
 */
using Android.OS;
using Draravo.LiMA_NG.Business;
using Draravo.LiMA_NG.Common;
using static Draravo.LiMA_NG.Common.ProcessFlowConstants;
using Serilog;
using System;
using System.Security.Principal;

namespace Draravo.LiMA_NG
{
    /// <summary>
    /// First screen of the chain, and the only one whose cancel abandons the whole flow instead of
    /// stepping back a screen.
    /// </summary>
    internal class SearchLocationState : SimpleState
    {
        public SearchLocationState(IStateMachine ownerMachine) : base(ownerMachine)
        {
        }

        /// <summary>
        /// Declared with new, so it hides the base Name instead of overriding it: code holding this
        /// state as a SimpleState reads the base value, not this string. All four states return the
        /// same flow name rather than a per-state name.
        /// </summary>
        public new string Name
        {
            get
            {
                return "PlantInventoryFlow";
            }
        }

        /// <summary>
        /// Any exception from base.Enter or from opening the screen is logged and not rethrown, so
        /// the caller of Enter sees no failure.
        /// </summary>
        public override void Enter(StateMachineEventArgs arg)
        {
            try
            {
                base.Enter(arg);
                // The null-conditional passes null on to the screen when Enter is given no event
                // args.
                LNGUIManager.Instance.DisplayScreen("Draravo.LiMA_NG.Droid.SearchLocationActivity", (int)REQUEST_CODE.SEARCH_LOCATION_INVENTORY, (int)LNGControllerFactory.Controllers.PlantInventory, arg?.args);
            }
            catch (Exception e)
            {
                NGLog.Logger().Error(e, "Exception");
            }
        }

        /// <summary>
        /// Results for other request codes, and any other result code for this one, drop through to
        /// base.ProcessEvent.
        /// </summary>
        public override bool ProcessEvent(int requestCode, actionResultCode resultCode, object data)
        {
            if (requestCode == (int)REQUEST_CODE.SEARCH_LOCATION_INVENTORY)
            {               
                switch (resultCode)
                {
                    case actionResultCode.ACTION_RESULT_TASK_SUCCESS:
                        {
                            // The setting is compared against "Yes" by checkByKeyInSection. The
                            // LiMA6 branch below goes to the vendor screen whatever this holds.
                            bool askForQuantity = ConfigurationManager.Instance.checkByKeyInSection("Inventory", "AskForQuantity", "Yes");
                            // Worked case: on a LiMA6 backend, success always leads to the vendor
                            // number screen. On another backend with AskForQuantity "Yes" it leads
                            // to quantity entry, and otherwise straight to the main inventory
                            // screen.
                            if (ConfigurationManager.Instance.ConfiguredBackendType.IsLiMA6)
                            {
                                SwitchToState(STATE.VENDOR_NUMBER_STATE, null);
                            }
                            else if (askForQuantity)
                            {
                                SwitchToState(STATE.ENTER_QUANTITY_STATE, null);
                            }
                            else
                            {
                                SwitchToState(STATE.PLANT_INVENTORY_MAIN_STATE, null);
                            }
                            // Returning true marks the result as handled, so the base handler
                            // never sees it.
                            return true;
                        }
                    case actionResultCode.ACTION_RESULT_TASK_CANCEL:
                        // The true flag finishes the flow as canceled, in contrast to
                        // FinishFlow(false) on the main screen's success.
                        FinishFlow(true);
                        return true;
                }
            }
            return base.ProcessEvent(requestCode, resultCode, data);
        }

        public override void Leave()
        {
        }
    }

    /// <summary>
    /// Entered from SearchLocationState on a LiMA6 backend, or backward from the later screens. Its
    /// success repeats the AskForQuantity choice without checking the backend.
    /// </summary>
    internal class VendorNumberState : SimpleState
    {
        public VendorNumberState(IStateMachine ownerMachine) : base(ownerMachine)
        {
        }

        public new string Name
        {
            get
            {
                return "PlantInventoryFlow";
            }
        }

        public override void Enter(StateMachineEventArgs arg)
        {
            try
            {
                base.Enter(arg);
                LNGUIManager.Instance.DisplayScreen("Draravo.LiMA_NG.Droid.PlantInventoryVendorNoActivity", (int)REQUEST_CODE.VENDOR_NUMBER_INVENTORY, (int)LNGControllerFactory.Controllers.PlantInventory, arg?.args);
            }
            catch (Exception e)
            {
                NGLog.Logger().Error(e, "Exception");
            }
        }

        public override bool ProcessEvent(int requestCode, actionResultCode resultCode, object data)
        {
            if (requestCode == (int)REQUEST_CODE.VENDOR_NUMBER_INVENTORY)
            {
                switch (resultCode)
                {
                    case actionResultCode.ACTION_RESULT_TASK_SUCCESS:
                        {
                            // Same Inventory/AskForQuantity test as in SearchLocationState, called
                            // again each time a result arrives.
                            if (ConfigurationManager.Instance.checkByKeyInSection("Inventory", "AskForQuantity", "Yes"))
                            {
                                SwitchToState(STATE.ENTER_QUANTITY_STATE, null);
                            }
                            else
                            {
                                SwitchToState(STATE.PLANT_INVENTORY_MAIN_STATE, null);
                            }
                            return true;
                        }
                    case actionResultCode.ACTION_RESULT_TASK_CANCEL:
                        // Cancel steps back one screen instead of ending the flow.
                        SwitchToState(STATE.SEARCH_LOCATION_STATE, null);
                        return true;
                }
            }
            return base.ProcessEvent(requestCode, resultCode, data);
        }

        public override void Leave()
        {
        }
    }

    /// <summary>
    /// Reached when AskForQuantity matches: forward from the search or vendor screen, or backward
    /// from the main screen on a backend other than LiMA6.
    /// </summary>
    internal class EnterQuantityState : SimpleState
    {
        public EnterQuantityState(IStateMachine ownerMachine) : base(ownerMachine)
        {
        }

        public new string Name
        {
            get
            {
                return "PlantInventoryFlow";
            }
        }

        public override void Enter(StateMachineEventArgs arg)
        {
            try
            {
                base.Enter(arg);
                LNGUIManager.Instance.DisplayScreen("Draravo.LiMA_NG.Droid.PlantInventoryEnterQuantityActivity", (int)REQUEST_CODE.ENTER_QUANTITY, (int)LNGControllerFactory.Controllers.PlantInventory, arg?.args);
            }
            catch (Exception e)
            {
                NGLog.Logger().Error(e, "Exception");
            }

        }

        public override bool ProcessEvent(int requestCode, actionResultCode resultCode, object data)
        {
            if (requestCode == (int)REQUEST_CODE.ENTER_QUANTITY)
            {
                switch (resultCode)
                {
                    case actionResultCode.ACTION_RESULT_TASK_SUCCESS:
                        {
                            SwitchToState(STATE.PLANT_INVENTORY_MAIN_STATE, null);
                            return true;
                        }
                    // Back button and cancel are treated alike. Both return to the screen that
                    // precedes this one on the current backend: vendor number on LiMA6, search
                    // location otherwise.
                    case actionResultCode.BackButton:
                    case actionResultCode.ACTION_RESULT_TASK_CANCEL:
                        {
                            if (ConfigurationController.ConfiguredBackendType.IsLiMA6)
                            {
                                SwitchToState(STATE.VENDOR_NUMBER_STATE, null);
                            }
                            else
                            {
                                SwitchToState(STATE.SEARCH_LOCATION_STATE, null);
                            }
                            return true;
                        }
                }
            }
            return base.ProcessEvent(requestCode, resultCode, data);
        }

        public override void Leave()
        {
        }
    }

    internal class PlantInventoryMainState : SimpleState
    {
        public PlantInventoryMainState(IStateMachine ownerMachine) : base(ownerMachine)
        {
        }

        public new string Name
        {
            get
            {
                return "PlantInventoryFlow";
            }
        }

        /// <summary>
        /// There is no try/catch here, so an exception while opening the main screen reaches the
        /// caller of Enter, unlike in the other three states.
        /// </summary>
        public override void Enter(StateMachineEventArgs arg)
        {
            base.Enter(arg);
            LNGUIManager.Instance.DisplayScreen("Draravo.LiMA_NG.Droid.PlantInventoryMainActivity", (int)REQUEST_CODE.PLANT_INVENTORY, (int)LNGControllerFactory.Controllers.PlantInventory, arg?.args);
        }

        public override bool ProcessEvent(int requestCode, actionResultCode resultCode, object data)
        {
            if (requestCode == (int)REQUEST_CODE.PLANT_INVENTORY)
            {
                switch (resultCode)
                {
                    // Default back navigation and cancel both step back one screen.
                    case actionResultCode.actionUserDefaultBackNavigation:
                    case actionResultCode.ACTION_RESULT_TASK_CANCEL:
                        {
                            bool askForQuantity = ConfigurationManager.Instance.checkByKeyInSection("Inventory", "AskForQuantity", "Yes");
                            // Trace: on LiMA6 this lands on the vendor number screen whatever
                            // AskForQuantity holds. On another backend it returns to quantity
                            // entry when quantity is asked for, and to the search screen when it
                            // is not.
                            if (ConfigurationController.ConfiguredBackendType.IsLiMA6)
                            {
                                SwitchToState(STATE.VENDOR_NUMBER_STATE, null);
                            }
                            else if (askForQuantity)
                            {
                                SwitchToState(STATE.ENTER_QUANTITY_STATE, null);
                            }
                            else
                            {
                                SwitchToState(STATE.SEARCH_LOCATION_STATE, null);
                            }
                            return true;
                        }
                    case actionResultCode.ACTION_RESULT_TASK_SUCCESS:
                        {
                            // False finishes the flow as completed; this is the only exit from
                            // these states that does not pass the cancel flag.
                            FinishFlow(false);
                            return true;
                        }

                }
            }
            return base.ProcessEvent(requestCode, resultCode, data);
        }

        public override void Leave()
        {

        }

    }
}
