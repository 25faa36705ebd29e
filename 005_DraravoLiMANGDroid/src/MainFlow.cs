/*
 * Drives the app's top-level navigation as a state machine: MainFlow registers one state per
 * screen or subflow, Start picks country selection or login, and DispatchEvent maps each screen's
 * request code and result code to the next state by its full type name. Screen states derived from
 * SimpleState show their activity through LNGUIManager on Enter, passing a request code that comes
 * back with the screen's results to their ProcessEvent, and hand unmatched events to the base
 * class. Subflow states create their flow once in the constructor, attach OnFinished on Enter,
 * detach it on Leave, and return to the main menu when the flow finishes. Login and goods receipt
 * wrap their screen in a controller transaction begun on Enter and committed on Leave, while
 * country selection commits or rolls back by result. Backend connection settings are pushed to
 * Communicator both at start and after a country is chosen.
 */
using Android.App;
using Android.Content;
using Android.OS;

using Draravo.LiMA_NG;
using Draravo.LiMA_NG.Business;
using Draravo.LiMA_NG.Common;
using Draravo.LiMA_NG.Flows;
using Draravo.LiMA_NG.Integration.Communication;
using Draravo.LiMA_NG.Model;

using System;

namespace Draravo.LiMA_NG.Droid
{
    /// <summary>
    /// Main workflow
    /// </summary>
    public partial class MainFlow : StateMachineEngine
    {
        /// <summary>
        /// Registers 23 states. Every state name passed to SwitchToState in this file is the full
        /// name of one of these classes, so a new flow needs both an AddState here and a matching
        /// name in a dispatch branch.
        /// </summary>
        public MainFlow(object context) : base(context)
        {
            AddState(new CountrySelectionActivityState(this));
            AddState(new LoginActivityState(this));
            AddState(new MainMenuState(this));
            AddState(new SubMenuState(this));
            AddState(new DirectDeliveryFlowState(this));
            AddState(new ChangePasswordActivityState(this));
            AddState(new TripDeliveryFlowState(this));
            AddState(new SingleDeliveryFlowState(this));
            AddState(new GoodsReceiptActivityState(this));
            AddState(new ViewTransactionFlowState(this));
            AddState(new MaterialMovementFlowState(this));
            AddState(new ConfigurePrinterState(this));
            AddState(new PlantInventoryFlowState(this));
            AddState(new ShipmentControlState(this));
            AddState(new CrossDockFlowState(this));
            AddState(new CustomerInventoryFlowState(this));
            AddState(new UGCActivityState(this));            
            AddState(new MultipleDeliveryFlowState(this));
            AddState(new SelectAdrLanguageState(this));
            AddState(new PaperlessDeliveryFlowState(this));
            AddState(new MobileSignatuePadFlowState(this));
            AddState(new StreetFillingFlowState(this));
            AddState(new CryoBatchFlowState(this));
        }

        public override void Start(IStateMachine owner, StateMachineEventArgs arg)
        {
            base.Start(owner, arg);

            // Only an exact true takes the login path. Otherwise the user must first pick a
            // country, and no backend settings are pushed to Communicator on this path.
            if (ConfigurationController.CountryConfigured == true)
            {

                // The configured backend supplies five connection keys. Communicator is configured
                // before the switch, so it already holds these settings when the login state is
                // entered.
                var config = ConfigurationManager.Instance.ConfiguredBackend;

                CommunicationConfigurationPack pack = new CommunicationConfigurationPack();
                pack.AddOrReplace("Host", config.host);
                pack.AddOrReplace("Port", config.port);
                pack.AddOrReplace("Path", config.path);
                pack.AddOrReplace("UseHTTPS", config.usehttps);
                pack.AddOrReplace("Protocol", config.protocol);

                Communicator.Instance.Configure(pack);

                // This literal equals typeof(LoginActivityState).FullName because the class is in
                // Draravo.LiMA_NG.Droid. Literals like it must be kept equal to the class's full
                // name by hand, unlike the typeof form. The start arguments are passed on to
                // login, whereas country selection gets null.
                SwitchToState("Draravo.LiMA_NG.Droid.LoginActivityState", arg);
            }
            else
            {
                NGLog.Logger().Information("Country configuration not selected yet - go to country selection screen");
                SwitchToState("Draravo.LiMA_NG.Droid.CountrySelectionActivityState", null);
            }
        }

