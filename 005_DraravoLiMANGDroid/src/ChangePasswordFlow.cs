/*
 * Runs the change-password screen as a one-state flow. Starting the flow enters
 * ChangePasswordState, which opens ChangePasswordActivity for a result under the changePassword
 * request code. DispatchEvent stops the flow only when that request comes back with an ok result;
 * anything else is reported as unhandled.
 */
using System;
using Android.App;
using Draravo.LiMA_NG.Business;
using Draravo.LiMA_NG.Common;
using Draravo.LiMA_NG.Droid.Common;
using ProcessFlowConstants = Draravo.LiMA_NG.Common.ProcessFlowConstants;
using Object = Java.Lang.Object;

namespace Draravo.LiMA_NG.Droid
{
    public class ChangePasswordFlow : StateMachineEngine
    {
        public ChangePasswordFlow(object context) : base(context)
        {
            AddState(new ChangePasswordState(this));
        }

        public override bool DispatchEvent(int requestCode, ProcessFlowConstants.actionResultCode resultCode, object data)
        {
            try
            {
                // Both the request code and the result must match. A cancelled or other result
                // leaves the flow running and returns false so the caller can handle the event.
                if (requestCode == (int)directDeliveryFlowRequestCode.changePassword &&
                    resultCode == ProcessFlowConstants.actionResultCode.ok)
                {
                    Stop(false);
                    return true;
                }
            }
            catch (Exception er)
            {
                NGLog.Logger().Error(er, "Exception");
            }
            return false;

        }

        public override void Start(IStateMachine owner, StateMachineEventArgs arg)
        {
            base.Start(owner, arg);
            // The state is looked up by the plain class name that nameof yields, while the state's
            // Name property returns the namespace-qualified form.
            SwitchToState(nameof(ChangePasswordState), null);
        }
    }
    class ChangePasswordState : SimpleState
    {
        public ChangePasswordState(IStateMachine ownerMachine) : base(ownerMachine) { }

        public string Name
        {
            get
            {
                return "Draravo.LiMA_NG.Droid.ChangePasswordState";
            }
        }
        public override void Enter(StateMachineEventArgs evt)
        {
            base.Enter(evt);
            // The context is cast with as, so a non-Activity context throws here; the exception is
            // only logged and no screen opens.
            try
            {
                (owner.context as Activity).StartActivityForResult(typeof(ChangePasswordActivity), (int)directDeliveryFlowRequestCode.changePassword);

            }
            catch (Exception er)
            {
                NGLog.Logger().Error(er, "Exception");
            }
        }


        /// <summary>
        /// Leave does nothing, so the activity started in Enter is not closed when the state is
        /// left.
        /// </summary>
        public override void Leave()
        {
        }
    }
}
