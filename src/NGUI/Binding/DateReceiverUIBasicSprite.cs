/*
 * Base for sprite and texture receivers that fits a source size into optional inspector limits.
 * Each axis with a positive minimum or maximum is constrained. One uniform scale is applied to
 * both axes, so the aspect ratio is kept.
 */
using UnityEngine;
using System.Linq;

namespace Vellatix.NGUI.Binding
{
    /// <summary>
    /// Date reciver UI basic sprite.
    /// </summary>
    public abstract class DateReceiverUIBasicSprite : DataReceiverUIWidget
    {
        [SerializeField]private Vector2 _minSize;
        [Header("0 = any")][SerializeField]private Vector2 _maxSize;
        /// <summary>
        /// Scales the size.
        /// </summary>
        /// <returns>The size.</returns>
        /// <param name="sourceSize">Source size.</param>
        protected Vector2 ScaleSize (Vector2 sourceSize)
        {
            return ScaleSize(sourceSize, _minSize, _maxSize);
        }

        /// <summary>
        /// Scales the size.
        /// </summary>
        /// <returns>The size.</returns>
        /// <param name="size">Size.</param>
        /// <param name="minSize">Minimum size.</param>
        /// <param name="maxSize">Max size.</param>
        protected static Vector2 ScaleSize(Vector2 size, Vector2 minSize, Vector2 maxSize)
        {
            bool x = minSize.x > 0 || maxSize.x > 0;
			bool y = minSize.y > 0 || maxSize.y > 0;
			float xScale = GetSizeScale(size.x, minSize.x, maxSize.x);
			float yScale = GetSizeScale(size.y, minSize.y, maxSize.y);
			float scale = 1;
			if (x && y)
			{
				// When both axes are limited, the smaller scale is used. Example: a size of 200 by
				// 100 with a max of 100 by 100 gives an x scale of 0.5 and a y scale of 1, so the
				// result is 100 by 50.
				scale = Mathf.Min(xScale, yScale);
			}
			else if (x)
			{
				scale = xScale;
			}
			else if (y)
			{
				scale = yScale;
			}
            // With no limits on either axis, scale stays 1 and the size is returned unchanged.
            return scale * size;
        }

        /// <summary>
        /// Gets the size scale.
        /// </summary>
        /// <returns>The size scale.</returns>
        /// <param name="size">Size.</param>
        /// <param name="min">Minimum.</param>
        /// <param name="max">Max.</param>
        protected static float GetSizeScale(float size, float min, float max)
        {
			// Sizes below 1 are treated as 1, which keeps the division below from dividing by
			// zero.
			size = Mathf.Max(1, size);
			if (max <= 0)
			{
                // A maximum of zero or less means no upper limit: it is raised to at least the
                // size, so only the minimum can change the result. Example: size 50 with min 80
                // and max 0 gives max 80, a clamped value of 80 and a scale of 1.6.
                max = Mathf.Max(min, size);
			}
            float icedValue = Mathf.Clamp(size, min, max);
			float scale = icedValue / size;
            return scale;
        }


    }
}
