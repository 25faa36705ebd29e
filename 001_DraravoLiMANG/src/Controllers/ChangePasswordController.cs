/*
 * Drives a change-password screen. It checks the entered current, new and confirmation passwords,
 * then on submit sends the new password to the server. Only after the server answers "OK" does it
 * update the communicator's credentials and the stored user record. ValidateUserInput is the
 * checking step and ProcessUserEvent the action step. Both dispatch on the view index in who and
 * return an LNGControllerResult that tells the caller to show a message, cancel or finish, and
 * cases not handled here go to the base class defaults.
 */
using System;
using System.Collections.Generic;

using System.Threading.Tasks;
using Draravo.LiMA_NG.Business;
using Draravo.LiMA_NG.Common;
using Draravo.LiMA_NG.HardwareAbstraction;
using Draravo.LiMA_NG.Integration.Communication;

namespace Draravo.LiMA_NG.Controllers
{
    public class ChangePasswordController : LNGControllerBase
    {
        /// <summary>
        /// Compared against the who argument: ChangePassword is 0 and ValidatePasswordEntry is 1.
        /// </summary>
        public enum Views
        {
            ChangePassword = 0,
            ValidatePasswordEntry          
        }

        /// <summary>
        /// Compared against the what argument; only Submit and Cancel are acted on in this
        /// controller.
        /// </summary>
        public enum UserEvents
        {
            Submit = 0,
            Cancel,
            AnswerYes,
            AnswerNo
        }

        private CoreDeliveryProcess coreDeliveryProcess;
        private BusinessBase businessBase;

        private CoreBusinessProcessGenFive businessProcess;

        public ChangePasswordController()
        {
            coreDeliveryProcess = new CoreDeliveryProcess();
            businessBase = new BusinessBase();
            businessProcess = new CoreBusinessProcessGenFive();
        }

        public static ILNGController CreateInstance()
        {
            // Stores the new controller in the inherited static instance field, replacing any
            // earlier one, and returns it.
            instance = new ChangePasswordController();
            return instance;
        }

        /// <summary>
        /// Updates in the databse the credencials for a specifc user
        /// </summary>
        /// <param name="userId"></param>
        /// <param name="plantId"></param>
        /// <param name="pwd"></param>
        /// <param name="chgPwd"></param>
        /// <returns></returns>
        public async Task UpdateUserData(String userId, String plantId, String pwd, String chgPwd)
        {
            // The current user is set first and the stored record is updated afterwards; only the
            // password and the change-password value are supplied, and every other field argument
            // is null.
            ConfigurationManager.Instance.SetCurrentUser(userId, plantId, null);
            await ConfigurationManager.Instance.UpdateUserRecord(userId, null, null, pwd, null, null, null, chgPwd);  
        }

        /// <summary>
        ///  Reports if teh apps has connectivity with the server
        /// </summary>
        /// <returns>Returns true if connected with the server, false otherwise</returns>
        public bool CheckForConnectivity()
        {
            // Each call constructs its own CoreBusinessProcessGenFive rather than using the
            // businessProcess field.
            CoreBusinessProcessGenFive coreBusinessProcess = new CoreBusinessProcessGenFive();
            return coreBusinessProcess.CheckForConnectivity();
        }

        /// <summary>
        /// Determines whether user must change password.
        /// </summary>
        /// <returns><c>true</c> if this instance is change password required; otherwise, <c>false</c>.</returns>
        public bool IsChangePasswordRequired()
        {
            // Reads the flag from whichever user ConfigurationManager currently holds, so the
            // answer depends on the last SetCurrentUser call.
            return ConfigurationManager.Instance.CurrentUser.MustChangePassword;
        }

        #region implement LNGControllerBase methods

        public override Task<object> GetModel(object key)
        {
            return null;
        }

        public override async Task<LNGControllerResult> ProcessUserEvent(int who, int what, object data)
        {
            // Only events from the ChangePassword view are handled here; ValidatePasswordEntry and
            // any other view go to the default handler.
            if (who == (int)Views.ChangePassword)
            {
                return await ProcessChangePassword(what, data);
            }

            return ProcessUserEventDefault(who, what, data);
        }

