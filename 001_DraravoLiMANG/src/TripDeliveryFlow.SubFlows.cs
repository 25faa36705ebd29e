/*
 * Adds states to the trip delivery machine and defines a small view-transactions machine. Two
 * sub-flow states host a nested flow: they attach to its OnFinished event on Enter and detach on
 * Leave, and the handler picks the next parent state. The home-care and customer-holding states
 * show a screen and map its results to other states by name. CreateBundleData converts between
 * activity results and StateMachineEventArgs for a few named events. ViewTransactionFlow begins a
 * controller transaction when started and commits or rolls it back when stopped, while its states
 * move between the transactions list, printer configuration and language selection.
 */
using System;
using Android.OS;
using Draravo.LiMA_NG.Common;
using PFConstants = Draravo.LiMA_NG.Common.ProcessFlowConstants;
using Draravo.LiMA_NG.HardwareAbstraction;
using Draravo.LiMA_NG.Flows;

namespace Draravo.LiMA_NG
{
    #region CustomerInventorySubFlow

    /// <summary>
    /// Runs the customer inventory flow nested inside the trip delivery machine and returns to a
    /// parent state when that flow reports it has finished.
    /// </summary>
    internal class CustomerInventorySubFlow : SubFlowState
    {
        public string Name
        {
            get
            {
                return "Draravo.LiMA_NG.Droid.CustomerInventoryFlowState";
            }
        }

        public CustomerInventorySubFlow(IStateMachine ownerMachine)
            : base(ownerMachine)
        {
            // The nested flow is created once, in the constructor, with the owner's context. Every
            // later entry into this state reuses the same CustomerInventoryMainFlow instance.
            subflow = new CustomerInventoryMainFlow(owner.context);
        }

        public override void Enter(StateMachineEventArgs arg)
        {
            try
            {
                // The handler is attached before base.Enter, the reverse of DDSubFlowState's
                // order. If base.Enter throws, the error is logged and the handler stays attached.
                subflow.OnFinished += Subflow_OnFinished;
                base.Enter(arg);
            }
            catch (Exception ex)
            {
                NGLog.Logger("Enter",
                 "E:\\DevOps\\LiMABuild\\8\\s\\Draravo.LiMA_NG\\Draravo.LiMA_NG\\Flows\\TripDeliveryFlow.cs", 2000)
                 .Error(ex, "Exception");
            }
        }
        private void Subflow_OnFinished(object sender, EventArgs e)
        {
            // The shared TripDeliveryInfo flag decides the return. For example, with
            // isFromTripSchedule false, a finished inventory leads to CustomerHoldingState; with
            // true, it leads to SchduleTripState.
            if (TripDeliveryInfo.Instance.isFromTripSchedule)
            {
                this.SwitchToState("Draravo.LiMA_NG.SchduleTripState", null);
            }
            else
            {
                this.SwitchToState("Draravo.LiMA_NG.CustomerHoldingState");
            }

        }

        public override void Leave()
        {
            try
            {
                // Enter adds the handler again on every entry, so detaching here keeps one
                // subscription. Without it, each finish would run the handler once per past entry.
                subflow.OnFinished -= Subflow_OnFinished;
            }
            catch (Exception ex)
            {
                NGLog.Logger("Leave",
               "E:\\DevOps\\LiMABuild\\8\\s\\Draravo.LiMA_NG\\Draravo.LiMA_NG\\Flows\\TripDeliveryFlow.cs", 2020)
               .Error(ex, "Exception");
            }
        }
    }
    #endregion

    #region DDSubFlowState
    /// <summary>
    /// Hosts the direct delivery flow as a nested flow and maps its pause requests and its finish
    /// to parent states.
    /// </summary>
    internal class DDSubFlowState : SubFlowState
    {
        public string Name
        {
            get
            {
                return "Draravo.LiMA_NG.Flows.DDSubFlowState";
            }
        }

        public DDSubFlowState(IStateMachine ownerMachine)
            : base(ownerMachine)
        {
            // As with the inventory sub-flow, one DirectDeliveryFlow instance is built here and
            // reused on every entry.
            subflow = new Flows.DirectDeliveryFlow(owner.context);
        }

