/*
 * Writes one text entry per database item of type TItem that passes CanGetItemText, keyed by that
 * item and textKey. LoadText stores GetItemText in the shared dictionary, passing this module's
 * own Title as format when requiredFormat is true, else "{0}"; in the first case the Title key is
 * listed as required.
 */
using System.Collections.Generic;

namespace Vellatix.Dirt.Text
{
	public abstract class DBItemKeyLocalizationModule<TItem> : CustomLocalizationModule where TItem : class
	{
		public string textKey;

		public virtual bool requiredFormat
		{
			get
			{
				return true;
			}
		}

		public override IEnumerable<string> GetRequiredKeys()
		{
			if (requiredFormat)
			{
				yield return
					DBText.GetTextKey(this.GetDBItem(), "Title");
			}
		}

		public string GetTextKey(TItem item)
		{
			// The as cast yields null for a TItem that is not a DBItem.
			return DBText.GetTextKey(item as DBItem, textKey);
		}

		public override IEnumerable<string> GetDynamicKeys()
		{
			foreach (var item in DB.GetItems().SelectOfType<TItem>())
			{
				if (CanGetItemText(item))
				{
					yield return GetTextKey(item);
				}
			}
		}

		public override void LoadText(Dictionary<string, string> text)
		{
			var format = requiredFormat ? this.GetDBItem().GetTitle() : "{0}";
			foreach (var item in DB.GetItems().SelectOfType<TItem>())
			{
				if (CanGetItemText(item))
				{
					text[GetTextKey(item)] = GetItemText(item, format);
				}
			}
		}

		protected abstract string GetItemText(TItem item, string format);

		protected virtual bool CanGetItemText(TItem item)
		{
			return true;
		}
	}
}
