/*
 * Analytics platform with no overrides, so its events reach the base class's empty senders.
 */
using Vellatix.Json;
using UnityEngine;

namespace Vellatix.Dirt.Analytics
{
	public class GowAnalyticsPlatform : AnalyticsPlatform
	{
	}
}
