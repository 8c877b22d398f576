/*
 * Data source exposing an inspector-set int as a read-only value property.
 */
using UnityEngine;

namespace Vellatix.Binding
{
[AddComponentMenu("Data binding sources/Constant int")]
public class DataSourceConstantInt : DataSource
{
    [SerializeField]
    private int _value;

    public int value
    {
        get { return _value; }
    }
}
}
