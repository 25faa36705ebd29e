/*
 * Shows a read-only customer details popup. NewInstance stores the address and special
 * instructions in static fields, and OnCreateView copies them into two text boxes that cannot be
 * edited. The other lifecycle overrides set the dialog's style, fade animation, size and bottom
 * placement, and each one logs an exception instead of letting it escape.
 */
using Android.App;
using Android.OS;
using Android.Views;
using System;
using Android.Widget;
using Draravo.LiMA_NG.Common;

namespace Draravo.LiMA_NG.Droid
{
    public class CustomerDetailsModal : DialogFragment
    {
        /// <summary>
        /// Both values are static, so every instance shares them and they hold whatever the latest
        /// NewInstance call passed. OnCreateView reads them, so NewInstance must run before the
        /// view is built.
        /// </summary>
        static string specialInstructions;
        static string address;
        public static CustomerDetailsModal NewInstance(Bundle bundle, string specialInstructionsInfo, string addressInfo)
        {
            specialInstructions = specialInstructionsInfo;
            address = addressInfo;
            // The bundle only becomes Arguments; the two strings travel through the static fields,
            // not through the bundle.
            CustomerDetailsModal fragment = new CustomerDetailsModal { Arguments = bundle };
            return fragment;
        }

        public override void OnActivityCreated(Bundle savedInstanceState)
        {
            try
            {
                base.OnActivityCreated(savedInstanceState);
                // This runs after base.OnActivityCreated so that Dialog is available; a failure is
                // logged and the lifecycle carries on.
                Dialog.Window.Attributes.WindowAnimations =
                Resource.Style.dialog_animation_fade;
            }
            catch (Exception ex)
            {
                NGLog.Logger("OnActivityCreated", "E:\\DevOps\\LiMABuild\\8\\s\\Draravo.LiMA_NG\\Draravo.LiMA_NG.Droid\\Common\\CustomerDetailsModal.cs", 35).Error(ex, "Exception");
            }
        }

        public override void OnStart()
        {
            try
            {
                base.OnStart();
                // The window is sized from the screen, so on a 1080 x 2160 pixel display it
                // becomes 1110 wide and 1370 high. Gravity then pins it to the bottom edge.
                Dialog.Window.SetLayout(Resources.DisplayMetrics.WidthPixels + 30, Resources.DisplayMetrics.HeightPixels - 790);
                Dialog.Window.SetGravity(GravityFlags.Bottom);
            }
            catch (Exception ex)
            {
                NGLog.Logger("OnStart", "E:\\DevOps\\LiMABuild\\8\\s\\Draravo.LiMA_NG\\Draravo.LiMA_NG.Droid\\Common\\CustomerDetailsModal.cs", 49).Error(ex, "Exception");
            }
        }
        public override void OnCreate(Bundle savedInstanceState)
        {
            try
            {
                base.OnCreate(savedInstanceState);

                SetStyle(DialogFragmentStyle.NoTitle, Resource.Style.noAnimationDialog);
            }
            catch (Exception ex)
            {
                NGLog.Logger("OnCreate", "E:\\DevOps\\LiMABuild\\8\\s\\Draravo.LiMA_NG\\Draravo.LiMA_NG.Droid\\Common\\CustomerDetailsModal.cs", 66).Error(ex, "Exception");
            }
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // Inflation sits outside the try, so a layout failure propagates, while lookup
            // failures below are logged and the inflated root is still returned.
            var root = inflater.Inflate(Resource.Layout.customerdetails, container, false);
            try
            {
                // Use this to return your custom view for this Fragment

                //process navigation back
                var btnCancel = root.FindViewById<ImageButton>(Resource.Id.ibCross);
                btnCancel.Click += (s, ev) =>
                {
                    Dismiss();
                };

                var customerAddressComponent = (EditText)root.FindViewById(Resource.Id.editTextAddress);
                // Clearing KeyListener stops keyboard input, so the address is shown but cannot be
                // edited.
                customerAddressComponent.KeyListener = null;
                customerAddressComponent.Text = address;

                // Null or blank instructions leave that field as the layout defines it.
                if (!string.IsNullOrWhiteSpace(specialInstructions))
                {
                    var specificInstructionsComponent = (EditText)root.FindViewById(Resource.Id.editTextSpecificInstructions);
                    specificInstructionsComponent.KeyListener = null;
                    specificInstructionsComponent.Text = specialInstructions;
                }
                
            }
            catch (Exception ex)
            {
                NGLog.Logger("OnCreateView", "E:\\DevOps\\LiMABuild\\8\\s\\Draravo.LiMA_NG\\Draravo.LiMA_NG.Droid\\Common\\CustomerDetailsModal.cs", 90).Error(ex, "Exception");
            }
            return root;
        }
    }
}
