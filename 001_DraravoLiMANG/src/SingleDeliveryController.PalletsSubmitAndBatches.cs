/*
 * Removes scanned items of a single delivery, submits the delivery with an optional receiver
 * signature, keeps per-delivery ADR product totals, and passes batch-management steps to
 * batchController. The screen sends string-keyed dictionaries ("Items", "barcodeList",
 * "DeliveryModel"). The methods change those lists and the Delivery object in place and return
 * them in a new dictionary, while this.process and dataAccessManager write the same changes to
 * storage. SingleDeliveryInfo.Instance is shared state: its HandlingUnits list is used to resolve
 * pallets, ScannedBarcodeCount is lowered on each removed barcode, and LstDeliveryProcessingData
 * receives the items on submit. ProcessHUBeforeDelete classifies the first pending barcode as
 * pallet or broken before ProcessDeletePalletItem removes entries.
 */
namespace Draravo.LiMA_NG
{
  #region

  using Draravo.LiMA_NG.Business;
  using Draravo.LiMA_NG.Business.DataObjects;
  using Draravo.LiMA_NG.Business.Process;
  using Draravo.LiMA_NG.Common;
  using Draravo.LiMA_NG.DataAccess;
  using Draravo.LiMA_NG.HardwareAbstraction;
  using Draravo.LiMA_NG.Integration;
  using Draravo.LiMA_NG.Model;

  using System;
  using System.Collections.Generic;
  using System.Globalization;
  using System.IO;
  using System.Linq;
  using System.Threading.Tasks;

  using Android.Graphics;
  using Product = Draravo.LiMA_NG.Business.DataObjects.Product;

  #endregion

