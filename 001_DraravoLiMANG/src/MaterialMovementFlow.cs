/*
 * Runs material movement as two screens, a movement-type chooser and a details screen, inside one
 * transaction on the MaterialMovement controller. Start opens the transaction and shows the type
 * screen. Stop commits the transaction, or rolls it back when called with cancel. Forward moves
 * from type to details and from details out of the flow. Back from details either returns to the
 * type screen or leaves the flow, depending on an IsMainMenu flag in the result.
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
    public class MaterialMovementFlow : StateMachineEngine
    {
        public MaterialMovementFlow(object context) : base(context)
        {
            AddState(new MaterialMovementTypeState(this));
            AddState(new MaterialMovementDtlsState(this));
        }

        public override void Start(IStateMachine owner, StateMachineEventArgs arg)
        {
            base.Start(owner, arg);
            try
            {
                // BeginTransaction runs before the first state switch, so the transaction is
                // already open when the type screen appears. Stop later settles it.
                LNGControllerFactory.Instance.GetController(LNGControllerFactory.Controllers.MaterialMovement).BeginTransaction();
                SwitchToState($"{typeof(MaterialMovementTypeState).FullName}", null);
            }
            catch (Exception ex)
            {
                NGLog.Logger(nameof(Start)).Error(ex, "Exception");
            }
        }

        public override void Stop(bool cancel = false)
        {
            // cancel true rolls back; false, the default, commits. base.Stop runs after either
            // branch, so the transaction is settled before the base machine stops.
            if (cancel)
            {
                LNGControllerFactory.Instance.GetController(LNGControllerFactory.Controllers.MaterialMovement).RollbackTransaction();
            }
            else
            {
                LNGControllerFactory.Instance.GetController(LNGControllerFactory.Controllers.MaterialMovement).CommitTransaction();
            }
            base.Stop(cancel);
        }

        public override bool DispatchEvent(int requestCode, ProcessFlowConstants.actionResultCode resultCode, object data)
        {
            return base.DispatchEvent(requestCode, resultCode, data);
        }

    }

    internal class MaterialMovementTypeState : SimpleState
    {
        public MaterialMovementTypeState(IStateMachine ownerMachine) : base(ownerMachine)
        {
        }
        public string Name => "MaterialMovementFlow";

        public override void Enter(StateMachineEventArgs arg)
        {
            try
            {
                LNGUIManager.Instance.DisplayScreen("Draravo.LiMA_NG.Droid.MaterialMovementTypeActivity",
                                                   (int)LNGUIManager.Screens.MaterialMovementTypeScreen,
                                                   (int)ProcessFlowConstants.actionResults.MATERIALMOVEMENT, arg?.args);
            }
            catch (Exception ex)
            {
                NGLog.Logger(nameof(Enter)).Error(ex, "Exception");
            }
        }

        public override bool ProcessEvent(int requestCode, ProcessFlowConstants.actionResultCode resultCode, object data)
        {
            // Results from other screens, and result codes other than FORWARD and BACK, fall
            // through to the base handler.
            if (requestCode == (int)LNGUIManager.Screens.MaterialMovementTypeScreen)
            {
                switch (resultCode)
                {
                    case ProcessFlowConstants.actionResultCode.FORWARD:
                        SwitchToState($"{typeof(MaterialMovementDtlsState).FullName}", null);
                        return true;
                    case ProcessFlowConstants.actionResultCode.BACK:
                        // Back from the first screen leaves the whole flow with true, the same
                        // value the details screen passes when IsMainMenu is set.
                        FinishFlow(true);
                        return true;
                }
            }
            return base.ProcessEvent(requestCode, resultCode, data);
        }
        public override void Leave() { }
    }

    internal class MaterialMovementDtlsState : SimpleState
    {
        public MaterialMovementDtlsState(IStateMachine ownerMachine) : base(ownerMachine)
        {
        }
        public string Name => "MaterialMovementFlow";

        public override void Enter(StateMachineEventArgs arg)
        {
            try
            {
                LNGUIManager.Instance.DisplayScreen("Draravo.LiMA_NG.Droid.MaterialMovementDtlsActivity",
                                                  (int)LNGUIManager.Screens.MaterialMovementDtlsScreen,
                                                  (int)ProcessFlowConstants.actionResults.MATERIALMOVEMENT, arg?.args);
            }
            catch (Exception ex)
            {
                NGLog.Logger(nameof(Enter)).Error(ex, "Exception");
            }
        }

        public override bool ProcessEvent(int requestCode, ProcessFlowConstants.actionResultCode resultCode, object data)
        {
            if (requestCode == (int)LNGUIManager.Screens.MaterialMovementDtlsScreen)
            {
                if (resultCode == ProcessFlowConstants.actionResultCode.FORWARD)
                {
                    // FORWARD goes to the main menu: the flow finishes (completed) and the main
                    // flow returns to its MainMenuState.
                    FinishFlow(false);
                    return true;
                }
                else if (resultCode == ProcessFlowConstants.actionResultCode.BACK)
                {
                    // The result bundle decides where back goes: IsMainMenu true ends the flow
                    // with true, and false returns to the type screen. The value must convert to
                    // bool, for example true or "True".
                    if (Convert.ToBoolean(LNGActivityResultBundle.Create(data)["IsMainMenu"]))
                        FinishFlow(true);
                    else
                        SwitchToState($"{typeof(MaterialMovementTypeState).FullName}", null);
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
