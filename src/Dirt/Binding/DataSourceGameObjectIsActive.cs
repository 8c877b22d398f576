/*
 * Signals a data change each time the component is enabled or disabled, so bindings refresh on
 * activation changes.
 */
using Vellatix.Binding;

namespace Vellatix.Dirt.Binding
{
	public class DataSourceGameObjectIsActive : DataSource
	{
		private void OnEnable()
		{
			OnDataChanged();
		}

		private void OnDisable()
		{
			OnDataChanged();
		}
	}
}
