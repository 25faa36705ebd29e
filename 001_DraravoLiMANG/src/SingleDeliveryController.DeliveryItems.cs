/*
 * Adds items to a single delivery. Scanned or typed barcodes are validated, checked against the
 * current processing list for duplicates, and turned into planned or actual delivery items that
 * are stored and appended to that list. Each step takes a string-keyed dictionary and returns an
 * LNGControllerResult whose code and key tell the caller which dialog or next step to run, such as
 * "AddMaterialManuallyPopup", "ProcessNewMaterial" or "UpdateBarcodeToPlannedMaterial". Behaviour
 * branches on the configured backend type (IsImpress, IsNIPP) and on configuration keys. The lists
 * passed in are changed in place and also returned in the output dictionaries, and the methods
 * share the controller's deliveryNumber, process and dataAccessManager.
 */
using Draravo.LiMA_NG.Business;
using Draravo.LiMA_NG.Business.Delivery;
using Draravo.LiMA_NG.Business.Process;
using Draravo.LiMA_NG.Business.DataObjects;
using Draravo.LiMA_NG.Common;
using Draravo.LiMA_NG.DataAccess;
using Draravo.LiMA_NG.Model;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Linq;
using Product = Draravo.LiMA_NG.Business.DataObjects.Product;

namespace Draravo.LiMA_NG
{
	public partial class SingleDeliveryController : LNGControllerBase
	{
		#region For Single Delivery

