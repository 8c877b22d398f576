// Stand-in for Photon PUN classic (PhotonView, PunRPC, PhotonMessageInfo, PhotonTargets, Photon.MonoBehaviour):
// a view component with its viewID; PhotonNetwork.RPC calls its [PunRPC] methods locally by name.
using System;

public class PhotonView : Photon.MonoBehaviour
{
	public int viewID { get; set; }
}

[AttributeUsage(AttributeTargets.Method)]
public class PunRPC : Attribute
{
}

public struct PhotonMessageInfo
{
	public readonly PhotonPlayer sender;

	public readonly double timestamp;

	public readonly PhotonView photonView;

	public PhotonMessageInfo(PhotonPlayer player, double timestamp, PhotonView view)
	{
		sender = player;
		this.timestamp = timestamp;
		photonView = view;
	}
}

public enum PhotonTargets
{
	All,
	Others,
	MasterClient,
	AllBuffered,
	OthersBuffered,
	AllViaServer,
	AllBufferedViaServer
}

namespace Photon
{
	public class MonoBehaviour : UnityEngine.MonoBehaviour
	{
	}
}
