/*
 * Profile view that reads its values from three sources on each access: the ServerProfile module
 * for the id and ban flag, the local player data, and the Profile singleton for the name and
 * background.
 */
namespace Vellatix.Dirt
{
    public class GUIViewProfile : GUIView
    {
        public string profileId
        {
            get { return AppModules.GetInstance<ServerProfile>().serverId; }
        }

        public IUserDataDetails userData
        {
            get { return LocalPlayerData.instance; }
        }

        public string userName
        {
            get { return Profile.instance.userName; }
        }

        public ProfileBackgroundInfo profileBackgroundInfo
        {
            get { return Profile.instance.profileBackgroundInfo; }
        }

        public bool banned
        {
            get { return AppModules.GetInstance<ServerProfile>().banned; }
        }
    }
}
