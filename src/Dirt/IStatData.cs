/*
 * One stat: its database item and its float value.
 */
namespace Vellatix.Dirt
{
    public interface IStatData
    {
        DBItem statInfo { get; }

        float statValue { get; }
    }
}
