/*
 * Object that carries notice info for display in the game.
 */
namespace Vellatix.Dirt
{
    public interface IGameNoticeable
    {
        GameNoticeInfo noticeInfo { get; }
    }
}
