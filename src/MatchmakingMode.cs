/// <summary>
/// Enum for MatchMaking.
/// </summary>
/// \ingroup publicApi
public enum MatchmakingMode : byte
{
    FillRoom,
    SerialMatching,
    RandomMatching,
}
