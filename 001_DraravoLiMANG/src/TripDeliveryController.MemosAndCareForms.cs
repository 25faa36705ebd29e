/*
 * Handles the events of several trip-delivery screens: downloading a trip for a chosen date,
 * viewing, replying to and creating memos, saving US health care answers as delivery text lines,
 * storing the UK LifeLine form, and setting whether an added delivery is a return. Each Process*
 * method receives an integer event code `what` plus a loosely typed payload, picks a handler, and
 * returns an LNGControllerResult built by GetControllerResult. State shared between screens lives
 * in the TripDeliveryInfo.Instance singleton (MemoId, isFromTripSchedule, TripId, DeliveryId and
 * the Show* flags), and records are read and written through dataAccessManager. Calls must come in
 * order: memo view code 42 stores MemoId before the reply screen's DATA_LOADED reads it, and each
 * return to TripSchedule resets isFromTripSchedule so it routes there only once.
 */
using Android.Content;
using Android.Text;
using Draravo.LiMA_NG.Business;
using Draravo.LiMA_NG.Business.Others;
using Draravo.LiMA_NG.Common;
using Draravo.LiMA_NG.DataAccess;
using Draravo.LiMA_NG.HardwareAbstraction;
using Draravo.LiMA_NG.Integration;
using Newtonsoft.Json;
using Serilog.Core;
using System;
using System.Collections.Generic;
using System.Drawing.Imaging;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Threading.Tasks;

namespace Draravo.LiMA_NG
{
    public partial class TripDeliveryController : LNGControllerBase
    {
        /// <summary>
        /// Downloads the trip for the picked date and finishes with ok only when connectivity
        /// exists and the download result is Ok; every other path returns ShowError with a message
        /// and leaves IsFromTripDate unchanged.
        /// </summary>
        private async Task<LNGControllerResult> ProcessSelectDateOnSubmit(Dictionary<string, object> data)
        {
            try
            {
                // The date is formatted as month/day/year and split into three parts, which the
                // download call reassembles as year + month + day. InvariantCulture matters
                // because "/" in a custom format is the culture's date separator; under another
                // culture Split('/') could return one part and the index access would throw.
                string[] work_date_ = Convert.ToDateTime(data["ParsedDate"]).ToString("MM/dd/yyyy", CultureInfo.InvariantCulture).Split('/');

                // Without connectivity no download is tried and the user sees the connection error
                // message.
                if (integrationManager.CheckForConnectivity())
                {
                    TripDownloadResultPack downloadResult = await ServerManagerFactory.Instance.Manager.DownloadTrip(TripRequestType.ByDate, work_date_[2] + work_date_[0] + work_date_[1], false, false);

                    // Only a non-Ok result stops the flow here; Ok falls through to the success
                    // return at the end of the method.
                    if (downloadResult.Result != TripDownloadResultPack.TripDownloadResult.Ok)
                    {
                        NGLog.Logger().Error("Trip download failed with result " + downloadResult.Result.ToString());
                        // The user-facing text comes from PickTripDownloadFailureMessage, so it
                        // depends on which failure occurred.
                        return GetControllerResult(LNGControllerResult.ResultCode.ShowError, null, new Dictionary<string, object> { { "ErrorMsg", PickTripDownloadFailureMessage(downloadResult) } });
                    }
                }
                else
                {
                    return GetControllerResult(LNGControllerResult.ResultCode.ShowError, null, new Dictionary<string, object> { { "ErrorMsg", LNGResourceManager.Instance.GetString("InternetConnectionErrMsg") } });
                }
            }
            catch (Exception ex)
            {
                // An exception from the connectivity check or the download always maps to the
                // BackEndNotResponding text, not to the per-result messages.
                NGLog.Logger().Error(ex, "Trip download failed!");
                return GetControllerResult(LNGControllerResult.ResultCode.ShowError, null, new Dictionary<string, object> { { "ErrorMsg", LNGResourceManager.Instance.GetString("BackEndNotResponding") } });
            }

            // Set only after a successful download, because every error path above returns before
            // reaching this line.
            TripDeliveryInfo.Instance.IsFromTripDate = true;
            return GetControllerResult(LNGControllerResult.ResultCode.FinishWithResult, null, new Dictionary<string, object> { { "Data", ProcessFlowConstants.actionResultCode.ok } });
        }

        /// <summary>
        /// Maps a download result to a message. A locked trip shows the server's StatusMessage
        /// verbatim, malformed and empty results share one resource string, and
        /// InternetConnectionProblem or any unlisted value falls to BackEndNotResponding.
        /// </summary>
        private object PickTripDownloadFailureMessage(TripDownloadResultPack result)
        {
            switch (result.Result)
            {
                case TripDownloadResultPack.TripDownloadResult.Ok:
                    return LNGResourceManager.Instance.GetString("TripDownloadOK");
                case TripDownloadResultPack.TripDownloadResult.DownloadedTripIsLocked:
                    return result.StatusMessage;
                case TripDownloadResultPack.TripDownloadResult.DataMalformed:
                case TripDownloadResultPack.TripDownloadResult.DownloadedResultIsEmpty:
                    return LNGResourceManager.Instance.GetString("BackendIsRespondingButDataIsNotAValidTrip");
                case TripDownloadResultPack.TripDownloadResult.NoData:
                    return LNGResourceManager.Instance.GetString("NoShipmentMessage");
                case TripDownloadResultPack.TripDownloadResult.InternetConnectionProblem:
                default:
                    return LNGResourceManager.Instance.GetString("BackEndNotResponding");
            }
        }

