/*
 * Reloads profile state from server data, with a reset flag.
 */
namespace Vellatix.Dirt
{
    public interface IProfileLoader
    {
        void Reload(bool reset, ServerProfileData data);
    }
}
