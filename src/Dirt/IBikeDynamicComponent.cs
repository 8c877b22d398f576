/*
 * Part of the bike physics that is advanced with each input.
 */
namespace Vellatix.Dirt
{
    public interface IBikeDynamicComponent
    {
        void DynamicUpdate(BikeDynamicInput input);
    }
}
