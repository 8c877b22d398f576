/*
 * Database item type with no fields of its own; its attributes attach sprite and texture info.
 */
namespace Vellatix.Dirt
{
    using Vellatix.NGUI;

    [DBSprite]
    [DBTextureInfo]
    public class PointType : DBItem
    {
    }
}
