using System;
using Android.OS;
using Draravo.LiMA_NG.Common;

namespace Draravo.LiMA_NG
{
    /// <summary>
    /// This class defines SingleDeliveryFlow. Each state defines the states it has transition to
    /// </summary>
    public class SingleDeliveryFlow : StateMachineEngine
    {
        /// <summary>
        /// The states are registered by type and later reached by the fully qualified type name
        /// passed to SwitchToState. A state that is not added here cannot be switched to.
        /// </summary>
        public SingleDeliveryFlow(Object context) : base(context)
        {
            AddState(new SingleDeliveryDownloadState(this));
            AddState(new SingleDeliveryCustomerPreviewState(this));
            AddState(new SingleDeliveryProcessingState(this));
            AddState(new SingleDeliveryDetailState(this));
            AddState(new SingleDeliverySelectLanguageState(this));
            AddState(new SingleDeliveryConfigurePrinterState(this));
            AddState(new SingleDeliveryPrintPreviewState(this));
            AddState(new SingleDeliveryDifotState(this));
        }

        public override void Start(IStateMachine owner, StateMachineEventArgs arg)
        {
            // The base start runs first, then the transaction opens before the first screen is
            // shown. All changes made during the flow therefore belong to one transaction.
            base.Start(owner, arg);
            LNGControllerFactory.Instance.GetController(LNGControllerFactory.Controllers.SingleDelivery).BeginTransaction();
            SwitchToState("Draravo.LiMA_NG.SingleDeliveryDownloadState", arg);
        }

        public override void Stop(bool cancel)
        {
            if (cancel)
            {
                // A cancelled flow discards every delivery change made since Start. Only a normal
                // finish commits.
                LNGControllerFactory.Instance.GetController(LNGControllerFactory.Controllers.SingleDelivery).RollbackTransaction();
            }
            else
            {
                LNGControllerFactory.Instance.GetController(LNGControllerFactory.Controllers.SingleDelivery).CommitTransaction();
            }
            // The transaction is closed before the base stop, so it is settled before the engine
            // shuts down.
            base.Stop(cancel);
        }
    }

    /// <summary>
    /// This class supports for SingleDeliveryFlow
    /// </summary>
    internal class SingleDeliveryDownloadState : SimpleState
    {
        public SingleDeliveryDownloadState(IStateMachine ownerMachine) : base(ownerMachine)
        { }

        public override void Enter(StateMachineEventArgs arg)
        {
            var bundle = new Bundle();
            // The shared download screen reads this flag to act in single delivery mode.
            bundle.PutBoolean("IsSingleDelivery", true);

            // Request code 8100. The extra argument 7 is passed the same way by other single
            // delivery screens.
            LNGUIManager.Instance.DisplayScreen("Draravo.LiMA_NG.Droid.DeliveryDownload", (int)ProcessFlowConstants.ScreenCodeSingleDelivery.Download, (int)LNGControllerFactory.Controllers.SingleDelivery, bundle);
        }

        public override void Leave()
        {
        }

        public override bool ProcessEvent(int requestCode, ProcessFlowConstants.actionResultCode resultCode, Object data)
        {
            switch (resultCode)
            {
                case ProcessFlowConstants.actionResultCode.resultCancelled:
                {
                    // Cancelling on the first screen ends the whole flow and rolls back.
                    FinishFlow(true);
                }

                    break;
                case ProcessFlowConstants.actionResultCode.resultOK:

                    SwitchToState("Draravo.LiMA_NG.SingleDeliveryCustomerPreviewState");
                    break;

                case ProcessFlowConstants.actionResultCode.resultSelectLangage:
                    SwitchToState("Draravo.LiMA_NG.SingleDeliverySelectLanguageState");
                    break;

                case ProcessFlowConstants.actionResultCode.resultConfigurePrinter:
                    SwitchToState("Draravo.LiMA_NG.SingleDeliveryConfigurePrinterState");
                    break;

                default:
                    return base.ProcessEvent(requestCode, resultCode, data);
            }

            return true;
        }
    }

    /// <summary>
    /// This state shows the delivery performance summary and always returns to processing.
    /// </summary>
    internal class SingleDeliveryDifotState : SimpleState
    {
        public SingleDeliveryDifotState(IStateMachine ownerMachine) : base(ownerMachine)
        { }

        /// <summary>
        /// Implement IState.Name
        /// </summary>
        public String Name
        {
            // This name does not match the class name.
            get { return "SingleDeliveryFlow"; }
        }

