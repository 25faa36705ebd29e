/*
 * Builds request URLs for the configured backend's SysInfo.asp, Register.asp and printerlayout.asp
 * endpoints, downloads the responses through IntegrationManager, and writes the parsed data to
 * local storage, settings files and configuration keys. Each public fetch method builds its URL
 * first, then downloads, then hands the response string to a static parser, which can also be
 * called on its own with a string already fetched. The register parser dispatches each child of
 * the XML root by element name to its own handler. Each handler builds model lists, passes them to
 * a data-access class, logs, adds an OK or Failed entry to a RegistersSyncResult and stamps a UTC
 * last-sync key. Printer layouts come as an XML header and a text body joined by a separator, and
 * plants have their own request and parser.
 */
using System;
using System.Collections.Generic;
using Draravo.LiMA_NG.Common;
using Draravo.LiMA_NG.Model;
using Draravo.LiMA_NG.DataAccess;
using System.Text;
using Draravo.LiMA_NG.Integration;
using System.Threading.Tasks;
using System.Xml.Linq;
using System.Linq;

namespace Draravo.LiMA_NG.Business.Others
{
    /// <summary>
    /// Instance methods build URLs and run fetches; the parsers and helpers are static and create
    /// their own data-access objects, so they need no instance.
    /// </summary>
    public class RegisterManagerNIPP
    {
        private readonly Draravo.LiMA_NG.DataAccess.DataAccessManager dataAccess;

		public RegisterManagerNIPP()
        {
            dataAccess = new DataAccessManager();
        }

		/// <summary>
		/// Returns a URL to SysInfo.asp on the configured backend with only the current plant in
		/// the query, e.g. "currentplant=P1&amp;". The scheme is switched to https only when
		/// usehttps is exactly "1"; otherwise UriBuilder keeps its default http scheme. The port
		/// string must convert to an int, or Convert throws.
		/// </summary>
		public Uri MakeSysInfoMediatorURL()
        {
			try
			{
				List<KeyValuePair<string, string>> parameters = new List<KeyValuePair<string, string>>();
				UserDecriptor userData = ConfigurationManager.Instance.CurrentUser;

				parameters.Add(new KeyValuePair<string, string>("currentplant", userData.plantId));
                string sQueryString = MakeQueryString(parameters);
                system currentSystem = ConfigurationManager.Instance.ConfiguredBackend;
				UriBuilder SysInfoMediatorUriBuilder = new UriBuilder();

                if (currentSystem.usehttps == "1")
                {
                    SysInfoMediatorUriBuilder.Scheme = "https";
                }

                SysInfoMediatorUriBuilder.Host = currentSystem.host;
				SysInfoMediatorUriBuilder.Port = Convert.ToInt32(currentSystem.port);
				SysInfoMediatorUriBuilder.Path = currentSystem.path + "/SysInfo.asp";
				SysInfoMediatorUriBuilder.Query = sQueryString;

				return SysInfoMediatorUriBuilder.Uri;

			}
			catch (Exception)
			{
				// A bare throw rethrows the original exception with its stack trace unchanged.
				throw;
			}
        }

		/// <summary>
		/// Joins the pairs in list order as key=value separated by '&amp;' and always ends with one
		/// more '&amp;'. For [(a,1),(b,2)] the result is "a=1&amp;b=2&amp;"; an empty list gives
		/// "&amp;". Keys and values are written exactly as given. Duplicate keys are kept, each in
		/// its own pair.
		/// </summary>
		public string MakeQueryString(List<KeyValuePair<string, string>> nvc)
        {
            try
            {
                StringBuilder sb = new StringBuilder();
                bool isFirstParam = true;

                foreach (var parameter in nvc)
                {
                    // Only pairs after the first get a leading separator, so the string never
                    // starts with '&'.
                    if (!isFirstParam)
                    { sb.Append("&"); }

                    sb.AppendFormat("{0}={1}", parameter.Key, parameter.Value);
					isFirstParam = false;
                }

                // Added once after the loop, so every query built by this class, including one
                // from an empty list, ends in '&'.
                sb.Append("&");

                return sb.ToString();
            }
            catch (Exception )
            {
                throw;
            }
        }

		/// <summary>
		/// Builds the register URL, downloads the response and parses it in that order. This
		/// overload passes a new RegistersSyncResult that it does not return to the caller. The
		/// defaultLanugageID argument plays no part in its result.
		/// </summary>
		public async Task ProcessRegisterMediator(bool bFlag, int defaultLanugageID)
        {
			IntegrationManager CallSweb = new IntegrationManager();

			var mediatorImportManifestURL = await MakeRegisterMediatorURL(bFlag);
			string dataString = await CallSweb.LaunchURLForUpdate(mediatorImportManifestURL, false);
			await ProcessRegisterMediator(dataString, new RegistersSyncResult());
        }

		internal async Task RegisterForCylinderStatusPush()
		{
			// Passes false to the server manager's push registration and awaits it, so a failure
			// there reaches the caller.
			await ServerManagerFactory.Instance.Manager.RegisterDeviceForCylinderStatusPush(false);
		}