        #region Memo View
        /// <summary>
        /// Dispatches memo list events on codes 41, 0, 42 and 20; any other code returns null
        /// rather than DoNothingResult.
        /// </summary>
        private LNGControllerResult ProcessMemoView(int what, object data)
        {
            if (what == 41)
            {
                return GetControllerResult(LNGControllerResult.ResultCode.FinishWithResult, "FabManualAddMemoClick", (int)TripDeliveryInfo.ScreenCode.LoadQuantity);
            }

            // Codes 0 and 20 share one rule: if the list was opened from the trip schedule, the
            // flag is cleared and control goes back there; otherwise code 0 goes to screen code 39
            // and code 20 to screen code 35.
            if (what == 0)
            {
                TripDeliveryInfo tdInfo = TripDeliveryInfo.Instance;
                if (tdInfo.isFromTripSchedule == true)
                {
                    tdInfo.isFromTripSchedule = false;
                    return GetControllerResult(LNGControllerResult.ResultCode.FinishWithResult, "Submit", (int)TripDeliveryInfo.ScreenCode.TripSchedule);
                }
                else
                {
                    return GetControllerResult(LNGControllerResult.ResultCode.FinishWithResult, "Submit",
                        39);
                }
            }

            if (what == 42)
            {
                // The payload must be a dictionary with itemId and action_flag; a value that is
                // not a boxed int becomes 0 through as int? ?? 0, and a non-dictionary payload
                // makes data_ null, so the indexer throws.
                Dictionary<string, object> data_ = data as Dictionary<string, object>;
                // GetMemoReplyLoad reads this MemoId when the reply screen loads, so it must be
                // set before navigating.
                TripDeliveryInfo.Instance.MemoId = data_["itemId"] as int? ?? 0;
                // An action_flag of 2, the value SaveMemo stores for memos it writes, opens
                // LoadQuantity; every other flag opens the reply screen.
                if ((data_["action_flag"] as int? ?? 0) == 2)
                {
                    return GetControllerResult(LNGControllerResult.ResultCode.FinishWithResult, "btnInfoClick", (int)TripDeliveryInfo.ScreenCode.LoadQuantity);
                }
                else
                {
                    return GetControllerResult(LNGControllerResult.ResultCode.FinishWithResult, "btnInfoClick",
                        (int)TripDeliveryInfo.ScreenCode.MemoReply);
                }
            }

            if (what == 20)
            {
                TripDeliveryInfo tdInfo = TripDeliveryInfo.Instance;
                if (tdInfo.isFromTripSchedule == true)
                {
                    tdInfo.isFromTripSchedule = false;
                    return GetControllerResult(LNGControllerResult.ResultCode.FinishWithResult, "Submit", (int)TripDeliveryInfo.ScreenCode.TripSchedule);
                }
                else
                {
                    return GetControllerResult(LNGControllerResult.ResultCode.FinishWithResult, "Submit",
                        35);
                }
            }

            return null;
        }
        #endregion

        #region Memo Reply
        /// <summary>
        /// Routes reply-screen events to the load, submit, phrase-selection and back handlers;
        /// unmatched codes return DoNothingResult.
        /// </summary>
        private LNGControllerResult ProcessMemoReply(int what, object data)
        {
            if (what == (int)ViewManager.RESPONSE_CODE.DATA_LOADED)
            {
                return GetMemoReplyLoad(what);
            }

            if (what == (int)ViewManager.RESPONSE_CODE.ON_SUBMIT_CLICKED)
            {
                return ProcessMemoReplyOnSubmit(data as Dictionary<string, object>);
            }

            if (what == (int)AndroidBindingManager.RESPONSE_CODE.ITEM_SELECTED)
            {
                return ProcessMemoReplyOnItemSelected(data as Dictionary<string, object>);
            }

            if (what == (int)AndroidBindingManager.RESPONSE_CODE.BACK_PRESSED)
            {
                return ProcessMemoReplyOnBackPressed(data as Dictionary<string, object>);
            }
            return LNGControllerResult.DoNothingResult;
        }

