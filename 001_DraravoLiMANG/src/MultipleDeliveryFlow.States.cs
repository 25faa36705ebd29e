using System;
using Draravo.LiMA_NG.Common;

namespace Draravo.LiMA_NG
{
    /// <summary>
    /// This class supports for MultipleDeliveryFlow
    /// </summary>
    internal class MultipleDeliveryDueListState : SimpleState
    {
        /// <summary>
        /// Each screen of the multiple delivery flow is one state, and it moves on only by the
        /// result code that screen returns.
        /// </summary>
        public MultipleDeliveryDueListState(IStateMachine ownerMachine) : base(ownerMachine)
        { }

        /// <summary>
        /// Other states compare against this exact text, so renaming it breaks the way back from
        /// printer setup.
        /// </summary>
        public String Name
        {
            get { return "MultipleDeliveryDueListState"; }
        }

        /// <summary>
        /// Implement IState.Enter
        /// </summary>
        public override void Enter(StateMachineEventArgs evt)
        {
            try
            {
                // 19200 is the request code for this screen. Every state in this flow uses its own
                // code in the 19xxx range, so results can be told apart from the single delivery
                // codes in the 8xxx range.
                LNGUIManager.Instance.DisplayScreen("Draravo.LiMA_NG.Droid.DeliveryDueListActivity", (int)ProcessFlowConstants.ScreenCodeMultipleDeliveries.DueList, (int)LNGControllerFactory.Controllers.SingleDelivery);
            }
            catch (Exception ex)
            {
                // A failure to show the screen is only logged. The machine stays in this state
                // with nothing on screen.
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
            switch (resultCode)
            {
                case ProcessFlowConstants.actionResultCode.resultCancelled:
                // The due list's back answers CancelTripDelivery.
                case ProcessFlowConstants.actionResultCode.CancelTripDelivery:
                {
                    // Context slot 0 holds the name of the state that opened the due list. Only
                    // when it names this state does cancelling end the flow. Otherwise cancelling
                    // goes back to the download screen.
                    var context = LNGControllerFactory.Instance.GetController(LNGControllerFactory.Controllers.SingleDelivery).GetContext(Controller.PrintPreviewController.ContextConstants.ContextState) as string;

                    if (context == "MultipleDeliveryDueListState")
                    {
                        // True means the flow was cancelled, so the owning flow's Stop rolls back
                        // rather than commits.
                        FinishFlow(true);
                    }
                    else
                    {
                        SwitchToState("Draravo.LiMA_NG.MultipleDeliveryDownloadState");
                    }
                }

                    break;
                case ProcessFlowConstants.actionResultCode.resultOK:
                // The controller answers a started delivery of the list with AdrCheck.
                case ProcessFlowConstants.actionResultCode.AdrCheck:

                    // Confirming the due list opens processing. From processing, both OK and
                    // cancel come back here, so the due list is the hub of this flow.
                    SwitchToState("Draravo.LiMA_NG.MultipleDeliveryProcessingState");
                    break;

                case ProcessFlowConstants.actionResultCode.resultGoToDetails:
                    SwitchToState("Draravo.LiMA_NG.MultipleDeliveryDetailState");
                    break;
                case ProcessFlowConstants.actionResultCode.resultSelectLangage:
                    SwitchToState("Draravo.LiMA_NG.MultipleDeliverySelectLanguageState");
                    break;

                case ProcessFlowConstants.actionResultCode.resultConfigurePrinter:
                    // This stores the name under the key equal to the resultConfigurePrinter code.
                    // MultipleDeliveryConfigurePrinterState reads that key to know where to
                    // return. Storing anything but a state name it checks leaves the printer
                    // screen with nowhere to go.
                    LNGControllerFactory.Instance.GetController(LNGControllerFactory.Controllers.SingleDelivery).SetContext((int)ProcessFlowConstants.actionResultCode.resultConfigurePrinter, Name);
                    SwitchToState("Draravo.LiMA_NG.MultipleDeliveryConfigurePrinterState");
                    break;

                default:
                    // Unhandled codes go to the base state, and its return value tells the caller
                    // whether the event was handled.
                    return base.ProcessEvent(requestCode, resultCode, data);
            }

            return true;
        }
    }

    ///<summary>
    ///This class supports for MultipleDeliveryFlow
    ///</summary>
    internal class MultipleDeliveryProcessingState : SimpleState
    {
        /// <summary>
        /// This state shares its processing screen with the single delivery flow but uses request
        /// code 19400, so its results arrive here.
        /// </summary>
        public MultipleDeliveryProcessingState(IStateMachine ownerMachine) : base(ownerMachine)
        { }

