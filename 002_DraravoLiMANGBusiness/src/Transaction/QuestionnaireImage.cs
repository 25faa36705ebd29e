/*
 * Wraps one stored questionnaire image record so it can be sent and later deleted. The constructor
 * copies the form's id, material number, type id and image bytes, and looks up the delivery number
 * once through DataAccessManager; the getters then return these captured values.
 */
using System;
using System.Threading.Tasks;
using Draravo.LiMA_NG.DataAccess;
using Draravo.LiMA_NG.Model;

namespace Draravo.LiMA_NG.Business.Transaction
{
    public class QuestionnaireImage : IQuestionnaireImage
    {
        private int ID
        { 
            get; 
            set; 
        }

        private string DeliveryNumber
        {
            get;
            set;
        }

        private string MaterialNumber
        {
            get;
            set;
        }

        private int TypeID
        {
            get;
            set;
        }

        private byte[] Image
        {
            get;
            set;
        }

        public QuestionnaireImage(ConfigurableForm qid)
        {
            ID = qid.id;
            DeliveryNumber = DataAccessManager.GetDeliveryNumberById(qid.delivery_id);
            MaterialNumber = qid.material_number;
            TypeID = qid.configurable_form_type_id;
            Image = qid.resource_object;
        }

        /// <summary>
        /// Removes the stored record by the ID captured at construction.
        /// </summary>
        public async Task Delete()
        {
            await DataAccessManager.DeleteQuestionnaireImage(ID);
        }

        /// <summary>
        /// Base64 of the raw bytes, e.g. {1, 2, 3} gives "AQID"; a null image makes Convert throw
        /// ArgumentNullException.
        /// </summary>
        public string GetEncodedStream()
        {
            return Convert.ToBase64String(Image);
        }

        public String GetDeliveryNumber()
        {
            return DeliveryNumber;
        }

        public int GetID()
        {
            return ID;
        }

        public override string ToString()
        {
            return String.Format("DeliveryNumber=[{0}] MaterialNumber=[{1}] TypeID=[{2}] PK=[{3}]", DeliveryNumber, MaterialNumber, TypeID, ID);
        }

        public String GetMaterialNumber()
        {
            return MaterialNumber;
        }

        /// <summary>
        /// The integer is returned as text, so 7 becomes "7".
        /// </summary>
        public String GetTypeID()
        {
            return TypeID.ToString();
        }
    }
}