        /// <summary>
        /// Routes a finished screen's result to the next state. It first checks result codes that
        /// apply from any screen, then groups by request code and, within a group, by result code.
        /// Each handled case returns true after SwitchToState. Anything unmatched, and any event
        /// whose handling threw, goes on to base.DispatchEvent at the end.
        /// </summary>
        public override bool DispatchEvent(int requestCode, ProcessFlowConstants.actionResultCode resultCode, object data)
        {
            try 
            {
                // This is checked before any request code, so going to root works from every
                // screen. Stop(true) ends the machine rather than switching to another state.
                if (resultCode == ProcessFlowConstants.actionResultCode.kGlobalCallbackGoToRootView)
                {
                    Stop(true);
                    return true;
                }
                else if (resultCode == ProcessFlowConstants.actionResultCode.kGlobalCallbackLogOut)
                {
                    // The global log out is also independent of request code. The login state's
                    // Enter then begins a fresh Login transaction.
                    SwitchToState("Draravo.LiMA_NG.Droid.LoginActivityState", null);
                    return true;
                }
                else if (requestCode == Convert.ToInt32(ProcessFlowConstants.activityRequestCode.kMainMenu) || requestCode == (int)LNGUIManager.Screens.Submenu)
                {
                    // The home screen ends with LogoffFromAutologout when it comes back after the
                    // auto-logout time: the login, as Log out.
                    if (resultCode == ProcessFlowConstants.actionResultCode.ECK_MAINMENU_LOGOUT ||
                        resultCode == ProcessFlowConstants.actionResultCode.LogoffFromAutologout)
                    {
                        // This typeof form names the same state as the literal used in the global
                        // log out branch.
                        SwitchToState(typeof(LoginActivityState).FullName, null);
                        return true;
                    }
                    else if (resultCode == ProcessFlowConstants.actionResultCode.kMainMenuDirectDelivery)
                    {
                        SwitchToState("Draravo.LiMA_NG.Droid.DirectDeliveryFlowState", null);
                        return true;
                    }
                    else if ((int)resultCode == 10100)
                    {
                        // The result code is compared as a raw integer here, so 10100 matches
                        // whether or not it has a named actionResultCode member. The same pattern
                        // is used for 9100, 16100, 18100, 21000 and 9500 below.
                        SwitchToState("Draravo.LiMA_NG.Droid.ShipmentControlState", null);
                        return true;
                    }
                    // The home screen closes with CancelGoToAdrActivity at the OK of its notice that the
                    // password must be changed: the change, as at login.
                    else if (resultCode == ProcessFlowConstants.actionResultCode.kMainMenuChangePassword ||
                        resultCode == ProcessFlowConstants.actionResultCode.CancelGoToAdrActivity)
                    {
                        SwitchToState("Draravo.LiMA_NG.Droid.ChangePasswordActivityState", null);
                        return true;
                    }
                    else if (resultCode == ProcessFlowConstants.actionResultCode.kMainMenuTransactionMonitor ||
                        resultCode == ProcessFlowConstants.actionResultCode.kMainMenuMixedDelivery ||
                        resultCode == ProcessFlowConstants.actionResultCode.kMainMenuProcessDirectDelivery)
                    {
                        // Three menu results, transaction monitor, mixed delivery and process
                        // direct delivery, all open the same trip delivery state. Which one was
                        // chosen is not passed along, since the argument is null.
                        SwitchToState("Draravo.LiMA_NG.Droid.TripDeliveryFlowState", null);
                        return true;
                    }
                    else if (resultCode == ProcessFlowConstants.actionResultCode.kMainMenuSingleDelivery)
                    {
                        SwitchToState("Draravo.LiMA_NG.Droid.SingleDeliveryFlowState", null);
                        return true;
                    }
                    else if (resultCode == ProcessFlowConstants.actionResultCode.kMainMenuGoodsReceipt)
                    {
                        SwitchToState("Draravo.LiMA_NG.Droid.GoodsReceiptActivityState", null);
                        return true;
                    }
                    else if (resultCode == ProcessFlowConstants.actionResultCode.kMainMenuMultipleDelivery)
                    {
                        SwitchToState("Draravo.LiMA_NG.Droid.MultipleDeliveryFlowState", null);
                        return true;
                    }
                    else if ((int)resultCode == 9100)
                    {
                        SwitchToState("Draravo.LiMA_NG.Droid.ViewTransactionFlowState", null);
                        return true;
                    }
                    else if (resultCode == ProcessFlowConstants.actionResultCode.kSubMenuShipmentProcess)
                    {
                        // Shipment process moves to the sub menu, and return to main menu goes
                        // back. Both menus share this branch because the request code Submenu is
                        // accepted alongside kMainMenu.
                        SwitchToState(typeof(SubMenuState).FullName, null);
                        return true;
                    }
                    else if (resultCode == ProcessFlowConstants.actionResultCode.kSubMenuReturnToMainMenu)
                    {
                        SwitchToState(typeof(MainMenuState).FullName, null);
                        return true;
                    }
                    else if ((int)resultCode == 16100)
                    {
                        SwitchToState("Draravo.LiMA_NG.Droid.CustomerInventoryFlowState", null);
                        return true;
                    }
                    else if ((int)resultCode == 18100)
                    {
                        SwitchToState("Draravo.LiMA_NG.Droid.CrossDockFlowState", null);
                        return true;
                    }
                    else if((int)resultCode == 21000)
                    {
                        SwitchToState("Draravo.LiMA_NG.Droid.UGCActivityState", null);
                        return true;
                    }
                    else if (resultCode == ProcessFlowConstants.actionResultCode.kMainMenuConfigurePrinter)
                    {
                        SwitchToState("Draravo.LiMA_NG.Droid.ConfigurePrinterState", null);
                        return true;
                    }
                    else if ((int)resultCode == Convert.ToInt32(ProcessFlowConstants.activityRequestCode.kMainMenuMaterialMovementFlow))
                    {
                        // Here the result code is compared with the numeric value of a
                        // request-code member, kMainMenuMaterialMovementFlow, not with an
                        // actionResultCode member.
                        SwitchToState("Draravo.LiMA_NG.Droid.MaterialMovementFlowState", null);
                        return true;
                    }
                    else if (resultCode == ProcessFlowConstants.actionResultCode.kMainMenuMMStartActivityPlantInventoryScreen)
                    {
                        SwitchToState("Draravo.LiMA_NG.Droid.PlantInventoryFlowState", null);
                        return true;
                    }
                    else if(resultCode == ProcessFlowConstants.actionResultCode.kSelectLanguage)
                    {
                        SwitchToState("Draravo.LiMA_NG.Droid.SelectAdrLanguageState", null);
                        return true;
                    }
                    else if(resultCode == ProcessFlowConstants.actionResultCode.kMainMenuPaperlessDelivery)
                    {
                        SwitchToState("Draravo.LiMA_NG.Droid.PaperlessDeliveryFlowState", null);
                        return true;
                    }
                    else if(resultCode == ProcessFlowConstants.actionResultCode.kMainMenuMobileSignaturePad)
                    {
                        SwitchToState("Draravo.LiMA_NG.Droid.MobileSignatuePadFlowState", null);
                        return true;
                    }
                    else if((int)resultCode == 9500)
                    {
                        SwitchToState("Draravo.LiMA_NG.Droid.StreetFillingFlowState", null);
                        return true;
                    }
                    else if(resultCode == ProcessFlowConstants.actionResultCode.kMainMenuCryoBatch)
                    {
                        SwitchToState("Draravo.LiMA_NG.Droid.CryoBatchFlowState", null);
                        return true;
                    }
                }
                else if (requestCode == Convert.ToInt32(ProcessFlowConstants.activityRequestCode.kMainMenuMaterialMovementFlow) 
                    || requestCode == Convert.ToInt32(ProcessFlowConstants.screenCodeMaterialMovement.kMaterialMovementFlowMenu)
                    || requestCode == Convert.ToInt32(ProcessFlowConstants.screenCodeMaterialMovement.kMaterialMovementFlowLocationScan)
                    || requestCode == Convert.ToInt32(ProcessFlowConstants.activityRequestCode.kShipmentControlFlowMenu)
                    || requestCode == Convert.ToInt32(ProcessFlowConstants.screenCodeShipmentControl.kShipmentControlFlowCarrier)
                    || requestCode == Convert.ToInt32(ProcessFlowConstants.screenCodeShipmentControl.kShipmentControlFlowQuantity))
                
                {
                    // Material movement and shipment control screens return to the main menu when
                    // their result equals the integer value of
                    // activityRequestCode.kMainMenuActivity. Every other result from these screens
                    // falls through to base dispatch.
                    if ((int)resultCode == Convert.ToInt32(ProcessFlowConstants.activityRequestCode.kMainMenuActivity))
                    {
                        SwitchToState(typeof(MainMenuState).FullName, null);
                        return true;
                    }
                }
                else if (requestCode == Convert.ToInt32(ProcessFlowConstants.activityRequestCode.kTripDeliveryFlowMenu)
                    || requestCode == Convert.ToInt32(ProcessFlowConstants.screenCodeTripDelivery.kTripDeliveryFlowDelObjScan)
                    || requestCode == Convert.ToInt32(ProcessFlowConstants.screenCodeTripDelivery.kTripDeliveryFlowDelObjPropert)
                    || requestCode == Convert.ToInt32(ProcessFlowConstants.screenCodeTripDelivery.kTripDeliveryFlowDelObjPropertSec)
                    || requestCode == Convert.ToInt32(ActionActivityConstants.ECK_ST_SELECT_DELOBJPROP_ACTIVITY))
                {
                    // Trip delivery screens, including the delivery-object property selection
                    // activity, can log out directly with kMainMenuLogout. This is a different
                    // code from the global kGlobalCallbackLogOut checked at the top.
                    if (resultCode == ProcessFlowConstants.actionResultCode.kMainMenuLogout)
                    {
                        SwitchToState("Draravo.LiMA_NG.Droid.LoginActivityState", null);
                        return true;
                    }
                    else if (resultCode == ProcessFlowConstants.actionResultCode.kSubMenuReturnToMainMenu)
                    {
                        SwitchToState(typeof(MainMenuState).FullName, null);
                        return true;
                    }
                }
                else if (requestCode == Convert.ToInt32(ProcessFlowConstants.activityRequestCode.kSingleDeliveryFlow))
                {
                    // The single delivery, view transaction, shipment control workflow, plant
                    // inventory and multiple delivery branches each accept only
                    // kSubMenuReturnToMainMenu. Their other results go to the base class.
                    if (resultCode == ProcessFlowConstants.actionResultCode.kSubMenuReturnToMainMenu)
                    {
                        SwitchToState(typeof(MainMenuState).FullName, null);
                        return true;
                    }
                }
                else if (requestCode == Convert.ToInt32(ProcessFlowConstants.activityRequestCode.kViewTransactionFlow))
                {
                    if (resultCode == ProcessFlowConstants.actionResultCode.kSubMenuReturnToMainMenu)
                    {
                        SwitchToState(typeof(MainMenuState).FullName, null);
                        return true;
                    }
                }
                else if (requestCode == Convert.ToInt32(ProcessFlowConstants.activityRequestCode.ECK_SHIPMENT_CONTROL_FLOW_WORKFLOW))
                {
                    if (resultCode == ProcessFlowConstants.actionResultCode.kSubMenuReturnToMainMenu)
                    {
                        SwitchToState(typeof(MainMenuState).FullName, null);
                        return true;
                    }
                }
                else if (requestCode == Convert.ToInt32(ProcessFlowConstants.activityRequestCode.kPlantInventoryFlow)
                         || requestCode == Convert.ToInt32(ProcessFlowConstants.screenCodePlantInventory.kPlantInventoryScanActivity)
                         || requestCode == Convert.ToInt32(ProcessFlowConstants.screenCodePlantInventory.kPlantInventoryGoodsIssueScanActivity))
                {
                    // Plant inventory is matched by its flow request code and by two of its screen
                    // codes, so the return can also come from the scan or goods-issue scan screen.
                    if (resultCode == ProcessFlowConstants.actionResultCode.kSubMenuReturnToMainMenu)
                    {
                        SwitchToState(typeof(MainMenuState).FullName, null);
                        return true;
                    }
                }
                else if (requestCode == (int)ProcessFlowConstants.activityRequestCode.configurePrinter)
                {
                    // The printer configuration that ConfigurePrinterState shows, saved or left.
                    SwitchToState(typeof(MainMenuState).FullName, null);
                    // Unlike the other branches, this one returns true for any result code.
                    return true;
                }
                else if (requestCode == Convert.ToInt32(ProcessFlowConstants.activityRequestCode.kMultipleDeliveryFlow))
                {
                    if (resultCode == ProcessFlowConstants.actionResultCode.kSubMenuReturnToMainMenu)
                    {
                        SwitchToState(typeof(MainMenuState).FullName, null);
                        return true;
                    }
                }
            }
            catch (Exception ex)
            {
                // The exception is logged and not rethrown. Control then continues to the base
                // dispatch below, so the base class still sees the event.
                NGLog.Logger().Error(ex, "Exception");
            }

            // This line is reached when no branch matched, or after an exception. Its return value
            // becomes this method's result.
            return base.DispatchEvent(requestCode, resultCode, data);            
        }
    }

