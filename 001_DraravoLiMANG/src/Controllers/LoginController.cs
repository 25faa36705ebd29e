#region "Directives"

using System;
using System.Collections.Generic;
using System.Linq;

using Android.App;
using Android.Content;

using Java.IO;
using Java.Util;

using Draravo.LiMA_NG.Business;
using Draravo.LiMA_NG.Business.DataObjects;
using Draravo.LiMA_NG.Business.Others;
using Draravo.LiMA_NG.Business.Transaction;
using Draravo.LiMA_NG.Common;
using Draravo.LiMA_NG.Database;
using Draravo.LiMA_NG.DataAccess;
using Draravo.LiMA_NG.Integration.Communication;
using Draravo.LiMA_NG.Model;

using static Draravo.LiMA_NG.Database.DatabaseManager;
using Product = Draravo.LiMA_NG.Business.DataObjects.Product;

#endregion //"Directives"

namespace Draravo.LiMA_NG.Controllers
{
    /// <summary>
    /// class for login view action
    /// </summary>
    public class LoginController : LNGControllerBase
    {
        #region "Private constants"

        /// <summary>
        /// Interaction owner ID used while offering to upload the pending transactions after change user login
        /// </summary>
        private const string ownerIDUploadDeliveryConfirm = "UploadDeliveryConfirm";

        /// <summary>
        /// Interaction owner ID used while asking to delete the pending transactions after change user login
        /// </summary>
        private const string ownerIDDeleteDeliveryConfirm = "DeleteDeliveryConfirm";

        /// <summary>
        /// Interaction owner ID used when asking for password change
        /// </summary>
        private const string ownerIDChangePasswordConfirm = "ChangePasswordConfirm";

        /// <summary>
        /// interaction owner ID used whne Local databse update is failed
        /// </summary>
        private const string ownerIDLocalDatabaseUpdateFailed = "LocalDatabaseUpdateFailed";

        /// <summary>
        /// Interaction owner ID used whne user used the old db that is downloaded from the Server Floder for Test Sync
        /// </summary>
        private const string ownerIDNewerDataBaseVersionFound = "NewerDataBaseVersionFound";

        /// <summary>
        /// Interaction owner ID used whne user used the recently updated apk
        /// </summary>
        private const string ownerIDOlderDataBaseVersionFound = "OlderDataBaseVersionFound";

        /// <summary>
        /// Interaction owner ID used whne user used the recently updated apk
        /// </summary>
        private const string ownerIDCanNotReadDBVersion = "CanNotReadDBVersion";

        /// <summary>
        /// Interaction owner ID used when finishing and removing the task
        /// </summary>
        private const string ownerIDFinishAndRemoveTask = "FinishAndRemoveTask";
#endregion //"Private constants"

        #region "ControllerBase overridings"

        /// <summary>
        /// Applicable constant values for LNGControllerResult.Result variable for login action 
        /// </summary>
        public enum UserEvents
        {
            /// <summary>
            /// User has applied the login action - Login Button press
            /// </summary>
            Login = 0,

            /// <summary>
            /// User answer - Yes
            /// </summary>
            AnswerYes = 1,

            /// <summary>
            /// User answer - No
            /// </summary>
            AnswerNo = 2,

            /// <summary>
            /// User answer - OK
            /// </summary>
            AnswerOK = 3,

            /// <summary>
            /// Any of the item has been selected in a list choice control
            /// </summary>
            SpinnerItemSelected = 4,

            /// <summary>
            /// Notification to start synchronization process
            /// </summary>
            Synchronization = 5
        }

        /// <summary>
        /// Enum defining all the views supported by this controller
        /// </summary>
        public enum Views
        {
            /// <summary>
            /// Login view
            /// </summary>
            Login
        } //end of enum Views

        /// <summary>
        /// Credentials supplied by the user for the current login
        /// </summary>
        private UserCredentialsPack Credentials { get; set; }

        /// <summary>
        /// Local database file
        /// </summary>
        Java.IO.File ngDBFile;

        /// <summary>
        /// Create a new login controller and register it as the current instance
        /// </summary>
        /// <returns>the created controller</returns>
        public static ILNGController CreateInstance()
        {
            var loginController = new LoginController();
            // The created controller also becomes the shared instance held by the base class.
            instance = loginController;

            return loginController;
        }

        #endregion //"ControllerBase overridings"

        #region "Private methodes"

        /// <summary>
        /// Check whether login values matches with website User Table
        /// </summary>
        /// <param name="userId"></param>
        /// <param name="plantId"></param>
        /// <param name="pwd"></param>
        /// <returns>true: success, false: fail</returns>
        private bool ValidateUserLogin(string userId, string plantId, string pwd)
        {
            UserDecriptor currentUser = Draravo.LiMA_NG.Business.ConfigurationManager.Instance.CurrentUser;

            // For the Impress backend the plant is not compared, so only user ID and password must
            // match. The user ID is compared ignoring case and the password exactly.
            if (ConfigurationManager.Instance.ConfiguredBackendType.IsImpress)
                return currentUser.userId.Equals(userId, StringComparison.OrdinalIgnoreCase) &&
                    string.Equals(currentUser.userpwd, pwd, StringComparison.Ordinal);

            return currentUser.userId.Equals(userId, StringComparison.OrdinalIgnoreCase) &&
                string.Equals(currentUser.userpwd, pwd, StringComparison.Ordinal) &&
                currentUser.plantId.Equals(plantId, StringComparison.OrdinalIgnoreCase);
        } //end of ValidateUserLogin

        /// <summary>
        /// Check the value of MustChangePassword key on UserDecriptor object
        /// </summary>
        /// <returns>true if the password change is required, otherewise false</returns>
        public bool IsChangePasswordRequired()
        {
            return ConfigurationManager.Instance.CurrentUser.MustChangePassword;
        } //end of IsChangePasswordRequired
        
        #endregion //"Private methodes"

        #region "User event processing"

        /// <summary>
        /// Get the model for the view
        /// </summary>
        /// <param name="key">If any required</param>
        /// <returns>task that returns the model</returns>
        public override System.Threading.Tasks.Task<object>
        GetModel(object key)
        {
            return null;
        } //end of GetModel                

