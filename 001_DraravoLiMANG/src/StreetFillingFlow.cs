/*
 * Runs the street filling process as a child state machine whose screens share one StreetFilling
 * controller transaction. The constructor registers four states. Start opens the transaction and
 * enters delivery number capture, and Stop rolls it back when canceled or commits it otherwise. A
 * success on the delivery number screen moves to the processing screen, which can finish the flow,
 * step back, or detour to the printer configuration or print layout screen. Those two detour
 * states switch back to whichever state was previous, so the processing screen resumes after them.
 */
using Android.OS;
using System;
using Draravo.LiMA_NG.Common;
using static Draravo.LiMA_NG.Common.ProcessFlowConstants;
using Serilog;

namespace Draravo.LiMA_NG
{
    public class StreetFillingFlow : StateMachineEngine
    {
        public StreetFillingFlow(object context) : base(context)
        {
            AddState(new DeliveryNumberCaptureState(this));
            AddState(new ProcessingScreenState(this));
            AddState(new PrinterConfigState(this));
            AddState(new PrintLayoutState(this));
        }

        public override void Start(Common.IStateMachine owner, StateMachineEventArgs arg)
        {
            // we are pushed to the callback stack and become active
            base.Start(owner, arg);
            try
            {
                // The transaction is opened before the first screen, so every state runs inside
                // it. If opening it throws, the error is logged and no first state is entered.
                LNGControllerFactory.Instance.GetController(LNGControllerFactory.Controllers.StreetFilling).BeginTransaction();
                SwitchToState(STATE.DELIVERY_NUMBER_CAPTURE_STATE);
            }
            catch (Exception e)
            {
                NGLog.Logger().Error(e, "Exception");
            }
        }

        /// <summary>
        /// A cancel discards what the states did since Start, and any other stop commits it.
        /// Because the parameter defaults to false, Stop() with no argument commits. The
        /// transaction is closed before base.Stop runs.
        /// </summary>
        public override void Stop(bool cancel = false)
        {
            if (cancel)
            {
                LNGControllerFactory.Instance.GetController(LNGControllerFactory.Controllers.StreetFilling).RollbackTransaction();
            }
            else
            {
                LNGControllerFactory.Instance.GetController(LNGControllerFactory.Controllers.StreetFilling).CommitTransaction();
            }

            base.Stop(cancel);
        }

        public override bool DispatchEvent(int requestCode, ProcessFlowConstants.actionResultCode resultCode, object data)
        {
            // pass the events back to the parent (GlobalFlow)
            return base.DispatchEvent(requestCode, resultCode, data);
        }

    }

    internal class DeliveryNumberCaptureState : SimpleState
    {
        public DeliveryNumberCaptureState(IStateMachine ownerMachine) : base(ownerMachine)
        {
        }

        /// <summary>
        /// Declared without override or new, so it hides the virtual Name of SimpleState: reads
        /// through a SimpleState reference get the base value, not this string.
        /// </summary>
        public string Name => "DeliveryNumberCaptureState";

        public override void Enter(StateMachineEventArgs arg)
        {
            try
            {
                // The third argument here is the LNGUIManager tag LoadingStreetFilling, where the
                // plant inventory states pass a controller id.
                LNGUIManager.Instance.DisplayScreen("Draravo.LiMA_NG.Droid.DeliveryNumberActivity", (int)REQUEST_CODE.DELIVERY_NUMBER, (int)LNGUIManager.Tags.LoadingStreetFilling, arg?.args);
            }
            catch (Exception e)
            {
                NGLog.Logger().Error(e, "Exception");
            }
        }

        public override bool ProcessEvent(int requestCode, ProcessFlowConstants.actionResultCode resultCode, object data)
        {
            if (requestCode == (int)REQUEST_CODE.DELIVERY_NUMBER)
            {
                switch (resultCode)
                {
                    case actionResultCode.ACTION_RESULT_TASK_SUCCESS:
                        SwitchToState(STATE.PROCESSING_SCREEN_STATE);
                        return true;
                    // Both cancel codes end the whole flow with the cancel flag set.
                    case actionResultCode.ACTION_RESULT_TASK_CANCEL:
                    case actionResultCode.CANCELED:
                        FinishFlow(true);
                        return true;
                }
            }
            return base.ProcessEvent(requestCode, resultCode, data);
        }

        public override void Leave() { }
    }

    internal class ProcessingScreenState : SimpleState
    {
        public ProcessingScreenState(IStateMachine ownerMachine) : base(ownerMachine)
        {
        }

        public string Name => "ProcessingScreenState";

        public override void Enter(StateMachineEventArgs arg)
        {
            try
            {
                LNGUIManager.Instance.DisplayScreen("Draravo.LiMA_NG.Droid.ProcessingActivity", (int)REQUEST_CODE.PROCESSING, (int)LNGUIManager.Tags.LoadingStreetFilling, arg?.args);
            }
            catch (Exception e)
            {
                NGLog.Logger().Error(e, "Exception");
            }
        }

        public override void Leave() { }

