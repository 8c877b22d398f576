/*
 * Gates a linked action on the RateUs module: it may start only while canAskNow holds, and GetLink
 * hands out targetAcion.
 */
using UnityEngine;

namespace Vellatix.Dirt.Actions
{
	public class AppActionRateUs : AppActionLinkBase
	{
		public AppAction targetAcion;

		public RateUs rateUs
		{ get { return AppModules.GetInstance<RateUs>(); } }
				
		public override bool canStart
		{ get { return rateUs.canAskNow; } }
		
		public override AppAction GetLink()
		{ return targetAcion; }
		
		protected override void OnLinkFinish()
		{
			// Counts one more ask and stamps the current session, which moves canAskNow on to the
			// next gap in sessionsToAks.
			rateUs.MarkAsAked();
		}
	}
}