        /// <summary>
        /// Implement IState.Enter
        /// </summary>
        public override void Enter(StateMachineEventArgs arg)
        {
            // Unlike the other states, this one calls the base Enter before showing its screen.
            base.Enter(arg);
            try
            {
                // The null-conditional operator passes null arguments when the state is entered
                // without event args.
                LNGUIManager.Instance.DisplayScreen("Draravo.LiMA_NG.Droid.DifotSummeryActivity", (int)ProcessFlowConstants.ScreenCodeSingleDelivery.SingleDifot, (int)LNGControllerFactory.Controllers.SingleDelivery, arg?.args);
            }
            catch (Exception ex)
            {
                NGLog.Logger().Error(ex, "Exception");
            }
        }

        /// <summary>
        /// Implement IState.Leave
        /// </summary>
        public override void Leave()
        {
        }

        /// <summary>
        /// Implement IState.ProcessEvent
        /// </summary>
        /// <param name="requestCode">Request code is defined by the state that needs the response</param>
        /// <param name="resultCode">Result code is equal RESULT_OK if success or RESULT_CANCELLED if cancelled</param>
        /// <param name="data">Data returned</param>
        /// <returns>True if the event is handled, otherwise return flase</returns>
        public override bool ProcessEvent(int requestCode, ProcessFlowConstants.actionResultCode resultCode, Object data)
        {
            // Only results from request code 8800 are handled here. A cancel or OK from another
            // screen goes to the base state.
            // The controller closes the summary with Ok once the reason codes are given.
            if (requestCode == (int)ProcessFlowConstants.ScreenCodeSingleDelivery.SingleDifot && (resultCode == ProcessFlowConstants.actionResultCode.resultCancelled || resultCode == ProcessFlowConstants.actionResultCode.resultOK || resultCode == ProcessFlowConstants.actionResultCode.Ok))
            {
                SwitchToState("Draravo.LiMA_NG.SingleDeliveryProcessingState");
            }
            else
            {
                return base.ProcessEvent(requestCode, resultCode, data);
            }

            return true;
        }
    }

    internal class SingleDeliveryCustomerPreviewState : SimpleState
    {
        public SingleDeliveryCustomerPreviewState(IStateMachine ownerMachine) : base(ownerMachine)
        { }

        /// <summary>
        /// Implement IState.Enter
        /// </summary>
        public override void Enter(StateMachineEventArgs arg)
        {
            try
            {
                LNGUIManager.Instance.DisplayScreen("Draravo.LiMA_NG.Droid.DeliveryCustomerPreview", (int)ProcessFlowConstants.ScreenCodeSingleDelivery.CustomerDetails, (int)LNGControllerFactory.Controllers.SingleDelivery, arg?.args);
            }
            catch (Exception ex)
            {
                NGLog.Logger().Error(ex, "Exception");
            }
        }

        /// <summary>
        /// Implement IState.Leave
        /// </summary>
        public override void Leave()
        {
        }

        /// <summary>
        /// Implement IState.ProcessEvent
        /// </summary>
        /// <param name="requestCode">Request code is defined by the state that needs the response</param>
        /// <param name="resultCode">Result code is equal RESULT_OK if success or RESULT_CANCELLED if cancelled</param>
        /// <param name="data">Data returned</param>
        /// <returns>True if the event is handled, otherwise return flase</returns>
        public override bool ProcessEvent(int requestCode, ProcessFlowConstants.actionResultCode resultCode, Object data)
        {
            // The value 8200 matches the detail screen's request code and opens the detail
            // state.
            if ((int)resultCode == (int)ProcessFlowConstants.ScreenCodeSingleDelivery.DeliveryDetails)
            {
                SwitchToState("Draravo.LiMA_NG.SingleDeliveryDetailState");
            }
            else if (resultCode == ProcessFlowConstants.actionResultCode.resultCancelled || resultCode == ProcessFlowConstants.actionResultCode.CustomerPreviewInProgress || resultCode == ProcessFlowConstants.actionResultCode.OtherError)
            {
                // Cancelling the preview (its back key gives CustomerPreviewInProgress or
                // OtherError) goes back to download, not to processing.
                SwitchToState("Draravo.LiMA_NG.SingleDeliveryDownloadState");
            }
            else if (resultCode == ProcessFlowConstants.actionResultCode.resultOK || resultCode == ProcessFlowConstants.actionResultCode.resultGoToDetails)
            {
                SwitchToState("Draravo.LiMA_NG.SingleDeliveryProcessingState");
            }
            else
            {
                return base.ProcessEvent(requestCode, resultCode, data);
            }

            return true;
        }
    }

