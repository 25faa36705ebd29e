/*
 * Drives the first two screens of an unplanned complaint, the initiation screen and the processing
 * screen, each shown with the TripDelivery controller when its state is entered. Initiation moves
 * to processing on ComplaintStart, and processing moves to UnplannedComplaintFinalizeState on
 * Finalize. Back steps one screen back each time, and Back from initiation returns to the trip
 * schedule. Target states are named with typeof(...).FullName instead of string literals.
 */
using System;
using Android.OS;
using Draravo.LiMA_NG.Common;
using Draravo.LiMA_NG.HardwareAbstraction;

namespace Draravo.LiMA_NG
{
    /// <summary>
    /// Entry state of the complaint; Back leaves it for SchduleTripState.
    /// </summary>
    class InitiateUnplannedComplaintProcessState : SimpleState
    {
        public InitiateUnplannedComplaintProcessState(Common.IStateMachine ownerMachine) : base(ownerMachine) { }

        public String Name { get { return "UnplannedComplaintProcessMainFlow"; } }

        public override void Enter(Common.StateMachineEventArgs arg)
        {
            base.Enter(arg);
            // Display failures are logged and swallowed, so the state counts as entered without
            // its screen.
            try
            {
                LNGUIManager.Instance.DisplayScreen("Draravo.LiMA_NG.Droid.InitiateUnplannedComplaintActivity", (int)ProcessFlowConstants.ScreenCodeUnplannedcomplaintProcess.InitiateUnplannedComplaint, (int)LNGControllerFactory.Controllers.TripDelivery, arg != null ? arg.args : null);
            }
            catch (Exception e)
            {
                Common.NGLog.Logger().Error(e, "Exception");
            }
        }
        public override bool ProcessEvent(int requestCode, ProcessFlowConstants.actionResultCode resultCode, object data)
        {
            // The complaint screens' results lead through the complaint: items, finalizing, the customer's signature, back to the trip.
            if (requestCode == (int)ProcessFlowConstants.ScreenCodeUnplannedcomplaintProcess.InitiateUnplannedComplaint)
            {
                // The switch has no default: any result other than the two cases leaves it and
                // reaches the base handling.
                switch (resultCode)
                {
                    case ProcessFlowConstants.actionResultCode.ComplaintStart:
                        // typeof(UnplannedComplaintProcessState).FullName gives
                        // "Draravo.LiMA_NG.UnplannedComplaintProcessState", the same form as the
                        // literal names used in the delivery states, and it follows any rename of
                        // the class.
                        SwitchToState(typeof(UnplannedComplaintProcessState).FullName);
                        return true;
                    case ProcessFlowConstants.actionResultCode.Back:
                        SwitchToState(typeof(SchduleTripState).FullName);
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
    /// Processing step of the complaint, entered on ComplaintStart from the initiation state.
    /// </summary>
    class UnplannedComplaintProcessState : SimpleState
    {
        public UnplannedComplaintProcessState(Common.IStateMachine ownerMachine) : base(ownerMachine) { }

        public String Name { get { return "UnplannedComplaintProcessMainFlow"; } }

        public override void Enter(Common.StateMachineEventArgs arg)
        {
            base.Enter(arg);
            try
            {
                LNGUIManager.Instance.DisplayScreen("Draravo.LiMA_NG.Droid.UnplannedComplaintsProcessingActivity", (int)ProcessFlowConstants.ScreenCodeUnplannedcomplaintProcess.UnplannedComplaintProcessing, (int)LNGControllerFactory.Controllers.TripDelivery, arg != null ? arg.args : null);
            }
            catch (Exception e)
            {
                Common.NGLog.Logger().Error(e, "Exception");
            }
        }
        public override bool ProcessEvent(int requestCode, ProcessFlowConstants.actionResultCode resultCode, object data)
        {
            // The complaint screens' results lead through the complaint: items, finalizing, the customer's signature, back to the trip.
            if (requestCode == (int)ProcessFlowConstants.ScreenCodeUnplannedcomplaintProcess.UnplannedComplaintProcessing)
            {
                switch (resultCode)
                {
                    // Within this state, Finalize leads on to finalizing, while Back returns to
                    // the initiation screen rather than to the trip.
                    case ProcessFlowConstants.actionResultCode.Finalize:
                        SwitchToState(typeof(UnplannedComplaintFinalizeState).FullName);
                        return true;
                    case ProcessFlowConstants.actionResultCode.Back:
                        SwitchToState(typeof(InitiateUnplannedComplaintProcessState).FullName);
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
