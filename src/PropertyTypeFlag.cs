/// <summary>Flags for property-types used by the "type"-value in operations Join and Create and your lobby's property type.</summary>
/// <remarks>
/// Implemented as flags, so: None, Game or Player or both types can have properties. 
/// </remarks>
/// \ingroup publicApi
[System.Flags]
public enum PropertyTypeFlag : byte
{
    /// <summary>Flag for no properties. Neither Game nor Player are being used.</summary>
    None = 0,

    /// <summary>Flag for Game properties.</summary>
    Game = 1,

    /// <summary>Flag for Player properties.</summary>
    Actor = 2,

    /// <summary>Combining the Flags for Game and Player properties.</summary>
    GameAndActor = Game | Actor
};
