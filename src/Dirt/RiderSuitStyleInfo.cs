/*
 * A DB item describing one style of a rider suit. It holds the style's sort index, its owning suit
 * and its prices, and exposes the prices and name through explicit IBuyable and IUnique
 * implementations.
 */
using UnityEngine;

namespace Vellatix.Dirt {
    [DBScriptableObject("Obj", typeof(ObjectRefInfo))]
    public class RiderSuitStyleInfo : DBItem, IBuyable, IUnique {
        [Header("Auto")]

        [DBItemMetaField]
        public int index;

        [NotNullField]
        [DBItemMetaField]
        public RiderSuitInfo suit;

        [NotNullField]
        [DBItemMetaField]
        public PaymentData[] prices;

 
        // PROPERTIES ------------------------------------------------------------------------------
        PaymentData[] IBuyable.prices {
            get { return prices; }
        }

        string IUnique.name {
            get { return name; }
        }
    }
}
