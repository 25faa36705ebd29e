/*
 * State that opens the ADR language selection screen and returns to the main menu. Enter begins a
 * Home controller transaction, sets its context for the ADR language print and shows
 * SelectADRLanguageActivity. Leave commits that transaction, so the two calls bracket the time
 * spent in this state. ProcessEvent moves to MainMenuState on the four listed result codes and
 * hands any other code to the base state.
 */
using Draravo.LiMA_NG.Common;
using static Draravo.LiMA_NG.Common.ProcessFlowConstants;


namespace Draravo.LiMA_NG.Droid
{
    class SelectAdrLanguageState : SimpleState
    {
        public SelectAdrLanguageState(IStateMachine ownerMachine)
              : base(ownerMachine) { }
        /// <summary>
        /// The full type name, the same form of string passed to SwitchToState when changing state
        /// by name.
        /// </summary>
        public string Name { get { return typeof(SelectAdrLanguageState).FullName; } }
        public string LayoutType { get; set; }
        public actionResultCode resultCode { get; set; }


        public override void Enter(StateMachineEventArgs arg)
        {
            try
            {
                LNGControllerFactory.Instance.GetController(LNGControllerFactory.Controllers.Home).BeginTransaction();

                LNGControllerFactory.Instance.GetController(LNGControllerFactory.Controllers.Home).SetContext((int)ProcessFlowConstants.actionResultCode.AdrLanguagePrint, "ADRReportNG");
                // If arg is null, null arguments are passed to the screen.
                LNGUIManager.Instance.DisplayScreen(typeof(SelectADRLanguageActivity).FullName, (int)ProcessFlowConstants.activityRequestCode.selectAdrLanguageActivity, (int)LNGControllerFactory.Controllers.Home, arg?.args);

            }

            catch (System.Exception e)
            {
                NGLog.Logger().Error(e);
            }
        }

        public override bool ProcessEvent(int requestCode, actionResultCode resultCode, object data)
        {
            switch (resultCode)
            {
                case actionResultCode.RefDockADR_Success:
                case actionResultCode.RefDockADR_SkipAndExit:
                // SelectADRLanguageActivity's results: a language saved, or back.
                case actionResultCode.Success:
                case actionResultCode.Cancel:
                    SwitchToState(typeof(MainMenuState).FullName);
                    return true;
            }
            // Codes not listed fall through to SimpleState's handling.
            return base.ProcessEvent(requestCode, resultCode, data);
        }
        public override void Leave()
        {
            LNGControllerFactory.Instance.GetController(LNGControllerFactory.Controllers.Home).CommitTransaction();
        }
    }

}