        private async Task<LNGControllerResult> ProcessChangePassword(int what, object data)
        {
            if (what == (int)UserEvents.Submit)
            {
                // A Submit whose data is not a ChangePasswordPack falls through to the exception
                // at the end of the method.
                if (data is ChangePasswordPack)
                {
                    var args = data as ChangePasswordPack;

                    // Connectivity is checked before the server is contacted; when it fails, the
                    // user gets the connection error text and nothing is changed locally or
                    // remotely.
                    if (CheckForConnectivity())
                    {
                        try
                        {
                            // The server reply decides the outcome. "OK" in any letter case means
                            // success, "NOK" means the password was rejected as already used, and
                            // any other text is shown inside the failure message. A null reply
                            // would throw on Equals and be reported by the general catch below.
                            String res = await ServerManagerFactory.Instance.Manager.UpdateUserPassword(args.New);
                            if (res.Equals("OK", StringComparison.CurrentCultureIgnoreCase))
                            {
                                // Local state changes only after the server accepted the password.
                                // First the communicator gets the new credentials, then the stored
                                // user record is written with "0" as the change-password value,
                                // and finally the login-flow flag is cleared.
                                UserDecriptor ud = ConfigurationManager.Instance.CurrentUser;
                                Communicator.Instance.SetUser(ud.userId, args.New);
                                await UpdateUserData(ud.userId, ud.plantId, args.New, "0");
                                CommonBase.IsLoginFlowPath = false;
                                return new LNGControllerResult { Result = LNGControllerResult.ResultCode.FinishWithResult, Owner = "Submit", Data = ProcessFlowConstants.actionResultCode.Normal };
                            }
                            else
                            {
                                if (res.Equals("NOK", StringComparison.CurrentCultureIgnoreCase))
                                {
                                    return new LNGControllerResult { Result = LNGControllerResult.ResultCode.ShowMessage, Data = LNGResourceManager.Instance.GetString("PasswordInHistory") };
                                }
                                return new LNGControllerResult { Result = LNGControllerResult.ResultCode.ShowMessage, Data = "Password update failed with answer [" + res + "]" };
                            }

                        }
                        catch (ProtocolException pe)
                        {
                            // A disabled login maps to the localized authentication error; any
                            // other protocol reason is shown with the exception type and message.
                            var reason = pe.ExceptionReason;
                            if (reason.Equals(ProtocolException.Reason.LOGINHASBEENDISABLED))
                            {
                                return new LNGControllerResult { Result = LNGControllerResult.ResultCode.ShowMessage, Data = LNGResourceManager.Instance.GetString("AuthenticationError") };
                            }

                            return new LNGControllerResult { Result = LNGControllerResult.ResultCode.ShowMessage, Data = "Exception [" + pe.GetType().ToString() + "] with message [" + pe.Message + "]" };
                        }
                        catch (Exception e)
                        {
                            // Any other failure, including one raised by the local updates after
                            // an "OK" reply, is turned into a message result instead of being
                            // rethrown.
                            return new LNGControllerResult { Result = LNGControllerResult.ResultCode.ShowMessage, Data = "Exception [" + e.GetType().ToString() + "] with message [" + e.Message + "]" };
                        }
                    }
                    else
                    {
                        return new LNGControllerResult { Result = LNGControllerResult.ResultCode.ShowMessage, Data = LNGResourceManager.Instance.GetString("InternetConnectionErrMsg") };
                    }
                }
            }
            else
            {
                if (what == (int)UserEvents.Cancel)
                {
                    // Cancel builds a two-line text: the ChangePassword string, then the policy
                    // string with the allowed special characters filled in.
                    string errMsg = LNGResourceManager.Instance.GetString("ChangePassword");
                    string pwdCheck = string.Format(LNGResourceManager.Instance.GetString("PwdLengthCheck"), "'!?@#$%&_-'");

                    // A fresh LoginController decides the outcome. If a change is still required,
                    // a Cancel result carries the message above; otherwise the flow finishes
                    // normally with owner "Cancel".
                    if (new LoginController().IsChangePasswordRequired())
                        return new LNGControllerResult { Result = LNGControllerResult.ResultCode.Cancel, Data = string.Format(@"{0}." + System.Environment.NewLine + @"{1}", errMsg, pwdCheck) };
                    else
                        return new LNGControllerResult { Result = LNGControllerResult.ResultCode.FinishWithResult, Owner = "Cancel", Data = ProcessFlowConstants.actionResultCode.Normal };
                }
            }

            // Reached for events other than Submit and Cancel, and for a Submit without a
            // ChangePasswordPack.
            throw new System.InvalidCastException(string.Format("Unknown user event [{0}]", what));
        }

