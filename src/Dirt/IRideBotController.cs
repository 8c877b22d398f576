/*
 * Bot control that can be switched on or off and given a float difficulty.
 */
namespace Vellatix.Dirt
{
    public interface IRideBotController
    {
        bool enabled { get; set; }

        void SetDifficult(float difficult);
    }
}
