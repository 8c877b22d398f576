/*
 * Builds and shows the menu's copy of the profile's current bike. Whenever the profile reports a
 * bike change, ResetBikeData copies the profile's parts into a new BikeData, and
 * RecreateCurrentBike then rebuilds the bike from it under bikePoint. The static bikeChanged event
 * fires after each rebuild and whenever showFullStats actually changes.
 */
using UnityEngine;
using System;

namespace Vellatix.Dirt
{
    public class BikeMenu : MonoBehaviour
    {
		public enum BikePositionMode
		{Wheels, Engine}

		public static event Action bikeChanged;
		/// <summary>
		/// Assigned in Awake; if several menus exist, the last one to wake is kept.
		/// </summary>
		public static BikeMenu instance { get; private set; }

		public BikeData bikeData { get { return _bikeData; } }
		public bool showFullStats
		{
			get{ return _showFullStats;}
			set{ 
				// The event fires only on a real change, so setting the same value twice raises
				// nothing.
				if (_showFullStats != value) {
					_showFullStats = value;

					CommonUtils.SafeInvoke (bikeChanged);
				}
			}
		}
		public BikePositionMode positionMode;
		public Transform		bikePoint;

		GameObject		_currentBike;
		BikeData		_bikeData;
	    bool            _showFullStats;

        void Awake()
        {
            instance = this;
        }

		void Start ()
		{
			// When not logged in, no bike is built until ProfileBike raises its change event.
			if (AppModules.GetInstance<ServerProfile> ().isLoggedIn) {
				OnProfileBikeChanged ();
			}
		}
		void OnEnable ()
		{
			ProfileBike.bikeChanged += OnProfileBikeChanged;
		}

		void OnDisable ()
		{
			ProfileBike.bikeChanged -= OnProfileBikeChanged;
		}

		void OnProfileBikeChanged ()
		{
			ResetBikeData ();
			// The order matters, because RecreateCurrentBike builds from the _bikeData that
			// ResetBikeData has just filled.
			RecreateCurrentBike ();
		}
		
		public void ResetBikeData ()
		{
			_bikeData = new BikeData ();

			BikeData data = AppModules.GetInstance<ProfileBike>().currentBikeData;
			// The parts go into a fresh list, so adding or removing parts here leaves the
			// profile's own list unchanged.
			data.parts.ForEach (_bikeData.parts.Add);
		}

		public void RecreateCurrentBike ()
		{
			if (_currentBike != null) {
				// Unity's Destroy takes effect at the end of the frame, so the old bike still
				// exists during this frame.
				Destroy (_currentBike);
			}

			_currentBike = new GameObject ("CurrentBike");
			TransformUtils.ResetPRS (_currentBike.transform, bikePoint);

			var builder = _currentBike.AddComponent<BikeConstructor> ();
			builder.Reconstruct (_bikeData);

			// The clone takes bikePoint's layer so that it is drawn by whatever renders that
			// point.
			var layer = bikePoint.gameObject.layer;
			GameObjectUtils.SetChildrenLayer (_currentBike, layer);

			ResetBikePlacement ();

			CommonUtils.SafeInvoke (bikeChanged);
		}

		public void ResetBikePlacement ()
		{
			// This needs _currentBike to exist, so it is only safe after RecreateCurrentBike has
			// run.
			switch (positionMode) {
			case BikePositionMode.Wheels:
				BikeUtils.ResetBikeLocalPositionByWheels (_currentBike.transform);
				break;
			case BikePositionMode.Engine:
				BikeUtils.ResetBikeLocalPositionByEngine (_currentBike.transform);
				break;
			}
		}

		public void SaveCurrentBike ()
		{
			// This saves through the profile module and does not pass this menu's _bikeData.
			AppModules.GetInstance<ProfileBike> ().SaveCurrentBike ();
		}
    }
}
