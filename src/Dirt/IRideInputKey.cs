/*
 * Input key pairing its info with its current float value.
 */
namespace Vellatix.Dirt
{
    public interface IRideInputKey
    {
        RideInputKeyInfo info { get; }

        float value { get; }
    }
}
