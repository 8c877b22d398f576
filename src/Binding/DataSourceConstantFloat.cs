/*
 * Data source exposing a float set in the inspector through a read-only value property.
 */
using UnityEngine;

namespace Vellatix.Binding
{
[AddComponentMenu("Data binding sources/Constant float")]
public class DataSourceConstantFloat : DataSource
{
    [SerializeField]
    private float _value;

    public float value
    {
        get { return _value; }
    }
}
}