    /// <summary>
    /// Single delivery flow state
    /// </summary>
    class SingleDeliveryFlowState : SubFlowState
    {
        /// <summary>
        /// Declared with new, this hides the base Name rather than overriding it, so this string is
        /// returned when Name is read through this class's own type.
        /// </summary>
        public new string Name { get { return "Draravo.LiMA_NG.Droid.SingleDeliveryFlowState"; } }

        public SingleDeliveryFlowState(IStateMachine ownerMachine) : base(ownerMachine)
        {
            // The subflow is created once, with the machine's context, and the same instance is
            // reused on every later entry into this state.
            subflow = new SingleDeliveryFlow(owner.context);
        }

        /// <summary>
        /// Enter transition method
        /// </summary>
        public override void Enter(StateMachineEventArgs evt)
        {
            try 
            { 
                // The handler is attached before base.Enter, so an OnFinished raised while
                // base.Enter runs already reaches it. Leave detaches it; otherwise each visit
                // would add another handler to the shared subflow, and one finish would trigger
                // several switches.
                subflow.OnFinished += Subflow_OnFinished;

                base.Enter(evt);
            }
            catch (Exception ex)
            {
                NGLog.Logger().Error(ex, "Exception");
            }
        }

        /// <summary>
        /// Event Handler for workflow finish event - close subflow and go back to main menu
        /// </summary>
        void Subflow_OnFinished(object sender, EventArgs e)
        {
            // The main menu is the fixed destination, whatever the subflow's outcome, and the
            // switch happens inside the subflow's finish event.
            SwitchToState(typeof(MainMenuState).FullName, null);
        }

