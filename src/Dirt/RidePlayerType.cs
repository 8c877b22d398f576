/*
 * Kinds of player in a ride; None is the zero default.
 */
namespace Vellatix.Dirt
{
    public enum RidePlayerType
    {
        None,
        LocalPlayer,
        OtherPlayer,
        Bot,
        Ghost
    }
}
