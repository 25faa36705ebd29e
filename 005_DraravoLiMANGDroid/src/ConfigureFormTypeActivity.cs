/*
 * Lists the configurable form types returned by the controller and passes the user's choice back
 * to it. OnCreate fetches the list with a ViewFormList event under task id 9. The same list
 * instance is handed to both the ConfigFormAdapter and the FormItemListener, so a clicked position
 * matches the entry shown. ProcessForm sends the chosen title and type code as SelectedForm.
 * Depending on the reply, it asks a yes/no question, closes with the controller's code, or does
 * nothing.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

using Draravo.LiMA_NG.Model;
using Draravo.LiMA_NG.Controllers;
using Draravo.LiMA_NG.Common;

namespace Draravo.LiMA_NG.Droid
{
    [Activity(Label = "ConfigureFormTypeActivity", Icon = "@drawable/icon", ScreenOrientation = ScreenOrientation.Portrait)]
    public class ConfigureFormTypeActivity : LNGActivity
    {
        private const int ConfigureFormTaskID = 9;

        protected override async void OnCreate(Bundle savedInstanceState)
        {
            try { 
            base.OnCreate(savedInstanceState);

            SetContentView(Resource.Layout.ConfigureFormType);
            InitializeBurgerMenu(Resource.Id.nav_view, Resource.Id.menu_toolbar_multiple, Resource.Id.drawer_layout);

            ListView lstFormType = FindViewById<ListView>(Resource.Id.lstConfigurableFormTypeList);

            // If Data is not a List of ConfigurableFormType, the cast yields null and the adapter
            // receives no list.
            LNGControllerResult result = await GetController().ProcessUserEvent(ConfigureFormTaskID, TripDeliveryController.TripUserEvents.ViewFormList, null);
            var csFormTitles = result.Data as List<ConfigurableFormType>;

            var formTypeAdapter = new ConfigFormAdapter(this, csFormTitles);
            lstFormType.Adapter = formTypeAdapter;


            // The listener gets the same list the adapter shows, so positions line up.
            lstFormType.OnItemClickListener = new FormItemListener(this, csFormTitles);

        }
            catch (Exception ex)
            {
                NGLog.Logger().Error(ex, "Exception");
            }
        }

        public override void OnBackPressed()
        {
            try { 
            Finish(ProcessFlowConstants.actionResultCode.Success);
        }
            catch (Exception ex)
            {
                NGLog.Logger().Error(ex, "Exception");
            }
        }

        internal async Task ProcessForm(string title, string typeCode)
        {
            Dictionary<string, object> csAttr = new Dictionary<string, object>
            {
                { ProcessFlowConstants.Title, title },
                { ProcessFlowConstants.TypeCode, typeCode },
            };
            LNGControllerResult result = await GetController().ProcessUserEvent(ConfigureFormTaskID, TripDeliveryController.TripUserEvents.SelectedForm, csAttr);

            // Only the Yes answer has an action, which closes the screen with Failure.
            if (result.Result == LNGControllerResult.ResultCode.ShowMessage)
            {
                ShowPopupYesNo(Convert.ToString(result.Data), (s, e) => { Finish(ProcessFlowConstants.actionResultCode.Failure); }, null);
            }
            else if (result.Result == LNGControllerResult.ResultCode.Navigate)
            {
                // Navigate closes with the code carried in Data. Any other result leaves the list
                // open.
                Finish((ProcessFlowConstants.actionResultCode)result.Data);
            }
        }
    }

    /// <summary>
    /// Derives from Java.Lang.Object because Xamarin requires that base to implement a Java
    /// listener interface.
    /// </summary>
    class FormItemListener : Java.Lang.Object, AdapterView.IOnItemClickListener
    {
        ConfigureFormTypeActivity configFormTypeActivity;

        List<ConfigurableFormType> titles;

        public FormItemListener(ConfigureFormTypeActivity configFormTypeActivity, List<ConfigurableFormType> titles)
        {
            this.configFormTypeActivity = configFormTypeActivity;
            this.titles = titles;
        }

        /// <summary>
        /// Maps the clicked position into the shared list and forwards the entry. Because this is
        /// async void, exceptions from ProcessForm are caught and logged here.
        /// </summary>
        public async void OnItemClick(AdapterView parent, View view, int position, long id)
        {
            try{
            ConfigurableFormType selectedFormType = titles[position];
            await configFormTypeActivity.ProcessForm(selectedFormType.title, selectedFormType.type_code);
        }
            catch (Exception ex)
            {
                NGLog.Logger().Error(ex, "Exception");
            }
        }
    }

}
