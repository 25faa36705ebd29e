/*
 * Loads and saves delivery items, customers, memo subjects and phrases, configurable form
 * responses and memos through the SQLite connection Db, which the static
 * GetPlannedItemsByDeliveryID also reaches. Most lookups pull a whole table into memory with
 * ToList() and then filter with LINQ, so their cost grows with table size rather than with the
 * number of matches. The two delivery loaders change the Delivery objects passed in, attaching
 * item lists and customer info. GetMemoForUpload picks memos for a trip and fills their upload
 * fields through PopulateMemoSubject and PopulateDeliveryDetails.
 */
using SQLite.Net;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Draravo.LiMA_NG.Model;
using Draravo.LiMA_NG.Common;
using System.Text.RegularExpressions;
using System.Globalization;
using Serilog;

namespace Draravo.LiMA_NG.DataAccess
{
    //This class contains to access the database.
    public partial class DataAccessManager : DataAccessBase
    {
        //This method is used to load planned item list based on delivery
        public void GetPlannedItemListDelivery(IEnumerable<Delivery> Deliveries)
        {
            // An empty sequence leaves every delivery untouched; Count() enumerates the sequence
            // once before the loop enumerates it again.
            if (Deliveries.Count() != 0)
            {
                foreach (var Delivery in Deliveries)
                {
                    // The full planned-item table is read once per delivery, and Where then runs
                    // lazily over that in-memory list.
                    var DeliveryItemPlanned = Db.Table<DeliveryItemPlanned>().ToList().Where(ddItems => ddItems.delivery_id == Delivery.id);
                    foreach (var planneditem in DeliveryItemPlanned)
                    {
                        // The value is formatted and parsed back with the invariant culture, so
                        // the decimal separator is always a dot whatever the device culture; null
                        // quantities are left as they are.
                        if (planneditem.quantity != null)
                        planneditem.quantity = float.Parse(ToTrimmedString(planneditem.quantity.Value.ToString(CultureInfo.InvariantCulture)), CultureInfo.InvariantCulture);
                    }
                    // ToList re-runs the lazy Where over the same in-memory list, so it yields the
                    // instances adjusted above, not fresh rows.
                    Delivery.DeliveryItemPlanned = DeliveryItemPlanned.ToList();
                }
            }

        }

        //This method is used to load the delivery actual item list  based on delivery
        public void GetActualItemListDelivery(IEnumerable<Delivery> deliveries)
        {
            if (deliveries.Count() != 0)
            {
                foreach (var Delivery in deliveries)
                {
                    var DeliveryItemActual = Db.Table<DeliveryItemActual>().ToList().Where(ddItems => ddItems.delivery_id == Delivery.id);
                    foreach (var deliveryitem in DeliveryItemActual)
                    {

                        if (deliveryitem.quantity_actual != null)
                        {
                            // quantity_actual and quantity_planned are strings here, so
                            // ToTrimmedString is assigned directly without parsing.
                            deliveryitem.quantity_actual = ToTrimmedString(deliveryitem.quantity_actual);
                        }
                        if (deliveryitem.quantity_planned != null)
                        {
                            deliveryitem.quantity_planned = ToTrimmedString(deliveryitem.quantity_planned);
                        }
                    }
                    Delivery.DeliveryItemActual = DeliveryItemActual.ToList();
                    // customerInfo stays null when no customer row has this customer_id.
                    Delivery.customerInfo = GetCustomerInfoByID(Delivery.customer_id);
                }

            }
        }

        /// <summary>
        /// Runs the parameterised query on a thread-pool thread; the ? placeholder is bound to id.
        /// </summary>
        public async static Task<List<DeliveryItemPlanned>> GetPlannedItemsByDeliveryID(int id)
        {
            return await Task.Run(() =>
            {
                return Db.Query<DeliveryItemPlanned>("select * from DeliveryItemPlanned where delivery_id = ?", id);
            });
        }

        //This method is used to load the delivery planned item  based on deliveryid
        public List<DeliveryItemPlanned> GetPlannedItemDelivery(int deliveryid)
        {
            // Gives the same rows as GetPlannedItemsByDeliveryID, but synchronously and after
            // loading the whole table.
            return Db.Table<DeliveryItemPlanned>().ToList().Where(td => td.delivery_id == deliveryid).ToList();
        }

        //This method is used to load the planned item based on id
        public DeliveryItemPlanned GetPlannedItemByID(int id)
        {
            // Returns null when no planned item has this id.
            return Db.Table<DeliveryItemPlanned>().FirstOrDefault(x => x.id == id);
        }