        /// <summary>
        /// Implement IState.Enter
        /// </summary>
        public override void Enter(StateMachineEventArgs evt)
        {
            try
            {
                LNGUIManager.Instance.DisplayScreen("Draravo.LiMA_NG.Droid.SingleDeliveryProcessing", (int)ProcessFlowConstants.ScreenCodeMultipleDeliveries.Processing, (int)LNGControllerFactory.Controllers.SingleDelivery);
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
            switch (resultCode)
            {
                // The back key's result (the controller's NextStep) cancels as well.
                case ProcessFlowConstants.actionResultCode.NextStep:
                case ProcessFlowConstants.actionResultCode.resultCancelled:
                case ProcessFlowConstants.actionResultCode.resultOK:
                // The submitted delivery (the controller's "Done") goes back the same way.
                case ProcessFlowConstants.actionResultCode.SingleDelivery:
                    // OK and cancel both return to the due list. Each delivery is finished one at
                    // a time and the flow itself is not ended here.
                    SwitchToState("Draravo.LiMA_NG.MultipleDeliveryDueListState");
                    break;

                case ProcessFlowConstants.actionResultCode.resultGoToDetails:
                    SwitchToState("Draravo.LiMA_NG.MultipleDeliveryCustomerPreviewState");
                    break;

                case ProcessFlowConstants.actionResultCode.resultPreviewNote:
                // The controller's print preview answers with the slot its rendered note is in.
                case ProcessFlowConstants.actionResultCode.openSingleDeliveryDetails:
                    SwitchToState("Draravo.LiMA_NG.MultipleDeliveryPrintPreviewState");
                    break;

                case ProcessFlowConstants.actionResultCode.resultSelectLangage:
                    SwitchToState("Draravo.LiMA_NG.MultipleDeliverySelectLanguageState");
                    break;

                default:
                    return base.ProcessEvent(requestCode, resultCode, data);
            }

            return true;
        }
    }

    /// <summary>
    /// This is the customer preview within the multiple delivery flow. It is reached from
    /// processing by resultGoToDetails.
    /// </summary>
    internal class MultipleDeliveryCustomerPreviewState : SimpleState
    {
        public MultipleDeliveryCustomerPreviewState(IStateMachine ownerMachine) : base(ownerMachine)
        { }

        /// <summary>
        /// Implement IState.Enter
        /// </summary>
        public override void Enter(StateMachineEventArgs evt)
        {
            try
            {
                LNGUIManager.Instance.DisplayScreen("Draravo.LiMA_NG.Droid.DeliveryCustomerPreview", (int)ProcessFlowConstants.ScreenCodeMultipleDeliveries.CustomerDetails, (int)LNGControllerFactory.Controllers.SingleDelivery);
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
            // The value 8200 is the request code of the single delivery detail screen, and here it
            // leads to the detail state.
            if ((int)resultCode == (int)ProcessFlowConstants.ScreenCodeSingleDelivery.DeliveryDetails)
            {
                SwitchToState("Draravo.LiMA_NG.MultipleDeliveryDetailState");
            }
            else if (resultCode == ProcessFlowConstants.actionResultCode.resultCancelled || resultCode == ProcessFlowConstants.actionResultCode.resultOK || resultCode == ProcessFlowConstants.actionResultCode.resultGoToDetails
                || resultCode == ProcessFlowConstants.actionResultCode.CustomerPreviewInProgress || resultCode == ProcessFlowConstants.actionResultCode.OtherError)
            {
                // Cancel (also the back key's CustomerPreviewInProgress or OtherError), OK and
                // resultGoToDetails all lead back to processing. The order matters
                // because the 8200 check has to run first.
                SwitchToState("Draravo.LiMA_NG.MultipleDeliveryProcessingState");
            }
            else
            {
                return base.ProcessEvent(requestCode, resultCode, data);
            }

            return true;
        }
    }

    /// <summary>
    /// This class supports for MultipleDeliveryFlow
    /// </summary>
    internal class MultipleDeliveryDetailState : SimpleState
    {
        public MultipleDeliveryDetailState(IStateMachine ownerMachine) : base(ownerMachine)
        { }

