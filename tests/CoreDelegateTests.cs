/*
 * Checks that PropertyDelegate reads and writes a component's property in both directions and
 * converts between int and float, that a missing property yields the default and refuses TrySet
 * without throwing, and that an array of MessageDelegates forwards each Invoke argument to the
 * target method.
 */
using UnityEngine;
using Xunit;

namespace Vellatix.Tests
{
	public class CoreDelegateTests : CoreTestBase
	{
		[Fact]
		public void PropertyDelegateReadsAndWritesAndMessagesAreInvoked()
		{
			var target = new GameObject("Target").AddComponent<CoreTestBehaviour>();
			PropertyDelegate speed = PropertyDelegate.Create(target, "speed");

			speed.Set(2.5f);
			Assert.Equal(2.5f, target.speed);
			target.speed = 4f;
			Assert.Equal(4f, speed.Get<float>());

			MessageDelegate[] messages = { MessageDelegate.Create(target, "Add", 1) };
			// The two invokes pass 3 and 4 to Add, and their sum is the asserted 7.
			messages.Invoke(3);
			messages.Invoke(4);
			Assert.Equal(7, target.total);
		}

		[Fact]
		public void PropertyOfAnotherTypeIsConvertedAndMissingOneIsRefused()
		{
			var target = new GameObject("Target").AddComponent<CoreTestBehaviour>();
			target.speed = 4.2f;

			// Reading 4.2f as int gives 4, so the fraction is dropped.
			Assert.Equal(4, PropertyDelegate.Create(target, "speed").Get<int>());
			PropertyDelegate.Create(target, "speed").Set(7);
			Assert.Equal(7f, target.speed);

			PropertyDelegate missing = PropertyDelegate.Create(target, "nothing");
			Assert.Equal(-1f, missing.GetOrDefault(-1f));
			Assert.False(missing.TrySet(1f));
		}
	}
}
