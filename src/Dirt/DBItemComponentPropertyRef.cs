/*
 * Holds a database-item component property and exposes its current value for reading.
 */
using UnityEngine;

namespace Vellatix.Dirt
{
	public class DBItemComponentPropertyRef : MonoBehaviour
	{
		public DBItemComponentPropertyDelegate property;

		public object value { get { return PropertyDelegateUtils.Get<object>(property); } }
	}
}
