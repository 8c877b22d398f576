/*
 * Pairs a named completable definition with an entry that records completion and points back to
 * it.
 */
namespace Vellatix.Dirt
{
    public interface ICompletable : IUnique
    {
        ICompletableEntry GetEntry();
    }

    public interface ICompletableEntry
    {
        ICompletable info { get; }
        
        bool completed { get; }
    }
}
