/*
 * Frame with its own back handler, which returns a bool result.
 */
namespace Vellatix.Dirt
{
    public interface ICustomFrameBack
    {
        bool CustomBack();
    }
}
