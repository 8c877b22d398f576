/*
 * Singleton root of the hangar scene. It gathers all child HangarPoints once on Awake. It rebuilds
 * the rider and bike displays on Start and on every login or logout, but only while the server
 * profile is logged in.
 */
using System.Collections.ObjectModel;
using UnityEngine;

namespace Vellatix.Dirt
{
	public class HangarMenu : MonoBehaviour
	{
		public static HangarMenu instance { get; private set; }

		public HangarMenuCamera camera;
		public RiderMenu riderMenu;
		public BikeMenu bikeMenu;
		public HangarMenuPoint[] mainMenuPoints;

		HangarPoint[] _points;
		public ReadOnlyCollection<HangarPoint> points { get { return _points.AsReadOnly(); } }

		void Awake()
		{
			instance = this;
			_points = GetComponentsInChildren<HangarPoint>();
			// The key is the negated x, so with an ascending sort the points run from largest x to
			// smallest.
			mainMenuPoints.Sort (p => -p.menuPoint.position.x);
		}

		void Start()
		{
			RecreateUnit();
		}

		void OnEnable()
		{
			ServerProfile.loggedIn += RecreateUnit;
			ServerProfile.loggedOut += RecreateUnit;
		}

		void OnDisable()
		{
			ServerProfile.loggedIn -= RecreateUnit;
			ServerProfile.loggedOut -= RecreateUnit;
		}

		void RecreateUnit()
		{
			var isLoggedIn = AppModules.GetInstance<ServerProfile>().isLoggedIn;
			if(isLoggedIn)
			{
				riderMenu.Reset();
				bikeMenu.ResetBikeData();
				bikeMenu.RecreateCurrentBike();
			}
		}
	}
}
