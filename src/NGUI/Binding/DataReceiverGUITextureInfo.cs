/*
 * Applies a bound texture description to the UITexture on the same object. The named entry is
 * looked up in the description's atlas, its texture is loaded from Resources by path and assigned,
 * and the widget is optionally padded and resized. A value equal to the last one applied is
 * skipped. A missing value, atlas or entry logs an error through Clear and removes the texture.
 * With _usePadding, the UV rectangle is widened so the padding shows as a border, and the object's
 * scale is set from the entry.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Vellatix.NGUI.Binding
{
    /// <summary>
    /// Data receiver GUI texture info.
    /// </summary>
    [AddComponentMenu("Data binding receivers/NGUI texture info")]
    [RequireComponent(typeof(UITexture))]
    public class DataReceiverGUITextureInfo : DateReceiverUIBasicSprite 
    {
        [SerializeField][PropertyDelegateSettings(typeof(IDataSource), typeof(GUITextureInfo))]private PropertyDelegate _sourceProperty;
        [SerializeField]private bool _saveWidgetSize;
        [SerializeField]private bool _usePadding;

        UITexture _widget;
        Vector2 _defaultPosition;
        GUITextureInfo _currentValue;
        /// <summary>
        /// Receiver prepared to receive data
        /// </summary>
        protected override bool Init()
        {
            _defaultPosition = transform.localPosition;
            _widget = GetComponent<UITexture>();
            return _widget != null && _sourceProperty.Initialize<GUITextureInfo>();
        }

        /// <summary>
        /// Updates the receiver.
        /// </summary>
        protected override void OnUpdateReceiver ()
        {
            var textureInfo = PropertyDelegateUtils.Get<GUITextureInfo>(_sourceProperty);
            if (_currentValue == textureInfo)
            {
                return;
            }
            // Recorded before validation, so an invalid value is reported once until the bound
            // value changes.
            _currentValue = textureInfo;

            if (textureInfo == null)
            {
                Clear("No GUITextureInfo");                
                return;
            }
            var atlas = textureInfo.atlas;
            if (atlas == null)
            {
                Clear("No atlas");                
                return;
            }
			var name = textureInfo.textureName;
			// When names repeat, the first entry with a matching name is used.
			var sprite = atlas.textures.FirstOrDefault(t=>t.name == name);
            if (sprite == null)
            {
                Clear("Unkown texture " + name);                
                return;
            }

			// Resources.Load returns null when nothing exists at the path, which leaves the widget
			// without a texture.
			var tex = Resources.Load<Texture>(sprite.path);
			_widget.mainTexture = tex;
			Vector2 baseSize = new Vector2(sprite.width, sprite.height);
			if (_usePadding)
            {
				Rect uvRect = new Rect();
				// The UV rectangle extends past 0..1 by the padding's share of the image. Example:
				// a width of 100 with 10 padding on the left and right gives x -0.1 and width 1.2,
				// so the image fills the middle and the widget becomes 120 wide.
				uvRect.x = -sprite.paddingLeft / baseSize.x;
				uvRect.width = 1 + (sprite.paddingLeft + sprite.paddingRight) / baseSize.x;
				uvRect.y = -sprite.paddingBottom / baseSize.y;
				uvRect.height = 1 + (sprite.paddingBottom + sprite.paddingTop) / baseSize.y;
				_widget.uvRect = uvRect;		
				baseSize.x += sprite.paddingLeft;
				baseSize.x += sprite.paddingRight;
				baseSize.y += sprite.paddingBottom;
				baseSize.y += sprite.paddingTop;
				// Scale is set only on the padding path; without padding, the object's scale is
				// left as it is.
				transform.localScale =  Vector3.one * sprite.scale;             
            } 
            if (! _saveWidgetSize)
            {
                Vector2 ssize = ScaleSize(baseSize);
                _widget.width = Mathf.RoundToInt(ssize.x);
                _widget.height = Mathf.RoundToInt(ssize.y); 
            }
        }

		/// <summary>
		/// Logs the reason and removes the texture; the widget's size is left unchanged.
		/// </summary>
		void Clear(string error)
		{
			Debug.LogError(error, this);
			_widget.mainTexture = null;		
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
