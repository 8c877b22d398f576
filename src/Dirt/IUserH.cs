/*
 * User views are layered by detail like the clan views: short data has a name and avatar, full
 * data adds country and rating, and two extensions add clan membership or bike, rider and profile
 * customization.
 */
namespace Vellatix.Dirt
{
    public interface IUserShortData : IServerItem
    {
        string name { get; }

        AvatarInfo avatar { get; }
        string avatarUrl { get; }
    }

    public interface IUserData : IUserShortData, IServerItem
    {
        CountryInfo country { get; }

        int rating { get; }
    }

    public interface IUserDataClan : IUserShortData, IServerItem
    {
        IClanData clanData { get; }
    }

    public interface IUserDataDetails : IUserData, IUserShortData, IServerItem
    {
        BikeData bikeData { get; }
        RiderData riderData { get; }

        ProfileBackgroundInfo profileBackground { get; }
        ProfileAnimationInfo profileAnimation { get; }

        SmilePackInfo smilesPack { get; }
    }
}
