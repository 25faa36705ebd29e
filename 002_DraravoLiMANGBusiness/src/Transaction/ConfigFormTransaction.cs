/*
 * Builds an outgoing form transaction from a stored configurable form. Create checks the input
 * type. CreateInternal then sets the ID and sequence number, copies user, customer and timestamp
 * data into a Forms/Form tree, attaches one line per stored response, and serializes the tree into
 * XMLPayload. Load instead rebuilds an existing transaction from a file through the base class.
 */
using System;
using Draravo.LiMA_NG.DataAccess;
using Draravo.LiMA_NG.Model;
using Draravo.LiMA_NG.Common;
using System.Threading.Tasks;
using System.Collections.Generic;

namespace Draravo.LiMA_NG.Business.Transaction
{
    public class ConfigFormTransaction : TransactionBase
    {
        protected override string Type => "2126";

        private ConfigFormTransaction(string path) : base(path) { }

        /// <summary>
        /// Only a ConfigurableForm is accepted; any other type ends in InvalidOperationException
        /// naming the given type, and the transaction is returned only after its XML is built.
        /// </summary>
        public static async Task<ConfigFormTransaction> Create(string path, object data)
        {
            if (data is ConfigurableForm)
            {
                var trx = new ConfigFormTransaction(path);
                await trx.CreateInternal(data as ConfigurableForm);
                return trx;
            }
            throw new InvalidOperationException("Invalid data type for Configurable Form Transaction generation! Expected Model.ConfigurableForm, given " + data.GetType());
        }

        public static async Task<ConfigFormTransaction> Load(string path, string fileName)
        {
            var res = new ConfigFormTransaction(path);
            res.Deserialize(path, fileName);
            return res;
        }

        private async Task CreateInternal(ConfigurableForm item)
        {
            UserDecriptor userData = ConfigurationManager.Instance.CurrentUser;

            this.ID = item.id.ToString();

            // ID has to be assigned first because it is passed here together with Type.
            await SetTransactionSequenceNumber(Type, this.ID);

            // This is plain string concatenation: a device ID "D1" and TSN "0042" give "D10042",
            // which also becomes the Form's seqnbr below.
            SequenceNumber = ConfigurationManager.Instance.DeviceID + TSN;

            Draravo.LiMA_NG.Model.Forms formRootElement = new Draravo.LiMA_NG.Model.Forms()
            {
                Form = new Draravo.LiMA_NG.Model.Form()
            };

            formRootElement.Plant = userData.plantId;
            formRootElement.Form.UserId = userData.userId;

            formRootElement.Form.CustomerNumber = await DataAccessManager.GetCustomerNumberByID(item.customer_id);
            formRootElement.Form.Type = item.configurable_form_type_id;
            formRootElement.Form.seqnbr = SequenceNumber;

            // Without a timestamp the transaction date and time stay unset; with one, "HHmmssff"
            // turns 14:05:09.37 into "14050937".
            if (item.time_stamp != null)
            {
                formRootElement.Form.TransactionTime = Convert.ToDateTime(item.time_stamp).ToString("HHmmssff");
                formRootElement.Form.TransactionDate = Convert.ToDateTime(item.time_stamp).ToString(CommonBase.Date);
            }

            formRootElement.Form.UTCOffset = CommonBase.LocalUTCOffset;

            formRootElement.Form.Comment = item.comment;

            formRootElement.Form.Lines = await this.GetFormLineDetails(item.id);

            XMLPayload = ConstructXML(formRootElement, null);
        }

        /// <summary>
        /// Maps each stored response for the form to a FormLine, trimming question and answer. A
        /// null or empty field leaves that property unset, but the line is still added. A null
        /// result from the data layer yields an empty list.
        /// </summary>
        private async Task<List<Draravo.LiMA_NG.Model.FormLine>> GetFormLineDetails(int id)
        {
            List<FormLine> lstOfFormsResponse = new List<FormLine>();

            List<Draravo.LiMA_NG.Model.ConfigurableFormResponse> listConfigurableFormResponse = await DataAccessManager.GetFormResponse(id);

            if (listConfigurableFormResponse != null)
            {
                foreach (var item in listConfigurableFormResponse)
                {
                    FormLine formLine = new FormLine();

                    if (!string.IsNullOrEmpty(item.question))
                    {
                        formLine.Question = item.question.Trim();
                    }

                    if (!string.IsNullOrEmpty(item.answer))
                    {
                        formLine.Response = item.answer.Trim();
                    }

                    lstOfFormsResponse.Add(formLine);
                }
            }

            return lstOfFormsResponse;
        }
    }
}
