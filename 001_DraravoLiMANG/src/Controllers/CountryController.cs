/*
 * Runs the country selection screen. It supplies the country list, checks the user's choice, and
 * on submit writes the country name and device ID to the configuration. BeginTransaction records
 * the country that is already configured. A submit with a different country is not saved at once:
 * the controller holds it and returns a question tagged with ownerWarnConfigChange. Event value 3,
 * carrying that tag as its data, then wipes the device data, resets the server manager and the
 * user, and saves the held choice. The order BeginTransaction, Submit, then that event matters,
 * because the original country and the pending choice live in instance properties.
 */
using Draravo.LiMA_NG.Common;
using Draravo.LiMA_NG.Business;
using Draravo.LiMA_NG.Flows;
using System.Collections.Generic;
using System;
using System.Threading.Tasks;
using Draravo.LiMA_NG.Model;

namespace Draravo.LiMA_NG.Controllers
{
    /// <summary>
    /// Both values are set only by the constructor. ValidateUserInput rejects a pack whose
    /// SelectedCountry is null, and only SelectedCountry.name and DeviceID end up in the
    /// configuration.
    /// </summary>
    public class CountrySelectionDataPack
    {
        public system SelectedCountry { get; private set; }
        public string DeviceID { get; private set; }

        public CountrySelectionDataPack(system selectedCountry, string deviceID)
        {
            SelectedCountry = selectedCountry;
            DeviceID = deviceID;
        }
    }

    public class CountryController : LNGControllerBase
    {
        public enum Views
        {
            CountrySelection
        }

        public enum UserEvents
        {
            Submit,
            Cancel,

            AnswerYes,
            AnswerNo
        }

        /// <summary>
        /// This tag goes into the Owner of the change-warning question. The answer comes back with
        /// this string as its data, and case 3 acts only when the two match.
        /// </summary>
        readonly string ownerWarnConfigChange = "ownerWarnConfigChange";

        /// <summary>
        /// Holds the country configured when BeginTransaction ran, or empty when no country key
        /// exists. Empty means first setup, so Submit saves without asking.
        /// </summary>
        string CurrentConfigurationID { get; set; }
        /// <summary>
        /// Holds the submitted pack while the change warning is shown. The confirming event saves
        /// this value, so a Submit with a different country must have set it first.
        /// </summary>
        CountrySelectionDataPack SelectedCountry { get; set; }

        public static ILNGController CreateInstance()
        {
            CountryController inst = new CountryController();
#pragma warning disable CS0618 // Type or member is obsolete
            // Also stores the new controller in the static instance field, with the
            // obsolete-member warning suppressed for this assignment only.
            instance = inst;
#pragma warning restore CS0618 // Type or member is obsolete
            return inst;
        }

        public override void BeginTransaction()
        {
            base.BeginTransaction();
            try
            {
                CurrentConfigurationID = ConfigurationManager.Instance.CountryID;
            }
            catch (KeyNotFoundException)
            {
                CurrentConfigurationID = string.Empty;
            }
        }

        /// <summary>
        /// Builds the screen data on a worker task. The result holds the country list under
        /// InteractionCountries and a position under InteractionLastCountry; a KeyNotFoundException
        /// for the country key counts as no country configured.
        /// </summary>
        public override Task<Dictionary<string, Object>> GetInteractionData(object data, int who = 0, int what = 0)
        {
            return Task.Run(() =>
                            {
                                var countries = ConfigurationController.GetCountries();
                                int lastCountryPos = -1;
                                string currCountry = String.Empty;

                                try
                                {
                                    currCountry = ConfigurationController.CountryID;
                                }
                                catch (KeyNotFoundException)
                                {
                                    currCountry = string.Empty;
                                }

                                // Add delimiter on the first place and shift other values for one place ahead!
                                countries.Insert(0, new system { type = Strings.DelimiterString, name = LNGResourceManager.Instance.GetString("countryLabel") });
                                // curr starts at 1 and the delimiter row at index 0 is visited
                                // first. So if the first real country (index 1) matches,
                                // lastCountryPos is 2. When no name equals the configured country,
                                // the value stays -1.
                                int curr = 1;
                                foreach (var country in countries)
                                {
                                    if (country.name.Equals(currCountry))
                                    {
                                        lastCountryPos = curr;
                                        break;
                                    }

                                    ++curr;
                                }

                                Dictionary<string, Object> idata = new Dictionary<string, Object>();
                                idata.Add(Strings.InteractionCountries, countries);
                                idata.Add(Strings.InteractionLastCountry, lastCountryPos);

                                return idata;
                            });
        }

        public override Task<Object> GetModel(Object key)
        {
            return null;
        }

        /// <summary>
        /// Exceptions from the CountrySelection handler are logged and returned as ShowError with a
        /// fixed message. This includes its own InvalidOperationExceptions for a wrong data type or
        /// an unknown event. Events for other views go to the default handling.
        /// </summary>
        public override async Task<LNGControllerResult> ProcessUserEvent(int who, int what, Object data)
        {
            // Handle user events for view Country
            if (who == (int)Views.CountrySelection)
            {
                try
                {
                    return await ProcessCountrySelection(what, data);
                }
                catch (Exception ex)
                {
                    NGLog.Logger().Error(ex, "Exception while processing user event of CountrySelection view");
                    return new LNGControllerResult() { Result = LNGControllerResult.ResultCode.ShowError, Data = "Exception while processing user event of CountrySelection view" };
                }
            }

            return ProcessUserEventDefault(who, what, data);
        }