        /// <summary>
        /// Leave state transition method
        /// </summary>
        public override void Leave()
        {
            try 
            {
                // This mirrors the attach in Enter. In C#, removing a handler that is not attached
                // does nothing.
                subflow.OnFinished -= Subflow_OnFinished;
            }
            catch (Exception ex)
            {
                NGLog.Logger().Error(ex, "Exception");
            }
        }
    }

    /// <summary>
    /// Screen state for goods receipt: the GoodsRecepit controller's transaction is begun on Enter
    /// and committed on Leave.
    /// </summary>
    class GoodsReceiptActivityState : SimpleState
    {
        public new string Name { get { return "Draravo.LiMA_NG.Droid.GoodsReceiptActivityState"; } }

        public GoodsReceiptActivityState(IStateMachine ownerMachine) : base(ownerMachine)
        {
        }

        public override void Enter(StateMachineEventArgs arg)
        {
            try
            {
                base.Enter(arg);
                // The transaction begins after base.Enter. If beginning it or showing the screen
                // throws, the exception is only logged and Enter returns normally.
                LNGControllerFactory.Instance.GetController(LNGControllerFactory.Controllers.GoodsRecepit).BeginTransaction();

                // Results from this screen come back with request code kGoodsReceiptFlow, which
                // ProcessEvent checks. arg?.args yields null when Enter gets a null argument,
                // which is what the switch to this state in MainFlow passes.
                LNGUIManager.Instance.DisplayScreen("Draravo.LiMA_NG.Droid.GoodsReceiptActivity",
                                                    (int)ProcessFlowConstants.activityRequestCode.kGoodsReceiptFlow,
                                                    (int)ProcessFlowConstants.screenCodeGoodsReceipt.kGoodsReceiptActivity,
                                                    arg?.args);

            }
            catch (Exception ex)
            {
                NGLog.Logger().Error(ex, "Exception");
            }
        }

