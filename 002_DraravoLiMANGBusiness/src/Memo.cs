/*
 * Uploads a trip's memos. SendTripMemo reads them from the database, SetMemoDeliveryXMLData builds
 * a Memos header from the device, current user, trip and first delivery of the trip, and
 * ConsturctTripDeliveryMemoItems maps each memo to an item before the XML is posted to the
 * send-transaction URL. After a successful post, and only when the caller asks,
 * DeleteUploadedMemos updates memos with no action flag and deletes actioned ones. The seqnum
 * field is written while the XML is built and read afterwards when the post content is made, so
 * the build must run first.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Linq;
using Draravo.LiMA_NG.DataAccess;
using Draravo.LiMA_NG.Model;
using Draravo.LiMA_NG.Integration;
using Draravo.LiMA_NG.Common;
using System.Net.Http;


namespace Draravo.LiMA_NG.Business
{
    public class Memo : CoreDeliveryProcess
    {
        protected string seqnum = string.Empty;
        public Memo()
        {

        }

        public async Task SendTripMemo(int tripid, bool deleteTranscation)
        {
            try
            {
                // This is called before the memo query that follows uses dataAccessManager.
                this.asyncDBAccessInit();
                List<Model.Memo> memoitems = this.dataAccessManager.GetMemoForUpload(tripid);
                // A non-null list is posted even when it holds no memos.
                if (memoitems != null)
                {
                    IntegrationManager im = new IntegrationManager();
                    string xmlstr = await SetMemoDeliveryXMLData(tripid, memoitems);
                    HttpContent httpcontent = GenerateXmlPostData(xmlstr, "2125", seqnum);
                    string uploadURL = makeSendTransactionURL();
                    HttpResponseMessage response = await im.PostUrl(uploadURL, httpcontent);
                    // Memos are removed or updated only when the server reports success and the
                    // caller passed true; otherwise they stay stored for a later send.
                    if (response.IsSuccessStatusCode && deleteTranscation)
                    {
                        this.DeleteUploadedMemos(memoitems);
                    }
                }
            }
            catch (System.Exception e)
            {
                throw e;
            }
        }

        protected virtual async Task<string> SetMemoDeliveryXMLData(int tripid, List<Model.Memo> memoitems)
        {
            string sequencenumber = string.Empty;
            // seqnum is cleared, so the sequence sent equals the device ID alone and SendTripMemo
            // passes this empty value on.
            seqnum = string.Empty;
            sequencenumber = ConfigurationManager.Instance.DeviceID + seqnum;
            UserDecriptor ud = ConfigurationManager.Instance.CurrentUser;
            global::Memos memos = new global::Memos();
            memos.Sequence = sequencenumber;
            memos.UTC = CommonBase.LocalUTCOffset;
            memos.Plant = ud.plantId;
            memos.UserId = ud.userId;
            Trip thistrip = await DataAccessManager.GetTripByID(tripid);
            Model.Delivery d = this.dataAccessManager.GetDeliveryItems().Where(t => t.trip_id == tripid).FirstOrDefault();
            if(d!=null)
                memos.ShippingPoint = string.IsNullOrEmpty(d.shipping_point) ? string.Empty : d.shipping_point;
            else
                memos.ShippingPoint = string.Empty;
            // A trip without a delivery date sends "0000-00-00" instead of a yyyy-MM-dd date.
            if (thistrip.delivery_date != null)
            {
                DateTime dt = Convert.ToDateTime(thistrip.delivery_date);
                string str1 = dt.ToString("yyyy-MM-dd");
                memos.DeliveryDate = str1;
            }
            else
            {
                memos.DeliveryDate = "0000-00-00";
            }
            // Pads the trip sequence to at least two digits, so "7" becomes "07" while "123" stays
            // "123".
            memos.TripSequenceNumber = String.Format("{0:00}", Convert.ToInt32(thistrip.sequence_number));
            List<global::MemosItem> memoItemArray = new List<global::MemosItem>();
            foreach (Model.Memo memo in memoitems)
            {
                global::MemosItem memoItem = this.ConsturctTripDeliveryMemoItems(memo);
                memoItemArray.Add(memoItem);
            }
            memos.Item = memoItemArray;
            return this.TripDeliveryConstructMemoXML<global::Memos>(memos);
        }

        protected global::MemosItem ConsturctTripDeliveryMemoItems(Model.Memo memo)
        {
            global::MemosItem memoItem = new global::MemosItem();
            // Customer ID 0 means no customer, which is sent as an empty number without a lookup.
            if (memo.customer_id == 0)
            {
                memoItem.CustomerNumber = string.Empty;
            }
            else
            {
                Model.Customer cust = this.dataAccessManager.GetCustomerInfoByID(memo.customer_id);
                memoItem.CustomerNumber = cust.number;
            }
            if (!string.IsNullOrEmpty(memo.memo_subject_code))
            {
                memoItem.SubjectHeader = memo.memo_subject_code;
            }
            memoItem.Message = memo.description;
            memoItem.ActivityNumber = memo.crm_activity_number;
            if (!string.IsNullOrEmpty(memo.reply_description))
            {
                memoItem.ReplyText = memo.reply_description;
            }
            // Without a time stamp, both time and date stay unset; a time of 14:05:09 would give
            // "140509".
            if (memo.time_stamp != null)
            {
                memoItem.TransactionTime = Convert.ToDateTime(memo.time_stamp).ToString("HHmmss");
                memoItem.TransactionDate = Convert.ToDateTime(memo.time_stamp).ToString(CommonBase.Date);
            }
            memoItem.IsActioned = memo.action_flag == 0 ? "N" : "Y";
            memoItem.UTC = CommonBase.LocalUTCOffset;
            return memoItem;
        }

        /// <summary>
        /// Memos with action_flag 0 are only updated in place, so they remain stored; actioned
        /// memos are deleted.
        /// </summary>
        private void DeleteUploadedMemos(List<Model.Memo> memoitems)
        {
            foreach (Model.Memo memo in memoitems)
            {
                if (memo.action_flag == 0)
                {
                    this.dataAccessManager.updateUploadedMemos(memo.id);
                }
                else
                {
                    this.dataAccessManager.DeleteUploadedMemos(memo.id);
                }
            }
        }
    }
}