		/// <summary>
		/// Expects the keys Barcode, Material, Section (true for return), IsScanned and Items. On
		/// an IsImpress backend, a barcode whose validation starts with "Valid" is treated as a
		/// serial and routed to FillDataForBarcode. Otherwise the barcode is validated again and
		/// either split into material data or, when it is a plain valid barcode, answered with a
		/// message. Null is returned when no branch matches, so callers must handle a null result.
		/// Any exception becomes a ShowError result carrying the exception message.
		/// </summary>
		private async Task<LNGControllerResult> ProcessDeliveryItemForNIPP(Dictionary<string, object> input)
		{
			try
			{
				string strBarcode = input["Barcode"] as string;
				string strMaterial = input["Material"] as string;
				bool Section = Convert.ToBoolean(input["Section"]);
				bool IsScanned = Convert.ToBoolean(input["IsScanned"]);
				List<SingleDeliveryModel> lstDeliveryProcessingData = input["Items"] as List<SingleDeliveryModel>;

				string QRCodeIsValid = string.Empty;
				if (ConfigurationController.ConfiguredBackendType.IsImpress)
				{
					QRCodeIsValid = new ValidateController().ValidateBarcode(strBarcode, Section, true, false, false);
					if (QRCodeIsValid.StartsWith("Valid"))
					{
						// Drops the five-character "Valid" prefix and keeps the rest as the
						// serial, so "ValidABC123" yields "ABC123".
						string materialArray = QRCodeIsValid.Substring(5);
						// A serial that is already in the pallet barcode list is handed back for
						// the HU accuracy check instead of being added as an item.
						if (SingleDeliveryInfo.Instance.PalletBarcodeList != null && SingleDeliveryInfo.Instance.PalletBarcodeList.Contains(materialArray))
						{
							return GetControllerResult(LNGControllerResult.ResultCode.Ok, "DataAccuracyCheckForHU", materialArray);
						}
						// The duplicate check compares the stripped serial, not the raw barcode,
						// and ignores case.
						foreach (SingleDeliveryModel deliveryModel in lstDeliveryProcessingData)
						{
							if (!string.IsNullOrEmpty(deliveryModel.barcode) && deliveryModel.barcode.Equals(materialArray, StringComparison.OrdinalIgnoreCase))
							{
								CommonBase.playRumble(CommonBase.Sound.Sound2);
								return GetControllerResult(LNGControllerResult.ResultCode.ShowMessage, "Barcode already exists", LNGResourceManager.Instance.GetString("BarcodeAlreadyExists"));
							}
						}
						// FillDataForBarcode reads the list under DeliveryProcessingItems and the
						// serial under Barcode. Passing SkipCylinderDateExpiry as false keeps the
						// inspection-date question active.
						var input1 = new Dictionary<string, object>();
						input1.Add("DeliveryProcessingItems", lstDeliveryProcessingData);
						input1.Add("Section", Section);
						input1.Add("IsScanned", IsScanned);
						input1.Add("Barcode", materialArray);
						input1.Add("SkipCylinderDateExpiry", false);
						return FillDataForBarcode(input1);
					}
				}

				// This line is reached on non-IsImpress backends, and on IsImpress when the result
				// did not start with "Valid"; the barcode is then validated again with the same
				// flags.
				QRCodeIsValid = new ValidateController().ValidateBarcode(strBarcode, Section, true, false, false);

				// A "#$#"-separated result carries material data; index 1 is the material number
				// and index 2 the serial used for the duplicate check, so at least three parts are
				// needed, which the length check below ensures.
				if (!string.IsNullOrEmpty(QRCodeIsValid) && QRCodeIsValid.Contains("#$#"))
				{
					string[] materialArray = QRCodeIsValid.Split(new string[] { "#$#" }, StringSplitOptions.None);
					// With fewer than three parts, the loop and call below are skipped and the
					// method ends by returning null.
					if (materialArray != null && materialArray.Count() > 2)
					{
						foreach (SingleDeliveryModel deliveryModel in lstDeliveryProcessingData)
						{
							if (!string.IsNullOrEmpty(deliveryModel.barcode) && deliveryModel.barcode.Equals(materialArray[2], StringComparison.OrdinalIgnoreCase))
							{
								CommonBase.playRumble(CommonBase.Sound.Sound2);
								return GetControllerResult(LNGControllerResult.ResultCode.ShowMessage, "Barcode already exists", LNGResourceManager.Instance.GetString("BarcodeAlreadyExists"));
							}
						}

						// IsScanned is passed on as 1 or 0, and Section is passed on as the return
						// flag.
						return await ConfirmAndAddNewMaterial(lstDeliveryProcessingData, materialArray, IsScanned == true ? 1 : 0, Section);
					}
				}
				else
				{
					// Validated again with the second flag false. Only an exact "Valid" result
					// continues; anything else falls through to null.
					QRCodeIsValid = new ValidateController().ValidateBarcode(strBarcode, Section, false, false, false);
					if (QRCodeIsValid == "Valid")
					{
						foreach (SingleDeliveryModel deliveryModel in lstDeliveryProcessingData)
						{
							if (!string.IsNullOrEmpty(deliveryModel.barcode) && deliveryModel.barcode.Equals(strBarcode, StringComparison.OrdinalIgnoreCase))
							{
								CommonBase.playRumble(CommonBase.Sound.Sound2);
								return GetControllerResult(LNGControllerResult.ResultCode.ShowError, "Barcode already exists", LNGResourceManager.Instance.GetString("BarcodeAlreadyExists"));
							}
						}

						// A valid barcode that carries no material data is not added here. A
						// manual entry without a material asks the user to select an item; any
						// other case reports the barcode as not recognized.
						if (string.IsNullOrWhiteSpace(strMaterial) && IsScanned == false)
						{
							CommonBase.playRumble(CommonBase.Sound.Sound2);
							return GetControllerResult(LNGControllerResult.ResultCode.ShowMessage, null, LNGResourceManager.Instance.GetString("TempTagSelectItemErrorMessage"));
						}
						else
						{
							return GetControllerResult(LNGControllerResult.ResultCode.ShowError, null, LNGResourceManager.Instance.GetString("BarcodeMaterialNotRecognized"));
						}
					}
				}
				return null;
			}
			catch (Exception ex)
			{
				return GetControllerResult(LNGControllerResult.ResultCode.ShowError, null, ex.Message);
			}
		}

		/// <summary>
		/// Looks up the product by the material number at index 1 and picks material type "i" when
		/// the product is ICC, "n" otherwise. AskToAddMaterialIfExistOtherwiseUpdate then decides
		/// the outcome. The input dictionary built here is what later steps receive, and its
		/// Section entry holds the return flag. An unknown material yields an invalidMatNo error.
		/// </summary>
		private async Task<LNGControllerResult> ConfirmAndAddNewMaterial(List<SingleDeliveryModel> lstDeliveryProcessingData, string[] materialArray, int isScanned, bool _returnClicked)
		{
			var input = new Dictionary<string, object>();
			input.Add("DeliveryProcessingItems", lstDeliveryProcessingData);
			input.Add("Section", _returnClicked);
			input.Add("IsScanned", isScanned);
			input.Add("MaterialArray", materialArray);

			Product product = await Product.GetProductByNumber(materialArray[1], false, false, null, false);

			if (product != null)
			{
				if (product.IsICC)
				{
					return AskToAddMaterialIfExistOtherwiseUpdate(lstDeliveryProcessingData, materialArray, _returnClicked, input, "i");
				}
				else
				{
					return AskToAddMaterialIfExistOtherwiseUpdate(lstDeliveryProcessingData, materialArray, _returnClicked, input, "n");
				}
			}
			else
			{
				return GetControllerResult(LNGControllerResult.ResultCode.ShowError, null, LNGResourceManager.Instance.GetString("invalidMatNo"));
			}
		}