        public override bool ProcessEvent(int requestCode, ProcessFlowConstants.actionResultCode resultCode, object data)
        {
            // exit point from state
            if (requestCode == Convert.ToInt32(ProcessFlowConstants.activityRequestCode.kGoodsReceiptFlow))
            {
                // Both going to the main menu and returning to the summary view leave this state
                // for the main menu. Other results go to the base class.
                if (resultCode == ProcessFlowConstants.actionResultCode.kMainMenuActivity ||
                    resultCode == ProcessFlowConstants.actionResultCode.kGoodsReceiptReturnToSummaryView)
                {
                    SwitchToState(typeof(MainMenuState).FullName, null);
                    return true;
                }
            }

            // propagate event to super state
            return base.ProcessEvent(requestCode, resultCode, data);
        }

        public override void Leave()
        {
            try
            {
                base.Leave();
                // The commit is in Leave rather than ProcessEvent, so it is tied to leaving the
                // state, not to a particular result code. base.Leave runs before it.
                LNGControllerFactory.Instance.GetController(LNGControllerFactory.Controllers.GoodsRecepit).CommitTransaction();
            }
            catch (Exception ex)
            {
                NGLog.Logger().Error(ex, "Exception");
            }
        }
    }

    /// <summary>
    /// Login screen state
    /// </summary>
    class LoginActivityState : SimpleState
    {
        public new string Name { get { return "Draravo.LiMA_NG.Droid.LoginActivityState"; } }

