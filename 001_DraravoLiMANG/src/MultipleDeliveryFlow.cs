/*
 * Starts a multiple-delivery machine of eight states inside one transaction on the SingleDelivery
 * controller. It picks the entry point from the request type held in SingleDeliveryInfo: customer
 * due-list requests begin at the download state, and all others begin at the due list. The chosen
 * state's short type name is stored as the context state before the switch. Stop commits the
 * transaction, or rolls it back when cancel is set. The download state sends back out of the flow,
 * forward to the due list, and SUBFLOW to printer configuration.
 */
using Android.OS;
using Android.Runtime;
using Android.Widget;
using Draravo.LiMA_NG.Common;
using static Draravo.LiMA_NG.Common.CommonBase;
using Draravo.LiMA_NG.Droid.Common;
using Draravo.LiMA_NG.HardwareAbstraction;
using System;
using static Draravo.LiMA_NG.Controller.PrintPreviewController;


namespace Draravo.LiMA_NG
{

    public class MultipleDeliveryFlow : StateMachineEngine
    {
        public MultipleDeliveryFlow(object context) : base(context)
        {
            AddState(new MultipleDeliveryDownloadState(this));
            AddState(new MultipleDeliveryDueListState(this));
            AddState(new MultipleDeliveryProcessingState(this));
            AddState(new MultipleDeliveryCustomerPreviewState(this));
            AddState(new MultipleDeliveryDetailState(this));
            AddState(new MultipleDeliverySelectLanguageState(this));
            AddState(new MultipleDeliveryConfigurePrinterState(this));
            AddState(new MultipleDeliveryPrintPreviewState(this));
        }

        public override void Start(IStateMachine owner, StateMachineEventArgs arg)
        {
            base.Start(owner, arg);
            try
            {
                // Start transation
                LNGControllerFactory.Instance.GetController(LNGControllerFactory.Controllers.SingleDelivery).BeginTransaction();

                // Example: a CustomerDueList request stores ContextState as
                // "MultipleDeliveryDownloadState", the Name without its namespace, while
                // SwitchToState is given the FullName. The two string forms differ.
                if (SingleDeliveryInfo.Instance.RequestType == DeliveryDueListRequestTypes.CustomerDueList)

                {
                    LNGControllerFactory.Instance.GetController(LNGControllerFactory.Controllers.SingleDelivery).SetContext(ContextConstants.ContextState, $"{typeof(MultipleDeliveryDownloadState).Name}");
                    // The caller's arg is passed on, so the entry state receives the same
                    // arguments the flow was started with.
                    SwitchToState($"{typeof(MultipleDeliveryDownloadState).FullName}", arg);
                }
                else
                {
                    LNGControllerFactory.Instance.GetController(LNGControllerFactory.Controllers.SingleDelivery).SetContext(ContextConstants.ContextState, $"{typeof(MultipleDeliveryDueListState).Name}");
                    SwitchToState($"{typeof(MultipleDeliveryDueListState).FullName}", arg);
                }
            }
            catch (Exception ex)
            {
                NGLog.Logger(nameof(Start)).Error(ex, "Exception");
            }
        }
        public override void Stop(bool cancel)
        {
            if (cancel)
            {
                // Rollback transation
                LNGControllerFactory.Instance.GetController(LNGControllerFactory.Controllers.SingleDelivery).RollbackTransaction();
            }
            else
            {
                // Commit transation
                LNGControllerFactory.Instance.GetController(LNGControllerFactory.Controllers.SingleDelivery).CommitTransaction();
            }

            // base.Stop runs only after the transaction has been committed or rolled back.
            base.Stop(cancel);
        }
    }
    internal class MultipleDeliveryDownloadState : SimpleState
    {
        public MultipleDeliveryDownloadState(IStateMachine ownerMachine) : base(ownerMachine)
        {
        }
        public string Name => $"{typeof(MultipleDeliveryDownloadState).Name}";

        public override void Enter(StateMachineEventArgs evt)
        {
            try
            {
                Bundle bundleIsPLD = new Bundle();
                // The flag is set to false, marking this run of the download screen as not a
                // single delivery.
                bundleIsPLD.PutBoolean("IsSingleDelivery", false);
                LNGUIManager.Instance.DisplayScreen("Draravo.LiMA_NG.Droid.DeliveryDownload",
                                                (int)LNGUIManager.Screens.DeliveryDownloadScreen,
                                                (int)ProcessFlowConstants.actionResults.DELIVERY, bundleIsPLD);
            }
            catch (Exception ex)
            {
                NGLog.Logger(nameof(Enter)).Error(ex, "Exception");
            }
        }

        public override void Leave()
        {
        }

        public override bool ProcessEvent(int requestCode, ProcessFlowConstants.actionResultCode resultCode, object data)
        {
            // The switch tests only the result code, not requestCode, so these codes act on
            // results from any screen while this state is current.
            switch (resultCode)
            {
                case ProcessFlowConstants.actionResultCode.BACK:
                    {
                        FinishFlow(true);
                    }
                    return true;
                case ProcessFlowConstants.actionResultCode.FORWARD:
                    {
                        SwitchToState($"{typeof(MultipleDeliveryDueListState).FullName}", null);
                    }
                    return true;

                case ProcessFlowConstants.actionResultCode.SUBFLOW:
                    {
                        // The previous-state context is written before the switch, so it is
                        // already set when the printer configuration state enters.
                        LNGControllerFactory.Instance.GetController(LNGControllerFactory.Controllers.SingleDelivery).SetContext(ContextConstants.ContextPreviousState, $"{typeof(MultipleDeliveryDownloadState).Name}");
                        SwitchToState($"{typeof(MultipleDeliveryConfigurePrinterState).FullName}", null);
                        return true;
                    }
                default:
                    break;
            }

            return base.ProcessEvent(requestCode, resultCode, data);
        }
    }
}
