/*
 * Drives the customer inventory audit as a state machine of Android screens.
 * CustomerInventoryMainFlow registers seven states, opens a transaction on the CustomerInventory
 * controller in Start and enters InitiateAuditState; Stop rolls that transaction back when cancel
 * is true and commits it otherwise. Each state's Enter shows one screen under its own request
 * code, and ProcessEvent maps the screen's result code to the next state by type name, or ends the
 * flow with FinishFlow. ConfigurationController.ConfiguredBackendType.IsNIPP picks between two
 * routes. NIPP goes from a customer number to an optional quantity screen and its own processing
 * screen, then finishes. Other backends go through processing, an optional listing summary and a
 * finalize screen with print options. Results a state does not handle are passed to the base
 * class.
 */
using Draravo.LiMA_NG.Common;
using Draravo.LiMA_NG.HardwareAbstraction;
using Serilog;
using System;
using static Draravo.LiMA_NG.Common.ProcessFlowConstants;

namespace Draravo.LiMA_NG
{
    /// <summary>
    /// The states below never touch the controller transaction themselves; they end the flow with
    /// FinishFlow, passing true only from the first screen's cancel and false after the NIPP
    /// processing screen's OK or the finalize screen's OK.
    /// </summary>
    public class CustomerInventoryMainFlow : StateMachineEngine
    {
        /// <summary>
        /// Every name passed to SwitchToState in this file is "Draravo.LiMA_NG." followed by one of
        /// these seven class names, so renaming or dropping a state here means updating those
        /// strings as well.
        /// </summary>
        public CustomerInventoryMainFlow(Object context) : base(context)
        {
            this.AddState(new InitiateAuditState(this));
            this.AddState(new ProcessingAuditState(this));
            this.AddState(new ListingSummaryState(this));
            this.AddState(new EnterCustomerQuantityState(this));
            this.AddState(new FinalizeAuditState(this));
            this.AddState(new PrintConfigurationState(this));
            this.AddState(new PrintPreviewState(this));
        }

        /// <summary>
        /// base.Start runs first, and the first screen is entered only after BeginTransaction
        /// returns, so InitiateAuditState is shown with the audit transaction already open; the
        /// start arguments are not passed on to it.
        /// </summary>
        public override void Start(IStateMachine owner, StateMachineEventArgs arg)
        {
            base.Start(owner, arg);
            LNGControllerFactory.Instance.GetController(LNGControllerFactory.Controllers.CustomerInventory).BeginTransaction();
            this.SwitchToState("Draravo.LiMA_NG.InitiateAuditState", null);
        }

        /// <summary>
        /// The transaction is closed before base.Stop runs, and exactly one of rollback or commit
        /// is called for each Stop, chosen by the cancel flag alone.
        /// </summary>
        public override void Stop(bool cancel)
        {
            if (cancel)
            {
                LNGControllerFactory.Instance.GetController(LNGControllerFactory.Controllers.CustomerInventory).RollbackTransaction();
            }
            else
            {
                LNGControllerFactory.Instance.GetController(LNGControllerFactory.Controllers.CustomerInventory).CommitTransaction();
            }
            base.Stop(cancel);
        }
    }

    internal class InitiateAuditState : SimpleState
    {
        public InitiateAuditState(IStateMachine ownerMachine) : base(ownerMachine)
        {
        }

        public override void Enter(StateMachineEventArgs args)
        {
            // Both screens use the same request code, AUDIT_INITIAL_SCREEN, and differ only in
            // name: NIPP backends ask for a customer number, the others open InitiateAudit.
            if (ConfigurationController.ConfiguredBackendType.IsNIPP)
            {
                LNGUIManager.Instance.DisplayScreen("Draravo.LiMA_NG.Droid.EnterCustomerNumber", (int)ActivityRequestCode.AUDIT_INITIAL_SCREEN, (int)ActionBarModeConstants.CONTEXT_ACTION_MODE_OFF, args?.args);
            }
            else
            {
                LNGUIManager.Instance.DisplayScreen("Draravo.LiMA_NG.Droid.InitiateAudit", (int)ActivityRequestCode.AUDIT_INITIAL_SCREEN, (int)ActionBarModeConstants.CONTEXT_ACTION_MODE_OFF, args?.args);
            }
        }
        public override void Leave()
        {
        }