        /// <summary>
        /// Decides whether leaving the reply screen would lose edits by comparing the on-screen
        /// reply text, phrase and checkbox with the stored memo: any difference returns
        /// ShowMessage, none returns Completed.
        /// </summary>
        private LNGControllerResult ProcessMemoReplyOnBackPressed(Dictionary<string, object> data)
        {
            string selectedMemoPhrase = data["selectedMemoPhrase"] as string;
            string replayText = data["MemoReplyText"] as string;
            Draravo.LiMA_NG.Model.Memo memo = data["memo"] as Draravo.LiMA_NG.Model.Memo;
            bool checkedActioned = Convert.ToBoolean(data["ChkActioned"]);

            // The phrase id stays 0 when the placeholder is chosen or the phrase text is not
            // found, which matches a memo with no phrase, since GetMemoReplyLoad treats
            // memo_phrase_id 0 as none.
            int memoPhraseId = 0;
            int actionFlag = -1;
            if (!selectedMemoPhrase.Equals(LNGResourceManager.Instance.GetString("ChooseMemoPhrase"), StringComparison.OrdinalIgnoreCase))
            {
                Draravo.LiMA_NG.Model.MemoPhrase memoPhrase_data = dataAccessManager.GetMemoPhraseByPhrase(selectedMemoPhrase);
                if (memoPhrase_data != null)
                {
                    memoPhraseId = memoPhrase_data.id;
                }
            }

            // The checkbox maps only to 1 or 0, so a stored action_flag of 2 always counts as a
            // change.
            if (checkedActioned == true)
            {
                actionFlag = 1;
            }
            else
            {
                actionFlag = 0;
            }

            // String comparison uses value equality, so a null stored reply and an empty on-screen
            // text count as different.
            if ((replayText != memo.reply_description) || (memoPhraseId != memo.memo_phrase_id) || (actionFlag != memo.action_flag))
            {
                return GetControllerResult(LNGControllerResult.ResultCode.ShowMessage, null, null);
            }
            else
            {
                return GetControllerResult(LNGControllerResult.ResultCode.Completed, null, null);
            }
        }

        /// <summary>
        /// Appends the selected phrase to the reply text while loadCount counts selection events.
        /// With loadCount 0 nothing is appended and only the count is incremented; later selections
        /// append the phrase or return an error.
        /// </summary>
        private LNGControllerResult ProcessMemoReplyOnItemSelected(Dictionary<string, object> data)
        {
            string selectedMemoPhrase = data["selectedMemoPhrase"] as string;
            int loadCount = Convert.ToInt32(data["loadCount"]);
            string memoReplyText = data["MemoReplyText"] as string;

            List<string> lstMemoPhrase = new List<string>();
            lstMemoPhrase.Add(selectedMemoPhrase);

            if (loadCount != 0)
            {
                // Choosing the placeholder after the first event returns an error carrying the
                // unchanged text and the un-incremented count.
                if (selectedMemoPhrase.Equals(LNGResourceManager.Instance.GetString("ChooseMemoPhrase"), StringComparison.OrdinalIgnoreCase))
                {
                    return GetControllerResult(LNGControllerResult.ResultCode.ShowError, null, new Dictionary<string, object>
                    {
                        { "errMsgMemo", LNGResourceManager.Instance.GetString("ExceedReplyMemoPhraseLimit") },
                        { "loadCount", loadCount },
                        { "MemoReplyText", memoReplyText }
                    });
                }

                // A phrase is appended only if it fits within 255 characters in full. Example:
                // text of 250 characters and a 4-character phrase gives spacecharLen 5, so the
                // phrase is appended (254); a 6-character phrase returns the error with no
                // truncation. Text of exactly 255 or more skips appending and falls through to Ok.
                if (memoReplyText.Length <= 255)
                {
                    int replyMemoLength = memoReplyText.Length;
                    int spacecharLen = 255 - replyMemoLength;

                    if (spacecharLen > 0)
                    {
                        if (spacecharLen >= selectedMemoPhrase.Length)
                        {
                            memoReplyText += selectedMemoPhrase;
                        }
                        else
                        {
                            return GetControllerResult(LNGControllerResult.ResultCode.ShowError, null, new Dictionary<string, object>
                                {
                                    { "errMsgMemo", LNGResourceManager.Instance.GetString("ExceedReplyMemoPhraseLimit") },
                                    { "loadCount", loadCount },
                                    { "MemoReplyText", memoReplyText }
                                });
                        }
                    }
                }
            }

            // Reached only when no error was returned, so the count advances once per accepted
            // selection.
            loadCount++;

            return GetControllerResult(LNGControllerResult.ResultCode.Ok, null, new Dictionary<string, object>
            {
                { "loadCount", loadCount },
                { "MemoReplyText", memoReplyText }
            });
        }

