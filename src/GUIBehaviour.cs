/*
 * Base for GUI components that act as data sources. Each keeps its own receiver list and pushes an
 * update to it when told to.
 */
namespace Vellatix
{
	using UnityEngine;

	public abstract class GUIBehaviour : MonoBehaviour, IDataSource
	{
		private readonly DataEventReceivers _receivers = new DataEventReceivers();

		#region SourceHolder

		public virtual bool sourceEnabled {  get { return false; } }

		DataEventReceivers IDataSource.receivers {  get { return _receivers; } }

		#endregion
		
		protected virtual void OnBehaviourUpdated()
		{
			this.UpdateReceivers();
		}
	}
}
