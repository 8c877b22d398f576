/*
 * Translates the bound DBItem into text looked up by _key through DBText. While this component is
 * enabled, it re-signals its data whenever DBText raises textChanged.
 */
using UnityEngine;
using Vellatix.Dirt;

namespace Vellatix.Binding
{
[AddComponentMenu("Data binding translators/DBItem text")]
public class DataTranslatorDBItemText : DataTranslatorDBItemValue
{
    [SerializeField]
    private string _key = "Title";

    public string text
    {
        get { return DBText.GetText(this.item, this._key); }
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
}
}