  /// <summary>
  /// Single_Delivery_Controller
  /// </summary>
  /// <seealso>
  ///     <cref>Draravo_LiMA.Controllers.LNGControllerBase</cref>
  /// </seealso>
  public partial class SingleDeliveryController : LNGControllerBase
  {
    /// <summary>
    /// delete_ pallet_ item
    /// </summary>
    /// <param name="data">The data.</param>
    /// <returns>Controller Result</returns>
    private LNGControllerResult ProcessDeletePalletItem(object data)
    {
      // Declared outside the try so the catch can report the material being handled when an
      // exception occurred.
      string materialNumber = string.Empty;
      try
      {
        Dictionary<string, object> inputParam = data as Dictionary<string, object>;
        List<SingleDeliveryModel> procesingData = inputParam["Items"] as List<SingleDeliveryModel>;
        SingleDeliveryModel HUData = inputParam["DeliveryData"] as SingleDeliveryModel;
        List<SingleDeliveryModel> barcodeList = inputParam["barcodeList"] as List<SingleDeliveryModel>;
        List<SingleDeliveryModel> HUProcessingData = new List<SingleDeliveryModel>();
        bool deleteAll = Convert.ToBoolean(inputParam["DeleteAll"]);
        List<HandlingUnitMapping> perssistedHUs = SingleDeliveryInfo.Instance.HandlingUnits;
        List<CylinderMaster> perssistedReplacements = this.dataAccessManager.GetCylinderStatusData();
        bool isreturn = Convert.ToBoolean(inputParam["IsReturn"]);
        int returnValue = isreturn ? 1 : 0;
        Delivery deliveryModel = inputParam["DeliveryModel"] as Delivery;
        // Resolves the handling unit for the row being deleted, matching the serial without
        // leading zeros or the internal HU number, e.g. serial "000123" matches pallet "123".
        // First throws when nothing matches, which ends in the ShowError result.
        HandlingUnitMapping selectedHU = perssistedHUs.Where(x => x.serial_number.TrimStart('0') == HUData.pallet_serial_number || x.internal_hu_number == HUData.pallet_serial_number).First();

        // A ZPAL, ZNIC or ZBUN unit is itself the pallet, so its own internal number is used. Any
        // other unit sits on a pallet, so its higher-level unit is used, and deleteAll reaches the
        // whole pallet either way.
        string palletID = (selectedHU.packaging_material_type == "ZPAL" || selectedHU.packaging_material_type == "ZNIC"
                          || selectedHU.packaging_material_type == "ZBUN") ? selectedHU.internal_hu_number : selectedHU.higher_level_handling_unit;

        if (deleteAll)
        {
          // Covers every unit packed on that pallet plus the pallet itself. ToList takes a
          // snapshot of the query before the loop runs.
          foreach (HandlingUnitMapping lstItem in perssistedHUs.Where(x => x.higher_level_handling_unit == palletID || x.internal_hu_number == palletID).ToList())
          {
            // Material fallback: the unit's material without leading zeros, else the ZNIC
            // packaging material, else "UNKNOWN". UNKNOWN normally matches no processing row.
            materialNumber = !string.IsNullOrEmpty(lstItem.material_number)
                          ? lstItem.material_number.TrimStart('0')
                          : lstItem.packaging_material_type == "ZNIC" ? lstItem.packaging_material.TrimStart('0') : "UNKNOWN";

            List<SingleDeliveryModel> childModel;

            // Units of type "i" are matched by serial number. The cylinder status data can replace
            // the material number for that serial before the match.
            if (lstItem.material_type == "i")
            {
              if (perssistedReplacements.FirstOrDefault(y => y.serial_number.TrimStart('0') == lstItem.serial_number.TrimStart('0')) != null)
              {
                materialNumber = perssistedReplacements.FirstOrDefault(y => y.serial_number.TrimStart('0') == lstItem.serial_number.TrimStart('0')).material_number.TrimStart('0');
              }

              childModel = procesingData.Where(x =>
                     x.barcode == lstItem.serial_number.TrimStart('0') && x.material_number == materialNumber && x.is_return == returnValue
              ).ToList();
            }
            else
            {
              // All other units are matched by material and return flag. The batch must be equal
              // or the row must have no batch, and rows with actualitemId -1 are skipped.
              childModel = procesingData.Where(x =>
                              x.material_number == materialNumber && x.actualitemId != -1
                              && (x.batch_Number == lstItem.batch_number || x.batch_Number == null)
                              && x.is_return == returnValue).ToList();
            }

            if (childModel.Count > 0)
            {
              foreach (var childItem in childModel)
              {
                // Several units of the same material can select the same row, so the row is added
                // only once.
                if (!HUProcessingData.Contains(childItem))
                {
                  HUProcessingData.Add(childItem);
                }

                barcodeList.Remove(childItem);
                // Deleting an item makes the planned "n" row of the same material and return flag
                // unconfirmed again, in memory, in storage and in DeliveryItemPlanned. The First
                // there throws if the planned list lacks that material.
                SingleDeliveryModel model1 = procesingData.Where(x => (x.material_type == "n" && x.plannedItemId != -1) && x.is_return == returnValue && x.material_number == childItem.material_number).FirstOrDefault();

                if (model1 != null)
                {
                  model1.isConfirmed = false;
                  this.dataAccessManager.UpdateDeliveryItemPlannedConfirmation(model1.plannedItemId, false);
                  deliveryModel.DeliveryItemPlanned.Where(x => x.material_type == "n" && x.is_return == returnValue && x.material_number == childItem.material_number).First().is_quantity_confirmed = 0;
                }
              }
            }
          }
        }
        else
        {
          // Single delete: only the row that was passed in is removed, with no pallet expansion.
          HUProcessingData.Add(HUData);
          barcodeList.Remove(HUData);
        }

        List<string> barcodeToBeDeleted = new List<string>();
        List<string> niccItemsToBeDeleted = new List<string>();
        // Rows with no barcode, or of type "n", are deleted by material number. All other rows are
        // deleted by barcode.
        if (HUProcessingData.Count != 0)
        {
          foreach (var HUProcessingDataItem in HUProcessingData)
          {
            if (string.IsNullOrEmpty(HUProcessingDataItem.barcode) || HUProcessingDataItem.material_type == "n")
            {
              niccItemsToBeDeleted.Add(HUProcessingDataItem.material_number);
            }
            else
            {
              barcodeToBeDeleted.Add(HUProcessingDataItem.barcode);
            }
          }
        }

        // A copy is iterated so that removing from deliveryModel.DeliveryItemActual in the barcode
        // loop does not break the enumeration.
        List<DeliveryItemActual> deliveryItemActual = new List<DeliveryItemActual>(deliveryModel.DeliveryItemActual);
        // With deleteAll, the pallet's "n" items are removed even when none were collected.
        if (niccItemsToBeDeleted.Count > 0 || deleteAll)
        {
          this.process.deleteNICCItem(HUData.pallet_serial_number);
          deliveryModel.DeliveryItemActual.RemoveAll(x => x.pallet_serial_number == HUData.pallet_serial_number && x.material_type == "n");
          procesingData.RemoveAll(x => x.pallet_serial_number == HUData.pallet_serial_number && x.material_type == "n");

          foreach (var materialNo in niccItemsToBeDeleted)
          {
            // Also drops processing rows of that material whose actualitemId is 0, which the
            // pallet filter above misses.
            procesingData.RemoveAll(x => x.material_number == materialNo && x.actualitemId == 0);
          }
        }

        foreach (var barcode in barcodeToBeDeleted)
        {
          foreach (DeliveryItemActual item in deliveryItemActual)
          {
            // Barcodes are compared without regard to case. Each match is deleted in storage,
            // removed from the model and from the processing rows.
            if (item.barcode.Equals(barcode, StringComparison.OrdinalIgnoreCase))
            {
              this.process.DeleteBarcode(deliveryModel.id, item.is_return.Value, item.barcode);
              deliveryModel.DeliveryItemActual.Remove(item);
              procesingData.RemoveAll(x => x.barcode == item.barcode);
              // Lowers the shared scan counter by one per removed barcode, never below zero.
              SingleDeliveryInfo.Instance.ScannedBarcodeCount = SingleDeliveryInfo.Instance.ScannedBarcodeCount > 0 ? SingleDeliveryInfo.Instance.ScannedBarcodeCount - 1 : 0;
            }
          }
        }

        // Returns the same list and model instances the caller passed in, now changed, so the
        // screen can rebind them.
        Dictionary<string, object> validatedData = new Dictionary<string, object>()
                    {
                        { "barcodeList", barcodeList },
                        { "Items", procesingData },
                        { "DeliveryModel", deliveryModel },
                    };
        return GetControllerResult(LNGControllerResult.ResultCode.Ok, string.Empty, validatedData);
      }
      catch (Exception)
      {
        // Any failure yields ShowError with the last material number. It is empty if the failure
        // happened before the loop set it.
        return GetControllerResult(LNGControllerResult.ResultCode.ShowError, string.Empty, materialNumber.TrimStart('0'));
      }
    }