        /// <summary>
        /// Process the user event
        /// </summary>
        /// <param name="who">event source ID</param>
        /// <param name="what">Event type</param>
        /// <param name="data">Any event data</param>
        /// <returns>Tasl to operate the event</returns>
        public override async System.Threading.Tasks.Task<LNGControllerResult>
        ProcessUserEvent(int who, int what, object data)
        {
            NGLog.Logger().Information(string.Format("User event senderID={0} eventID={1}", who, what));

            //process the event generated by Login view
            if (who == (int)LoginController.Views.Login)
            {
                try
                {
                    // Every exception from the login flow is turned into a ShowError result here.
                    // That includes unrecognised events and a missing default language, and the
                    // text shown is the exception type and message.
                    return await ProcessLogin(what, data);
                } //end of try
                catch (Exception ex)
                {
                    NGLog.Logger().Error(ex, "Exception while processing event from Login view");

                    LNGControllerResult lngContrlRes = new LNGControllerResult();
                    lngContrlRes.Result = LNGControllerResult.ResultCode.ShowError;
                    lngContrlRes.Data = "Exception [" + ex.GetType().ToString() + "] with message [" + ex.Message + "]";
                    return lngContrlRes;
                } //end of catch
            } //end of if - User events for Login view
            else
            {
                // Events from any other view go to the base class handling.
                return ProcessUserEventDefault(who, what, data);
            }
        } //end of ProcessUserEvent

