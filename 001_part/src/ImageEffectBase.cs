/*
 * Shared base for the camera image effects: on start it disables itself where effects or the
 * shader are unsupported, and it builds the shader's material when first needed.
 */
using UnityEngine;

[RequireComponent (typeof(Camera))]
[AddComponentMenu("")]
public class ImageEffectBase : MonoBehaviour
{
	public Shader shader;
	private Material m_Material;

	protected virtual void Start()
	{		
		if (!SystemInfo.supportsImageEffects)
		{
			enabled = false;
			return;
		}
		
		if (!shader || !shader.isSupported)
			enabled = false;
	}

	/// <summary>
	/// Built on first access from the current shader, hidden and left out of saving; after it is
	/// destroyed, the next access builds a new one.
	/// </summary>
	protected Material material
	{
		get
		{
			if(m_Material == null)
			{
				m_Material = new Material (shader);
				m_Material.hideFlags = HideFlags.HideAndDontSave;
			}
			return m_Material;
		}
	}
	
	protected virtual void OnDisable()
	{
		// Freeing the material here keeps hidden materials from piling up as the effect is
		// toggled.
		if(m_Material)
			DestroyImmediate(m_Material);
	}
}
