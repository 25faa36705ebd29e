/*
 * Carries a user's login inputs, all set by the constructor. Only OfflineLogin has a public
 * setter, so it is the one value that can change after construction.
 */
namespace Draravo.LiMA_NG.Controllers
{
	public class UserCredentialsPack
	{
		public UserCredentialsPack(string userID, string password, string plant, string language, bool offlineLogin)
		{
			UserID = userID;
			Plant = plant;
			Password = password;
			Language = language;
			OfflineLogin = offlineLogin;
		}

		public string UserID { get; private set; }
		public string Password { get; private set; }
		public string Plant { get; private set; }
		public string Language { get; private set; }
		public bool OfflineLogin { get; set; }
	}
}