        /// <summary>
        /// Process the login action and do the necessary computation
        /// </summary>
        /// <param name="what">Event type defined in UserEvents enum</param>
        /// <param name="data">Any data</param>
        /// <returns>Tasl to operate the event</returns>
        private async System.Threading.Tasks.Task<LNGControllerResult>
        ProcessLogin(int what, object data)
        {
            //user login
            if (what == (int)UserEvents.Login)
            {
                if (data is UserCredentialsPack)
                {
                    try
                    {
                        FireProgressUpdate(LNGResourceManager.Instance.GetString("waitMsg"));
                        // The credentials are kept in the controller so that later Yes/No/OK
                        // answers can re-run the login with the same values.
                        Credentials = data as UserCredentialsPack;
                        UserDecriptor lastUser = ConfigurationManager.Instance.CurrentUser;

                        //user login time
                        NGLog.Logger().Information("User login ID: [" + Credentials.UserID + "] plant [" + Credentials.Plant + "]. Last logged in user [" + lastUser.userId + "] plant [" + lastUser.plantId + "]");

                        File dir = LNGFileManager.Instance.GetDirectoryPath("DB");
#pragma warning disable CA1416 // This call site is reachable on all platforms. 'File.File(string?)' is unsupported on: 'ios', 'maccatalyst', 'tvos'
                        // This path must match the one built in InitializeLocalDatabase. ngDBFile
                        // is set only here, and RecreateDataBase deletes this file, so a Login
                        // event must have run before any recreate.
                        ngDBFile = new File(dir.AbsolutePath + "/ng_global.db");
#pragma warning restore CA1416 // This call site is reachable on all platforms. 'File.File(string?)' is unsupported on: 'ios', 'maccatalyst', 'tvos'

                        //if there is no local ng_global.db local database
                        if (!ngDBFile.Exists())
                        {
                            #region "Do initial login if LOCAL DB is not existing"

                            // Without a local database there is no offline path: login needs a
                            // connection so the database can be created and populated.
                            if (BusinessBase.IsDeviceOnline)
                            {
                                LNGControllerResult userLoginResult = await DoOnlineUserLogin(lastUser);

                                if (userLoginResult.Result == LNGControllerResult.ResultCode.Ok)
                                {
                                    FireProgressUpdate(LNGResourceManager.Instance.GetString("InitializeLocalDatabase"));

                                    LNGControllerResult deviceSettingResult = await GetDeviceSetting();

                                    //if online login validation and device setting retrieval are successful, fire local database initialization and proceed further
                                    if (deviceSettingResult.Result == LNGControllerResult.ResultCode.Ok)
                                    {
                                        //firing db Initialization
                                        LNGControllerResult localDBInitResult = await InitializeLocalDatabase(DatabaseManager.InitializationOptions.Recreate);

                                        if (localDBInitResult.Result != LNGControllerResult.ResultCode.OK)
                                            return localDBInitResult;
                                    } //end of if - Failed to get device setting
                                    else
                                        return deviceSettingResult; //return with appropriate error message
                                } //end of if -  Failed to perform user login
                                else
                                    return userLoginResult; //return with appropriate error message
                            }
                            else
                            {
                                //no connection -> no local database available -> cannot be used
                                NGLog.Logger().Warning("No connection detected -> user athentication not possible");
                                return new LNGControllerResult() { Result = LNGControllerResult.ResultCode.ShowError, Data = LNGResourceManager.Instance.GetString("InternetConnectionErrMsg") };
                            } //end of else - No connection detected to server
                            #endregion //"Do initial login if LOCAL DB is not existing"
                        } //end of if - No local ng_global.db is existing
                        else
                        {
                            #region "Do initial login if LOCAL DB is existing"

                            // Update the CypherCode from Shared preferences
                            CommonBase.UpdateCypherPragma();

                            // Device settings are fetched again only when the licence value, the
                            // database key or the template is empty. Preferences that are missing
                            // or were saved empty both count. When all three are present, the
                            // local database is opened with the stored values without contacting
                            // the server.
                            if (String.IsNullOrEmpty(CommonBase.Cypher_Pragma) || String.IsNullOrEmpty(CommonBase.Cypher_DB)
                                               || String.IsNullOrEmpty(CommonBase.Template))
                            {
                                LNGControllerResult userLoginResult = await DoOnlineUserLogin(lastUser);

                                if (userLoginResult.Result == LNGControllerResult.ResultCode.Ok)
                                {
                                    //if user login is successful, fire settings retrieval
                                    LNGControllerResult deviceSettingResult = await GetDeviceSetting();
                                    //if failed to get device setting
                                    if (deviceSettingResult.Result != LNGControllerResult.ResultCode.OK && deviceSettingResult.Result != LNGControllerResult.ResultCode.DoNothing)
                                    {
                                        //return with appropriate error message
                                        return deviceSettingResult;
                                    } //end of else if - Failed to get device setting
                                } //end of if - User login successful
                                else
                                {
                                    //return with appropriate error message
                                    return userLoginResult;
                                } //end of else - User login failed

                            }

                            //intialize local database
                            LNGControllerResult localDBInitResult = await InitializeLocalDatabase();

                            if (localDBInitResult.Result != LNGControllerResult.ResultCode.OK)
                                return localDBInitResult;      //return with appropriate error message

                            #endregion //"Do initial login if LOCAL DB is existing"
                        }

                        //Lookup and initialize the default configuration files if required
                        await InitializationConfigurations();
                        

                        #region "Do actual login after initial login has been performed"

                        // At this point the local database is open. Any online login already done
                        // above has set the current user to the entered credentials.
                        return await ProcessNGUserLogin(lastUser);

                        #endregion //"Do actual login after initial login has been performed"

                    } //end of try
                    finally
                    {
                        // Clears the progress message on every exit, including early returns and
                        // exceptions.
                        FireProgressUpdate(null);
                    } //end of finally
                }
                else
                    throw new InvalidOperationException("Invalid data supplied for user login!");
            } //end of if - Login button pressed

            //user answered YES
            if (what == (int)UserEvents.AnswerYes)
            {
                //check to which question the user has answered - Yes to upload the pending transactions
                if (data is string)
                {
                    string confirmationIdYes = data as string;

                    if (confirmationIdYes.Equals(ownerIDUploadDeliveryConfirm))
                    {
                        // The upload goes ahead only when the configured current user already has
                        // the entered user ID. Otherwise the Yes answer is ignored with DoNothing
                        // and no upload or re-login happens.
                        if (Credentials.UserID == ConfigurationManager.Instance.CurrentUser.userId)
                        {
                            NGLog.Logger().Information("User has chosen to upload the pending transactions");

                            if (BusinessBase.IsDeviceOnline)
                            {
                                //Upload all the transaction to server
                                NGLog.Logger().Information("Uploading pending transactions..");

                                try
                                {
                                    FireProgressUpdate(LNGResourceManager.Instance.GetString("TransactionsUploading"));

                                    IServerManager sm = ServerManagerFactory.Instance.Manager;

                                    TransactionsUploadResult result = await sm.UploadTransactions();

                                    await sm.ProcessTransactionUploadResult(result, true);

                                    // Transactions still present after processing the upload
                                    // result means some were not accepted. The user is then asked
                                    // whether to delete them instead of logging in again.
                                    if (await BusinessBase.TransactionExist())
                                        return new LNGControllerResult() { Result = LNGControllerResult.ResultCode.ShowQuestion, Data = LNGResourceManager.Instance.GetString("DeleteDeliveryMsg"), Owner = ownerIDDeleteDeliveryConfirm };
                                } //end of try
                                catch (Exception exc)
                                {
                                    NGLog.Logger().Error(exc, "Exception while uploading pending transactions");
                                    return new LNGControllerResult() { Result = LNGControllerResult.ResultCode.ShowMessage, Data = "Exception while uploading pending transactions" };
                                } //end of catch
                                finally
                                {
                                    FireProgressUpdate(null);
                                } //end of finally

                                //Success
                                NGLog.Logger().Information("Pending transactions uploaded");

                                //Indicate the caller to process the login again
                                return await ProcessUserEvent((int)Views.Login, (int)UserEvents.Login, Credentials);
                            } //end of if - online
                            else
                            {
                                //no connection -> cannot do anything
                                NGLog.Logger().Warning("No connection available - the pending transactions cannot be uploaded");
                                return new LNGControllerResult() { Result = LNGControllerResult.ResultCode.ShowMessage, Data = LNGResourceManager.Instance.GetString("InternetConnectionErrMsg") };
                            } //end of else - offline
                        } //end of if - Credential userid matches with current userid
                        else
                            return new LNGControllerResult() { Result = LNGControllerResult.ResultCode.DoNothing };
                    } //end of if - Transaction upload confirmation response

                    if (confirmationIdYes.Equals(ownerIDDeleteDeliveryConfirm))
                    {
                        NGLog.Logger().Warning("Deleting pending transactions!");
                        try
                        {
                            // Pending transactions are deleted first, then the configurable form
                            // type, then the in-memory trip and single delivery info. A failure at
                            // any step reports an error and skips the re-login.
                            new BusinessBase().DeleteTransactions();
                            //to udpdate timestamp on configurable form delete
                            await CoreDeliveryProcess.DeleteConfigurableFormType();

                            TripDeliveryInfo.Instance.ClearInfo();
                            SingleDeliveryInfo.Instance.ClearInfo();
                        } //end of try
                        catch (Exception exc)
                        {
                            NGLog.Logger().Error(exc, "Exception while deleting pending transactions");
                            return new LNGControllerResult() { Result = LNGControllerResult.ResultCode.ShowMessage, Data = "Exception while deleting pending transactions" };
                        } //end of catch
                        //Success

                        NGLog.Logger().Warning("Pending transactions deleted!");
                        //Indicate the caller to process the login again
                        return await ProcessUserEvent((int)Views.Login, (int)UserEvents.Login, Credentials);
                    } //end of if - Transaction deletion confirmation response

                    // This answer is also generated internally by InitializeLocalDatabase, not
                    // only by the user.
                    if (confirmationIdYes.Equals(ownerIDNewerDataBaseVersionFound))
                    {
                        NGLog.Logger().Warning("Re-creating the local database because of Newer DataBase Version Found");
                        return await RecreateDataBase();
                    }

                    if (confirmationIdYes.Equals(ownerIDOlderDataBaseVersionFound))
                    {
                        NGLog.Logger().Warning("Upgrade DB tables because of OlderDataBaseVersionFound");
                        LNGControllerResult result = await InitializeLocalDatabase(InitializationOptions.Upgrade);
                        // A failed upgrade is shown with ownerIDLocalDatabaseUpdateFailed. The
                        // user's OK then leads to recreating the database.
                        if (result.Owner == ownerIDLocalDatabaseUpdateFailed)
                        {
                            return new LNGControllerResult() { Result = LNGControllerResult.ResultCode.ShowMessageAndWaitForOK, Owner = ownerIDLocalDatabaseUpdateFailed, Data = LNGResourceManager.Instance.GetString(ownerIDLocalDatabaseUpdateFailed) }; //return with appropriate error message
                        }
                        else if (result.Result != LNGControllerResult.ResultCode.OK)
                        {
                            return result;
                        }

                        NGLog.Logger().Information("Upgraded database sucessfully");

                        //Lookup and initialize the default configuration files if required
                        await InitializationConfigurations();

                        // The current user is read after the upgrade so that ProcessNGUserLogin
                        // compares the entered ID with it.
                        UserDecriptor lastUser = ConfigurationManager.Instance.CurrentUser;

                        return await ProcessNGUserLogin(lastUser);
                    }
                } //end of if - Any data is supplied
            } //end of if - User answered YES

            //User answered No
            if (what == (int)UserEvents.AnswerNo)
            {
                if (data is string)
                {
                    string confirmationIdNo = data as string;

                    if (confirmationIdNo.Equals(ownerIDUploadDeliveryConfirm))
                    {
                        NGLog.Logger().Warning("User chosen not to upload pending transactions! Ask whether to delete the transactions");
                        return new LNGControllerResult() { Result = LNGControllerResult.ResultCode.ShowQuestion, Data = LNGResourceManager.Instance.GetString("DeleteDeliveryMsg"), Owner = ownerIDDeleteDeliveryConfirm };
                    } //end of if - Changed login user and now asking to Upload transactions

                    if (confirmationIdNo.Equals(ownerIDDeleteDeliveryConfirm))
                    {
                        NGLog.Logger().Information("User decided not to delete pending transactions. Login process cancelled");
                        // Declining deletion cancels the login. The pending transactions stay in
                        // place.
                        return LNGControllerResult.DoNothingResult;
                    } //end of if - Changed login user and now asking to Delete transactions
                } //end of if - Any data is supplied
            } //end of if - User clicked No

            //Change password confirmation or on clicking ok button of login error
            if (what == (int)UserEvents.AnswerOK)
            {
                if (data is string)
                {
                    string confirmationIdOk = data as string;

                    // FinishWithResult hands the password-change result code to the caller, which
                    // decides what runs next.
                    if (confirmationIdOk.Equals(ownerIDChangePasswordConfirm))
                    {
                        //Indicate the caller about the result this controller is going to send back after processing finally
                        return new LNGControllerResult() { Result = LNGControllerResult.ResultCode.FinishWithResult, Data = ProcessFlowConstants.actionResultCode.result_change_password };
                    } //end of if - Result of password change confirmation

                    if (confirmationIdOk.Equals(ownerIDLocalDatabaseUpdateFailed))
                    {
                        //Indicate the caller to process the login again
                        NGLog.Logger().Warning("Recreating the local database due to upgradation failed");
                        // After recreation the flow continues with DoUserChangeLogin, which needs
                        // a connection to sync the new empty database.
                        return await RecreateDataBase();
                    } //end of if - Local database update failure confirmation

                    if (confirmationIdOk.Equals(ownerIDCanNotReadDBVersion))
                    {
                        NGLog.Logger().Warning("User has choosen to re-create the local database bcz of CanNotReadDBVersion");
                        return await RecreateDataBase();
                    } //end of if - CanNotReadDBVersion confirmation
                } //end of if - Any data is supplied
            } //end of if - User answered OK

            //Language change from spinner control
            if (what == (int)UserEvents.SpinnerItemSelected)
            {
                if (data is string)
                {
                    string languageCode = data as string;

                    // The supplied string is stored as the language ID and saved at once.
                    ConfigurationManager.Instance.LanguageID = languageCode;
                    await ConfigurationManager.Instance.Serialize();

                    return LNGControllerResult.DoNothingResult;
                } //end of if
            } //end of if 

            // Reached for any unknown event type and also for Yes/No/OK answers with non-string
            // data or an unknown owner ID.
            throw new InvalidOperationException(String.Format("Unrecognized user event to process for login view -> {0}", what));
        } //end of ProcessLogin

