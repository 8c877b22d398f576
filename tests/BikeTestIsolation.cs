using System;
using System.Collections;
using System.Reflection;
using Vellatix.Dirt;
using Xunit.Sdk;

[assembly: Vellatix.Tests.BikeStaticsReset]

namespace Vellatix.Tests
{
	// The rider suit and style lists (RiderInfoUtils) are static caches of DB items, like those CoreTestBase
	// clears: dropped before every test, or a test would see the items of the DB of an earlier one.
	[AttributeUsage(AttributeTargets.Assembly)]
	public class BikeStaticsResetAttribute : BeforeAfterTestAttribute
	{
		public override void Before(MethodInfo methodUnderTest)
		{
			foreach (var name in new[] { "_suits", "_riderSuits", "_styles" })
			{
				var field = typeof(RiderInfoUtils).GetField(name, BindingFlags.Static | BindingFlags.NonPublic);
				if (field.GetValue(null) is IDictionary dictionary)
					dictionary.Clear();
				else
					field.SetValue(null, null);
			}
		}
	}
}
