/*
 * Extensions that read completion from the entry an ICompletable returns from GetEntry;
 * IsUncompleted is the negation.
 */
namespace Vellatix.Dirt
{
    public static class CompletableUtils
    {
        public static bool IsCompleted(this ICompletable item)
        {
            ICompletableEntry entry = item.GetEntry();
            return entry.completed;
        }

        public static bool IsUncompleted(this ICompletable item)
        {
            return !item.IsCompleted();
        }
    }
}
