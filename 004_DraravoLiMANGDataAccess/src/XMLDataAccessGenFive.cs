/*
 * Applies lists of master-data records to SQLite tables by building one SQL statement per record,
 * chosen by the record's OprFlag: "RS" writes a row with INSERT OR REPLACE and "Del" removes rows.
 * Most methods open a DataAccessManager on the given database path. Several of them number new
 * rows from a counter seeded by GetPrimaryKeyValue for the table plus one, and advance it once per
 * record. Text values go through SqlText, which doubles single quotes so they fit inside the
 * quoted literals of the statements. Reason codes fill two linked tables, and printer layouts are
 * written inside a DataAccessBase transaction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SQLite.Net;
using System.Diagnostics;
using Draravo.LiMA_NG.Model;
using Draravo.LiMA_NG.Common;

namespace Draravo.LiMA_NG.DataAccess
{
    /// <summary>
    /// Inherits from DataAccessManager, but every method except the printer layout one runs its
    /// statements through a DataAccessManager instance it creates itself rather than through this
    /// object.
    /// </summary>
    public class XMLDataAccessGenFive : DataAccessManager
    {
        public XMLDataAccessGenFive()
        {
        }


        #region "Configuration Data"
        public void processConfigData(List<ConfigurationDBModel> listData, String dbPath)
        {
            string cmd = string.Empty;

            // A new manager is bound to dbPath for this call only, and every statement in the loop
            // runs through it one at a time, with no surrounding transaction.
            var dbMgr = new DataAccessManager(dbPath);

            // Seeds the id counter. For example, a returned value of 7 gives the first written row
            // id 8 and the next one 9.
            int primaryKey = dbMgr.GetPrimaryKeyValue("Configuration");

            // The counter always starts at the returned key value plus one.
            primaryKey = primaryKey + 1;

            foreach (ConfigurationDBModel configData in listData)
            {
                // The flag comparison is exact and case-sensitive, so "rs" or "del" match neither
                // branch.
                if (configData.OprFlag == "RS")
                {
                    // The id is the fresh counter value, not an id carried by the record. INSERT
                    // OR REPLACE therefore replaces an existing row only where SQLite finds a
                    // conflict on the primary key or on a unique constraint of the table.
                    cmd = string.Format("INSERT OR REPLACE INTO Configuration (id, group_code, key_code, key_value) Values ('{0}', '{1}', '{2}', '{3}')",
                        primaryKey, SqlText(configData.GroupCode), SqlText(configData.KeyCode), SqlText(configData.KeyValue));
                }
                else if (configData.OprFlag == "Del")
                {
                    // Deletes by the pair of group_code and key_code rather than by id, so every
                    // row with that pair is removed.
                    cmd = string.Format("DELETE FROM Configuration where group_code = '{0}' And key_code = '{1}'", SqlText(configData.GroupCode), SqlText(configData.KeyCode));
                }
                dbMgr.ExecuteSQL(cmd);
                // The counter advances after deletes as well. A batch of three records starting at
                // 8 uses or skips ids 8, 9 and 10.
                primaryKey = primaryKey + 1;
            }
        }
        #endregion

        #region "Plant Data"
        public void processPlantData(List<Plant> listData, String dbPath)
        {
            string cmd = string.Empty;

            var dbMgr = new DataAccessManager(dbPath);

            // Same counter pattern as the configuration data: the next row id is the table's key
            // value plus one, advanced once per record.
            int primaryKey = dbMgr.GetPrimaryKeyValue("Plant");

            primaryKey = primaryKey + 1;

            foreach (Plant configData in listData)
            {
                if (configData.OprFlag == "RS")
                {
                    cmd = string.Format("INSERT OR REPLACE INTO Plant (id, plant_code) Values ('{0}', '{1}')",
                        primaryKey, SqlText(configData.plant_code));
                }
                else if (configData.OprFlag == "Del")
                {
                    // Removes all Plant rows with this plant_code, whatever their ids are.
                    cmd = string.Format("DELETE FROM Plant where plant_code = '{0}'", SqlText(configData.plant_code));
                }
                dbMgr.ExecuteSQL(cmd);
                primaryKey = primaryKey + 1;
            }
        }
        #endregion

        #region "UserPlant Data"
        public void processUserPlantData(List<UserPlantModel> listData, String dbPath)
        {
            string cmd = string.Empty;

            var dbMgr = new DataAccessManager(dbPath);

            int primaryKey = dbMgr.GetPrimaryKeyValue("UserPlant");

            primaryKey = primaryKey + 1;

            foreach (UserPlantModel configData in listData)
            {
                if (configData.OprFlag == "RS")
                {
                    cmd = string.Format("INSERT OR REPLACE INTO UserPlant (id, user_id, plant_id) Values ('{0}', '{1}', '{2}')",
                        primaryKey, SqlText(configData.user_id), SqlText(configData.plant_id));
                }
                else if (configData.OprFlag == "Del")
                {
                    // Deletes by user_id alone, so every plant link of that user goes, not just
                    // the one named by plant_id.
                    cmd = string.Format("DELETE FROM UserPlant where user_id = '{0}'", SqlText(configData.user_id));
                }
                dbMgr.ExecuteSQL(cmd);
                primaryKey = primaryKey + 1;
            }
        }
        #endregion

        #region "Configuration From MetaData"
        /// <summary>
        /// Unlike the counter-based methods, this one writes the id supplied by each record, so an
        /// "RS" record with an existing id replaces that row.
        /// </summary>
        public void processConfigFromMetaData(List<ConfigurableFormType> listData, String dbPath)
        {
            string cmd = string.Empty;
            var dbMgr = new DataAccessManager(dbPath);

            foreach (ConfigurableFormType configData in listData)
            {
                if (configData.OprFlag == "RS")
                {
                    // All nine values, including the flag columns, pass through SqlText and are
                    // written as quoted text literals.
                    cmd = string.Format("INSERT OR REPLACE INTO ConfigurableFormType (id, type_code, title, html_file, is_signature_required, is_printing_enabled, is_archive_enabled, material_type, material_number) " +
                        "Values ('{0}', '{1}', '{2}', '{3}', '{4}', '{5}', '{6}', '{7}', '{8}')",
                        SqlText(configData.id), SqlText(configData.type_code), SqlText(configData.title), SqlText(configData.html_file), SqlText(configData.is_signature_required), SqlText(configData.is_printing_enabled), SqlText(configData.is_archive_enabled), SqlText(configData.material_type), SqlText(configData.material_number));
                }
                else if (configData.OprFlag == "Del")
                {
                    cmd = string.Format("DELETE FROM ConfigurableFormType where id = '{0}'", SqlText(configData.id));
                }
                dbMgr.ExecuteSQL(cmd);
            }
        }
        #endregion

        #region "Price Data"
        public void processPriceData(List<PriceModel> listData, String dbPath)
        {
            string cmd = string.Empty;

            var dbMgr = new DataAccessManager(dbPath);

            int primaryKey = dbMgr.GetPrimaryKeyValue("Price");
            
            primaryKey = primaryKey + 1;

            foreach (PriceModel priceData in listData)
            {
                if (priceData.OprFlag == "RS")
                {
                    cmd = string.Format("INSERT OR REPLACE INTO Price (id, surcharge_id, surcharge_code, is_tax) Values ('{0}', '{1}', '{2}', '{3}')",
                        primaryKey, SqlText(priceData.SurchargeID), SqlText(priceData.SurchargeCode), SqlText(priceData.isTax));
                }
                else if (priceData.OprFlag == "Del")
                {
                    // Deletes every Price row with this surcharge_id. surcharge_code is not part
                    // of the match.
                    cmd = string.Format("DELETE FROM Price where surcharge_id = '{0}'", SqlText(priceData.SurchargeID));
                }

                dbMgr.ExecuteSQL(cmd);
                primaryKey = primaryKey + 1;
            }            
        }
        #endregion

        #region "PriceText Data"
        public void processPriceTextData(List<PriceTextModel> listData, String dbPath)
        {            
            string cmd = string.Empty;
            
            var dbMgr = new DataAccessManager(dbPath);

            foreach (PriceTextModel priceTextData in listData)
            {
                if (priceTextData.OprFlag == "RS")
                {
                    // Uses the record's own id, so a repeated id overwrites the earlier text row.
                    cmd = string.Format("INSERT OR REPLACE INTO PriceText (id, price_id, language_code, description) Values ('{0}', '{1}', '{2}', '{3}')",
                        SqlText(priceTextData.id), SqlText(priceTextData.price_id), SqlText(priceTextData.language_code), SqlText(priceTextData.description));
                }
                else if (priceTextData.OprFlag == "Del")
                {
                    cmd = string.Format("DELETE FROM PriceText where id = '{0}'", SqlText(priceTextData.id));
                }

                dbMgr.ExecuteSQL(cmd);
            }
        }
        #endregion

        #region "Vehicle Data"
        public void processVehicleData(List<Vehicle> listData, String dbPath)
        {
            string cmd = string.Empty;
            var dbMgr = new DataAccessManager(dbPath);

            // Counter seeded from the Vehicle table's key value, plus one, advanced for each
            // record.
            int primaryKey = dbMgr.GetPrimaryKeyValue("Vehicle");
            
            primaryKey = primaryKey + 1;
            
            foreach (Vehicle vehicleData in listData)
            {
                if (vehicleData.OprFlag == "RS")
                {
                    cmd = string.Format("INSERT OR REPLACE INTO Vehicle (id, vehicle_capacity_id, vehicle_code, total, shipping_point, section1, section2, section3) Values " +
                                        "('{0}', '{1}', '{2}', '{3}', '{4}', '{5}', '{6}', '{7}')",
                        primaryKey, SqlText(vehicleData.vehicle_capacity_id), SqlText(vehicleData.vehicle_code), SqlText(vehicleData.total), SqlText(vehicleData.shipping_point), SqlText(vehicleData.section1), SqlText(vehicleData.section2), SqlText(vehicleData.section3));
                }
                else if (vehicleData.OprFlag == "Del")
                {
                    // Deletes by vehicle_capacity_id, the column the delete matches on, not by the
                    // generated id.
                    cmd = string.Format("DELETE FROM Vehicle where vehicle_capacity_id = '{0}'", SqlText(vehicleData.vehicle_capacity_id));
                }

                dbMgr.ExecuteSQL(cmd);
                primaryKey = primaryKey + 1;
            }
        }
        #endregion

        #region "MemoPhrase Data"
        public void processMemoPhraseData(List<MemoPhrase> listData, String dbPath)
        {
            string cmd = string.Empty;

            var dbMgr = new DataAccessManager(dbPath);

            foreach (MemoPhrase memoPhraseData in listData)
            {
                if (memoPhraseData.OprFlag == "RS")
                {
                    // The id comes from the record, so an "RS" record with a known id replaces
                    // that phrase.
                    cmd = string.Format("INSERT OR REPLACE INTO MemoPhrase (id, memo_phrase) Values ('{0}', '{1}')",
                        SqlText(memoPhraseData.id), SqlText(memoPhraseData.memo_phrase));
                }
                else if (memoPhraseData.OprFlag == "Del")
                {
                    cmd = string.Format("DELETE FROM MemoPhrase where id = '{0}'", SqlText(memoPhraseData.id));
                }

                dbMgr.ExecuteSQL(cmd);
            }
        }
        #endregion

        #region "MemoSubject Data"
        public void processMemoSubjectData(List<MemoSubject> listData, String dbPath)
        {
            string cmd = string.Empty;

            var dbMgr = new DataAccessManager(dbPath);

            foreach (MemoSubject configData in listData)
            {
                if (configData.OprFlag == "RS")
                {
                    // Keyed by the record's id, and a delete by the same id removes it.
                    cmd = string.Format("INSERT OR REPLACE INTO MemoSubject (id, memo_subject, memo_subject_code) Values ('{0}', '{1}', '{2}')",
                        SqlText(configData.id), SqlText(configData.memo_subject), SqlText(configData.memo_subject_code));
                }
                else if (configData.OprFlag == "Del")
                {
                    cmd = string.Format("DELETE FROM MemoSubject where id = '{0}'", SqlText(configData.id));
                }

                dbMgr.ExecuteSQL(cmd);
            }
        }
        #endregion

        #region "Barcode Data"

        /// <summary>
        /// Processes the barcode data.
        /// </summary>
        /// <param name="listData">List data.</param>
        /// <param name="dbPath">Db path.</param>
        public void processBarcodeData(List<BarcodePrefixModel> listData, String dbPath)
        {
            string cmd = string.Empty;

            var dbMgr = new DataAccessManager(dbPath);

            // Counter seeded from BarcodePrefix the same way as the other counter-based tables.
            int primaryKey = dbMgr.GetPrimaryKeyValue("BarcodePrefix");
                
            primaryKey = primaryKey + 1;

            foreach (BarcodePrefixModel barcodeData in listData)
            {
                if (barcodeData.OprFlag == "RS")
                {
                    cmd = string.Format("INSERT OR REPLACE INTO BarcodePrefix (id, valid_barcode, barcode_type) Values ('{0}', '{1}', '{2}')",
                        primaryKey, SqlText(barcodeData.valid_barcode), SqlText(barcodeData.barcode_type));
                }
                else if (barcodeData.OprFlag == "Del")
                {
                    // Removes all prefixes whose valid_barcode equals the record's value.
                    // barcode_type is not matched.
                    cmd = string.Format("DELETE FROM BarcodePrefix where valid_barcode = '{0}'", SqlText(barcodeData.valid_barcode));
                }

                dbMgr.ExecuteSQL(cmd);
                primaryKey = primaryKey + 1;
            }
        }
        #endregion

        #region "Storage Location Data"
        /// <summary>
        /// Processes the storage location data.
        /// </summary>
        /// <param name="listData">List data.</param>
        /// <param name="dbPath">Db path.</param>
        public void processStorageLocationData(List<StorageLocation> listData, String dbPath)
        {
            string cmd = string.Empty;
            var dbMgr = new DataAccessManager(dbPath);

			// Counter seeded from the StorageLocation key value, then raised by one.
			int primaryKey = dbMgr.GetPrimaryKeyValue("StorageLocation");
            
            primaryKey = primaryKey + 1;

			foreach (StorageLocation storageData in listData)
			{
				if (storageData.OprFlag == "RS")
				{
					cmd = string.Format("INSERT OR REPLACE INTO StorageLocation (id, location_type, location_type_desc) Values ('{0}', '{1}', '{2}')",
						primaryKey, SqlText(storageData.location_type), SqlText(storageData.location_type_desc));
				}
				else if (storageData.OprFlag == "Del")
				{
					// Deletes by location_type, so every row of that type is removed.
					cmd = string.Format("DELETE FROM StorageLocation where location_type = '{0}'", SqlText(storageData.location_type));
				}

				dbMgr.ExecuteSQL(cmd);
                primaryKey = primaryKey + 1;
            }
        }
        #endregion

        #region "Reason Code Data"
        /// <summary>
        /// Processes the reason code data.
        /// </summary>
        /// <param name="listData">List data.</param>
        /// <param name="dbPath">Db path.</param>
        public void processReasonCodeData(List<ReasonCodeModel> listData, String dbPath)
        {
            string cmdReasonCode = string.Empty;
			string cmdReasonCodeText = string.Empty;
            var dbMgr = new DataAccessManager(dbPath);

            // Both counters are always raised by one here, even when the table key value is 0.
            // Each record takes one code id and one text id.
            int primaryKeyReasonCode = dbMgr.GetPrimaryKeyValue("ReasonCode");
            // Each table has its own counter, because one record can add a row to each.
            int primaryKeyReasonCodeText = dbMgr.GetPrimaryKeyValue("ReasonCodeText");
            
            primaryKeyReasonCode = primaryKeyReasonCode + 1; 
            primaryKeyReasonCodeText = primaryKeyReasonCodeText + 1;            

			foreach (ReasonCodeModel reasonCodeData in listData)
			{
                // This looks the code up by reason code and, when the record names one (a "Del"
                // names none), by reason_code_type; 0 means not found.
                int reasonCodeId = dbMgr.getReasonCodeData().Where(reasonCode => reasonCode.reason_code.Equals(reasonCodeData.reasonCode) && (reasonCodeData.reasonCodetype == null || reasonCode.reason_code_type.Equals(reasonCodeData.reasonCodetype))).Select(reasonCode => reasonCode.id).FirstOrDefault();
                
                if (reasonCodeData.OprFlag == "RS")
				{
                    // The code is not stored yet, so the code row is written first and the text
                    // row is linked to it afterwards.
                    if (reasonCodeId == 0)
                    {                        
                        cmdReasonCode = string.Format("INSERT OR REPLACE INTO ReasonCode (id, reason_code_type , reason_code) Values ('{0}', '{1}', '{2}')",
                            primaryKeyReasonCode, SqlText(reasonCodeData.reasonCodetype), SqlText(reasonCodeData.reasonCode));

                        dbMgr.ExecuteSQL(cmdReasonCode);
                        // Reads back the stored id by code and type, so the text row references
                        // the row that was just written.
                        int tempId = dbMgr.getReasonCodeData().Where(reasonCode => reasonCode.reason_code.Equals(reasonCodeData.reasonCode) && reasonCode.reason_code_type.Equals(reasonCodeData.reasonCodetype)).Select(reasonCode => reasonCode.id).FirstOrDefault();
                         cmdReasonCodeText = string.Format("INSERT OR REPLACE INTO ReasonCodeText (id, reason_code_id, language_code, description) Values ('{0}', '{1}', '{2}', '{3}')",
                            primaryKeyReasonCodeText, tempId, SqlText(reasonCodeData.language), reasonCodeData.description.Replace("'", "''"));
                        dbMgr.ExecuteSQL(cmdReasonCodeText);
					}
                    else
                    {
                        // Finds the text row for this code in the record's language; 0 means this
                        // language has no text yet.
                        int dbReasonCodeTextId = dbMgr.getReasonCodeTextData().Where(reasonCodeText => reasonCodeText.reason_code_id.Equals(reasonCodeId) && reasonCodeText.language_code.Equals(reasonCodeData.language)).Select(reasonCodeText => reasonCodeText.id).FirstOrDefault();
                        if (dbReasonCodeTextId == 0)
                        {
                            cmdReasonCodeText = string.Format("INSERT OR REPLACE INTO ReasonCodeText (id, reason_code_id, language_code, description) Values ('{0}', '{1}', '{2}', '{3}')",
                               primaryKeyReasonCodeText, reasonCodeId, SqlText(reasonCodeData.language), reasonCodeData.description.Replace("'", "''"));
                        }
                        else {
                            // An existing code and language pair keeps its row id, and only the
                            // description changes.
                            cmdReasonCodeText = string.Format("UPDATE ReasonCodeText SET description = '{0}' where id = '{1}'", reasonCodeData.description.Replace("'", "''"), dbReasonCodeTextId);
                        }
                        dbMgr.ExecuteSQL(cmdReasonCodeText);
                    }
				}
				else if (reasonCodeData.OprFlag == "Del")
				{
					// Matches reason_code alone, so codes with the same value under every
					// reason_code_type are deleted.
					cmdReasonCode = string.Format("DELETE FROM ReasonCode where reason_code = '{0}' ", SqlText(reasonCodeData.reasonCode));
					// Uses reasonCodeId, which was looked up before the delete, so the text rows
					// of the removed code can still be found by their link.
					cmdReasonCodeText = string.Format("DELETE FROM ReasonCodeText where reason_code_id = '{0}' ", reasonCodeId);

					dbMgr.ExecuteSQL(cmdReasonCode);
					dbMgr.ExecuteSQL(cmdReasonCodeText);
                }
                // Both counters advance for every record, whether it inserted, updated or deleted,
                // so ids can be skipped.
                primaryKeyReasonCode = primaryKeyReasonCode + 1;
				primaryKeyReasonCodeText = primaryKeyReasonCodeText + 1;
			}
		}
        #endregion

        #region PrinterLayoutMediator Data
        /// <summary>
        /// Uses the parameterless DataAccessManager rather than a path, and writes through
        /// DataAccessBase.Db inside one transaction for the whole list.
        /// </summary>
        public void processPrinterLayoutMediatorData(List<PrinterLayout> listData)
		{        
            var dataMgr = new DataAccessManager();
            string cmd = string.Empty;

			try
			{
                
				DataAccessBase.BeginDBTransaction();
                foreach (PrinterLayout printData in listData)
				{                                                                                          
					// Looks up the existing row id for this layout_id. A value above 0 means the
					// layout is already stored and keeps its id.
					int primaryKeyPrintLayout = dataMgr.GetPrinterLayoutValue("PrinterLayout",printData.layout_id);

					if (primaryKeyPrintLayout > 0)
					{
                        // PersistIsSelected is concatenated before string.Format runs, so its {8}
                        // becomes the ninth argument, layout_id. is_selected is then set by a
                        // subquery to the value already stored for that layout, and the incoming
                        // is_selected is ignored.
                        cmd = string.Format("INSERT OR REPLACE INTO PrinterLayout (id,layout_type, layout_id,layout_name, layout_def, layout_fld, language_code, time_stamp,is_selected) " +
                                      "Values ('{0}', '{1}', '{2}', '{3}', '{4}', '{5}', '{6}', '{7}'," + PersistIsSelected() + ")",
                                      primaryKeyPrintLayout, SqlText(printData.layout_type), SqlText(printData.layout_id), SqlText(printData.layout_name), SqlText(printData.layout_def),
                                      SqlText(printData.layout_fld), SqlText(printData.language_code), SqlText(printData.time_stamp),                                      
                                      SqlText(printData.layout_id));
						DataAccessBase.Db.Execute(cmd);
					}
					else
					{
                        
						// A new layout takes the table's key value plus one. It is fetched again
						// for each record rather than once before the loop.
						primaryKeyPrintLayout = dataMgr.GetPrimaryKeyValue("PrinterLayout");						
                        primaryKeyPrintLayout = primaryKeyPrintLayout + 1;

                        cmd = string.Format("INSERT OR REPLACE INTO PrinterLayout (id,layout_type, layout_id,layout_name, layout_def, layout_fld, language_code, time_stamp,is_selected) " +
                                            "Values ('{0}', '{1}', '{2}', '{3}', '{4}', '{5}', '{6}', '{7}','{8}')",
                                            primaryKeyPrintLayout, SqlText(printData.layout_type), SqlText(printData.layout_id), SqlText(printData.layout_name), SqlText(printData.layout_def),
                                            SqlText(printData.layout_fld), SqlText(printData.language_code), SqlText(printData.time_stamp), SqlText(printData.is_selected));                        
						DataAccessBase.Db.Execute(cmd);
                    }
				}
			}

			catch (Exception ex)
			{
				// The exception is logged and not rethrown, so the caller returns normally even
				// when the batch failed.
				DataAccessBase.RollBackDB();
                NGLog.Logger().Error(ex, "Exception");
			
			}

			finally
			{
				DataAccessBase.CommitDB();
                dataMgr = null;
			}
		}

        /// <summary>
        /// Returns a SQL fragment that still contains a format placeholder. It only works when
        /// placed inside a format string whose arguments include index 8.
        /// </summary>
        private string PersistIsSelected()
        {
            return "(Select is_selected From PrinterLayout Where layout_id = '{8}')";
        }
		#endregion

        #region Process TransportUnit master data
		public void ProcessTransportUnitData(List<TransportUnit> transportUnitList)
		{
            DataAccessManager dataMgr = null;
            try
			{
                

				string cmd = null;
                
				dataMgr = new DataAccessManager();

                // Rows are written only while the table counts fewer than 6 ids. From 6 on, the
                // whole list is ignored.
                if (dataMgr.GetRecordCount("TransportUnit", "id") < 6)
                {
                    foreach (TransportUnit transporUnit in transportUnitList)
                    {
                        // The id is written unquoted from the record, and OprFlag is not checked,
                        // so every entry is upserted.
                        cmd = string.Format("INSERT OR REPLACE INTO  TRANSPORTUNIT " +
                                        "(id, un_category, un_number, transport_combination, transport_unit_threshold, transport_unit_factor) VALUES " +
                                        "({0}, '{1}', '{2}', '{3}', '{4}', '{5}')",
                                        transporUnit.id, SqlText(transporUnit.un_category), SqlText(transporUnit.un_number),
                                        SqlText(transporUnit.transport_combination), SqlText(transporUnit.transport_unit_threshold), SqlText(transporUnit.transport_unit_factor));
                        dataMgr.ExecuteSQL(cmd);
                    }
                }
            }
			finally 
			{
				dataMgr = null;
            }
        }

        #endregion

        #region "Language Data"        
        /// <summary>
        /// Every language record is upserted by its own id, with no OprFlag branch and no delete
        /// path. The default manager is used, not a path.
        /// </summary>
        public void processLanguages(List<Language> lstLangData)
        {            
            string cmd = string.Empty;
            var dbMgr = new DataAccessManager();            

            foreach (Language langData in lstLangData)
            {
                cmd = string.Format("INSERT OR REPLACE INTO Language (id, language_code, language_name) Values ('{0}', '{1}', '{2}')",
                    SqlText(langData.id), SqlText(langData.language_code), SqlText(langData.language_name));
                    
                dbMgr.ExecuteSQL(cmd);
            }
        }

        #endregion

        /// <summary>
        /// Turns any value into a quoted-literal body: null becomes an empty string and other
        /// values use ToString with each ' doubled. For example, it's becomes it''s and 42 becomes
        /// 42.
        /// </summary>
        private static string SqlText(object value)
        {
            return value == null ? string.Empty : value.ToString().Replace("'", "''");
        }

    }
}
