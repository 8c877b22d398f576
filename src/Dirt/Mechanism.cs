/*
 * Base for one-shot scene mechanisms: Activate and Reset run their hooks only on a state change,
 * so repeated calls are no-ops.
 */
using UnityEngine;

namespace Vellatix.Dirt
{
	public abstract class Mechanism : MonoBehaviour
	{
		public void Activate()
		{
			if (!this._isActivated)
			{
				this.OnActivate();
				this._isActivated = true;
			}
		}

		public void Reset()
		{
			if (this._isActivated)
			{
				this.OnReset();
				this._isActivated = false;
			}
		}

		protected abstract void OnActivate();

		protected abstract void OnReset();

		private bool _isActivated;
	}
}