        public LoginActivityState(IStateMachine ownerMachine): base(ownerMachine)
        {
        }

        /// <summary>
        /// Enter transition method
        /// </summary>
        public override void Enter(StateMachineEventArgs evt)
        {
            // base.Enter sits outside the try, so an exception from it reaches the caller instead
            // of being logged.
            base.Enter(evt);

            try
            {
                // A Login transaction is begun each time this state is entered, including after
                // every log out, and Leave commits it.
                LNGControllerFactory.Instance.GetController(LNGControllerFactory.Controllers.Login).BeginTransaction();

                LNGUIManager.Instance.DisplayScreen("Draravo.LiMA_NG.Droid.LoginActivity",
                                                    (int)ProcessFlowConstants.activityRequestCode.kLoginActivity,
                                                    (int)ProcessFlowConstants.screenCodeLogin.kLoginActivity, evt?.args);
            }
            catch (Exception ex)
            {
                NGLog.Logger().Error(ex, "Failed to display LoginActivity screen");
            }
        }

        public override bool ProcessEvent(int requestCode, ProcessFlowConstants.actionResultCode resultCode, object data)
        {
            if (requestCode == (int)ProcessFlowConstants.activityRequestCode.kLoginActivity)
            {
                NGLog.Logger().Information("LoginActivity event " + resultCode);
                // There are three exits: success goes to the main menu, a request to configure the
                // country goes back to country selection, and an expired user goes to the change
                // password screen. Other results go to the base class.
                if (resultCode == ProcessFlowConstants.actionResultCode.kLoginSuccessful)
                {
                    SwitchToState(typeof(MainMenuState).FullName, null);
                    return true;
                }
                else if (resultCode == ProcessFlowConstants.actionResultCode.ECK_LOGIN_CONFIGURE_COUNTRY)
                {
                    SwitchToState(typeof(CountrySelectionActivityState).FullName, null);
                    return true;
                }
                else if (resultCode == ProcessFlowConstants.actionResultCode.ECK_LOGIN_USER_EXPIRED)
                {
                    SwitchToState(typeof(ChangePasswordActivityState).FullName, null);
                    return true;
                }
            }

            // propagate event up to super class
            return base.ProcessEvent(requestCode, resultCode, data);
        }

        public override void Leave()
        {
            base.Leave();
            // There is no try here, so an exception from base.Leave or the commit propagates out
            // of Leave.
            LNGControllerFactory.Instance.GetController(LNGControllerFactory.Controllers.Login).CommitTransaction();
        }
    }


    /// <summary>
    /// Change Password Screen state
    /// </summary>
    class ChangePasswordActivityState : SimpleState
    {
        public new string Name { get { return "Draravo.LiMA_NG.Droid.ChangePasswordActivityState"; } }

