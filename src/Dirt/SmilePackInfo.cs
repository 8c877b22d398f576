/*
 * Buyable pack of smiles with an index and prices. It exposes its prices and its base name through
 * explicit IBuyable and IUnique implementations.
 */
using UnityEngine;

namespace Vellatix.Dirt
{
	[DBText("Title")]
	public class SmilePackInfo : DBItem, IBuyable, IUnique
	{
		public int                  index;

		[Header("Auto")]
		[NotNullField]
		public SmileInfo[]          smiles;

		[NotNullField]
		[DBItemMetaField]
		public PaymentData[]        prices;

		PaymentData[] IBuyable.     prices	{ get { return this.prices; } }
		string IUnique.             name	{ get { return base.name; } }
	}
}
