/*
 * Exposes the NGUser table as a nested configuration tree, {"NGUser": {user name: {value name:
 * value}}}, and writes such a tree back to it. ReadAll rebuilds the whole tree from the table on
 * every call, and ReadKey walks a backslash-separated key through it. WriteKey wraps a single
 * value in the same tree shape and passes it to WriteAll, which turns each user's values into an
 * UpdateUserRecord call that changes only the columns it was given.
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
    /// Provides the users stored in the database (NGUser table) as configuration:
    /// "NGUser\[user name]\Password", "FirstName", "LastName", "MenuID", "AuxMenuID",
    /// "ChangePasswordFlag" and "Language" (the user's Language taken from Languages).
    /// </summary>
    public class NGUserConfigurationProvider : DataAccessManager, IConfigProvider
    {
        /// <summary>
        /// Top-level key of the tree; ReadAll puts every user under it, and the write methods
        /// ignore or reject content without it.
        /// </summary>
        private const string UsersGroup = "NGUser";

        public bool IsReadOnly { get; set; }

        public int Priority { get; set; } = 2;

        public bool IsModified { get; set; }

        /// <summary>
        /// The known languages by language code (and by id), to give each user its Language.
        /// </summary>
        public Dictionary<string, Language> Languages { get; set; }

        public async Task<Dictionary<string, object>> ReadAll()
        {
            Dictionary<string, object> result = new Dictionary<string, object>();

            await Task.Run(() =>
            {
                var users = new Dictionary<string, object>();
                result.Add(UsersGroup, users);
                // Rows with a null or empty user name are skipped, since the name is the key. If
                // two rows share a name, the later row replaces the earlier one.
                foreach (NGUser user in Db.Table<NGUser>().ToList().Where(user => !string.IsNullOrEmpty(user.user_name)))
                {
                    var userValues = new Dictionary<string, object>
                    {
                        { "Password", user.password },
                        { "FirstName", user.first_name },
                        { "LastName", user.last_name },
                        { "MenuID", Convert.ToString(user.menu_id) },
                        { "AuxMenuID", Convert.ToString(user.auxillary_menu_id) },
                        { "ChangePasswordFlag", Convert.ToString(user.must_change_password) }
                    };

                    Language language;
                    // Language is only added when the user's code is found in Languages, so
                    // readers must allow the value to be missing.
                    if (Languages != null && user.language_code != null && Languages.TryGetValue(user.language_code, out language))
                    {
                        userValues.Add("Language", language);
                    }

                    users[user.user_name] = userValues;
                }
            });
            return result;
        }

        public async Task<object> ReadKey(string key)
        {
            object node = await ReadAll();
            // Empty parts are dropped, so "NGUser\\alice\\" reaches the same node as
            // "NGUser\alice". An empty key returns the whole tree.
            foreach (string part in key.Split(new[] { '\\' }, StringSplitOptions.RemoveEmptyEntries))
            {
                Dictionary<string, object> group = node as Dictionary<string, object>;
                // Fails both when a part is absent and when the key goes deeper than a value, e.g.
                // "NGUser\alice\FirstName\x", because a value is not a dictionary.
                if (group == null || !group.TryGetValue(part, out node))
                {
                    throw new KeyNotFoundException("Key [" + key + "] is not found in the users of the database");
                }
            }
            return node;
        }

        /// <summary>
        /// Stores the users' values in the NGUser table.
        /// </summary>
        public async Task WriteAll(Dictionary<string, object> content)
        {
            object users;
            // Content without a dictionary under "NGUser" writes nothing and leaves IsModified
            // unchanged.
            if (content == null || !content.TryGetValue(UsersGroup, out users) || !(users is Dictionary<string, object>))
            {
                return;
            }

            foreach (var user in (Dictionary<string, object>)users)
            {
                // Values that are missing, or not of the type cast here, become null.
                // UpdateUserRecord then leaves their columns as they are, so a partial tree
                // updates only part of the row. A Language is stored as its language_code.
                Dictionary<string, object> values = user.Value as Dictionary<string, object> ?? new Dictionary<string, object>();
                Language language = GetValue(values, "Language") as Language;
                await UpdateUserRecord(
                    user.Key,
                    GetValue(values, "FirstName") as string,
                    GetValue(values, "LastName") as string,
                    GetValue(values, "Password") as string,
                    language?.language_code,
                    GetValue(values, "MenuID") as string,
                    GetValue(values, "AuxMenuID") as string,
                    GetValue(values, "ChangePasswordFlag") as string);
            }
            // Reset only after every user's update has been awaited.
            IsModified = false;
        }

        /// <summary>
        /// Stores one value given as "NGUser\[user name]\[value name]".
        /// </summary>
        public Task WriteKey(string key, object value)
        {
            string[] parts = key.Split(new[] { '\\' }, StringSplitOptions.RemoveEmptyEntries);
            // Only "NGUser\[user name]\[value name]" is accepted; e.g. "NGUser\alice\FirstName"
            // with "Ann" becomes the tree {"NGUser": {"alice": {"FirstName": "Ann"}}}.
            if (parts.Length != 3 || parts[0] != UsersGroup)
            {
                throw new InvalidOperationException("Cannot store the user value " + key);
            }

            var values = new Dictionary<string, object> { { parts[2], value } };
            return WriteAll(new Dictionary<string, object> { { UsersGroup, new Dictionary<string, object> { { parts[1], values } } } });
        }

        /// <summary>
        /// Updates the user's row; a null value leaves its column as it is.
        /// </summary>
        public Task UpdateUserRecord(string userID, string firstName, string lastName, string pwd, string languageCode, string menuID, string auxMenuID, string changePwd)
        {
            return Task.Run(() =>
            {
                var columns = new List<string>();
                var args = new List<object>();
                AddColumn(columns, args, "first_name", firstName);
                AddColumn(columns, args, "last_name", lastName);
                AddColumn(columns, args, "password", pwd);
                AddColumn(columns, args, "language_code", languageCode);
                AddColumn(columns, args, "menu_id", menuID);
                AddColumn(columns, args, "auxillary_menu_id", auxMenuID);
                AddColumn(columns, args, "must_change_password", changePwd);
                // When every value is null there is nothing to set, and no statement is run.
                if (columns.Count == 0)
                {
                    return;
                }

                // Added last to match the final placeholder. E.g. firstName "Ann" alone gives
                // "UPDATE NGUser SET first_name = ? WHERE UPPER(user_name) = UPPER(?)" with args
                // ["Ann", userID]. The user name matches regardless of letter case.
                args.Add(userID);
                Db.Execute("UPDATE NGUser SET " + string.Join(", ", columns.Select(column => column + " = ?")) + " WHERE UPPER(user_name) = UPPER(?)", args.ToArray());
            });
        }

        /// <summary>
        /// Adds the column name and its value together, so each "?" in the SET clause lines up with
        /// its argument.
        /// </summary>
        private static void AddColumn(List<string> columns, List<object> args, string column, string value)
        {
            if (value != null)
            {
                columns.Add(column);
                args.Add(value);
            }
        }

        private static object GetValue(Dictionary<string, object> values, string name)
        {
            object value;
            return values.TryGetValue(name, out value) ? value : null;
        }
    }
}
