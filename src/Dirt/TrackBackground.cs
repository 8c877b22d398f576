/*
 * Builds a background along a track once the track is ready: it sums the track items' lengths plus
 * bonusLength, picks random background items until that length is covered, and clones them as
 * children, replacing earlier ones. Subclasses supply the item pool and may prepare in Init. Both
 * a track ready at Awake and later trackReady events are handled.
 */
using System.Collections.Generic;

using UnityEngine;

namespace Vellatix.Dirt
{
	public abstract class TrackBackground : MonoBehaviour
	{
		public float bonusLength = 350.0f;
		private readonly List<ITrackItem> _generatedItems = new List<ITrackItem>();

		private void Awake()
		{
			Init();
			var track = FindObjectOfType<Track>();
			if (track != null && track.isReady)
			{
				UpdateBackground(track);
			}
		}

		protected virtual void Init()
		{
		}

		private void OnEnable()
		{
			Track.trackReady += UpdateBackground;
		}

		private void OnDisable()
		{
			Track.trackReady -= UpdateBackground;
		}

		private void UpdateBackground(Track track)
		{
			var trackLength = track.generatedItems.Sum(i => i.length) + bonusLength;
			var items = GenerateBackground(trackLength).ToArray();
			CreateBackground(items);
		}

		public IEnumerable<ITrackItem> GenerateBackground(float length)
		{
			// Zero-length items are dropped so each step shortens the remaining length.
			var items = GetBackgroundItems().Where(i => i.length > 0.0f).ToArray();
			var itemsQueue = items.ToRandomQueue();
			// Items are drawn without repeats until the shuffled queue empties, then the pool is
			// reshuffled; the last item may overshoot, so 500 to cover with 300-long items yields
			// two.
			while (length > 0)
			{
				if (itemsQueue.Count == 0)
				{
					itemsQueue = items.ToRandomQueue();
				}
				var item = itemsQueue.Dequeue();
				length -= item.length;
				yield return item;
			}
		}

		public abstract ITrackItem[] GetBackgroundItems();

		public void CreateBackground(ITrackItem[] items)
		{
			_generatedItems.ForEach(i => Destroy(i.gameObject));
			_generatedItems.Clear();
			foreach (var item in items)
			{
				var go = item.gameObject.Clone();
				var info = go.GetComponent<ITrackItem>();
				var tran = go.transform;
				go.name = item.itemName;
				tran.parent = transform;
				info.gameObject.ChangeActive(true);
				tran.rotation = item.transform.rotation;
				_generatedItems.Add(info);
			}
			TrackItemUtils.RepositionTrackItems(_generatedItems);
		}
	}
}
