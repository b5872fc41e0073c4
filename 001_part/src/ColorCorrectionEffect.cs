/*
 * Hands each rendered camera frame to a shader material with a chosen ramp texture set, writing
 * the shader's output to the destination.
 */
using UnityEngine;


[AddComponentMenu("Image Effects/Color Correction (Ramp)")]
[ExecuteInEditMode]
public class ColorCorrectionEffect : ImageEffectBase
{
	public Texture textureRamp;
	
	// Called by camera to apply image effect
	void OnRenderImage (RenderTexture source, RenderTexture destination)
	{
		// Set on every frame, so swapping the ramp in the inspector takes effect on the next
		// render.
		material.SetTexture ("_RampTex", textureRamp);
		Graphics.Blit (source, destination, material);
	}
}
