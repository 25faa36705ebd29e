/*
 * Serves settings from the Configuration table as a map of group code to a map of key code to
 * string value, and reads or writes single entries named "group\key". ReadAll and WriteAll work on
 * the whole nested map, while ReadKey and WriteKey split the name with ParseKeyName and query or
 * upsert one row. Each database call runs inside Task.Run on the inherited Db connection.
 */
using System;
using System.Collections.Generic;
using Draravo.LiMA_NG.Model;
using Serilog;
using Draravo.LiMA_NG.Common;
using System.Threading.Tasks;

namespace Draravo.LiMA_NG.DataAccess
{
    public class ConfigurationDA : DataAccessBase, IConfigProvider
    {
        public ConfigurationDA() : base()
        {
        }

        #region IConfigProvider implementation

        public bool IsReadOnly { get { return true; } set { throw new NotImplementedException(); } }

        /// <summary>
        /// Nothing in this class sets IsModified; it holds whatever a caller assigns.
        /// </summary>
        public bool IsModified { get; set; }

        public int Priority { get { return 2; } set { throw new NotImplementedException(); } }

        public async Task<Dictionary<string, object>> ReadAll()
        {
            Dictionary<string, object> result = new Dictionary<string, object>();

            await Task.Run(() =>
                {
                    List<Configuration> configs =
                        Db.Query<Configuration>(@"SELECT * FROM Configuration");

                    foreach (Configuration item in configs)
                    {
                        // A group's inner dictionary is created when its group code first appears,
                        // so rows may come in any order; a key code repeated within one group
                        // makes Dictionary.Add throw ArgumentException.
                        if (!result.ContainsKey(item.group_code))
                        {
                            result.Add(item.group_code, new Dictionary<string, object>());
                        }

                        ((result[item.group_code]) as Dictionary<string, object>).Add(item.key_code, item.key_value);
                    }
                });

            return result;
        }

        public async Task<object> ReadKey(string key)
        {
            string result = String.Empty;

            await Task.Run(() =>
                {
                    string group;
                    string channel;
                    ParseKeyName(key, out group, out channel);

                     // Parameters bind in order, group to group_code and then the key part to
                     // key_code, so "Printing\Copies" looks up group_code Printing with key_code
                     // Copies.
                     result = Db.ExecuteScalar<string>(
                        @"SELECT key_value 
                                        FROM Configuration
                                        WHERE group_code =? 
                                        AND  key_code =?",
                                      group, channel);
                });

            return result;
        }

        public Task WriteAll(Dictionary<string, object> content)
        {
            return Task.Run(() =>
                {
                    // Null or empty input returns before any database work, leaving stored rows
                    // unchanged.
                    if (content == null || content.Count == 0)
                    {
                        return;
                    }
                        
                    List<Configuration> conf = new List<Configuration>();
    
                    foreach (var configSection in content)
                    {
                        // Every top-level value must be a string-keyed dictionary and every inner
                        // value a string; the first entry that breaks this throws
                        // InvalidOperationException, and groups handled before it are already
                        // written.
                        if (configSection.Value is Dictionary<string, object>)
                        {
                            string sectionKey = configSection.Key;
                            foreach (var sectionData in (configSection.Value as Dictionary<string, object>))
                            {
                                if (sectionData.Value is string)
                                {

                                    conf.Add(new Configuration() { group_code = sectionKey, key_code = sectionData.Key, key_value = sectionData.Value as string });
                                }
                                else
                                {
                                    throw new InvalidOperationException("Cannot save configuration! String is expected as the configuration value; found " + sectionData.Value.GetType());
                                }
                            }
                        }
                        else
                        {
                            throw new InvalidOperationException("Cannot save the configuration! Group - key structure expected.");
                        }

                        // Runs once per group with the list accumulated so far, so rows of earlier
                        // groups are submitted again with the current group's rows.
                        Db.InsertOrReplaceAll(conf);
                    }
                });
        }

        public async Task WriteKey(string key, object value)
        {
            await Task.Run(() =>
                {
                    string group;
                    string channel;
                    ParseKeyName(key, out group, out channel);
                    // A null value passes this check and is stored as a null key_value; any other
                    // non-string throws before the database is touched.
                    if (value != null && !(value is string))
                    {
                        throw new InvalidOperationException("Cannot save configuration! String is expected as the configuration value; found " + value.GetType());
                    }
                    Db.InsertOrReplace(new Configuration()
                        {
                            group_code = group,
                            key_code = channel,
                            key_value = value as string
                        });
                });
        }

        #endregion

        #region Static Locale Info

        private void ParseKeyName(string keyName, out string group, out string key)
        {
            // Empty segments are dropped, so a leading or doubled separator, as in \Group\\Key,
            // still gives Group and Key; segments after the second are ignored, and fewer than two
            // makes the indexing throw ArgumentOutOfRangeException.
            List<string> separatedData = new List<string>(keyName.Split(new[] { '\\' }, StringSplitOptions.RemoveEmptyEntries));
            group = separatedData[0];
            key = separatedData[1];
        }

        #endregion


        #region IConfigProvider implementation


        /// <summary>
        /// Always throws; its message points callers to ConfigurationManager.
        /// </summary>
        public string checkByKeyInSection(string contextLimaTrip, string difotForCustReturnDel)
        {
            throw new NotImplementedException("Please use ConfigurationManager to access the configuration!!!");
        }

        #endregion
    }
}
