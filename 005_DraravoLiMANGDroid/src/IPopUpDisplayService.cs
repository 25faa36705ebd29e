/*
 * Contract for showing alert dialogs with fixed button sets. Each kind comes as a pair: one
 * overload takes a string resource id and the other takes literal text. Every call returns the
 * AlertDialog so the caller can later pass it to DismissDialog.
 */
using System;
namespace Draravo.LiMA_NG.Droid
{
    public interface IPopUpDisplayService
    {
        /// <summary>
        /// Handlers default to null, so a dialog can be shown without reacting to its buttons.
        /// </summary>
        Android.App.AlertDialog ShowPopupOk(int msgid, EventHandler onOK = null);
        Android.App.AlertDialog ShowPopupOk(string msg, EventHandler onOK = null);

        Android.App.AlertDialog ShowPopupYesNo(int msgid, EventHandler onYesOk = null, EventHandler onNo = null);
        Android.App.AlertDialog ShowPopupYesNo(string msg, EventHandler onYesOk = null, EventHandler onNo = null);

        Android.App.AlertDialog ShowPopupBreakCancel(int msgid, EventHandler onBreak = null, EventHandler onCancel = null);
        Android.App.AlertDialog ShowPopupBreakCancel(string msg, EventHandler onBreak = null, EventHandler onCancel = null);


        /// <summary>
        /// Both handlers must be passed here, because these overloads declare no defaults.
        /// </summary>
        Android.App.AlertDialog ShowPopupOkCancel(int msgid, EventHandler onOk, EventHandler onCancel);
        Android.App.AlertDialog ShowPopupOkCancel(string msg, EventHandler onOk, EventHandler onCancel);

        /// <summary>
        /// Three-button variants: assign all, break or cancel here, and remove all, remove or
        /// cancel below; every handler is optional.
        /// </summary>
        Android.App.AlertDialog ShowPopupAssignAll(int msgid, EventHandler onAssignAll = null, EventHandler onBreak = null, EventHandler onCancel = null);
        Android.App.AlertDialog ShowPopupAssignAll(string msg, EventHandler onAssignAll = null, EventHandler onBreak = null, EventHandler onCancel = null);

        Android.App.AlertDialog ShowPopupRemoveAll(int msgid, EventHandler onRemoveAll = null, EventHandler onRemove = null, EventHandler onCancel = null);
        Android.App.AlertDialog ShowPopupRemoveAll(string msg, EventHandler onRemoveAll = null, EventHandler onRemove = null, EventHandler onCancel = null);

        void DismissDialog(Android.App.AlertDialog dilog);


    }
}
