/*
 * Empty DBItem subtype that adds no fields or behaviour.
 */
using UnityEngine;

namespace Vellatix
{
	public class ItemColorInfo : DBItem
    {
    }
}