        /// <summary>
        /// Recreate local database
        /// </summary>
        /// <returns>task to be operated</returns>
        private async System.Threading.Tasks.Task<LNGControllerResult>
        RecreateDataBase()
        {
            // The database is closed before its file is deleted, so the file is no longer held
            // open.
            DatabaseManager.CloseMainLocalDatabase();

            //delete the existing database
            ngDBFile.Delete();
            //Recreate local database
            LNGControllerResult localDBInitResult = await InitializeLocalDatabase(InitializationOptions.Recreate);

            if (localDBInitResult.Result != LNGControllerResult.ResultCode.OK)
                return localDBInitResult;      //return with appropriate error message

            //Lookup and initialize the default configuration files if required
            await InitializationConfigurations();

            return await DoUserChangeLogin();
        }

        /// <summary>
        /// Validate and process NG login
        /// </summary>
        /// <param name="lastUser">current user info</param>
        /// <returns>The result task</returns>
        private async System.Threading.Tasks.Task<LNGControllerResult>
        ProcessNGUserLogin(UserDecriptor lastUser)
        {
            #region "User validation computation"

            //if this is new user login, firstly perform tasks related to user change
            if (Credentials.UserID != lastUser.userId)
            {
                // A new user ID always goes through the user-change flow. Its ShowQuestion result
                // for pending transactions is not Ok and is returned to the view as it is.
                LNGControllerResult changeUserLoginResult = await DoUserChangeLogin();

                if (changeUserLoginResult.Result != LNGControllerResult.ResultCode.Ok)
                {
                    //return with appropriate message
                    return changeUserLoginResult;
                }
            }//end of if - This is new user
            else
            {
                //known user login -> assume that the user has forgotten our app (like closed in a meantime and killed by OS)
                //-> validate user login online
                LNGControllerResult onlineValidation = await DoOnlineUserLogin(ConfigurationManager.Instance.CurrentUser);

                if (onlineValidation.Result != LNGControllerResult.ResultCode.Ok)
                {
                    //if online login couldn't be performed due to server unavailability, we can do 'soft' login
                    if (Convert.ToString(onlineValidation.Data).Equals(LNGResourceManager.Instance.GetString("CannotReachServer")) == true)
                    {
                        // If the offline check also fails, the online failure message is returned,
                        // not the offline one.
                        if (DoOfflineUserLogin(lastUser).Result != LNGControllerResult.ResultCode.Ok)
                        {
                            //soft login failed hence, return with appropriate message
                            return onlineValidation;
                        }
                    }//end of if - Cannot reach server, could be the case of temporary/configuration problem  
                    else
                    {
                        //return with appropriate message
                        return onlineValidation;
                    }

                }//end of if - Online login failed
            }//end of else - Known user login	                

            #endregion //"User validation computation"

            #region "User attributes computation - Language, admin right and password change status"

            if (ConfigurationController.ConfiguredBackendType.IsNIPP)
            {
                #region "NIPP"

                //for NIPP, get the device language code at this point, as backend is setup, find the matching language ID
                string deviceLanguageCode = ConfigurationManager.Instance.LanguageID.ToUpper();

                //make correction to deviceLanguageCode - NO instead of NB
                deviceLanguageCode = deviceLanguageCode == "NB" ? "NO" : deviceLanguageCode;

                NGLog.Logger().Information("Device language detected -> [" + deviceLanguageCode + "]");

                string languageId = await BusinessBase.FindLanguageByCode(deviceLanguageCode);

                //if language code matching with backend is not found
                if (String.IsNullOrEmpty(languageId))
                {
                    NGLog.Logger().Warning("Device language [" + deviceLanguageCode + "] is not found in the language table in the database - use default language [" + Draravo.LiMA_NG.Common.CommonBase.DefaultLanguageCode + "]");

                    //check whether default language is present in the backend
                    languageId = await BusinessBase.FindLanguageByCode(Draravo.LiMA_NG.Common.CommonBase.DefaultLanguageCode);

                    if (String.IsNullOrEmpty(languageId))
                    {
                        NGLog.Logger().Fatal("The default language is not found in the language table in the database. This may happen because of corrupted data or incorrect server configuration!");
                        throw new InvalidOperationException("Default language is not present in the data setup in the local device LiMA NG database!");
                    }
                } //end of if - Device language code is not found in backend

                //Update the database user's languageId
                if (CommonBase.PasswordChange_Required)
                {
                    await ConfigurationManager.Instance.UpdateUserRecord(Credentials.UserID, null, null, null, languageId, null, null, "1");
                    CommonBase.PasswordChange_Required = false;
                }
                else
                {
                    await ConfigurationManager.Instance.UpdateUserRecord(Credentials.UserID, null, null, null, languageId, null, null, null);
                }
                #endregion //"NIPP"
            }
            else
            {
                //for other backend types, firstly serve the 'MustChangePassword' attribute of User record
                if (CommonBase.PasswordChange_Required)
                {
                    await ConfigurationManager.Instance.UpdateUserRecord(Credentials.UserID,null,null,null, DataAccessManager.GetLanguageCode(Credentials.UserID), null, null, "1");
                    CommonBase.PasswordChange_Required = false;
                }
                else
                {
                    await ConfigurationManager.Instance.UpdateUserRecord(Credentials.UserID, null, null, null, DataAccessManager.GetLanguageCode(Credentials.UserID),null,null, null);
                }
                
            }

            #endregion //"User attributes computation - Language, admin right and password change status"

            #region "Post login validations"

            //if user password has to be changed at this point
            if (IsChangePasswordRequired())
            {
                //ask user to confirm first, and then proceed further 
                //as in that case also same function will be fired, check on ownerIDChangePasswordConfirm done accordingly 
                string confirmationStr = LNGResourceManager.Instance.GetString("ChangePassword");
                // The listed special characters must match the ones in ValidateUserInput and in
                // the password policy check.
                string msgStr = String.Format(LNGResourceManager.Instance.GetString("PwdLengthCheck"), "'!?@#$%&_-'");

                LNGControllerResult result = new LNGControllerResult();
                result.Result = LNGControllerResult.ResultCode.ShowMessageAndWaitForOK;
                result.Owner = ownerIDChangePasswordConfirm;
                // Example: the "ChangePassword" text, a full stop, a line break, then the policy
                // text.
                result.Data = string.Format("{0}.{1}{2}", confirmationStr, Environment.NewLine, msgStr);

                return result;
            } //end of if - password change required

            // For the "LiMA-LT" template a VSLMConfiguration transaction is always generated. An
            // upload is tried only when the device is online.
            if (CommonBase.Template == "LiMA-LT")
            {
                ITransaction transaction = await TransactionManager.Instance.GenerateTransaction(TransactionManager.TransactionType.VSLMConfiguration, null);
                if (BusinessBase.IsDeviceOnline)
                {
                    TransactionsUploadResult result = await ServerManagerFactory.Instance.Manager.UploadTransaction(transaction);
                    await ServerManagerFactory.Instance.Manager.ProcessTransactionUploadResult(result, false);
                }
            }

            //Success
            return LNGControllerResult.OkResult;
            #endregion //"Post login validations"
        }