        public override void Enter(StateMachineEventArgs arg)
        {
            // base.Enter runs first and outside the try, so its exceptions propagate. Only the
            // event subscription is guarded.
            base.Enter(arg);
            try
            {
                subflow.OnFinished += Subflow_OnFinished;
            }
            catch (Exception ex)
            {
                NGLog.Logger("Enter", "E:\\DevOps\\LiMABuild\\8\\s\\Draravo.LiMA_NG\\Draravo.LiMA_NG\\Flows\\TripDeliveryFlow.cs", 2043)
               .Error(ex, "Exception");
            }
        }

        public override void Leave()
        {
            try
            {
                subflow.OnFinished -= Subflow_OnFinished;
            }
            catch (Exception ex)
            {
                NGLog.Logger("Leave",
               "E:\\DevOps\\LiMABuild\\8\\s\\Draravo.LiMA_NG\\Draravo.LiMA_NG\\Flows\\TripDeliveryFlow.cs", 2055)
               .Error(ex, "Exception");
            }
        }
        public override bool ProcessEvent(int requestCode, ProcessFlowConstants.actionResultCode resultCode, object data)
        {
            // The raw request codes 0 and 1 are tested before anything else, and the result code
            // is ignored for both. Code 0 leads to TripDeliveryDetailsState and code 1 to
            // SchduleTripState.
            if (requestCode == 0)
            {
                // The nested flow is paused, not stopped, before the parent switches away.
                subflow.Pause();
                this.SwitchToState("Draravo.LiMA_NG.TripDeliveryDetailsState", null);
                return true;
            }
            else if (requestCode == 1)
            {
                subflow.Pause();
                this.SwitchToState("Draravo.LiMA_NG.SchduleTripState", null);
                return true;
            }
            return base.ProcessEvent(requestCode, resultCode, data);

        }

        private void Subflow_OnFinished(object sender, EventArgs e)
        {
            // Finishing passes IsPaperLessDelivery = true to the trip schedule. The paused exits
            // above pass no arguments.
            this.SwitchToState("Draravo.LiMA_NG.SchduleTripState", new StateMachineEventArgs("IsPaperLessDelivery", true));
        }


    }
    #endregion

    #region HomeCareDetailsState
    /// <summary>
    /// Shows the home-care details screen and routes its results to the trip, delivery process,
    /// customer holding or customer detail states.
    /// </summary>
    internal class HomeCareDetailsState : SimpleState
    {
        public HomeCareDetailsState(IStateMachine ownerMachine)
            : base(ownerMachine)
        {
        }

        public string Name
        {
            get
            {
                return "TripDeliveryFlow";
            }
        }

        #region IState methods
        public override void Enter(StateMachineEventArgs arg)
        {
            base.Enter(arg);

            try
            {
                // The screen gets null, whatever arguments the transition carried.
                LNGUIManager.Instance.DisplayScreen("Draravo.LiMA_NG.Droid.HomeCareDetailsActivity", (int)ProcessFlowConstants.RequestCode.HomeCareDetailsActivity, (int)PFConstants.menuType.TripdeliveryProcess, null);
            }
            catch (Exception ex)
            {
                NGLog.Logger("Enter",
              "E:\\DevOps\\LiMABuild\\8\\s\\Draravo.LiMA_NG\\Draravo.LiMA_NG\\Flows\\TripDeliveryFlow.cs", 2104)
              .Error(ex, "Exception");
            }
        }

        public override void Leave()
        {
        }

        public override bool ProcessEvent(int requestCode, ProcessFlowConstants.actionResultCode resultCode, object data)
        {
            // Results from other request codes are left to the base handler.
            if (requestCode == (int)ProcessFlowConstants.RequestCode.HomeCareDetailsActivity)
            {
                switch (resultCode)
                {
                    case ProcessFlowConstants.actionResultCode.ScheduledTrip:
                        this.SwitchToState("Draravo.LiMA_NG.SchduleTripState", null);
                        return true;
                    case ProcessFlowConstants.actionResultCode.TripDeliveryProcessActivity:
                        this.SwitchToState("Draravo.LiMA_NG.TripDeliveryProcessState", null);
                        return true;
                    case ProcessFlowConstants.actionResultCode.CustomerHolding:
                        this.SwitchToState("Draravo.LiMA_NG.CustomerHoldingState", null);
                        return true;
                    case ProcessFlowConstants.actionResultCode.ViewCustomerAverage:
                        // ViewCustomerAverage opens CustomerDetailState.
                        this.SwitchToState("Draravo.LiMA_NG.CustomerDetailState", null);
                        return true;
                }
            }

            return base.ProcessEvent(requestCode, resultCode, data);
        }


