/*
 * Database entry for a social menu item, naming the platform and the function code that
 * SocialMenu.InvokeMenuElement calls.
 */
using UnityEngine;

using Vellatix.Social;
using Vellatix.NGUI;

namespace Vellatix.Dirt
{
	[DBSprite]
	[DBText("Title")]
	public class SocialMenuElementInfo : DBItem
	{
		public bool enabled = true;
		public bool alwaysAvailable;
		public int priority;
		public SocialPlatformInfo platform;
		public string functionCode;
	}
}