    /// <summary>
    /// single_ delivery_ processing_ on submit
    /// </summary>
    /// <param name="input">The input.</param>
    /// <returns>
    /// Controller Result
    /// </returns>
    private async Task<LNGControllerResult> SingleDeliveryProcessingOnSubmit(Dictionary<string, object> input)
    {
      // "as bool?" turns a null or non-bool value into false. A missing key still throws from the
      // indexer.
      bool signLayoutEnabled = (input["signLayoutEnabled"] as bool?) ?? false;
      bool signLayoutIsBlank = (input["signLayoutIsBlank"] as bool?) ?? false;
      string ReceiverName = input["ReceiverName"] as string;
      Delivery DeliveryData = input["Delivery"] as Delivery;
      // The signature image comes from the controller's signModel, not from the input dictionary.
      Bitmap bitmap = signModel.Bitmap[0];
      Bitmap logoBitmap = input["logoBitmap"] as Bitmap;
      // Convert.ToInt32 of a null int? gives 0, so an absent or non-int id becomes 0.
      int deliveryId = Convert.ToInt32(input["DeliveryId"] as int?);
      int driversigned = Convert.ToInt32(input["HasDriverSigned"] as int?);
      string type = string.Empty;
      // Validation order matters: a missing receiver name is reported before a blank signature.
      // Each check plays the BAD sound, returns a localized message and stores nothing.
      if (signLayoutEnabled && string.IsNullOrEmpty(ReceiverName))
      {
        CommonBase.playRumble(CommonBase.Sound.BAD);
        return GetControllerResult(LNGControllerResult.ResultCode.ShowMessage, null, LNGResourceManager.Instance.GetString("recNameErr"));
      }

      if (signLayoutEnabled && signLayoutIsBlank)
      {
        CommonBase.playRumble(CommonBase.Sound.BAD);
        return GetControllerResult(LNGControllerResult.ResultCode.ShowMessage, null, LNGResourceManager.Instance.GetString("SignatureNotEntered"));
      }

      List<SingleDeliveryModel> processingData = input["Items"] as List<SingleDeliveryModel>;
      foreach (var item in processingData)
      {
        // "UNKNOWN" placeholders from the delete path become empty strings before the items are
        // published to the shared instance.
        item.material_number = item.material_number == "UNKNOWN" ? string.Empty : item.material_number;
      }

      SingleDeliveryInfo.Instance.LstDeliveryProcessingData = processingData;
      if (signLayoutEnabled && !signLayoutIsBlank)
      {
        Resource resource = new Resource() { };
        // The signature is scaled to 305x246 and stored as PNG. PNG is lossless, so Android
        // ignores the quality value 0.
        bitmap = Bitmap.CreateScaledBitmap(bitmap, 305, 246, true);

        byte[] strm;
        using (var stream = new MemoryStream())
        {
          bitmap.Compress(Bitmap.CompressFormat.Png, 0, stream);
          strm = stream.ToArray();
        }

        // A positive key means an image resource already exists for this delivery. Setting its id
        // makes UpsertResources update that row instead of adding a second one.
        int id = this.process.GetResourceKey("Resource", Convert.ToString(deliveryId), "Image");
        if (id > 0)
        {
          resource.id = id;
        }

        resource.delivery_id = Convert.ToInt32(deliveryId);
        resource.signer_name = ReceiverName;
        resource.type = "Image";
        resource.resource_object = strm;
        resource.has_driver_signed = driversigned;

        this.process.UpsertResources(resource);
        // Only the signed path prints the receipt here. Without a signature layout the caller gets
        // Ok with the QPrint message.
        return await this.GeneratePrintReceipt(input);
      }

      return GetControllerResult(LNGControllerResult.ResultCode.Ok, null, LNGResourceManager.Instance.GetString("QPrint"));

    }

