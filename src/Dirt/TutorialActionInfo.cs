/*
 * DB config for a tutorial action. By default it may run once.
 */
using UnityEngine;
using Vellatix;
using Vellatix.Json;

namespace Vellatix.Dirt
{
    public class TutorialActionInfo : DBItem
    {
        public int maxUsageCount = 1;
    }
}
