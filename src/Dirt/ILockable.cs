/*
 * Object whose availability is described by an array of lock data.
 */
namespace Vellatix.Dirt
{
    public interface ILockable
    {
        ItemLockData[] lockItems { get; }
    }
}