    /// <summary>
    /// update_ ADR_ information
    /// </summary>
    /// <param name="data">The data.</param>
    private void UpdateADRInfo(List<SingleDeliveryModel> data)
    {
      SingleDeliveryDA dataProvider = new SingleDeliveryDA();
      string language;
      int languageID;
      int deliveryId;
      // The user's language id is passed as a string to the ADR lookup.
      languageID = ConfigurationManager.Instance.CurrentUser.language.id;
      language = languageID.ToString();
      deliveryId = this.dataAccessManager.GetDeliveryId(this.deliveryNumber);

      // Takes real actual rows not yet counted. updateADR is set to 1 first, so a later call does
      // not add the same row's quantity again.
      foreach (var item in data.Where(x => x.actualitemId != -1 && x.updateADR == 0).ToList())
      {
        item.updateADR = 1;
        // .Result blocks the calling thread until the product lookup finishes.
        Product prod = Product.GetProductByNumber(item.material_number, false, false, null, false).Result;
        // The material number must be numeric, because Convert.ToInt32 throws otherwise.
        ProductBarcode product = dataProvider.GetADRProduct(Convert.ToInt32(item.material_number), deliveryId, language, true);
        // Returned items (is_return 1) add to the delivery's ADR totals. Other items subtract from
        // an existing record.
        if (item.is_return == 1)
        {
          if (product == null)
          {
            // A new record is created only when all four per-unit values are present. Otherwise
            // the returned item adds nothing.
            if (!string.IsNullOrEmpty(prod.ADRqty) && !string.IsNullOrEmpty(prod.Content) && !string.IsNullOrEmpty(prod.Grossweight) && !string.IsNullOrEmpty(prod.Netweight))
            {
              ProductBarcode insertModel = new ProductBarcode();
              // The key is set one above the value GetPrimaryKeyValue reports for the
              // ProductBarcode table.
              insertModel.id = this.dataAccessManager.GetPrimaryKeyValue("ProductBarcode") + 1;
              insertModel.product_code = prod.Code;
              float multiplyValue;
              if (float.TryParse(prod.ADRqty, NumberStyles.Any, CultureInfo.InvariantCulture, out multiplyValue))
              {
                // Each total is the per-unit value times the actual quantity, e.g. ADRqty "1.5"
                // with quantity 4 gives "6.0000". "#,0.0000" adds group separators and four
                // decimals, e.g. 1234.5 gives "1,234.5000" under a culture that groups with
                // commas.
                insertModel.adr_quantity = string.Format("{0:#,0.0000}", multiplyValue * Convert.ToSingle(item.quantityActual));
              }

              if (float.TryParse(prod.Content, NumberStyles.Any, CultureInfo.InvariantCulture, out multiplyValue))
              {
                insertModel.content = string.Format("{0:#,0.0000}", multiplyValue * Convert.ToSingle(item.quantityActual), CultureInfo.InvariantCulture);
              }

              if (float.TryParse(prod.Grossweight, NumberStyles.Any, CultureInfo.InvariantCulture, out multiplyValue))
              {
                insertModel.gross_weight = string.Format("{0:#,0.0000}", multiplyValue * Convert.ToSingle(item.quantityActual));
              }

              if (float.TryParse(prod.Netweight, NumberStyles.Any, CultureInfo.InvariantCulture, out multiplyValue))
              {
                insertModel.net_weight = string.Format("{0:#,0.0000}", multiplyValue * Convert.ToSingle(item.quantityActual));
              }

              insertModel.product_code = prod.Code;
              insertModel.id = insertModel.id;
              insertModel.delivery_id = deliveryId;
              insertModel.unit = prod.Unit;
              insertModel.un_number = prod.UNno;
              insertModel.un_description = prod.UNdescription;
              insertModel.adr_label = prod.ADRlabel;
              insertModel.nos_desc = prod.NOSdesc;
              insertModel.trem_cards = prod.Tremcards;
              dataProvider.UpsertADRProduct(insertModel);
            }
          }
          else
          {
            float divideValue;
            if (float.TryParse(prod.ADRqty, NumberStyles.Any, CultureInfo.InvariantCulture, out divideValue))
            {
              // The stored total is parsed back and increased, e.g. "2.0000" plus 1.5 × 2 gives
              // "5.0000".
              product.adr_quantity = string.Format("{0:#,0.0000}", Convert.ToSingle(product.adr_quantity) + divideValue * Convert.ToSingle(item.quantityActual));
            }

            if (float.TryParse(prod.Content, NumberStyles.Any, CultureInfo.InvariantCulture, out divideValue))
            {
              product.content = string.Format("{0:#,0.0000}", Convert.ToSingle(product.content) + divideValue * Convert.ToSingle(item.quantityActual, CultureInfo.InvariantCulture), CultureInfo.InvariantCulture);
            }

            if (float.TryParse(prod.Grossweight, NumberStyles.Any, CultureInfo.InvariantCulture, out divideValue))
            {
              product.gross_weight = string.Format("{0:#,0.0000}", Convert.ToSingle(product.gross_weight) + divideValue * Convert.ToSingle(item.quantityActual));
            }

            if (float.TryParse(prod.Netweight, NumberStyles.Any, CultureInfo.InvariantCulture, out divideValue))
            {
              product.net_weight = string.Format("{0:#,0.0000}", Convert.ToSingle(product.net_weight) + divideValue * Convert.ToSingle(item.quantityActual));
            }

            dataProvider.UpsertADRProduct(product);
          }
        }
        else
        {
          // Non-returned items with no existing record change nothing.
          if (product != null)
          {
            float divideValue;
            if (float.TryParse(prod.ADRqty, NumberStyles.Any, CultureInfo.InvariantCulture, out divideValue))
            {
              // Subtracts this item's share. A negative result is stored as "0", e.g. "2.0000"
              // minus 1.5 × 2 gives -1, saved as "0".
              product.adr_quantity = string.Format("{0:#,0.0000}", Convert.ToSingle(product.adr_quantity) - divideValue * Convert.ToSingle(item.quantityActual));
              product.adr_quantity = Convert.ToSingle(product.adr_quantity) < 0.0f ? "0" : product.adr_quantity;
            }

            if (float.TryParse(prod.Content, NumberStyles.Any, CultureInfo.InvariantCulture, out divideValue))
            {
              product.content = string.Format("{0:#,0.0000}", Convert.ToSingle(product.content) - divideValue * Convert.ToSingle(item.quantityActual, CultureInfo.InvariantCulture), CultureInfo.InvariantCulture);
              product.content = Convert.ToSingle(product.content) < 0.0f ? "0" : product.content;
            }

            if (float.TryParse(prod.Grossweight, NumberStyles.Any, CultureInfo.InvariantCulture, out divideValue))
            {
              product.gross_weight = string.Format("{0:#,0.0000}", Convert.ToSingle(product.gross_weight) - divideValue * Convert.ToSingle(item.quantityActual));
              product.gross_weight = Convert.ToSingle(product.gross_weight) < 0.0f ? "0" : product.gross_weight;

            }

            if (float.TryParse(prod.Netweight, NumberStyles.Any, CultureInfo.InvariantCulture, out divideValue))
            {
              product.net_weight = string.Format("{0:#,0.0000}", Convert.ToSingle(product.net_weight) - divideValue * Convert.ToSingle(item.quantityActual));
              product.net_weight = Convert.ToSingle(product.net_weight) < 0.0f ? "0" : product.net_weight;
            }

            dataProvider.UpsertADRProduct(product);
          }
        }
      }
    }