        #endregion
    }
    #endregion

    #region CustomerHoldingState
    /// <summary>
    /// Shows the customer holding screen, the hub from which inventory, delivery processing, home
    /// care and the trip screen are reached.
    /// </summary>
    internal class CustomerHoldingState : SimpleState
    {
        public CustomerHoldingState(IStateMachine ownerMachine)
            : base(ownerMachine)
        { 
        }

        public string Name
        {
            get
            {
                return "TripDeliveryFlow";
            }
        }

        #region IState methods
        public override void Enter(StateMachineEventArgs arg)
        {
            base.Enter(arg);

            try
            {
                LNGUIManager.Instance.DisplayScreen("Draravo.LiMA_NG.Droid.CustomerHolding", (int)ProcessFlowConstants.RequestCode.CustomerHoldingActivity, (int)PFConstants.menuType.TripdeliveryProcess, null);
            }
            catch (Exception ex)
            {
                NGLog.Logger("Enter",
              "E:\\DevOps\\LiMABuild\\8\\s\\Draravo.LiMA_NG\\Draravo.LiMA_NG\\Flows\\TripDeliveryFlow.cs", 2161)
              .Error(ex, "Exception");
            }
        }

        public override void Leave()
        {
        }

        public override bool ProcessEvent(int requestCode, ProcessFlowConstants.actionResultCode resultCode, object data)
        {
            if (requestCode == (int)ProcessFlowConstants.RequestCode.CustomerHoldingActivity)
            {
                switch (resultCode)
                {
                    case ProcessFlowConstants.actionResultCode.InventorySubOrders:
                        // The inventory sub-flow comes back to this state when it finishes while
                        // isFromTripSchedule is false.
                        this.SwitchToState("Draravo.LiMA_NG.CustomerInventorySubFlow", null);
                        return true;
                    // Both result codes lead to the same delivery process state.
                    case ProcessFlowConstants.actionResultCode.TripDeliveryProcessActivity:
                    case ProcessFlowConstants.actionResultCode.CheckIfSerialMaterialDownlaodReq:
                        this.SwitchToState("Draravo.LiMA_NG.TripDeliveryProcessState", null);
                        return true;
                    case ProcessFlowConstants.actionResultCode.SwitchToTripScreen:
                        this.SwitchToState("Draravo.LiMA_NG.SchduleTripState", null);
                        return true;
                    case ProcessFlowConstants.actionResultCode.HomeCareCustomer:
                        // The home-care state returns here on its CustomerHolding result.
                        this.SwitchToState("Draravo.LiMA_NG.HomeCareDetailsState", null);
                        return true;
                }
            }


            return base.ProcessEvent(requestCode, resultCode, data);
        }


        #endregion
    }
    #endregion

    #region CreateBundleData
    /// <summary>
    /// Translates between Android activity results and state-machine arguments for a small set of
    /// named events.
    /// </summary>
    internal class CreateBundleData
    {
        /// <summary>
        /// Returns null when data is null or eventname is not Paperless, PrintLayout or
        /// Questionaries. Each known event reads one key from the result bundle and wraps it under
        /// the same name.
        /// </summary>
        public StateMachineEventArgs GetStateMachineEventArgs(object data, string eventname)
        {
            if (data != null)
            {
                StateMachineEventArgs args = null;
                LNGActivityResultBundle bundle = LNGActivityResultBundle.Create(data);
                switch (eventname)
                {
                    case "Paperless":
                        // Only Paperless converts its value: Convert.ToBoolean turns a null entry
                        // into false. The other cases pass the raw entry through.
                        bool MyValue = Convert.ToBoolean(bundle["IsPaperLessDelivery"]);
                        args = new StateMachineEventArgs("IsPaperLessDelivery", MyValue);
                        break;
                    case "PrintLayout":
                        args = new StateMachineEventArgs("IsRequestFromFinalise", bundle["IsRequestFromFinalise"]);
                        break;
                    case "Questionaries":
                        args = new StateMachineEventArgs("IsReturn", bundle["IsReturn"]);
                        break;
                    default:
                        args = null;
                        break;
                }
                return args;
            }
            return null;
        }

