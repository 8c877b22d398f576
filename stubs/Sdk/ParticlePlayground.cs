// Stand-in for Particle Playground (ParticlePlayground.PlaygroundParticlesC and its manipulators): a particle
// system component whose manipulators follow a transform; nothing is simulated or drawn.
using System.Collections.Generic;
using UnityEngine;

namespace ParticlePlayground
{
	public class PlaygroundParticlesC : MonoBehaviour
	{
		public List<ManipulatorObjectC> manipulators = new List<ManipulatorObjectC>();
	}

	[System.Serializable]
	public class ManipulatorObjectC
	{
		public PlaygroundTransformC transform = new PlaygroundTransformC();
	}

	[System.Serializable]
	public class PlaygroundTransformC
	{
		public Transform transform;

		public void SetFromTransform(Transform otherTransform)
		{
			transform = otherTransform;
		}
	}
}