        /// <summary>
        /// Writes the reply by building a fresh Memo that copies the loaded memo's id, trip,
        /// customer, subject, CRM number and description, then adds the current user, chosen
        /// phrase, reply text, actioned flag and a new timestamp.
        /// </summary>
        private LNGControllerResult ProcessMemoReplyOnSubmit(Dictionary<string, object> data)
        {
            Draravo.LiMA_NG.Model.Memo memo = data["memo"] as Draravo.LiMA_NG.Model.Memo;
            Draravo.LiMA_NG.Model.Memo memo_data = new Draravo.LiMA_NG.Model.Memo();

            memo_data.id = memo.id;
            memo_data.trip_id = memo.trip_id;
            UserDecriptor user = ConfigurationController.CurrentUser;
            memo_data.ng_user = user.userId;

            // ng_user_id is left at its default when no local user row matches the user id.
            Draravo.LiMA_NG.Model.NGUser ngUser = dataAccessManager.GetUserDatabyUserName(user.userId);

            if (ngUser != null)
            {
                memo_data.ng_user_id = ngUser.id;
            }

            memo_data.customer_id = memo.customer_id;
            memo_data.memo_subject = memo.memo_subject;
            memo_data.memo_subject_id = memo.memo_subject_id;
            memo_data.crm_activity_number = memo.crm_activity_number;

            string selectedMemoPhrase = data["selectedMemoPhrase"] as string;

            // When the placeholder is selected or the phrase is not found, memo_phrase_id keeps
            // its default value.
            if (!selectedMemoPhrase.Equals(LNGResourceManager.Instance.GetString("ChooseMemoPhrase"), StringComparison.OrdinalIgnoreCase))
            {
                Draravo.LiMA_NG.Model.MemoPhrase memoPhrase_data = dataAccessManager.GetMemoPhraseByPhrase(selectedMemoPhrase);
                if (memoPhrase_data != null)
                {
                    memo_data.memo_phrase_id = memoPhrase_data.id;
                }
            }

            memo_data.description = memo.description;
            // The timestamp uses DateTime.ToString with the current culture's format, so its text
            // form depends on device settings.
            memo_data.time_stamp = System.DateTime.Now.ToString();
            memo_data.reply_description = data["MemoReplyText"] as string;

            if (Convert.ToBoolean(data["ChkActioned"]))
            {
                memo_data.action_flag = 1;
            }
            else
            {
                memo_data.action_flag = 0;
            }

            // Keeping the loaded memo's id means the upsert writes to that memo's key instead of
            // adding a new id.
            dataAccessManager.UpsertMemo(memo_data);

            // Reloads the trip's memo cache so other screens reading tripMemoInfo see the new
            // reply.
            TripDeliveryInfo.Instance.tripMemoInfo = dataAccessManager.GetTripMemo(TripDeliveryInfo.Instance.TripId);

            return GetControllerResult(LNGControllerResult.ResultCode.Completed, null, null);
        }

        /// <summary>
        /// Builds the reply screen data for the memo whose id the memo view stored in MemoId; when
        /// no memo is found it returns OkResult with no data.
        /// </summary>
        private LNGControllerResult GetMemoReplyLoad(int what)
        {
            Dictionary<string, object> data = new Dictionary<string, object>();
            Draravo.LiMA_NG.Model.Memo memoInfo = dataAccessManager.GetMemoById(TripDeliveryInfo.Instance.MemoId);

            if (memoInfo != null)
            {
                data.Add("memo", memoInfo);

                data.Add("selectedMemoPhraseIndex", 0);
                data.Add("MemoReplyText", string.Empty);

                // The customer must resolve, because name1 and number are read from it with no
                // null check.
                Draravo.LiMA_NG.Model.Customer customer = dataAccessManager.GetCustomerInfoByID(memoInfo.customer_id);

                // The header text is "name1 - number", a blank line, then the memo description.
                StringBuilder sb = new StringBuilder();
                sb.AppendLine(string.Format("{0} - {1}", customer.name1, customer.number));
                sb.AppendLine();
                sb.AppendLine(memoInfo.description);

                string tvMemoDescription = sb.ToString();

                data.Add("tvMemoDescription", tvMemoDescription);
                List<string> lstMemoPhrase = new List<string>();
                lstMemoPhrase.Add(LNGResourceManager.Instance.GetString("ChooseMemoPhrase"));
                lstMemoPhrase.AddRange(dataAccessManager.GetMemoPhraseList());
                // OrderBy on a bool puts false before true, so the placeholder (whose key is
                // false) stays first and the rest sort alphabetically. Example: placeholder, "b",
                // "a" becomes placeholder, "a", "b".
                lstMemoPhrase = lstMemoPhrase.OrderBy(x => x != LNGResourceManager.Instance.GetString("ChooseMemoPhrase")).ThenBy(x => x).ToList();

                data.Add("lstMemoPhrase", lstMemoPhrase);

                if (memoInfo.memo_phrase_id != 0)
                {
                    Draravo.LiMA_NG.Model.MemoPhrase memoPhrase = dataAccessManager.GetMemoPhraseByID(memoInfo.memo_phrase_id);
                    // The index refers to the sorted list; FindIndex yields -1 if the stored
                    // phrase text is not listed, and the phrase record must exist because
                    // memo_phrase is read from it.
                    data["selectedMemoPhraseIndex"] = lstMemoPhrase.FindIndex(item => item == memoPhrase.memo_phrase);
                }

                if (!string.IsNullOrEmpty(memoInfo.reply_description))
                {
                    data["MemoReplyText"] = memoInfo.reply_description;
                }

                // The box is checked only when a reply already exists and action_flag is 1; a memo
                // with no reply always shows it unchecked.
                bool isActioned = false;
                if (!string.IsNullOrEmpty(memoInfo.reply_description))
                {
                    if (memoInfo.action_flag == 1)
                    {
                        isActioned = true;
                    }
                }

                data.Add("ChkActioned", isActioned);

                return GetControllerResult(LNGControllerResult.ResultCode.Ok, null, data);
            }
            else
            {
                return LNGControllerResult.OkResult;
            }
        }
        #endregion

