/*
 * Produces start-of-shift or end-of-shift transactions. The two-argument constructor fixes the
 * type code: "3001" for a start and "3002" for any other value. CreateInternal reads that code
 * back through Type to decide which half of the ShiftUploadModel to fill with the current local
 * time. Load uses the same constructor, so the type code is restored before Deserialize.
 */
using System;
using System.Threading.Tasks;

using Draravo.LiMA_NG.Common;
using Draravo.LiMA_NG.Model;

using Serilog;
using Draravo.LiMA_NG.Business;
using Draravo.LiMA_NG.Integration;

namespace Draravo.LiMA_NG.Business.Transaction
{
	internal class ShiftTransaction : TransactionBase
	{
		private string _shiftType;

		#region Constructor
		/// <summary>
		/// Leaves _shiftType null, so Type returns null for instances made this way.
		/// </summary>
		public ShiftTransaction(string path) : base(path)
		{

		}

		public ShiftTransaction(string path, string shiftType) : base(path)
		{
			if (shiftType.Equals("3001"))
			{
				_shiftType = "3001";
			}
			else
			{
				_shiftType = "3002";
			}
		}
		#endregion

		#region Properties
		protected override string Type
		{
			get
			{
				return (_shiftType);
			}
		}
		#endregion

		#region CreateInternal
		public static async Task<ShiftTransaction> Create(string path, string shiftType, object data)
		{
			// create and return an instance of this class
			ShiftTransaction transaction = new ShiftTransaction(path, shiftType);
			await transaction.CreateInternal();
			return (transaction);
		}

		private async Task CreateInternal()
		{
			bool isStartShift = Type.Equals("3001");

			// populate payload

			// payload properties
			// MMddyyyyHHmmss
			ShiftUploadModel shift = new ShiftUploadModel();
			DateTime dtShiftTimings = DateTime.Now;
			// The current time doubles as the transaction ID; for example, 14:05:09 ends the ID
			// with "140509" after the month, day and year digits.
			ID = dtShiftTimings.ToString("MMddyyyyHHmmss");
			await SetTransactionSequenceNumber(Type, ID);
			SequenceNumber = ConfigurationManager.Instance.DeviceID + TSN;
			UserDecriptor userData = ConfigurationManager.Instance.CurrentUser;

			// build the serializable representation of the shift transaction		
			shift.StartUTC = isStartShift ? CommonBase.LocalUTCOffset : null;
			shift.EndUTC = isStartShift ? null : CommonBase.LocalUTCOffset;
			shift.Plant = userData.plantId;
			shift.UserId = userData.userId;
			shift.Typeid = Type;
			shift.Sequence = SequenceNumber;
			shift.OdometerStart = 0;
			shift.OdometerEnd = 0;
			shift.StartDate = isStartShift ? dtShiftTimings.ToString("yyyyMMdd") : null;
			shift.StartTime = isStartShift ? dtShiftTimings.ToString("HHmmss") : null;	
			shift.EndDate = isStartShift ? null : dtShiftTimings.ToString("yyyyMMdd");
			shift.EndTime = isStartShift ? null : dtShiftTimings.ToString("HHmmss");			

			XMLPayload = ConstructXML<ShiftUploadModel>(shift, null);
		}
		#endregion

		public static async Task<ShiftTransaction> Load(string path, string type, string fileName)
		{
			// create an instance of this class
			ShiftTransaction transaction = new ShiftTransaction(path, type);
			transaction.Deserialize(path, fileName);
			return (transaction);
		}
	}
}
