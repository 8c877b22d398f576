/*
 * Clan chat entry that runs its own action when invoked.
 */
namespace Vellatix.Dirt
{
    public interface IClanChatAction
    {
        void Action();
    }
}
