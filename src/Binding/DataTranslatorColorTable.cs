/*
 * Color form of the table translator: outputs the color of the first active state, otherwise the
 * default color.
 */
using System;

using UnityEngine;

namespace Vellatix.Binding
{
	[Serializable]
	public class TableColorState : TableValueState<Color>
	{

	}
	[AddComponentMenu("Data binding translators/Color table")]
	public class DataTranslatorColorTable : DataTranslatorTable<Color, TableColorState>
	{

	}
}
