/*
 * Drives the home screen. ProcessUserEvent sends Views.Home events to ProcessHome, which checks on
 * create whether the user must change the password, prepares and prints the ADR report, asks
 * before deleting ADR data and then deletes it, and generates a start-of-transaction record that
 * is uploaded when a connection exists. GetInteractionData gives the screen a dictionary with a
 * completed/total transaction count and the user's menu entry. The menu is read from
 * MenuDescriptor.xml in the Settings directory, in the LiMA6 or the older format depending on the
 * configured backend. ADR printing takes two steps: the Data of the layout result must be passed
 * back as the data of the Print event.
 */
using File = Java.IO.File;
using Draravo.LiMA_NG.Business;
using Draravo.LiMA_NG.Business.Others;
using Draravo.LiMA_NG.Business.Transaction;
using Draravo.LiMA_NG.Common;
using Draravo.LiMA_NG.Controllers;
using Draravo.LiMA_NG.DataAccess;
using Draravo.LiMA_NG.Model;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Xml;
using System.Xml.Serialization;
using ConfigurationManager = Draravo.LiMA_NG.Business.ConfigurationManager;

namespace Draravo.LiMA_NG
{
	public class HomeController : LNGControllerBase
	{
		CoreDeliveryProcess coreDeliverProcess;
		BusinessBase coreBusinessBasePortal;
		CoreBusinessProcessGenFive coreBusinessProcess;

		/// <summary>
		/// Event codes handled by ProcessHome, numbered 0 to 7 in declaration order; PrintAnother
		/// (6) has no branch there.
		/// </summary>
		public enum Events
		{
			OnCreate = 0,
			PrintLayout,
			PrintAdr,
			DeleteAdr,
			DeleteAllAdr,
			Print,
			PrintAnother,
			UploadShiftTransaction

		}
		public enum Views
		{
			Home = 0
		}

		/// <summary>
		/// The names the home and main menu screens use for the view above: every one of them is
		/// the home view.
		/// </summary>
		public enum InteractionCode
		{
			Access = (int)Views.Home,
			Local = (int)Views.Home,
			Transactions = (int)Views.Home
		}

		public enum EventIdentifier
		{
			EndShiftMsg = (int)Views.Home
		}

		/// <summary>
		/// The names the home and main menu screens use for the events above; the transaction list,
		/// the sync and the transaction count have no event of their own here.
		/// </summary>
		public enum EventCode
		{
			Access_GetHomeMenu = (int)Events.OnCreate,
			Local_PrintAdr = (int)Events.PrintAdr,
			Local_ADRReport = (int)Events.Print,
			Local_DeleteAllADR = (int)Events.DeleteAllAdr,
			/// <summary>
			/// Starts one past UploadShiftTransaction (7), so these three are 8, 9 and 10 and match
			/// no branch in ProcessHome.
			/// </summary>
			Local_TransactionWithType = (int)Events.UploadShiftTransaction + 1,
			Transaction_Sync,
			Transaction_GetCount
		}

		public enum EventType
		{
			/// <summary>
			/// Equals UploadShiftTransaction (7), so sending EndShiftMsg as the event starts the
			/// shift transaction upload.
			/// </summary>
			EndShiftMsg = (int)Events.UploadShiftTransaction
		}

		public HomeController()
		{
			this.coreDeliverProcess = new CoreDeliveryProcess ();
			this.coreBusinessBasePortal = new BusinessBase ();
			this.coreBusinessProcess = new CoreBusinessProcessGenFive ();
		}

		/// <summary>
		/// Stores the new controller in the base class's shared static instance, replacing the
		/// previous one, and returns it.
		/// </summary>
		public static ILNGController CreateInstance()
		{
			LNGControllerBase.instance = new HomeController();
			return LNGControllerBase.instance;
		}

		public override async Task<LNGControllerResult> ProcessUserEvent(int who, int what, object data = null)
		{
			// Only the home view (0) is handled here; every other who code goes to the base class
			// default.
			if (who == (int)Views.Home)
				return await this.ProcessHome(what, data);
			
			return this.ProcessUserEventDefault(who, what, data);
		}