    /// <summary>
    /// process_ h u_ before_ delete
    /// </summary>
    /// <param name="data">The data.</param>
    /// <returns>Controller Result</returns>
    private LNGControllerResult ProcessHUBeforeDelete(object data)
    {
      Dictionary<string, object> input = data as Dictionary<string, object>;
      List<SingleDeliveryModel> HUBarcodeList = input["barcodeList"] as List<SingleDeliveryModel>;
      List<SingleDeliveryModel> processingData = input["Items"] as List<SingleDeliveryModel>;
      Delivery deliveryModel = input["DeliveryModel"] as Delivery;
      List<HandlingUnitMapping> perssistedHUs = SingleDeliveryInfo.Instance.HandlingUnits;

      // With barcodes pending, reports for the first one whether it is a pallet and whether it is
      // broken. With no barcodes left, it finishes and hands back the items and the model.
      if (HUBarcodeList.Count > 0)
      {
        // The ZPAL test matches by serial only, while the ZNIC test also accepts the internal HU
        // number. Either First throws when the barcode has no unit.
        bool palletID = perssistedHUs.First(x => x.serial_number.TrimStart('0') == HUBarcodeList.First().barcode).packaging_material_type == "ZPAL"
          || perssistedHUs.First(x => x.serial_number.TrimStart('0') == HUBarcodeList.First().barcode || x.internal_hu_number == HUBarcodeList.First().barcode).packaging_material_type == "ZNIC";
        bool isBroken = perssistedHUs.Where(x => x.serial_number.TrimStart('0') == HUBarcodeList.First().barcode || x.internal_hu_number == HUBarcodeList.First().barcode).First().is_broken == 1;
        return new LNGControllerResult { Data = new Dictionary<string, object>() { { "barcodeList", HUBarcodeList }, { "PalletID", palletID }, { "IsBroken", isBroken } }, Owner = null, Result = LNGControllerResult.ResultCode.Ok };
      }
      else
      {
        return new LNGControllerResult { Data = new Dictionary<string, object>() { { "Items", processingData }, { "DeliveryModel", deliveryModel } }, Owner = null, Result = LNGControllerResult.ResultCode.FinishWithResult };
      }
    }

