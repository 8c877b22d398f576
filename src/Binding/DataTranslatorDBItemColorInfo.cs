/*
 * Reads the ColorInfo stored under a configurable key on the bound item and exposes its color,
 * falling back to a default color when nothing loads.
 */
using UnityEngine;

namespace Vellatix.Binding
{
	[AddComponentMenu("Data binding translators/DBItem color info")]
	public class DataTranslatorDBItemColorInfo : DataTranslatorDBItemValue
	{
		[SerializeField]
		private string _key = "Color";
		[SerializeField]
		private Color _defaultColor = Color.white;

		public ColorInfo colorInfo { get { return DBUtils.Load<ColorInfo>(item, _key); } }
		public Color color { get { return colorInfo != null ? colorInfo.color : _defaultColor; } }
	}
}