        /// <summary>
        /// The request code is not checked here; only OK and Cancel are handled, whichever screen
        /// sent them, and the backend type is read again to pick the next state.
        /// </summary>
        public override bool ProcessEvent(int requestCode, actionResultCode resultCode, Object data)
        {
            switch (resultCode)
            {
                case actionResultCode.RESULT_OK:
                    {
                        // Only the NIPP branch reads the result data. For other backends the data
                        // is ignored and OK always moves to processing.
                        if (ConfigurationController.ConfiguredBackendType.IsNIPP)
                        {
                            //To check whether the quantity has to be asked.
                            var bundle = LNGActivityResultBundle.Create(data);

                            //If the quantity has to be asked go to EnterCustomerQuantityState else go to ProcessingAuditState.
                            SwitchToState(Convert.ToBoolean(bundle["AskQuantity"]) == true ? "Draravo.LiMA_NG.EnterCustomerQuantityState" : "Draravo.LiMA_NG.ProcessingAuditState", null);
                        }
                        else
                            SwitchToState("Draravo.LiMA_NG.ProcessingAuditState", null);

                        return true;
                    }
                // Cancel ends the flow with cancel set to true, the value Stop uses to roll the
                // audit transaction back.
                case actionResultCode.RESULT_CANCEL:
                    {
                        // Back to Main menu
                        FinishFlow(true);
                        return true;
                    }
            }

            return base.ProcessEvent(requestCode, resultCode, data);
        }
    }

    internal class ProcessingAuditState : SimpleState
    {
        public ProcessingAuditState(IStateMachine ownerMachine) : base(ownerMachine)
        {             
        }

        public override void Enter(StateMachineEventArgs args)
        {
            // A failure to show either processing screen is logged and not rethrown to the caller
            // of Enter.
            try
            {
                // The request code given to DisplayScreen tells ProcessEvent which processing
                // screen answered, so the two code and screen pairs here and the two branches in
                // ProcessEvent must stay matched.
                if (ConfigurationController.ConfiguredBackendType.IsNIPP)
                {
                    LNGUIManager.Instance.DisplayScreen("Draravo.LiMA_NG.Droid.ProcessingNippAudit", (int)ActivityRequestCode.AUDIT_NIPP_PROCESSING_SCREEN, (int)ActionBarModeConstants.CONTEXT_ACTION_MODE_OFF, args?.args);
                }
                else
                {
                    LNGUIManager.Instance.DisplayScreen("Draravo.LiMA_NG.Droid.ProcessingGen5Audit", (int)ActivityRequestCode.AUDIT_PROCESSING_SCREEN, (int)ActionBarModeConstants.CONTEXT_ACTION_MODE_OFF, args?.args);
                }
            }
            catch (Exception ex) { NGLog.Logger().Error(ex, "Exception"); }
        }
        public override void Leave()
        {
        }

        public override bool ProcessEvent(int requestCode, actionResultCode resultCode, Object data)
        {
            // Results from any other request code, and results other than OK or Cancel from these
            // two screens, fall through to the base class.
            if (requestCode == (int)ActivityRequestCode.AUDIT_PROCESSING_SCREEN)
            {
                switch (resultCode)
                {
                    // For example, a bundle with IsFromTrip true sends the audit to
                    // ListingSummaryState first, while false skips straight to FinalizeAuditState.
                    case actionResultCode.RESULT_OK:
                        {
                            //To check whether the flow is from new trip or from listing in the same trip.
                            var bundle = LNGActivityResultBundle.Create(data);

                            //If the flow is from new trip go to ListingSummaryState else go to FinalizeAuditState.
                            SwitchToState((Convert.ToBoolean(bundle["IsFromTrip"]) == true) ? "Draravo.LiMA_NG.ListingSummaryState"
                                        : "Draravo.LiMA_NG.FinalizeAuditState", null);
                            return true;
                        }

                    //Back to InitiateAuditState
                    case actionResultCode.RESULT_CANCEL:
                        {
                            SwitchToState("Draravo.LiMA_NG.InitiateAuditState", null);
                            return true;
                        }
                }
            }
            else if (requestCode == (int)ActivityRequestCode.AUDIT_NIPP_PROCESSING_SCREEN)
            {
                switch (resultCode)
                {
                    // A completed NIPP processing screen commits the audit directly, skipping the
                    // listing summary and finalize screens that the other backends go through.
                    case actionResultCode.RESULT_OK:
                        {
                            FinishFlow(false);
                            return true;
                        }
                    // Here the bundle is read on Cancel rather than OK. The == false test lists
                    // InitiateAuditState first, the reverse order of the same check in
                    // InitiateAuditState, but AskQuantity true still leads to the quantity screen.
                    case actionResultCode.RESULT_CANCEL:
                        {
                            //To check whether the quantity has to be asked.
                            var bundle = LNGActivityResultBundle.Create(data);

                            //If the quantity has to be asked go to EnterCustomerQuantityState else go to InitiateAuditState.
                            SwitchToState(Convert.ToBoolean(bundle["AskQuantity"]) == false? "Draravo.LiMA_NG.InitiateAuditState" : "Draravo.LiMA_NG.EnterCustomerQuantityState", null);
                            return true;
                        }
                }
            }

            return base.ProcessEvent(requestCode, resultCode, data);
        }
    }

