/*
 * Data source exposing an inspector-set string through the read-only text property.
 */
using UnityEngine;

namespace Vellatix.Binding
{
[AddComponentMenu("Data binding sources/Constant string")]
public class DataSourceConstantString : DataSource
{
    [SerializeField]
    private string _text;

    public string text
    {
        get { return _text; }
    }
}
}