        /// <summary>
        /// Initialize the local database
        /// </summary>
        /// <param name="option">What action is to be performed - recreate/ upgrade/ verify & upgrade</param>
        private async System.Threading.Tasks.Task<LNGControllerResult>
        InitializeLocalDatabase(InitializationOptions option = InitializationOptions.UpgradeOrCreate)
        {
            File dir = LNGFileManager.Instance.GetDirectoryPath("DB");
#pragma warning disable CA1416 // This call site is reachable on all platforms. 'File.AbsolutePath' is unsupported on: 'ios', 'maccatalyst', 'tvos'
            String localDBPath = dir.AbsolutePath + "/ng_global.db";
#pragma warning restore CA1416 // This call site is reachable on all platforms. 'File.AbsolutePath' is unsupported on: 'ios', 'maccatalyst', 'tvos'

            //open local database
            try
            {
                DatabaseManager.InitializeMainLocalDatabase(localDBPath, option);
            } //end of try
            catch (DatabaseManagerException exc)
            {
                // Only CreationFailed, UpgradeFailed, version conflicts and an unreadable version
                // get their own handling. Every other reason gets the general failure message.
                if (exc.Reason == DatabaseManagerException.FailureReason.CreationFailed)
                {
                    NGLog.Logger().Fatal(exc.InnerException, "Failed to create local database!");
                    return new LNGControllerResult() { Result = LNGControllerResult.ResultCode.ShowMessage, Data = LNGResourceManager.Instance.GetString("LocalDatabaseCreationFailed") }; //return with appropriate error message
                }
                else if (exc.Reason == DatabaseManagerException.FailureReason.UpgradeFailed)
                {
                    NGLog.Logger().Error(exc.InnerException, "Local database upgrade failed!");
                    return new LNGControllerResult() { Result = LNGControllerResult.ResultCode.ShowMessageAndWaitForOK, Owner = ownerIDLocalDatabaseUpdateFailed, Data = LNGResourceManager.Instance.GetString(ownerIDLocalDatabaseUpdateFailed) }; //return with appropriate error message
                }
                else if (exc.Reason == DatabaseManagerException.FailureReason.NewerDataBaseVersionFound)
                {
                    // A newer database version is not shown to the user. It is fed back through
                    // ProcessUserEvent as if the user had answered Yes to
                    // ownerIDNewerDataBaseVersionFound, so the database is recreated at once. Any
                    // exception that recreation throws is caught by ProcessUserEvent.
                    return await ProcessUserEvent((int)Views.Login, (int)UserEvents.AnswerYes, ownerIDNewerDataBaseVersionFound);
                }
                else if (exc.Reason == DatabaseManagerException.FailureReason.OlderDataBaseVersionFound)
                {

                    // An older database version is handled the same way: it is routed as a Yes
                    // answer to ownerIDOlderDataBaseVersionFound, which starts an upgrade without
                    // asking the user.
                    return await ProcessUserEvent((int)Views.Login, (int)UserEvents.AnswerYes, ownerIDOlderDataBaseVersionFound);
                }
                else if (exc.Reason == DatabaseManagerException.FailureReason.CanNotReadDBVersion)
                {
                    NGLog.Logger().Error(exc.InnerException, "Local database upgrade failed because of corrupt databse version");
                    return new LNGControllerResult() { Result = LNGControllerResult.ResultCode.ShowMessageAndWaitForOK, Owner = ownerIDCanNotReadDBVersion, Data = LNGResourceManager.Instance.GetString("FailedToReadDBNumber") };
                }

                {
                    NGLog.Logger().Fatal(exc, "Local database intialization failed");
                    return new LNGControllerResult() { Result = LNGControllerResult.ResultCode.ShowMessage, Data = LNGResourceManager.Instance.GetString("GeneralDatabaseInitializationFailure") }; //return with appropriate error message
                }
            } //end of catch - DatabaseManagerException - failed to create/upgrade local database
            catch (InvalidOperationException)
            {
                // An InvalidOperationException is taken to mean the database is already open.
                // Execution falls through to the Ok result. This catch must stay ahead of the
                // general Exception catch.
                NGLog.Logger().Warning("Local database seems to be already initialized!");
            } //end of catch - InvalidOperationException - already initialized
            catch (Exception exc)
            {
                NGLog.Logger().Fatal(exc, "Local database intialization failed");
                return new LNGControllerResult() { Result = LNGControllerResult.ResultCode.ShowMessage, Data = LNGResourceManager.Instance.GetString("GeneralDatabaseInitializationFailure") }; //return with appropriate error message
            } //end of catch - Exception

            //Success
            return LNGControllerResult.OkResult;
        } //end of InitializeLocalDatabase

