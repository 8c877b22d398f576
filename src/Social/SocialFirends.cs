/*
 * Social component with an InviteFriends hook that does nothing unless overridden.
 */
using UnityEngine;

namespace Vellatix.Social
{
	public class SocialFirends : SocialComponent
	{
		public virtual void InviteFriends()
		{
		}
	}
}
