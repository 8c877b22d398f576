/*
 * DBItem for settings storage; it counts as encrypted when cryptKey is non-empty and forwards Save
 * and Reset to the registry.
 */
using UnityEngine;
using Vellatix.Json;

namespace Vellatix
{
	public class DBStore : DBItem
    {
#pragma warning disable 0649
        public string cryptKey;
#pragma warning restore 0649

		public bool crypted
		{
			get
			{
				return !StringUtils.IsNullOrEmpty(cryptKey);
			}
		}

		public void Save()
		{
			Vellatix.Private.Registry.Save(this);
		}

		public void Reset()
		{
			Vellatix.Private.Registry.Reset(this);
		}
	}
}
