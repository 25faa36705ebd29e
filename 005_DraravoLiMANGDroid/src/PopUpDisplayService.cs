/*
 * Shows modal pop-up dialogs on behalf of one activity. Each public ShowPopup variant takes either
 * a string resource id or literal text, plus optional click handlers. All of them funnel into
 * ShowPopup(style, string, ...); the int overload first resolves the id through the activity's
 * resources. That method picks one of three layouts by style, sets the message, and binds each
 * button through OnButtonClick. OnButtonClick logs the click, calls the handler if one was given,
 * then dismisses the dialog. Every dialog ignores outside touches and the back key, plays the
 * error sound, and is returned already shown.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Draravo.LiMA_NG.Common;
using Draravo.LiMA_NG.Business;
using Android.Graphics;
using Serilog;

namespace Draravo.LiMA_NG.Droid
{
    public sealed class PopUpDisplayService : IPopUpDisplayService
    {
        /// <summary>
        /// Supplies the resources, the layout inflater and the dialog context. It is set once in
        /// the constructor.
        /// </summary>
        private Activity aparent;

        // Visually different popup messages
        protected enum POPUP_STYLE
        {
            STYLE_OK = 0,
            STYLE_YESNO,
            STYLE_OKCANCEL,
            STYLE_BREAKCANCEL,
            STYLE_ASSIGNALL,
            STYLE_REMOVEALL,
        };

        /// <summary>
        /// Used only to name the clicked button in the log line.
        /// </summary>
        private enum BUTTON_KIND
        {
            OK = 0,
            YES,
            NO,
            ASSIGNALL,
            BREAK,
        }

        public PopUpDisplayService(Activity a)
        {
            aparent = a;
        }

        // Different versions of ShowPopup with different parameters
        // Some of them are redundant by purpose (enhance and unify calling convention)
        public AlertDialog ShowPopupOk(int msgid, EventHandler onOK = null)
        {
            return ShowPopup(POPUP_STYLE.STYLE_OK, msgid, onOK);
        }

        public AlertDialog ShowPopupOk(string msg, EventHandler onOK = null)
        {
            return ShowPopup(POPUP_STYLE.STYLE_OK, msg, onOK);
        }

        public AlertDialog ShowPopupYesNo(int msgid, EventHandler onYesOk = null, EventHandler onNo = null)
        {
            return ShowPopup(POPUP_STYLE.STYLE_YESNO, msgid, onYesOk, onNo);
        }

        public AlertDialog ShowPopupYesNo(string msg, EventHandler onYesOk = null, EventHandler onNo = null)
        {
            return ShowPopup(POPUP_STYLE.STYLE_YESNO, msg, onYesOk, onNo);
        }

        public AlertDialog ShowPopupBreakCancel(int msgid, EventHandler onBreak = null, EventHandler onCancel = null)
        {
            return ShowPopup(POPUP_STYLE.STYLE_BREAKCANCEL, msgid, onBreak, onCancel);
        }

        public AlertDialog ShowPopupOkCancel(string msg, EventHandler onOk = null, EventHandler onCancel = null)
        {
            return ShowPopup(POPUP_STYLE.STYLE_OKCANCEL, msg, onOk, onCancel);
        }

        public AlertDialog ShowPopupOkCancel(int msgid, EventHandler onOk = null, EventHandler onCancel = null)
        {
            return ShowPopup(POPUP_STYLE.STYLE_OKCANCEL, msgid, onOk, onCancel);
        }

        public AlertDialog ShowPopupBreakCancel(string msg, EventHandler onBreak = null, EventHandler onCancel = null)
        {
            return ShowPopup(POPUP_STYLE.STYLE_BREAKCANCEL, msg, onBreak, onCancel);
        }

        /// <summary>
        /// onAssignAll goes to the first button, onBreak to the second and onCancel to the third.
        /// The two-button styles have no third button, so they never use onCancel.
        /// </summary>
        public AlertDialog ShowPopupAssignAll(int msgid, EventHandler onAssignAll = null, EventHandler onBreak = null, EventHandler onCancel = null)
        {
            return ShowPopup(POPUP_STYLE.STYLE_ASSIGNALL, msgid, onAssignAll, onBreak, onCancel);
        }

        public AlertDialog ShowPopupAssignAll(string msg, EventHandler onAssignAll = null, EventHandler onBreak = null, EventHandler onCancel = null)
        {
            return ShowPopup(POPUP_STYLE.STYLE_ASSIGNALL, msg, onAssignAll, onBreak, onCancel);
        }

        /// <summary>
        /// onRemove is passed in the onNo slot, so it fires from the layout's ButtonBreak,
        /// relabelled below.
        /// </summary>
        public AlertDialog ShowPopupRemoveAll(int msgid, EventHandler onRemoveAll = null, EventHandler onRemove = null, EventHandler onCancel = null)
        {
            return ShowPopup(POPUP_STYLE.STYLE_REMOVEALL, msgid, onRemoveAll, onRemove, onCancel);
        }

        public AlertDialog ShowPopupRemoveAll(string msg, EventHandler onRemoveAll = null, EventHandler onRemove = null, EventHandler onCancel = null)
        {
            return ShowPopup(POPUP_STYLE.STYLE_REMOVEALL, msg, onRemoveAll, onRemove, onCancel);
        }

        protected AlertDialog ShowPopup(POPUP_STYLE style, int msgid, EventHandler onYesOk = null, EventHandler onNo = null, EventHandler onCancel = null)
        {
            // Resources.GetString throws Resources.NotFoundException for an id it cannot resolve.
            return ShowPopup(style, aparent.Resources.GetString(msgid), onYesOk, onNo, onCancel);
        }

        protected AlertDialog ShowPopup(POPUP_STYLE style, string txtmsg, EventHandler onYesOk = null, EventHandler onNo = null, EventHandler onCancel = null)
        {
            int popuplayout = 0;

            // STYLE_YESNO, STYLE_OKCANCEL and STYLE_BREAKCANCEL share the two-button layout. The
            // default branch is reached only by an enum value with no case here.
            switch (style)
            {
                case POPUP_STYLE.STYLE_OK:
                    popuplayout = Resource.Layout.popup_ok;
                    break;

                case POPUP_STYLE.STYLE_YESNO:
                case POPUP_STYLE.STYLE_OKCANCEL:
                case POPUP_STYLE.STYLE_BREAKCANCEL:
                    popuplayout = Resource.Layout.popup_yesno;
                    break;

                case POPUP_STYLE.STYLE_ASSIGNALL:
                case POPUP_STYLE.STYLE_REMOVEALL:
                    popuplayout = Resource.Layout.popup_threeway;
                    break;

                default:
                    throw new Exception("Unknown popup style " + style.ToString());
            }

            View view = aparent.LayoutInflater.Inflate(popuplayout, null);
            TextView textview = (TextView)view.FindViewById(Resource.Id.popupmsg);
            AlertDialog.Builder alert = new AlertDialog.Builder(aparent);

            alert.SetView(view);
            AlertDialog alertDialog = alert.Create();
            // With both flags off, the dialog closes only through one of its buttons or an
            // explicit DismissDialog call.
            alertDialog.SetCancelable(false);
            alertDialog.SetCanceledOnTouchOutside(false);

            // The bold font is loaded from assets on every call. It is applied only to the
            // buttons, not to the message.
            var typeFace = Typeface.CreateFromAsset(Application.Context.Assets, "fonts/ARIALBD.TTF");

            textview.Text = txtmsg;
            NGLog.Logger().Information("Popup: style=" + style.ToString() + " message=" + txtmsg);

            if (style == POPUP_STYLE.STYLE_OK)
            {
                Button buttonOk = (Button)view.FindViewById(Resource.Id.ButtonOK);
                buttonOk.Typeface = typeFace;
                OnButtonClick(buttonOk, onYesOk, alertDialog, BUTTON_KIND.OK);
            }
            else if (style == POPUP_STYLE.STYLE_BREAKCANCEL)
            {
                Button buttonBreak = (Button)view.FindViewById(Resource.Id.ButtonYes);
                // The two-button layout's buttons are relabelled with fixed English text for this
                // style and for OK/Cancel. The yes/no style keeps the layout's own labels.
                buttonBreak.Text = "Break";
                buttonBreak.Typeface = typeFace;
                OnButtonClick(buttonBreak, onYesOk, alertDialog, BUTTON_KIND.BREAK);

                Button buttonNo = (Button)view.FindViewById(Resource.Id.ButtonNo);
                buttonNo.Text = "Cancel";
                buttonNo.Typeface = typeFace;
                OnButtonClick(buttonNo, onNo, alertDialog, BUTTON_KIND.NO);
            }
            else if (style == POPUP_STYLE.STYLE_OKCANCEL)
            {
                Button buttonOk = (Button)view.FindViewById(Resource.Id.ButtonYes);
                buttonOk.Text = "OK";
                buttonOk.Typeface = typeFace;
                OnButtonClick(buttonOk, onYesOk, alertDialog, BUTTON_KIND.OK);

                Button buttonCancel = (Button)view.FindViewById(Resource.Id.ButtonNo);
                buttonCancel.Text = "Cancel";
                buttonCancel.Typeface = typeFace;
                OnButtonClick(buttonCancel, onNo, alertDialog, BUTTON_KIND.NO);
            }
            else if (style == POPUP_STYLE.STYLE_ASSIGNALL)
            {
                var buttonAssignAll = (Button)view.FindViewById(Resource.Id.ButtonAssignAll);
                buttonAssignAll.Typeface = typeFace;
                OnButtonClick(buttonAssignAll, onYesOk, alertDialog, BUTTON_KIND.ASSIGNALL);

                var buttonBreak = (Button)view.FindViewById(Resource.Id.ButtonBreak);
                buttonBreak.Typeface = typeFace;
                OnButtonClick(buttonBreak, onNo, alertDialog, BUTTON_KIND.BREAK);

                var buttonCancel = (Button)view.FindViewById(Resource.Id.ButtonCancel);
                buttonCancel.Typeface = typeFace;
                OnButtonClick(buttonCancel, onCancel, alertDialog, BUTTON_KIND.NO);
            }
            else if (style == POPUP_STYLE.STYLE_REMOVEALL)
            {
                // Reuses the three-way layout's assign-all and break buttons with resource-manager
                // labels. The log still reports them as ASSIGNALL and BREAK.
                var buttonAssignAll = (Button)view.FindViewById(Resource.Id.ButtonAssignAll);
                buttonAssignAll.Typeface = typeFace;
                buttonAssignAll.Text = LNGResourceManager.Instance.GetString("RemovePallet");
                OnButtonClick(buttonAssignAll, onYesOk, alertDialog, BUTTON_KIND.ASSIGNALL);

                var buttonBreak = (Button)view.FindViewById(Resource.Id.ButtonBreak);
                buttonBreak.Typeface = typeFace;
                buttonBreak.Text = LNGResourceManager.Instance.GetString("RemovePalletItem");

                OnButtonClick(buttonBreak, onNo, alertDialog, BUTTON_KIND.BREAK);

                var buttonCancel = (Button)view.FindViewById(Resource.Id.ButtonCancel);
                buttonCancel.Typeface = typeFace;
                OnButtonClick(buttonCancel, onCancel, alertDialog, BUTTON_KIND.NO);
            }
            else
            {
                Button buttonYes = (Button)view.FindViewById(Resource.Id.ButtonYes);
                buttonYes.Typeface = typeFace;
                OnButtonClick(buttonYes, onYesOk, alertDialog, BUTTON_KIND.YES);

                Button buttonNo = (Button)view.FindViewById(Resource.Id.ButtonNo);
                buttonNo.Typeface = typeFace;
                OnButtonClick(buttonNo, onNo, alertDialog, BUTTON_KIND.NO);
            }

            // The error sound plays for every style, not only for error messages.
            CommonBase.playRumble(CommonBase.Sound.ERROR);
            alertDialog.Show();
            return alertDialog;
        }

        // Register button click event handler
        private void OnButtonClick(Button b, EventHandler eh, AlertDialog ad, BUTTON_KIND bk)
        {
            // The handler runs before the dismiss, so an exception thrown by the handler leaves
            // the dialog open.
            b.Click += (s, e) =>
            {
                NGLog.Logger().Information("Popup message -> " + bk.ToString() + " clicked");

                // Call callback if registered
                if (null != eh)
                    eh(this, new EventArgs() {});

                DismissDialog(ad);
            };
        }

        // Close Pop-Up window
        public void DismissDialog(AlertDialog dilog)
        {
            // Tolerates null, so callers can pass a dialog reference that was never set.
            if (dilog != null)
            {
                dilog.Dismiss();
            }
        }
    }
}