		/// <summary>
		/// Decides what to do with a material read from a code. If the list already has a row with
		/// the same number, return flag and type, an "n" material gives DoNothing and an "i"
		/// material asks the caller to attach the barcode to that planned row. Otherwise only
		/// IsImpress backends may add the material: supply shows a popup, and return goes straight
		/// to ProcessNewMaterial. Other backends get invalidMatNo. Example: material "123" for
		/// supply, type "i", with a matching "i" supply row present, gives Ok with the key
		/// UpdateBarcodeToPlannedMaterial.
		/// </summary>
		private static LNGControllerResult AskToAddMaterialIfExistOtherwiseUpdate(List<SingleDeliveryModel> lstDeliveryProcessingData, string[] materialArray, bool _returnClicked, Dictionary<string, object> input, string materialType)
		{
			if (lstDeliveryProcessingData != null && lstDeliveryProcessingData.Where(s => s.material_number == materialArray[1] && s.is_return == (_returnClicked ? 1 : 0) && s.material_type == materialType).Count() > 0)
			{
				if (materialType == "n") // adding an n material for the second time - do nothing to reduce the complexity
				{
					return GetControllerResult(LNGControllerResult.ResultCode.DoNothing, null, null);
				}
				return GetControllerResult(LNGControllerResult.ResultCode.Ok, "UpdateBarcodeToPlannedMaterial", input); // updating barcode to planned material
			}

			if (ConfigurationController.ConfiguredBackendType.IsImpress)
			{
				var lstOutparam = new Dictionary<string, object>() { };

				if (materialType == "n") // we are trying to add new material
				{
					// MaterialType is added only for "n" materials, so "i" materials reach the
					// popup without that key.
					lstOutparam.Add("MaterialType", materialType);
				}

				if (!_returnClicked) // showing warning popup only for the supply
				{
					lstOutparam.Add("MaterialArray", materialArray);
					// string.Replace puts the material number in place of every "0" in the
					// resource text.
					lstOutparam.Add("Message", LNGResourceManager.Instance.GetString("AddMaterialManuallyPopup").Replace("0", materialArray[1]));
					return GetControllerResult(LNGControllerResult.ResultCode.ShowMessage, "AddMaterialManuallyPopup", lstOutparam);
				}

				// it is return material and we are trying to create planned item which is not there so only option is to create temp item.
				return GetControllerResult(LNGControllerResult.ResultCode.Ok, "ProcessNewMaterial", input);
			}

			return GetControllerResult(LNGControllerResult.ResultCode.ShowError, null, LNGResourceManager.Instance.GetString("invalidMatNo"));
		}

