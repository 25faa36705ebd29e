/*
 * Exposes the Language table as read-only configuration. ReadAll loads all rows on a background
 * task and returns a single Languages entry that indexes each language twice, by language code and
 * by its id as text, so either form finds the same record. Duplicates keep the first row and log a
 * warning. Reading a single key is not supported, and the write methods do nothing.
 */
namespace Draravo.LiMA_NG.DataAccess
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;
    using Common;
    using Model;

    /// <summary>
    /// Provides the languages stored in the database as read only configuration
    /// </summary>
    public class LanguagesConfigurationProvider : DataAccessManager, IConfigProvider
    {
        public bool IsReadOnly
        {
            get { return true; }
            set { throw new NotImplementedException(); }
        }

        public int Priority
        {
            get { return 2; }
            set { throw new NotImplementedException(); }
        }

        public bool IsModified { get; set; }

        public async Task<Dictionary<string, object>> ReadAll()
        {
            Dictionary<string, object> result = new Dictionary<string, object>();

            await Task.Run(() =>
            {
                List<Language> languages = Db.Table<Language>().ToList();
                var dicLang = new Dictionary<string, object>();
                result.Add("Languages", dicLang);
                foreach (Language language in languages)
                {
                    // Codes and ids share one dictionary, so a code equal to another language's id
                    // text also counts as a duplicate and is skipped with a warning.
                    if (!dicLang.ContainsKey(language.language_code))
                    {
                        dicLang.Add(language.language_code, language);
                    }
                    else
                    {
                        NGLog.Logger().Warning(string.Format("Language with code \"{0}\" exists more than once in the database. Ignore record [{1}]", language.language_code, language.language_name));
                    }

                    if (!dicLang.ContainsKey(language.id.ToString()))
                    {
                        dicLang.Add(language.id.ToString(), language);
                    }
                    else
                    {
                        NGLog.Logger().Warning(string.Format("Language with id \"{0}\" exists more than once in the database. Ignore record [{1}]", language.id, language.language_name));
                    }
                }
            });
            return result;
        }

        public Task<object> ReadKey(string key)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Returns a task that completes without storing anything, so writes are accepted without
        /// effect.
        /// </summary>
        public Task WriteAll(Dictionary<string, object> content)
        {
            return Task.Run(() =>
            {
            });
        }

        public Task WriteKey(string key, object value)
        {
            return Task.Run(() =>
            {
            });
        }
    }
}
