/*
 * Keeps every enabled button in a static list under a key formatted from bound string properties,
 * so other code can click buttons by key. The key is rebuilt on each receiver update and cleared
 * on disable.
 */
using System.Collections.Generic;
using Vellatix.Binding;

namespace Vellatix.Dirt
{
	public class GUIButtonInstance : DataReceiver
	{
		[PropertyDelegateSettings(typeof(IDataSource), typeof(string))]
		public PropertyDelegate[] keyProperties;

		public MessageDelegate[] messages;

		public string keyFormat = "{0}";
		private string _key;

		protected override bool Init()
		{
			return keyProperties.All(i => i.Initialize<string>());
		}

		protected override IEnumerable<object> GetDataSources()
		{
			return keyProperties.Select(i => i.GetTarget());
		}

		protected override void OnUpdateReceiver()
		{
			_key = string.Format(keyFormat, keyProperties.SelectArray(i => i.GetValue<string>()));
		}

		public void UseClick()
		{
			messages.Invoke();
		}

		protected override void OnEnable()
		{
			base.OnEnable();
			StaticItemsUtils.AddToItems(this);
		}

		protected override void OnDisable()
		{
			// With the key cleared, this button no longer matches any key until its receiver
			// updates again.
			_key = null;
			base.OnDisable();
			StaticItemsUtils.RemoveFromItems(this);
		}

		/// <summary>
		/// Walks the registered buttons in list order and clicks each one whose key equals key,
		/// stopping once limit clicks are made, then returns the count. For example, with three
		/// matches and limit 1, only the first is clicked and the result is 1. A limit of 0 or less
		/// clicks nothing.
		/// </summary>
		public static int InvokeButtons(string key, int limit)
		{
			var counter = 0;
			foreach (var button in StaticItems<GUIButtonInstance>.items)
			{
				if (counter >= limit)
				{
					break;
				}
				if (button._key == key)
				{
					button.UseClick();
					counter++;
				}
			}
			return counter;
		}
	}
}
