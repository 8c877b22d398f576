/*
 * Size of the icons an ItemRenderer makes, and the render target they share. CreateRequest makes a
 * request for ItemRenderer.MakeTexture: the caller's preparation runs first (it places the item
 * before the camera), then the camera renders into the target, then finished gets the new texture.
 * ResetState drops the target, so the next request makes one of the current size.
 */
using System;
using System.Collections;
using UnityEngine;

namespace Vellatix {
	[Serializable]
	public class ItemRenderOptions {
		public int width = 256;
		public int height = 256;

		[NonSerialized]
		RenderTexture _target;

		public IEnumerator CreateRequest(ItemRenderer renderer, IEnumerator preRender, Action<Texture2D> finished) {
			while (preRender.MoveNext()) {
				yield return preRender.Current;
			}

			if (_target == null) {
				_target = new RenderTexture(width, height, 24);
			}

			finished(renderer.Render(_target));
		}

		public void ResetState() {
			_target = null;
		}
	}
}
