/*
 * Marks an exhaust outlet on a bike. On Start it returns early under a muted bike. Given a
 * non-null exhaust prefab, it clones it, places the clone on this pipe and passes itself to the
 * clone's Init.
 */
namespace Vellatix.Dirt
{
	using UnityEngine;

	public class BikeExhaustPipe : MonoBehaviour {
	    private Transform _transform;

	    private void Awake() {
	        _transform = transform;
	    }

	    private void Start() {
	        var mute = GetComponentInParent<BikeMute>();
	        if (mute) {
	            return;
	        }
	        BikeExhaust exhaustPrefab = null;
	        if (exhaustPrefab == null) {
	            return;
	        }
	        var exhaust = ObjectUtils.Clone(exhaustPrefab);
	        TransformUtils.ResetPRS(exhaust.transform, transform);
	        exhaust.Init(this);
	    }
	}
}