		/// <summary>
		/// Turns a serial barcode into a stored actual item of type "i". When a cylinder master
		/// record is found, it supplies the material number and batch. For supply, the cylinder
		/// must pass the optional inspection-date question, have sub-status "01" and not be past
		/// its earliest expiry date. A serial with no record is still stored, under material
		/// "UNKNOWN". The new row is appended to the given list and returned under the key
		/// "UNKNOWN" with IsReturn, CurrentItems and ActualItems.
		/// </summary>
		private LNGControllerResult FillDataForBarcode(object objData)
		{
			string batch_number = string.Empty;
			string materialNum = "UNKNOWN";

			var mObj = (objData as Dictionary<string, object>);

			int isScanned = Convert.ToInt32(mObj["IsScanned"]);
			string barcode = mObj["Barcode"] as string;
			bool isReturn = Convert.ToBoolean(mObj["Section"]);
			List<SingleDeliveryModel> lstDeliveryProcessingData = mObj["DeliveryProcessingItems"] as List<SingleDeliveryModel>;

			// Passed to the product lookup below, with icc_container set to the scan flag.
			Material material = new Material() { icc_container = isScanned };

			int delID = dataAccessManager.GetDeliveryId(deliveryNumber);

			CylinderMaster cyl = dataAccessManager.getCylinderMasterDataBySerialNum(barcode);
			DeliveryItemActual itemActual = null;

			if (cyl != null)
			{
				if (!isReturn)
				{
					// When SkipCylinderDateExpiry is false and the LiMATrip key
					// CheckCylinderMaintenanceDate is "Yes", a next-inspection date that is set,
					// is not 0001-01-01 and is not later than now returns ShowQuestion with the
					// original input dictionary as data.
					if (!Convert.ToBoolean(mObj["SkipCylinderDateExpiry"]))
					{
						if (ConfigurationManager.Instance.checkByKeyInSection("LiMATrip", "CheckCylinderMaintenanceDate", "Yes"))
						{

							if (!string.IsNullOrEmpty(cyl.cylinder_inspection_date_next) && !cyl.cylinder_inspection_date_next.Contains("0001-01-01") && Convert.ToDateTime(cyl.cylinder_inspection_date_next) <= DateTime.Now)
							{
								return GetControllerResult(LNGControllerResult.ResultCode.ShowQuestion, null, objData);
							}
						}
					}

					// Computed before the status check but used only after it, so a recall status
					// is reported ahead of an expiry.
					DateTime? cylinderExpiryDate = FindMinDateForExpiryCheck(cyl);

					// Any sub-status other than "01" rejects the cylinder as recalled.
					if (cyl.sub_status_code != "01")
					{
						return GetControllerResult(LNGControllerResult.ResultCode.ShowError, string.Empty, LNGResourceManager.Instance.GetString("RecallCylinder"));
					}

					if (cylinderExpiryDate.HasValue && cylinderExpiryDate <= DateTime.Now)
					{
						return GetControllerResult(LNGControllerResult.ResultCode.ShowError, string.Empty, LNGResourceManager.Instance.GetString("ExpiredCylinder"));
					}


				}
				// Leading zeros are trimmed, so "000012345" becomes "12345". Return cylinders skip
				// every check above but still supply the material and batch.
				materialNum = cyl.material_number.TrimStart(new Char[] { '0' });

				if (!string.IsNullOrEmpty(cyl.batch_number))
					batch_number = cyl.batch_number;

			}

			// The async lookups run on a thread-pool task, and Wait blocks until they finish. This
			// ensures itemActual is set and the list is updated before the result is built. An
			// exception inside the task surfaces here as an AggregateException and propagates to
			// the caller.
			Task.Run(async () =>
			{
				DeliveryItemPlanned plannedItem = null;

				Product product = await Product.GetProductByNumber(materialNum, true, true, material, false);

				// Finds a planned row for this product in this delivery and section. A positive id
				// links the actual item to that row's delivery item number; otherwise 0 is used.
				int plannedItemId = process.GetDeliveryItemPlannedIdByMaterialID(product.Id, deliveryNumber, isReturn ? 1 : 0, product.MaterialType, false);

				if (plannedItemId > 0)
					plannedItem = dataAccessManager.GetPlannedItemByID(plannedItemId);

				// The planned id and reason code are both -1 here, and the type is always "i".
				itemActual = CreateActualItem(isReturn ? 1 : 0, delID, product.Id, -1, -1, materialNum, product.Description, product.UOM, "i", barcode, isScanned, batch_number, plannedItem == null ? 0 : plannedItem.delivery_item_number);

				process.CreateDeliveryItemActual(itemActual);
				// Sets the delivery's serial-material sync value to 0 after the insert.
				dataAccessManager.UpdateSerialMaterialSync(delID, 0);

				// The second argument is the inverse of the scan flag: a scanned item (1) passes
				// 0, and a manual one passes 1.
				SingleDeliveryModel newItem = await AddMaterialToProcessingList(null, (Convert.ToInt32(isScanned) == 1 ? 0 : 1), itemActual, isReturn ? 1 : 0, false);
				lstDeliveryProcessingData.Add(newItem);
			}).Wait();

			var input = new Dictionary<string, object>() { {"IsReturn", isReturn},
														{  "CurrentItems", lstDeliveryProcessingData   },
														{  "ActualItems", itemActual   }
														};

			return GetControllerResult(LNGControllerResult.ResultCode.Ok, "UNKNOWN", input);
		}

