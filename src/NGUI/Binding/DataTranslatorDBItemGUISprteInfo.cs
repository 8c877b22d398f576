/*
 * Loads the GUISpriteInfo stored under a configurable key on the bound item each time the sprite
 * info is read.
 */
using Vellatix.Binding;

using UnityEngine;

namespace Vellatix.NGUI.Binding
{
	[AddComponentMenu("Data binding translators/DBItem sprite info")]
	public class DataTranslatorDBItemGUISprteInfo : DataTranslatorDBItemValue
	{
		[SerializeField]
		private string _key = "Sprite";

		public GUISpriteInfo spriteInfo { get { return DBUtils.Load<GUISpriteInfo>(item, _key); } }
	}
}
