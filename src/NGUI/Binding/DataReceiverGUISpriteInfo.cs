/*
 * Applies a bound sprite description, made of an atlas and a sprite name, to the UISprite on the
 * same object, and can resize the widget to fit the sprite. An update is skipped while the bound
 * value equals the last one applied. Otherwise the atlas and sprite name are set. Unless
 * _saveWidgetSize is on, the sprite's size, optionally with its padding, goes through ScaleSize
 * from the base class and is rounded into the widget's width and height.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace Vellatix.NGUI.Binding
{
	/// <summary>
	/// Data reciver GUI sprite info.
	/// </summary>
	[AddComponentMenu("Data binding receivers/NGUI sprite info")]
	[RequireComponent(typeof(UISprite))]
	public class DataReceiverGUISpriteInfo : DateReceiverUIBasicSprite 
	{
        [SerializeField][PropertyDelegateSettings(typeof(IDataSource), typeof(GUISpriteInfo))]private PropertyDelegate _sourceProperty;
        /// <summary>
        /// When true, the widget keeps its current width and height.
        /// </summary>
        [SerializeField]private bool _saveWidgetSize;
        /// <summary>
        /// When true, the padding on all four sides is added to the sprite size before scaling.
        /// </summary>
        [SerializeField]private bool _usePadding;
		private UISprite _sprite;
        GUISpriteInfo _currentValue;
        /// <summary>
        /// Receiver prepared to receive data
        /// </summary>
        protected override bool Init()
        {
            _sprite = GetComponent<UISprite>();
            return _sprite != null && _sourceProperty.Initialize<GUISpriteInfo>();
        }

        /// <summary>
        /// Updates the receiver.
        /// </summary>
        protected override void OnUpdateReceiver ()
        {
            var spriteInfo = PropertyDelegateUtils.Get<GUISpriteInfo>(_sourceProperty);
            if (_currentValue == spriteInfo)
            {
                return;
            }
            // Stored before the checks below, so a null value logs its warning once rather than on
            // every update.
            _currentValue = spriteInfo;

            if (spriteInfo == null)
            {
				Debug.LogWarning("No GUISpriteInfo", this);
                return;
            }
            if (_sprite == null)
            {
				Debug.LogError("No UISprite", this);
                return;
            }
            var atlas = spriteInfo.atlas;
            if (atlas == null)
            {
				Debug.LogWarning("No atlas in GUISpriteInfo", this);
                return;
            }
			var sprite = atlas.GetSprite(spriteInfo.spriteName);
            if (sprite == null)
            {
				Debug.LogWarning("Sprite not found in atlas: " + spriteInfo.spriteName, this);
                return;
            }
            _sprite.atlas = atlas;
            // The name is taken from the atlas entry found above, so the atlas and the name come
            // from the same lookup.
            _sprite.spriteName = sprite.name;

            if (! _saveWidgetSize)
            {
				// Example: a 40 by 20 sprite with 2 pixels of padding on each side becomes 44 by
				// 24 with _usePadding, and ScaleSize then applies the min and max limits.
				Vector2 baseSize = new Vector2(sprite.width, sprite.height);
                if (_usePadding)
                {
                    baseSize.x += sprite.paddingLeft;
                    baseSize.x += sprite.paddingRight;
                    baseSize.y += sprite.paddingBottom;
                    baseSize.y += sprite.paddingTop;
                } 
                Vector2 ssize = ScaleSize(baseSize);
                _sprite.width = Mathf.RoundToInt(ssize.x);
                _sprite.height = Mathf.RoundToInt(ssize.y); 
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
