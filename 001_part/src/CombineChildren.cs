using System;
using UnityEngine;
using System.Collections;

/// <summary>
/// This script lets you combine the meshes of all children of this transform.
/// In order to use it, you should attach it to the object you want to combine the children of.
/// Attach it to a number of child objects and attach this script to the parent
/// Make sure that all child objects are at the identity before calling / attaching the script
/// or you'll see some strange results. When you are ready to combine them attach the script to some type of
/// game object, e.g. Start
/// and then deactivate your children, because else the result will be combined additivly with the children
/// of the children also being visible
/// It is useful for optimizing your game since drawing one bigger mesh is faster than drawing many little ones
/// for further optimization so that no extra geometry is stored you should remove all mesh colliders and
/// mesh components after activating this script
/// 
/// be aware that the script moves all child objects around since it uses their transform.matrix
/// 
/// When not to use this:
/// 
/// Dont use this:
/// If you have huge meshes, since the combined mesh's bounding box does not get updated!
/// So small objects will be clipped when the cam gets to close to the combined mesh
/// 
/// Dont use this:
/// If Shadows are important. You should try CombineChildMeshes instead since that one doesnt disable your childs
/// Combine Children disables them and thus the children will not cast any shadows as CombinedMeshParent wont
/// cast any ;)
/// I tried to preserve the shared property of the material to keep the shadow count low. Preserving is done by
/// the pre-unity-3.0 hack so that each different shared material gets added as a separate submesh and then
/// drawn separately in multiple passes!
/// See http://unity3d.com/support/documentation/ScriptReference/Renderer-sharedMaterial.html
/// </summary>
/// 

[AddComponentMenu("Mesh/Combine Children")]
public class CombineChildren : MonoBehaviour {
	
	/// This option has a far longer preprocessing time at startup but leads to better runtime performance.
	public bool generateTriangleStrips = true;
	
	
	/// <summary>
	/// Groups every enabled child mesh by shared material, then builds one combined mesh per
	/// material.
	/// </summary>
	void  Start (){
		Component[] filters  = GetComponentsInChildren(typeof(MeshFilter));
		// Vertices are brought into this object's local space so the result lines up under this
		// transform.
		Matrix4x4 myTransform = transform.worldToLocalMatrix;
		Hashtable materialToMesh = new Hashtable();
		
		for (int i=0;i<filters.Length;i++)
		{
			MeshFilter filter = (MeshFilter)filters[i];
			
			Renderer curRenderer = filters[i].renderer;
			MeshCombineUtility.MeshInstance instance = new MeshCombineUtility.MeshInstance ();
			instance.mesh = filter.sharedMesh;
			// Children with no renderer, a disabled renderer or no mesh are skipped and stay as
			// they are.
			if (curRenderer != null && curRenderer.enabled && instance.mesh != null)
			{
				// Example: a child at world x=5 under a parent at world x=2 lands at local x=3 in
				// the combined mesh.
				instance.transform = myTransform * filter.transform.localToWorldMatrix;
				
				Material[] materials = curRenderer.sharedMaterials;
				for (int m=0;m<materials.Length;m++)
				{
					// Clamped so materials beyond the mesh's submesh count reuse the last submesh;
					// e.g. 3 materials on 2 submeshes map to indices 0, 1, 1.
					instance.subMeshIndex = System.Math.Min(m, instance.mesh.subMeshCount - 1);
					
					// Keyed by material, so children sharing one material end up in one draw.
					ArrayList meshes  = (ArrayList)materialToMesh[materials[m]];
					if (meshes != null)
					{
						meshes.Add(instance);
					}
					else
					{
						meshes = new ArrayList ();
						meshes.Add(instance);
						materialToMesh.Add(materials[m], meshes);
					}
				}

				// Hides the original so it is not drawn on top of the combined copy.
				curRenderer.enabled = false;
			}
		}
		
		foreach (DictionaryEntry de in materialToMesh)
		{
			ArrayList elements  = (ArrayList)de.Value;
			MeshCombineUtility.MeshInstance[] instances = (MeshCombineUtility.MeshInstance[])elements.ToArray(typeof(MeshCombineUtility.MeshInstance));
			
			// We have a maximum of one material, so just attach the mesh to our own game object
			if (materialToMesh.Count == 1)
			{
				// Make sure we have a mesh filter & renderer
				if (GetComponent(typeof(MeshFilter)) == null)
					gameObject.AddComponent(typeof(MeshFilter));
				
				if (!GetComponent("MeshRenderer"))
					gameObject.AddComponent("MeshRenderer");
				
				MeshFilter filter  = (MeshFilter)GetComponent(typeof(MeshFilter));	
				filter.mesh = MeshCombineUtility.Combine(instances, generateTriangleStrips);
				renderer.material = (Material)de.Key;
				renderer.enabled = true;
			}
				// We have multiple materials to take care of, build one mesh / gameobject for each material
				// and parent it to this object
			else
			{				
				// Identity local transform is required because vertices are already in this
				// object's local space.
				GameObject go  = new GameObject("Combined mesh");
				go.transform.parent = transform;
				go.transform.localScale = Vector3.one;
				go.transform.localRotation = Quaternion.identity;
				go.transform.localPosition = Vector3.zero;
				go.AddComponent(typeof(MeshFilter));
				go.AddComponent("MeshRenderer");
				go.renderer.material = (Material)de.Key;
				MeshFilter filter  = (MeshFilter)go.GetComponent(typeof(MeshFilter));
				filter.mesh = MeshCombineUtility.Combine(instances, generateTriangleStrips);
			}
		}
	}
}
