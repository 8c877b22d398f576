using UnityEngine;
using Vellatix.Json;

namespace Vellatix
{	
	/// <summary>
    /// The game database class must be derived from DBItem.
    /// </summary>
    public class DBItem : ScriptableObject
    {
		[Header("Default from DB")]
		[SerializeField]
		private DBStore _store;
		
		public Hash settings
		{
			get
			{
				return Private.Registry.GetCurrent(this);
			}
		}
		
		public DBStore store
		{
			get
			{
				return _store;
			}
		}
    }
}
