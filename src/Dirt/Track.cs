/*
 * Builds a track from item names. Each name is resolved by the subclass through GetTrackItem, the
 * item is cloned under this transform, and the iterator yields after each one. Once all items
 * exist they are repositioned together, isReady turns true and trackReady is raised. Starting a
 * build destroys the previously generated items and keeps isReady false until the build finishes.
 */
namespace Vellatix.Dirt
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.Linq;
	using UnityEngine;

	public abstract class Track : MonoBehaviour
	{
		public static event Action<Track> trackReady;

		public float[] playerLines;

		#region Props

		private bool _isReady;
		private readonly List<ITrackItem> _generatedItems = new List<ITrackItem>();

		public bool isReady { get { return _isReady; } }
		public IEnumerable<ITrackItem> generatedItems { get { return _generatedItems.AsReadOnly(); } }

		#endregion

		public IEnumerable<string> ParseTrack(string str)
		{
			// Split keeps empty entries: "a||b" gives "a", "", "b", and the empty name is looked
			// up like any other.
			foreach (string itemName in str.Split('|'))
			{
				yield return itemName;
			}
		}

		public CustomYieldInstruction CreateTrack(string str, bool immediate)
		{
			// ToList runs the lazy iterator once, so the name list is fixed before the build
			// starts.
			List<string> items = ParseTrack(str).ToList();
			return CreateTrack(items, immediate);
		}

		public CustomYieldInstruction CreateTrack(IList<string> items, bool immediate)
		{
			// Wraps the iterator below in an AsyncJobLoop driven by this component and hands it
			// back as a yield instruction.
			return new AsyncJobLoop<object>(this, CreateTrack(items), immediate).AsYieldInstruction(true);
		}

		private IEnumerator CreateTrack(IList<string> items)
		{
			_isReady = false;

			// Unity's Destroy is deferred to the end of the frame, so the old objects linger
			// briefly while the list is cleared at once.
			_generatedItems.ForEach(i => Destroy(i.gameObject));
			_generatedItems.Clear();

			foreach (string itemName in items)
			{
				ITrackItem trackItemSource = GetTrackItem(itemName);
				if (trackItemSource == null)
				{
					// An unknown name is logged and skipped, so the track is shorter by one item
					// rather than failing.
					Debug.LogWarning("Unknown item " + itemName);
					continue;
				}

				GameObject itemGO = trackItemSource.gameObject.Clone();
				ITrackItem item = itemGO.GetComponent<ITrackItem>();
				Transform itemTransform = itemGO.transform;
				// The clone is named after the item's itemName, which can differ from the lookup
				// string.
				itemGO.name = trackItemSource.itemName;
				itemTransform.parent = transform;
				itemGO.ChangeActive(true);
				// Only the rotation is copied from the source; the position is left to
				// RepositionTrackItems.
				itemTransform.rotation = trackItemSource.transform.rotation;

				_generatedItems.Add(item);
				yield return 0;
			}

			// Repositioning runs once, after every item has been created, and gets them all
			// together in order.
			TrackItemUtils.RepositionTrackItems(_generatedItems);

			_isReady = true;

			// The event fires only after _isReady is set, so listeners see a finished track.
			CommonUtils.SafeInvoke(trackReady, this);
		}

		protected abstract ITrackItem GetTrackItem(string trackItemName);

		public abstract IList<ITrackItemInfo> LoadTrackStarts();
		public abstract IList<ITrackItemInfo> LoadTrackItems();
		public abstract IList<ITrackItemInfo> LoadTrackFinishes();
	}
}