    /// <summary>
    /// process_ validate_ batch management
    /// </summary>
    /// <param name="data">The data.</param>
    /// <returns>
    /// Controller Result
    /// </returns>
    private async Task<LNGControllerResult> ProcessValidateBatchManagement(Dictionary<string, object> data)
    {
      // Passes the dictionary unchanged to the batch controller as a Validate event for the SD
      // process.
      return await this.batchController.ProcessUserEvent(ProcessType.SD, (int)BatchManagementUserEvent.Validate, data);
    }

    /// <summary>
    /// process_ check_ for_ batch_ entry
    /// </summary>
    /// <param name="data">The data.</param>
    /// <returns>Controller Result</returns>
    private LNGControllerResult ProcessCheckForBatchEntry(Dictionary<string, object> data)
    {
      Dictionary<string, object> inputParam = data;
      if (!string.IsNullOrEmpty(inputParam["Material"] as string))
      {
        // The delivery number is padded to ten digits, e.g. "12345" becomes "0000012345".
        // Dictionary.Add throws if the key is already present, so each dictionary can pass through
        // here only once.
        inputParam.Add("DeliveryNumber", this.deliveryNumber.PadLeft(10, '0'));
        return this.batchController.ValidateUserInput(ProcessType.SD, data);
      }

      // With no material there is nothing to validate, so Ok is returned directly.
      return GetControllerResult(LNGControllerResult.ResultCode.Ok, null, null);
    }