        public override LNGControllerResult ValidateUserInput(int who, object what)
        {
            if (who == (int)Views.ChangePassword)
            {
                if (what is ChangePasswordPack)
                {
                    var args = what as ChangePasswordPack;
                    var user = ConfigurationController.CurrentUser;

                    // The checks run in a fixed order and return at the first failure, with Owner
                    // naming the field to flag. The current password must be filled and match the
                    // stored one, the new one filled and differ from the current, the confirmation
                    // filled and equal to the new, and finally the policy must pass. Example:
                    // current "Abcdef1!" and new "Abcdef1!" stop at the history check.
                    if (string.IsNullOrEmpty(args.Current))
                    {
                        return new LNGControllerResult { Result = LNGControllerResult.ResultCode.ShowMessage, Owner = "CurrentPassword", Data = LNGResourceManager.Instance.GetString("CurrentPasswordErrorMsg") };
                    }

                    // string.Equals here is ordinal and case-sensitive, so "secret" and "Secret"
                    // count as different.
                    if (!user.userpwd.Equals(args.Current))
                    {
                        return new LNGControllerResult { Result = LNGControllerResult.ResultCode.ShowMessage, Owner = "CurrentPassword", Data = LNGResourceManager.Instance.GetString("WrongCurrentPasswordErrorMsg") };
                    }

                    if (string.IsNullOrEmpty(args.New))
                    {
                        return new LNGControllerResult { Result = LNGControllerResult.ResultCode.ShowMessage, Owner = "NewPassword", Data = LNGResourceManager.Instance.GetString("NewPasswordErrorMsg") };
                    }

                    if (args.Current.Equals(args.New))
                    {
                        return new LNGControllerResult { Result = LNGControllerResult.ResultCode.ShowMessage, Owner = "NewPassword", Data = LNGResourceManager.Instance.GetString("PasswordInHistory") };
                    }

                    if (string.IsNullOrEmpty(args.Confirm))
                    {
                        return new LNGControllerResult { Result = LNGControllerResult.ResultCode.ShowMessage, Owner = "ConfirmPassword", Data = LNGResourceManager.Instance.GetString("ConfirmPasswordErrorMsg") };
                    }

                    if (!args.New.Equals(args.Confirm))
                    {
                        return new LNGControllerResult { Result = LNGControllerResult.ResultCode.ShowMessage, Owner = "ConfirmPassword", Data = LNGResourceManager.Instance.GetString("PasswordMismatchErrorMsg") };
                    }

                    if (!PasswordPolicyCheck(args.New))
                    {
                        return new LNGControllerResult { Result = LNGControllerResult.ResultCode.ShowMessage, Owner = "NewPassword", Data = string.Format(LNGResourceManager.Instance.GetString("PwdLengthCheck"), "'!?@#$%&_-'") };
                    }

                    return LNGControllerResult.OkResult;
                }
            }
            else if (who == (int)Views.ValidatePasswordEntry)
            {
                if (what is ChangePasswordPack)
                {
                    // This view checks only the Current field against the policy, yet reports a
                    // failure under the NewPassword owner.
                    if (!PasswordPolicyCheck((what as ChangePasswordPack).Current))
                    {
                        return new LNGControllerResult { Result = LNGControllerResult.ResultCode.ShowMessage, Owner = "NewPassword", Data = string.Format(LNGResourceManager.Instance.GetString("PwdLengthCheck"), "'!?@#$%&_-'") };
                    }
                    return LNGControllerResult.OkResult;
                }
            }

            // Other views, or data that is not a ChangePasswordPack, are passed to the base
            // default.
            return ValidateUserInputDefault(who, what);
        }

        public override async Task<Dictionary<string, object>> GetInteractionData(object data, int who = 0, int what = 0)
        {
            return null;
        }

        #endregion      

        #region Utilities

        public static bool PasswordPolicyCheck(string password)
        {
            // The lookaheads require at least one digit, one lowercase letter, one uppercase
            // letter and one of the listed special characters. The .{8,100} part requires at least
            // eight characters, and because the pattern is not anchored, longer strings still
            // match. Example: "Passw0rd!" passes, while "passw0rd!" fails for lack of an uppercase
            // letter.
            string pattern = @"((?=.*\d)(?=.*[a-z])(?=.*[A-Z])(?=.*[!?@#\&$\%\-_]).{8,100})";
            // Regex.IsMatch throws ArgumentNullException for a null input, so callers must pass a
            // non-null string.
            return System.Text.RegularExpressions.Regex.IsMatch(password, pattern);
        }

        #endregion

        protected override String GetName()
        {
            return "ChangePasswordController";
        }
    }
}