		/// <summary>
		/// Rejects a barcode already in the list, ignoring case, then branches on the validation
		/// result. A "Temp" result asks for a material or confirms a temporary tag. A "Valid"
		/// result may run the accuracy check and then continues with ProcessOCC. Anything else asks
		/// the user to scan or enter the ICC. "Temp" is tested first, so a result that contains
		/// both words takes the temporary-tag path.
		/// </summary>
		private LNGControllerResult ProcessDeliveryItem(Dictionary<string, object> input)
		{
			try
			{
				string strBarcode = input["Barcode"] as string;
				string strMaterial = input["Material"] as string;
				bool Section = Convert.ToBoolean(input["Section"]);
				bool IsScanned = Convert.ToBoolean(input["IsScanned"]);
				List<SingleDeliveryModel> lstDeliveryProcessingData = input["Items"] as List<SingleDeliveryModel>;

				foreach (SingleDeliveryModel deliveryModel in lstDeliveryProcessingData)
				{
					if (!string.IsNullOrEmpty(deliveryModel.barcode) && deliveryModel.barcode.Equals(strBarcode, StringComparison.OrdinalIgnoreCase))
					{
						return GetControllerResult(LNGControllerResult.ResultCode.ShowError, null, LNGResourceManager.Instance.GetString("BarcodeAlreadyExists"));
					}
				}

				var QRCodeIsValid = new ValidateController().ValidateBarcode(strBarcode, Section, true, false, false);
				if (QRCodeIsValid.Contains("Temp"))
				{
					if (string.IsNullOrEmpty(strMaterial))
					{
						return GetControllerResult(LNGControllerResult.ResultCode.ShowMessage, "MissingMaterial", LNGResourceManager.Instance.GetString("TempTagSelectItemErrorMessage"));
					}
					else
					{
						// Each "0" in the message text is replaced by the barcode in single
						// quotes.
						return GetControllerResult(LNGControllerResult.ResultCode.ShowMessage, "AddTempTagConfirmation", LNGResourceManager.Instance.GetString("TempTagMessage").Replace("0", "'" + strBarcode + "'"));
					}
				}
				else if (QRCodeIsValid.Contains("Valid")) //Valid QRCode
				{
					// With UseAccuracyCheck set to "Yes", no material is required: an Ok check
					// passes its data to ProcessOCC, and any other result is returned unchanged.
					if (ConfigurationManager.Instance.checkByKeyInSection("Common", "UseAccuracyCheck", "Yes"))
					{
						LNGControllerResult objResult = PerformAccuracyCheck(input, Section, lstDeliveryProcessingData);
						if (objResult.Result == LNGControllerResult.ResultCode.Ok)
						{
							return ProcessOCC(objResult.Data);
						}
						else
						{
							return objResult;
						}
					}
					if (string.IsNullOrEmpty(strMaterial))
					{
						return GetControllerResult(LNGControllerResult.ResultCode.ShowMessage, "MissingMaterial", LNGResourceManager.Instance.GetString("TempTagSelectItemErrorMessage"));
					}
					else
					{
						return ProcessOCC(null);
					}
				}
				return GetControllerResult(LNGControllerResult.ResultCode.ShowError, null, LNGResourceManager.Instance.GetString("ScanOrManuallyEnterICCForDD"));
			}
			catch (Exception ex)
			{
				return GetControllerResult(LNGControllerResult.ResultCode.ShowError, null, ex.Message);
			}
		}

		/// <summary>
		/// Runs the online container check and returns its tuple with ShowMessage for status E, W,
		/// I, P or M. Every branch returns ShowMessage, so the caller tells them apart by Item1.
		/// Any other status returns the string "SwitchToOffline" as data, and a thrown exception
		/// yields ProcessingOCCError. An IsReturn value that is not a bool counts as false, while a
		/// missing key throws and so ends in the error result.
		/// </summary>
		private async Task<LNGControllerResult> ProcessOnlineContainerCheck(Dictionary<string, object> input)
		{
			try
			{
				bool isReturn = (input["IsReturn"] as bool?).GetValueOrDefault();
				Tuple<string, List<string>> objOut = await process.OnlineContainerCheck(input["Barcode"] as string, input["MaterialNumber"] as string, isReturn);
				switch (objOut.Item1)
				{
					case "E":
						return GetControllerResult(LNGControllerResult.ResultCode.ShowMessage, null, objOut);
					case "W":
						return GetControllerResult(LNGControllerResult.ResultCode.ShowMessage, null, objOut);
					case "I":
						return GetControllerResult(LNGControllerResult.ResultCode.ShowMessage, null, objOut);
					case "P":
					case "M":
						return GetControllerResult(LNGControllerResult.ResultCode.ShowMessage, null, objOut);
					default:
						return GetControllerResult(LNGControllerResult.ResultCode.ShowMessage, null, "SwitchToOffline");
				}
			}
			catch (Exception)
			{
				return GetControllerResult(LNGControllerResult.ResultCode.ShowError, null, LNGResourceManager.Instance.GetString("ProcessingOCCError"));
			}
		}