        /// <summary>
        /// Builds an Android Bundle from state arguments for Paperless and PrintLayout only. Any
        /// other event name, a null arg or an empty arg.name gives null. For example, arg named
        /// IsPaperLessDelivery with args true and event Paperless yields a bundle whose boolean
        /// IsPaperLessDelivery is true.
        /// </summary>
        public Bundle GetBundleData(StateMachineEventArgs arg, string eventname)
        {
            Bundle outparams = null;

            if (arg != null && !string.IsNullOrEmpty(arg.name))
            {
                switch (eventname)
                {
                    case "Paperless":
                        if (!string.IsNullOrEmpty(arg.name))
                        {
                            outparams = new Bundle();
                            outparams.PutBoolean(arg.name, Convert.ToBoolean(arg.args));
                        }
                        break;
                    case "PrintLayout":
                        if (!string.IsNullOrEmpty(arg.name))
                        {
                            outparams = new Bundle();
                            // Convert.ToString writes a null args value as an empty string, so the
                            // key is still present.
                            outparams.PutString(arg.name, Convert.ToString(arg.args));
                        }
                        break;
                    default:
                        break;
                }
            }
            return outparams;
        }

    }
    #endregion

    /// <summary>
    /// An engine of its own whose three states are registered in the constructor. All its screens
    /// run inside one view-transactions controller transaction.
    /// </summary>
    public class ViewTransactionFlow : StateMachineEngine
    {
        #region Construction

        public ViewTransactionFlow(object context)
            : base(context)
        {
            this.AddState(new ViewTransactionsState(this));
            this.AddState(new ViewTranPrinterConfigurationState(this));
            this.AddState(new ViewTransactionsSelectLanguageState(this));
        }

        #endregion

        #region StateMachineEngine implementation
        public override void Start(IStateMachine owner, StateMachineEventArgs arg)
        {
            base.Start(owner, arg);
            try
            {

                // The transaction is begun before the first screen shows. If BeginTransaction
                // throws, the switch is skipped and the error is only logged.
                LNGControllerFactory.Instance.GetController(LNGControllerFactory.Controllers.ViewTransactions).BeginTransaction();
                // The start arguments go on to ViewTransactionsState, which passes arg.args to its
                // screen.
                this.SwitchToState("Draravo.LiMA_NG.ViewTransactionsState", arg);
            }
            catch (Exception ex)
            {
                NGLog.Logger("Start",
           "E:\\DevOps\\LiMABuild\\8\\s\\Draravo.LiMA_NG\\Draravo.LiMA_NG\\Flows\\ViewTransactionFlow.cs", 28)
           .Error(ex, "Exception");
            }
        }

        public override void Stop(bool cancel)
        {
            // cancel true rolls back and false commits. Both happen before base.Stop, and the
            // controller is fetched from the factory again on each call.
            if (cancel)
            {
                LNGControllerFactory.Instance.GetController(LNGControllerFactory.Controllers.ViewTransactions).RollbackTransaction();
            }
            else
            {
                LNGControllerFactory.Instance.GetController(LNGControllerFactory.Controllers.ViewTransactions).CommitTransaction();
            }

            base.Stop(cancel);
        }

        #endregion
    }

    #region ViewTransaction States
    internal class ViewTransactionsState : SimpleState
    {
        public ViewTransactionsState(IStateMachine ownerMachine) : base(ownerMachine)
        {
        }

        public override void Enter(StateMachineEventArgs arg)
        {
            base.Enter(arg);
            try
            {
                LNGUIManager.Instance.DisplayScreen("Draravo.LiMA_NG.Droid.ViewTransactionsActivity", (int)ProcessFlowConstants.RequestCode.ViewTransactions, (int)PFConstants.menuType.ViewTransactions, arg == null ? null : arg.args);
            }
            catch (Exception ex)
            {
                NGLog.Logger("Enter",
          "E:\\DevOps\\LiMABuild\\8\\s\\Draravo.LiMA_NG\\Draravo.LiMA_NG\\Flows\\ViewTransactionFlow.cs", 64)
          .Error(ex, "Exception");
            }
        }

        public override void Leave()
        {
        }

