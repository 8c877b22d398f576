/*
 * Marks a transform and names a source in edit mode; in play mode the component removes itself in
 * Start, so it only lasts while editing.
 */
using UnityEngine;

namespace Vellatix.Dirt
{
	[ExecuteInEditMode]
    public class BikePointMirror : MonoBehaviour
    {
        public Transform source;

        void Start ()
        {
			if (Application.isPlaying) {
				Destroy (this);
			}
        }
    }
}
