/*
 * A ScriptableObject asset that holds one serialized string array, appInit.
 */
using UnityEngine;

namespace Vellatix.Dirt
{
	public class AppCustomText : ScriptableObject
	{
		[NotNullField]public string[] appInit;
	}
}