    /// <summary>
    /// In this file it is entered only when a result bundle has IsFromTrip true, either after Gen5
    /// processing OK or on finalize cancel.
    /// </summary>
    internal class ListingSummaryState : SimpleState
    {
        public ListingSummaryState(IStateMachine ownerMachine) : base(ownerMachine)
        {            
        }

        public override void Enter(StateMachineEventArgs args)
        {
            LNGUIManager.Instance.DisplayScreen("Draravo.LiMA_NG.Droid.ListingSummary", (int)ActivityRequestCode.AUDIT_LISTING_SUMMARY, (int)ActionBarModeConstants.CONTEXT_ACTION_MODE_OFF, args?.args);
        }

        public override void Leave()
        {
        }

        public override bool ProcessEvent(int requestCode, actionResultCode resultCode, object data)
        {
            // The request code is not checked, so an OK or Cancel arriving while this state is
            // current moves the flow on; other results go to the base class.
            switch (resultCode)
            {                
                //If OK is clicked go to FinalizeAuditState.
                case actionResultCode.RESULT_OK:
                    {
                        SwitchToState("Draravo.LiMA_NG.FinalizeAuditState", null);
                        return true;
                    }

                //If Cancel is clicked go back to ProcessingAuditState.
                case actionResultCode.RESULT_CANCEL:
                    {
                        SwitchToState("Draravo.LiMA_NG.ProcessingAuditState", null);
                        return true;
                    }
            }

            return base.ProcessEvent(requestCode, resultCode, data);
        }
    }

    /// <summary>
    /// Used by the NIPP route only: it is entered from InitiateAuditState or from the NIPP
    /// processing cancel, both times when AskQuantity is true.
    /// </summary>
    internal class EnterCustomerQuantityState : SimpleState
    {
        public EnterCustomerQuantityState(IStateMachine ownerMachine) : base(ownerMachine)
        {             
        }

        public override void Enter(StateMachineEventArgs args)
        {
            LNGUIManager.Instance.DisplayScreen("Draravo.LiMA_NG.Droid.EnterInventoryQuantity", (int)ActivityRequestCode.AUDIT_ENTER_INVENTORY_QUANTITY, (int)ActionBarModeConstants.CONTEXT_ACTION_MODE_OFF, args?.args);
        }

        public override void Leave()
        {
        }

        public override bool ProcessEvent(int requestCode, actionResultCode resultCode, Object data)
        {
            switch (resultCode)
            {
                //If OK is clicked in New Listing Screen go to ProcessingAuditState.
                case actionResultCode.RESULT_OK:
                    {
                        // ProcessingAuditState's Enter shows the NIPP processing screen again when
                        // the backend is NIPP, so this OK returns to the matching processing
                        // screen.
                        SwitchToState("Draravo.LiMA_NG.ProcessingAuditState", null);
                        return true;
                    }

                //Back to InitiateAuditState
                case actionResultCode.RESULT_CANCEL:
                    {
                        // Cancel drops back to the first screen rather than to processing, so the
                        // customer number is entered again.
                        SwitchToState("Draravo.LiMA_NG.InitiateAuditState", null);
                        return true;
                    }
            }

            return base.ProcessEvent(requestCode, resultCode, data);
        }
    }

    /// <summary>
    /// Print preview and printer configuration both return here on cancel, so on non-NIPP backends
    /// the audit is committed only from this screen's OK.
    /// </summary>
    internal class FinalizeAuditState : SimpleState
    {
        public FinalizeAuditState(IStateMachine ownerMachine) : base(ownerMachine)
        {             
        }