        public bool GetPlannedItemByMaterialID(List<int> idList)
        {
            // True when any planned item uses any of the given material ids; an empty list always
            // gives false.
            return Db.Table<DeliveryItemPlanned>().Where(x => idList.Contains(x.material_id)).Count() > 0;
        }

        public void InsertAmendLoadData(LoadItem loadItem)
        {
            // A row whose key matches loadItem.id is replaced wholesale, otherwise a new row is
            // inserted.
            var qry = "INSERT OR REPLACE INTO LoadItem (id, material_id,quantity, plant_id,trip_id) Values (?, ?, ?, ?, ?)";
            Db.Execute(qry, loadItem.id, loadItem.material_id, loadItem.quantity, loadItem.plant_id, loadItem.trip_id);
        }

        //This method is used to load customer name from customer table
        public List<string> GetTripCustomerList(int trip_id)
        {
            List<string> customerlist = new List<string>();
            // Names follow delivery order, so a customer with several deliveries on the trip
            // appears once per delivery.
            var deliverylist = Db.Table<Delivery>().ToList().Where(delivery => delivery.trip_id == trip_id).ToList();
            if (deliverylist.Count != 0)
            {
                foreach (var item in deliverylist)
                {
                    var getcustomer = Db.Table<Customer>().ToList().Where(customer => customer.id == item.customer_id);
                    // Deliveries whose customer_id matches no customer row add nothing, so the
                    // list can be shorter than the delivery list.
                    if (getcustomer.Count() != 0)
                        customerlist.Add(getcustomer.FirstOrDefault().name1);
                }

            }
            return customerlist;
        }

        //This method is used to load the customer from customer table based on trip_id
        public List<Customer> GetCustomerList(int trip_id)
        {
            List<Customer> customerlist = new List<Customer>();
            var deliverylist = Db.Table<Delivery>().ToList().Where(delivery => delivery.trip_id == trip_id).ToList();
            if (deliverylist.Count != 0)
            {
                foreach (var item in deliverylist)
                {
                    // The filter keeps a single id, so grouping yields at most one group, and
                    // every customer row carrying that id is added.
                    var getcustomer = Db.Table<Customer>().ToList().Where(customer => customer.id == item.customer_id).GroupBy(customer => customer.id)
                  .Select(newCustomerGroup => new
                  {
                      Key = newCustomerGroup.Key,
                      Customers = newCustomerGroup.ToList()
                  });

                    if (getcustomer.Count() > 0)
                        customerlist.AddRange(getcustomer.FirstOrDefault().Customers);
                }

            }
            return customerlist;
        }

        public List<MemoSubject> GetMemoSubjectList()
        {
            return Db.Table<MemoSubject>().ToList();
        }

        public List<string> GetMemoPhraseList()
        {
            // Only the phrase text is kept; an empty table gives an empty list, never null.
            List<string> memophrase = new List<string>();
            var getmemophrase = Db.Table<MemoPhrase>().ToList();
            if (getmemophrase.Count != 0)
            {
                foreach (var memo in getmemophrase)
                {
                    memophrase.Add(memo.memo_phrase);
                }
            }
            return memophrase;
        }

        public List<MemoPhrase> GetMemoPhrases()
        {
            return Db.Table<MemoPhrase>().ToList();
        }

        //This method is used to get customer information by name.
        public Customer GetCustomerInfoByName(string customer_name)
        {
            // The match on name1 is exact and case-sensitive; with duplicate names the first row
            // in table order wins.
            var customerInfo = Db.Table<Customer>().ToList().Where(customer => customer.name1 == customer_name);
            if (customerInfo.Count() != 0)
                return customerInfo.FirstOrDefault();
            return null;
        }

        //This method is used to get memo subject by subject.
        public MemoSubject GetMemoSubjectBySubject(string memo_subject)
        {
            var memoItem = Db.Table<MemoSubject>().ToList().Where(item => item.memo_subject == memo_subject);
            if (memoItem.Count() != 0)
                return memoItem.FirstOrDefault();
            return null;
        }

        public MemoPhrase GetMemoPhraseByPhrase(string memo_phrase)
        {
            var memoItem = Db.Table<MemoPhrase>().ToList().Where(item => item.memo_phrase == memo_phrase);
            if (memoItem.Count() != 0)
                return memoItem.FirstOrDefault();
            return null;
        }