		private async Task<LNGControllerResult> ProcessHome(int what, object data)
        {
            LNGControllerResult returnValue = null;
            // New delivery controllers are made on each call; the ADR branches below use them to
            // check for, build and delete ADR data.
            SingleDeliveryController singleDeliveryController = new SingleDeliveryController();
            TripDeliveryController tripDeliveryController = new TripDeliveryController();

			if (what == (int)Events.OnCreate)
			{
				var controller = new LoginController();
				// Only a required password change produces a result here; otherwise this branch
				// falls through to the final return.
				if(controller.IsChangePasswordRequired())
				{
					var message1 = LNGResourceManager.Instance.GetString("ChangePassword");

					// The PwdLengthCheck text gets the quoted set of special characters as its
					// first placeholder.
					var message2 = string.Format(LNGResourceManager.Instance.GetString("PwdLengthCheck"), "'!?@#$%&_-'");

					LNGControllerResult response = new LNGControllerResult();
					response.Result = LNGControllerResult.ResultCode.Ok;
					// Owner "OnCreate" marks which branch produced this Ok result.
					response.Owner = "OnCreate";
					response.Data = string.Format("{0}.{1}{2}", message1, Environment.NewLine, message2);

					return response;
				}
			}
			else if (what == (int)Events.PrintLayout)
            {
                PrintController printController = new PrintController();
                var printModel = tripDeliveryController.GetADRPrintModel();
                // The print model is handed to the ADRReportNG layout under the "dataobject" key;
                // a null layout is reported as an ADR language that is not configured.
                var layout = PrintController.PrintDataCooking("ADRReportNG", new Dictionary<string, object> { { "dataobject", printModel } });
                if (layout != null)
                {
                    // This tuple of delivery numbers and parsed layout is what the Print event
                    // expects back as its data.
                    var returnData = new Tuple<List<object>, ParsedLayout>(printModel.DeliveryNbr, layout);
                    return new LNGControllerResult { Result = LNGControllerResult.ResultCode.Ok, Owner = "ParsedLayout", Data = returnData };
                }
                return new LNGControllerResult { Result = LNGControllerResult.ResultCode.ShowError, Owner = "ParsedLayout", Data = LNGResourceManager.Instance.GetString("ADRLanguageNotConfigured") };
            }
            else if (what == (int)Events.Print)
            {
                try
                {
                    // Data of any other type makes this cast throw, and the general catch turns
                    // that into PrinterGeneralFailure.
                    var argData = (Tuple<List<object>, ParsedLayout>)data;

					NGLog.Logger ().Information ("Started printing ADRReportNG for " + argData.Item1 + ".");
                    await PrintController.Print(argData.Item2);
                    returnValue = new LNGControllerResult { Result = LNGControllerResult.ResultCode.Ok, Owner = "Print" };
                }

                catch (PrintController.PrintControllerException e)
                {
                    // A print controller failure shows its own message; the catch after this one
                    // shows the generic printer text for any other error.
                    returnValue = new LNGControllerResult { Result = LNGControllerResult.ResultCode.ShowError, Owner = "Print", Data = e.Message };
                }
                catch (Exception e)
                {
                    returnValue = new LNGControllerResult { Result = LNGControllerResult.ResultCode.ShowError, Owner = "Print", Data = LNGResourceManager.Instance.GetString("PrinterGeneralFailure") };
                }

            }
            else if (what == (int)Events.PrintAdr)
            {
                // With ADR data present, PrintAdr is answered by re-entering this method as
                // PrintLayout, so the caller gets the layout tuple.
                if (tripDeliveryController.CheckforADRInfo())
                {
                    return await this.ProcessHome((int)Events.PrintLayout, null);
                }
                return new LNGControllerResult { Result = LNGControllerResult.ResultCode.ShowError, Owner = "PrintAdr", Data = LNGResourceManager.Instance.GetString("NoADRItemsinDelivery") };
            }
            else if (what == (int)Events.DeleteAdr)
            {
                if (tripDeliveryController.CheckforADRInfo())
                {
                    // DeleteAdr only asks for confirmation; the deletion itself happens in the
                    // DeleteAllAdr branch.
                    return new LNGControllerResult { Result = LNGControllerResult.ResultCode.Ok, Owner = "DeleteAdr", Data = LNGResourceManager.Instance.GetString("ConfirmDeleteAllADRInfo") };
                }
                return new LNGControllerResult { Result = LNGControllerResult.ResultCode.ShowError, Owner = "DeleteAdr", Data = LNGResourceManager.Instance.GetString("NoADRItemsinDelivery") };
            }
            else if (what == (int)Events.DeleteAllAdr)
            {
                singleDeliveryController.DeleteADRInformation(string.Empty);
                return new LNGControllerResult { Result = LNGControllerResult.ResultCode.Ok, Owner = "DeleteAllAdr" };
            }
            else if (what == (int)Events.UploadShiftTransaction)
			{
				// The transaction is generated whether or not a connection exists; the upload and
				// then the processing of its result happen only when connected.
				var shiftTransaction = await TransactionManager.Instance.GenerateTransaction (TransactionManager.TransactionType.StartOfTransaction, null);

				if (this.CheckForConnectivity ())
				{
					TransactionsUploadResult transactionResult = await ServerManagerFactory.Instance.Manager.UploadTransaction (shiftTransaction);
					await ServerManagerFactory.Instance.Manager.ProcessTransactionUploadResult (transactionResult);
				}
			}
            // Only Print sets this value; an OnCreate without a password change,
            // UploadShiftTransaction, PrintAnother and unknown codes return null.
            return returnValue;
        }
		protected override string GetName()
		{
			return "HomeController";
		}

