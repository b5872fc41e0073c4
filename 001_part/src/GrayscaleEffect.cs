/*
 * Draws each camera frame through a shader, giving it a ramp texture and a ramp offset from public
 * fields.
 */
using UnityEngine;

[ExecuteInEditMode]
[AddComponentMenu("Image Effects/Grayscale")]
public class GrayscaleEffect : ImageEffectBase
{
	public Texture textureRamp;
	public float rampOffset;
	
	// Called by camera to apply image effect
	void OnRenderImage (RenderTexture source, RenderTexture destination)
	{
		// Both values are set again on every frame before the blit, so inspector changes apply at
		// once.
		material.SetTexture ("_RampTex", textureRamp);
		material.SetFloat ("_RampOffset", rampOffset);
		
		Graphics.Blit (source, destination, material);
	}
}
