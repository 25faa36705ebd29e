/*
 * Android implementation of LNGUIManager: Initialize installs a singleton bound to one Activity,
 * which then starts each screen as an activity for a result and shows the soft keyboard with the
 * requested input type.
 */
using System;
using Android.Widget;
using Draravo.LiMA_NG.Common;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views.InputMethods;
using Android.Text;

namespace Draravo.LiMA_NG.Droid
{
    public class LNGUIManagerDroid : LNGUIManager
    {
        private Activity mainActivity;

        private LNGUIManagerDroid(Activity a)
        {
            mainActivity = a;
        }


        /// <summary>
        /// Must be called before LNGUIManager.Instance is used; a later call replaces the instance
        /// and its Activity.
        /// </summary>
        public static void Initialize(Activity a)
        {
            LNGUIManager.Instance = new LNGUIManagerDroid(a);
        }

        public override void DisplayScreen(string screenID, int requestCode, int controllerID, object data)
        {
            // screenID is resolved with Type.GetType, so it must be a type name that method can
            // find, such as an assembly-qualified name.
            Intent i = new Intent(mainActivity, Type.GetType(screenID));
            // Data that is not a Bundle is not passed to the new screen.
            if (data != null && data is Bundle)
                i.PutExtra("data", (data as Bundle));

            i.PutExtra("controllerID", controllerID);
            // Screens shown by several flows (printer configuration) answer each with its own
            // result codes, chosen by the request code.
            i.PutExtra("requestCode", requestCode);
            mainActivity.StartActivityForResult(i, requestCode);
        }

        public override void ShowSoftKeyboard(EditText sender, bool isNumberKeypad, bool isDecimalKeypad, bool isMultiLineRequired = false)
        {
            InputMethodManager imm = (InputMethodManager)mainActivity.GetSystemService(Context.InputMethodService);
            // A number field with decimals gets ClassNumber | TextFlagNoSuggestions |
            // NumberFlagDecimal; isMultiLineRequired applies only to text fields.
            if (isNumberKeypad)
            {
                sender.InputType = Android.Text.InputTypes.ClassNumber | Android.Text.InputTypes.TextFlagNoSuggestions;
                if (isDecimalKeypad)
                    sender.InputType |= Android.Text.InputTypes.NumberFlagDecimal;
            }
            else
            {
                sender.InputType = Android.Text.InputTypes.ClassText | Android.Text.InputTypes.TextFlagNoSuggestions;
                if (isMultiLineRequired)
                    sender.InputType |= Android.Text.InputTypes.TextFlagMultiLine;
            }
            imm.ShowSoftInput(sender, ShowFlags.Implicit);
        }

    }
}