        public void SaveAdrLanguage(string selectedLanguage, string layoutType)
        {
            // Both ADR language methods delegate to a new CoreBusinessProcessNIPP on each call and
            // pass the layout type through.
            var coreprocess = new CoreBusinessProcessNIPP();
            coreprocess.SaveAdrLanguage(selectedLanguage, layoutType);
        }

        public System.Collections.Generic.List<Model.PrinterLayout> GetAdrLanguage(string layoutType)
        {
            var coreprocess = new CoreBusinessProcessNIPP();
            return coreprocess.GetAdrLanguage(layoutType);
        }

        public bool CheckForConnectivity()
        {
			var businessBase = new CoreBusinessProcessGenFive ();
			return businessBase.CheckForConnectivity();
        }

        /// <summary>
        /// Returns object because the menu comes as MenuGenSix for a LiMA6 backend and as
        /// MenuGenFive otherwise, so callers must cast it.
        /// </summary>
        public object GetMenuBasedOnUserMenuId(int menuId)
        {
            if (Business.ConfigurationManager.Instance.ConfiguredBackendType.IsLiMA6)
            {
                return this.GetConfigurationDataGenSix();
            }
            return this.GetConfigurationData();
        }

        public int ReadDBVersionNumber()
        {
            DataAccessManager dataAccessManager = new DataAccessManager();
            return dataAccessManager.ReadDBVersionNumber();
        }

        public override Task<object> GetModel(object key)
        {
            return null;
        }

