/*
 * Room player exposing a user name and local and room master flags.
 */
namespace Vellatix.Dirt
{
    public interface IRoomPlayer
    {
        string userName { get; }

        bool isLocal { get; }
        bool isRoomMaster { get; }
    }
}
