/*
 * Makes all child renderers use a transparent atlas material while any collider is inside this
 * object's trigger, and restores the regular atlas when the last one leaves. itemsBehind counts
 * overlapping colliders, and transparent keeps the swap from repeating.
 */
using System;
using UnityEngine;
using Boo.Lang;
using UnityScript.Lang;

[System.Serializable]
public class CheckPlayerBehind : MonoBehaviour
{
	public Component[] renderers;
	public int i;
	public int itemsBehind;
	public bool transparent;
	[NonSerialized]
	public static Material transMaterial;
	[NonSerialized]
	public static Material regMaterial;
	[NonSerialized]
	public static GameObject thePlayer;

	public virtual void Start()
	{
		// Renderers are gathered once, so children added later keep their material.
		renderers = GetComponentsInChildren(typeof(Renderer));
		thePlayer = GameObject.FindWithTag("Player");
		transMaterial = (Material)Resources.Load("Artwork/dungeon/Materials/atlas_transparent", typeof(Material));
		regMaterial = (Material)Resources.Load("Artwork/dungeon/Materials/atlas", typeof(Material));
		itemsBehind = 0;
		transparent = false;
	}

	public virtual void OnTriggerEnter(Collider other)
	{
		itemsBehind++;
		if (!transparent)
		{
			transparent = true;
		}
		else
		{
			return;
		}
		i = 0;
		while (i < renderers.Length)
		{
			((Renderer)renderers[i]).renderer.material = transMaterial;
			i++;
		}
	}

	public virtual void OnTriggerExit(Collider other)
	{
		itemsBehind--;
		// Restores only when the count reaches zero. If two colliders enter and one exits, the
		// count is 1 and the object stays transparent.
		if (!transparent || itemsBehind >= 1)
		{
			return;
		}
		i = 0;
		while (i < renderers.Length)
		{
			((Renderer)renderers[i]).renderer.material = regMaterial;
			i++;
		}
		itemsBehind = 0;
		transparent = false;
	}
}
