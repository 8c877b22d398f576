/*
 * Formats the DBItem's text for _key with values from any number of bound argument properties.
 * HasChanges always returns true, so every PrepareData marks the data changed and the arguments
 * are read again. DBText's textChanged also re-signals while enabled, and each argument's target
 * is added to the data sources.
 */
using UnityEngine;
using Vellatix.Dirt;

namespace Vellatix.Binding
{
[AddComponentMenu("Data binding translators/DBItem text with args")]
public class DataTranslatorDBItemTextWithArgs : DataTranslatorDBItemValue
{
	[SerializeField, PropertyDelegateSettings(typeof(IDataSource), typeof(object))]
	private PropertyDelegate[] _argsProperties;
	[SerializeField]
	private string _key = "Title";

	public string text
	{
		get
		{
		    object[] args = this._argsProperties.Select(p => p.Get<object>()).ToArray();
			// Example: a text of "Level {0}" with one argument of 5 gives "Level 5". A placeholder
			// index beyond the argument count makes string.Format throw.
			return string.Format(DBText.GetText(this.item, this._key), args);
		}
	}

	protected override bool Init()
	{
        return base.Init() && this._argsProperties.All(p => p.Initialize<object>());
	}

    protected override bool HasChanges()
    {
        return true;
    }

	protected override void OnEnable()
	{
		base.OnEnable();
		DBText.textChanged += this.OnDataChanged;
	}

	protected override void OnDisable()
	{
		base.OnDisable();
		DBText.textChanged -= this.OnDataChanged;
	}

    protected override System.Collections.Generic.IEnumerable<object> GetDataSources()
    {
        foreach (var source in base.GetDataSources())
            yield return source;
        foreach(var property in this._argsProperties)
            yield return property.GetTarget();
    }
}
}
