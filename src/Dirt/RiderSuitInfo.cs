using UnityEngine;

namespace Vellatix.Dirt
{
	/// <summary>
	/// Buyable, unique database item for a rider suit; its explicit interface members expose the
	/// prices array and the base item name.
	/// </summary>
	public class RiderSuitInfo : DBItem, IBuyable, IUnique
	{
		[DBItemMetaField]
	  public bool enabled;

		#region Auto fields

		[DBItemMetaField, Header("Auto")]
		public int index;

		[DBItemMetaField]
		public RiderInfo rider;

		[DBItemMetaField, NotNullField]
    public PaymentData[] prices;

    PaymentData[] IBuyable.prices
    {
      get { return prices; }
    }

    string IUnique.name
    {
      get { return base.name; }
    }

    #endregion
  }
}
