/*
 * Module that plays items: holds room info and the ride start and finish server commands, builds
 * entries and starts play.
 */
namespace Vellatix.Dirt
{
    public interface IPlayableModuleBase
    {
        RideRoomInfo roomInfo { get; }

        GameServerCommandInfo startRideCommand { get; }
        GameServerCommandInfo finishRideCommand { get; }

        IPlayableBaseEntry GetItemEntry(IPlayableInfo info);

        void Play(IPlayableInfo info);
    }
}
