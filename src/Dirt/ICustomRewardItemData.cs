/*
 * Reward given as a database item paired with a count.
 */
namespace Vellatix.Dirt
{
    public interface ICustomRewardItemData
    {
        DBItem item { get; }
        int count { get; }
    }
}
