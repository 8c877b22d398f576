/*
 * Item view showing a clan's level and experience, with progress toward the next level as a
 * fraction from 0 to 1.
 */
namespace Vellatix.Dirt.Views
{
    using UnityEngine;

    public class GUIItemViewIClanDataLevel : GUIItemView
    {
        public IClanDataLevel clanData
        {
            get
            {
                return this.GetItem<IClanDataLevel>();
            }
        }

        public int level
        {
            get
            {
                return this.clanData.level;
            }
        }

        public int exp
        {
            get
            {
                return this.clanData.exp;
            }
        }

        public int nextLevelExp
        {
            get
            {
                return this.clanData.nextLevelExp;
            }
        }

        public float nextLevelProgress
        {
            get
            {
                // InverseLerp clamps to the range 0 to 1 and returns 0 when nextLevelExp is 0. An
                // exp of 150 out of 600 gives 0.25, and exp above nextLevelExp gives 1.
                return Mathf.InverseLerp(0f, this.nextLevelExp, this.exp);
            }
        }
    }
}
