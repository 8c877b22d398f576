/*
 * Action with an empty start hook, so starting it has no effect of its own.
 */
using UnityEngine;

namespace Vellatix.Dirt
{
	public class EmptyAction : AppAction
	{
		protected override void OnStartAction()
		{
		}
	}
}
