/*
 * Renders items to textures with the camera on this object. The requests (made by
 * ItemRenderOptions.CreateRequest) run one at a time, since they share the camera and the place
 * before it. Render draws the camera into the target and copies it into a new texture of the
 * target's size.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Vellatix {
	[RequireComponent(typeof(Camera))]
	public class ItemRenderer : MonoBehaviour {
		Queue<IEnumerator> _requests = new Queue<IEnumerator>();
		bool _running;

		void OnDisable() {
			// Coroutines stop with the object; the next MakeTexture starts the queue again.
			_running = false;
		}

		public void MakeTexture(IEnumerator request) {
			_requests.Enqueue(request);
			if (!_running) {
				StartCoroutine(C_MakeTextures());
			}
		}

		IEnumerator C_MakeTextures() {
			_running = true;
			while (_requests.Count > 0) {
				IEnumerator request = _requests.Dequeue();
				while (request.MoveNext()) {
					yield return request.Current;
				}
			}
			_running = false;
		}

		public Texture2D Render(RenderTexture target) {
			Camera itemCamera = GetComponent<Camera>();
			itemCamera.targetTexture = target;
			itemCamera.Render();
			itemCamera.targetTexture = null;

			RenderTexture active = RenderTexture.active;
			RenderTexture.active = target;
			var texture = new Texture2D(target.width, target.height);
			texture.ReadPixels(new Rect(0, 0, target.width, target.height), 0, 0);
			texture.Apply();
			RenderTexture.active = active;

			return texture;
		}
	}
}
