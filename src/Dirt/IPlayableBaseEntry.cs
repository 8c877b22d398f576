/*
 * Per-item play state: whether it can be played, minimum bike power, title and lock source.
 */
namespace Vellatix.Dirt
{
    public interface IPlayableBaseEntry
    {
        IPlayableInfo info { get; }

        bool canPlay { get; }

        int minBikePower { get; }

        string title { get; }

        ILockable lockSource { get; }
    }
}