        public ChangePasswordActivityState(IStateMachine ownerMachine) : base(ownerMachine)
        {
        }

        /// <summary>
        /// Enter transition method
        /// </summary>
        public override void Enter(StateMachineEventArgs evt)
        {
            base.Enter(evt);

            try
            {
                // This screen is shown with request code kMainMenuChangePassword, the code
                // ProcessEvent checks. No controller transaction is opened for it.
                LNGUIManager.Instance.DisplayScreen("Draravo.LiMA_NG.Droid.ChangePasswordActivity",
                                                    (int)ProcessFlowConstants.activityRequestCode.kMainMenuChangePassword,
                                                    (int)ProcessFlowConstants.screenCodeMainMenu.kChangePasswordActivity, evt?.args);
            }
            catch (Exception ex)
            {
                NGLog.Logger().Error(ex, "Failed to display ChangePasswordActivity screen");
            }

        }

        public override bool ProcessEvent(int requestCode, ProcessFlowConstants.actionResultCode resultCode, object data)
        {
            if (requestCode == (int)ProcessFlowConstants.activityRequestCode.kMainMenuChangePassword)
            {
                NGLog.Logger().Information("ChangePasswordActivity event " + resultCode);
                // Both a successful change and a skip continue to the main menu. This holds
                // whether the state was reached from the menu or from login for an expired user.
                if (resultCode == ProcessFlowConstants.actionResultCode.kChangePassworddSucceeded ||
                    resultCode == ProcessFlowConstants.actionResultCode.ECK_CHANGE_PASSWORD_SKIP)
                {
                    SwitchToState(typeof(MainMenuState).FullName, null);
                    return true;
                }
            }

            // propagate event up to super class
            return base.ProcessEvent(requestCode, resultCode, data);
        }
    }


    /// <summary>
    /// Country selection screen state
    /// </summary>
    class CountrySelectionActivityState : SimpleState
    {
        public new string Name { get { return "Draravo.LiMA_NG.Droid.CountrySelectionActivityState"; } }


        public CountrySelectionActivityState(IStateMachine ownerMachine) : base(ownerMachine)
        {
        }

        /// <summary>
        /// Enter transition method
        /// </summary>
        public override void Enter(StateMachineEventArgs evt)
        {
            base.Enter(evt);
            try 
            { 
                // This class has no Leave override. The Country transaction is closed only in
                // ProcessEvent: committed on success or rolled back on go back.
                LNGControllerFactory.Instance.GetController(LNGControllerFactory.Controllers.Country).BeginTransaction();

                LNGUIManager.Instance.DisplayScreen("Draravo.LiMA_NG.Droid.CountrySelectActivity",
                                                    (int)ProcessFlowConstants.activityRequestCode.kCountrySelectActivity,
                                                    (int)ProcessFlowConstants.screenCodeCountrySelect.kCountrySelectActivity, evt?.args);
            }
            catch (Exception ex)
            {
                NGLog.Logger().Error(ex, "Failed to display CountrySelectActivity");
            }
        }

        /// <summary>
        /// Process event handler
        /// </summary>
        public override bool ProcessEvent(int requestCode, ProcessFlowConstants.actionResultCode resultCode, object data)
        {
            if (requestCode == Convert.ToInt32(ProcessFlowConstants.activityRequestCode.kCountrySelectActivity))
            {
                NGLog.Logger().Information("CountrySelectionActivity event " + resultCode);
                if (resultCode == ProcessFlowConstants.actionResultCode.kSelectCountrySuccessful)
                {
                    // The selection is committed before ConfiguredBackend is read. The same five
                    // keys as in MainFlow.Start are then pushed, so Communicator holds those
                    // settings before login.
                    LNGControllerFactory.Instance.GetController(LNGControllerFactory.Controllers.Country).CommitTransaction();

                    var config = ConfigurationManager.Instance.ConfiguredBackend;
                    CommunicationConfigurationPack pack = new CommunicationConfigurationPack();
                    pack.AddOrReplace("Host", config.host);
                    pack.AddOrReplace("Port", config.port);
                    pack.AddOrReplace("Path", config.path);
                    pack.AddOrReplace("UseHTTPS", config.usehttps);
                    pack.AddOrReplace("Protocol", config.protocol);

                    Communicator.Instance.Configure(pack);
                    // Unlike MainFlow.Start, this switch passes null, so the login screen receives
                    // no arguments from here.
                    SwitchToState(typeof(LoginActivityState).FullName, null);
                    return true;
                }
                else if (resultCode == ProcessFlowConstants.actionResultCode.kGlobalCallbackGoBack)
                {
                    // Going back discards the selection and still proceeds to login, not to an
                    // earlier screen.
                    LNGControllerFactory.Instance.GetController(LNGControllerFactory.Controllers.Country).RollbackTransaction();
                    SwitchToState(typeof(LoginActivityState).FullName, null);
                    return true;
                }
            }

            // propagate event up to super class
            return base.ProcessEvent(requestCode, resultCode, data);
        }
    }