        #region Memo Create
        /// <summary>
        /// Routes memo creation events: submit saves, code 37 handles phrase selection, back press
        /// decides whether to leave; other codes return null.
        /// </summary>
        private LNGControllerResult ProcessMemoCreate(int what, object data)
        {
            if (what == (int)ViewManager.RESPONSE_CODE.ON_SUBMIT_CLICKED)
            {
                return SaveMemo(data as Dictionary<string, object>);
            }

            if (what == 37)
            {
                return MemoPhrasespinnerItemSelected(data as Dictionary<string, object>);
            }

            if (what == (int)AndroidBindingManager.RESPONSE_CODE.BACK_PRESSED)
            {
                Dictionary<string, object> result = new Dictionary<string, object>();
                LNGControllerResult.ResultCode resultCode = LNGControllerResult.ResultCode.Ok;

                // An empty or non-string payload leaves directly, with Completed and the trip
                // schedule (clearing its flag) or main trip as target; non-empty text returns
                // ShowMessage with the ResetLoadQuantity prompt and the main trip as target.
                if (string.IsNullOrEmpty(data as string))
                {
                    TripDeliveryInfo tdInfo = TripDeliveryInfo.Instance;
                    if (tdInfo.isFromTripSchedule == true)
                    {
                        tdInfo.isFromTripSchedule = false;
                        result.Add("screenCodeTripDelivery", (int)TripDeliveryInfo.ScreenCode.TripSchedule);
                    }
                    else
                    {
                        result.Add("screenCodeTripDelivery", (int)TripDeliveryInfo.ScreenCode.MainTrip);
                    }

                    resultCode = LNGControllerResult.ResultCode.Completed;
                }
                else
                {
                    result.Add("screenCodeTripDelivery", (int)TripDeliveryInfo.ScreenCode.MainTrip);
                    result.Add("message", LNGResourceManager.Instance.GetString("ResetLoadQuantity"));
                    resultCode = LNGControllerResult.ResultCode.ShowMessage;
                }

                return GetControllerResult(resultCode, "OnBackPressed", result);
            }

            return null;
        }

        /// <summary>
        /// Appends the chosen phrase to the memo text within a 255-character limit, truncating it
        /// if needed. Example: text of 253 characters and a 5-character phrase gives spacecharLen
        /// 2, so only the first 2 characters are added, the text reaches 255 and ShowError is
        /// returned.
        /// </summary>
        private LNGControllerResult MemoPhrasespinnerItemSelected(Dictionary<string, object> data)
        {
            string selectedMemoPhrase = data["selectedMemoPhrase"] as string;
            string etMemoText = data["etMemoText"] as string;
            LNGControllerResult.ResultCode resultCode = LNGControllerResult.ResultCode.Ok;
            string actionResult = string.Empty;

            Dictionary<string, object> dataMemoPhrase = new Dictionary<string, object>();
            // When the spinner showed an error, an empty value is returned for that key so the
            // view clears it.
            if (!string.IsNullOrEmpty(data["errMsgMemoPhraseSpinner"] as string))
            {
                dataMemoPhrase.Add("errMsgMemoPhraseSpinner", string.Empty);
            }

            if (!selectedMemoPhrase.Equals(LNGResourceManager.Instance.GetString("ChooseMemoPhrase"), StringComparison.OrdinalIgnoreCase))
            {
                if (etMemoText.Length <= 255)
                {
                    // Added whenever the text is within the limit, even if nothing ends up
                    // appended.
                    dataMemoPhrase.Add("etMemoTextSetSelection", "T");

                    int spacecharLen = 255 - etMemoText.Length;
                    // At exactly 255 characters spacecharLen is 0, so no etMemoText key is
                    // returned and the result stays Ok.
                    if (spacecharLen > 0)
                    {
                        if (spacecharLen >= selectedMemoPhrase.Length)
                        {
                            etMemoText += selectedMemoPhrase;
                        }
                        else
                        {
                            etMemoText += selectedMemoPhrase.Substring(0, spacecharLen);
                            dataMemoPhrase.Add("errMessage", LNGResourceManager.Instance.GetString("ExceedReplyMemoPhraseLimit"));
                            resultCode = LNGControllerResult.ResultCode.ShowError;
                        }

                        dataMemoPhrase.Add("etMemoText", etMemoText);
                    }

                    dataMemoPhrase.Add("errMsgMemoText", string.Empty);
                }
                else
                {
                    dataMemoPhrase.Add("errMessage", LNGResourceManager.Instance.GetString("ExceedReplyMemoPhraseLimit"));
                    resultCode = LNGControllerResult.ResultCode.ShowError;
                }
            }

            // actionResult is never changed, so the action name is always empty.
            return GetControllerResult(resultCode, actionResult, dataMemoPhrase);
        }