        /// <summary>
        /// Perform online user login
        /// </summary>
        /// <param name="oldUser">Previous user info in case of returning with failure</param>
        private async System.Threading.Tasks.Task<LNGControllerResult>
        DoOnlineUserLogin(UserDecriptor oldUser)
        {
            try
            {
                FireProgressUpdate(LNGResourceManager.Instance.GetString("UserLoginProgressMessage"));

                //if connection available:
                //  1. set user and password values on LNG static connection
                Communicator.Instance.SetUser(Credentials.UserID, Credentials.Password);
                //  2. update current user
                await ServerManagerFactory.Instance.Manager.ValidateUser(Credentials.UserID, Credentials.Plant, Credentials.Password);
                //if validated, set the ConfigurationManager's CurrentUser attribute
            } //end of try
            catch (UserValidationException uvExc)
            {
                NGLog.Logger().Warning("On-line user authentication failed");
                // The validation call may already have replaced the current user, so the previous
                // user is restored on every validation failure. The credentials set on
                // Communicator above are not reset.
                ConfigurationManager.Instance.SetCurrentUser(oldUser.userId, oldUser.plantId, oldUser.userpwd);

                if (uvExc.Result == UserValidationException.FailureReason.HttpRequestFailed)
                {
                    NGLog.Logger().Error(uvExc, "HTTP request failed");
                    // ProcessNGUserLogin looks for this exact message to decide whether an offline
                    // login is allowed.
                    return new LNGControllerResult() { Result = LNGControllerResult.ResultCode.ShowMessage, Data = LNGResourceManager.Instance.GetString("CannotReachServer") }; //return with appropriate error message
                }
                else if (uvExc.Result == UserValidationException.FailureReason.InternalServerError)
                {
                    NGLog.Logger().Error(uvExc, "Internal server error");
                    return new LNGControllerResult() { Result = LNGControllerResult.ResultCode.ShowMessage, Data = LNGResourceManager.Instance.GetString("InternalServerError") }; //return with appropriate error message
                }

                return new LNGControllerResult() { Result = LNGControllerResult.ResultCode.ShowMessage, Data = LNGResourceManager.Instance.GetString("InvalidUserCredentials") }; //return with appropriate error message
            } //end of catch - UserValidationException

            //Success
            NGLog.Logger().Information("User successfully authenticated on-line");
            // The entered user, plant and password become the current user. DoOfflineUserLogin
            // compares later logins against these stored values.
            ConfigurationManager.Instance.SetCurrentUser(Credentials.UserID, Credentials.Plant, Credentials.Password);
            return LNGControllerResult.OkResult;
        } //end of DoOnlineUserLogin

        /// <summary>
        /// Perform offline user login
        /// </summary>
        /// <param name="lastUser">Previous user info in case of returning with failure</param>
        private LNGControllerResult
        DoOfflineUserLogin(UserDecriptor lastUser)
        {
            NGLog.Logger().Information("Known user login -> off-line user authentication");
            if (!ValidateUserLogin(Credentials.UserID, Credentials.Plant, Credentials.Password))
            {
                //no connection with supplied credentials hence, return with appropriate error message
                NGLog.Logger().Warning("Off-line user authentication failed");
                return new LNGControllerResult() { Result = LNGControllerResult.ResultCode.ShowError, Data = LNGResourceManager.Instance.GetString("errorLoginFailed") };
            } //end of if - user validation failed
            else if (ConfigurationManager.Instance.ConfiguredBackendType.IsImpress && Credentials.Plant != lastUser.plantId)
            {
                //since validatation is successful and Plant has been changed
                ConfigurationManager.Instance.SetCurrentUser(Credentials.UserID, Credentials.Plant, Credentials.Password);
            } //end of else if - Plant has changed

            //let us temporarily store the user credentials for subsequent service calls
            Communicator.Instance.SetUser(Credentials.UserID, Credentials.Password);

            //Success
            NGLog.Logger().Information("User successfully authenticated off-line");
            return LNGControllerResult.OkResult;
        }

        /// <summary>
        /// Perform user change login
        /// </summary>
        /// <returns>task to be operated</returns>
        private async System.Threading.Tasks.Task<LNGControllerResult>
        DoUserChangeLogin()
        {
            // The previous user is captured before any online login so that a failure can roll
            // back to it.
            UserDecriptor oldUser = ConfigurationManager.Instance.CurrentUser;

            //first upload the existing delivery
            if (await BusinessBase.TransactionExist())
            {
                NGLog.Logger().Information("Transactions to be uploaded found - ask user to upload");
                return new LNGControllerResult() { Result = LNGControllerResult.ResultCode.ShowQuestion, Owner = ownerIDUploadDeliveryConfirm, Data = LNGResourceManager.Instance.GetString("UploadDeliveryMsg") };
            } //end of if
            else
            {
                //allow new user login -> validate user login online
                NGLog.Logger().Information("New user login -> on-line user authentication");
                if (BusinessBase.IsDeviceOnline)
                {
                    LNGControllerResult forwardRes = await DoOnlineUserLogin(oldUser);

                    if (forwardRes.Result != LNGControllerResult.ResultCode.Ok)
                        return forwardRes;

                    //check credentials against the server and download different tables
                    await PerformSync(oldUser, true);

                    // Insert the unknown material into the material table, otherwise the cylinder transaction cannot be saved
                    await Product.GetProductByNumber("UNKNOWN", true, false,new Material() { icc_container = 1, is_unknown_material = 1},false);

                    //Success
                } //end of if
                else
                {
                    //no connection -> user athentication not possible
                    NGLog.Logger().Warning("No connection detected -> user athentication not possible");
                    return new LNGControllerResult() { Result = LNGControllerResult.ResultCode.ShowError, Data = LNGResourceManager.Instance.GetString("InternetConnectionErrMsg") };
                } //end of else
            } //end of else

            //Success
            return LNGControllerResult.OkResult;
        }