    /// <summary>
    /// Direct Delivery flow state
    /// </summary>
    class DirectDeliveryFlowState : SubFlowState
    {
        /// <summary>
        /// This overrides the base Name, so the string is returned even through a base-typed
        /// reference.
        /// </summary>
        public override string Name { get { return "Draravo.LiMA_NG.Droid.DirectDeliveryFlowState"; } }

        public DirectDeliveryFlowState(IStateMachine ownerMachine): base(ownerMachine)
        {
            // The flow instance is built once here and shared by every entry into this state.
            subflow = new DirectDeliveryFlow(owner.context);
        }

        /// <summary>
        /// Enter transition method
        /// </summary>
        public override void Enter(StateMachineEventArgs arg)
        {
            // Unlike the single delivery and material movement states, this Enter has no try. An
            // exception from attaching the handler or from base.Enter propagates to the caller.
            subflow.OnFinished += Subflow_OnFinished;

            base.Enter(arg);
        }

        /// <summary>
        /// Event Handler for workflow finish event - close subflow and go back to main menu
        /// </summary>
        void Subflow_OnFinished(object sender, EventArgs e)
        {
            // A finished direct delivery always returns to the main menu.
            SwitchToState(typeof(MainMenuState).FullName, null);
        }

        /// <summary>
        /// Leave state transition method
        /// </summary>
        public override void Leave()
        {
            // Detaching keeps the shared subflow at one handler across repeated visits. No
            // exception handling is done here either.
            subflow.OnFinished -= Subflow_OnFinished;
        }

    }

    /// <summary>
    /// Material Movement flow state
    /// </summary>
    class MaterialMovementFlowState : SubFlowState
    {
        /// <summary>
        /// Declared with new, this hides the base Name, so the string is returned when Name is read
        /// through this class's own type.
        /// </summary>
        public new string Name { get { return "Draravo.LiMA_NG.Droid.MaterialMovementFlowState"; } }

        public MaterialMovementFlowState(IStateMachine ownerMachine) : base(ownerMachine)
        {
            // One MaterialMovementFlow is created per state object, with the owner's context, and
            // reused on each entry.
            subflow = new MaterialMovementFlow(owner.context);
        }

        /// <summary>
        /// Enter transition method
        /// </summary>
        public override void Enter(StateMachineEventArgs arg)
        {
            try 
            { 
                // The handler is attached before base.Enter so a finish raised during it is
                // handled. Failures from either call are only logged.
                subflow.OnFinished += Subflow_OnFinished;

                base.Enter(arg);
            }
            catch (Exception ex)
            {
                NGLog.Logger().Error(ex, "Exception");
            }
        }

        /// <summary>
        /// Leave state transition method
        /// </summary>
        public override void Leave()
        {
            try 
            {
                // Detaching pairs with the attach in Enter, so revisiting the state never stacks
                // handlers on the shared flow.
                subflow.OnFinished -= Subflow_OnFinished;
            }
            catch (Exception ex)
            {
                NGLog.Logger().Error(ex, "Exception");
            }
        }

        /// <summary>
        /// Event Handler for workflow finish event - close subflow and go back to main menu
        /// </summary>
        void Subflow_OnFinished(object sender, EventArgs e)
        {
            // When the material movement subflow finishes, control returns to the main menu.
            // Results from its screens can also reach the main menu through
            // MainFlow.DispatchEvent's material movement branch.
            SwitchToState(typeof(MainMenuState).FullName, null);
        }
    }

}
