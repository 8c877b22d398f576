/// <summary>The 3 types of servers the PUN client can connect to.</summary>
public enum ServerConnection
{
    /// <summary>The Master Server is the initial server, used for handling incoming clients, login and match-making.</summary>
    MasterServer,

    /// <summary>A game server runs the matches/rooms. It's set by the Master Server after match-making finished.</summary>
    GameServer,

    /// <summary>A Name Servers returns the correct address for a Region.</summary>
    NameServer
}
