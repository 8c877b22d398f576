/*
 * Loads the GUITextureInfo stored under a configurable key on the bound item each time the texture
 * info is read.
 */
using Vellatix.Binding;

using UnityEngine;

namespace Vellatix.NGUI.Binding
{
	[AddComponentMenu("Data binding translators/DBItem texture info")]
	public class DataTranslatorDBItemGUITextureInfo : DataTranslatorDBItemValue
	{
		[SerializeField]
		private string _key = "Icon";

		public GUITextureInfo textureInfo { get { return DBUtils.Load<GUITextureInfo>(item, _key); } }
	}
}
