/*
 * Tests of the Json helpers: a Hash parsed from text, written back with ToString and parsed again
 * keeps each value, and typed getters give the passed default for missing keys. MiniJSON returns
 * null for text that is cut off. The assembly attribute turns off parallel test runs for the whole
 * assembly, so tests that share static instances run one at a time.
 */
using System.Collections.Generic;
using Vellatix.Json;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Vellatix.Tests
{
	// Hash to text and back, typed getters with their defaults.
	public class JsonTests
	{
		[Fact]
		public void HashRoundTripsThroughTextAndTypedGettersFallBack()
		{
			var hash = Hash.FromString("{\"name\":\"rider\",\"count\":3,\"speed\":2.5,\"on\":true,\"list\":[1,2],\"child\":{\"x\":1}}");
			var again = Hash.FromString(hash.ToString());

			Assert.Equal("rider", again.GetString("name"));
			Assert.Equal(3, again.GetInt32("count"));
			Assert.Equal(2.5f, again.GetSingle("speed"));
			Assert.True(again.GetBool("on"));
			// Integers in a JSON list come back as long, so the list is read as long.
			Assert.Equal(new long[] { 1, 2 }, again.GetEnumerable<long>("list"));
			Assert.Equal(1, again.GetChild("child").GetInt32("x"));
			Assert.Equal(7, again.GetInt32("missing", 7));
			Assert.Equal("none", again.GetString("missing", "none"));
		}

		[Fact]
		public void BadTextGivesNoHash()
		{
			Assert.Null(MiniJSON.jsonDecode("{\"a\":"));
		}
	}
}