        /// <summary>
        /// Perform sync and post sync computations if any
        /// </summary>
        /// <param name="oldUser">Previous user credentials in case of problem</param>
        private async System.Threading.Tasks.Task
        PerformSync(UserDecriptor oldUser, bool isFullSyncRequired)
        {
            try
            {
                FireProgressUpdate(LNGResourceManager.Instance.GetString("Synchronization"));
                await ServerManagerFactory.Instance.Manager.Sync(isFullSyncRequired);
            } //end of try
            catch (Exception exc)
            {
                //Problem while sync hence, rollback the user change
                NGLog.Logger().Error("Exception while sync - rollback the user login");
                // The user change is rolled back before the exception is passed up to the caller.
                ConfigurationManager.Instance.SetCurrentUser(oldUser.userId, oldUser.plantId, oldUser.userpwd);
                //return sync result to display appropriate error message
                throw exc;
            } //end of catch

            //all tables have been downloaded successfully hence, serialize the configuration
            await ConfigurationManager.Instance.Serialize();
        } //end of PerformSync

        #endregion //"User event processing"

        #region "User input validation"

        /// <summary>
        /// Validate the user input
        /// </summary>
        /// <param name="who">Input source</param>
        /// <param name="what">Input content</param>
        /// <returns>Validation result</returns>
        public override LNGControllerResult
        ValidateUserInput(int who, Object what)
        {
            String[] languages = LNGResourceManager.Instance.GetStringArray("language");

            if (who == (int)LoginController.Views.Login)
            {
                if (what is UserCredentialsPack)
                {
                    UserCredentialsPack credentials = what as UserCredentialsPack;

                    //user ID
                    if (String.IsNullOrWhiteSpace(credentials.UserID))
                    {
                        return new LNGControllerResult() { Result = LNGControllerResult.ResultCode.ShowError, Data = LNGResourceManager.Instance.GetString("PleaseEnterUserId") };
                    } //end of if - UserId not supplied

                    //password
                    if (String.IsNullOrWhiteSpace(credentials.Password))
                    {
                        return new LNGControllerResult() { Result = LNGControllerResult.ResultCode.ShowError, Data = LNGResourceManager.Instance.GetString("PleaseEnterPassword") };
                    } //end of if - Password not supplied

                    //password policy check
                    else if (ChangePasswordController.PasswordPolicyCheck(credentials.Password) == false)
                    {
                        LNGControllerResult result = new LNGControllerResult();
                        result.Result = LNGControllerResult.ResultCode.ShowError;
                        result.Data = String.Format(LNGResourceManager.Instance.GetString("PwdLengthCheck"), "'!?@#$%&_-'");
                        return result;
                    } //end of else if - Password doesnt match policy check

                    //plant
                    if (String.IsNullOrWhiteSpace(credentials.Plant))
                    {
                        return new LNGControllerResult() { Result = LNGControllerResult.ResultCode.ShowError, Data = LNGResourceManager.Instance.GetString("PleaseEnterPlantId") };
                    } //end of if - Plant not supplied

                    //language
                    if (String.IsNullOrEmpty(credentials.Language) || credentials.Language.Equals(LNGResourceManager.Instance.GetString("lblLanguage"), StringComparison.OrdinalIgnoreCase))
                    {
                        return new LNGControllerResult() { Result = LNGControllerResult.ResultCode.ShowError, Data = LNGResourceManager.Instance.GetString("PleaseSelectLanguage") };
                    } //end of if - Language not supplied properly

                    //Success
                    return LNGControllerResult.OkResult;
                } //end of if
                else
                    throw new InvalidOperationException("Invalid data supplied for user credentials validation");
            } //end of if - View that triggered user event is login view 

            return ValidateUserInputDefault(who, what);
        }

        /// <summary>
        /// get the view title
        /// </summary>
        /// <returns>name of the controller</returns>
        protected override string GetName()
        {
            return "LoginController";
        }

        /// <summary>
        /// Collect the initialization data for the supplied event, if not initialized yet
        /// </summary>
        /// <param name="data">Defaull dtaa what it thinks could be passed to interaction handler</param>
        /// <param name="who">Event source id</param>
        /// <param name="what">Event type</param>
        /// <returns>Initialization data</returns>
        public override System.Threading.Tasks.Task<Dictionary<String, Object>> 
        GetInteractionData(Object data, int who = 0, int what = 0)
        {
            // The language list is built on a worker thread.
            return System.Threading.Tasks.Task.Run(() =>
            {
                Dictionary<String, String> languageLookup = new Dictionary<String, String>();
                //Default - no language preference is set hence, display the default text
                int languageIndex = -1;
                List<String> languages = LNGResourceManager.Instance.GetStringArray("language").ToList();
                List<String> languageDisplayText = new List<String>(languages.Count + 1);
                String lastSelectedLanguageID = String.Empty;

                try
                {
                    // No stored language ID leaves the ID empty, so no entry is preselected and
                    // the index stays at -1.
                    lastSelectedLanguageID = ConfigurationController.LanguageID;
                }
                catch (KeyNotFoundException)
                {
                    lastSelectedLanguageID = String.Empty;
                }

                // Index 0 is the placeholder, so resource language i appears at display index i +
                // 1.
                languageDisplayText.Add(LNGResourceManager.Instance.GetString("lblLanguage"));

                int sequence = 1;
                foreach (String lang in languages)
                {
                    Locale loc = new Locale(lang);
                    // The language name is shown in its own language, for example "de" shows as
                    // "Deutsch".
                    String temp = loc.GetDisplayLanguage(loc);

                    //make the language display with upper case first letter
                    temp = temp.Substring(0, 1).ToUpper() + temp.Substring(1);
                    languageDisplayText.Add(temp);
                    // The lookup maps display text to language code. Two codes with the same
                    // display name would make Add throw.
                    languageLookup.Add(temp, lang);

                    // Example: languages ["en", "de"] with stored ID "de" give index 2.
                    if (lang.Equals(lastSelectedLanguageID))
                        languageIndex = sequence;

                    ++sequence;
                } //end of for

                //save the language values
                SetContext((int)Views.Login, languageLookup);

                Dictionary<String, Object> result = new Dictionary<string, object>();
                result.Add("Languages", languageDisplayText);
                // The key is spelled "LastSelectedLanguge" and readers must use that same
                // spelling.
                result.Add("LastSelectedLanguge", languageIndex);
                return result;
            }); //end of Task.Run

        } //end of GetInteractionData

