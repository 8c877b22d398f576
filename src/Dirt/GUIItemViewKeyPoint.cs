/*
 * Pairs item views by key. Views marked source add themselves to a static list while enabled. On
 * each item update, a view looks in that list for a source with the same key and item. hasPoint is
 * true only for a view that is not a source and found such a partner, which gives the UI a
 * transform to link to.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Vellatix.Dirt
{
    public class GUIItemViewKeyPoint : GUIItemView
    {
        public bool source;
        public string key;

        /// <summary>
        /// Shared by every instance and holds only views that are enabled.
        /// </summary>
        private static List<GUIItemViewKeyPoint> _points = new List<GUIItemViewKeyPoint>();

		private GUIItemViewKeyPoint _point;

		public bool hasPoint
        {
			get { return !source && _point != null; }
        }

		public GUIItemViewKeyPoint keyPoint
        {
			get { return _point; }
        }

        public Transform keyPointTransform
        {
            get { return _point == null ? null : _point.transform; }
        }

        protected override void OnUpdateItem()
        {
            // The match is fixed here, so a source enabled later is found only at the next item
            // update.
            _point = FindPoint(item, key);
        }

        private void OnEnable()
        {
            _points.Add(this);
        }

        private void OnDisable()
        {
            _points.Remove(this);
        }

		public static GUIItemViewKeyPoint FindPoint(object item, string key)
		{
			return _points.FirstOrDefault(p => p.source && p.key == key && p.item == item);
		}
    }
}