        public override LNGControllerResult ValidateUserInput(int who, Object what)
        {
            if (who == (int)Views.CountrySelection)
            {
                // A wrong data type for this view throws instead of returning an error result. A
                // pack without a country gets ShowError with the SelectCountry resource text.
                if (what is CountrySelectionDataPack)
                {
                    if ((what as CountrySelectionDataPack).SelectedCountry == null)
                    {
                        return new LNGControllerResult()
                        {
                            Result = LNGControllerResult.ResultCode.ShowError,
                            Data = LNGResourceManager.Instance.GetString("SelectCountry")
                        };
                    }
                    else
                    {
                        return LNGControllerResult.OkResult;
                    }
                }
                else
                {
                    throw new InvalidOperationException("Invalid data type supplied for validation!");
                }
            }

            return ValidateUserInputDefault(who, what);
        }

        protected override string GetName()
        {
            return nameof(CountryController);
        }

        async Task<LNGControllerResult> ProcessCountrySelection(int what, object data)
        {
            switch (what)
            {
                case (int)UserEvents.Submit:
                    if (data is CountrySelectionDataPack)
                    {
                        CountrySelectionDataPack dataPack = data as CountrySelectionDataPack;

                        // Saves at once on first setup (no stored country) or when the same
                        // country is picked again. The names are compared exactly, with ordinal,
                        // case-sensitive string equality.
                        if (string.IsNullOrEmpty(CurrentConfigurationID) || CurrentConfigurationID == dataPack.SelectedCountry.name)
                        {
                            return await SerializeCountryConfiguration(dataPack);
                        }
                        else
                        {
                            NGLog.Logger().Warning($"Configuration changed - current country = \"{CurrentConfigurationID}\", new country = \"{dataPack.SelectedCountry.name}\". Warn user that all data will be cleaned up and ask for confirmation.");
                            // A different country is only held here, and the user is asked first.
                            // The tag lets the later answer be matched to this question.
                            SelectedCountry = dataPack;
                            return new LNGControllerResult() { Result = LNGControllerResult.ResultCode.ShowQuestion, Data = LNGResourceManager.Instance.GetString("CountryConfigurationChangeWarning"), Owner = ownerWarnConfigChange };
                        }
                    }
                    else
                    {
                        throw new InvalidOperationException("Invalid data type supplied with user event!");
                    }
                // Event value 3 carrying the warning tag performs the confirmed change. The same
                // value with any other data breaks out of the switch to the final throw.
                case 3:
                    if ((data is string) && ((data as string) == ownerWarnConfigChange))
                    {
                        NGLog.Logger().Warning("User confirmed the change of the configuration -> all data on the device get cleaned up.");
                        try
                        {
                            // If either cipher setting is empty, the cipher settings are
                            // regenerated before the total cleanup runs.
                            if (string.IsNullOrEmpty(CommonBase.Cypher_Pragma) || string.IsNullOrEmpty(CommonBase.Cypher_DB))
                            {
                                CommonBase.UpdateCypherPragma();
                            }
                            await Database.DatabaseManager.TotalDataCleanup();
                        }
                        catch
                        {
                            // If cleanup fails, the error is shown and none of the resets or saves
                            // below run.
                            return new LNGControllerResult() { Result = LNGControllerResult.ResultCode.ShowError, Data = LNGResourceManager.Instance.GetString("TotalDataCleanupFailed") };
                        }
                        // After cleanup the server manager is reset, the current user is cleared
                        // and the configuration saved. Only then is the held selection written
                        // with a second save.
                        ServerManagerFactory.Instance.ResetManager();
                        ConfigurationManager.Instance.SetCurrentUser(string.Empty, string.Empty);
                        await ConfigurationManager.Instance.Serialize();
                        return await SerializeCountryConfiguration(SelectedCountry); // Repeat serialization - user was warned, accepted the change. We have to save
                    }
                    break;

                // Event value 4 ends handling without changing anything.
                case 4:
                    return LNGControllerResult.DoNothingResult;

                default:
                    break;
            }

            // Reached by the default case and by event 3 without the warning tag.
            throw new InvalidOperationException($"Unexpected user event from country selection view {what}");
        }

        /// <summary>
        /// Copies the device ID and the country name into the configuration, persists it, logs both
        /// values, and returns FinishWithResult carrying Success.
        /// </summary>
        async Task<LNGControllerResult> SerializeCountryConfiguration(CountrySelectionDataPack dataPack)
        {
            ConfigurationManager.Instance.DeviceID = dataPack.DeviceID;
            ConfigurationManager.Instance.CountryID = dataPack.SelectedCountry.name;
            await ConfigurationManager.Instance.Serialize();

            NGLog.Logger().Information($"Configuration selected - country = \"{dataPack.SelectedCountry.name}\", DID = \"{dataPack.DeviceID}\"");
            return new LNGControllerResult() { Result = LNGControllerResult.ResultCode.FinishWithResult, Data = ProcessFlowConstants.actionResultCode.Success };
        }
    }
}