        /// <summary>
        /// Builds and stores a memo from the create form, then returns Completed with the screen
        /// code to go back to.
        /// </summary>
        private LNGControllerResult SaveMemo(Dictionary<string, object> data)
        {
            int memoId = data["memo_id"] as int? ?? 0;
            int tripid = data["tripId"] as int? ?? 0;
            string selectedCustName = data["selectedCustName"] as string;
            int customerId = Convert.ToInt32(data["CustomerId"]);
            string selectedMemoSubject = data["selectedMemoSubject"] as string;
            int memoSubjectId = Convert.ToInt32(data["MemoSubjectId"]);
            string selectedMemoPhrase = data["selectedMemoPhrase"] as string;
            int memoPharseId = Convert.ToInt32(data["MemoPharseId"]);
            string etMemoText = data["etMemoText"] as string;

            Draravo.LiMA_NG.Model.Memo memoData = new Draravo.LiMA_NG.Model.Memo();

            // A memo_id of -1 marks a new memo, which takes the current primary key value for
            // "memo" plus 1; any other value reuses that id.
            if (memoId == -1)
            {
                memoData.id = dataAccessManager.GetPrimaryKeyValue("memo") + 1;
            }
            else
            {
                memoData.id = memoId;
            }

            memoData.trip_id = tripid;

            UserDecriptor user = ConfigurationController.CurrentUser;
            memoData.ng_user = user.userId;

            Draravo.LiMA_NG.Model.NGUser ngUser = dataAccessManager.GetUserDatabyUserName(user.userId);

            if (ngUser != null)
            {
                memoData.ng_user_id = ngUser.id;
            }

            // The customer id is 0 when the selected name, after removing leading whitespace,
            // equals the GeneralMemo resource text, the given id when positive, and -1 otherwise.
            // Example: a named customer sent with CustomerId 0 gets -1.
            if (selectedCustName.TrimStart() == LNGResourceManager.Instance.GetString("GeneralMemo"))
            {
                memoData.customer_id = 0;
            }
            else if (customerId > 0)
            {
                memoData.customer_id = customerId;
            }
            else
            {
                memoData.customer_id = -1;
            }

            // Subject code and id are left unset when the subject id does not resolve.
            Draravo.LiMA_NG.Model.MemoSubject memoSubject = dataAccessManager.GetMemoSubjectById(memoSubjectId);
            if (memoSubject != null)
            {
                memoData.memo_subject = memoSubject.memo_subject_code;
                memoData.memo_subject_id = memoSubject.id;
            }

            // A phrase id is stored only when a real phrase is selected and the id is positive.
            if (!selectedMemoPhrase.Equals(LNGResourceManager.Instance.GetString("ChooseMemoPhrase"), StringComparison.OrdinalIgnoreCase)
                && memoPharseId > 0)
            {
                memoData.memo_phrase_id = memoPharseId;
            }

            memoData.description = etMemoText;
            memoData.time_stamp = System.DateTime.Now.ToString();
            // The CRM activity number is the user id followed by the local time to the second, for
            // example the user id plus 14 digits; two saves by one user within the same second
            // give the same value.
            memoData.crm_activity_number = user.userId + DateTime.Now.ToString("yyyyMMddHHmmss");
            // Saving always clears the reply and sets action_flag 2, also when an existing id is
            // reused.
            memoData.reply_description = string.Empty;
            memoData.action_flag = 2;

            dataAccessManager.UpsertMemo(memoData);

            TripDeliveryInfo tdInfo = TripDeliveryInfo.Instance;
            // Reloads the memo cache for the trip id from the form, not TripDeliveryInfo.TripId.
            tdInfo.tripMemoInfo = dataAccessManager.GetTripMemo(tripid);
            int intKey = -1;
            if (tdInfo.isFromTripSchedule == true)
            {
                tdInfo.isFromTripSchedule = false;
                intKey = (int)TripDeliveryInfo.ScreenCode.TripSchedule;
            }
            else
            {
                intKey = (int)TripDeliveryInfo.ScreenCode.MainTrip;
            }

            return GetControllerResult(LNGControllerResult.ResultCode.Completed, "SaveMemo", intKey);
        }
        #endregion

        #region US Health Care
        /// <summary>
        /// Code 0 stores the submitted name/value pairs as delivery text lines and finishes with
        /// ok; back press finishes with back. Both paths clear the UK LifeLine, US health care and
        /// DIFOT flags and differ only in DifotDoneShowSignature.
        /// </summary>
        private LNGControllerResult ProcessUsHealthCare(int what, object data)
        {
            if (what == 0)
            {
                // The payload must be a Dictionary<string, string>; with no entries nothing is
                // written, but the flags are still updated and the screen finishes with ok.
                Dictionary<string, string> items = data as Dictionary<string, string>;
                if (items.Count != 0)
                {
                    // Ids are consecutive from the current key plus 1; for example, a key of 10
                    // and three entries gives ids 11, 12 and 13.
                    int deliveryTextId = GetPrimaryKeyValue("DeliveryText") + 1;
                    List<Draravo.LiMA_NG.Model.DeliveryText> deliveryText = new List<Draravo.LiMA_NG.Model.DeliveryText>();
                    foreach (KeyValuePair<string, string> item in items)
                    {
                        deliveryText.Add(GetDeliveryTextData(deliveryTextId, item.Key, item.Value));
                        deliveryTextId++;
                    }

                    // The delete uses the same delivery id, header id and line number that
                    // GetDeliveryTextData writes, and runs before the upsert.
                    dataAccessManager.DeleteDeliveryText(TripDeliveryInfo.Instance.DeliveryId, LNGResourceManager.Instance.GetString("DeliveryHeader"), "00010");
                    dataAccessManager.UpsertDeliveryText(deliveryText);
                }

                TripDeliveryInfo.Instance.ShowUkLifeLine = false;
                TripDeliveryInfo.Instance.ShowUsHealthCare = false;
                TripDeliveryInfo.Instance.ShowDifot = false;
                // True only after a submit, so the signature step follows; back press sets it
                // false.
                TripDeliveryInfo.Instance.DifotDoneShowSignature = true;
                return GetControllerResult(LNGControllerResult.ResultCode.FinishWithResult,
                    string.Empty,
                    ProcessFlowConstants.actionResultCode.ok);
            }

            if (what == (int)AndroidBindingManager.RESPONSE_CODE.BACK_PRESSED)
            {
                TripDeliveryInfo.Instance.ShowUkLifeLine = false;
                TripDeliveryInfo.Instance.ShowUsHealthCare = false;
                TripDeliveryInfo.Instance.ShowDifot = false;
                TripDeliveryInfo.Instance.DifotDoneShowSignature = false;
                return GetControllerResult(LNGControllerResult.ResultCode.FinishWithResult,
                    string.Empty,
                    ProcessFlowConstants.actionResultCode.back);
            }

            return LNGControllerResult.DoNothingResult;
        }

