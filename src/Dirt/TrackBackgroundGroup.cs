/*
 * Track item whose start and end offsets and length come from its TrackModel and whose name is the
 * game object's name; it exposes itself through the ITrackItem transform and gameObject members.
 */
using UnityEngine;

namespace Vellatix.Dirt
{
	public class TrackBackgroundGroup : MonoBehaviour, ITrackItem
	{
		public TrackModel model;

		public Vector3 deltaStart
		{
			get
			{
				return model.deltaStart;
			}
		}

		public Vector3 deltaEnd
		{
			get
			{
				return model.deltaEnd;
			}
		}

		public float length
		{
			get
			{
				return model.length;
			}
		}

		public string itemName
		{
			get
			{
				return name;
			}
		}

		Transform ITrackItem.transform
		{
			get
			{
				return transform;
			}
		}

		GameObject ITrackItem.gameObject
		{
			get
			{
				return gameObject;
			}
		}
	}
}
