/*
 * Exposes a Texture2D loaded from the bound DBItem under _key, which defaults to "Icon". It is
 * loaded again on every read of texture.
 */
using UnityEngine;
using Vellatix.Dirt;

namespace Vellatix.Binding
{
[AddComponentMenu("Data binding translators/DBItem texture 2D")]
public class DataTranslatorDBItemTexture2D : DataTranslatorDBItemValue
{
    [SerializeField]
    private string _key = "Icon";

    public Texture2D texture
    {
        get { return this.item.Load<Texture2D>(this._key); }
    }
}
}
