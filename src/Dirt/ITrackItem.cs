/*
 * Track item info gives a name and length; the placed item adds start and end offsets and its
 * Unity objects.
 */
using UnityEngine;

namespace Vellatix.Dirt
{
	public interface ITrackItemInfo
	{
		string itemName { get; }
		float length { get; }
	}

	public interface ITrackItem : ITrackItemInfo
	{
		Vector3 deltaStart { get; }
		Vector3 deltaEnd { get; }

		Transform transform { get; }
		GameObject gameObject { get; }
	}
}
