/*
 * Business-layer wrappers over DataAccessManager for direct deliveries: material lookups by number
 * or ID, delivery ID and list retrieval, deletion and status changes. Most methods create a fresh
 * DataAccessManager per call. GetMaterialType instead uses the instance created in the
 * constructor. The deletion, status and GetDirectDeliveryDetails methods open the manager on a
 * fixed database file path on device storage. Every method catches any exception and throws it
 * again, so callers see data-layer failures unchanged in type.
 */
using System;
using Draravo.LiMA_NG.DataAccess;
using Draravo.LiMA_NG.Model;
using System.Collections.Generic;
namespace Draravo.LiMA_NG.Business
{
    public class CoreDirectDelvieryProcess : BusinessBase
    {
        /// <summary>
        /// Shared data access instance created once in the constructor; only GetMaterialType reads
        /// it.
        /// </summary>
        DataAccessManager da;
        Dictionary<string, List<string>> previewSections = new Dictionary<string, List<string>>();
        List<string> fldFileHeaders = new List<string>();
        List<string> headerColumns = new List<string>();

        public CoreDirectDelvieryProcess()
        {
            da = new DataAccessManager();
        }

        public int GetMaterialIDByNumber(string materialNumber)
        {
            try
            {
                DataAccessManager das = new DataAccessManager();
                int materialID = das.GetMaterialIDByNumber(materialNumber);
                return materialID;
            }
            catch (Exception e)
            {

                throw e;
            }
        }
        public string GetMaterialDescriptionByID(int materialID)
        {
            try
            {
                DataAccessManager das = new DataAccessManager();
                MaterialText materialText = das.GetMaterialDescrption(materialID);
                // A missing text record yields an empty string rather than null.
                if (materialText != null)
                {
                    return materialText.description;
                }
                return "";
            }
            catch (Exception e)
            {

                throw e;
            }
        }
        /// <summary>
        /// Classifies a material as 1 when its type code is "01" or "03", or 2 when it is "02", in
        /// both cases only if icc_container is 0. Any other combination, or an unknown material
        /// number, gives 0. For example, type "03" with icc_container 4 returns 0.
        /// </summary>
        public int GetMaterialType(string materialNumber)
        {
            try
            {
                int materialType = 0;
                Material mt = da.GetMaterial(materialNumber);
                if (mt != null)
                {
                    if (mt.material_type == "01" || mt.material_type == "03")
                    {
                        if (mt.icc_container == 0)
                            materialType = 1;
                    }
                    if (mt.material_type == "02" && mt.icc_container == 0)
                        materialType = 2;
                }
                return materialType;
            }
            catch (Exception e)
            {

                throw e;
            }
        }

        public string GetMaterialUOM(string materialNumber)
        {
            try
            {
                DataAccessManager das = new DataAccessManager();
                Material mt = das.GetMaterial(materialNumber);
                // An unknown material number gives an empty string, not null.
                if (mt == null)
                    return string.Empty;
                return mt.sales_uom;
            }
            catch (Exception e)
            {

                throw e;
            }
        }

        public int GetDeliveryId(string deliveryNumber)
        {
            try
            {
                DataAccessManager das = new DataAccessManager();
                int deliveryId = das.GetDeliveryId(deliveryNumber);
                return deliveryId;
            }
            catch (Exception e)
            {

                throw e;
            }
        }
        /// <summary>
        /// Copies each direct delivery into a new Delivery holding only id, status, sequence,
        /// printed flag and number, with delivery_type replaced by its sub-name from GetSubName.
        /// All other fields stay at their defaults, and each row costs one extra GetSubName lookup.
        /// </summary>
        public List<Model.Delivery> GetTransactionDetails()
        {
            try
            {
                DataAccessManager das = new DataAccessManager();
                List<Model.Delivery> deliveryList = das.GetDirectDeliveryDetails();
                List<Model.Delivery> delList = new List<Model.Delivery>();
                foreach (Model.Delivery tt in deliveryList)
                {
                    Model.Delivery del = new Model.Delivery();
                    string deliveryType = GetSubName(tt.delivery_type);

                    del.id = tt.id;
                    del.delivery_status = tt.delivery_status;
                    del.delivery_type = deliveryType; 
                    del.sequence_number = tt.sequence_number;
                    del.is_printed = tt.is_printed;
                    del.delivery_number = tt.delivery_number;
                    delList.Add(del);
                }
                return delList;
            }
            catch (Exception e)
            {

                throw e;
            }            
        }
        public string GetSubName(string type)
        {
            DataAccessManager das = new DataAccessManager();
            string deltype = das.GetSubName(type);
            return deltype;
        }

        /// <summary>
        /// Unlike GetTransactionDetails, this returns the rows as the data layer gives them, read
        /// through a manager opened on the given database path, with no sub-name mapping.
        /// </summary>
        public List<Model.Delivery> GetDirectDeliveryDetails()
        {
            try
            {
                string path = "/storage/emulated/0/LiMA-NG/DB/ng_global.db";
                DataAccessManager das = new DataAccessManager(path);
                return das.GetDirectDeliveryDetails();
            }
            catch (Exception e)
            {

                throw e;
            }
        }
        
        public void DeleteDDTransaction(int deliveryId)
        {
            try
            {
                string path = "/storage/emulated/0/LiMA-NG/DB/ng_global.db";
                DataAccessManager das = new DataAccessManager(path);
                das.DeleteSentDDTransaction(deliveryId);
            }
            catch (Exception e)
            {

                throw e;
            }
        }

        /// <summary>
        /// The status string is passed through unchanged; no check of its value is made here.
        /// </summary>
        public void ChangeDeliveryStatus(int deliveryId, string status)
        {
            try
            {
                string path = "/storage/emulated/0/LiMA-NG/DB/ng_global.db";
                DataAccessManager das = new DataAccessManager(path);
                das.ChangeDeliveryStatus(deliveryId, status);
            }
            catch (Exception e)
            {

                throw e;
            }
        }

    }
}
