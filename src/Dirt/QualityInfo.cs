/*
 * Database item holding a quality key and a numeric id shown under an Auto inspector header.
 */
using UnityEngine;

namespace Vellatix.Dirt
{
	public class QualityInfo : DBItem
	{
		public string key;

		[Header("Auto")]
		public int    id;
	}
}
