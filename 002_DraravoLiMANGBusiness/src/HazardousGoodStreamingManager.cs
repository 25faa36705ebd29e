/*
 * Pulls hazardous-material records and their text descriptions from a remote service and writes
 * them into one local database file. Each public Sync method uses bFlag to pick a mode: true
 * fetches the full set and upserts it, while false first applies the server's delete list and then
 * upserts the changed rows. Both modes pass lastUpdateTime and languageCode to GenerateURI. Every
 * private worker follows the same path: build a URI, fetch the response through
 * IntegrationManager, skip short responses, split each non-empty row on commas into a model, and
 * hand the list to a data-access class. No state is kept between calls apart from the constant
 * database path.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Draravo.LiMA_NG.DataAccess;
using Draravo.LiMA_NG.Model;
using Draravo.LiMA_NG.Common;
using Draravo.LiMA_NG.Integration;
using static Draravo.LiMA_NG.Business.URIGenerator;

namespace Draravo.LiMA_NG.Business
{
    public class HazardousGoodStreamingManager : BusinessBase
    {
        /// <summary>
        /// Every data-access call in this class is given this one path, so materials and
        /// descriptions are stored in the same database file.
        /// </summary>
        private const string GlobalDBPath = "/storage/emulated/0/LiMA-NG/DB/ng_global.db";
        /// <summary>
        /// HazardousGoodStreamingManager default constructor 
        /// </summary>        
        public HazardousGoodStreamingManager()
        {
        }

        /// <summary>
        /// When bFlag is false, deletes are applied before the upsert. Because each step is awaited
        /// in turn, an exception from the delete pass reaches the caller before the upsert is
        /// attempted.
        /// </summary>
        public async Task SyncHazardousMaterial(bool bFlag, string lastUpdateTime, string languageCode)
        {
            try
            {
                if (bFlag)
                {
                    await this.UpsertHazardousMaterial(bFlag, lastUpdateTime, languageCode);
                }
                else
                {
                    await this.DeleteHazardousMaterial(lastUpdateTime, languageCode);
                    await this.UpsertHazardousMaterial(bFlag, lastUpdateTime, languageCode);
                }

            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Uses the same two-mode order as SyncHazardousMaterial, but for the description rows and
        /// their own query types.
        /// </summary>
        public async Task SyncHazardousMaterialDesc(bool bFlag, string lastUpdateTime, string languageCode)
        {
            try
            {
                if (bFlag)
                {
                    await this.UpsertHazardousMaterialDesc(bFlag, lastUpdateTime, languageCode);
                }
                else
                {
                    await this.DeleteHazardousMaterialDesc(lastUpdateTime, languageCode);
                    await this.UpsertHazardousMaterialDesc(bFlag, lastUpdateTime, languageCode);
                }

            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        private async Task UpsertHazardousMaterial(bool bFlag, string lastUpdateTime, string languageCode)
        {
            try
            {
                Uri uri = null;
                // bFlag only chooses the query: the full set (GetAll) or the incremental changes
                // (Upsert). Parsing and storage are the same either way.
                if (bFlag)
                {
                    uri = this.GenerateURI(QueryType.HazardousMaterialGetAll, lastUpdateTime, languageCode);
                }
                else
                {
                    uri = this.GenerateURI(QueryType.HazardousMaterialUpsert, lastUpdateTime, languageCode);
                }

                var result = await new IntegrationManager().LaunchURLForUpdate(uri, false);
                // Responses of two characters or fewer are treated as carrying no rows, and the
                // database is left untouched.
                if (result.Length > 2)
                {
                    var tempResult = CommonBase.RemoveEscapeCharachters(result);

                    // For a row "12,1234,True,false,R" this yields id "12",
                    // hazardous_material_number "1234", poison_flag 1 (the match ignores case),
                    // inhalation_hazard_flag 0 and target_system "R". Any value other than "true"
                    // gives 0. A non-empty row with fewer than five fields throws
                    // IndexOutOfRangeException, which propagates to the caller.
                    var resultHazardousMaterial = (from response in tempResult
                                                   select new
                                                   {
                                                       row = response,
                                                       columns = response.Split(',')
                                                   }).Where(lstrow => lstrow.row != string.Empty)
                                             .Select(a => new HazardousGood
                                             {
                                                 id = a.columns[0],
                                                 hazardous_material_number = a.columns[1],
                                                 poison_flag = (a.columns[2].ToLower() == "true" ? 1 : 0),
                                                 inhalation_hazard_flag = (a.columns[3].ToLower() == "true" ? 1 : 0),
                                                 target_system = a.columns[4],
                                             });

                    // The query is deferred, so parsing first runs here. An empty result skips
                    // creating the data-access object.
                    if (resultHazardousMaterial.Count() > 0)
                    {
                        HazardousMaterialDA objDA = new HazardousMaterialDA();
                        objDA.UpsertHazardousMaterialData(GlobalDBPath, resultHazardousMaterial.ToList());
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Fetches the server's list of removed materials for the same time and language filter.
        /// Only the first field of each row is read, so each row just needs an id, and any later
        /// fields are ignored.
        /// </summary>
        private async Task DeleteHazardousMaterial(string lastUpdateTime, string languageCode)
        {
            try
            {
                Uri uri = this.GenerateURI(QueryType.HazardousMaterialDelete, lastUpdateTime, languageCode);
                var result = await new IntegrationManager().LaunchURLForUpdate(uri, false);
                // The same short-response rule as the upsert path: two characters or fewer means
                // there is nothing to delete.
                if (result.Length > 2)
                {
                    var tempResult = CommonBase.RemoveEscapeCharachters(result);

                    var resultHazardousMaterial = (from response in tempResult
                                                   select new
                                                   {
                                                       row = response,
                                                       columns = response.Split(',')
                                                   }).Where(lstrow => lstrow.row != string.Empty)
                                            .Select(a => new HazardousGood
                                            {
                                                id = a.columns[0]
                                            });

                    // The HazardousGood objects carry only id, so they serve purely as delete keys
                    // for DeleteHazardousMaterialData.
                    if (resultHazardousMaterial.Count() > 0)
                    {
                        HazardousMaterialDA objDA = new HazardousMaterialDA();
                        objDA.DeleteHazardousMaterialData(GlobalDBPath, resultHazardousMaterial.ToList());
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Parses six fields per row into HazardousGoodTextModel and stores them. It then runs a
        /// follow-up update on the same database once the rows are written.
        /// </summary>
        private async Task UpsertHazardousMaterialDesc(bool bFlag, string lastUpdateTime, string languageCode)
        {
            try
            {
                Uri uri = null;
                if (bFlag)
                {
                    uri = this.GenerateURI(QueryType.HazardousMaterialDescGetAll, lastUpdateTime, languageCode);
                }
                else
                {
                    uri = this.GenerateURI(QueryType.HazardousMaterialDescUpsert, lastUpdateTime, languageCode);
                }

                var result = await new IntegrationManager().LaunchURLForUpdate(uri, false);
                if (result.Length > 2)
                {
                    var tempResult = CommonBase.RemoveEscapeCharachters(result);

                    // The data-access object is created before parsing, and it is used for both
                    // the upsert and the follow-up update call.
                    HazardousMaterialDescDA objDA = new HazardousMaterialDescDA();
                    // Empty rows are filtered out, as in the other parsers, before the first
                    // column is converted with Convert.ToInt32.
                    var resultHazardousMaterialDesc = (from response in tempResult
                                                       select new
                                                       {
                                                           // For a row "7,1234,EN,A,B,C" this yields
                                                           // HazardousGoodTextID 7, HazardousMaterialNumber
                                                           // "1234", Language_Code "EN", NOSDescription1 "A",
                                                           // NOSDescription2 "B" and PlacardDescription "C".
                                                           // HazardousGoodID is always set to 0 here. A first
                                                           // field that is not an integer makes Convert.ToInt32
                                                           // throw FormatException.
                                                           row = response,
                                                           columns = response.Split(',')
                                                       }).Where(lstrow => lstrow.row != string.Empty)
                                             .Select(a => new HazardousGoodTextModel
                                             {
                                                 HazardousGoodTextID = Convert.ToInt32(a.columns[0]),
                                                 HazardousMaterialNumber = a.columns[1],
                                                 HazardousGoodID = 0,
                                                 Language_Code = a.columns[2],
                                                 NOSDescription1 = a.columns[3],
                                                 NOSDescription2 = a.columns[4],
                                                 PlacardDescription = a.columns[5],
                                             });

                    // Count() runs the deferred parse. An empty result skips both data-access
                    // calls.
                    if (resultHazardousMaterialDesc.Count() > 0)
                    {
                        objDA.UpsertHazardousMaterialDescData(GlobalDBPath, resultHazardousMaterialDesc.ToList());
                        // Runs only after the upsert has written the new rows, whose
                        // HazardousGoodID was left at 0, and it is skipped entirely when no rows
                        // were parsed.
                        objDA.UpdateHazardousMaterialID(GlobalDBPath);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Fetches the server's list of removed descriptions. Each row contributes only its first
        /// field, parsed as an integer text id.
        /// </summary>
        private async Task DeleteHazardousMaterialDesc(string lastUpdateTime, string languageCode)
        {
            try
            {
                Uri uri = this.GenerateURI(QueryType.HazardousMaterialDescDelete, lastUpdateTime, languageCode);
                var result = await new IntegrationManager().LaunchURLForUpdate(uri, false);
                if (result.Length > 2)
                {
                    var tempResult = CommonBase.RemoveEscapeCharachters(result);
                    // Unlike the material delete, the key here is converted with Convert.ToInt32.
                    // A non-numeric first field throws FormatException, which propagates, and no
                    // rows are deleted.
                    var resultHazardousMaterial = (from response in tempResult
                                                   select new
                                                   {
                                                       row = response,
                                                       columns = response.Split(',')
                                                   }).Where(lstrow => lstrow.row != string.Empty)
                                            .Select(a => new HazardousGoodTextModel
                                            {
                                                HazardousGoodTextID = Convert.ToInt32(a.columns[0])
                                            });

                    // The models carry only HazardousGoodTextID, so they serve purely as delete
                    // keys.
                    if (resultHazardousMaterial.Count() > 0)
                    {
                        HazardousMaterialDescDA objDA = new HazardousMaterialDescDA();
                        objDA.DeleteHazardousMaterialDescData(GlobalDBPath, resultHazardousMaterial.ToList());
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
    }
}
