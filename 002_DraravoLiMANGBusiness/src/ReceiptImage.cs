/*
 * Wraps one receipt image descriptor: the constructor copies its id and delivery number, and the
 * methods either return them or use the id to delete the stored image or fetch its bytes through
 * DataAccessManager.
 */
using System;
using System.Threading.Tasks;

using Draravo.LiMA_NG.Model;
using Draravo.LiMA_NG.DataAccess;
using Draravo.LiMA_NG.Business.Transaction;

using Serilog;

namespace Draravo.LiMA_NG.Business
{
	public class ReceiptImage : IReceiptImage
	{
		#region Properties
		int ID { get; set; }

		string DeliveryNumber { get; set; }
		#endregion

		#region Constructor
		public ReceiptImage(ReceiptImageDescriptor rid)
		{
			ID = rid.id;
			DeliveryNumber = rid.delivery_number;
		}
		#endregion
		#region Methods
		public async Task Delete()
		{
			await DataAccessManager.DeleteReceiptImage(ID);
		}

		public string GetEncodedStream()
		{
			// Reads the image record again on every call and returns its resource_object bytes as
			// Base64 text.
			return Convert.ToBase64String(DataAccessManager.GetReceiptImageByID(ID).resource_object);
		}

		public string GetDeliveryNumber()
		{
			return DeliveryNumber;
		}

		public int GetID()
		{
			return ID;
		}

		public override string ToString ()
		{
			return string.Format ("DeliveryNumber=[{0}] PK=[{1}]", DeliveryNumber, ID);
		}
		#endregion
	}
}