		/// <summary>
		/// Strips trailing zeros after a decimal point, then a bare trailing point. For example,
		/// "12.500" gives "12.5", "12.000" gives "12", and "1200", which has no point, is left as
		/// it is. Null input throws.
		/// </summary>
		private string ToTrimmedString(string strValue)
		{
			string trimmedString = strValue;
			if (trimmedString.Contains("."))
			{
				trimmedString = trimmedString.TrimEnd(new Char[] { '0' });
				if (trimmedString.EndsWith("."))
				{
					trimmedString = trimmedString.Split('.')[0];
				}
			}
			return trimmedString;
		}

		/// <summary>
		/// Creates a planned item from the input through CreatePlannedItem and builds its
		/// processing row. The row's description is copied back onto the planned item, and both are
		/// appended to the caller's CurrentItems and PlannedItems lists. The result code is the
		/// enum's zero value.
		/// </summary>
		private async Task<LNGControllerResult> ProcessDeliveryItemPlanned(Dictionary<string, object> input)
		{
			List<SingleDeliveryModel> lstDeliveryProcessingData = input["CurrentItems"] as List<SingleDeliveryModel>;
			List<DeliveryItemPlanned> plannedItems = input["PlannedItems"] as List<DeliveryItemPlanned>;

			DeliveryItemPlanned plannedItem = await CreatePlannedItem(input);
			SingleDeliveryModel newItem = await AddMaterialToProcessingList(plannedItem, 1, null, 0, false);
			plannedItem.material_description = newItem.material_description;
			lstDeliveryProcessingData.Add(newItem);
			plannedItems.Add(plannedItem);

			int controllerResultCode = 0;
			var finalInput = new Dictionary<string, object>() {
																{  "CurrentItems", lstDeliveryProcessingData   },
																{  "PlannedItems", plannedItems   },
															};
			return GetControllerResult((LNGControllerResult.ResultCode)controllerResultCode, null, finalInput);
		}

