/*
 * Downloads register, printer layout and system information data for a handheld client and stores
 * it locally. The URL builders read the current user, device ID and configured backend, and
 * makeQueryString joins their parameters. ProcessRegisterMediator walks each top-level section of
 * the register XML and unpacks the records packed into attribute values. It passes the resulting
 * model rows to XMLDataAccessGenFive, records OK or Failed for each register in a
 * RegistersSyncResult, and saves the section's timestamp under a PersistDataModel\LastSync key.
 * Menu sections become files in the Settings directory. Printer layouts pair an XML index with raw
 * definitions matched by id, and transport units come from a fixed table.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using Draravo.LiMA_NG.Common;
using Draravo.LiMA_NG.DataAccess;
using Draravo.LiMA_NG.Integration;
using Draravo.LiMA_NG.Model;
using Draravo.LiMA_NG.Business.Others;
using System.Threading.Tasks;

namespace Draravo.LiMA_NG.Business
{
    /// <summary>
    /// Declares no fields, so every method works only from its arguments, the ConfigurationManager
    /// singleton and helpers it creates itself; any instance behaves like any other, and the static
    /// methods need none.
    /// </summary>
    public class RegisterManagerGenFive
    {
        #region Constructors and Destructors

        /// <summary>
        ///   Initializes a new instance of the <see cref="RegisterManagerGenFive" /> class.
        /// </summary>
        public RegisterManagerGenFive()
        {
        }

        /// <summary>
        /// Applies one register download. dataString must be XML whose root children are sections
        /// named Plant, Menu, Configuration and so on; a child with any other name is skipped
        /// without a log entry. In most sections the name of each child element is an operation
        /// flag: "RS" records carry every field, and any other flag builds rows holding only the
        /// key. A failing section logs, records Failed and the loop goes on, except HHC_User during
        /// a full sync, which throws and stops the sections after it.
        /// </summary>
        public static async Task ProcessRegisterMediator(string dataString, RegistersSyncResult syncResult, bool fullSync)
        {
            // The new instance is discarded at once, so only the work done by its constructor
            // matters here.
            _ = new CoreBusinessProcessGenFive();

            // One data access object serves every section; each process call also receives dbPath
            // alongside its list.
            var xmlDataAccess = new XMLDataAccessGenFive();
            // XDocument.Parse throws on malformed input before any section is read, so a broken
            // download stores nothing and records nothing in syncResult.
            var doc = XDocument.Parse(dataString);
            var dbPath = "/storage/emulated/0/LiMA-NG/DB/ng_global.db";
            // Shared by all sections and overwritten each time a flag element is entered; it only
            // ever holds the flag of the element being walked at that moment.
            var oprFlag = string.Empty;
            // Each list gathers one register's rows. They are declared outside the section loop,
            // so a second section with the same name would add to rows already gathered and hand
            // both sets to the data access call again.
            var plantList = new List<Plant>();
            var userPlantList = new List<UserPlantModel>();
            var configList = new List<ConfigurationDBModel>();
            var reasonCodeList = new List<ReasonCodeModel>();
            var ConfigFormMetaDataList = new List<ConfigurableFormType>();
            var vehicleCapacityList = new List<Vehicle>();
            var priceList = new List<PriceModel>();
            var priceTextList = new List<PriceTextModel>();
            var storageLocationList = new List<StorageLocation>();
            var barcodePrefixList = new List<BarcodePrefixModel>();
            var MemoPhraseList = new List<MemoPhrase>();
            var MemoSubjectList = new List<MemoSubject>();

            // The instance is discarded; it is created before the loop so that whatever its
            // constructor does with dbPath has happened before the first section is stored.
            _ = new DataAccessManager(dbPath);
            foreach (var el in
                doc.Root.Elements().Select(el => el))
            {
                // Read once per section and written to that register's LastSync key only when the
                // section is stored and has rows.
                string timestamp;
                try
                {
                    // A missing Timestamp attribute throws here and falls back to the current UTC
                    // time.
                    timestamp = el.Attribute("Timestamp").Value;
                }
                catch
                {
                    // The fallback has the form year, month and day, a space, then 24-hour time,
                    // taken in UTC rather than local time.
                    timestamp = DateTime.UtcNow.ToString("yyyyMMdd HH:mm:ss");
                }

                // Matching uses the local name only, so a namespace on a section element does not
                // stop it matching, while letter case must match exactly.
                switch (el.Name.LocalName)
                {
                    case "Plant":
                        {
                            try
                            {
                                // Looks up the first root child with this section's name, which is
                                // el itself unless that name occurs more than once. Each child of
                                // it is one flag element such as RS.
                                var elements =
                               doc.Root.Element(el.Name.LocalName).Elements();
                                // Every flag element is processed in document order, so a section
                                // may hold both RS rows and rows under other flags, each row
                                // tagged with its own flag.
                                foreach (var el2 in elements)
                                {
                                    oprFlag = el2.Name.LocalName;
                                    // Every attribute of every descendant is read as a packed
                                    // record list, whatever the attribute is called. Records are
                                    // split on "||": "A||B" adds two plants, A and B. With
                                    // StringSplitOptions.None an empty attribute still yields one
                                    // empty record, so "" adds a plant whose code is empty.
                                    foreach (var attValue in el2.Descendants().Attributes())
                                    {
                                        foreach (var att in attValue.Value.Split(new[] { "||" }, StringSplitOptions.None))
                                        {
                                            // Both branches build the same row; for plants only
                                            // the stored flag tells the records apart.
                                            if (oprFlag == "RS")
                                            {
                                                plantList.Add(new Plant
                                                {
                                                    OprFlag = oprFlag,
                                                    plant_code = att
                                                });
                                            }
                                            else
                                            {
                                                plantList.Add(new Plant
                                                {
                                                    OprFlag = oprFlag,
                                                    plant_code = att
                                                });
                                            }
                                        }
                                    }


                                }
                                // Called even when plantList is empty; the count test after the
                                // try only decides whether success is recorded.
                                xmlDataAccess.processPlantData(plantList, dbPath);
                            }
                            catch (Exception ex)
                            {
                                // On failure the Plant LastSync key is not written, so it keeps
                                // whatever value it held before.
                                NGLog.Logger().Error(ex, "Failed to process Plant register data!");
                                syncResult.AddRegister(new RegisterSyncInfo("Plant", "Failed"));
                                break;
                            }

                            // An empty section has still passed through the data access call
                            // above, but it leaves no entry in syncResult and no new timestamp.
                            if (plantList.Count <= 0)
                            {
                                break;
                            }

                            // The count logged is the number of split records, so one attribute
                            // holding "A||B" counts as two plants.
                            NGLog.Logger().Information($"Processed {plantList.Count} plants records");
                            syncResult.AddRegister(new RegisterSyncInfo("Plant", "OK"));
                            // Every LastSync write in this method passes true as the third
                            // argument; each register has its own key, here
                            // PersistDataModel\LastSync\Plant.
                            ConfigurationManager.Instance.SetKeyValue(
                                "PersistDataModel\\LastSync\\Plant", timestamp, true);
                            break;
                        }
                    // Only entries under an RS flag whose username matches the signed-in user,
                    // ignoring case, are stored; every other user record is passed over. Unlike
                    // the other registers, users add no entry to syncResult and write no LastSync
                    // key.
                    case "HHC_User":
                        {
                            try
                            {
                                // Walks el directly instead of looking the section up again by
                                // name.
                                var elements =
                               el.Elements();
                                var currentUser = ConfigurationManager.Instance.CurrentUser;
                                var userFound = false;
                                foreach (var el2 in elements)
                                {
                                    // Wraps one sequence in an array and flattens it again, so
                                    // nodeNameList is simply the child elements of el2.
                                    var nodeNameList = new[] {
                                        el2.Elements()
                                                .Select(el3 => el3)
                                    }
                                            .SelectMany(e => e);

                                    foreach (var el3 in nodeNameList)
                                    {
                                        // The && test checks the flag first, so entries under
                                        // other flags never read username; an RS entry without a
                                        // username attribute throws NullReferenceException, which
                                        // lands in the catch below.
                                        if (el2.Name.LocalName == "RS" && currentUser.userId.Equals(el3.Attribute("username").Value, StringComparison.OrdinalIgnoreCase))
                                        {
                                            userFound = true;
                                            // The null-conditional makes a missing
                                            // MustChangePassword attribute give null, which is
                                            // handled below like an empty value.
                                            var mustChangePassword = el3.Attribute("MustChangePassword")?.Value;

                                            // The id of the stored user with the upper-cased name
                                            // is reused; if none exists, GetPrimaryKeyValue for
                                            // NGUser plus one is used. The password comes from the
                                            // signed-in user in memory, not from the server.
                                            // Convert.ToInt32 of a null string returns 0, so
                                            // missing menu attributes store 0.
                                            // must_change_password is 0 for a missing, empty or
                                            // "N" value and 1 for anything else, "Y" and "X"
                                            // alike.
                                            await xmlDataAccess.ProcessNGUsers(new NGUser
                                            {
                                                id = xmlDataAccess.GetUserDatabyUserName(el3.Attribute("username").Value.ToUpper())?.id ?? xmlDataAccess.GetPrimaryKeyValue(nameof(NGUser)) + 1,
                                                menu_id = Convert.ToInt32(el3.Attribute("menu_id")?.Value),
                                                auxillary_menu_id = Convert.ToInt32(el3.Attribute("auxillarymenu_id")?.Value),
                                                user_name = el3.Attribute("username")?.Value.ToUpper(),
                                                password = ConfigurationManager.Instance.CurrentUser.userpwd,
                                                first_name = el3.Attribute("firstName")?.Value,
                                                last_name = el3.Attribute("lastName")?.Value,
                                                language_code = el3.Attribute("languageid")?.Value,
                                                must_change_password = (string.IsNullOrEmpty(mustChangePassword) || mustChangePassword == "N") ? 0 : 1
                                            });
                                            // The reload runs after the user row is written so the
                                            // configuration reflects it; the break then leaves
                                            // only the inner loop, so later flag elements are
                                            // still scanned.
                                            await ConfigurationManager.Instance.ReloadConfiguration(ConfigurationManager.NGUserProviderID);
                                            break;
                                        }
                                    }
                                }

                                // Only a full sync insists on the signed-in user being present in
                                // the download; an incremental one may carry no user records at
                                // all.
                                if (fullSync && !userFound)
                                {
                                    // This throw is caught by the catch just below, which logs it
                                    // and, since fullSync is still true, wraps it in a second
                                    // RegisterManagerException whose inner exception is this one.
                                    throw new RegisterManagerException(RegisterManagerException.ExceptionReason.UserProcessingError,
                                        "Failed to find current user in the server user data!");
                                }
                            }
                            catch (Exception ex)
                            {
                                NGLog.Logger().Error(ex, "Cannot process the HHC users!");
                                // In an incremental sync a user error is only logged and the loop
                                // moves to the next section; in a full sync the exception leaves
                                // ProcessRegisterMediator and the remaining sections are not
                                // applied.
                                if (fullSync)
                                {
                                    throw new RegisterManagerException(RegisterManagerException.ExceptionReason.UserProcessingError,
                                        "Failed to process HHC users!", ex);
                                }
                            }
                            break;
                        }
                    // User-plant rows are whole elements rather than packed attribute text: each
                    // descendant of a flag element gives one row.
                    case "UserPlant":
                        {
                            try
                            {
                                var elements =
                              doc.Root.Element(el.Name.LocalName).Elements();

                                foreach (var el2 in elements)
                                {
                                    oprFlag = el2.Name.LocalName;
                                    // Descendants reaches nested elements at any depth; each needs
                                    // user_id, and under RS also plant_id, or reading .Value
                                    // throws and the whole section is recorded as Failed.
                                    foreach (var att in el2.Descendants())
                                    {
                                        if (oprFlag == "RS")
                                        {
                                            userPlantList.Add(new UserPlantModel
                                            {
                                                OprFlag = oprFlag,
                                                user_id = att.Attribute("user_id").Value,
                                                plant_id = att.Attribute("plant_id").Value
                                            });
                                        }
                                        else
                                        {
                                            // Rows under other flags carry only user_id, so any
                                            // plant_id on those elements is not read.
                                            userPlantList.Add(new UserPlantModel
                                            {
                                                OprFlag = oprFlag,
                                                user_id = att.Attribute("user_id").Value
                                            });
                                        }
                                    }
                                }
                                // The whole list goes in one call after parsing ends, so a parse
                                // error anywhere in the section means none of its rows are stored.
                                xmlDataAccess.processUserPlantData(userPlantList, dbPath);
                            }
                            catch (Exception ex)
                            {
                                NGLog.Logger().Error(ex, "Failed to process UserPlant register data!");
                                syncResult.AddRegister(new RegisterSyncInfo("User-Plant", "Failed"));
                                break;
                            }

                            if (userPlantList.Count <= 0)
                            {
                                break;
                            }

                            // The count is one per descendant element, including any nested ones.
                            NGLog.Logger().Information($"Processed {userPlantList.Count} user-plants records");
                            syncResult.AddRegister(new RegisterSyncInfo("User-Plant", "OK"));
                            ConfigurationManager.Instance.SetKeyValue(
                                "PersistDataModel\\LastSync\\UserPlant", timestamp, true);
                            break;
                        }
                    // No rows are parsed for the menu; the section's XML is saved as a file in the
                    // Settings directory instead.
                    case "Menu":
                        {
                            try
                            {
                                NGLog.Logger().Debug(LNGResourceManager.Instance.GetString("DeleteMenu"));
                                // The old file is removed before the new text is read and written,
                                // so if either step throws, no MenuDescriptor.xml is left in
                                // Settings.
                                DeleteXMLFile("MenuDescriptor.xml");

                                var settingDir = LNGFileManager.Instance.GetDirectoryPath("Settings");

                                // ToString on the element keeps the Menu element itself with its
                                // attributes, so the saved file's root element is Menu.
                                var textContent =
                              doc.Root.Element(el.Name.LocalName).ToString();
                                NGLog.Logger().Debug(string.Format(LNGResourceManager.Instance.GetString("PrintMenuData"), textContent));
                                // The path joins the Settings directory's AbsolutePath and the
                                // file name with a forward slash.
                                LNGFileManager.Instance.WriteFile(
                                    settingDir.AbsolutePath + "/MenuDescriptor.xml", textContent);
                            }
                            catch (Exception ex)
                            {
                                NGLog.Logger().Error(ex, "Failed to process Menu!");
                                syncResult.AddRegister(new RegisterSyncInfo("Menu", "Failed"));
                                break;
                            }

                            // There is no count check here; any section that gets this far is
                            // reported OK, even one with no children.
                            NGLog.Logger().Information($"User menu processed");
                            syncResult.AddRegister(new RegisterSyncInfo("Menu", "OK"));
                            ConfigurationManager.Instance.SetKeyValue(
                                "PersistDataModel\\LastSync\\Menu", timestamp, true);

                            break;
                        }
                    // Follows the same delete, read and write steps as Menu, using
                    // AuxillaryMenuDescriptor.xml in the same directory.
                    case "AuxillaryMenu":
                        {
                            try
                            {
                                NGLog.Logger().Debug(LNGResourceManager.Instance.GetString("DeleteAuxMenu"));
                                DeleteXMLFile("AuxillaryMenuDescriptor.xml");
                                var settingDir = LNGFileManager.Instance.GetDirectoryPath("Settings");

                                // As with Menu, the saved text is the whole AuxillaryMenu element
                                // including its own tags.
                                var textContent =
                              doc.Root.Element(el.Name.LocalName).ToString();
                                NGLog.Logger().Debug(string.Format(LNGResourceManager.Instance.GetString("PrintAuxMenuData"), textContent));
                                LNGFileManager.Instance.WriteFile(
                                    settingDir.AbsolutePath + "/AuxillaryMenuDescriptor.xml", textContent);
                            }
                            catch (Exception ex)
                            {
                                NGLog.Logger().Error(ex, "Failed to process Auxillary Menu!");
                                syncResult.AddRegister(new RegisterSyncInfo("Auxillary Menu", "Failed"));
                                break;
                            }

                            NGLog.Logger().Information($"User auxilliary menu processed");
                            syncResult.AddRegister(new RegisterSyncInfo("Auxillary Menu", "OK"));
                            ConfigurationManager.Instance.SetKeyValue(
                                "PersistDataModel\\LastSync\\AuxillaryMenu", timestamp, true);

                            break;
                        }
                    // Configuration is nested three deep: group elements, then flag elements, then
                    // entries. For example, a group named G holding an RS element with an entry
                    // KeyCode="A" Cfg="1" gives GroupCode G, KeyCode A and KeyValue 1.
                    case "Configuration":
                        {
                            try
                            {
                                var elements =
                              doc.Root.Element(el.Name.LocalName).Elements();

                                foreach (var element in
                                elements)
                                {
                                    var elements2 =
                                    element.Elements();

                                    // The flag is taken one level below the group here, not
                                    // directly under the section as in other registers.
                                    foreach (var element2 in
                                    elements2)
                                    {
                                        oprFlag = element2.Name.LocalName;

                                        // Only direct children of the flag element are read,
                                        // unlike the Descendants scans used by other registers.
                                        var child =
                                        element2.Elements();
                                        foreach (var finalConfig in child)
                                        {
                                            if (oprFlag == "RS")
                                            {
                                                configList.Add(new ConfigurationDBModel
                                                {
                                                    OprFlag = oprFlag,
                                                    GroupCode = element.Name.LocalName,
                                                    KeyCode = finalConfig.Attribute("KeyCode").Value.ToString(),
                                                    KeyValue = finalConfig.Attribute("Cfg").Value.ToString(),
                                                });
                                            }
                                            else
                                            {
                                                // Rows under other flags carry group and key only; a
                                                // Cfg attribute on them is not read, and a missing
                                                // KeyCode throws in either branch.
                                                configList.Add(new ConfigurationDBModel
                                                {
                                                    OprFlag = oprFlag,
                                                    GroupCode = element.Name.LocalName,
                                                    KeyCode = finalConfig.Attribute("KeyCode").Value.ToString()
                                                });
                                            }
                                        }
                                    }
                                }
                                xmlDataAccess.processConfigData(configList, dbPath);
                            }
                            catch (Exception ex)
                            {
                                NGLog.Logger().Error(ex, "Failed to process Configuration!");
                                syncResult.AddRegister(new RegisterSyncInfo("Configuration", "Failed"));
                                break;
                            }

                            // Global configuration is reloaded only when rows were found and
                            // stored; the OK entry is already in syncResult before the reload
                            // starts.
                            if (configList.Count <= 0)
                            {
                                break;
                            }

                            NGLog.Logger().Information($"Processed {configList.Count} configuration records");
                            syncResult.AddRegister(new RegisterSyncInfo("Configuration", "OK"));
                            // The reload runs outside the try, so an exception from it leaves
                            // ProcessRegisterMediator instead of being recorded as Failed, and the
                            // Configuration timestamp is then not saved.
                            await ConfigurationManager.Instance.ReloadGlobalConfig();
                            ConfigurationManager.Instance.SetKeyValue(
                                "PersistDataModel\\LastSync\\Configuration", timestamp, true);
                            break;
                        }
                    // RS records hold four "~|"-separated fields: code, description, type and
                    // language. "R1~|D1~|T~|L||R2~|D2~|T~|L" gives two reason codes. A record with
                    // fewer than four fields throws IndexOutOfRangeException and fails the whole
                    // register, while extra fields are ignored.
                    case "ReasonCode":
                        {
                            try
                            {
                                var elements =
                               doc.Root.Element(el.Name.LocalName).Elements();
                                foreach (var el2 in elements)
                                {
                                    oprFlag = el2.Name.LocalName;
                                    foreach (var attValue in el2.Descendants().Attributes())
                                    {
                                        foreach (var att in attValue.Value.Split(new[] { "||" }, StringSplitOptions.None))
                                        {
                                            if (oprFlag == "RS")
                                            {
                                                // StringSplitOptions.None keeps empty fields, so
                                                // "R1~|~|T~|L" stores an empty description instead
                                                // of shifting the later fields left.
                                                var val = att.Split(new[] { "~|" }, StringSplitOptions.None);
                                                reasonCodeList.Add(new ReasonCodeModel
                                                {
                                                    OprFlag = oprFlag,
                                                    reasonCode = val[0],
                                                    description = val[1],
                                                    reasonCodetype = val[2],
                                                    language = val[3]
                                                });
                                            }
                                            else
                                            {
                                                // Records under other flags are the key alone and
                                                // are not split, so "R1||R2" names two codes.
                                                reasonCodeList.Add(new ReasonCodeModel
                                                {
                                                    OprFlag = oprFlag,
                                                    reasonCode = att
                                                });
                                            }
                                        }
                                    }
                                }
                                xmlDataAccess.processReasonCodeData(reasonCodeList, dbPath);
                            }
                            catch (Exception ex)
                            {
                                NGLog.Logger().Error(ex, "Failed to process Reason Codes register!");
                                syncResult.AddRegister(new RegisterSyncInfo("Reason Codes", "Failed"));
                                break;
                            }

                            if (reasonCodeList.Count <= 0)
                            {
                                break;
                            }

                            NGLog.Logger().Information($"Processed {reasonCodeList.Count} reason codes records");
                            syncResult.AddRegister(new RegisterSyncInfo("Reason Codes", "OK"));
                            ConfigurationManager.Instance.SetKeyValue(
                                "PersistDataModel\\LastSync\\ReasonCode", timestamp, true);
                            break;
                        }
                    // RS form records need nine fields. An empty seventh field stores 0 instead of
                    // letting Convert.ToInt32("") throw, and "0" in the eighth or ninth field is
                    // stored as an empty material type or number. A non-numeric id, or a
                    // non-numeric fifth or sixth field, throws FormatException and fails the
                    // register.
                    case "ConfigFormMetaData":
                        {
                            try
                            {
                                var elements =
                                doc.Root.Element(el.Name.LocalName).Elements();

                                foreach (var el2 in elements)
                                {
                                    oprFlag = el2.Name.LocalName;
                                    foreach (var attValue in el2.Descendants().Attributes())
                                    {
                                        foreach (var att in attValue.Value.Split(new[] { "||" }, StringSplitOptions.None))
                                        {
                                            if (oprFlag == "RS")
                                            {
                                                var val = att.Split(new[] { "~|" }, StringSplitOptions.None);
                                                ConfigFormMetaDataList.Add(new ConfigurableFormType
                                                {
                                                    OprFlag = oprFlag,
                                                    id = Convert.ToInt32(val[0]),
                                                    type_code = val[1],
                                                    title = val[2],
                                                    html_file = val[3],
                                                    is_signature_required = Convert.ToInt32(val[4]),
                                                    is_printing_enabled = Convert.ToInt32(val[5]),
                                                    is_archive_enabled = string.IsNullOrEmpty(val[6])?0: Convert.ToInt32(val[6]),
                                                    material_type = val[7]=="0"? string.Empty: val[7],
                                                    material_number = val[8]=="0" ? string.Empty : val[8]
                                                });
                                            }
                                            else
                                            {
                                                // Records under other flags must be whole numbers,
                                                // since each is converted straight to the form id.
                                                ConfigFormMetaDataList.Add(new ConfigurableFormType
                                                {
                                                    OprFlag = oprFlag,
                                                    id = Convert.ToInt32(att)
                                                });
                                            }
                                        }
                                    }
                                }
                                // Runs only after every record of the section has parsed, so one
                                // bad record stores nothing from the section.
                                xmlDataAccess.processConfigFromMetaData(ConfigFormMetaDataList, dbPath);
                            }
                            catch (Exception ex)
                            {
                                NGLog.Logger().Error(ex, "Failed to process Configurable Forms!");
                                syncResult.AddRegister(new RegisterSyncInfo("Configurable Forms", "Failed"));
                                break;
                            }

                            if (ConfigFormMetaDataList.Count <= 0)
                            {
                                break;
                            }

                            NGLog.Logger().Information($"Processed {ConfigFormMetaDataList.Count} configurable forms records");
                            syncResult.AddRegister(new RegisterSyncInfo("Configurable Forms", "OK"));
                            ConfigurationManager.Instance.SetKeyValue(
                                "PersistDataModel\\LastSync\\ConfigForm", timestamp, true);
                            break;
                        }
                    // RS vehicle records need seven fields: id, vehicle code, total, shipping
                    // point and three section values. Numbers are parsed with the invariant
                    // culture, so the decimal mark is "." whatever the device locale.
                    case "VehicleCapacity":
                        {
                            try
                            {
                                var elements =
                              doc.Root.Element(el.Name.LocalName).Elements();

                                foreach (var el2 in elements)
                                {
                                    oprFlag = el2.Name.LocalName;
                                    foreach (var attValue in el2.Descendants().Attributes())
                                    {
                                        foreach (var att in attValue.Value.Split(new[] { "||" }, StringSplitOptions.None))
                                        {
                                            if (oprFlag == "RS")
                                            {
                                                var val = att.Split(new[] { "~|" }, StringSplitOptions.None);
                                                vehicleCapacityList.Add(new Vehicle
                                                {
                                                    OprFlag = oprFlag,
                                                    vehicle_capacity_id = Convert.ToInt32(val[0]),
                                                    vehicle_code = val[1],
                                                    total = Convert.ToInt32(Convert.ToDouble(val[2], CultureInfo.InvariantCulture)),
                                                    shipping_point = val[3],
                                                    section1 = Convert.ToDecimal(val[4], CultureInfo.InvariantCulture),
                                                    section2 = Convert.ToDecimal(val[5], CultureInfo.InvariantCulture),
                                                    section3 = Convert.ToDecimal(val[6], CultureInfo.InvariantCulture)
                                                });
                                            }
                                            else
                                            {
                                                // Records under other flags carry only the capacity
                                                // id and must be integers.
                                                vehicleCapacityList.Add(new Vehicle
                                                {
                                                    OprFlag = oprFlag,
                                                    vehicle_capacity_id = Convert.ToInt32(att)
                                                });
                                            }
                                        }
                                    }
                                }
                                xmlDataAccess.processVehicleData(vehicleCapacityList, dbPath);
                            }
                            catch (Exception ex)
                            {
                                NGLog.Logger().Error(ex, "Failed to process Vehicle Capacity register!");
                                syncResult.AddRegister(new RegisterSyncInfo("Vehicle Capacity", "Failed"));
                                break;
                            }

                            if (vehicleCapacityList.Count <= 0)
                            {
                                break;
                            }

                            NGLog.Logger().Information($"Processed {vehicleCapacityList.Count} vehicle capacity records");
                            syncResult.AddRegister(new RegisterSyncInfo("Vehicle Capacity", "OK"));
                            ConfigurationManager.Instance.SetKeyValue(
                                "PersistDataModel\\LastSync\\VehicleCapacity", timestamp, true);
                            break;
                        }
                    // RS surcharge records hold three fields, id, code and a tax flag, and the tax
                    // flag must also be an integer.
                    case "Surcharge":
                        {
                            try
                            {
                                var elements =
                               doc.Root.Element(el.Name.LocalName).Elements();

                                foreach (var el2 in elements)
                                {
                                    oprFlag = el2.Name.LocalName;
                                    foreach (var attValue in el2.Descendants().Attributes())
                                    {
                                        foreach (var att in attValue.Value.Split(new[] { "||" }, StringSplitOptions.None))
                                        {
                                            if (oprFlag == "RS")
                                            {
                                                // A non-numeric id or tax flag throws
                                                // FormatException, and the whole surcharge section
                                                // is then recorded as Failed.
                                                var val = att.Split(new[] { "~|" }, StringSplitOptions.None);
                                                priceList.Add(new PriceModel
                                                {
                                                    OprFlag = oprFlag,
                                                    SurchargeID = Convert.ToInt32(val[0]),
                                                    SurchargeCode = val[1],
                                                    isTax = Convert.ToInt32(val[2])
                                                });
                                            }
                                            else
                                            {
                                                priceList.Add(new PriceModel
                                                {
                                                    OprFlag = oprFlag,
                                                    SurchargeID = Convert.ToInt32(att)
                                                });
                                            }
                                        }
                                    }
                                }
                                xmlDataAccess.processPriceData(priceList, dbPath);
                            }
                            catch (Exception ex)
                            {
                                NGLog.Logger().Error(ex, "Failed to process Surcharge register!");
                                syncResult.AddRegister(new RegisterSyncInfo("Surcharge", "Failed"));
                                break;
                            }

                            if (priceList.Count <= 0)
                            {
                                break;
                            }

                            NGLog.Logger().Information($"Processed {priceList.Count} surcharge records");
                            syncResult.AddRegister(new RegisterSyncInfo("Surcharge", "OK"));
                            ConfigurationManager.Instance.SetKeyValue(
                                "PersistDataModel\\LastSync\\Surcharge", timestamp, true);
                            break;
                        }
                    // RS label records hold four fields: id, price_id, language code and
                    // description; the two ids must be integers.
                    case "SurchargeLabel":
                        {
                            try
                            {
                                var elements =
                               doc.Root.Element(el.Name.LocalName).Elements();

                                foreach (var el2 in elements)
                                {
                                    oprFlag = el2.Name.LocalName;
                                    foreach (var attValue in el2.Descendants().Attributes())
                                    {
                                        foreach (var att in attValue.Value.Split(new[] { "||" }, StringSplitOptions.None))
                                        {
                                            if (oprFlag == "RS")
                                            {
                                                var val = att.Split(new[] { "~|" }, StringSplitOptions.None);
                                                priceTextList.Add(new PriceTextModel
                                                {
                                                    OprFlag = oprFlag,
                                                    id = Convert.ToInt32(val[0]),
                                                    price_id = Convert.ToInt32(val[1]),
                                                    language_code = val[2],
                                                    description = val[3]
                                                });
                                            }
                                            else
                                            {
                                                // Records under other flags give the label id only.
                                                priceTextList.Add(new PriceTextModel
                                                {
                                                    OprFlag = oprFlag,
                                                    id = Convert.ToInt32(att)
                                                });
                                            }
                                        }
                                    }
                                }
                                xmlDataAccess.processPriceTextData(priceTextList, dbPath);
                            }
                            catch (Exception ex)
                            {
                                NGLog.Logger().Error(ex, "Failed to process Surcharge Labels!");
                                syncResult.AddRegister(new RegisterSyncInfo("Surcharge Labels", "Failed"));
                                break;
                            }

                            if (priceTextList.Count <= 0)
                            {
                                break;
                            }

                            NGLog.Logger().Information($"Processed {priceTextList.Count} surcharge labels records");
                            syncResult.AddRegister(new RegisterSyncInfo("Surcharge Labels", "OK"));
                            ConfigurationManager.Instance.SetKeyValue(
                                "PersistDataModel\\LastSync\\SurchargeLabel", timestamp, true);
                            break;
                        }
                    // Like UserPlant, storage locations come from element attributes; RS elements
                    // need locationtype and locationtypedesc, and elements under other flags need
                    // only locationtype.
                    case "Stock":
                        {
                            try
                            {
                                var elements =
                               doc.Root.Element(el.Name.LocalName).Elements();

                                foreach (var el2 in elements)
                                {
                                    oprFlag = el2.Name.LocalName;
                                    // Every descendant of the flag element becomes a row, so
                                    // nested elements count as locations too.
                                    foreach (var att in el2.Descendants())
                                    {
                                        if (oprFlag == "RS")
                                        {
                                            storageLocationList.Add(new StorageLocation
                                            {
                                                OprFlag = oprFlag,
                                                location_type = att.Attribute("locationtype").Value,
                                                location_type_desc = att.Attribute("locationtypedesc").Value
                                            });
                                        }
                                        else
                                        {
                                            storageLocationList.Add(new StorageLocation
                                            {
                                                OprFlag = oprFlag,
                                                location_type = att.Attribute("locationtype").Value
                                            });
                                        }
                                    }
                                }
                                xmlDataAccess.processStorageLocationData(storageLocationList, dbPath);
                            }
                            catch (Exception ex)
                            {
                                NGLog.Logger().Error(ex, "Failed to process Stock register!");
                                syncResult.AddRegister(new RegisterSyncInfo("Stock", "Failed"));
                                break;
                            }

                            if (storageLocationList.Count <= 0)
                            {
                                break;
                            }

                            NGLog.Logger().Information($"Processed {storageLocationList.Count} stock records");
                            syncResult.AddRegister(new RegisterSyncInfo("Stock", "OK"));
                            ConfigurationManager.Instance.SetKeyValue(
                                "PersistDataModel\\LastSync\\Stock", timestamp, true);
                            break;
                        }
                    // Barcode records are split the same way under every flag: each one needs two
                    // "~|"-separated fields, prefix and type, so "P1~|T1||P2~|T2" gives two rows.
                    // A record under any flag with no "~|" throws IndexOutOfRangeException.
                    case "Barcode":
                        {
                            try
                            {
                                var elements =
                               doc.Root.Element(el.Name.LocalName).Elements();

                                foreach (var el2 in elements)
                                {
                                    oprFlag = el2.Name.LocalName;
                                    foreach (var attValue in el2.Descendants().Attributes())
                                    {
                                        foreach (var att in attValue.Value.Split(new[] { "||" }, StringSplitOptions.None))
                                        {
                                            var val = att.Split(new[] { "~|" }, StringSplitOptions.None);
                                            barcodePrefixList.Add(new BarcodePrefixModel()
                                            {
                                                OprFlag = oprFlag,
                                                valid_barcode = val[0],
                                                barcode_type = val[1]
                                            });
                                        }
                                    }
                                }
                                xmlDataAccess.processBarcodeData(barcodePrefixList, dbPath);
                            }
                            catch (Exception ex)
                            {
                                NGLog.Logger().Error(ex, "Failed to process Barcodes register!");
                                syncResult.AddRegister(new RegisterSyncInfo("Barcodes", "Failed"));
                                break;
                            }

                            if (barcodePrefixList.Count <= 0)
                            {
                                break;
                            }

                            NGLog.Logger().Information($"Processed {barcodePrefixList.Count} barcode records");
                            syncResult.AddRegister(new RegisterSyncInfo("Barcodes", "OK"));
                            ConfigurationManager.Instance.SetKeyValue(
                                "PersistDataModel\\LastSync\\Barcode", timestamp, true);
                            break;
                        }
                    // RS phrase records hold an integer id and the phrase text; records under
                    // other flags are ids alone.
                    case "MemoPhrase":
                        {
                            try
                            {
                                var elements =
                               doc.Root.Element(el.Name.LocalName).Elements();

                                foreach (var el2 in elements)
                                {
                                    oprFlag = el2.Name.LocalName;
                                    // Here att is an attribute and att2 one record split from its
                                    // value.
                                    foreach (var att in el2.Descendants().Attributes())
                                    {
                                        foreach (var att2 in att.Value.Split(new[] { "||" }, StringSplitOptions.None))
                                        {
                                            if (oprFlag == "RS")
                                            {
                                                var val = att2.Split(new[] { "~|" }, StringSplitOptions.None);
                                                MemoPhraseList.Add(new MemoPhrase
                                                {
                                                    OprFlag = oprFlag,
                                                    id = Convert.ToInt32(val[0]),
                                                    memo_phrase = val[1]
                                                });
                                            }
                                            else
                                            {
                                                MemoPhraseList.Add(new MemoPhrase
                                                {
                                                    OprFlag = oprFlag,
                                                    id = Convert.ToInt32(att2)
                                                });
                                            }
                                        }
                                    }
                                }
                                // The list goes to the data access layer in a single call once
                                // every record has parsed.
                                xmlDataAccess.processMemoPhraseData(MemoPhraseList, dbPath);
                            }
                            catch (Exception ex)
                            {
                                NGLog.Logger().Error(ex, "Failed to process Memo Phrases!");
                                syncResult.AddRegister(new RegisterSyncInfo("Memo Phrases", "Failed"));
                                break;
                            }

                            if (MemoPhraseList.Count <= 0)
                            {
                                break;
                            }

                            NGLog.Logger().Information($"Processed {MemoPhraseList.Count} memo phrase records");
                            syncResult.AddRegister(new RegisterSyncInfo("Memo Phrases", "OK"));
                            ConfigurationManager.Instance.SetKeyValue(
                                "PersistDataModel\\LastSync\\MemoPhrase", timestamp, true);
                            break;
                        }
                    // RS subject records hold three fields: an integer id, the subject text and
                    // the subject code.
                    case "MemoSubject":
                        {
                            try
                            {
                                var elements =
                               doc.Root.Element(el.Name.LocalName).Elements();

                                foreach (var el2 in elements)
                                {
                                    oprFlag = el2.Name.LocalName;
                                    foreach (var att in el2.Descendants().Attributes())
                                    {
                                        // Records are split on "||" as in the other packed
                                        // registers; each record under another flag must be an
                                        // integer id.
                                        foreach (var att2 in att.Value.Split(new[] { "||" }, StringSplitOptions.None))
                                        {
                                            if (oprFlag == "RS")
                                            {
                                                var val = att2.Split(new[] { "~|" }, StringSplitOptions.None);
                                                MemoSubjectList.Add(new MemoSubject
                                                {
                                                    OprFlag = oprFlag,
                                                    id = Convert.ToInt32(val[0]),
                                                    memo_subject = val[1],
                                                    memo_subject_code = val[2]
                                                });
                                            }
                                            else
                                            {
                                                MemoSubjectList.Add(new MemoSubject
                                                {
                                                    OprFlag = oprFlag,
                                                    id = Convert.ToInt32(att2)
                                                });
                                            }
                                        }
                                    }
                                }
                                xmlDataAccess.processMemoSubjectData(MemoSubjectList, dbPath);
                            }
                            catch (Exception ex)
                            {
                                NGLog.Logger().Error(ex, "Failed to process Memo Phrases!");
                                syncResult.AddRegister(new RegisterSyncInfo("Memo Subjects", "Failed"));
                                break;
                            }

                            // The test is the positive form of the early break used by the other
                            // registers, with the same effect: only a non-empty section is
                            // reported OK and gets a new timestamp.
                            if (MemoSubjectList.Count > 0)
                            {
                                NGLog.Logger().Information($"Processed {MemoSubjectList.Count} memo subject records");
                                syncResult.AddRegister(new RegisterSyncInfo("Memo Subjects", "OK"));
                                ConfigurationManager.Instance.SetKeyValue(
                                    "PersistDataModel\\LastSync\\MemoSubject", timestamp, true);
                            }
                            break;
                        }
                }
            }
        }

        /// <summary>
        /// Downloads and applies registers, with bFlag meaning a full sync both for the URL and for
        /// the strict user handling. The RegistersSyncResult passed in is not kept, so per-register
        /// outcomes reach only the log; a user error in a full sync propagates to the caller.
        /// </summary>
        public async Task processRegisterMediator(bool bFlag)
        {
            NGLog.Logger()
                .Information("Downloading registers");
            var integrationMan = new IntegrationManager();
            // The URL is built before any network call, so errors in the backend settings surface
            // before anything is downloaded.
            var url = this.makeRegisterMediatorURL(bFlag);
            await ProcessRegisterMediator(await integrationMan.LaunchURLForUpdate(url, true), new RegistersSyncResult(), bFlag);
        }

        /// <summary>
        /// Builds the register download URL. With bFlag true every register is requested with an
        /// empty value; otherwise most registers carry the last sync time. Parameters appear in the
        /// query in the order they are added to the list.
        /// </summary>
        public Uri makeRegisterMediatorURL(bool bFlag)
        {
            try
            {
                var coreBusinessProcess = new CoreBusinessProcessGenFive();
                List<KeyValuePair<string, string>> lst = new List<KeyValuePair<string, string>>();
                // Read once and used for currentplant and userId further down, while the language
                // is read again from the singleton.
                var user = ConfigurationManager.Instance.CurrentUser;
                _ = new DataAccessManager("/storage/emulated/0/LiMA-NG/DB/ng_global.db");
                // One value serves every register in an incremental request; it is separate from
                // the per-register LastSync keys written by ProcessRegisterMediator.
                var lastSync = ConfigurationManager.Instance.LastSyncTime;

                int languageId = ConfigurationManager.Instance.CurrentUser.language.id;
                // A language id of -1 is sent as an empty currentLanguage, not as "-1".
                lst.Add(new KeyValuePair<string, string>("currentLanguage", (languageId == -1) ? "" : languageId.ToString()));
                lst.Add(new KeyValuePair<string, string>("currentConfig", ""));
                if (bFlag)
                {
                    lst.Add(new KeyValuePair<string, string>("Stock", ""));
                    lst.Add(new KeyValuePair<string, string>("VehicleCapacity", ""));
                    lst.Add(new KeyValuePair<string, string>("MemoSubject", ""));
                    lst.Add(new KeyValuePair<string, string>("MemoPhrase", ""));
                    lst.Add(new KeyValuePair<string, string>("DeliveryLanguage", ""));
                    lst.Add(new KeyValuePair<string, string>("Plant", ""));
                    lst.Add(new KeyValuePair<string, string>("Language", ""));
                    lst.Add(new KeyValuePair<string, string>("ReasonCode", ""));
                    lst.Add(new KeyValuePair<string, string>("BatchNumber", ""));
                    lst.Add(new KeyValuePair<string, string>("Barcode", ""));
                    lst.Add(new KeyValuePair<string, string>("TransportUnit", ""));
                    lst.Add(new KeyValuePair<string, string>("AuxillaryMenu", ""));
                    lst.Add(new KeyValuePair<string, string>("Configuration", ""));
                    lst.Add(new KeyValuePair<string, string>("UserPlant", ""));
                    lst.Add(new KeyValuePair<string, string>("Message", ""));
                    lst.Add(new KeyValuePair<string, string>("SurchargeLabel", ""));
                    lst.Add(new KeyValuePair<string, string>("ConfigFormMetaData", ""));
                    lst.Add(new KeyValuePair<string, string>("Surcharge", ""));
                    lst.Add(new KeyValuePair<string, string>("Menu", ""));
                    lst.Add(new KeyValuePair<string, string>("HHC_User", ""));
                }
                else
                {
                    // The null-or-empty guard hands EscapeUriString a non-null string, since it
                    // throws on null. Escaping turns a space into %20, so a time such as "yyyyMMdd
                    // HH:mm:ss" travels as one query value.
                    lst.Add(new KeyValuePair<string, string>("Stock", Uri.EscapeUriString(String.IsNullOrEmpty(lastSync) ? "" : lastSync)));
                    lst.Add(new KeyValuePair<string, string>("VehicleCapacity", Uri.EscapeUriString(String.IsNullOrEmpty(lastSync) ? "" : lastSync)));
                    lst.Add(new KeyValuePair<string, string>("MemoSubject", Uri.EscapeUriString(String.IsNullOrEmpty(lastSync) ? "" : lastSync)));
                    lst.Add(new KeyValuePair<string, string>("MemoPhrase", Uri.EscapeUriString(String.IsNullOrEmpty(lastSync) ? "" : lastSync)));
                    // DeliveryLanguage, BatchNumber, TransportUnit, AuxillaryMenu,
                    // ConfigFormMetaData and Menu are sent empty in both branches, so these six
                    // are requested the same way in a full and an incremental sync.
                    lst.Add(new KeyValuePair<string, string>("DeliveryLanguage", ""));
                    lst.Add(new KeyValuePair<string, string>("Plant", Uri.EscapeUriString(String.IsNullOrEmpty(lastSync) ? "" : lastSync)));
                    lst.Add(new KeyValuePair<string, string>("Language", Uri.EscapeUriString(String.IsNullOrEmpty(lastSync) ? "" : lastSync)));
                    lst.Add(new KeyValuePair<string, string>("ReasonCode", Uri.EscapeUriString(String.IsNullOrEmpty(lastSync) ? "" : lastSync)));
                    lst.Add(new KeyValuePair<string, string>("BatchNumber", ""));
                    lst.Add(new KeyValuePair<string, string>("Barcode", Uri.EscapeUriString(String.IsNullOrEmpty(lastSync) ? "" : lastSync)));
                    lst.Add(new KeyValuePair<string, string>("TransportUnit", ""));
                    lst.Add(new KeyValuePair<string, string>("AuxillaryMenu", ""));
                    lst.Add(new KeyValuePair<string, string>("Configuration", Uri.EscapeUriString(String.IsNullOrEmpty(lastSync) ? "" : lastSync)));
                    lst.Add(new KeyValuePair<string, string>("UserPlant", Uri.EscapeUriString(String.IsNullOrEmpty(lastSync) ? "" : lastSync)));
                    lst.Add(new KeyValuePair<string, string>("Message", Uri.EscapeUriString(String.IsNullOrEmpty(lastSync) ? "" : lastSync)));
                    lst.Add(new KeyValuePair<string, string>("SurchargeLabel", Uri.EscapeUriString(String.IsNullOrEmpty(lastSync) ? "" : lastSync)));
                    lst.Add(new KeyValuePair<string, string>("ConfigFormMetaData", ""));
                    lst.Add(new KeyValuePair<string, string>("Surcharge", Uri.EscapeUriString(String.IsNullOrEmpty(lastSync) ? "" : lastSync)));
                    lst.Add(new KeyValuePair<string, string>("Menu", ""));
                    lst.Add(new KeyValuePair<string, string>("HHC_User", Uri.EscapeUriString(String.IsNullOrEmpty(lastSync) ? "" : lastSync)));
                }

                // These values are added without escaping, and makeQueryString adds none, so they
                // pass into the query as they are.
                lst.Add(new KeyValuePair<string, string>("currentplant", user.plantId));
                lst.Add(new KeyValuePair<string, string>("version", CommonBase.VersionNumber));
                lst.Add(new KeyValuePair<string, string>("did", ConfigurationManager.Instance.DeviceID));
                // didpwd is always sent empty.
                lst.Add(new KeyValuePair<string, string>("didpwd", string.Empty));
                lst.Add(new KeyValuePair<string, string>("userId", user.userId));
                // The query ends with a trailing "&", as makeQueryString always adds one.
                var query = makeQueryString(lst);
                var backend = ConfigurationManager.Instance.ConfiguredBackend;

                // UriBuilder starts with the http scheme and sets the scheme to https only when
                // usehttps is exactly "1"; any other value keeps http on the configured port.
                var builder = new UriBuilder();
                if (backend.usehttps == "1")
                {
                    builder.Scheme = "https";
                }
                builder.Host = backend.host;
                // A port that is not a number throws FormatException out of this method.
                builder.Port = Convert.ToInt32(backend.port);
                // backend.path is used as given, so "/app" produces "/app/RegisterMediator.aspx".
                builder.Path = backend.path + "/RegisterMediator.aspx";
                builder.Query = query;
                return builder.Uri;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Builds the system information URL from the same backend settings, with only the device
        /// ID, user and plant as parameters.
        /// </summary>
        public Uri makeSysInfoMediatorURL()
        {
            try
            {
                List<KeyValuePair<string, string>> userInfoMedLst = new List<KeyValuePair<string, string>>();
                var user = ConfigurationManager.Instance.CurrentUser;
                userInfoMedLst.Add(new KeyValuePair<string, string>("did", ConfigurationManager.Instance.DeviceID));
                userInfoMedLst.Add(new KeyValuePair<string, string>("userId", user.userId));
                userInfoMedLst.Add(new KeyValuePair<string, string>("currentplant", user.plantId));
                // The query again ends with a trailing "&".
                var query = makeQueryString(userInfoMedLst);
                var backend = ConfigurationManager.Instance.ConfiguredBackend;

                var builder = new UriBuilder();
                if (backend.usehttps == "1")
                {
                    builder.Scheme = "https";
                }
                builder.Host = backend.host;
                builder.Port = Convert.ToInt32(backend.port);
                builder.Path = backend.path + "/SysInfoMediator.aspx";
                builder.Query = query;
                return builder.Uri;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        ///   Constructs a query string from the given key/value pairs
        /// </summary>
        /// <param name="nvc">
        ///   The key/value pairs
        /// </param>
        /// <returns>
        /// </returns>
        public string makeQueryString(List<KeyValuePair<string, string>> nvc)
        {
            // Joins pairs as key=value with "&" between them and no escaping. A trailing "&" is
            // always added, so pairs a=1 and b=(empty) give "a=1&b=&", and an empty list gives
            // "&".
            try
            {
                var sb = new StringBuilder();

                // The flag keeps a separator from being written before the first pair.
                var first = true;
                foreach (var key in nvc)
                {
                    if (!first)
                    {
                        sb.Append("&");
                    }

                    // A null value formats as an empty string, so the key is still sent with
                    // nothing after "=".
                    sb.AppendFormat("{0}={1}", key.Key, key.Value);
                    first = false;
                }
                sb.Append("&");

                return sb.ToString();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// This method is used to delete xml file from setting directory
        /// </summary>
        /// <param name="xmlFileName">Name of the file to be deleted</param>
        public static void DeleteXMLFile(string xmlFileName)
        {
            // The Settings directory path and the file name are joined with "/"; a file that does
            // not exist is left alone, and any exception goes to the caller, which for menus is
            // that section's catch.
            try
            {
                var xmlFilePath = LNGFileManager.Instance.GetDirectoryPath("Settings").AbsolutePath + "/" + xmlFileName;
                if (LNGFileManager.Instance.IsFileExits(xmlFilePath))
                {
                    LNGFileManager.Instance.DeleteFile(xmlFilePath);
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Parses a printer layout response made of two parts joined by a fixed separator: an XML
        /// index of layouts and a block of raw layout definitions. The stored print layouts are
        /// deleted only once the whole response is parsed, so a response that fails to parse
        /// keeps them. Returns the number of layouts handed to the data access layer.
        /// </summary>
        public static int ProcessPrinterLayoutMediator(string dataString)
        {
            // The new instance is discarded, so only the work done by its constructor matters
            // here.
            var coreBusinessProcess = new CoreBusinessProcessGenFive();

            var xmlDataAccess = new XMLDataAccessGenFive();
            var dataAccessManager = new DataAccessManager();
            // Either separator string splits the response, and only the first two parts are read.
            // A response with no separator gives one part, so reading the second part throws
            // IndexOutOfRangeException before anything is deleted.
            var splitStrings = new[] { "#@Â£$@Â£$@Â£$@$#", "#@£$@£$@£$@$#" };
            var neopostXML = dataString.Split(splitStrings, StringSplitOptions.None);
            var layoutSource = neopostXML[0];
            // Only the first part is parsed as XML; the definitions part is searched as plain
            // text.
            XDocument doc = XDocument.Parse(layoutSource);
            var layoutDefinition = neopostXML[1];

            var printerLayoutList = new List<PrinterLayout>();
            // Holds only the most recently built layout; the list holds every one.
            PrinterLayout printerLayout = null;

            // The root must carry Timestamp; unlike the register sections there is no fallback, so
            // a missing attribute throws NullReferenceException. Every layout gets this same
            // stamp.
            var timestamp = doc.Root.Attribute("Timestamp").Value;
            foreach (
                var el in
                    doc.Root.Elements().Select(el => el))
            {
                // Each root child is a layout group that needs a typeid attribute; a group without
                // one throws.
                var id = el.Attribute("typeid").Value;
                foreach (var attValue in el.Descendants())
                {
                    // Only groups whose typeid ends with "NG" are kept. The test depends only on
                    // the group, so a group with another typeid contributes nothing, and its
                    // typeid is stored as each layout's type.
                    if (id.EndsWith("NG"))
                    {
                        // Each descendant needs id, name and lang attributes. Spaces are removed
                        // from the name, so "Layout One" becomes "LayoutOne".
                        printerLayout = new PrinterLayout
                        {
                            layout_id = Convert.ToInt32(attValue.Attribute("id").Value),
                            layout_name = attValue.Attribute("name").Value.Replace(" ", string.Empty),
                            time_stamp = timestamp,
                            layout_type = id,
                            language_code = attValue.Attribute("lang").Value
                        };

                        printerLayoutList.Add(printerLayout);
                    }
                }
            }

            foreach (var printerLayoutItem in printerLayoutList)
            {
                // Definitions are wrapped in tags named by the numeric id. For id 7 and text
                // "<7><lo>AB'C</lo></7>", the start is 0 and the end 16, so the first cut is
                // "<lo>AB'C</lo>"; the second cut gives "AB'C", stored as "AB''C".
                var layoutIdStart = "<" + printerLayoutItem.layout_id + ">";
                var layoutIdEnd = "</" + printerLayoutItem.layout_id + ">";
                // IndexOf finds the first occurrence, so if an id appears twice only its first
                // block is used.
                var layoutPositionStart = layoutDefinition.IndexOf(layoutIdStart);
                var layoutPositionEnd = layoutDefinition.IndexOf(layoutIdEnd);

                // Both tags must be present with the end after the start; otherwise layout_def
                // stays unset, and the layout is still stored and counted.
                if (layoutPositionStart > -1 && layoutPositionEnd > layoutPositionStart)
                {
                    var resultSet = layoutDefinition.Substring(layoutPositionStart + layoutIdStart.Length, (layoutPositionEnd - layoutPositionStart) - layoutIdStart.Length);

                    // The <lo> block is searched only inside that layout's own text, so an <lo>
                    // belonging to another layout is never picked up.
                    layoutPositionStart = resultSet.IndexOf("<lo>");
                    layoutPositionEnd = resultSet.IndexOf("</lo>");
                    if (layoutPositionStart > -1 && layoutPositionEnd > layoutPositionStart)
                    {
                        // 4 is the length of "<lo>". Each ' is doubled, the way single quotes are
                        // written inside SQL string literals.
                        printerLayoutItem.layout_def = resultSet.Substring(layoutPositionStart + 4, layoutPositionEnd - layoutPositionStart - 4).ToString().Replace("'", "''");
                    }
                }
            }

            // Deleting before the write replaces the stored set instead of merging into it, so a
            // layout missing from the response is gone afterwards.
            dataAccessManager.DeletePrintLayout();
            xmlDataAccess.processPrinterLayoutMediatorData(printerLayoutList);

            NGLog.Logger().Information($"Processed {printerLayoutList.Count} printer layouts");
            // The count includes layouts whose definition was not found.
            return printerLayoutList.Count;
        }

        /// <summary>
        /// Downloads the printer layouts and applies them; a failure in building the URL,
        /// downloading or parsing is logged and then rethrown to the caller. The layout count from
        /// ProcessPrinterLayoutMediator is not returned.
        /// </summary>
        public async Task processPrinterLayoutMediator(bool bFlag)
        {
            try
            {
                var integrationMan = new IntegrationManager();
                var url = this.makePrinterLayoutMediatorURL(bFlag);
                var printerLayoutTransportString = await integrationMan.LaunchURLForUpdate(url, false);
                ProcessPrinterLayoutMediator(printerLayoutTransportString);
            }
            catch (Exception ex)
            {
                NGLog.Logger().Error(ex, "Printer layout download failed");
                throw ex;
            }
        }

        /// <summary>
        /// Builds the printer layout URL. layout and layoutids are always sent empty, and the
        /// scheme, host, port and path follow the same backend rules as the register URL.
        /// </summary>
        public Uri makePrinterLayoutMediatorURL(bool bFlag)
        {
            try
            {
                var coreBusinessProcess = new CoreBusinessProcessGenFive();
                List<KeyValuePair<string, string>> plMedLst = new List<KeyValuePair<string, string>>();
                var user = ConfigurationManager.Instance.CurrentUser;
                _ = new DataAccessManager("/storage/emulated/0/LiMA-NG/DB/ng_global.db");
                // CommonBase.Version is read here, while the query sends CommonBase.VersionNumber.
                var version = CommonBase.Version;

                plMedLst.Add(new KeyValuePair<string, string>("currentplant", user.plantId));
                plMedLst.Add(new KeyValuePair<string, string>("layout", ""));
                plMedLst.Add(new KeyValuePair<string, string>("layoutids", ""));
                plMedLst.Add(new KeyValuePair<string, string>("version", CommonBase.VersionNumber));
                plMedLst.Add(new KeyValuePair<string, string>("did", ConfigurationManager.Instance.DeviceID));
                plMedLst.Add(new KeyValuePair<string, string>("didpwd", string.Empty));
                plMedLst.Add(new KeyValuePair<string, string>("userId", user.userId));
                // As with the other URLs, the query ends with a trailing "&" and the values are
                // not escaped.
                var query = makeQueryString(plMedLst);
                var backend = ConfigurationManager.Instance.ConfiguredBackend;

                var builder = new UriBuilder();
                if (backend.usehttps == "1")
                {
                    builder.Scheme = "https";
                }
                builder.Host = backend.host;
                builder.Port = Convert.ToInt32(backend.port);
                builder.Path = backend.path + "/PrinterLayoutMediator.aspx";
                builder.Query = query;
                return builder.Uri;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Writes a fixed table of six transport units defined here rather than taken from a
        /// download, and returns 6. Every field except id is stored as a string.
        /// </summary>
        public static int ProcessTransportUnit()
        {
            var coreBusinessProcess = new CoreBusinessProcessGenFive();

            var xmlDataAccess = new XMLDataAccessGenFive();

            List<TransportUnit> oTransportUnitsNew = new List<TransportUnit>();
            oTransportUnitsNew.Add(new TransportUnit
            {
                id = 1,
                un_category = "1",
                un_number = "",
                transport_combination = "1",
                transport_unit_threshold = "20",
                transport_unit_factor = "50",
            });
            oTransportUnitsNew.Add(new TransportUnit
            {
                id = 2,
                un_category = "1",
                un_number = "1005",
                transport_combination = "2",
                transport_unit_threshold = "50",
                transport_unit_factor = "20",
            });
            oTransportUnitsNew.Add(new TransportUnit
            {
                id = 3,
                un_category = "1",
                un_number = "1017",
                transport_combination = "2",
                transport_unit_threshold = "50",
                transport_unit_factor = "20",
            });
            oTransportUnitsNew.Add(new TransportUnit
            {
                id = 4,
                un_category = "2",
                un_number = "",
                transport_combination = "3",
                transport_unit_threshold = "333",
                transport_unit_factor = "3",
            });
            oTransportUnitsNew.Add(new TransportUnit
            {
                id = 5,
                un_category = "3",
                un_number = "",
                transport_combination = "4",
                transport_unit_threshold = "1000",
                transport_unit_factor = "1",
            });
            oTransportUnitsNew.Add(new TransportUnit
            {
                id = 6,
                un_category = "4",
                un_number = "",
                transport_combination = "5",
                transport_unit_threshold = "0",
                transport_unit_factor = "0",
            });
            // Each call passes the same six rows to the data access layer.
            xmlDataAccess.ProcessTransportUnitData(oTransportUnitsNew);

            NGLog.Logger().Information($"Processed {oTransportUnitsNew.Count} transport unit records");
            return oTransportUnitsNew.Count;
        }

        #endregion
    }
}
