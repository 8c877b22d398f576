/*
 * Database entry with a link string and an integer index.
 */
using UnityEngine;

namespace Vellatix.Dirt
{
	public class OtherGameInfo : DBItem
	{
		public string link;
		public int index;
	}
}
