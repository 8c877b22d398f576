/*
 * Multiplies a bound Color component by component with multiplyColor and exposes the product. A
 * change is flagged only when the product differs from the cached one.
 */
using UnityEngine;

namespace Vellatix.Binding
{
public class DataTranslatorMultiplyColor : DataTranslator
{
    public Color multiplyColor;
    [PropertyDelegateSettings(typeof(IDataSource), typeof(Color))]
    public PropertyDelegate colorProperty;
    private Color _color;

    public Color color
    {
        get { return this._color; }
    }

    protected override bool Init()
    {
        return this.colorProperty.Initialize<Color>();
    }

    protected override System.Collections.Generic.IEnumerable<object> GetDataSources()
    {
        yield return this.colorProperty.GetTarget();
    }

    protected override void PrepareData(ref bool changed)
    {
        // Example: (1, 0.5, 1, 1) times (0.5, 0.5, 0.5, 1) gives (0.5, 0.25, 0.5, 1). The cache
        // starts at all zeros, so an all-zero product on the first pass flags no change.
        var color = this.colorProperty.Get<Color>() * this.multiplyColor;
        if (color != this._color)
        {
            this._color = color;
            changed = true;
        }
    }
}
}
