/// <summary>
/// Defines which transform values are synchronized.
/// </summary>
public enum OnSerializeTransform
{
    OnlyPosition,
    OnlyRotation,
    OnlyScale,
    PositionAndRotation,
    All
}
