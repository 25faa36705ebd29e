using System;
using Android.App;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Draravo.LiMA_NG.Business;
using Draravo.LiMA_NG.Common;

namespace Draravo.LiMA_NG.Droid
{
    public class AboutDetails : LNGFragment
    {
        /// <summary>
        /// Static, so it holds the flag from the latest NewInstance call and is shared by all
        /// instances rather than kept per fragment.
        /// </summary>
        static bool isReturn;

        ImageButton btnClose;
        TextView txtGroup, txtDevice, txtVersion, txtUser, txtPlant, txtCopyRight, txtUptoDate, txtDBVersion;

        public static AboutDetails NewInstance(Bundle bundle, bool returItem)
        {
            // Stays null if construction throws; the exception is logged and the caller receives
            // null.
            AboutDetails fragment = null;
            try
            {
                isReturn = returItem;
                fragment = new AboutDetails
                {
                    Arguments = bundle,
                };
            }
            catch (Exception ex)
            {
                NGLog.Logger().Error(ex, "Exception");
            }
            return fragment;
        }
        public override void OnCreate(Bundle savedInstanceState)
        {
            try
            {
                base.OnCreate(savedInstanceState);
                // NoFrame removes the standard dialog frame, so the about_details layout is drawn
                // under AppDialogFragmentTheme without it.
                SetStyle(DialogFragmentStyle.NoFrame, Resource.Style.AppDialogFragmentTheme);
            }
            catch (Exception ex)
            {
                NGLog.Logger().Error(ex, "Exception");
            }
         }
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = null;
            try
            {
                view = inflater.Inflate(Resource.Layout.about_details, container, false);
                btnClose = view.FindViewById<ImageButton>(Resource.Id.btnCloseAboutDetail);
                txtGroup = view.FindViewById<TextView>(Resource.Id.txtGroupAbout);
                txtDevice = view.FindViewById<TextView>(Resource.Id.txtDeviceAbout);
                txtVersion = view.FindViewById<TextView>(Resource.Id.txtVersionAbout);
                txtUser = view.FindViewById<TextView>(Resource.Id.txtUserAbout);
                txtPlant = view.FindViewById<TextView>(Resource.Id.txtPlantAbout);
                txtCopyRight = view.FindViewById<TextView>(Resource.Id.txtCopyrightAbout);
                txtUptoDate = view.FindViewById<TextView>(Resource.Id.txtUptodateAbout);
                txtDBVersion = view.FindViewById<TextView>(Resource.Id.txtDBVersionAbout);
                txtCopyRight.Text = Resources.GetString(Resource.String.copyright_right) + " " + Resources.GetString(Resource.String.copyright_name);
                txtUptoDate.Text = Resources.GetString(Resource.String.about_uptodate);

                // If CurrentUser or its plantId is null, the lines below throw; the catch logs it
                // and the view is returned with only the labels set so far.
                UserDecriptor uDiscrptor = ConfigurationController.CurrentUser;
                string deviceid = ConfigurationController.DeviceID;
                string username = uDiscrptor.userId;
                string plant = uDiscrptor.plantId.ToUpper();

                txtDevice.Text = Resources.GetString(Resource.String.lblDevice) + " " + deviceid;
                txtUser.Text = Resources.GetString(Resource.String.lblUser) + " " + username;
                txtPlant.Text = Resources.GetString(Resource.String.lblPlant) + " " + plant;
                // Version.ToString() yields all four parts of the executing assembly version, for
                // example 2.1.0.0.
                txtVersion.Text = Resources.GetString(Resource.String.version) + " " + System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();
                var dbv = new HomeController().ReadDBVersionNumber();
                txtDBVersion.Text = Resources.GetString(Resource.String.txtDBVersion) + " " + dbv.ToString();
                btnClose.Click += (s, e) =>
                {
                    Finish();
                };
            }
            catch (Exception ex)
            {
                NGLog.Logger().Error(ex, "Exception");
            }
            // Null if inflation failed, in which case the fragment has no view.
            return view;
        }
    }
}
