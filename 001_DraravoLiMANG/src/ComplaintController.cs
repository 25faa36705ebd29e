/*
 * Three states of a screen-driven state machine: two walk an unplanned complaint from its finalize
 * screen through the customer's signature to the scheduled trip, and one shows a print preview and
 * routes its results to many other states. Each state's Enter runs base.Enter, then asks
 * LNGUIManager to show an Android activity by class name, with a request code, the trip-delivery
 * menu type and the transition's arguments. Failures to show a screen are logged and not passed
 * on. When a screen returns, ProcessEvent maps the result code to the next state through
 * SwitchToState and returns true. Unmatched results go to the SimpleState base handler.
 */
using System;
using Draravo.LiMA_NG.Common;
using PFConstants = Draravo.LiMA_NG.Common.ProcessFlowConstants;

namespace Draravo.LiMA_NG
{
/// <summary>
/// Shows the finalize screen of an unplanned complaint and picks what follows from its result:
/// signature capture, the scheduled trip, or the complaint process state.
/// </summary>
internal class UnplannedComplaintFinalizeState : SimpleState
{
        public UnplannedComplaintFinalizeState(IStateMachine ownerMachine)
            : base(ownerMachine)
        {
        }

        /// <summary>
        /// Returns a fixed label, which the signature state below also returns; the transitions in
        /// these two states name their targets by typeof(...).FullName instead.
        /// </summary>
        public string Name
        {
            get
            {
                return "UnplannedComplaintProcessMainFlow";
            }
        }



        /// <summary>
        /// The screen receives arg.args, or null when the state is entered without arguments. Its
        /// result comes back tagged with the UnplannedComplaintFinalizeActivity request code that
        /// ProcessEvent tests for.
        /// </summary>
        public override void Enter(StateMachineEventArgs arg)
        {
            base.Enter(arg);
            try
            {
               LNGUIManager.Instance.DisplayScreen("Draravo.LiMA_NG.Droid.UnplannedComplaintFinalizeActivity", (int)ProcessFlowConstants.RequestCode.UnplannedComplaintFinalizeActivity, (int)PFConstants.menuType.TripdeliveryProcess, arg == null ? null : arg.args);
            }
            catch (Exception ex)
            {
                // The exception stops here, so the transition that entered this state still
                // completes, only without the screen.
                NGLog.Logger("Enter",
                  "E:\\DevOps\\LiMABuild\\8\\s\\Draravo.LiMA_NG\\Draravo.LiMA_NG\\Flows\\TripDeliveryFlow.cs", 1880)
                  .Error(ex, "Exception");
            }
        }

        public override bool ProcessEvent(int requestCode, ProcessFlowConstants.actionResultCode resultCode, object data)
        {
            // The complaint screens' results lead through the complaint: items, finalizing, the customer's signature, back to the trip.
            if (requestCode == (int)ProcessFlowConstants.RequestCode.UnplannedComplaintFinalizeActivity)
            {
                // Only results carrying this screen's request code are routed here. The same
                // result code coming from another screen, or any other result code, falls through
                // to the base handler.
                switch (resultCode)
                {
                    // SuccessWithSignatureOnly leads to signature capture, not straight back to
                    // the trip.
                    case ProcessFlowConstants.actionResultCode.SuccessWithSignatureOnly:
                        SwitchToState(typeof(UnplannedComplaintCustomerSignatureState).FullName);
                        return true;
                    // Plain Success returns to SchduleTripState and skips the signature screen.
                    case ProcessFlowConstants.actionResultCode.Success:
                        SwitchToState(typeof(SchduleTripState).FullName);
                        return true;
                    // Back returns to the complaint process state, one step before finalizing.
                    case ProcessFlowConstants.actionResultCode.Back:
                        SwitchToState(typeof(UnplannedComplaintProcessState).FullName);
                        return true;
                }
            }
            return base.ProcessEvent(requestCode, resultCode, data);
        }

        /// <summary>
        /// Enter attaches no handlers, so leaving has nothing to undo.
        /// </summary>
        public override void Leave()
        {

        }
    }

/// <summary>
/// Shows the customer signature screen for an unplanned complaint. Its result either ends the
/// complaint at the trip schedule or goes back to finalizing.
/// </summary>
internal class UnplannedComplaintCustomerSignatureState : SimpleState
{
        public UnplannedComplaintCustomerSignatureState(IStateMachine ownerMachine)
            : base(ownerMachine)
        {
        }
        public string Name
        {
            get
            {
                return "UnplannedComplaintProcessMainFlow";
            }
        }
        
