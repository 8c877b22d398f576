using UnityEngine;

namespace Vellatix
{
	/// <summary> Информация о цвете </summary>
	public class ColorInfo : ScriptableObject
	{
		/// <summary> Цвет </summary>
		public Color color = Color.white;
    }
}
