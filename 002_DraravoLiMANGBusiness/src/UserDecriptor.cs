using Draravo.LiMA_NG.Model;

namespace Draravo.LiMA_NG.Business
{
    /// <summary>
    /// The logged-in user as ConfigurationManager.CurrentUser reads it from the configuration: login,
    /// plant, password, menus, language, names and the must-change-password flag.
    /// </summary>
    public class UserDecriptor
    {
        /// <summary>
        /// No user logged in: every text is empty and the language is English with id -1.
        /// </summary>
        public static UserDecriptor Empty
        {
            get
            {
                return Create(string.Empty, string.Empty, string.Empty, string.Empty,
                    new Language { language_code = "EN", id = -1 }, string.Empty, string.Empty, string.Empty, false);
            }
        }

        public static UserDecriptor Create(string userId, string plantId, string userpwd, string menuId, Language language,
            string firstName, string lastName, string auxMenuId, bool mustChangePassword)
        {
            return new UserDecriptor
            {
                userId = userId,
                plantId = plantId,
                userpwd = userpwd,
                menuId = menuId,
                language = language,
                FirstName = firstName,
                LastName = lastName,
                AuxMenuID = auxMenuId,
                MustChangePassword = mustChangePassword
            };
        }

        private UserDecriptor()
        {
        }

        public string userId { get; private set; }

        public string plantId { get; private set; }

        public string userpwd { get; private set; }

        public string menuId { get; private set; }

        public Language language { get; private set; }

        public string FirstName { get; private set; }

        public string LastName { get; private set; }

        public string AuxMenuID { get; private set; }

        public bool MustChangePassword { get; private set; }

        /// <summary>
        /// First and last name joined by a space; the login when the user has no name recorded.
        /// </summary>
        public string FullUserName
        {
            get
            {
                string fullName = string.Join(" ", new[] { FirstName, LastName }).Trim();
                return string.IsNullOrEmpty(fullName) ? userId : fullName;
            }
        }
    }
}
