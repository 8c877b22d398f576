/*
 * A private copy of a material, owned by whoever created it and destroyed with Destroy.
 */
using UnityEngine;

namespace Vellatix
{
	public class MaterialInstanceData
	{
		public readonly Material material;

		public MaterialInstanceData(Material source)
		{
			material = Object.Instantiate(source);
		}

		public void Destroy()
		{
			Object.Destroy(material);
		}
	}
}
