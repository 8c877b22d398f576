/*
 * Named playable definition that returns the module handling it.
 */
namespace Vellatix.Dirt
{
    public interface IPlayableInfo : IUnique
    {
        IPlayableModuleBase GetModule();
    }
}