    /// <summary>
    /// process_ clear_ batch_ information
    /// </summary>
    /// <param name="data">The data.</param>
    /// <returns>
    /// Controller Result
    /// </returns>
    private async Task<LNGControllerResult> ProcessClearBatchInformation(Dictionary<string, object> data)
    {
      Dictionary<string, object> inputParam = data;
      if (!string.IsNullOrEmpty(inputParam["Material"] as string))
      {
        inputParam.Add("DeliveryNumber", this.deliveryNumber.PadLeft(10, '0'));
        return await this.batchController.ProcessUserEvent(ProcessType.SD, (int)BatchManagementUserEvent.Clear, data);
      }

      // Returns null rather than a result when no material is given, so callers must check for
      // null.
      return null;
    }

    /// <summary>
    /// process_ batch_ information
    /// </summary>
    /// <param name="data">The data.</param>
    /// <returns>Controller Result</returns>
    private async Task<LNGControllerResult> ProcessBatchInformation(Dictionary<string, object> data)
    {
      Dictionary<string, object> inputParam = data;
      string material = inputParam["Material"] as string;
      bool isICC = Convert.ToBoolean(inputParam["IsICC"]);
      if (!string.IsNullOrEmpty(material))
      {
        // Takes the delivery number from SingleDeliveryInfo.Instance, not from this controller's
        // field, padded to ten digits.
        data.Add("DeliveryNumber", SingleDeliveryInfo.Instance.DeliveryNumber.PadLeft(10, '0'));
        return await this.batchController.ProcessUserEvent(ProcessType.SD, (int)BatchManagementUserEvent.Update, data);
      }

      // DoNothing tells the caller that no batch update took place for an empty material.
      return GetControllerResult(LNGControllerResult.ResultCode.DoNothing, null, null);
    }

    /// <summary>
    /// process_ check_ if_ material_ is_ batch_ managed
    /// </summary>
    /// <param name="data">The data.</param>
    /// <returns>Controller Result</returns>
    private LNGControllerResult ProcessCheckIfMaterialIsBatchManaged(Dictionary<string, object> data)
    {
      // Same check as ProcessCheckForBatchEntry, but the dictionary goes on without a
      // DeliveryNumber entry.
      if (!string.IsNullOrEmpty(data["Material"] as string))
      {
        return this.batchController.ValidateUserInput(ProcessType.SD, data);
      }

      return GetControllerResult(LNGControllerResult.ResultCode.Ok, null, null);
    }
  }
}
