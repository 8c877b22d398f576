/*
 * Extension helpers that assign a GUISpriteInfo's atlas and sprite to a UISprite, optionally
 * resizing it. Each helper logs and returns false when the info is null, the sprite is null, the
 * atlas is missing, or the name isn't found in the atlas. Otherwise it sets the atlas and sprite
 * name and returns true.
 */
using Vellatix.NGUI;
using UnityEngine;

namespace Vellatix.Dirt
{
	public static class NGUISpriteUtils
	{
		/// <summary>
		/// Fits the sprite into a square whose side is the widget's current larger side, with the
		/// sprite's longer side filling it. For example, a 100x60 widget with a 50x25 sprite gives
		/// width 100, aspect 2 and maxSide 50. Then spriteSizeH = 100/50*50 = 100 and spriteSizeW =
		/// 100/2 = 50, so the widget becomes 100x50. A 25x50 sprite gives 50x100 instead.
		/// </summary>
		public static bool UpdateSqrSpriteAndSize(this UISprite uiSprite, GUISpriteInfo spriteInfo)
		{
			if (spriteInfo == null)
			{
				Debug.LogWarning("No GUISpriteInfo");
				return false;
			}
			if (uiSprite == null)
			{
				Debug.LogError("No UISprite");
				return false;
			}

			var uiAtlas = spriteInfo.atlas;
			var uiSpriteData = uiAtlas != null ? uiAtlas.GetSprite(spriteInfo.spriteName) : null;
			if (uiSpriteData == null)
			{
				Debug.LogWarning("Sprite not found in atlas: " + spriteInfo.spriteName);
				return false;
			}
			var width = Mathf.Max(uiSprite.width, uiSprite.height);
			float spriteWidth = uiSpriteData.width;
			float spriteHeight = uiSpriteData.height;
			var aspectRatio = spriteWidth / (float)spriteHeight;
			var maxSide = Mathf.Max(spriteWidth, spriteHeight);
			var spriteSizeH = (int) (width / maxSide*spriteWidth);
			var spriteSizeW = (int) (spriteSizeH/aspectRatio);

			uiSprite.atlas = uiAtlas;
			uiSprite.spriteName = uiSpriteData.name;
			uiSprite.width = aspectRatio > 0 ? spriteSizeH : spriteSizeW;
			uiSprite.height = aspectRatio > 0 ? spriteSizeW : spriteSizeH;
			return true;
		}
		/// <summary>
		/// Resizes the widget to the sprite's own size in the atlas; for example, a 64x32 sprite
		/// gives a 64x32 widget.
		/// </summary>
		public static bool UpdateSpriteAndSize(this UISprite uiSprite, GUISpriteInfo spriteInfo)
		{
			if (spriteInfo == null)
			{
				Debug.LogWarning("No GUISpriteInfo", uiSprite);
				return false;
			}
			if (uiSprite == null)
			{
				Debug.LogError("No UISprite");
				return false;
			}

			var uiAtlas = spriteInfo.atlas;
			var uiSpriteData = uiAtlas != null ? uiAtlas.GetSprite(spriteInfo.spriteName) : null;
			if (uiSpriteData == null)
			{
				Debug.LogWarning("Sprite not found in atlas: " + spriteInfo.spriteName);
				return false;
			}

			var spriteWidth = uiSpriteData.width;
			var spriteHeight = uiSpriteData.height;
			
			uiSprite.atlas = uiAtlas;
			uiSprite.spriteName = uiSpriteData.name;
			uiSprite.width = spriteWidth;
			uiSprite.height = spriteHeight;
			return true;
		}

		/// <summary>
		/// Swaps only the atlas and sprite name and leaves the widget's size as it was.
		/// </summary>
		public static bool UpdateSprite(this UISprite uiSprite, GUISpriteInfo spriteInfo)
		{
			if (spriteInfo == null)
			{
				Debug.LogWarning("No GUISpriteInfo");
				return false;
			}
			if (uiSprite == null)
			{
				Debug.LogError("No UISprite");
				return false;
			}

			var uiAtlas = spriteInfo.atlas;
			var uiSpriteData = uiAtlas != null ? uiAtlas.GetSprite(spriteInfo.spriteName) : null;
			if (uiSpriteData == null)
			{
				Debug.LogWarning("Sprite not found in atlas: " + spriteInfo.spriteName);
				return false;
			}

			uiSprite.atlas = uiAtlas;
			uiSprite.spriteName = uiSpriteData.name;
			return true;
		}
	}
}