        /// <summary>
        /// Each row shares the delivery header id, language "EN", line number "00010" and tag "*";
        /// text_line joins name and value with one space, for example "Temp" and "OK" give "Temp
        /// OK".
        /// </summary>
        private Draravo.LiMA_NG.Model.DeliveryText GetDeliveryTextData(int id, string name, string value)
        {
            return new Draravo.LiMA_NG.Model.DeliveryText()
            {
                id = id,
                delivery_id = TripDeliveryInfo.Instance.DeliveryId,
                icc_text_id = LNGResourceManager.Instance.GetString("DeliveryHeader"),
                language_code = "EN",
                line_number = "00010",
                tag_column = "*",
                text_line = name + " " + value
            };
        }
        #endregion

        #region Life Line: United Kingdom
        /// <summary>
        /// Code 0 validates and stores the LifeLine form comment and its question responses, then
        /// finishes with ok; back press finishes with back and leaves ShowUkLifeLine true.
        /// </summary>
        private LNGControllerResult ProcessUkLifeLine(int what, object data)
        {
            if (what == 0)
            {
                var lifeLineItems = data as Dictionary<string, string>;
                // Both the "Comment" and "FormResponse" keys must be present, because the
                // dictionary indexer throws on a missing key.
                string Comment = lifeLineItems["Comment"];
                string formResponse = lifeLineItems["FormResponse"];

                // A response of "null" (any case) or exactly "false" shows a FillDetails toast and
                // saves nothing.
                if (string.Equals(formResponse, "null", StringComparison.OrdinalIgnoreCase) || formResponse.Equals("false"))
                {
                    return GetControllerResult(LNGControllerResult.ResultCode.ShowMessageInToast,
                        string.Empty,
                        LNGResourceManager.Instance.GetString("FillDetails"));
                }

                // An existing form for this delivery gets its comment updated; otherwise a new
                // form row is created with the current time.
                var formId = dataAccessManager.GetFormId(TripDeliveryInfo.Instance.DeliveryId, Convert.ToInt32(CommonBase.ConfigFormTypeCode.LifeLine), "", 0);
                if (formId > 0)
                {
                    dataAccessManager.UpdateConfigurableFormData(formId, Comment);
                }
                else
                {
                    dataAccessManager.ConfigurableFormData(Convert.ToInt32(CommonBase.ConfigFormTypeCode.LifeLine), TripDeliveryInfo.Instance.DeliveryId, Comment, DateTime.Now.ToString());
                }
                // The chained Replace calls remove quote and bracket marker sequences, then the
                // text is split on "}," into one string per answered question.
                List<string> formResponses = formResponse.Replace("\"", string.Empty).Replace("]Â§[", ",").Replace("[[", string.Empty).Replace("]]Â§", string.Empty).Replace("[", string.Empty).Split(new string[] { "}," }, StringSplitOptions.None).ToList();

                List<Draravo.LiMA_NG.Model.ConfigurableFormResponse> cFormResponse = new List<Draravo.LiMA_NG.Model.ConfigurableFormResponse>();
                for (int i = 0; i < formResponses.Count(); i++)
                {
                    // Each entry splits on commas into key:value fields, and Split(':')[1] takes
                    // the text between the first and second colon. Fields 0 and 1 give question
                    // and answer, the rest give label and value.
                    var responseItems = formResponses[i].Split(new char[] { ',' });
                    var _cFormResponse = new Draravo.LiMA_NG.Model.ConfigurableFormResponse();

                    _cFormResponse.question = Convert.ToString(responseItems[0].Split(new char[] { ':' })[1]);
                    _cFormResponse.answer = Convert.ToString(responseItems[1].Split(new char[] { ':' })[1]);
                    // For a new form the id comes from GetConfigurableFormId, which is called once
                    // per entry.
                    _cFormResponse.configurable_form_id = formId == 0 ? Convert.ToInt32(dataAccessManager.GetConfigurableFormId()) : formId;
                    _cFormResponse.language_code = CommonBase.LanguageCode.EN.ToString();
                    // Five fields mean the label itself contained a comma, so fields 2 and 3 are
                    // joined again. Example: "q:A","a:B","l:X","Y","v:Z" gives print_label "X,Y"
                    // and print_value "Z".
                    if (responseItems.Length == 5)
                    {
                        var groupedHeaderLabel = responseItems[2] + ',' + responseItems[3];
                        _cFormResponse.print_label = groupedHeaderLabel.Split(new char[] { ':' })[1];
                        _cFormResponse.print_value = Convert.ToString(responseItems[4].Split(new char[] { ':' })[1]);
                    }
                    else
                    {
                        _cFormResponse.print_label = Convert.ToString(responseItems[2].Split(new char[] { ':' })[1]);
                        _cFormResponse.print_value = Convert.ToString(responseItems[3].Split(new char[] { ':' })[1]);
                    }

                    cFormResponse.Add(_cFormResponse);
                }

                // A formId of 0 inserts the responses as new rows; any other value passes them
                // with formId to the update call.
                if (formId == 0)
                {
                    dataAccessManager.ConfigFormResponseData(cFormResponse);
                }
                else
                {
                    dataAccessManager.UpdateConfigFormResponseData(cFormResponse, formId);
                }

                TripDeliveryInfo.Instance.ShowUkLifeLine = false;
                TripDeliveryInfo.Instance.ShowDifot = false;
                TripDeliveryInfo.Instance.DifotDoneShowSignature = true;
                return GetControllerResult(LNGControllerResult.ResultCode.FinishWithResult,
                    string.Empty,
                    ProcessFlowConstants.actionResultCode.ok);
            }

            if (what == (int)AndroidBindingManager.RESPONSE_CODE.BACK_PRESSED)
            {
                // Back press sets ShowUkLifeLine true, unlike submit, and this handler never
                // changes ShowUsHealthCare.
                TripDeliveryInfo.Instance.ShowUkLifeLine = true;
                TripDeliveryInfo.Instance.ShowDifot = false;
                TripDeliveryInfo.Instance.DifotDoneShowSignature = false;
                return GetControllerResult(LNGControllerResult.ResultCode.FinishWithResult,
                    string.Empty,
                    ProcessFlowConstants.actionResultCode.back);
            }

            return LNGControllerResult.DoNothingResult;
        }
        #endregion