    internal class SingleDeliveryProcessingState : SimpleState
    {
        public SingleDeliveryProcessingState(IStateMachine ownerMachine) : base(ownerMachine)
        { }

        /// <summary>
        /// Implement IState.Enter
        /// </summary>
        public override void Enter(StateMachineEventArgs arg)
        {
            LNGUIManager.Instance.DisplayScreen("Draravo.LiMA_NG.Droid.SingleDeliveryProcessing", (int)ProcessFlowConstants.ScreenCodeSingleDelivery.Processing, (int)LNGControllerFactory.Controllers.SingleDelivery);
        }

        /// <summary>
        /// Implement IState.Leave
        /// </summary>
        public override void Leave()
        {
        }

        /// <summary>
        /// Implement IState.ProcessEvent
        /// </summary>
        /// <param name="requestCode">Request code is defined by the state that needs the response</param>
        /// <param name="resultCode">Result code is equal RESULT_OK if success or RESULT_CANCELLED if cancelled</param>
        /// <param name="data">Data returned</param>
        /// <returns>True if the event is handled, otherwise return flase</returns>
        public override bool ProcessEvent(int requestCode, ProcessFlowConstants.actionResultCode resultCode, Object data)
        {
            switch (resultCode)
            {
                case ProcessFlowConstants.actionResultCode.resultOK:
                // The submitted delivery (the controller's "Done") ends the flow the same way.
                case ProcessFlowConstants.actionResultCode.SingleDelivery:
                    // In single delivery, OK from processing is the only way to finish and commit.
                    FinishFlow(false);
                    break;

                // The back key's result (the controller's NextStep) cancels as well.
                case ProcessFlowConstants.actionResultCode.NextStep:
                case ProcessFlowConstants.actionResultCode.resultCancelled:
                // Both cancel and resultGoToDetails go back to the customer preview.
                case ProcessFlowConstants.actionResultCode.resultGoToDetails:
                    SwitchToState("Draravo.LiMA_NG.SingleDeliveryCustomerPreviewState");
                    break;

                case ProcessFlowConstants.actionResultCode.resultPreviewNote:
                // The controller's print preview answers with the slot its rendered note is in.
                case ProcessFlowConstants.actionResultCode.openSingleDeliveryDetails:
                    SwitchToState("Draravo.LiMA_NG.SingleDeliveryPrintPreviewState");
                    break;

                case ProcessFlowConstants.actionResultCode.resultSelectLangage:
                    SwitchToState("Draravo.LiMA_NG.SingleDeliverySelectLanguageState");
                    break;

                case ProcessFlowConstants.actionResultCode.resultShowDiFOT:
                // The controller's finalise asks for the DIFOT information with openDifot.
                case ProcessFlowConstants.actionResultCode.openDifot:
                    SwitchToState("Draravo.LiMA_NG.SingleDeliveryDifotState");
                    break;

                case ProcessFlowConstants.actionResultCode.resultConfigurePrinter:
                    SwitchToState("Draravo.LiMA_NG.SingleDeliveryConfigurePrinterState");
                    break;

                default:
                    return base.ProcessEvent(requestCode, resultCode, data);
            }

            return true;
        }
    }

    /// <summary>
    /// This class supports for SingleDeliveryFlow
    /// </summary>
    internal class SingleDeliveryDetailState : SimpleState
    {
        public SingleDeliveryDetailState(IStateMachine ownerMachine) : base(ownerMachine)
        { }

        public override void Enter(StateMachineEventArgs arg)
        {
            // Request code 8200 is the same value that the preview states check as a result code.
            LNGUIManager.Instance.DisplayScreen("Draravo.LiMA_NG.Droid.DeliveryDetails", (int)ProcessFlowConstants.ScreenCodeSingleDelivery.DeliveryDetails, (int)LNGControllerFactory.Controllers.SingleDelivery);
        }

        public override void Leave()
        {
        }

        public override bool ProcessEvent(int requestCode, ProcessFlowConstants.actionResultCode resultCode, Object data)
        {
            if (resultCode == ProcessFlowConstants.actionResultCode.resultCancelled)
            {
                SwitchToState("Draravo.LiMA_NG.SingleDeliveryCustomerPreviewState");
            }
            else
            {
                return base.ProcessEvent(requestCode, resultCode, data);
            }

            return true;
        }
    }

