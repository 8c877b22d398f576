/// <summary>
/// Option to define how a PhotonView will synchronize.
/// </summary>
/// <remarks>
/// Reducing what is synchronized by a PhotonView can save bandwidth and performance.
/// </remarks>
public enum ViewSynchronization
{
    /// <summary>Turns synchronization off. Note: In this case, it might also make sense to set the ViewID to 0 to not consume a view on the network.</summary>
    Off,

    /// <summary>Delta-compression synced via a reliable channel (non-time critical update). It's best to return "no change" from OnPhotonSerializeView() if nothing changes (to save traffic).</summary>
    ReliableDeltaCompressed,

    /// <summary>Every PhotonView will be synchronized as often as the OnPhotonSerializeView method is called. This is essentially the same as the previous method, but it _will_ send data even if nothing was changed in OnPhotonSerializeView.</summary>
    Unreliable,

    /// <summary>UnreliableOnChange PhotonViews will be serialized as often as the OnPhotonSerializeView method is called. However, if the data-stream is empty, the update will not be sent.</summary>
    UnreliableOnChange
}