        /// <summary>
        /// This function will initialize the default configuration files
        /// </summary>
        private async System.Threading.Tasks.Task
        InitializationConfigurations()
        {
            File dir = LNGFileManager.Instance.GetDirectoryPath("Configuration");
            // The local configuration is registered before the global one.
            await ConfigurationManager.Instance.RegisterLocalConfig(dir.AbsolutePath, true);
            //cloud-based configuration is useful while testing multiple backends with the same device instead of manipulating the device.
            await ConfigurationManager.Instance.RegisterGlobalConfig();
        }

        /// <summary>
        /// Fires the devicesetting url to fetch the settings details and store in shared prefence
        /// Cypher_PRAGMA_Code = licenceKey and Cypher_PRAGMADB_Code = DataBase Encryption key value from our response 
        /// <returns>result code for this action</returns>
        /// </summary>
        private async System.Threading.Tasks.Task<LNGControllerResult>
        GetDeviceSetting()
        {
            try
            {
                Dictionary<String, String> responseData = await ServerManagerFactory.Instance.Manager.GetDeviceSettings(Credentials.UserID, Credentials.Plant);

                // A null response applies no settings but still counts as success.
                if (responseData is not null)
                {
                    SetDeviceSettingValues(responseData);
                }
            }
            catch (UserValidationException uvExc)
            {
                NGLog.Logger().Warning("Get Device setting reponse failed.");
                NGLog.Logger().Error(uvExc, "Server Exception");

                // Only HttpRequestFailed is reported as "CannotReachServer". Every other failure
                // is reported as an internal server error.
                if (uvExc.Result == UserValidationException.FailureReason.HttpRequestFailed)
                {
                    return new LNGControllerResult() { Result = LNGControllerResult.ResultCode.ShowMessage, Data = LNGResourceManager.Instance.GetString("CannotReachServer") }; //return with appropriate message
                }
                else if (uvExc.Result == UserValidationException.FailureReason.InternalServerError)
                {
                    return new LNGControllerResult() { Result = LNGControllerResult.ResultCode.ShowMessage, Data = LNGResourceManager.Instance.GetString("InternalServerError") }; //return with appropriate message
                }
                return new LNGControllerResult() { Result = LNGControllerResult.ResultCode.ShowMessage, Data = LNGResourceManager.Instance.GetString("InternalServerError") }; //return with appropriate message
            }
            catch (Exception ex)
            {
                NGLog.Logger().Error(ex.StackTrace);
                return new LNGControllerResult() { Result = LNGControllerResult.ResultCode.ShowMessage, Data = LNGResourceManager.Instance.GetString("InternalServerError") }; //return with appropriate message
            }
            NGLog.Logger().Information("Device setting has been received successfully");
            return LNGControllerResult.OkResult;
        }

        /// <summary>
        /// Performs setting of values recieved from the server
        /// based on the available settings from the responsedata
        /// </summary>
        /// <param name="responseData">dictionary contains the key values</param>
        private void
        SetDeviceSettingValues(Dictionary<String, String> responseData)
        {
            // A missing key leaves an empty string, and that empty value is still saved. An empty
            // licence or database key makes the next login fetch settings again.
            string licKey = string.Empty;
            string dbKey = string.Empty;
            string pwdChangeRequired = string.Empty;
            string templateValue = string.Empty;
            //retreive assign licensekey value
            if (responseData.TryGetValue("LicenseKey", out string resLicKey))
            {
                licKey = resLicKey;
            }
            else
            {
                NGLog.Logger().Error("License Key has not been recieved or error occured while reading response data");
            }

            //retreive assign DbEncryptionKey value
            if (responseData.TryGetValue("DbEncryptionKey", out string resDbKey))
            {
                dbKey = resDbKey;
            }
            else
            {
                NGLog.Logger().Error("DbEncryption Key has not been recieved or error occured while reading response data");
            }

            //retreive assign PasswordChangeRequired value
            if (responseData.TryGetValue("PasswordChangeRequired", out string pwdChReq))
            {
                pwdChangeRequired = pwdChReq;
            }
            else
            {
                NGLog.Logger().Error("PasswordChangeRequired value has not been recieved or error occured while reading response data");
            }

            //retreive assign Template value
            if (responseData.TryGetValue("Template", out string templateResponseValue))
            {
                templateValue = templateResponseValue;
            }
            else
            {
                NGLog.Logger().Error("Template value has not been recieved or error occured while reading response data");
            }

            //Get the shared preference value
            ISharedPreferencesEditor cypherPragmaLicense = Application.Context.GetSharedPreferences("Cypher_PRAGMA", FileCreationMode.Private).Edit();

            //Put String value for Cypher_PRAGMA and Cypher_PRAGMA_DB
            cypherPragmaLicense.PutString("Cypher_PRAGMA_Code", licKey);
            cypherPragmaLicense.PutString("Cypher_PRAGMADB_Code", dbKey);
            // The in-memory values change at once, whatever Apply later writes.
            CommonBase.Cypher_Pragma = licKey;
            CommonBase.Cypher_DB = dbKey;

            if (!String.IsNullOrEmpty(pwdChangeRequired))
            {
                // Any non-empty value other than "false" in any case counts as true. For example
                // "False" gives false, while "0" or "no" give true. An empty value leaves the
                // previous flag unchanged.
                CommonBase.PasswordChange_Required = pwdChangeRequired.ToUpper() == "FALSE" ? false : true;
            }

            if (!String.IsNullOrEmpty(templateValue))
            {
                cypherPragmaLicense.PutString("Server_Template_Type", templateValue);
                CommonBase.Template = templateValue;
            }
            else
            {
                // A missing template is stored as "NA", so the template is never empty after this
                // call.
                cypherPragmaLicense.PutString("Server_Template_Type", "NA");
                CommonBase.Template = "NA";
            }

            // Apply saves the preferences in the background without waiting for the write.
            cypherPragmaLicense.Apply();
        }
        #endregion //"User input validation"
    }
}
