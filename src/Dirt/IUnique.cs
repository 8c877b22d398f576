/*
 * Anything with a name; base of the buyable, reward, completable and playable interfaces.
 */
namespace Vellatix.Dirt
{
    public interface IUnique
    {
        string name { get; }
    }
}