		/// <summary>
		/// Removes cylinder master rows whose chgtimestamp is at least the configured number of
		/// days older than the local clock. With NbrDaysForKeepingCylinderMaster set to 30, a row
		/// changed 31 days ago gives TotalDays of about 31, which is &gt;= 30, so it is deleted;
		/// one changed 29 days ago is kept. The timestamp string is parsed with Convert.ToDateTime,
		/// so a value that does not parse throws and stops the loop.
		/// </summary>
		internal static  void ProcessCylinderMasterDataDelete()
		{
			DataAccessManager dataAccess = new DataAccessManager();
			List<CylinderMaster> lstCylinderMasterPageData = dataAccess.GetCylinderStatusData();
			double msNbrDays = Convert.ToDouble(ConfigurationManager.Instance.checkByKeyInSection("Common", "NbrDaysForKeepingCylinderMaster"));
			foreach (CylinderMaster listMasterDataPage in lstCylinderMasterPageData)
			{
				if ((DateTime.Now - Convert.ToDateTime(listMasterDataPage.chgtimestamp)).TotalDays >= msNbrDays)
				{
					dataAccess.DeleteCylinderMasterDataByTimeStamp(listMasterDataPage);
				}
			}
		}

		/// <summary>
		/// Parses a Register.asp response and stores each register it finds. Each root child is
		/// matched by local name, and names with no case are skipped. Every case has its own
		/// try/catch, so a failing register logs, adds a Failed entry and lets the loop go on to
		/// the next register. The model lists are declared once for the whole call, so a register
		/// element that appears twice appends to the earlier records and submits them again.
		/// XDocument.Parse runs before any try block, so malformed XML throws to the caller before
		/// anything is stored.
		/// </summary>
		static public async Task ProcessRegisterMediator(string dataString, RegistersSyncResult syncResult)
        {
            string ssTypeId = string.Empty;
            int plantLanguageID = -1;
			IEnumerable<XElement> objRecord = Enumerable.Empty<XElement>();

          	List<BarcodePrefixModel> lstBarcodeDB = new List<BarcodePrefixModel>();
			List<StorageLocation> lstStorageLocationDB = new List<StorageLocation>();
			List<ReasonCodeModel> lstReasonCodeDB = new List<ReasonCodeModel>();
			List<Cylinder> lstCylinder = new List<Cylinder>();
			List<Product> lstProduct = new List<Product>();
            XMLDataAccessNIPP xmlDataAccess = new XMLDataAccessNIPP();
            Draravo.LiMA_NG.DataAccess.XMLDataAccessGenFive xmlDataAccessImpress = new Draravo.LiMA_NG.DataAccess.XMLDataAccessGenFive();

			// Unlike the printer-layout parser, which swaps -1 for a given default, this path
			// stores whatever id GetDeviceLanguage returns as the user's language_code.
			int iDefaultLanguageID = await GetDeviceLanguage();
            plantLanguageID = iDefaultLanguageID;

            XDocument xmlDocument = XDocument.Parse(dataString);
            string sXMLRootMenu = string.Empty;
            // Resolved once before the loop and used by the Menu case. The AuxillaryMenu case
            // resolves the same directory again itself.
            Java.IO.File settingFolderDirectory = Common.LNGFileManager.Instance.GetDirectoryPath("Settings");

            // The backend type chooses the storage class for complaint reasons and decides whether
            // the Product register is handled at all. The current user is needed to find the
            // matching entry in HHC_User.
            var backend = ConfigurationManager.Instance.ConfiguredBackendType;
            var currentUser = ConfigurationManager.Instance.CurrentUser;

            var desc = xmlDocument.Root.Elements().Select(el => el);
			foreach (var isgItemId in desc)
            {
				var registerName = isgItemId.Name.LocalName;
				switch (registerName)
				{
					// Only children named RS are searched, and only the descendant whose username
					// matches the logged-in user id, compared in upper case, is stored. If no
					// descendant matches, nothing is stored and no entry, OK or Failed, is added
					// to syncResult.
					case "HHC_User":
						try
						{
							objRecord = isgItemId.Elements();
							foreach (var element in objRecord)
							{
								IEnumerable<XElement> elements = element.Descendants();
								foreach (XElement element1 in elements)
								{
									if (element.Name.LocalName == "RS")
									{
										// A descendant without a username attribute makes Value
										// throw a NullReferenceException, which the catch below
										// turns into a Failed entry.
										string sUserName = element1.Attribute("username").Value.ToUpper();
                                        if (currentUser.userId.ToUpper() == sUserName)
										{
											NGUser nguser = new NGUser();
                                            // A stored user keeps its row's id, so the row is
                                            // replaced; a new one takes one more than the value
                                            // returned by GetPrimaryKeyValue for NGUser.
                                            nguser.id = xmlDataAccess.GetUserDatabyUserName(sUserName)?.id ?? xmlDataAccess.GetPrimaryKeyValue("NGUser") + 1;
											// Convert.ToInt32 of a null string returns 0, so a
											// missing menu_id or auxillarymenu_id attribute stores
											// 0 instead of failing.
											nguser.menu_id = Convert.ToInt32(element1.Attribute("menu_id")?.Value);
											nguser.user_name = sUserName;
											nguser.first_name = element1.Attribute("firstName")?.Value;
											nguser.last_name = element1.Attribute("lastName")?.Value;
											nguser.auxillary_menu_id = Convert.ToInt32(element1.Attribute("auxillarymenu_id")?.Value);
											// The language comes from the device culture lookup,
											// not from the register or the plant.
											nguser.language_code = Convert.ToString(plantLanguageID);
                                            // The password is not in the register; the one held by
                                            // the current session user is stored with the row.
                                            nguser.password = currentUser.userpwd;

                                            // An attribute that is absent, empty or "N" stores 0;
                                            // any other value, for example "Y", stores 1.
                                            string mustChangePassword = element1.Attribute("MustChangePassword")?.Value;
                                            nguser.must_change_password = string.IsNullOrEmpty(mustChangePassword) || mustChangePassword == "N"
                                                                            ? 0 : 1;
                                            
                                            // The row is written first and the user provider
                                            // reloaded afterwards, so the reload reads the updated
                                            // row.
                                            await xmlDataAccess.ProcessNGUsers(nguser);
                                            await ConfigurationManager.Instance.ReloadConfiguration(ConfigurationManager.NGUserProviderID);
                                            
                                            NGLog.Logger().Information("Processed handheld users");

											syncResult.AddRegister(new RegisterSyncInfo("Handheld Users", "OK"));

											// Last-sync stamps in this class are UTC, formatted
											// with the invariant culture as yyyyMMdd HH:mm:ss, so
											// they do not depend on the device locale.
											ConfigurationManager.Instance.SetKeyValue("PersistDataModel\\LastSync\\HHCUsers", 
                                                                                      DateTime.UtcNow.ToString("yyyyMMdd HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture),
                                                                                      true);
											// This break leaves only the loop over descendants.
											// The loop over register children goes on, so a second
											// RS child holding the same user would be processed
											// again.
											break;
										}
									}
								}
							}
						}
						catch (Exception iException)
						{
							NGLog.Logger().Error(iException, "Failed to process Handheld Users register!");
							syncResult.AddRegister(new RegisterSyncInfo("Handheld Users", "Failed"));
						}
						break;
					case "Menu":
						try
						{
							// Root.Element returns the first root child with this name, which is
							// the current element unless the name repeats. The whole element, tags
							// included, is serialized.
							sXMLRootMenu = xmlDocument.Root.Element(isgItemId.Name.LocalName).ToString();
							LNGFileManager.Instance.WriteFile(settingFolderDirectory.AbsolutePath + "/MenuDescriptor.xml", sXMLRootMenu);
						}
						catch (Exception iException) {
							NGLog.Logger().Error(iException, "Failed to process Menu!");
							syncResult.AddRegister(new RegisterSyncInfo("Menu", "Failed"));
							// A break inside the catch leaves the switch, so a failed write adds
							// only Failed and skips the OK entry and the last-sync stamp.
							break;
						}

						NGLog.Logger().Information("User menu processed");

						syncResult.AddRegister(new RegisterSyncInfo("Menu", "OK"));
						ConfigurationManager.Instance.SetKeyValue("PersistDataModel\\LastSync\\Menu", DateTime.UtcNow.ToString("yyyyMMdd HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture), true);
						break;

					case "AuxillaryMenu":
						try
						{
                            // The existing auxiliary menu file is removed before the new one is
                            // written. If the delete throws, the catch marks the register Failed
                            // and nothing is written.
                            NGLog.Logger().Debug(LNGResourceManager.Instance.GetString("DeleteAuxMenu"));

							// Delete existing File
							DeleteXMLFile("AuxillaryMenuDescriptor.xml");

							Java.IO.File dirPath = LNGFileManager.Instance.GetDirectoryPath("Settings");

							sXMLRootMenu = xmlDocument.Root.Element(isgItemId.Name.LocalName).ToString();

                            // The whole serialized element is passed as argument {0} of the
                            // resource format string, so large menus produce large debug entries.
                            NGLog.Logger().Debug(string.Format(LNGResourceManager.Instance.GetString("PrintAuxMenuData"), sXMLRootMenu));

							LNGFileManager.Instance.WriteFile(dirPath.AbsolutePath + "/AuxillaryMenuDescriptor.xml", sXMLRootMenu);
						}
						catch (Exception iException) {
							NGLog.Logger().Error(iException, "Failed to process Auxillary Menu!");
							syncResult.AddRegister(new RegisterSyncInfo("Auxillary Menu", "Failed"));
							break;
						}

						NGLog.Logger().Information("User auxilliary menu processed");

						syncResult.AddRegister(new RegisterSyncInfo("Auxillary Menu", "OK"));
						ConfigurationManager.Instance.SetKeyValue("PersistDataModel\\LastSync\\AuxillaryMenu", DateTime.UtcNow.ToString("yyyyMMdd HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture), true);
						break;

					case "Configuration":
						try
						{
                            // The register is nested three levels deep: each child of the register
                            // is a group whose name becomes group_code; inside a group, an RS
                            // element holds rows to add and any other element holds rows to
                            // delete; their children carry KeyCode and, for additions, Cfg.
                            List<Model.Configuration> toAdd = new List<Model.Configuration>();
                            List<Model.Configuration> toDel = new List<Model.Configuration>();
							foreach (var elementData in isgItemId.Elements())
							{
								foreach (var element in elementData.Elements())
								{
									foreach (var element1 in element.Elements())
									{
										if (element.Name.LocalName == "RS")
                                        {
                                            toAdd.Add(new Model.Configuration()
                                            {
                                                id = null,
                                                group_code = elementData.Name.LocalName,
                                                key_code = element1.Attribute("KeyCode").Value.ToString(),
                                                key_value = element1.Attribute("Cfg").Value.ToString()
                                            });
										}
                                        else
                                        {
                                            // A deletion is identified by group and key alone, so
                                            // no Cfg attribute is read.
                                            toDel.Add(new Model.Configuration()
                                            {
                                                group_code = elementData.Name.LocalName,
                                                key_code = element1.Attribute("KeyCode").Value.ToString()
                                            });
                                        }
									}
								}
							}

                            // Called even when both lists are empty. The stamp, the global config
                            // reload and the OK entry follow only when at least one row was added
                            // or deleted; an empty register adds no entry to syncResult.
                            await DataAccessManager.ProcessConfigurations(toAdd, toDel);
                            if (toAdd.Count + toDel.Count > 0)
							{
								NGLog.Logger().Information(string.Format("Processed configuration records: added={0}, deleted={1}", toAdd.Count, toDel.Count));
								ConfigurationManager.Instance.SetKeyValue("PersistDataModel\\LastSync\\Configuration",
                                                                          DateTime.UtcNow.ToString("yyyyMMdd HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture),
                                                                          true);
                                // Reloaded after the stamp and only on change, so the in-memory
                                // global configuration picks up the stored rows.
                                await ConfigurationManager.Instance.ReloadGlobalConfig();
                                syncResult.AddRegister(new RegisterSyncInfo("Configuration", "OK"));
							}
						}
						catch (Exception iException) {
							NGLog.Logger().Error(iException, "Failed to process Configuration!");
							syncResult.AddRegister(new RegisterSyncInfo("Configuration", "Failed"));
							break;
						}
						break;


					case "ComplaintReason":
						try
						{
							objRecord = isgItemId.Elements();
							foreach (var element3 in objRecord)
							{
								ssTypeId = element3.Name.LocalName;
								// Every attribute of every descendant is read, whatever its name.
								// Each attribute value is a list of records joined by "||".
								var custAttributes = element3.Descendants().Attributes();

								foreach (var element in custAttributes)
								{
									// For example, "A1~|Leak~|C~|EN||A2~|Dent~|C~|EN" splits into
									// two records. An empty value yields one empty record.
									string[] EachRecord = element.Value.Split(new string[] { "||" }, StringSplitOptions.None);

									foreach (string record in EachRecord)
									{
										if (ssTypeId == "RS")
										{
											// An RS record must have at least four "~|" fields:
											// code, description, type and language. Fewer fields
											// throw IndexOutOfRangeException, and the register is
											// marked Failed.
											string[] fieldValue = record.Split(new string[] { "~|" }, StringSplitOptions.None);
											lstReasonCodeDB.Add(new ReasonCodeModel()
											{
												OprFlag = ssTypeId,
												reasonCode = fieldValue[0],
												description = fieldValue[1],
												reasonCodetype = fieldValue[2],
												language = fieldValue[3]
											}
											);
										}
										else
										{
											// Outside RS, the whole record string is the reason
											// code and the element name is kept in OprFlag.
											lstReasonCodeDB.Add(new ReasonCodeModel()
											{
												OprFlag = ssTypeId,
												reasonCode = record
											}
											);
										}
	
									}
								}
							}
                            // For Impress backends the records go through the GenFive data access
                            // with an explicit database path; otherwise through the NIPP data
                            // access.
                            if (backend.IsImpress)
                            {
                                xmlDataAccessImpress.processReasonCodeData(lstReasonCodeDB, "/storage/emulated/0/LiMA-NG/DB/ng_global.db");
                            }
                            else
                            {
                                xmlDataAccess.processReasonCodeData(lstReasonCodeDB);
                            }
						}
						catch (Exception iException) {
							NGLog.Logger().Error(iException, "Failed to process Complaint Reasons register!");
							syncResult.AddRegister(new RegisterSyncInfo("Complaint Reasons", "Failed"));
							break;
						}

						// OK and the stamp depend on the list holding records. An empty register
						// that parsed and stored without error adds no entry.
						if (lstReasonCodeDB.Count > 0)
						{
                            NGLog.Logger().Information(string.Format("Processed {0} reason code records", lstReasonCodeDB.Count));
							syncResult.AddRegister(new RegisterSyncInfo("Complaint Reasons", "OK"));
							ConfigurationManager.Instance.SetKeyValue("PersistDataModel\\LastSync\\ComplaintReason", DateTime.UtcNow.ToString("yyyyMMdd HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture), true);
						}
						break;


					case "Stock":
						try
						{
							objRecord = isgItemId.Elements();
							foreach (var element in objRecord)
							{
								ssTypeId = element.Name.LocalName;
								// Descendants includes nested elements, and every one of them must
								// carry locationtype, or Value throws and the register is marked
								// Failed.
								IEnumerable<XElement> elementAttributes = element.Descendants();

								foreach (var element1 in elementAttributes)
								{
									if (ssTypeId == "RS")
									{
										// Only RS entries carry the description; other entries are
										// identified by location type alone.
										lstStorageLocationDB.Add(new StorageLocation()
										{
											OprFlag = ssTypeId,
											location_type = element1.Attribute("locationtype").Value,
											location_type_desc = element1.Attribute("locationtypedesc").Value
										});
									}
									else
									{
										lstStorageLocationDB.Add(new StorageLocation()
										{
											OprFlag = ssTypeId,
											location_type = element1.Attribute("locationtype").Value
										});
									}
								}
							}
							xmlDataAccess.processStorageLocationData(lstStorageLocationDB);
						}
						catch (Exception iException) {
							NGLog.Logger().Error(iException, "Failed to process Stock register!");
							syncResult.AddRegister(new RegisterSyncInfo("Stock", "Failed"));
							break;
						}

						if (lstStorageLocationDB.Count > 0)
						{
                            NGLog.Logger().Information(string.Format("Processed {0} stock records", lstStorageLocationDB.Count));
							syncResult.AddRegister(new RegisterSyncInfo("Stock", "OK"));
							ConfigurationManager.Instance.SetKeyValue("PersistDataModel\\LastSync\\Stock", DateTime.UtcNow.ToString("yyyyMMdd HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture), true);
						}
						break;

					case "Gascode":
						try
						{
							objRecord = isgItemId.Elements();
							foreach (var element in objRecord)
							{
								ssTypeId = element.Name.LocalName;
								var Attributes = element.Descendants();

								foreach (var element1 in Attributes)
								{
									if (ssTypeId == "RS")
									{
										// RS entries need gascodetype plus four numeric flags. A
										// missing flag or non-numeric text throws
										// (NullReferenceException or FormatException), and the
										// whole register is marked Failed.
										lstCylinder.Add(new Cylinder()
										{
											OprFlag = ssTypeId,
											gas_code_type = element1.Attribute("gascodetype").Value,
											package_type = Convert.ToInt32(element1.Attribute("packagetype").Value),
											maint_date_flag = Convert.ToInt32(element1.Attribute("maintdateflag").Value),
											cylinder_return_flag = Convert.ToInt32(element1.Attribute("cylreturnflag").Value),
											service_flag = Convert.ToInt32(element1.Attribute("serviceflag").Value)
										}
										);
									}
									else
									{
										lstCylinder.Add(new Cylinder()
										{
											OprFlag = ssTypeId,
											gas_code_type = element1.Attribute("gascodetype").Value
										}
										);
									}
								}
							}
							xmlDataAccess.processGasCodeData(lstCylinder);
						}
						catch (Exception iException)
						{
                            NGLog.Logger().Error(iException, "Failed to process Gascodes register!");
							syncResult.AddRegister(new RegisterSyncInfo("Gascodes", "Failed"));
							break;
						}

						if (lstCylinder.Count > 0)
						{
                            NGLog.Logger().Information(string.Format("Processed {0} gascode records", lstCylinder.Count));
							syncResult.AddRegister(new RegisterSyncInfo("Gascodes", "OK"));
							ConfigurationManager.Instance.SetKeyValue("PersistDataModel\\LastSync\\Gascodes", DateTime.UtcNow.ToString("yyyyMMdd HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture), true);
						}
						break;


					case "Barcode":
						try
						{
							objRecord = isgItemId.Elements();
							foreach (var element in objRecord)
							{
								ssTypeId = element.Name.LocalName;
								// Every descendant attribute is read, whatever its name, and split
								// on "||". Each piece becomes one barcode prefix tagged with the
								// child's name; unlike other registers, no "~|" field split is
								// done.
								var custAttributes = element.Descendants().Attributes();

								foreach (var element1 in custAttributes)
								{
									string[] EachRecord = element1.Value.Split(new string[] { "||" }, StringSplitOptions.None);

									foreach (string record in EachRecord)
									{
										lstBarcodeDB.Add(new BarcodePrefixModel()
										{
											OprFlag = ssTypeId,
											valid_barcode = record
										});
									}
								}
							}
							xmlDataAccess.processBarcodeData(lstBarcodeDB);
						}
						catch (Exception iException) {
                            NGLog.Logger().Error(iException, "Failed to process Barcodes register!");
							syncResult.AddRegister(new RegisterSyncInfo("Barcodes", "Failed"));
							break;
						}

						if (lstBarcodeDB.Count > 0)
						{
                            NGLog.Logger().Information(string.Format("Processed {0} barcode records", lstBarcodeDB.Count));
							syncResult.AddRegister(new RegisterSyncInfo("Barcodes", "OK"));
							ConfigurationManager.Instance.SetKeyValue("PersistDataModel\\LastSync\\Barcode", DateTime.UtcNow.ToString("yyyyMMdd HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture), true);
						}
						break;

					case "Product":
                        // On Impress backends the Product register is skipped entirely, and no
                        // entry, OK or Failed, is added.
                        if (!backend.IsImpress)
                        {
                            try
                            {
                                objRecord = isgItemId.Elements();
                                foreach (var element in objRecord)
                                {
                                    ssTypeId = element.Name.LocalName;
                                    var custAttributes = element.Descendants().Attributes();

                                    foreach (var element1 in custAttributes)
                                    {
                                        string[] EachRecord = element1.Value.Split(new string[] { "||" }, StringSplitOptions.None);

                                        foreach (string record in EachRecord)
                                        {
                                            // An RS record needs at least seven "~|" fields.
                                            // Indexes 0, 1, 3 and 4 are stored as text, 5 and 6
                                            // must parse as integers, and index 2 is not read. For
                                            // example "P1~|G~|x~|Q~|Desc~|0~|1" stores
                                            // customer_owned 0 and indo_follow_up 1.
                                            string[] fieldValue = record.Split(new string[] { "~|" }, StringSplitOptions.None);
                                            if (ssTypeId == "RS")
                                            {
                                                lstProduct.Add(new Product()
                                                {
                                                    OprFlag = ssTypeId,
                                                    product_code = fieldValue[0],
                                                    gascode_type = fieldValue[1],
                                                    quick_code = fieldValue[3],
                                                    gas_code_description = fieldValue[4],
                                                    customer_owned = Convert.ToInt32(fieldValue[5]),
                                                    indo_follow_up = Convert.ToInt32(fieldValue[6])
                                                });
                                            }
                                            else
                                            {
                                                // Outside RS, the split fields are ignored and the
                                                // whole record is the product code.
                                                lstProduct.Add(new Product()
                                                {
                                                    OprFlag = ssTypeId,
                                                    product_code = record
                                                }
                                               );
                                            }
                                        }
                                    }
                                }
                                await DataObjects.Product.UpdateProducts(lstProduct);
                            }
                            catch (Exception iException)
                            {
                                NGLog.Logger().Error(iException, "Failed to process Product register!");
                                syncResult.AddRegister(new RegisterSyncInfo("Products", "Failed"));
                                break;
                            }

                            if (lstProduct.Count > 0)
                            {
                                NGLog.Logger().Information(string.Format("Processed {0} product records", lstProduct.Count));
                                syncResult.AddRegister(new RegisterSyncInfo("Products", "OK"));

                                ConfigurationManager.Instance.SetKeyValue("PersistDataModel\\LastSync\\Products", DateTime.UtcNow.ToString("yyyyMMdd HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture), true);
                            }
                        }
						break;
				}
            }
        }

        /// <summary>
        /// Builds the Register.asp URL. It is async because it reads the current plant's language,
        /// config and cluster from the database, and those three values go into the query.
        /// Parameters are written in the order added, e.g.
        /// "currentplant=P1&amp;currentLanguage=1&amp;...&amp;didpwd=&amp;".
        /// </summary>
        public async Task<Uri> MakeRegisterMediatorURL(bool bFlag)
        {
            List<KeyValuePair<string, string>> parameters = new List<KeyValuePair<string, string>>();
            UserDecriptor userData = ConfigurationManager.Instance.CurrentUser;
			string LastSyncDateTime = ConfigurationManager.Instance.LastSyncTime;
            Plant plantData = await DataAccessManager.GetPlantData(userData.plantId);

			parameters.Add(new KeyValuePair<string, string>("currentplant", userData.plantId));
            parameters.Add(new KeyValuePair<string, string>("currentLanguage", plantData.language_code.ToString()));
            parameters.Add(new KeyValuePair<string, string>("currentConfig", plantData.config_id.ToString()));
            parameters.Add(new KeyValuePair<string, string>("currentCluster", plantData.cluster_id.ToString()));
            // When bFlag is true, only Plant and Menu are sent, both with empty values, as in
            // MakeRegisterMediatorURLForPlant, where an empty value replaces the last-sync time.
            // Otherwise each listed register carries the last sync time, and Menu is always sent
            // empty.
            if (bFlag)
            {
                parameters.Add(new KeyValuePair<string, string>("Plant", string.Empty));
                parameters.Add(new KeyValuePair<string, string>("Menu", string.Empty));
            }
            else
            {
				parameters.Add(new KeyValuePair<string, string>("Plant", LastSyncDateTime));
				parameters.Add(new KeyValuePair<string, string>("HHC_User", LastSyncDateTime));
				parameters.Add(new KeyValuePair<string, string>("Language", LastSyncDateTime));
                parameters.Add(new KeyValuePair<string, string>("Message", LastSyncDateTime));
                parameters.Add(new KeyValuePair<string, string>("Stock", LastSyncDateTime));
				parameters.Add(new KeyValuePair<string, string>("configuration", LastSyncDateTime));
				parameters.Add(new KeyValuePair<string, string>("gascode", LastSyncDateTime));
				parameters.Add(new KeyValuePair<string, string>("Menu", string.Empty));
            }  

            // The app version, device id and an always-empty didpwd end every query this class
            // sends to Register.asp and printerlayout.asp.
            parameters.Add(new KeyValuePair<string, string>("version", CommonBase.Version));
            parameters.Add(new KeyValuePair<string, string>("did", ConfigurationManager.Instance.DeviceID));
            parameters.Add(new KeyValuePair<string, string>("didpwd", string.Empty));

            string sQueryString = MakeQueryString(parameters);
            system currentSystem = ConfigurationManager.Instance.ConfiguredBackend;
            UriBuilder RegisterMediatorUriBuilder = new UriBuilder();

            if (currentSystem.usehttps == "1")
            {
                RegisterMediatorUriBuilder.Scheme = "https";
            }

            RegisterMediatorUriBuilder.Host = currentSystem.host;
            RegisterMediatorUriBuilder.Port = Convert.ToInt32(currentSystem.port);
            RegisterMediatorUriBuilder.Path = currentSystem.path + "/Register.asp";
            RegisterMediatorUriBuilder.Query = sQueryString;

            return RegisterMediatorUriBuilder.Uri;
        }
 
		public async Task ProcessPrinterLayoutMediator(bool bFlag, int defaultLanugageId)
		{
			IntegrationManager CallSweb = new IntegrationManager();

			// The URL is built synchronously here. The layout count returned by the parser is
			// discarded.
			var mediatorImportManifestURL = MakePrinterLayoutMediatorURL(bFlag);
			string dataString = await CallSweb.LaunchURLForUpdate(mediatorImportManifestURL, false);
			await ProcessPrinterLayoutMediator(dataString, defaultLanugageId);
		}

		/// <summary>
		/// Parses a printer-layout response made of an XML header, a separator string and a text
		/// body, stores the layouts and returns how many were built from the header. Every error is
		/// rethrown unchanged.
		/// </summary>
		public async static Task<int> ProcessPrinterLayoutMediator(string dataString, int defaultLanugageId)
		{
			try
			{
				string ssTypeId = string.Empty;
				string layoutSeparator = "#@£$@£$@£$@$#";
				string[] lstRecord = null; string[] xmlRecord;
                XMLDataAccessGenFive xmlDataAccess = new XMLDataAccessGenFive();

				//Printer Layout Header
				lstRecord = new string[1] { layoutSeparator };
				// A response without the separator splits into one element, so reading
				// xmlRecord[1] throws IndexOutOfRangeException. Only the text before the first
				// separator is parsed as the header, and only the text between the first and
				// second separators becomes the body.
				xmlRecord = dataString.Split(lstRecord, StringSplitOptions.None);
				XDocument xmlHeader = XDocument.Parse(xmlRecord[0]);
				string c_strBody = xmlRecord[1];

				List<PrinterLayout> PrinterLayoutModellist = new List<PrinterLayout>();
                PrinterLayout PrinterLayoutModel = null;
				
				int iDefaultLanguageID = await GetDeviceLanguage();
				// -1 from the device lookup is replaced by the caller's default language id.
				iDefaultLanguageID = iDefaultLanguageID != -1 ? iDefaultLanguageID : defaultLanugageId;

				var desc = xmlHeader.Root.Elements().Select(el => el);

				// The header root's Timestamp attribute is required; it is copied to every layout.
				var time_stamp = xmlHeader.Root.Attribute("Timestamp").Value;

				foreach (var isgItemId in desc)
				{
					var c_strTypeId = isgItemId.Attribute("typeid").Value;
					foreach (var element in isgItemId.Descendants())
					{
						// Only header children whose typeid ends with "NG" yield layouts. Each
						// descendant of such a child gives one layout, with an integer id and its
						// name stripped of spaces.
						if (c_strTypeId.EndsWith("NG"))
						{
							PrinterLayoutModel = new PrinterLayout();
							PrinterLayoutModel.layout_id = Convert.ToInt32(element.Attribute("id").Value);
							PrinterLayoutModel.layout_name = element.Attribute("name").Value.Replace(" ", string.Empty);
							PrinterLayoutModel.time_stamp = time_stamp;
							PrinterLayoutModel.layout_type = c_strTypeId;
                            PrinterLayoutModel.language_code = Convert.ToString(iDefaultLanguageID);
							PrinterLayoutModellist.Add(PrinterLayoutModel);
						}

					}
				}

				// For each layout, the first "<id>" and "</id>" in the body bound its section, and
				// inside that the first "<lo>" and "</lo>" bound the definition. With body
				// "<7><lo>ABC'D</lo></7>" and id 7, the section is "<lo>ABC'D</lo>" and the
				// definition "ABC'D", stored as "ABC''D". A layout without both markers in order
				// keeps layout_def unset.
				foreach (PrinterLayout p in PrinterLayoutModellist)
				{
					string fromLayout = "<" + p.layout_id.ToString() + ">";
					string toLayout = "</" + p.layout_id.ToString() + ">";
					int iLayoutStartIndex = c_strBody.IndexOf(fromLayout);
					int iLayoutLastIndex = c_strBody.IndexOf(toLayout);
					if (iLayoutStartIndex > -1 && iLayoutLastIndex > iLayoutStartIndex)
					{
						string c_strLayout = c_strBody.Substring(iLayoutStartIndex + fromLayout.Length, iLayoutLastIndex - iLayoutStartIndex - fromLayout.Length);
						iLayoutStartIndex = c_strLayout.IndexOf("<lo>");
						iLayoutLastIndex = c_strLayout.IndexOf("</lo>");
						if (iLayoutStartIndex > -1 && iLayoutLastIndex > iLayoutStartIndex)
						{
							// The 4 skipped here is the length of "<lo>". Each single quote is
							// doubled before the list goes to processPrinterLayoutMediatorData.
							p.layout_def = c_strLayout.Substring(iLayoutStartIndex + 4, iLayoutLastIndex - iLayoutStartIndex - 4).Replace("'", "''");
						}
					}
				}

                xmlDataAccess.processPrinterLayoutMediatorData(PrinterLayoutModellist);
				NGLog.Logger().Information(string.Format("Processed {0} printer layouts", PrinterLayoutModellist.Count));

				// The count includes layouts whose definition was not found in the body.
				return PrinterLayoutModellist.Count;
			}
			catch (Exception)
			{
				throw;
			}
		}

		/// <summary>
		/// Builds the printerlayout.asp URL with the plant, empty layout and layoutids values, the
		/// version, device id, empty didpwd and the user id.
		/// </summary>
		public Uri MakePrinterLayoutMediatorURL(bool bFlag)
		{
			try
			{
				List<KeyValuePair<string, string>> parameters = new List<KeyValuePair<string, string>>();
				UserDecriptor userData = ConfigurationManager.Instance.CurrentUser;
				string sVersion = CommonBase.Version;

				parameters.Add(new KeyValuePair<string, string>("currentplant", userData.plantId));
				parameters.Add(new KeyValuePair<string, string>("layout", string.Empty));
				parameters.Add(new KeyValuePair<string, string>("layoutids", string.Empty));
				parameters.Add(new KeyValuePair<string, string>("version", CommonBase.Version));
				parameters.Add(new KeyValuePair<string, string>("did", ConfigurationManager.Instance.DeviceID));
				parameters.Add(new KeyValuePair<string, string>("didpwd", string.Empty));
                parameters.Add(new KeyValuePair<string, string>("userId", userData.userId));
                string sQueryString = MakeQueryString(parameters);
                system currentSystem = ConfigurationManager.Instance.ConfiguredBackend;
				UriBuilder printerLayoutBuilder = new UriBuilder();

                if (currentSystem.usehttps == "1")
                {
                    printerLayoutBuilder.Scheme = "https";
                }

                printerLayoutBuilder.Host = currentSystem.host;
				printerLayoutBuilder.Port = Convert.ToInt32(currentSystem.port);
				printerLayoutBuilder.Path = currentSystem.path + "/printerlayout.asp";
				printerLayoutBuilder.Query = sQueryString;

				return printerLayoutBuilder.Uri;
			}
			catch (Exception iException)
			{
				throw iException;
			}
		}

		/// <summary>
		/// Handles only root children named Plant. RS records have four "~|" fields, a plant code
		/// and three integers, e.g. "P1~|3~|2~|1". Records outside RS are whole plant codes to
		/// delete. There is no try/catch, so any error reaches the caller and no Failed entry is
		/// added.
		/// </summary>
		static public async Task ProcessRegisterMediatorForPlant(string dataString, RegistersSyncResult rsr)
        {
			List<Plant> toAdd = new List<Plant>();
			List<Plant> toDel = new List<Plant>();

			var desc = XDocument.Parse(dataString).Root.Elements().Select(el => el);
			foreach (var root in desc)
			{
				if (root.Name.LocalName == "Plant")
				{
					foreach (var plantElement in root.Elements())
					{
						foreach (var element in plantElement.Descendants().Attributes())
						{
							foreach (string record in element.Value.Split(new string[] { "||" }, StringSplitOptions.None))
							{
								var attValues = record.Split(new string[] { "~|" }, StringSplitOptions.None);
								if (plantElement.Name.LocalName == "RS")
								{
									toAdd.Add(new Plant()
									{
										plant_code = attValues[0],
										config_id = Convert.ToInt32(attValues[1]),
										cluster_id = Convert.ToInt32(attValues[2]),
										language_code = Convert.ToInt32(attValues[3])
									});
								}
								else
								{
									toDel.Add(new Plant() { plant_code = record });
								}
							}
						}
					}

					// Called once per Plant element. The lists are declared before the loop, so a
					// second Plant element resubmits the records of the first.
					await DataAccessManager.ProcessPlants(toAdd, toDel);

					// OK and the stamp are added only when some plant was added or deleted.
					if ((toAdd.Count + toDel.Count) > 0)
					{
						NGLog.Logger().Information(string.Format("Processed {0} plants records", (toAdd.Count + toDel.Count)));
						rsr.AddRegister(new RegisterSyncInfo("Plant", "OK"));
						ConfigurationManager.Instance.SetKeyValue("PersistDataModel\\LastSync\\Plant", DateTime.UtcNow.ToString("yyyyMMdd HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture), true);
					}
				}
			}
        }
			
		/// <summary>
		/// Builds the plant-only URL, downloads and parses in that order. Results go into the
		/// caller's rsr.
		/// </summary>
		public async Task ProcessRegisterMediatorForPlant(bool fullDownload, RegistersSyncResult rsr)
        {
			IntegrationManager CallSweb = new IntegrationManager();
			var mediatorImportManifestURL = MakeRegisterMediatorURLForPlant(fullDownload);
			string dataString = await CallSweb.LaunchURLForUpdate(mediatorImportManifestURL, false);
            await ProcessRegisterMediatorForPlant(dataString, rsr);
        }

        /// <summary>
        /// Requests only the Plant register from Register.asp. The language, config and cluster are
        /// sent empty, so no database read is needed, and Plant carries an empty value for a full
        /// download or the last sync time otherwise.
        /// </summary>
        public Uri MakeRegisterMediatorURLForPlant(bool fullDownload)
        {
            List<KeyValuePair<string, string>> parameters = new List<KeyValuePair<string, string>>();
            UserDecriptor userData = ConfigurationManager.Instance.CurrentUser;
            string LastSyncDateTime = ConfigurationManager.Instance.LastSyncTime;

            parameters.Add(new KeyValuePair<string, string>("currentplant", userData.plantId));
            parameters.Add(new KeyValuePair<string, string>("currentLanguage", string.Empty));
            parameters.Add(new KeyValuePair<string, string>("currentConfig", string.Empty));
            parameters.Add(new KeyValuePair<string, string>("currentCluster", string.Empty));
            parameters.Add(new KeyValuePair<string, string>("Plant", fullDownload ? string.Empty : LastSyncDateTime));

            parameters.Add(new KeyValuePair<string, string>("version", CommonBase.Version));
            parameters.Add(new KeyValuePair<string, string>("did", ConfigurationManager.Instance.DeviceID));
            parameters.Add(new KeyValuePair<string, string>("didpwd", string.Empty));

            string sQueryString = MakeQueryString(parameters);
            system currentSystem = ConfigurationManager.Instance.ConfiguredBackend;
            UriBuilder RegisterMediatorUriBuilder = new UriBuilder();

            if (currentSystem.usehttps == "1")
            {
                RegisterMediatorUriBuilder.Scheme = "https";
            }

            RegisterMediatorUriBuilder.Host = currentSystem.host;
            RegisterMediatorUriBuilder.Port = Convert.ToInt32(currentSystem.port);
            RegisterMediatorUriBuilder.Path = currentSystem.path + "/Register.asp";
            RegisterMediatorUriBuilder.Query = sQueryString;

            return RegisterMediatorUriBuilder.Uri;
        }

		/// <summary>
		/// Deletes a file in the Settings directory only if it exists, so a missing file is not an
		/// error.
		/// </summary>
		public static void DeleteXMLFile(String xmlFileName)
		{
			try
			{
				Java.IO.File filesDir = Common.LNGFileManager.Instance.GetDirectoryPath("Settings");
				string filename = filesDir.AbsolutePath + '/' + xmlFileName;
				if(Common.LNGFileManager.Instance.IsFileExits(filename)) {
					Common.LNGFileManager.Instance.DeleteFile(filename);
				}
			}
			catch (Exception)
			{
				throw;
			}
		}

        /// <summary>
        /// Maps the UI culture's two-letter language code, in upper case, to a language id through
        /// DataAccessManager.GetLanguageId. "NB" is looked up as "NO". The printer-layout parser
        /// treats -1 from this lookup as not found.
        /// </summary>
        private static async Task<int> GetDeviceLanguage()
        {
            string deviceLanguage = System.Globalization.CultureInfo.CurrentUICulture.TwoLetterISOLanguageName.ToUpper();
            if (deviceLanguage == "NB")
            {
                deviceLanguage = "NO";
            }
            return await DataAccessManager.GetLanguageId(deviceLanguage);
		}
    }
}
