/*
 * Keeps a local database's dangerous-goods records and their per-language descriptions in step
 * with a remote service. Each public sync method does one of two things, depending on its flag:
 * fetch a full set and upsert it, or apply a list of deleted ids and then upsert changed rows.
 * Every step builds a request URI from a query type, the last update time and a language code. It
 * then fetches text through IntegrationManager, parses the rows into model objects and passes them
 * to a data-access class along with CommonBase.NGDBPath.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Draravo.LiMA_NG.Common;
using Draravo.LiMA_NG.Integration;
using Draravo.LiMA_NG.Model;
using Draravo.LiMA_NG.DataAccess;
using System.Net;


namespace Draravo.LiMA_NG.Business
{
    public class DangrousGoodsStreamingManager : BusinessBase
    {
        public DangrousGoodsStreamingManager()
        {

        }


        #region Dangerous Goods

        /// <summary>
        /// When bFlag is true, only the full list is fetched and upserted, with no deletion pass.
        /// When it is false, deletions run first and then changed rows are upserted, so a record
        /// that appears in both responses ends up stored rather than removed. If the delete step
        /// throws, the upsert never runs and the exception reaches the caller unchanged.
        /// </summary>
        public async Task SyncDangrousGoods(bool bFlag, string lastUpdateTime , string languageCode)
        {
            try
            {
                if (bFlag)
                {
                    await UpsertDangerousGoods(bFlag, lastUpdateTime , languageCode);
                }

                else
                {
                    await DeleteDangrousGoods(lastUpdateTime, languageCode);
                    await UpsertDangerousGoods(bFlag, lastUpdateTime, languageCode);
                }
            }
            catch (Exception)
            {

                throw;
            }
        }

        /// <summary>
        /// bFlag picks the query type: GetAll for a full load, or Upsert for rows changed since
        /// lastUpdateTime.
        /// </summary>
        private async Task UpsertDangerousGoods(bool bFlag, string lastUpdateTime , string languageCode)
        {
            string dangerousGoods = string.Empty;
            Uri requestUri;
            if (bFlag)
            {
                requestUri = GenerateURI(URIGenerator.QueryType.DangerousGoodsGetAll, lastUpdateTime, languageCode);
            }
            else
            {
                requestUri = GenerateURI(URIGenerator.QueryType.DangerousGoodsUpsert, lastUpdateTime, languageCode);
            }
            IntegrationManager mIntMan = new IntegrationManager();
            /* To convert "(double quotation mark) into human readable text */
            dangerousGoods = WebUtility.HtmlDecode(await mIntMan.LaunchURLForUpdate(requestUri, false));
            // Responses of two characters or fewer are treated as holding no rows, and nothing is
            // written.
            if (dangerousGoods.Length > 2)
            {
                // Rows are split on the three-character sequence quote, comma, quote, so a plain
                // comma inside a value survives; for example, a","b,c yields "a" and "b,c". Every
                // non-empty row needs at least 14 columns, or indexing throws. The query is
                // deferred, so parse errors surface at Count().
                var dangerousGoodInfo = from row in CommonBase.ConvertRawData(dangerousGoods)
                                        let columns = row.Split(new string[] { "\",\"" }, StringSplitOptions.None)
                                        where row != string.Empty
                                        select new DangerousGood
                                        {
                                            // A flag column becomes 1 only when its text equals
                                            // "true" ignoring case, such as "True"; any other
                                            // value, including empty, gives 0. Numeric columns go
                                            // through Convert.ToInt32 and throw FormatException on
                                            // empty text, except column 13, where empty text gives
                                            // a null hazardous_good_id.
                                            id = Convert.ToInt32(columns[0]),
                                            un_number = columns[1],
                                            un_number_prefix = columns[2],
                                            un_class = columns[3],
                                            subsidiary_class = columns[4],
                                            second_subsidiary_class = columns[5],
                                            packing_group = columns[6],
                                            un_category = columns[7],
                                            environmentally_hazardous_material_flag = columns[8].ToLower() == "true" ? 1 : 0,
                                            target_system = Convert.ToInt32(columns[9]),
                                            nos_flag = columns[10].ToLower() == "true" ? 1 : 0,
                                            chemical_hazardous = columns[11].ToLower() == "true" ? 1 : 0,
                                            tunnel_code = columns[12],
                                            hazardous_good_id = String.IsNullOrEmpty(columns[13]) ? (int?)null : Convert.ToInt32(columns[13]),
                                        };
                // The rows are written only when at least one non-empty row was parsed, and they
                // go to the database in a single list.
                if (dangerousGoodInfo.Count() > 0)
                    new DangerousGoodsDA().UpsertDangerousGoodsData(CommonBase.NGDBPath, dangerousGoodInfo.ToList());
            }
        }

        /// <summary>
        /// Fetches the ids of removed records. Unlike the upsert path, the response is not
        /// HTML-decoded, and rows are split on plain commas with only the first column read, so
        /// each row must start with an integer id.
        /// </summary>
        private async Task DeleteDangrousGoods(string lastUpdateTime, string languageCode)
        {
            Uri requestUri;
            string outputResponse = string.Empty;

            requestUri = GenerateURI(URIGenerator.QueryType.DangerousGoodsDelete, lastUpdateTime, languageCode);
            IntegrationManager mIntMan = new IntegrationManager();
            outputResponse = await mIntMan.LaunchURLForUpdate(requestUri, false);

            if (outputResponse.Length > 2)
            {
                var dataInfo = from row in CommonBase.RemoveEscapeCharachters(outputResponse)
                               let columns = row.Split(',')
                               where row != string.Empty
                               select new DangerousGood
                               {
                                   id = Convert.ToInt32(columns[0])
                               };

                if (dataInfo.Count() > 0)
                    new DangerousGoodsDA().DeleteDangerousGoodsData(CommonBase.NGDBPath, dataInfo.ToList());
            }
        }
        #endregion

        #region Dangerous Goods Description Streaming
        /// <summary>
        /// Same two-mode flow as SyncDangrousGoods, applied to descriptions: a full fetch when
        /// bFlag is true, otherwise delete and then upsert.
        /// </summary>
        public async Task SyncDangrousGoodsDesc(bool bFlag, string lastUpdateTime , string languageCode)
        {
            try
            {
                if (bFlag)
                {
                    await UpsertDangerousGoodsDesc(bFlag, lastUpdateTime, languageCode);
                }

                else
                {
                    await DeleteDangerousGoodsDesc(lastUpdateTime, languageCode);
                    await UpsertDangerousGoodsDesc(bFlag, lastUpdateTime, languageCode);
                }
            }
            catch (Exception)
            {

                throw;
            }
        }

        private async Task UpsertDangerousGoodsDesc(bool bFlag, string lastUpdateTime , string languageCode)
        {
            string outputResponse = string.Empty;
            Uri requestUri;
            if (bFlag)
            {
                requestUri = GenerateURI(URIGenerator.QueryType.DangerousGoodsDescGetAll, lastUpdateTime, languageCode);
            }
            else
            {
                requestUri = GenerateURI(URIGenerator.QueryType.DangerousGoodsDescUpsert, lastUpdateTime, languageCode);
            }
            IntegrationManager mIntMan = new IntegrationManager();
            outputResponse = WebUtility.HtmlDecode(await mIntMan.LaunchURLForUpdate(requestUri, false));

            if (outputResponse.Length > 2)
            {
                DangerousGoodsDescDA daDG = new DangerousGoodsDescDA();
                // Columns map by position to description id, UN number, language code, proper
                // shipping name and safety phrase, so each row needs at least five columns.
                var dataInfo = from row in CommonBase.ConvertRawData(outputResponse)
                               let columns = row.Split(new string[] { "\",\"" }, StringSplitOptions.None)
                               where row != string.Empty
                               select new DangerousGoodTextModel
                               {
                                   // DangerousGoodsId is set to 0 for every row rather than read
                                   // from the response.
                                   DangerousGoodsDescId = Convert.ToInt32(columns[0]),
                                   UNNUmber = columns[1],
                                   DangerousGoodsId = 0,
                                   Language_Code = columns[2],
                                   UNProperShippingName = columns[3],
                                   SafetyPhrase = columns[4]
                               };

                if (dataInfo.Count() > 0)
                {
                    daDG.UpsertDangerousGoodsDescData(CommonBase.NGDBPath, dataInfo.ToList());

                    // Runs only after the descriptions have been stored, and only when at least
                    // one row was parsed, against the same database path as the upsert.
                    daDG.UpdateDangerousGoodsID(CommonBase.NGDBPath);
                }
            }
        }

        /// <summary>
        /// Mirrors DeleteDangrousGoods for descriptions: the response is not decoded, rows are
        /// split on commas, and only the description id is kept before the list goes to
        /// DeleteDangerousGoodsDescData.
        /// </summary>
        private async Task DeleteDangerousGoodsDesc(string lastUpdateTime, string languageCode)
        {
            Uri requestUri;
            string outputResponse = string.Empty;

            requestUri = GenerateURI(URIGenerator.QueryType.DangerousGoodsDescDelete, lastUpdateTime, languageCode);
            IntegrationManager mIntMan = new IntegrationManager();
            outputResponse = await mIntMan.LaunchURLForUpdate(requestUri, false);

            if (outputResponse.Length > 2)
            {
                var dataInfo = from row in CommonBase.RemoveEscapeCharachters(outputResponse)
                               let columns = row.Split(',')
                               where row != string.Empty
                               select new DangerousGoodTextModel
                               {
                                   DangerousGoodsDescId = Convert.ToInt32(columns[0])
                               };

                if (dataInfo.Count() > 0)
                    new DangerousGoodsDescDA().DeleteDangerousGoodsDescData(CommonBase.NGDBPath, dataInfo.ToList());
            }
        }
        #endregion
    }
}
