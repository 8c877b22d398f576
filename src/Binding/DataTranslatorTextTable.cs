/*
 * String form of the table translator: outputs the first active state's text, otherwise the
 * default text.
 */
using System;

using UnityEngine;

namespace Vellatix.Binding
{
	[Serializable]
	public class TableTextState : TableValueState<string>
	{

	}

	[AddComponentMenu("Data binding translators/Text table")]
	public class DataTranslatorTextTable : DataTranslatorTable<string, TableTextState>
	{

	}
}
