/*
 * Shows the memo creation screen when the state is entered, then picks the next state of the trip
 * delivery flow when that screen reports a result. Enter passes the incoming arguments to the UI
 * manager together with the memoCreate screen code, or passes null when no arguments arrived.
 * ProcessEvent only acts on results that carry that same code, and everything else goes to the
 * SimpleState handling.
 */
using System;
using Draravo.LiMA_NG.Common;

namespace Draravo.LiMA_NG
{
    class MemoCreateState : SimpleState
    {
        public MemoCreateState(Common.IStateMachine ownerMachine) : base(ownerMachine) { }

        public String Name { get { return "TripDeliveryFlow"; } }
        public override void Enter(Common.StateMachineEventArgs arg)
        {
            base.Enter(arg);
            try
            {
                LNGUIManager.Instance.DisplayScreen("Draravo.LiMA_NG.Droid.TripMemoCreate", (int)ProcessFlowConstants.screenCodeTripDelivery.memoCreate, (int)LNGControllerFactory.Controllers.TripDelivery, arg != null ? arg.args : null);
            }
            catch (Exception e)
            {
                Common.NGLog.Logger().Error(e, "Exception");
            }
        }
        /// <summary>
        /// Returns true whenever it switched state; results it does not map, and results from other
        /// screen codes, are left to the base class to answer.
        /// </summary>
        public override bool ProcessEvent(int requestCode, ProcessFlowConstants.actionResultCode resultCode, object data)
        {
            if (requestCode == (int)ProcessFlowConstants.screenCodeTripDelivery.memoCreate)
            {
                switch (resultCode)
                {

                    case ProcessFlowConstants.actionResultCode.ViewMemo:
                    case ProcessFlowConstants.actionResultCode.TripPreview:
                        SwitchToState("Draravo.LiMA_NG.MemoViewState");
                        return true;
                    case ProcessFlowConstants.actionResultCode.OdometerGoBack:
                        SwitchToState("Draravo.LiMA_NG.BeginOdometerState");
                        return true;
                    case ProcessFlowConstants.actionResultCode.ViewTrip:
                    case ProcessFlowConstants.actionResultCode.ConfirmFinalSubFlow:

                        SwitchToState("Draravo.LiMA_NG.SchduleTripState");
                        return true;
                    default:

                        break;
                }
            }
            return base.ProcessEvent(requestCode, resultCode, data);
        }

        public override void Leave()
        {

        }
    }
}
