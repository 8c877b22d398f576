/*
 * Shop category database item carrying a DBText attribute that names Title.
 */
using UnityEngine;

namespace Vellatix.Dirt
{
    [DBText("Title")]
    public class ShopCategoryInfo : DBItem
    {
    }
}