        public override async Task<Dictionary<string, object>> GetInteractionData(object data, int who = 0, int what = 0)
        {
            Dictionary<string, object> objects = new Dictionary<string, object>();
            objects.Add("TransactionCount", this.GetTransations());
            int menuId = this.GetUserMenuId();
            var menu = this.GetMenuBasedOnUserMenuId(menuId);

			// The casts below assume this backend check agrees with the one
			// GetMenuBasedOnUserMenuId made through ConfigurationManager.
			if (ConfigurationController.ConfiguredBackendType.IsLiMA6)
			{
				// Picks the menu with the user's id, then the entry in it whose language is EN in
				// any case; with several EN entries the last one wins, and with no match the whole
				// MenuGenSix is kept.
				foreach (var item in ((MenuGenSix)menu).Menu1)
				{
					if (item.Id == menuId)
					{
						foreach (var menul in item.Menu)
						{
							if ((menul as UserMenuLangauage).Language.ToUpper().Equals("EN"))
							{
								menu = menul;
							}
						}
					}
				}
			}
			else
			{
				// Keeps the last main menu whose Id matches; if none matches, the whole
				// MenuGenFive is passed on.
				foreach (var menu1 in ((MenuGenFive)menu).userMainMenu)
				{

					if (menu1.Id == menuId)
					{
						menu = menu1;
					}
				}
			}
            // The key is spelled "MenuDesciptor", and lookups must match that spelling exactly.
            objects.Add("MenuDesciptor", menu);
            return objects;
        }
        /// <summary>
        /// Returns "completed/total", so 3 finished out of 10 gives "3/10". The total counts every
        /// view transaction plus signature deliveries. The completed count adds up, by type, the
        /// status that counts as done: D for direct, single and signature deliveries, open for
        /// shipments, 1 for plant inventory, approved for material movements and planned for
        /// customer inventory. Status comparisons ignore case.
        /// </summary>
        private string GetTransations()
        {
            int totalTrans = 0, deliveryTrans = 0;
            try
            {
                ViewTransactionController viewTransactionController = new ViewTransactionController();
                List<ViewTransactions> viewTransactions = viewTransactionController.GetViewTransactionDetails();
                // Signature deliveries are read from all deliveries and mapped into the
                // ViewTransactions shape, with the sequence number as TSN, so they are counted
                // with the rest.
                var signatureDeliveryList = new DataAccessManager().GetAllDelivery().Where(d => d.delivery_type_id == (int)Constants.DeliveryTypes.SignatureDelivery).Select(s => new ViewTransactions
                {
                    Id = s.id,
                    DeliveryNumber = s.delivery_number,
                    SequenceNumber = Convert.ToString(s.sequence_number),
                    Status = s.delivery_status,
                    TransactionType = "SignatureDelivery",
                    TSN = Convert.ToString(s.sequence_number),
                    Printed = Convert.ToString(s.is_printed)
                });
                if (signatureDeliveryList.Count() > 0)
                {
                    viewTransactions.AddRange(signatureDeliveryList);
                }
                if (viewTransactions != null && viewTransactions.Count > 0)
                {
                    totalTrans = viewTransactions.Count();
                    deliveryTrans = viewTransactions.Where(item => item.TransactionType == "DirectDelivery" &&
                                                   item.Status.ToUpper() == Constants.DeliveryStatus.D.ToString().ToUpper()).Count();

                    deliveryTrans += viewTransactions.Where(item => item.TransactionType == "SingleDelivery" &&
                                                    item.Status.ToUpper() == Constants.DeliveryStatus.D.ToString().ToUpper()).Count();

                    deliveryTrans += viewTransactions.Where(item => item.TransactionType == "ShipmentControl" &&
                                                    item.Status.ToUpper() == ShipmentStatus.ShipmentOpen.ToString().ToUpper()).Count();

                    deliveryTrans += viewTransactions.Where(item => item.TransactionType == "PlantInventory" &&
                                                    item.Status.ToUpper() == 1.ToString()).Count();

                    deliveryTrans += viewTransactions.Where(item => item.TransactionType == "MaterialMovement" &&
                                                    item.Status.ToUpper() == Constants.ApprovalStatus.Approved.ToString().ToUpper()).Count();

                    deliveryTrans += viewTransactions.Where(item => item.TransactionType == "CustomerInventory" &&
                                                            item.Status.ToUpper() == CustomerInventoryStatus.Planned.ToString().ToUpper()).Count();

                    deliveryTrans += viewTransactions.Where(item => item.TransactionType == "SignatureDelivery" &&
                                                   item.Status.ToUpper() == Constants.DeliveryStatus.D.ToString().ToUpper()).Count();
                }
                return deliveryTrans.ToString() + "/" + totalTrans.ToString();
            }
            catch (Exception ex)
            {
                // On any exception the counts reached so far are returned, which gives "0/0" if
                // reading failed before any counting.
                return deliveryTrans.ToString() + "/" + totalTrans.ToString();
            }
        }
        private int GetUserMenuId()
        {
            // A null menu id converts to 0.
            return Convert.ToInt32(ConfigurationManager.Instance.CurrentUser.menuId);
        }
        public MenuGenFive GetConfigurationData()
        {
            try
            {
                // Returns an empty MenuGenFive when the Settings directory is missing, holds no
                // MenuDescriptor.xml or the file is empty; read and parse errors are rethrown to
                // the caller.
                File myFile = LNGFileManager.Instance.GetDirectoryPath("Settings");
                string fileContent = string.Empty;
                if (myFile.Exists())
                {
                    if (myFile.ListFiles().Any(x => x.Name.Equals("MenuDescriptor.xml")))
                    {
                        fileContent = LNGFileManager.Instance.ReadFile(myFile + "/" + "MenuDescriptor.xml");
                        var menuConfiguration = new MenuGenFive();
                        if (string.IsNullOrEmpty(fileContent))
                        {
                            return new MenuGenFive();
                        }
                        XmlSerializer serializer = new XmlSerializer(typeof(MenuGenFive));
                        using (TextReader reader = new StringReader(fileContent))
                        {
                            // Document type definitions in the file are ignored rather than
                            // processed.
                            menuConfiguration = (MenuGenFive)serializer.Deserialize(XmlReader.Create(reader, new XmlReaderSettings { DtdProcessing = DtdProcessing.Ignore }));
                        }
                        // Only this older format is registered with MenuDescriptorHelper before it
                        // is returned.
                        MenuDescriptorHelper.Instance.Create(menuConfiguration);
                        return menuConfiguration;
                    }
                    else
                    {
                        return new MenuGenFive();
                    }
                }
                else
                {
                    return new MenuGenFive();
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        public MenuGenSix GetConfigurationDataGenSix()
        {
            {
                try
                {
                    // Reads the file path directly; an empty read gives an empty MenuGenSix, and
                    // read or parse errors are rethrown to the caller.
                    string myFile = LNGFileManager.Instance.GetDirectoryPath("Settings").AbsolutePath + "/" + "MenuDescriptor.xml";
                    string fileContent = string.Empty;
                    fileContent = LNGFileManager.Instance.ReadFile(myFile);
                    var menuConfiguration = new MenuGenSix();
                    if (string.IsNullOrEmpty(fileContent))
                    {
                        return new MenuGenSix();
                    }
                    XmlSerializer serializer = new XmlSerializer(typeof(MenuGenSix));
                    using (TextReader reader = new StringReader(fileContent))
                    {
                        menuConfiguration = (MenuGenSix)serializer.Deserialize(XmlReader.Create(reader, new XmlReaderSettings { DtdProcessing = DtdProcessing.Ignore }));
                    }
                    return menuConfiguration;

                }
                catch (Exception ex)
                {
                    throw ex;
                }
            }
        }
    }
}
