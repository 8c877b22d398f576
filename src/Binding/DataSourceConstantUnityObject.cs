/*
 * Data source exposing an inspector-assigned Unity object as a read-only value property.
 */
using UnityEngine;

namespace Vellatix.Binding
{
[AddComponentMenu("Data binding sources/Constant unity object")]
public class DataSourceConstantUnityObject : DataSource
{
    [SerializeField]
    private Object _value;

    public Object value
    {
        get { return _value; }
    }
}
}
