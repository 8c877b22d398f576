/*
 * Shows a bound Texture in the UITexture on the same object. Unless _saveWidgetSize is set, the
 * widget is sized to the texture's pixel size, limited by the base class's minimum and maximum.
 * The widget's current texture serves as the last applied value, so an unchanged texture skips the
 * update.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace Vellatix.NGUI.Binding
{
    /// <summary>
    /// Data receiver UI texture.
    /// </summary>
    [AddComponentMenu("Data binding receivers/NGUI texture")]
    [RequireComponent(typeof(UITexture))]
    public class DataReceiverUITexture : DateReceiverUIBasicSprite
    {
        [SerializeField][PropertyDelegateSettings(typeof(IDataSource), typeof(Texture))]private PropertyDelegate _sourceProperty;
        [SerializeField]private bool _saveWidgetSize;
        
        UITexture _widget;
        /// <summary>
        /// Receiver prepared to receive data
        /// </summary>
        protected override bool Init()
        {
            _widget = GetComponent<UITexture>();
            return _widget != null && _sourceProperty.Initialize<Texture>();
        }

        /// <summary>
        /// Updates the receiver.
        /// </summary>
        protected override void OnUpdateReceiver ()
        {
            var tex = PropertyDelegateUtils.Get<Texture>(_sourceProperty);
            // Compares against the widget's own texture, so a texture that other code set on the
            // widget also counts as already applied.
            if (_widget.mainTexture == tex)
            {
                return;
            }
            _widget.mainTexture = tex;

            // A null texture clears the widget but leaves its size alone.
            if (! _saveWidgetSize && tex != null)
            {
				Vector2 baseSize = new Vector2(tex.width, tex.height);
                Vector2 ssize = ScaleSize(baseSize);
                _widget.width = Mathf.RoundToInt(ssize.x);
                _widget.height = Mathf.RoundToInt(ssize.y); 
            }
        }

        /// <summary>
        /// Creates data binding object.
        /// </summary>
        /// <returns>The data binding object.</returns>
        protected override IEnumerable<object> GetDataSources()
        {
            yield return _sourceProperty.GetTarget();
        }
    } 
}