        public override bool ProcessEvent(int requestCode, ProcessFlowConstants.actionResultCode resultCode, object data)
        {
            // No request-code check: these result codes are acted on from any screen while this
            // state is active.
            switch (resultCode)
            {
                case ProcessFlowConstants.actionResultCode.ExitViewTransactions:
                    // This is the only FinishFlow call among the three view-transaction states,
                    // and it passes false.
                    this.FinishFlow(false);
                    return true;
                case ProcessFlowConstants.actionResultCode.SelectAdrLanguage:
                    this.SwitchToState("Draravo.LiMA_NG.ViewTransactionsSelectLanguageState");
                    return true;
                case ProcessFlowConstants.actionResultCode.PrinterConfiguration:
                    this.SwitchToState("Draravo.LiMA_NG.ViewTranPrinterConfigurationState");
                    return true;
            }

            return base.ProcessEvent(requestCode, resultCode, data);
        }
    }
    #endregion

    #region ViewTransactions Printer Configuration State
    /// <summary>
    /// Shows the printer configuration screen under the view-transactions menu and returns to the
    /// list after a save.
    /// </summary>
    internal class ViewTranPrinterConfigurationState : SimpleState
    {
        public ViewTranPrinterConfigurationState(IStateMachine ownerMachine) : base(ownerMachine)
        {
        }
        public override void Enter(StateMachineEventArgs arg)
        {
            base.Enter(arg);
            try
            {
                LNGUIManager.Instance.DisplayScreen("Draravo.LiMA_NG.Droid.PrinterConfiguration", (int)ProcessFlowConstants.RequestCode.ViewTransPrinterConfig, (int)PFConstants.menuType.ViewTransactions, arg == null ? null : arg.args);
            }
            catch (Exception ex)
            {
                NGLog.Logger("Enter",
           "E:\\DevOps\\LiMABuild\\8\\s\\Draravo.LiMA_NG\\Draravo.LiMA_NG\\Flows\\ViewTransactionFlow.cs", 107)
           .Error(ex, "Exception");
            }
        }

        public override void Leave()
        {
        }

        public override bool ProcessEvent(int requestCode, ProcessFlowConstants.actionResultCode resultCode, object data)
        {
            // Only PrinterConfigurationSave returns to the list. Every other result goes to the
            // base handler.
            if (resultCode == ProcessFlowConstants.actionResultCode.PrinterConfigurationSave)
            {
                this.SwitchToState("Draravo.LiMA_NG.ViewTransactionsState");
                return true;
            }

            return base.ProcessEvent(requestCode, resultCode, data);
        }
    }
    #endregion

    #region ViewTransactions Language State
    /// <summary>
    /// Shows the language selection screen under the view-transactions menu and returns to the list
    /// when it is continued or skipped.
    /// </summary>
    internal class ViewTransactionsSelectLanguageState : SimpleState
    {
        public ViewTransactionsSelectLanguageState(IStateMachine ownerMachine)
            : base(ownerMachine)
        {
        }

        #region IState methods
        public override void Enter(StateMachineEventArgs arg)
        {
            // Unlike the other states here, Enter shows the screen without calling base.Enter
            // first.
            try
            {
                LNGUIManager.Instance.DisplayScreen("Draravo.LiMA_NG.Droid.SelectADRLanguageActivity", (int)ProcessFlowConstants.RequestCode.SelectADRlanguage, (int)PFConstants.menuType.ViewTransactions, arg == null ? null : arg.args);
            }
            catch (Exception ex)
            {
                NGLog.Logger("Enter",
         "E:\\DevOps\\LiMABuild\\8\\s\\Draravo.LiMA_NG\\Draravo.LiMA_NG\\Flows\\ViewTransactionFlow.cs", 143)
         .Error(ex, "Exception");
            }
        }

        public override void Leave()
        {
        }

        public override bool ProcessEvent(int requestCode, ProcessFlowConstants.actionResultCode resultCode, object data)
        {
            switch (resultCode)
            {
                // Continuing and skipping the language page both return to the transactions list.
                case ProcessFlowConstants.actionResultCode.LanguageContinue_Back:
                case ProcessFlowConstants.actionResultCode.SkipADRPage:
                    this.SwitchToState("Draravo.LiMA_NG.ViewTransactionsState");
                    return true;
            }

            return base.ProcessEvent(requestCode, resultCode, data);
        }
        #endregion
    }
    #endregion
}