        /// <summary>
        /// Implement IState.Enter
        /// </summary>
        public override void Enter(StateMachineEventArgs evt)
        {
            try
            {
                LNGUIManager.Instance.DisplayScreen("Draravo.LiMA_NG.Droid.DeliveryDetails", (int)ProcessFlowConstants.ScreenCodeMultipleDeliveries.DeliveryDetails, (int)LNGControllerFactory.Controllers.SingleDelivery);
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
            if (resultCode == ProcessFlowConstants.actionResultCode.resultCancelled)
            {
                // A cancel that carries data returns to the due list, and one without data returns
                // to the customer preview. The detail screen is opened from both places, and this
                // lets it pick which one.
                if (data != null)
                {
                    SwitchToState("Draravo.LiMA_NG.MultipleDeliveryDueListState");
                }
                else
                {
                    SwitchToState("Draravo.LiMA_NG.MultipleDeliveryCustomerPreviewState");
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
    /// This class supports for MultipleDeliveryFlow
    /// </summary>
    internal class MultipleDeliverySelectLanguageState : SimpleState
    {
        /// <summary>
        /// The way back from the language screen depends on a screen name kept in context slot 23,
        /// not on this state.
        /// </summary>
        public MultipleDeliverySelectLanguageState(IStateMachine ownerMachine) : base(ownerMachine)
        { }

        /// <summary>
        /// Implement IState.Enter
        /// </summary>
        public override void Enter(StateMachineEventArgs evt)
        {
            try
            {
                LNGUIManager.Instance.DisplayScreen("Draravo.LiMA_NG.Droid.SelectADRLanguageActivity", (int)ProcessFlowConstants.ScreenCodeMultipleDeliveries.SelectLanguage, (int)LNGControllerFactory.Controllers.SingleDelivery);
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
            if (resultCode == ProcessFlowConstants.actionResultCode.resultCancelled || resultCode == ProcessFlowConstants.actionResultCode.resultOK)
            {
                var context = LNGControllerFactory.Instance.GetController(LNGControllerFactory.Controllers.SingleDelivery).GetContext(23);

                var state = context as string;

                // "DueList" and "Download" both go to the due list. Any other value, including
                // null, matches no branch and leaves the state unchanged while still reporting the
                // event as handled.
                if (state == "DueList" || state == "Download")
                {
                    SwitchToState("Draravo.LiMA_NG.MultipleDeliveryDueListState");
                }
                else if (state == "Processing")
                {
                    SwitchToState("Draravo.LiMA_NG.MultipleDeliveryProcessingState");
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
    /// This state returns to whichever state stored its name before opening printer setup.
    /// </summary>
    internal class MultipleDeliveryConfigurePrinterState : SimpleState
    {
        public MultipleDeliveryConfigurePrinterState(IStateMachine ownerMachine) : base(ownerMachine)
        { }

        /// <summary>
        /// Implement IState.Enter
        /// </summary>
        public override void Enter(StateMachineEventArgs evt)
        {
            try
            {
                LNGUIManager.Instance.DisplayScreen("Draravo.LiMA_NG.Droid.PrinterConfiguration", (int)ProcessFlowConstants.ScreenCodeMultipleDeliveries.ConfigurePrinter);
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
            // Only a cancel from the printer screen's own request code 19700 is handled here.
            // Every other result, including OK, falls through to the base state.
            if (requestCode == (int)ProcessFlowConstants.ScreenCodeMultipleDeliveries.ConfigurePrinter && resultCode == ProcessFlowConstants.actionResultCode.resultCancelled)
            {
                var context = LNGControllerFactory.Instance.GetController(LNGControllerFactory.Controllers.SingleDelivery).GetContext((int)ProcessFlowConstants.actionResultCode.resultConfigurePrinter);
                var state = context as string;

                // These names must equal the exact strings the calling states store. If nothing
                // matches, no switch happens and the event still counts as handled.
                if (state == "MultipleDeliveryDownloadState")
                {
                    SwitchToState("Draravo.LiMA_NG.MultipleDeliveryDownloadState");
                }
                else if (state == "MultipleDeliveryDueListState")
                {
                    SwitchToState("Draravo.LiMA_NG.MultipleDeliveryDueListState");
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
    /// This class supports for MultipleDeliveryFlow
    /// </summary>
    internal class MultipleDeliveryPrintPreviewState : SimpleState
    {
        /// <summary>
        /// This state has no try/catch around the display call, so an exception from the note
        /// preview screen reaches the caller.
        /// </summary>
        public MultipleDeliveryPrintPreviewState(IStateMachine ownerMachine) : base(ownerMachine)
        { }

        public override void Enter(StateMachineEventArgs evt)
        {
            LNGUIManager.Instance.DisplayScreen("Draravo.LiMA_NG.Droid.PreviewNoteActivity", (int)ProcessFlowConstants.ScreenCodeMultipleDeliveries.PrintPreview, (int)LNGControllerFactory.Controllers.SingleDelivery);
        }

        public override void Leave()
        {
        }

        public override bool ProcessEvent(int requestCode, ProcessFlowConstants.actionResultCode resultCode, Object data)
        {
            // The preview screen's back answers Back.
            if (resultCode == ProcessFlowConstants.actionResultCode.resultCancelled || resultCode == ProcessFlowConstants.actionResultCode.Back)
            {
                SwitchToState("Draravo.LiMA_NG.MultipleDeliveryProcessingState");
            }
            else
            {
                return base.ProcessEvent(requestCode, resultCode, data);
            }

            return true;
        }
    }
}
