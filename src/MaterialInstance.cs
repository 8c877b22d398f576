/*
 * Gives the renderer on the same object a material of its own, so changes to it (textures,
 * colors) do not reach other renderers sharing the original. The copy is made from the renderer's
 * current shared material when first asked for, again whenever that shared material has been
 * replaced, and is destroyed with the component.
 */
using UnityEngine;

namespace Vellatix
{
	public class MaterialInstance : MonoBehaviour
	{
		private MaterialInstanceData _data;

		public Material material
		{
			get
			{
				var target = GetComponent<Renderer>();
				if (target == null)
				{
					return _data != null ? _data.material : null;
				}

				if (_data == null || target.sharedMaterial != _data.material)
				{
					if (_data != null)
					{
						_data.Destroy();
					}
					_data = new MaterialInstanceData(target.sharedMaterial);
					target.sharedMaterial = _data.material;
				}
				return _data.material;
			}
		}

		private void OnDestroy()
		{
			if (_data != null)
			{
				_data.Destroy();
				_data = null;
			}
		}
	}
}
