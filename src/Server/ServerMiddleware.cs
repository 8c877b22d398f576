/*
 * Base step for processing server commands before and after they run. PreProcess and PostProcess
 * report through a callback, and the defaults call it at once with the matching Immediate method's
 * result, true. Subclasses can override the callback form or only the immediate check; skip flags
 * default to false.
 */
using System;
using UnityEngine;

namespace Vellatix.Server
{
	public class ServerMiddleware : MonoBehaviour
	{
		#region Protected methods

		public virtual bool skipOnError { get { return false; } }
		public virtual bool skipOnTimeout { get { return false; } }

		public virtual void PreProcess( ServerCommand command, Action< bool > callback )
		{
			callback(PreProcessImmediate(command));
		}

		protected virtual bool PreProcessImmediate( ServerCommand command )
		{
			return true;
		}

		public virtual void PostProcess( ServerCommand command, Action< bool > callback )
		{
			callback(PostProcessImmediate(command));
		}

		protected virtual bool PostProcessImmediate( ServerCommand command )
		{
			return true;
		}

		#endregion
	}
}
