/*
 * Marks where a game counter sits on screen, so effects can fly to it. Each shown point joins a
 * static set and leaves it on hide, and lookups search only that set for a point of a given
 * counter.
 */
using System.Collections.Generic;

using UnityEngine;
using Vellatix;

namespace Vellatix.Dirt {
	public class GUIViewGameResourcePoint : GUIView {
		[SerializeField]
		GameCounterInfo _gameResourceInfo;
		[SerializeField]
		Transform _point;

		/// <summary>
		/// Shared across all instances; it holds only points that are currently shown.
		/// </summary>
		static HashSet<GUIViewGameResourcePoint> _points = new HashSet<GUIViewGameResourcePoint>();
		
		public GameCounterInfo gameResourceInfo {
			get { return _gameResourceInfo; }
		}

		public Transform point {
			get { return _point; }
		}

		public static GUIViewGameResourcePoint GetPoint(GameCounterInfo info) {
			// Points with no transform are skipped. If several shown points share a counter, which
			// one is found depends on the set's order.
			return _points.FirstOrDefault(p => p._point != null && p.gameResourceInfo == info);
		}

		public static bool HasPoint(GameCounterInfo info) {
			return GetPoint(info) != null;
		}

		void Awake() {
			// With no point assigned, the object's own transform is the target.
			if (_point == null) {
				_point = transform;
			}
		}

		protected override void OnShow() {
			_points.Add(this);
		}

		protected override void OnHide() {
			_points.Remove(this);
		}
	}
}
