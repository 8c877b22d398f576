// Stand-in for Google Play Games (GooglePlayGames.PlayGamesUserProfile, GooglePlayGames.BasicApi.ResponseStatus):
// the types the vendored Player/CommonTypesUtil files build on; no sign-in is made.
namespace GooglePlayGames
{
	public class PlayGamesUserProfile
	{
		public PlayGamesUserProfile(string displayName, string playerId, string avatarUrl)
		{
			userName = displayName;
			id = playerId;
			AvatarURL = avatarUrl;
		}

		public string userName { get; private set; }

		public string id { get; private set; }

		public string AvatarURL { get; private set; }
	}
}

namespace GooglePlayGames.BasicApi
{
	public enum ResponseStatus
	{
		Success = 1,
		SuccessWithStale = 2,
		LicenseCheckFailed = -1,
		InternalError = -2,
		NotAuthorized = -3,
		VersionUpdateRequired = -4,
		Timeout = -5
	}
}
