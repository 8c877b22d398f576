/*
 * DB item with no members of its own. Its instances serve as the keys of the input state's slots.
 */
using UnityEngine;

namespace Vellatix.Dirt
{
    public class RideInputKeyInfo : DBItem
    {
    }
}