    /// <summary>
    /// This class supports for SingleDeliveryFlow
    /// </summary>
    internal class SingleDeliverySelectLanguageState : SimpleState
    {
        public SingleDeliverySelectLanguageState(IStateMachine ownerMachine) : base(ownerMachine)
        { }

        public override void Enter(StateMachineEventArgs arg)
        {
            try
            {
                LNGUIManager.Instance.DisplayScreen("Draravo.LiMA_NG.Droid.SelectADRLanguageActivity", (int)ProcessFlowConstants.ScreenCodeSingleDelivery.SelectLanguage, (int)LNGControllerFactory.Controllers.SingleDelivery, arg?.args);
            }
            catch (Exception ex)
            {
                NGLog.Logger().Error(ex, "Exception");
            }
        }

        public override void Leave()
        {
        }

        public override bool ProcessEvent(int requestCode, ProcessFlowConstants.actionResultCode resultCode, Object data)
        {
            // SelectADRLanguageActivity finishes a saved choice with Success.
            if (resultCode == ProcessFlowConstants.actionResultCode.resultCancelled || resultCode == ProcessFlowConstants.actionResultCode.resultOK || resultCode == ProcessFlowConstants.actionResultCode.Success)
            {
                var context = LNGControllerFactory.Instance.GetController(LNGControllerFactory.Controllers.SingleDelivery).GetContext(23);

                var state = context as string;

                // Only "Processing" returns to processing. Any other value, including null, goes
                // back to download, so this never leaves the flow without a state.
                if (state == "Processing")
                {
                    SwitchToState("Draravo.LiMA_NG.SingleDeliveryProcessingState");
                }
                else
                {
                    SwitchToState("Draravo.LiMA_NG.SingleDeliveryDownloadState");
                }
            }
            else
            {
                return base.ProcessEvent(requestCode, resultCode, data);
            }

            return true;
        }
    }

    /// <summary>
    /// This class supports for SingleDeliveryFlow
    /// </summary>
    internal class SingleDeliveryConfigurePrinterState : SimpleState
    {
        public SingleDeliveryConfigurePrinterState(IStateMachine ownerMachine) : base(ownerMachine)
        { }

        public override void Enter(StateMachineEventArgs arg)
        {
            try
            {
                LNGUIManager.Instance.DisplayScreen("Draravo.LiMA_NG.Droid.PrinterConfiguration", (int)ProcessFlowConstants.ScreenCodeSingleDelivery.ConfigurePrinter);
            }
            catch (Exception ex)
            {
                NGLog.Logger().Error(ex, "Exception");
            }
        }

        public override void Leave()
        {
        }

        public override bool ProcessEvent(int requestCode, ProcessFlowConstants.actionResultCode resultCode, Object data)
        {
            if (resultCode == ProcessFlowConstants.actionResultCode.resultCancelled)
            {
                // The return target comes from a shared singleton flag, not from context. The
                // screen that opens printer setup must set that flag first.
                if (SingleDeliveryInfo.Instance.IsFromProcessingScreen)
                {
                    SwitchToState("Draravo.LiMA_NG.SingleDeliveryProcessingState");
                }
                else
                {
                    SwitchToState("Draravo.LiMA_NG.SingleDeliveryDownloadState");
                }
            }
            else
            {
                return base.ProcessEvent(requestCode, resultCode, data);
            }

            return true;
        }
    }

    /// <summary>
    /// This class supports for SingleDeliveryFlow
    /// </summary>
    internal class SingleDeliveryPrintPreviewState : SimpleState
    {
        public SingleDeliveryPrintPreviewState(IStateMachine ownerMachine) : base(ownerMachine)
        { }

        public override void Enter(StateMachineEventArgs arg)
        {
            // Cancelling the note preview always returns to processing. Other results go to the
            // base state.
            LNGUIManager.Instance.DisplayScreen("Draravo.LiMA_NG.Droid.PreviewNoteActivity", (int)ProcessFlowConstants.ScreenCodeSingleDelivery.PrintPreview, (int)LNGControllerFactory.Controllers.SingleDelivery);
        }

        public override void Leave()
        {
        }

        public override bool ProcessEvent(int requestCode, ProcessFlowConstants.actionResultCode resultCode, Object data)
        {
            // The preview screen's back answers Back.
            if (resultCode == ProcessFlowConstants.actionResultCode.resultCancelled || resultCode == ProcessFlowConstants.actionResultCode.Back)
            {
                SwitchToState("Draravo.LiMA_NG.SingleDeliveryProcessingState");
            }
            else
            {
                return base.ProcessEvent(requestCode, resultCode, data);
            }

            return true;
        }
    }
}