        public override void Enter(StateMachineEventArgs args)
        {
            LNGUIManager.Instance.DisplayScreen("Draravo.LiMA_NG.Droid.FinalizeAudit", (int)ActivityRequestCode.AUDIT_FINALIZE_SCREEN, (int)ActionBarModeConstants.CONTEXT_ACTION_MODE_OFF, args?.args);
        }

        public override void Leave()
        {
        }

        public override bool ProcessEvent(int requestCode, actionResultCode resultCode, Object data)
        {
            switch (resultCode)
            {
                //If OK is clicked in FinalizeAudit Screen - flow is finished.
                case actionResultCode.RESULT_OK:
                    {
                        // FinishFlow with false is the completion path, the value Stop uses to
                        // commit the audit transaction.
                        FinishFlow(false);
                        return true;
                    }

                //Back to ProcessingAuditState.
                case actionResultCode.RESULT_CANCEL:
                    {
                        //To check whether the flow is from new trip or from listing in the same trip.
                        var bundle = LNGActivityResultBundle.Create(data);

                        //If the flow is from new trip go to ListingSummaryState else go to ProcessingAuditState.
                        SwitchToState(Convert.ToBoolean(bundle["IsFromTrip"]) == true ? "Draravo.LiMA_NG.ListingSummaryState"
                                    : "Draravo.LiMA_NG.ProcessingAuditState", null);
                        return true;
                    }

                // Both print results carry no data into the print states; each is entered with
                // null arguments and comes back to this state through Cancel, or Back for the
                // preview.
                case actionResultCode.RESULT_START_PRINT_PREVIEW:
                    {
                        SwitchToState("Draravo.LiMA_NG.PrintPreviewState", null);
                        return true;
                    }

                case actionResultCode.RESULT_START_PRINTER_SELECTION:
                    {
                        SwitchToState("Draravo.LiMA_NG.PrintConfigurationState", null);
                        return true;
                    }
            }

            return base.ProcessEvent(requestCode, resultCode, data);
        }
    }

    internal class PrintConfigurationState : SimpleState
    {
        public PrintConfigurationState(IStateMachine ownerMachine) : base(ownerMachine)
        {
        }

        public override void Enter(StateMachineEventArgs args)
        {
            // A failure to show the printer configuration screen is logged and not rethrown.
            try
            {
                LNGUIManager.Instance.DisplayScreen("Draravo.LiMA_NG.Droid.PrinterConfiguration", (int)ActivityRequestCode.AUDIT_PRINT_CONFIG_SCREEN, (int)ActionBarModeConstants.CONTEXT_ACTION_MODE_OFF, args?.args);
            }
            catch (Exception ex) { NGLog.Logger().Error(ex, "Exception"); }
        }

        public override void Leave()
        {
        }

        public override bool ProcessEvent(int requestCode, actionResultCode resultCode, object data)
        {
            // Only Cancel is handled here; any other result from the printer configuration screen,
            // OK included, is passed to the base class.
            switch (resultCode)
            {
                case actionResultCode.RESULT_CANCEL:
                    {
                        SwitchToState("Draravo.LiMA_NG.FinalizeAuditState", null);
                        return true;
                    }
            }

            return base.ProcessEvent(requestCode, resultCode, data);
        }
    }

    internal class PrintPreviewState : SimpleState
    {
        public PrintPreviewState(IStateMachine ownerMachine) : base(ownerMachine)
        {            
        }

        public override void Enter(StateMachineEventArgs args)
        {
            LNGUIManager.Instance.DisplayScreen("Draravo.LiMA_NG.Droid.PreviewNoteActivity", (int)ActivityRequestCode.AUDIT_PREVIEW_SCREEN, (int)ActionBarModeConstants.CONTEXT_ACTION_MODE_OFF, args?.args);
        }

        public override void Leave()
        {
        }

        public override bool ProcessEvent(int requestCode, actionResultCode resultCode, object data)
        {
            // Cancel and Back both leave the preview the same way; every other result goes to the
            // base class.
            switch (resultCode)
            {
                //Go back to FinalizeAuditState
                // The preview screen's back answers Back.
                case actionResultCode.RESULT_CANCEL:
                case actionResultCode.Back:
                    {
                        SwitchToState("Draravo.LiMA_NG.FinalizeAuditState", null);
                        return true;
                    }
            }
            return base.ProcessEvent(requestCode, resultCode, data);
        }
    }
}
