/*
 * Builds a Memo transaction. Create accepts only a Model.Memo and awaits CreateInternal, which
 * requests a sequence number and fills a Memos header from configuration, the current user and the
 * memo's delivery fields. It then adds exactly one MemosItem built by ConstructMemoItems before
 * serializing everything into XMLPayload. Load rebuilds an instance from a stored file instead.
 */
using System;
using System.Threading.Tasks;

using Draravo.LiMA_NG.Common;
using Draravo.LiMA_NG.Model;
using Draravo.LiMA_NG.DataAccess;

namespace Draravo.LiMA_NG.Business.Transaction
{
    using Memo = Draravo.LiMA_NG.Model.Memo;
	public class MemoTransaction : TransactionBase
	{
		#region Constructor
		private MemoTransaction(string path) : base(path)
		{ }
		#endregion

		#region Overrides
		protected override string Type
		{
			get { return ("2125"); }
		}
		#endregion

		#region Creation
		public static async Task<MemoTransaction> Create(string path, object data)
		{
			if (data is Memo)
			{
				MemoTransaction transaction = new MemoTransaction(path);
				await transaction.CreateInternal(data as Memo);
				return (transaction);
			}
			else
			{
				throw (new InvalidOperationException("Invalid data type for Memo Transaction generation! Expected Model.Memo, given " + data.GetType().ToString()));
			}
		}

		public static async Task<MemoTransaction> Load(string path, string fileName)
		{
			MemoTransaction transaction = new MemoTransaction(path);
			transaction.Deserialize(path, fileName);
			return (transaction);
		}

		private async Task CreateInternal(Memo item)
		{
			Memos memos = new Memos();

			ID = item.id.ToString();
			await SetTransactionSequenceNumber(Type, ID);
			SequenceNumber = ConfigurationManager.Instance.DeviceID + TSN;
			UserDecriptor userDescriptor = ConfigurationManager.Instance.CurrentUser;

			memos.Sequence = SequenceNumber;
			memos.UTC = CommonBase.LocalUTCOffset;
			memos.Plant = userDescriptor.plantId;
			memos.UserId = userDescriptor.userId;
			memos.ShippingPoint = item.shipping_point;
			memos.DeliveryDate = item.delivery_date;
			memos.TripSequenceNumber = item.trip_sequence_number;
			memos.Item = new System.Collections.Generic.List<MemosItem>();

			memos.Item.Add(ConstructMemoItems(item, CommonBase.LocalUTCOffset));
			// commit our records
			XMLPayload = ConstructXML<Memos>(memos, null);
		}

		/// <summary>
		/// A customer_id of 0 means no customer and yields an empty CustomerNumber; any other id is
		/// looked up for its number.
		/// </summary>
		private MemosItem ConstructMemoItems(Memo memo, string localUTC)
		{
			MemosItem item = new MemosItem();

			if (memo.customer_id == 0)
			{
				item.CustomerNumber = string.Empty;
			}
			else
			{
				Customer customer = new DataAccessManager().GetCustomerInfoByID(memo.customer_id);
				item.CustomerNumber = customer.number;
			}


			// Subject and reply are copied only when non-empty, so an empty value leaves the
			// item's property at its default.
			if (!string.IsNullOrEmpty(memo.memo_subject_code))
			{
				item.SubjectHeader = memo.memo_subject_code;
			}
			item.Message = memo.description;

			item.ActivityNumber = memo.crm_activity_number;

			if (!string.IsNullOrEmpty(memo.reply_description))
			{
				item.ReplyText = memo.reply_description;
			}

			// When time_stamp is null, both time and date stay unset; otherwise 14:05:09 becomes
			// TransactionTime "140509", and the date uses the shared CommonBase.Date format.
			if (memo.time_stamp != null)
			{
				item.TransactionTime = Convert.ToDateTime(memo.time_stamp).ToString("HHmmss");
				item.TransactionDate = Convert.ToDateTime(memo.time_stamp).ToString(CommonBase.Date);
			}

			// Any action_flag other than 0 counts as actioned.
			item.IsActioned = (memo.action_flag == 0) ? "N" : "Y";
			item.UTC = localUTC;

			return (item);
		}
		#endregion
	}
}
