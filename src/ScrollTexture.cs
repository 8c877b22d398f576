/*
 * Scrolls a texture on one material slot by adding uvAnimationRate per second to an offset, which
 * is applied to the shader property after each frame's updates.
 */
using UnityEngine;
using Vellatix;

public class ScrollTexture : MonoBehaviour
{
	[SerializeField]
	private Vector2 uvAnimationRate = new Vector2(1.0f, 1.0f);

	[SerializeField]
	private int MaterialIndex = 1;
	
	[SerializeField]
	private string shaderTextureProp = "_MainTex";
	
	Vector2 uvOffset = Vector2.zero;
	
	void LateUpdate() 
	{
		uvOffset += (uvAnimationRate * Time.deltaTime);
		// The offset keeps growing while the renderer is disabled, so scrolling resumes at the
		// advanced position.
		if(GetComponent<Renderer>().enabled) {
			// Renderer.materials returns this renderer's own instances, and the default
			// MaterialIndex of 1 needs at least two materials.
			GetComponent<Renderer>().materials[MaterialIndex].SetTextureOffset (shaderTextureProp, uvOffset);
		}
	}
}
