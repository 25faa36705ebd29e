/*
 * Builds the main-menu state machine from a home state and a submenu state; each one shows its
 * Android screen on Enter and passes on the incoming args. Starting the machine switches by name
 * to a country selection state first.
 */
using System;
using Draravo.LiMA_NG.Common;

namespace Draravo.LiMA_NG
{
    public class MainMenuFlow : StateMachineEngine
    {
        public MainMenuFlow(object context) : base(context)
        {
            AddState(new MainMenuState(this));
            AddState(new SubMenuState(this));
        }

        public override bool DispatchEvent(int requestCode, ProcessFlowConstants.actionResultCode resultCode, object data)
        {
            return base.DispatchEvent(requestCode, resultCode, data);
        }

        public override void Start(IStateMachine owner, StateMachineEventArgs arg)
        {
            base.Start(owner, arg);
            try
            {
                // The target is a literal name and is not one of the two states added in the
                // constructor, so it must match a registered state exactly. A failed switch is
                // only logged.
                SwitchToState("Draravo.LiMA_NG.Droid.CountrySelectionActivityState", null);
            }
            catch (Exception ex)
            {
                NGLog.Logger(nameof(Start)).Error(ex, "Exception");
            }
        }
    }

    public class MainMenuState : SimpleState
    {
        #region Constructor
        public MainMenuState(IStateMachine owner) : base(owner)
        {
        }
        #endregion
        /// <summary>
        /// Returns the full type name, the same form the flows pass to SwitchToState.
        /// </summary>
        public override string Name
        {
            get
            {
                return $"{typeof(MainMenuState).FullName}";
            }
        }

        public override void Enter(StateMachineEventArgs arg)
        {
            base.Enter(arg);
            try
            {
                // arg?.args passes null to the screen when the state was entered without args.
                LNGUIManager.Instance.DisplayScreen("Draravo.LiMA_NG.Droid.HomeActivity",
                                                    (int)LNGUIManager.Screens.Home,
                                                    (int)ProcessFlowConstants.actionResults.MOBILE, arg?.args);
            }
            catch (Exception ex)
            {
                NGLog.Logger(nameof(Enter)).Error(ex, "Exception");
            }
        }
        public override void Leave()
        {
        }
    }

    public class SubMenuState : SimpleState
    {
        #region Constructor
        public SubMenuState(IStateMachine owner) : base(owner)
        {
        }
        #endregion
        /// <summary>
        /// Unlike MainMenuState, this Name is a new member, not an override, so code that sees the
        /// state through its base type does not get this value.
        /// </summary>
        public string Name
        {
            get
            {
                return $"{typeof(SubMenuState).FullName}";
            }
        }

        public override void Enter(StateMachineEventArgs arg)
        {
            base.Enter(arg);

            try
            {
                LNGUIManager.Instance.DisplayScreen("Draravo.LiMA_NG.Droid.SubMenuActivity",
                                                    (int)LNGUIManager.Screens.Submenu,
                                                    (int)ProcessFlowConstants.actionResults.MOBILE, arg?.args);
            }
            catch (Exception ex)
            {
                NGLog.Logger(nameof(Enter)).Error(ex, "Exception");
            }
        }
        public override void Leave()
        {
        }
    }
}
