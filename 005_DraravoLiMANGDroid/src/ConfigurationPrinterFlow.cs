/*
 * Runs a one-state flow that opens the printer configuration screen and stops when that screen
 * reports success. Start starts the base machine and then switches to ConfigurePrinterState, whose
 * Enter launches PrinterConfiguration for a result, using the owner's context as the Activity.
 * DispatchEvent receives the returned result and stops the flow only for the configure-printer
 * request with an OK result.
 */
using System;
using Android.App;
using Draravo.LiMA_NG.Business;
using Draravo.LiMA_NG.Common;

namespace Draravo.LiMA_NG.Droid
{

    public class ConfigurationPrinterFlow : StateMachineEngine
    {
        public ConfigurationPrinterFlow(object context)
            : base(context)
        {
            this.AddState(new ConfigurePrinterState(this));
        }

        public override bool DispatchEvent(int requestCode, ProcessFlowConstants.actionResultCode resultCode, object data)
        {
            try
            {
                // Only request code 13000 with an OK result stops the flow; everything else
                // returns false as not handled.
                if ((requestCode == (int)ProcessFlowConstants.activityRequestCode.configurePrinter) && (resultCode == ProcessFlowConstants.actionResultCode.ActionResultOK))
                {
                    // Returning true tells the caller the event was consumed.
                    this.Stop(false);
                    return true;

                }
            }
            catch (Exception ex)
            {
                NGLog.Logger().Error(ex, "Exception");
            }
            return false;
        }

        public override void Start(IStateMachine owner, StateMachineEventArgs arg)
        {
            base.Start(owner, arg);

            // The string equals ConfigurePrinterState's full type name, not its Name property, so
            // it must be kept in step if that class is renamed or moved.
            SwitchToState("Draravo.LiMA_NG.Droid.ConfigurePrinterState", null);
        }

    }

    class ConfigurePrinterState : SimpleState
    {
        public ConfigurePrinterState(IStateMachine ownerMachine) : base(ownerMachine)
        {

        }

        public string Name
        {
            get { return "ConfigurationPrinterFlow"; }
        }
        public override void Enter(StateMachineEventArgs evt)
        {
            base.Enter(evt);

            // If the owner's context is not an Activity, the cast gives null and the call throws.
            // The exception is logged, and no screen opens.
            try {
                (this.owner.context as Activity).StartActivityForResult(
                    typeof(PrinterConfiguration),
                    (int)ProcessFlowConstants.activityRequestCode.configurePrinter); }
            catch (Exception ex)
            {
                NGLog.Logger().Error(ex, "Exception");
            }


        }
        public override void Leave()
        {
        }
    }
}
