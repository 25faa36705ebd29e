/*
 * Runs shipment control as two screens, shipment number entry and processing, inside a transaction
 * on the ShipmentControl controller. Each screen's result is wrapped as "Data" in the event args
 * for the next state, and that state's Enter passes the args on to its screen. This is how the
 * first screen's result reaches processing, and how the processing result reaches number entry on
 * the way back. Stop commits the transaction whatever the cancel flag says.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Draravo.LiMA_NG.Common;
using Draravo.LiMA_NG.Droid.Common;
using Draravo.LiMA_NG.HardwareAbstraction;


namespace Draravo.LiMA_NG
{
    public class ShipmentControlFlow : StateMachineEngine
    {
        public ShipmentControlFlow(object context) : base(context)
        {
            AddState(new ShipmentNumberState(this));
            AddState(new ShipmentControlMainState(this));
        }

        public override void Start(IStateMachine owner, StateMachineEventArgs arg)
        {
            base.Start(owner, arg);
            try
            {
                LNGControllerFactory.Instance.GetController(LNGControllerFactory.Controllers.ShipmentControl).BeginTransaction();
                // The caller's arg is passed through, so the number screen receives the args the
                // flow was started with.
                SwitchToState($"{typeof(ShipmentNumberState).FullName}", arg);
            }
            catch (Exception ex)
            {
                NGLog.Logger(nameof(Start)).Error(ex, "Exception");
            }
        }

        public override void Stop(bool cancel = false)
        {
            // Commits whether or not cancel is set, then runs base.Stop.
            LNGControllerFactory.Instance.GetController(LNGControllerFactory.Controllers.ShipmentControl).CommitTransaction();
            base.Stop(cancel);
        }
    }
    internal class ShipmentNumberState : SimpleState
    {
        public ShipmentNumberState(IStateMachine ownerMachine) : base(ownerMachine)
        {
        }
        public string Name => "ShipmentNumberState";

        public override void Enter(StateMachineEventArgs arg)
        {
            base.Enter(arg);
            LNGUIManager.Instance.DisplayScreen("Draravo.LiMA_NG.Droid.EnterShipmentNumberActivity",
                                                (int)LNGUIManager.Screens.EnterShipmentNumberScreen,
                                                (int)ProcessFlowConstants.actionResults.SHIPMENTCONTROL, arg?.args);
        }

        public override bool ProcessEvent(int requestCode, ProcessFlowConstants.actionResultCode resultCode, object data)
        {
            if (requestCode == (int)LNGUIManager.Screens.EnterShipmentNumberScreen)
            {
                if (resultCode == ProcessFlowConstants.actionResultCode.FORWARD)
                {
                    // The screen's result object goes under the key "Data" and reaches the
                    // processing screen through arg?.args in that state's Enter.
                    SwitchToState($"{typeof(ShipmentControlMainState).FullName}",
                                            new StateMachineEventArgs("Data", data));
                    return true;
                }
                else if (resultCode == ProcessFlowConstants.actionResultCode.BACK)
                {
                    // Back from number entry passes false to FinishFlow, while forward from
                    // processing passes true.
                    FinishFlow(false);
                    return true;
                }
            }
            return base.ProcessEvent(requestCode, resultCode, data);
        }
        public override void Leave() { }
    }

    internal class ShipmentControlMainState : SimpleState
    {
        public ShipmentControlMainState(IStateMachine ownerMachine) : base(ownerMachine)
        {
        }
        public string Name => "ShipmentControlMainState";

        public override void Enter(StateMachineEventArgs arg)
        {
            base.Enter(arg);
            LNGUIManager.Instance.DisplayScreen("Draravo.LiMA_NG.Droid.ShipmentControlProcessingActivity",
                                                  (int)LNGUIManager.Screens.ShipmentControlProcessingScreen,
                                                  (int)ProcessFlowConstants.actionResults.SHIPMENTCONTROL, arg?.args);
        }

        public override bool ProcessEvent(int requestCode, ProcessFlowConstants.actionResultCode resultCode, object data)
        {
            if (requestCode == (int)LNGUIManager.Screens.ShipmentControlProcessingScreen)
            {
                if (resultCode == ProcessFlowConstants.actionResultCode.FORWARD)
                {
                    FinishFlow(true);
                    return true;
                }
                else if (resultCode == ProcessFlowConstants.actionResultCode.BACK || resultCode == ProcessFlowConstants.actionResultCode.FailureOrCanceled)
                {
                    SwitchToState($"{typeof(ShipmentNumberState).FullName}",
                                             new StateMachineEventArgs("Data", data));

                    return true;
                }
            }

            return base.ProcessEvent(requestCode, resultCode, data);
        }

        public override void Leave() { }
    }
}
