/*
 * Profile part that reloads itself from a reload data object.
 */
namespace Vellatix.Dirt
{
    public interface IProfileCustomLoader
    {
        void Reload(ProfileReloadData reloadData);
    }
}