        #region Add Delivery
        /// <summary>
        /// VIEW_CREATED returns the current connectivity state under the CheckConnectivity action
        /// name, submit goes to the async ProcessAddDeliveryOnSubmit, and a message box answer goes
        /// to ProcessAddDeliveryDownload.
        /// </summary>
        private async Task<LNGControllerResult> ProcessAddDelivery(int what, object data)
        {
            if (what == (int)AndroidBindingManager.RESPONSE_CODE.VIEW_CREATED)
            {
                return GetControllerResult(LNGControllerResult.ResultCode.Ok, TripOwner.CheckConnectivity.ToString(), integrationManager.CheckForConnectivity());
            }

            if (what == (int)ViewManager.RESPONSE_CODE.ON_SUBMIT_CLICKED)
            {
                return await ProcessAddDeliveryOnSubmit(data as Dictionary<string, object>);
            }

            if (what == (int)AndroidBindingManager.RESPONSE_CODE.MESSAGEBOX_RESULT)
            {
                return ProcessAddDeliveryDownload(data as Dictionary<string, object>);
            }

            return LNGControllerResult.DoNothingResult;
        }

        /// <summary>
        /// Applies the direction answer to the controller's deliveryData. "Yes" makes it type "tr"
        /// with isReturn 1 and every planned item is_return 1; "No" makes it "ts" with 0. The
        /// records are written only when the type is empty or the opposite one, and any other
        /// answer changes nothing but still returns ok.
        /// </summary>
        private LNGControllerResult ProcessAddDeliveryDownload(Dictionary<string, object> data)
        {
            // Planned items are loaded before the answer is checked, but they are written only
            // when the delivery type changes.
            var dItemsPlanned = dataAccessManager.GetDeliveryItemPlannedByDeliveryId(deliveryData.id);

            if (data["AskForDirectionPopup"] as string == "Yes")
            {
                if (string.IsNullOrEmpty(deliveryData.delivery_type) || deliveryData.delivery_type.Equals("ts"))
                {
                    deliveryData.delivery_type = "tr";
                    deliveryData.isReturn = 1;
                    dataAccessManager.UpsertDelivery(deliveryData);

                    foreach (var item in dItemsPlanned)
                    {
                        item.is_return = 1;
                    }

                    dataAccessManager.UpsertDeliveryItemPlanned(dItemsPlanned);
                }

                // UpdateTripData(false) runs after a "Yes" or "No" answer even when the type
                // already matched and nothing was written.
                UpdateTripData(false);
            }
            else if (data["AskForDirectionPopup"] as string == "No")
            {
                if (string.IsNullOrEmpty(deliveryData.delivery_type) || deliveryData.delivery_type.Equals("tr"))
                {
                    deliveryData.delivery_type = "ts";
                    deliveryData.isReturn = 0;
                    dataAccessManager.UpsertDelivery(deliveryData);

                    foreach (var item in dItemsPlanned)
                    {
                        item.is_return = 0;
                    }

                    dataAccessManager.UpsertDeliveryItemPlanned(dItemsPlanned);
                }

                UpdateTripData(false);
            }

            // The result is always FinishWithResult with ok, whatever the answer was.
            return GetControllerResult(LNGControllerResult.ResultCode.FinishWithResult, null, new Dictionary<string, object> { { "Data", ProcessFlowConstants.actionResultCode.ok } });
        }

        #endregion
    }
}
