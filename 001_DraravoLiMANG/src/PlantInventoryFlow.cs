/*
 * Runs plant inventory as a state machine over four registered states, wrapped in one transaction
 * on the PlantInventory controller. Start begins that transaction and enters SearchLocationState;
 * Stop rolls it back when cancelled and commits it otherwise.
 */
using System;
using Draravo.LiMA_NG.Common;

/*
    Define a state machine for Plant Inventory
*/

namespace Draravo.LiMA_NG
{
    /// <summary>
    ///  This class defines Plant Inventory Flow
    /// </summary>
    public class PlantInventoryFlow : StateMachineEngine
    {
        public PlantInventoryFlow(Object context) : base(context)
        {
            AddState(new SearchLocationState(this));
            AddState(new VendorNumberState(this));

            AddState(new EnterQuantityState(this));
            AddState(new PlantInventoryMainState(this));
        }

        public override void Start(IStateMachine owner, StateMachineEventArgs arg)
        {
            base.Start(owner, arg);
            // Begun after base.Start and before the first switch, so the transaction is already
            // open when SearchLocationState is entered.
            LNGControllerFactory.Instance.GetController(LNGControllerFactory.Controllers.PlantInventory).BeginTransaction();
            SwitchToState("Draravo.LiMA_NG.SearchLocationState");
        }

        /// <summary>
        /// Forwards every event unchanged to the base dispatcher.
        /// </summary>
        public override bool DispatchEvent(int requestCode, ProcessFlowConstants.actionResultCode resultCode, Object data)
        {
            return base.DispatchEvent(requestCode, resultCode, data);
        }

        public override void Stop(bool cancel)
        {
            // The transaction is settled either way before base.Stop runs.
            if (cancel)
            {
                LNGControllerFactory.Instance.GetController(LNGControllerFactory.Controllers.PlantInventory).RollbackTransaction();
            }
            else
            {
                LNGControllerFactory.Instance.GetController(LNGControllerFactory.Controllers.PlantInventory).CommitTransaction();
            }

            base.Stop(cancel);
        }
    }
}