        public override bool ProcessEvent(int requestCode, ProcessFlowConstants.actionResultCode resultCode, object data)
        {
            if (requestCode == (int)REQUEST_CODE.PROCESSING)
            {
                switch (resultCode)
                {
                    // With result data, the event carries a main-menu flag: true ends the flow
                    // canceled. False still returns true without switching, so the processing
                    // screen remains the current state.
                    case actionResultCode.ACTION_RESULT_TASK_CANCEL:
                    case actionResultCode.Cancel:
                        if (data != null)
                        {
                            var results = HardwareAbstraction.LNGActivityResultBundle.Create(data);
                            // Convert.ToBoolean turns a null object into false, so a null value
                            // under this key counts as not going to the main menu.
                            bool isMainMenu = Convert.ToBoolean(results[LNGEventBundle.BUNDLE_KEY_IS_MAIN_MENU]);
                            if (isMainMenu)
                            {
                                FinishFlow(true);
                            }
                            
                        }
                        else
                        {
                            // A cancel without data steps back to delivery number capture.
                            SwitchToState(STATE.DELIVERY_NUMBER_CAPTURE_STATE); 
                        }
                        return true;
                    case actionResultCode.ACTION_RESULT_TASK_SUCCESS:
                        // Back to the main menu: the flow finishes (completed) and the main flow
                        // returns to its MainMenuState.
                        FinishFlow(false);
                        return true;
                    // Both naming styles of the print layout code are accepted. nameof gives
                    // "PrintLayoutState" and "PrinterConfigState", the same strings those states
                    // return from their Name overrides.
                    case actionResultCode.ACTION_RESULT_NAVIGATE_TO_PRINT_LAYOUT:
                    case actionResultCode.SelectPrintLayout:
                        SwitchToState(nameof(PrintLayoutState));
                        return true;
                    case actionResultCode.ACTION_RESULT_NAVIGATE_TO_PRINTER_CONFIGURATION:
                        SwitchToState(nameof(PrinterConfigState));
                        return true;
                } 
            }
            return base.ProcessEvent(requestCode, resultCode, data);
        }
    }

    /// <summary>
    /// Opens printer configuration as a detour and, when that screen closes with success or cancel,
    /// switches back to the state that was current before it.
    /// </summary>
    internal class PrinterConfigState : SimpleState
    {
        public PrinterConfigState(IStateMachine ownerMachine) : base(ownerMachine)
        {
        }

        public override string Name => "PrinterConfigState";

        public override void Enter(StateMachineEventArgs arg)
        {

            base.Enter(arg);
            // The screen gets no arguments and is opened under REQUEST_CODE.PROCESSING, the same
            // code the processing screen uses, which is why the check below matches on PROCESSING.
            LNGUIManager.Instance.DisplayScreen("Draravo.LiMA_NG.Droid.PrinterConfiguration", (int)REQUEST_CODE.PROCESSING, (int)LNGUIManager.Tags.LoadingStreetFilling, null);

        }

        public override bool ProcessEvent(int requestCode, ProcessFlowConstants.actionResultCode resultCode, object data)
        {
            if (requestCode == (int)REQUEST_CODE.PROCESSING
                && (resultCode == actionResultCode.ACTION_RESULT_TASK_SUCCESS
                   || resultCode == actionResultCode.ACTION_RESULT_TASK_CANCEL))
            {
                // owner.PreviousState is the state that was left when this one was entered; on the
                // paths shown here, that is the processing screen.
                SwitchToState(owner.PreviousState.Name);
            }
            return base.ProcessEvent(requestCode, resultCode, data);
        }
    }

    /// <summary>
    /// Detour that opens the language selection activity for print layouts and switches back to the
    /// previous state when it closes.
    /// </summary>
    internal class PrintLayoutState : SimpleState
    {
        public PrintLayoutState(IStateMachine ownerMachine) : base(ownerMachine)
        {
        }

        public override string Name => "PrintLayoutState";

        public override void Enter(StateMachineEventArgs arg)
        {

            base.Enter(arg);
            LNGUIManager.Instance.DisplayScreen("Draravo.LiMA_NG.Droid.SelectADRLanguageActivity", (int)ScreenCodeStreetFilling.SelectAdrLanguageActivity, (int)LNGUIManager.Tags.LoadingStreetFilling, null);

        }

        public override bool ProcessEvent(int requestCode, ProcessFlowConstants.actionResultCode resultCode, object data)
        {
            // Accepts both the ACTION_RESULT_TASK_* codes and the short Success and Cancel codes,
            // and in each case returns to the previous state and reports the result as handled.
            // Other results go to the base handler.
            if (requestCode == (int)ScreenCodeStreetFilling.SelectAdrLanguageActivity
                && (resultCode == actionResultCode.ACTION_RESULT_TASK_SUCCESS
                   || resultCode == actionResultCode.ACTION_RESULT_TASK_CANCEL || resultCode == actionResultCode.Success || resultCode == actionResultCode.Cancel))
            {
                SwitchToState(owner.PreviousState.Name);
                return true;
            }
            return base.ProcessEvent(requestCode, resultCode, data);
        }
    }
}
