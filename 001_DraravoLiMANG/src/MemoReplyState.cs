/*
 * Shows the memo reply screen and goes back to the memo view state however that screen ends. Enter
 * hands the incoming arguments, or null, to the UI manager under the memoReply screen code, and
 * ProcessEvent matches results by that same code.
 */
using System;
using Draravo.LiMA_NG.Common;

namespace Draravo.LiMA_NG
{
    class MemoReplyState : SimpleState
    {
        public MemoReplyState(Common.IStateMachine ownerMachine) : base(ownerMachine) { }

        public String Name { get { return "TripDeliveryFlow"; } }
        public override void Enter(Common.StateMachineEventArgs arg)
        {
            base.Enter(arg);
            try
            {
                LNGUIManager.Instance.DisplayScreen("Draravo.LiMA_NG.Droid.TripMemoReply", (int)ProcessFlowConstants.screenCodeTripDelivery.memoReply, (int)LNGControllerFactory.Controllers.TripDelivery, arg != null ? arg.args : null);
            }
            catch (Exception e)
            {
                Common.NGLog.Logger().Error(e, "Exception");
            }
        }
        public override bool ProcessEvent(int requestCode, ProcessFlowConstants.actionResultCode resultCode, object data)
        {
            if (requestCode == (int)ProcessFlowConstants.screenCodeTripDelivery.memoReply)
            {
                // Both branches switch to the same memo view state. Only Close, Back, Submit and
                // Finish are handled here; any other result of this screen falls through to the
                // base handling.
                if (resultCode == ProcessFlowConstants.actionResultCode.Close || resultCode == ProcessFlowConstants.actionResultCode.Back)
                {
                    SwitchToState("Draravo.LiMA_NG.MemoViewState");
                    return true;
                }
                else if (resultCode == ProcessFlowConstants.actionResultCode.Submit || resultCode == ProcessFlowConstants.actionResultCode.Finish)
                {
                    SwitchToState("Draravo.LiMA_NG.MemoViewState");
                    return true;
                }
            }
            return base.ProcessEvent(requestCode, resultCode, data);
        }

        public override void Leave()
        {

        }
    }
}
