/*
 * Bike physics body with two wheels that takes stats from BikeData, per-update input and forced
 * braking; lastInput exposes the latest input.
 */
using UnityEngine;

namespace Vellatix.Dirt
{
	public interface IBikeDynamic
    {
        BikeDynamicInput lastInput { get; }

        Transform transform { get; }

        IBikeWheel frontWheel { get; }
        IBikeWheel rearWheel { get; }

		void CalculateStats (BikeData bikeData);
        void UpdateInput(BikeDynamicInput input);
        void ForceBrake(float force);
    }
}
