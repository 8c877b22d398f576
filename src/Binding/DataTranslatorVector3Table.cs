/*
 * Vector3 form of the table translator: outputs the first active state's vector, otherwise the
 * default vector.
 */
using System;

using UnityEngine;

namespace Vellatix.Binding
{
	[Serializable]
	public class TableVector3State : TableValueState<Vector3>
	{

	}


	[AddComponentMenu("Data binding translators/Vector3 table")]
	public class DataTranslatorVector3Table : DataTranslatorTable<Vector3, TableVector3State>
	{

	}
}