		/// <summary>
		/// Stores one barcode as an actual item, adds its row to CurrentItems, and updates the
		/// running supply and return counters taken from the input. Non-NIPP backends get material
		/// data through CoreDirectDelvieryProcess and always use type "i". NIPP looks up the
		/// product, and the type comes from manual-add context on IsImpress or from IndoFollowUp
		/// otherwise. The actual item is linked to a planned item only if that item is also in the
		/// given PlannedItems list.
		/// </summary>
		private async Task<LNGControllerResult> ProcessDeliveryItemActual(Dictionary<string, object> input)
		{
			int plannedItemId;
			string materialType;
			string uom = string.Empty;
			string materialDescription;
			int isScanned = Convert.ToInt32(input["IsScanned"]);
			int isReturn = Convert.ToInt32(input["IsReturn"]);
			string barcode = input["Barcode"] as string;
			string batchNumber = input.ContainsKey("batchNumber") ? input["batchNumber"] as string : string.Empty;
			string materialNumber = input["MaterialNumber"] as string;
			bool isDangerousGoods;

			List<DeliveryItemActual> actualItems = input["ActualItems"] as List<DeliveryItemActual>;
			List<DeliveryItemPlanned> plannedItems = input["PlannedItems"] as List<DeliveryItemPlanned>;

			DeliveryItemActual actualItem;
			DeliveryItemPlanned planned;

			if (!ConfigurationController.ConfiguredBackendType.IsNIPP)
			{
				CoreDirectDelvieryProcess coreProcess = new CoreDirectDelvieryProcess();
				int MatId = coreProcess.GetMaterialIDByNumber(materialNumber);

				isDangerousGoods = process.isDangerousGood(MatId);

				materialType = "i";
				uom = coreProcess.GetMaterialUOM(materialNumber);
				materialDescription = coreProcess.GetMaterialDescriptionByID(MatId);
				plannedItemId = process.GetDeliveryItemPlannedIdByMaterialID(MatId, deliveryNumber, isReturn, materialType, true);

				// The planned item must match id, type and section in the in-memory list. If none
				// does, reason code -1 and delivery item number 0 are used.
				planned = plannedItems.FirstOrDefault(s => s.id == plannedItemId && s.material_type == materialType && s.is_return == isReturn);
				actualItem = CreateActualItem(isReturn, Convert.ToInt32(input["DeliveryId"]), MatId, plannedItemId, (planned == null ? -1 : planned.reason_code_id), materialNumber, materialDescription, uom, materialType, barcode, isScanned, batchNumber, planned == null ? 0 : planned.delivery_item_number);
			}
			else
			{
				// The context values default to false and 0 when they are absent.
				bool isManuallyAddedMaterial = GetContext(ApplicationContextKeys.IsManuallyAddedMaterial) != null ? (bool)GetContext(ApplicationContextKeys.IsManuallyAddedMaterial) : false;
				int expandedGroup = GetContext(ApplicationContextKeys.ExpandedMaterialGroup) != null ? (int)GetContext(ApplicationContextKeys.ExpandedMaterialGroup) : 0;

				Product product = await Product.GetProductByNumber(materialNumber, false, false, null, false);

				// On IsImpress, a manually added material is "i" when the expanded group is 0 and
				// "n" otherwise, while a looked-up one is "i" only when IndoFollowUp is 1. Other
				// NIPP backends use the IndoFollowUp rule alone.
				materialType = ConfigurationController.ConfiguredBackendType.IsImpress ? (isManuallyAddedMaterial ? (expandedGroup == 0 ? "i" : "n") : (product.IndoFollowUp == 1 ? "i" : "n")) : (product.IndoFollowUp == 1 ? "i" : "n");
				isDangerousGoods = false;
				uom = product.UOM;
				materialDescription = product.GetDescription(ConfigurationManager.Instance.LanguageID);

				plannedItemId = process.GetDeliveryItemPlannedIdByMaterialID(product.Id, deliveryNumber, isReturn, materialType, false);
				planned = plannedItems.FirstOrDefault(s => s.id == plannedItemId && s.material_type == materialType && s.is_return == isReturn);

				// product.Code is stored on the actual item, while the row built below keeps the
				// material number from the input.
				actualItem = CreateActualItem(isReturn, Convert.ToInt32(input["DeliveryId"]), product.Id, plannedItemId, (planned == null ? -1 : planned.reason_code_id), product.Code, materialDescription, uom, materialType, barcode, isScanned, batchNumber, planned == null ? 0 : planned.delivery_item_number);
			}

			actualItems.Add(actualItem);
			process.CreateDeliveryItemActual(actualItem);

			// Each call records one barcode, hence quantityActual "1". Return rows take the
			// planned reason code or -1; supply rows get 0 on NIPP and the planned code or -1
			// elsewhere.
			var newData = new SingleDeliveryModel()
			{
				actualitemId = actualItem.id,
				plannedItemId = plannedItemId,
				barcode = actualItem.barcode,
				material_type = materialType,
				material_number = materialNumber,
				material_description = materialDescription,
				quantityActual = "1",
				quantityPlanned = 0,
				uom = uom,
				reasoncode_id = isReturn == 1 ? (planned != null ? planned.reason_code_id : -1) : (ConfigurationController.ConfiguredBackendType.IsNIPP ? 0 : (planned != null ? planned.reason_code_id : -1)),
				is_return = isReturn,
				isConfirmed = false
			};
			// is_manual is the inverse of the scan flag.
			newData.is_manual = Convert.ToInt32(isScanned) == 0 ? 1 : 0;
			newData.dangerousGoodFlag = isDangerousGoods;
			newData.time_stamp = DateTime.Now.ToString();

			SingleDeliveryModel data = newData;

			// The counters may arrive as any convertible value and leave as float.
			float actualSupplyICC = Convert.ToSingle(input["ActualSupplyICC"]), actualReturnICC = Convert.ToSingle(input["ActualReturnICC"]), actualSupply = Convert.ToSingle(input["ActualSupply"]), actualReturn = Convert.ToSingle(input["ActualReturn"]);

			// On NIPP, only "i" rows count towards the ICC counters. Elsewhere every row counts,
			// and supply rows also copy the batch and vendor batch from the actual item just
			// added. The plain supply and return totals below count every row.
			if (ConfigurationController.ConfiguredBackendType.IsNIPP)
			{
				if (data.material_type == "i") // ICC
				{
					if (isReturn == 0)
					{
						actualSupplyICC++;
					}
					else
					{
						actualReturnICC++;
					}
				}
			}
			else
			{
				if (isReturn == 0)
				{
					actualSupplyICC++;
					// The lookup finds the actual item added above, matched by id, type and
					// section.
					data.batch_Number = actualItems.FirstOrDefault(s => s.id == data.actualitemId && s.material_type == materialType && s.is_return == isReturn).batch_number;
					data.vendor_Batch = actualItems.FirstOrDefault(s => s.id == data.actualitemId && s.material_type == materialType && s.is_return == isReturn).vendor_batch;
				}
				else
				{
					actualReturnICC++;
				}
			}
			if (isReturn == 0)
			{
				actualSupply++;
			}
			else
			{
				actualReturn++;
			}

			List<SingleDeliveryModel> newDeliveryList = input["CurrentItems"] as List<SingleDeliveryModel>;
			newDeliveryList.Add(data);

			var objOutput = new Dictionary<string, object>()
			{
				{  "CurrentItems", newDeliveryList   },
				{  "ActualItems", actualItems   },
				{  "PlannedItems", plannedItems   },
				{  "ActualSupplyICC", actualSupplyICC   },
				{  "ActualReturnICC", actualReturnICC   },
				{  "ActualSupply", actualSupply   },
				{  "ActualReturn", actualReturn   }
			};

			int controllerResultCode = 0;

			return GetControllerResult((LNGControllerResult.ResultCode)controllerResultCode, null, objOutput);
		}