        public void UpdateConfigFormResponseData(List<ConfigurableFormResponse> listData, int id)
        {
            string qry = string.Empty;
            // Each item in listData is changed in place as well as written to the table.
            foreach (var item in listData)
            {
                // Removes every backslash, closing brace and closing bracket, so "a\b}c]" becomes
                // "abc"; a null field makes Regex.Replace throw.
                item.question = Regex.Replace(item.question, @"\\|\}|\]", "");
                item.answer = Regex.Replace(item.answer, @"\\|\}|\]", "");
                // print_label is cleaned but not written by the UPDATE below.
                item.print_value = Regex.Replace(item.print_value, @"\\|\}|\]", "");
                item.print_label = Regex.Replace(item.print_label, @"\\|\}|\]", "");

                // Only existing rows are updated, matched on form id and the already-cleaned
                // question, so a stored question that still contains those characters is not
                // matched and nothing is inserted.
                qry = "UPDATE ConfigurableFormResponse set answer=?,print_value=? where configurable_form_id=? and question=?";
                Db.Execute(qry, item.answer, item.print_value, id, item.question);
            }
        }

        public List<ConfigurableFormResponse> GetConfigFormResponseData(int id)
        {
            string qry = string.Empty;
            qry = "SELECT * from ConfigurableFormResponse where configurable_form_id=?";
            return Db.Query<ConfigurableFormResponse>(qry, id);
        }

        public Memo GetMemoById(int memo_id)
        {
            // Returns null when no memo has this id.
            var getmemo = Db.Table<Memo>().ToList().Where(item => item.id == memo_id);
            if (getmemo.Count() != 0)
            {
                return getmemo.FirstOrDefault();
            }
            return null;
        }

        public Customer GetCustomerInfoByID(int customer_id)
        {
            var customerInfo = Db.Table<Customer>().ToList().Where(customer => customer.id == customer_id);
            if (customerInfo.Count() != 0)
                return customerInfo.FirstOrDefault();
            return null;
        }

        public MemoPhrase GetMemoPhraseByID(int memo_phrase_id)
        {
            var memophrase = Db.Table<MemoPhrase>().ToList().Where(item => item.id == memo_phrase_id);
            if (memophrase.Count() != 0)
                return memophrase.FirstOrDefault();
            return null;
        }

        //This method is used to get the Memo which are need to send to upload feedback to server 
        public List<Memo> GetMemoForUpload(int tripid)
        {
            // A memo qualifies when action_flag is 2 or it has a reply, and it belongs to this
            // trip.
            var memo = Db.Table<Memo>().ToList().Where(item => (item.action_flag == 2 || !string.IsNullOrEmpty(item.reply_description)) && item.trip_id == tripid);
            if (memo.Count() != 0)
            {
                // Each ToList re-evaluates the Where over the same loaded memos, so changes made
                // by both helpers show up in the returned list.
                PopulateMemoSubject(memo.ToList());
                PopulateDeliveryDetails(memo.ToList());
                return memo.ToList();
            }
            else
            {
                // Callers get null rather than an empty list when nothing qualifies.
                return null;
            }
        }

        private void PopulateDeliveryDetails(List<Memo> memos)
        {
            foreach (var memo in memos)
            {
                // The first delivery for the memo's customer is taken regardless of trip, so with
                // several deliveries the one chosen depends on table order.
                var delivery = Db.Table<Delivery>().Where(t => t.customer_id == memo.customer_id).FirstOrDefault();
                if (delivery != null)
                {
                    // shipping_point is never left null: a missing delivery or empty value becomes
                    // an empty string.
                    memo.shipping_point = string.IsNullOrEmpty(delivery.shipping_point) ? string.Empty : delivery.shipping_point;
                }
                else
                {
                    memo.shipping_point = string.Empty;
                }
                if (delivery != null && delivery.delivery_date != null)
                {
                    // The date is reformatted as four-digit year, two-digit month and two-digit
                    // day joined by hyphens.
                    var date = Convert.ToDateTime(delivery.delivery_date).ToString("yyyy-MM-dd");
                    memo.delivery_date = date;
                }
                else
                {
                    // A fixed all-zero date string stands in when there is no delivery or no date.
                    memo.delivery_date = "0000-00-00";
                }
                // The trip's sequence number is zero-padded to at least two digits: 7 gives "07",
                // 12 stays "12" and 123 stays "123"; with no matching trip Convert.ToInt32 gets
                // the default value and the result is "00".
                memo.trip_sequence_number = string.Format("{0:00}", Convert.ToInt32(Db.Table<Trip>().Where(x => x.id == memo.trip_id).Select(x => x.sequence_number).FirstOrDefault()));
            }
        }
    }
}
