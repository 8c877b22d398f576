/*
 * Database item for a purchasable avatar, exposing its prices and base name through IBuyable and
 * IUnique; index sets its sort order.
 */
namespace Vellatix.Dirt
{
	[DBTextureInfo, DBTexture("Icon")]
	public class AvatarInfo : DBItem, IBuyable, IUnique
	{
		PaymentData[] IBuyable.prices
		{
			get
			{
				return this.prices;
			}
		}

		string IUnique.name
		{
			get
			{
				return base.name;
			}
		}

		public int index;

		[NotNullField, DBItemMetaField]
		public PaymentData[] prices;

		[DBItemMetaField, NotNullField]
		public CurrencyRewardData[] exchangeRewards;
	}
}