		/// <summary>
		/// Adds a material to the supply section, the return section or both. For each section it
		/// creates a planned item with that section's quantity and, when a barcode is given, an
		/// actual item as well. The same input dictionary is refreshed between steps by
		/// ProcessPlannedItemResult and ProcessActualItemResult, and is returned as the Ok data. A
		/// Section value other than Both, Supply or Return adds nothing.
		/// </summary>
		private async Task<LNGControllerResult> ProcessAddMaterial(Dictionary<string, object> input)
		{
			string materialNumber = input["MaterialNumber"] as string;
			int isScanned = Convert.ToInt32(input["IsScanned"]);

			// Falls back to the input material number when no material is found for the returned
			// number.
			string emptyMaterial = this.process.GetEmptyCylinderNumberForReturn(materialNumber.ToUpper());

			Material _objempty = this.process.GetMaterial(emptyMaterial);
			if (_objempty == null)
			{
				emptyMaterial = materialNumber;
			}

			string barcode = input["Barcode"] as string;

			string section = input["Section"] as string;
			string supplyQuantity = input["SupplyQuantity"] as string;
			string returnQuantity = input["ReturnQuantity"] as string;
			int isReturn = Convert.ToInt32(input["IsReturn"]);

			// plannedItemDict refers to the same dictionary as input, so the Quantity set here is
			// what the planned-item step reads. Add throws if Quantity is already present.
			var plannedItemDict = input;
			plannedItemDict.Add("Quantity", 0);

			// "Both" runs supply first, then return, setting IsReturn before each pair of steps
			// because those steps read the section from input.
			if (section.Equals("Both"))
			{
				input["IsReturn"] = 0;
				plannedItemDict["Quantity"] = supplyQuantity;
				ProcessPlannedItemResult(await ProcessDeliveryItemPlanned(input), ref input);
				if (!string.IsNullOrEmpty(barcode))
				{
					ProcessActualItemResult(await ProcessDeliveryItemActual(input), ref input);
				}

				input["IsReturn"] = 1;
				plannedItemDict["Quantity"] = returnQuantity;
				ProcessPlannedItemResult(await ProcessDeliveryItemPlanned(input), ref input);
				if (!string.IsNullOrEmpty(barcode))
				{
					ProcessActualItemResult(await ProcessDeliveryItemActual(input), ref input);
				}
			}
			else if (section.Equals("Supply"))
			{
				input["IsReturn"] = 0;
				plannedItemDict["Quantity"] = supplyQuantity;
				ProcessPlannedItemResult(await ProcessDeliveryItemPlanned(input), ref input);
				if (!string.IsNullOrEmpty(barcode))
				{
					ProcessActualItemResult(await ProcessDeliveryItemActual(input), ref input);
				}
			}
			else if (section.Equals("Return"))
			{
				input["IsReturn"] = 1;
				plannedItemDict["Quantity"] = returnQuantity;
				ProcessPlannedItemResult(await ProcessDeliveryItemPlanned(input), ref input);
				if (!string.IsNullOrEmpty(barcode))
				{
					ProcessActualItemResult(await ProcessDeliveryItemActual(input), ref input);
				}
			}
			return GetControllerResult(LNGControllerResult.ResultCode.Ok, null, input);
		}


		#endregion

		#region-- Get Serial Material Functionality

		/// <summary>
		/// Reloads the delivery for the current deliveryNumber into getSerialDelivery, then calls
		/// CallGetSerialMaterials(false) only after the load has completed.
		/// </summary>
		private async Task<LNGControllerResult> TriggerGetSerialCall()
		{
			getSerialDelivery = await Draravo.LiMA_NG.Business.Delivery.Delivery.LoadByNumber(deliveryNumber);
			return await CallGetSerialMaterials(false);
		}

		#endregion
	}
}
