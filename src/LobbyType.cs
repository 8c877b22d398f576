/// <summary>A lobby is a virtual space to group rooms. Used in PhotonNetwork.JoinLobby() or OpJoinLobby().</summary>
/// Lobbies keep track of their game/room list, which can be filtered and sorted.
/// In a lobby, clients will get updates on room list changes but not on
/// room property changes (to save traffic).
/// A client can only be in one lobby at a time, but each lobby has a name
/// and type. The client can be in the default lobby, which does not have a name.
/// Join any other lobby and the client will leave the previous one.
/// \ingroup publicApi
/// <see cref="PhotonNetwork.JoinLobby"/>
/// <see cref="PhotonNetwork.JoinOrCreateRoom"/>
public enum LobbyType : byte
{
    /// <summary>This lobby is the 'default lobby' and it is always 'available'. On connect, this is where you arrive.</summary>
    Default = 0,
    /// <summary>Matchmaking is based on properties. SQL syntax is available.</summary>
    SqlLobby = 2,
    /// <summary>Can be used by clients that want optimized Random Matchmaking.</summary>
    AsyncRandomLobby = 3,
}
