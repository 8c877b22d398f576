/// <summary>
/// Ways a client enters a room: create, join, join random, or join or create.
/// </summary>
internal enum JoinType
{
    CreateRoom,
    JoinRoom,
    JoinRandomRoom,
    JoinOrCreateRoom
}
