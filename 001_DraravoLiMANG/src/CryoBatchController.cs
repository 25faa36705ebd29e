/*
 * Handles the cryo batch screen's events. ProcessUserEvent sends validation events to
 * ValidateUserInput and save events to SaveBatchDetails, and passes every other caller to the base
 * class default. A Submit save builds a Batch of type CryoBatch from the screen's dictionary and
 * upserts it through BatchManagementDA. Any other save event, or any exception while saving,
 * yields a ShowError result with the localized ErrorWhileSaving text.
 */
using Draravo.LiMA_NG.Business;
using Draravo.LiMA_NG.Common;
using Draravo.LiMA_NG.DataAccess;
using Draravo.LiMA_NG.Model;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Draravo.LiMA_NG
{
	public class CryoBatchController : LNGControllerBase
	{
		/// <summary>
		/// Stores the new controller in the base class's shared static instance, replacing whatever
		/// controller was there, and returns it.
		/// </summary>
		public static ILNGController CreateInstance()
		{
			LNGControllerBase.instance = new CryoBatchController();
			return LNGControllerBase.instance;
		}

		public override async Task<LNGControllerResult> ProcessUserEvent(int who, int what, object data) 
		{
			if (who == (int)Constants.Validation)
				return this.ValidateUserInput(what, data);
			else if (who == (int)Constants.Save)
				return this.SaveBatchDetails(what, data);
			else
				return this.ProcessUserEventDefault(who, what, data);
		}

		public override LNGControllerResult ValidateUserInput(int what, object data)
		{
			if(what == (int)UserEvents.Cancel)
				return new LNGControllerResult { Result = LNGControllerResult.ResultCode.Cancel, Data = ProcessFlowConstants.actionResultCode.Cancel };

			return this.ValidateUserInputDefault(what, data);
		}

		private LNGControllerResult SaveBatchDetails(int what, object data)
		{
			if (what == (int)UserEvents.Submit)
			{
				try
				{
					// data must be a dictionary with values under the keys "batch" and "expiry";
					// null data, another type or a missing key throws and ends in the catch below.
					var batchData = data as Dictionary<string, object>;
					var batchMgmntDA = new BatchManagementDA();
					var batchVS = new Batch();

					// Reuses the key of an existing CryoBatch row when a positive one is found;
					// otherwise it takes one above the Batch key value, so 41 gives id 42.
					var cryoBatchId = batchMgmntDA.GetBatchPrimaryKeyFromBatchType("CryoBatch");
					if(cryoBatchId > 0)
					{
						batchVS.id = cryoBatchId;
					}
					else
					{
						batchVS.id = batchMgmntDA.GetBatchPrimaryKeyValue("Batch") + 1;
					}

					batchVS.batch_type = "CryoBatch";
					batchVS.batch_number = batchData["batch"] as string;
					batchVS.batch_expiry_date = batchData["expiry"] as string;
					batchVS.vendor_serial_number = null;
					batchVS.vendor_batch_number = string.Empty;
					batchVS.is_vendor = 0;
					batchVS.is_blocked = 0;
					batchVS.quantity = 0;

					batchMgmntDA.UpsertBatchData(batchVS);

					return new LNGControllerResult {Result = LNGControllerResult.ResultCode.Success, Owner = null, Data = null };
				}
				catch(Exception e)
				{
					NGLog.Logger ().Error (e, "Exception");
					return new LNGControllerResult { Result = LNGControllerResult.ResultCode.ShowError, Owner = null, Data = LNGResourceManager.Instance.GetString("ErrorWhileSaving") };
				}
			}

			return new LNGControllerResult { Result = LNGControllerResult.ResultCode.ShowError, Owner = null, Data = LNGResourceManager.Instance.GetString("ErrorWhileSaving") };
		}

		protected override string GetName()
		{
			return "CryoBatchController";
		}
		public enum Constants
		{
			Validation = 0,
			Save,
		}
		public enum UserEvents
		{
			Submit = 0,
			Cancel
		}
	}
}
