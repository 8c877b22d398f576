namespace Vellatix
{
    /// <summary>
    /// Enumde anchor points of 2D object. 
    /// </summary>

    public enum Pivot2D
    {
        None = 16,
        Center = 0x0000,
        Bottom = 0x0001,
        Top = 0x0002,
        Left = 0x0004,
        Right = 0x0008,
        BottomLeft = 0x0005,
        BottomRight = 0x0009,
        TopLeft = 0x0006,
        TopRight = 0x000A
    }
}
