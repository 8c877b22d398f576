/// <summary>
/// Options how the ownership of a PhotonView can change.
/// </summary>
public enum OwnershipOption
{
    Fixed,
    Takeover,
    Request
}