        public override void Enter(StateMachineEventArgs arg)
        {
            base.Enter(arg);
            try
            {
                // The request code given here, UnplannedComplaint_customerSignatureCapture, is the
                // one ProcessEvent requires before it routes a result.
                LNGUIManager.Instance.DisplayScreen("Draravo.LiMA_NG.Droid.UnplannedComplaintCustSignatureActivity", (int)ProcessFlowConstants.RequestCode.UnplannedComplaint_customerSignatureCapture, (int)PFConstants.menuType.TripdeliveryProcess, arg == null ? null : arg.args);
            }
            catch (Exception ex)
            {
                NGLog.Logger("Enter",
                "E:\\DevOps\\LiMABuild\\8\\s\\Draravo.LiMA_NG\\Draravo.LiMA_NG\\Flows\\TripDeliveryFlow.cs", 1910)
                .Error(ex, "Exception");
            }
        }
        public override bool ProcessEvent(int requestCode, ProcessFlowConstants.actionResultCode resultCode, object data)
        {
            // The complaint screens' results lead through the complaint: items, finalizing, the customer's signature, back to the trip.
            if (requestCode == (int)ProcessFlowConstants.RequestCode.UnplannedComplaint_customerSignatureCapture)
            {
                switch (resultCode)
                {
                    // A captured signature ends the complaint at SchduleTripState.
                    case ProcessFlowConstants.actionResultCode.Success:
                        SwitchToState(typeof(SchduleTripState).FullName);
                        return true;
                    // Back re-enters the finalize state, which shows the finalize screen again
                    // with no arguments.
                    case ProcessFlowConstants.actionResultCode.Back:
                        SwitchToState(typeof(UnplannedComplaintFinalizeState).FullName);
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
/// Shows the note preview screen and dispatches its results by state name strings instead of by
/// type. If a target is renamed, its string must change here too.
/// </summary>
internal class TripPrintPreviewFlowState : SimpleState
{
        public TripPrintPreviewFlowState(IStateMachine ownerMachine)
            : base(ownerMachine)
        {
        }


        public string Name
        {
            get
            {
                return "Draravo.LiMA_NG.TripPrintPreviewFlowState";
            }
        }

        public string RenderedText
        {
            get;
            set;
        }

        public override void Enter(StateMachineEventArgs arg)
        {
            base.Enter(arg);
            try
            {
                // Passes the transition's args to the preview screen, or null when none were
                // given.
                LNGUIManager.Instance.DisplayScreen("Draravo.LiMA_NG.Droid.PreviewNoteActivity", (int)ProcessFlowConstants.RequestCode.TripPrintPreviewActivity, (int)PFConstants.menuType.TripdeliveryProcess, arg == null ? null : arg.args);
            }
            catch (Exception ex)
            {
                NGLog.Logger("Enter",
                "E:\\DevOps\\LiMABuild\\8\\s\\Draravo.LiMA_NG\\Draravo.LiMA_NG\\Flows\\TripDeliveryFlow.cs", 1939)
                .Error(ex, "Exception");
            }
        }

        /// <summary>
        /// Unlike the complaint states, this state does not check requestCode. A matching result
        /// code from any screen is routed while this state is active.
        /// </summary>
        public override bool ProcessEvent(int requestCode, ProcessFlowConstants.actionResultCode resultCode, object data)
        {
            switch (resultCode)
            {
                case ProcessFlowConstants.actionResultCode.PrinterConfiguration:
                    // Each switch passes null, so the target state is entered without arguments.
                    this.SwitchToState("Draravo.LiMA_NG.PrinterConfigurationState", null);
                    return true;
                case ProcessFlowConstants.actionResultCode.ScheduledTrip:
                    this.SwitchToState("Draravo.LiMA_NG.SchduleTripState", null);
                    return true;
                // Select_ADR_Language names this state itself as the target.
                case ProcessFlowConstants.actionResultCode.Select_ADR_Language:
                    this.SwitchToState("Draravo.LiMA_NG.TripPrintPreviewFlowState", null);
                    return true;
                case ProcessFlowConstants.actionResultCode.InventorySubOrders:
                    this.SwitchToState("Draravo.LiMA_NG.CustomerInventorySubFlow", null);
                    return true;
                case ProcessFlowConstants.actionResultCode.UnplannedComplaint:
                    this.SwitchToState("Draravo.LiMA_NG.InitiateUnplannedComplaintProcessState", null);
                    return true;
                case ProcessFlowConstants.actionResultCode.NoDelivery:
                    this.SwitchToState("Draravo.LiMA_NG.TripDeliveryProcessState", null);
                    return true;
                case ProcessFlowConstants.actionResultCode.EndOdometer:
                    this.SwitchToState("Draravo.LiMA_NG.EndOdometerState", null);
                    return true;
                case ProcessFlowConstants.actionResultCode.ConfigFormFinalizeState:
                    this.SwitchToState("Draravo.LiMA_NG.ConfigFormFinaliseState", null);
                    return true;
                // The preview screen's back answers where it was opened from (TDG, configuration
                // forms, trip processing, or Back): it goes back to the screen that opened it.
                case ProcessFlowConstants.actionResultCode.PreviewNote:
                case ProcessFlowConstants.actionResultCode.PreviewConfigForms:
                case ProcessFlowConstants.actionResultCode.PreviewTripProcessingNote:
                case ProcessFlowConstants.actionResultCode.Back:
                    // The target is whatever the owner machine records as PreviousState. For
                    // example, if the preview was entered from SchduleTripState, Back switches to
                    // that state's name with null arguments, so it does not get back the arguments
                    // it first had.
                    this.SwitchToState(owner.PreviousState.Name, null);
                    return true;
                default:
                    return base.ProcessEvent(requestCode, resultCode, data);
            }
        }

        public override void Leave()
        {
        }
    }
}
